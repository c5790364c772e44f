/*
 * Distance kinds AsTheCrowFlies and ByRoad, numbered 0 and 1.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum DistanceType
    {
        AsTheCrowFlies = 0,
        ByRoad = 1
    }
}
