/*
 * Holds one list item's id, background image and main button text.
 */
namespace QuavoBex.Sales.Core.UIModels {
    public class ShopCategoriesListItemUIModel {
        public int ItemID { get; set; }
        public string ItemBgIMage { get; set; }
        public string ItemBtnMainText { get; set; }
    }
}
