/*
 * An option item bound to a product options view, raising change notices for its check state,
 * enabled state, price, VAT, child option and child summary. Checking or unchecking cascades into
 * the nested ChildOption. When the item is unchecked, or has no child option, the child summary
 * text is cleared. Every selected child item is also unchecked and set to quantity zero, and each
 * child's own setter repeats this for deeper levels. An item counts as selected when it is checked
 * or its quantity is positive, and Subtotal is price times quantity. Several derived properties
 * carry JsonIgnore, so only the stored values are serialised.
 */
using Newtonsoft.Json;
using System.Linq;
using QuavoBex.Sales.Core.UIEnums;

namespace QuavoBex.Sales.Core.UIModels
{
    public class OptionItemUIModel : BaseUIModel
    {
        public string Name { get; set; }

        public int? ProductVariantID { get; set; }

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // The field is written before the cascade, so the condition below reads the new
                // value rather than the old one.
                _isChecked = value;

                try
                {

                    // Clear child selected options if not available or not checked
                    if (ChildOption is null || !_isChecked)
                    {
                        SelectedChildOptionsStr = "";

                        if (ChildOption != null)
                        {
                            // ToList takes a snapshot of the selected children first. Unchecking
                            // and zeroing each child changes its IsSelected, which the Where
                            // filter reads. Each child's IsChecked setter then clears its own
                            // children in turn.
                            foreach (var childItem in _childOption.OptionItems.Where(oi => oi.IsSelected).ToList())
                            {
                                childItem.IsChecked = false;
                                childItem.Quantity = 0;
                            }
                        }
                    }

                }
                catch (System.Exception)
                {
                    // If any exception is thrown during the cascade, the summary is still emptied,
                    // and the change notice below is still raised.
                    SelectedChildOptionsStr = "";
                }

                // This is raised after the cascade, so listeners already see the child items
                // cleared.
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        /// <summary>
        /// A nullable flag with three states: true, false or null. Only its setter's change notice
        /// acts on it here.
        /// </summary>
        private bool? _itemIsEnabled;
        public bool? ItemIsEnabled
        {
            get => _itemIsEnabled;
            set
            {
                _itemIsEnabled = value;
                OnPropertyChanged(nameof(ItemIsEnabled));
            }
        }

        public string Currency { get; set; }

        private decimal _price;
        public decimal Price
        {
            get => _price;
            set
            {
                _price = value;
                OnPropertyChanged(nameof(Price));
            }
        }

        private decimal _vatAmount;
        public decimal VatAmount
        {
            get => _vatAmount;
            set
            {
                _vatAmount = value;
                OnPropertyChanged(nameof(VatAmount));
            }
        }

        public int OptionID { get; set; }

        public string PLU { get; set; }

        public string Calories { get; set; }

        public short Position { get; set; }

        public ProductOptionTypes OptionType { get; set; }

        public string ParentTitle { get; set; }

        public bool ZeroPrice { set; get; }

        public int Quantity { get; set; }

        /// <summary>
        /// The value is always computed from Price and Quantity; for example, 1.50 × 3 gives 4.50.
        /// The setter ignores the value passed in and only raises a change notice, so a view can
        /// re-read the total.
        /// </summary>
        [JsonIgnore]
        public decimal Subtotal
        {
            get { return Price * Quantity; }
            set
            {
                OnPropertyChanged(nameof(Subtotal));
            }
        }

        /// <summary>
        /// Text form of ProductVariantID. A null ID reads as an empty string, and a null or empty
        /// input sets the ID to null. Other input goes through int.Parse, which throws on
        /// non-numeric text; for example, "12" sets 12.
        /// </summary>
        [JsonIgnore]
        public string ProductVariantStr
        {
            get { return !ProductVariantID.HasValue ? "" : ProductVariantID.Value.ToString(); }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    ProductVariantID = null;
                    return;
                }

                ProductVariantID = int.Parse(value);
            }
        }

        /// <summary>
        /// True for a checked item or for any item with Quantity above zero, so quantity-based
        /// options count as selected without being checked.
        /// </summary>
        [JsonIgnore]
        public bool IsSelected => IsChecked || Quantity > 0;

        public string StatusString { get; set; }

        public int ChildOptionID { get; set; }
        private ProductOptionsUIModel _childOption;
        public ProductOptionsUIModel ChildOption
        {
            get => _childOption;
            set
            {
                _childOption = value;
                OnPropertyChanged(nameof(ChildOption));
            }
        }

        /// <summary>
        /// False when ChildOption or its OptionItems is null; otherwise true if any child item is
        /// selected.
        /// </summary>
        [JsonIgnore]
        public bool HasChildOptionsSelected => ChildOption?.OptionItems?.Any(oi => oi.IsSelected) == true;

        private string _selectedChildOptionsStr;
        /// <summary>
        /// Setting the summary also sets SelectedChildOptionsVisible, which is true only when the
        /// text has a non-whitespace character.
        /// </summary>
        [JsonIgnore]
        public string SelectedChildOptionsStr
        {
            get => _selectedChildOptionsStr;
            set
            {
                _selectedChildOptionsStr = value;
                SelectedChildOptionsVisible = !string.IsNullOrWhiteSpace(value);

                OnPropertyChanged(nameof(SelectedChildOptionsStr));
            }
        }

        private bool _selectedChildOptionsVisible;
        [JsonIgnore]
        public bool SelectedChildOptionsVisible
        {
            get => _selectedChildOptionsVisible;
            set
            {
                _selectedChildOptionsVisible = value;
                OnPropertyChanged(nameof(SelectedChildOptionsVisible));
            }
        }
    }
}
