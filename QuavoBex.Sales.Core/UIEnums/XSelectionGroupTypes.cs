/*
 * Selection group modes Single, Multi and MultiQuantity, numbered 0 to 2.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum XSelectionGroupTypes
    {
        Single = 0,
        Multi = 1,
        MultiQuantity = 2
    }
}
