using System;
using Newtonsoft.Json;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.UIModels
{
    public class TableOrderingUIModel : BaseModel
    {
        public int SalesChannelID { get; set; }
        public string CustomerName { get; set; }
        public string Description { get; set; }
        public int BranchID { get; set; }
        public string BranchName { get; set; }
        public string TableNumber { get; set; }
        public string ScanCompleteNotice { get; set; }

        public string QRScanText { get; set; }

        /// <summary>
        /// Callback for a finished QR scan. It may be null if never set, so check it before
        /// invoking. It is code, not scanned data, so it is left out of the model's JSON.
        /// </summary>
        [JsonIgnore]
        public Action OnScanCompletion { get; set; }



    }
}
