/*
 * The reply to a registration, carrying the new customer and address IDs and an integer result.
 */
namespace QuavoBex.Core.RalbeFen.Models
{
    public class ResponseRegisterUser
    {
        public int CustomerID { get; set; }
        public int AddressID { get; set; }
        public int Result { get; set; }
    }
}
