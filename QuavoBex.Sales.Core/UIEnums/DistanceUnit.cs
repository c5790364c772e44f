/*
 * Distance units Miles and Kilometers, numbered 0 and 1.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum DistanceUnit
    {
        Miles = 0,
        Kilometers = 1
    }
}
