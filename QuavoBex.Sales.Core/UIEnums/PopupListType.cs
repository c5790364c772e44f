/*
 * Popup list kinds, where Locations (value 0) is the only member.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum PopupListType
    {
        Locations = 0
    }
}
