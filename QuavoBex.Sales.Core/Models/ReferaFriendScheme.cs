namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A refer-a-friend scheme: the discount types for the customer who refers and the one who is
    /// referred, as VoucherValueType names for the form and as their short values for storage.
    /// </summary>
    public class ReferaFriendScheme
    {
        public int ReferaFriendSchemeID { get; set; }
        public string ReferrerDiscountTypeText { get; set; }
        public string ReferredDiscountTypeText { get; set; }
        public short ReferrerDiscType { get; set; }
        public short ReferredDiscType { get; set; }
    }
}
