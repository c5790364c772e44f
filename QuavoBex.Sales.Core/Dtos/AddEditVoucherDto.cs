/*
 * Carries a voucher record plus the branches, sales channels, customer and voucher type it
 * targets, and flags asking for a notification or email on save.
 */
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.Dtos
{
    public class AddEditVoucherDto
    {
        public VouchersMgmt VouchersMgmt { get; set; }
        /// <summary>
        /// There is no initializer here, so this list is null until a caller assigns it.
        /// </summary>
        public List<int> BranchesIds { get; set; }
        public List<int> SalesChannels { get; set; }
        public int CustomerID { get; set; }
        public string EmailAddress { get; set; }
        public bool SendNotification { get; set; }
        public bool SendEmail { get; set; }
        public VoucherTypeEnum VoucherType { get; set; }
    }
}
