/*
 * Input states Default through Info, which share names and numbers with ButtonTypes 0 to 4.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum InputStates
    {
        Default = 0,
        Success = 1,
        Danger = 2,
        Warning = 3,
        Info = 4
    }
}
