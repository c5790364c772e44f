using System;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A payment's state at the gateway, and when it was authorised (null while it is not).
    /// </summary>
    public class RetriveSessionData
    {
        public string Status { get; set; }
        public DateTime? AuthorizationDate { get; set; }
    }
}
