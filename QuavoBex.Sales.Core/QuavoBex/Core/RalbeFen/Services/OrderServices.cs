/*
 * Posts an online order event to ProcessOnlineOrder through a Communications helper and returns
 * the new order id taken from the reply.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Core.RalbeFen.Models;

namespace QuavoBex.Core.RalbeFen.Services
{
    public class OrderServices
    {
        Communications commHelper;
        public OrderServices(string baseUrl)
        {
            this.commHelper = new Communications(baseUrl);
        }
        public async Task<long> SendOrder(SPosOrderEvent sPosOrderEvent)
        {
            var results = await commHelper.ServicePost("ProcessOnlineOrder", sPosOrderEvent);
            // Quotes are stripped first, so a reply of "42" yields 42; any reply that is not a
            // long throws with the raw reply.
            if (long.TryParse(results.Replace("\"", ""), out long OrderID))
                return OrderID;
            else
                throw new Exception("Failed to create RalbeFen order! Response: " + results);
        }
    }
}
