// Stand-in for the product's backend REST API: the menu's product descriptions and option groups.
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub
{
    public partial class StubStore
    {
        public List<ProductDescription> ProductDescriptions { get; set; } = new List<ProductDescription>();

        /// <summary>
        /// The groups of options a product offers, and the groups an option opens.
        /// </summary>
        public List<ProductOptionGroup> ProductOptionGroups { get; set; } = new List<ProductOptionGroup>();
        public List<ProductOption> ProductOptions { get; set; } = new List<ProductOption>();

        /// <summary>
        /// The currency of the menu's country.
        /// </summary>
        public Currency MenuCurrency(int menuId)
        {
            return CountryCurrency(Menus.First(m => m.MenuID == menuId).CountryID);
        }
    }

    public class ProductDescription
    {
        public int ProductID { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// A group of options: either a product's (ProductID set) or the one an option opens. At least
    /// NumberOfChoices and at most MaxNumber are chosen; AllowRepeatedChoices lets one be chosen
    /// more than once; ForcedChoice makes the group required.
    /// </summary>
    public class ProductOptionGroup
    {
        public int OptionGroupID { get; set; }
        public int SystemID { get; set; }
        public int? ProductID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public short? NumberOfChoices { get; set; }
        public short? MaxNumber { get; set; }
        public bool? AllowRepeatedChoices { get; set; }
        public bool ForcedChoice { get; set; }
        public short Position { get; set; }
    }

    /// <summary>
    /// One option of a group: a product variant at its own price, which may open a group of its own.
    /// </summary>
    public class ProductOption
    {
        public int OptionID { get; set; }
        public int OptionGroupID { get; set; }
        public int ProductVariantID { get; set; }
        public decimal Price { get; set; }
        public short Position { get; set; }
        public int? ChildOptionGroupID { get; set; }
    }
}
