namespace QuavoBex.Sales.Core.Classes
{
    /// <summary>
    /// The outcome of a sign-in, with the reason when it failed.
    /// </summary>
    public class AuthResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
