/*
 * Checkbox group states, with Ideal as 0, Valid as 1 and InValid as 2.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum XCheckBoxesGroupStates
    {
        Ideal = 0,
        Valid = 1,
        InValid = 2
    }
}
