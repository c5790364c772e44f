/*
 * A login result with a validity flag, the user, their delivery addresses and previous orders held
 * as untyped objects.
 */
using System.Collections.Generic;

namespace QuavoBex.Core.RalbeFen.Models
{
  
    public class UserLoginData
    {
        public bool isValidUser { get; set; }

        public HubRiseCutomer User { get; set; }
        public List<HubRiseCutomerAddress> DeliveryAddresses { get; set; }

        public List<object> PreviousOrders { get; set; }
    }
}
