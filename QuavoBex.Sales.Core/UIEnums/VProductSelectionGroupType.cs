namespace QuavoBex.Sales.Core.UIEnums
{
    /// <summary>
    /// How the options of a product group are chosen.
    /// </summary>
    public enum VProductSelectionGroupType
    {
        SingleOptionPerProduct = 1,
        MultipleOptionPerProduct = 2,
        MultipleChoiceWithQty = 3,
    }
}
