/*
 * Links a product to an Instagram post image, with X and Y coordinates stored as doubles.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class InstagramPostProductDto : BaseDto
    {
        public int ProductID { get; set; }
        public string PostID { get; set; }
        public string ImageUrl { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
    }
}
