/*
 * Identifies an order together with its customer and branch; SystemID comes from BaseDto.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class OrderIntegrationDetailsDto : BaseDto
    {
        public int OrderID { get; set; }
        public int CustomerID { get; set; }
        public int BranchID { get; set; }
    }
}
