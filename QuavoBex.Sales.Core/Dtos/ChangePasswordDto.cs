namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// A signed-in customer's password change.
    /// </summary>
    public class ChangePasswordDto
    {
        public int CustomerID { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
