/*
 * Font Awesome style sets as five values, numbered 0 to 4.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum FontAwesomeLib
    {
        Brands = 0,
        DutoneSolid = 1,
        Light = 2,
        Regular = 3,
        Solid = 4
    }
}
