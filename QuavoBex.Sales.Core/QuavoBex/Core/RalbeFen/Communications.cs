/*
 * Sends HTTP calls through WebClient to one base address fixed at construction. ServicePost and
 * ServicePut serialize their argument to JSON and pass the text to SendCall, which builds the URL,
 * adds any headers, sends the request and returns the reply text. The two wrappers turn an empty
 * reply or any exception into "-1", while exceptions in SendCall reach its caller.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace QuavoBex.Core.RalbeFen
{
    public class Communications
    {
        private string baseUrl;
        public Communications(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }
        /// <summary>
        /// Because the JSON is passed on as a string, SendCall sends it unchanged rather than
        /// serializing it again. A missing base address yields "ERROR", which is not blank, so it
        /// is returned as the result.
        /// </summary>
        internal async Task<string> ServicePost(string method, object parameter)
        {
            try
            {
                var json = JsonConvert.SerializeObject(parameter);
                var result = await SendCall(method, json, null, "POST");
                if (!string.IsNullOrWhiteSpace(result))
                { return result; }
                else
                { return "-1"; }
            }
            catch (Exception ex)
            { return "-1"; }
        }

        internal async Task<string> ServicePut(string method, object parameter)
        {
            try
            {
                var json = JsonConvert.SerializeObject(parameter);
                var result = await this.SendCall(method, json, null, "PUT");
                if (!string.IsNullOrWhiteSpace(result))
                { return result; }
                else
                { return "-1"; }
            }
            catch (Exception ex)
            { return "-1"; }
        }

        /// <summary>
        /// The method segment is joined with a slash: base address "api" with "orders/5" gives
        /// "api/orders/5", and an empty segment leaves the base address alone.
        /// </summary>
        internal async Task<string> SendCall(string methodAndOrParamerters, object bodyObject, Dictionary<string, string> headers, string type)
        {
            string url = baseUrl;

            if (string.IsNullOrEmpty(url))
                return "ERROR";
            try
            {
                string body = "";
                if (bodyObject != null)
                {
                    // String bodies are taken as ready JSON, and other objects are serialized
                    // here.
                    if (bodyObject is string)
                    {
                        body = bodyObject.ToString();
                    }
                    else
                    {
                        body = JsonConvert.SerializeObject(bodyObject);
                    }
                }

                using var client = new WebClient();

                string Result;
                if (headers?.Count > 0)
                {
                    foreach (var item in headers)
                    {
                        client.Headers.Add(item.Key, item.Value);
                    }
                }

                // The verb check ignores case. GET sends no body, and any other verb string is
                // passed to UploadDataTaskAsync as the HTTP method.
                if (type.ToLower() == "get")
                {
                    var URL = url + (string.IsNullOrEmpty(methodAndOrParamerters) ? "" : "/" + methodAndOrParamerters);
                    Result = await client.DownloadStringTaskAsync(URL);
                }
                else
                {
                    var URL = url + (string.IsNullOrEmpty(methodAndOrParamerters) ? "" : "/" + methodAndOrParamerters);

                    // The request body is encoded with Encoding.Default.
                    var ResultByte = await client.UploadDataTaskAsync(URL, type, Encoding.Default.GetBytes(body));
                    // The reply is decoded as UTF-8 and every backslash is removed, which strips
                    // escape characters from JSON that was returned as a quoted string.
                    Result = Encoding.UTF8.GetString(ResultByte).Replace("\\", "").Replace("\\", "");
                }

                return Result;

            }
            catch (Exception ex)
            { throw ex; }
        }
    }
}
