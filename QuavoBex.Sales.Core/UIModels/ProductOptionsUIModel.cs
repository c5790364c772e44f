/*
 * Describes one group of product options and derives, from its MaxNumber and AllowRepeatedChoices
 * limits, which selection behaviour the group uses.
 */
using System.Collections.Generic;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.UIEnums;

namespace QuavoBex.Sales.Core.UIModels {
    public class ProductOptionsUIModel {
        public string Title { get; set; }
        public string Description { get; set; }
        public ICollection<OptionItemUIModel> OptionItems { get; set; }
        public short? NumberOfChoices { get; set; }
        public short? MaxNumber { get; set; }
        public bool? AllowRepeatedChoices { get; set; }

        public bool ForcedChoice { get; set; }
        public XCheckBoxesGroupStates GroupState { get; set; }
        public string SelectOptionRequiredErrorMsg { get; set; }
        /// <summary>
        /// Worked out on each read. If MaxNumber is set and AllowRepeatedChoices is true, the group
        /// is MultipleChoiceWithQty. Otherwise a MaxNumber of 1 gives SingleOptionPerProduct, and
        /// anything else gives MultipleOptionPerProduct. For example, MaxNumber 3 with repeats
        /// false gives MultipleOptionPerProduct. Repeats true with a null MaxNumber also falls
        /// through to MultipleOptionPerProduct, because the repeat check sits inside the MaxNumber
        /// test.
        /// </summary>
        public int SelectionGroupType {
            get {
                if (this.MaxNumber != null) {
                    if (this.AllowRepeatedChoices != null) {
                        if ((bool)this.AllowRepeatedChoices) {
                            return (int)VProductSelectionGroupType.MultipleChoiceWithQty;
                        }
                    }
                    if (this.MaxNumber == 1) {
                        return (int)VProductSelectionGroupType.SingleOptionPerProduct;
                    }
                }
                return (int)VProductSelectionGroupType.MultipleOptionPerProduct;
            }
        }
    }
}
