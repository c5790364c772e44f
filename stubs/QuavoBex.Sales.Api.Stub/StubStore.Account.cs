// Stand-in for the product's backend REST API: what the store keeps about customers' own accounts.
namespace QuavoBex.Sales.Api.Stub
{
    public partial class StubStore
    {
        /// <summary>
        /// Email addresses (in lower case) and phone numbers (their digits) whose verification
        /// code has been checked, so a customer who registers with them is confirmed.
        /// </summary>
        public List<string> VerifiedRecipients { get; set; } = new List<string>();
    }
}
