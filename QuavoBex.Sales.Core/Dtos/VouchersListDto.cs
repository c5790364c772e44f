namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// One row of a system's voucher list.
    /// </summary>
    public class VouchersListDto
    {
    }
}
