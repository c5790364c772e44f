namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// A checked reset code, exchanged for a one-time code that allows the new password.
    /// </summary>
    public class ResetCodeDto
    {
        public string NewCode { get; set; }
        public string NewPassword { get; set; }
    }
}
