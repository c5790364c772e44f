/*
 * Customer payloads: UpdateOnlineCustomer carries a customer with any number of addresses, and
 * OnlineCustomer carries a customer with one address.
 */
using System.Collections.Generic;

namespace QuavoBex.Core.RalbeFen.Models
{
    public class UpdateOnlineCustomer
    {
        /// <summary>
        /// The address list starts empty so addresses can be added directly.
        /// </summary>
        public  UpdateOnlineCustomer()
        {
            Addresses = new List<HubRiseCutomerAddress>();
        }
        public HubRiseCutomer Customer { get; set; }
        public List<HubRiseCutomerAddress> Addresses { get; set; }
    }
    public class OnlineCustomer
    {
        public HubRiseCutomer Customer { get; set; }
        public HubRiseCutomerAddress Address { get; set; }
    }
}
