/*
 * Holds the page mode, the mobile or email value entered, and the code expiry text for a password
 * change screen.
 */
using QuavoBex.Sales.Core.UIEnums;

namespace QuavoBex.Sales.Core.UIModels
{
    public class ChangePasswordUIModel
    {
        public ChangePasswordPageModes Mode { get; set; }

        public string MobileOrEmailvalue { get; set; }

        public string CodeExpireIn { get; set; }
    }
}
