/*
 * A profile list row whose PadgeText calls the base OnPropertyChanged on every set, even when the
 * value is unchanged. ItemIcon and ItemTitle never notify.
 */
using QuavoBex.Sales.Core.UIEnums;

namespace QuavoBex.Sales.Core.UIModels {
    public class ProfileItemUIModel : BaseUIModel {

        private string _padgeText;

        public FontAwesomeLib ItemIconType { get; set; }
        public string ItemIcon { get; set; }
        public string ItemTitle { get; set; }
        public string PadgeText {
            get { return _padgeText; }
            set {
                _padgeText = value;
                OnPropertyChanged(nameof(PadgeText));
            }
        }
    }
}
