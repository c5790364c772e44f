using System.Collections.Generic;
using QuavoBex.Sales.Core.Classes;

namespace QuavoBex.Sales.Core.UIModels
{
    /// <summary>
    /// What the address list popup is opened with: the postcode matches and the command that
    /// receives the picked one.
    /// </summary>
    public class AddressPopupParam
    {
        public List<AddressResult> addresses { get; set; }
        public Command<AddressResult> ItemSelectCommand { get; set; }
    }
}
