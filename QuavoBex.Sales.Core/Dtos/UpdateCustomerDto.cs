namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// The details a customer can change on their profile.
    /// </summary>
    public class UpdateCustomerDto
    {
        public int CustomerID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool? IsShareInfo { get; set; }
    }
}
