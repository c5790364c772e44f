namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// A test message sent through an e-mail account (user name, password, server, port) or an SMS
    /// account (user name, API key, sender name).
    /// </summary>
    public class TestingEmailSmsMessagingDto
    {
        public string UserName { get; set; }
        public string MailPassword { get; set; }
        public string ToEmails { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public int OutMailPort { get; set; }
        public string OutMailServer { get; set; }
        public string ApiKey { get; set; }
        public string SenderName { get; set; }
        public string ToNumber { get; set; }
    }
}
