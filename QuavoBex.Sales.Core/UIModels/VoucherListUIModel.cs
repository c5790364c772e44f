/*
 * Flat view data for one voucher row. Raw values such as VoucherValue, MinimumOrderValue and
 * ValidTo sit beside ready-made display strings, and nothing here keeps the two in step.
 */
using System;

namespace QuavoBex.Sales.Core.UIModels {
    public class VoucherListUIModel {


        /// <summary>
        /// Starts true, so a new row allows applying the voucher until something clears the flag.
        /// </summary>
        public bool CanExecuteApplyVoucher { get; set; } = true;
        public int VoucherID { get; set; }
        public int SystemID { get; set; }
        /// <summary>
        /// Nullable, so a voucher row may carry no CustomerID.
        /// </summary>
        public Nullable<int> CustomerID { get; set; }
        public string Vouchercode { get; set; }
        public string VoucherDisplayText { get; set; }
        public string VoucherDescription { get; set; }
        public string Type { get; set; }
        public string UsageType { get; set; }
        public string VoucherType { get; set; }
        public decimal VoucherValue { get; set; }
        public decimal MinimumOrderValue { get; set; }
        /// <summary>
        /// Kept as a string rather than a date, so it is neither parsed nor compared here.
        /// </summary>
        public string ValidTo { get; set; }
        public string ImageName { get; set; }
        public string VoucherTypeSymbol { get; set; }
        public string VoucherDiscText { get; set; }
        public string VoucherValidToText { get; set; }
        /// <summary>
        /// IsFixedValue and IsPercentageValue are independent flags, so read both together with
        /// VoucherValue to know how the value applies.
        /// </summary>
        public bool IsFixedValue { get; set; }
        public bool IsPercentageValue { get; set; }
        public string BranchesName { get; set; }
        public string VoucherValidOnText { get; set; }
        public bool AutoApply { get; set; }
        public bool OnFirstOrder { get; set; }


    }
}
