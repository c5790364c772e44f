/*
 * Holds an Instagram account's identifier and username as plain strings.
 */
namespace QuavoBex.Sales.Core.Models.Instagram
{
    public class InstagramUser
    {
        public string Id { get; set; }
        public string Username { get; set; }
    }
}
