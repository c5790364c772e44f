/*
 * Button style kinds: the status styles Default through Info, then list-item, link, search and
 * sign-in kinds, numbered 0 to 10.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum ButtonTypes
    {
        Default = 0,
        Success = 1,
        Danger = 2,
        Warning = 3,
        Info = 4,
        LoggedIn = 5,
        HomeListItem = 6,
        LocationListItem = 7,
        BranchLink = 8,
        LocationSearchButton = 9,
        SignInSignOutButton=10
    }
}
