/*
 * Holds a quantity and its bounds; no range check happens here.
 */
namespace QuavoBex.Sales.Core.UIModels {
    public class QuantityCtrlUiModel {

        public double MaxValue { get; set; }
        public double MinValue { get; set; }
        public double Value { get; set; }

    }
}
