/*
 * Finds the first stack frame of an exception that has source file information and formats it as
 * "file > method > line", for example "Orders.cs > Void Save() > 42". If no frame has a file name,
 * it returns an empty string; if reading the trace throws, it returns a fixed message.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace QuavoBex.Core.RalbeFen
{
    public class ExceptionHelper
    {

        public static string GetExceptionLineNumber(Exception ex)
        {
            var lineNumber = "";
            try
            {
                StackTrace st = new StackTrace(ex, true);
                var frames = st.GetFrames();

                foreach (var frame in frames)
                {
                    if (!string.IsNullOrWhiteSpace(frame.GetFileName()))
                    {
                        lineNumber = string.Format("{0} > {1} > {2}", frame.GetFileName(), frame.GetMethod(), frame.GetFileLineNumber());
                        break;
                    }
                }
            }
            catch (Exception)
            {
                lineNumber = "Exception line cannot be retrieved!";
            }
            return lineNumber;
        }

    }
}
