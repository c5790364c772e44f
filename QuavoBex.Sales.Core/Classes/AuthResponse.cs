namespace QuavoBex.Sales.Core.Classes
{
    /// <summary>
    /// A bearer token as the token endpoint returns it.
    /// </summary>
    public class AuthResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
    }
}
