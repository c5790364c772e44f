namespace QuavoBex.Sales.Core.Enums
{
    /// <summary>
    /// Whom a voucher is for and how its value is given.
    /// </summary>
    public enum VoucherTypeEnum : byte
    {
        Individual = 1,
        Percentage = 2,
    }
}
