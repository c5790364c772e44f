// Stand-in for the ordering hub that QuavoBex.Core.RalbeFen talks to: its customers, their addresses and the orders it is sent.
using QuavoBex.Core.RalbeFen.Models;

namespace QuavoBex.Sales.Api.Stub
{
    public partial class StubStore
    {
        /// <summary>
        /// The hub's customers, each under the admin company (client) that registered them.
        /// </summary>
        public List<HubCustomer> HubCustomers { get; set; } = new List<HubCustomer>();

        public List<HubOrder> HubOrders { get; set; } = new List<HubOrder>();

        /// <summary>
        /// The client's hub customer with the email address (any case) as username, or null.
        /// </summary>
        public HubCustomer FindHubCustomer(Guid clientId, string email)
        {
            return HubCustomers.FirstOrDefault(c => c.Customer.ClientUD == clientId && string.Equals(c.Customer.Username, email?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The next free hub address id, unique across all hub customers.
        /// </summary>
        public int NextHubAddressId()
        {
            return NextId(HubCustomers.SelectMany(c => c.Addresses), a => a.AddressID);
        }
    }

    /// <summary>
    /// A customer of the hub: the customer as sent, without the password, whose salted hash is
    /// kept apart, and their addresses.
    /// </summary>
    public class HubCustomer
    {
        public HubRiseCutomer Customer { get; set; }
        public string PasswordHash { get; set; }
        public List<HubRiseCutomerAddress> Addresses { get; set; } = new List<HubRiseCutomerAddress>();
    }

    /// <summary>
    /// An order event the hub was sent, under the order id it gave back.
    /// </summary>
    public class HubOrder
    {
        public long HubOrderID { get; set; }
        public DateTime ReceivedUtc { get; set; }
        public SPosOrderEvent Event { get; set; }
    }
}
