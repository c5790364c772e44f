/*
 * Request body carrying the single email address to be checked.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class EmailAdressCheckDto
    {
        public string EmailAddress { get; set; }
    }
}
