/*
 * Six font weights, ordered from Thin (0) to Black (5).
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum FontWeights
    {
        Thin = 0,
        Light = 1,
        Regular = 2,
        Medium = 3,
        Bold = 4,
        Black = 5
    }
}
