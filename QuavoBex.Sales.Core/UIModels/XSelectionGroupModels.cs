/*
 * Small view models for choosing options. One is a result bundle holding the changed item, the
 * item selected before it and the full updated list. The others are a checkable row with title,
 * price and quantity, and a tip choice with a selected flag. Quantity and the tip Value both start
 * at 0.
 */
using System.Collections.Generic;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.UIModels {
    public class XSelectionGroupResultModel {
        public OptionItemUIModel ChangedItem { get; set; }
        public List<OptionItemUIModel> ResultList { get; set; }

        public OptionItemUIModel PreviousItem { get; set; }
    }

    public class XSelectionGroupUIModel {


        public bool IsChecked { get; set; }

        public string Value { get; set; }
        public string Title { get; set; }
        public string Calories { get; set; }
        public string Price { get; set; }
        public int Quantity { get; set; } = 0;
    }

    public class XTipControlInputUIModel {
        public int Value { get; set; } = 0;
        public bool IsSelected { get; set; }
    }
}
