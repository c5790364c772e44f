/*
 * Three font family choices, numbered 0 to 2.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum FontsLib
    {
        GothamFont = 0,
        ArnoProFont = 1,
        NorthwellFont = 2
    }
}
