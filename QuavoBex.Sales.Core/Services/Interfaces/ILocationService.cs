using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.Services.Interfaces
{
    /// <summary>
    /// The country and branch the customer shops in.
    /// </summary>
    public interface ILocationService
    {
        List<Country> Countries { get; set; }
        Task<byte> SelectedCountryID();
        Task ChangeCountry(byte countryId);
        /// <summary>
        /// Finds the system and country served under a tenant's sub-domain and stores them.
        /// </summary>
        Task FillOnlineOrderingSystemCountry(string subDomain);
        Task ChangeLocation(LocationListItemUIModel location, bool askToConfirm, Command confirmCommand, Command cancelCommand, IBagService bagService);
        Task ChangeLocationProcedures(Command confirmCommand, Command cancelCommand);
    }
}
