/*
 * Implements the browser interface with members that each throw NotSupportedException, so any call
 * to them in this web client fails immediately.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class WebBrowserService : IBrowserService
    {
        public bool IsIOS()
        {
            throw new NotSupportedException();
        }

        public Task LaunchLink(string uri, string deepUri)
        {
            throw new NotSupportedException();
        }

        public Task OpenAsync(string Uri, int LaunchMode, int TitleMode)
        {
            throw new NotSupportedException();
        }
    }
}
