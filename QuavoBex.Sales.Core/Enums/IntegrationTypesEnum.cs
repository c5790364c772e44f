/*
 * Integration kinds; the only member is 1, so zero matches none.
 */
namespace QuavoBex.Sales.Core.Enums
{
    public enum IntegrationTypesEnum
    {
        Airship = 1
    }
}
