/*
 * Two password-change page modes, Email and Mobile, numbered 0 and 1.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum ChangePasswordPageModes
    {
        Email = 0,
        Mobile = 1
    }
}
