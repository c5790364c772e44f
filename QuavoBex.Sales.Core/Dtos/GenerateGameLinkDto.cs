/*
 * A customer's first and last name, email and telephone, supplied to generate a game link.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class GenerateGameLinkDto
    {
        public string CustomerFName { get; set; }
        public string CustomerLName { get; set; }
        public string CustomerEmail { get; set; }
        public string Telephone { get; set; }
    }
}
