using System.Text.RegularExpressions;

namespace QuavoBex.Sales.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Puts a space before each capital that follows a lower-case letter or digit, e.g.
        /// "QueueListnerTV" gives "Queue Listner TV".
        /// </summary>
        public static string SplitCamelCase(this string text)
        {
            return text == null ? null : Regex.Replace(text, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
        }
    }
}
