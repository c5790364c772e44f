/*
 * Product option kinds, with Feature as 0 and Addition as 1.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum ProductOptionTypes
    {
        Feature = 0,
        Addition = 1
    }
}
