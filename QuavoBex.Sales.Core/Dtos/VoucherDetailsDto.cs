using System.Collections.Generic;

namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// A voucher and the orders it was used on.
    /// </summary>
    public class VoucherDetailsDto
    {
        public List<VoucherOrderDetailsDto> VoucherOrderDetails { get; set; }
    }

    public class VoucherOrderDetailsDto
    {
        public int OrderID { get; set; }
        public decimal UsedValue { get; set; }
    }
}
