/*
 * Setting categories, where MainSetting (value 0) is the only member.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum SettingCategoryEnum
    {
        MainSetting = 0,
    }
}
