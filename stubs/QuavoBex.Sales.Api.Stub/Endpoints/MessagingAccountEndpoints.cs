// Stand-in for the product's backend REST API: the email and SMS accounts messages are sent from, and their test messages.
using QuavoBex.Core.Models.Messaging;
using QuavoBex.Sales.Core.Dtos;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// EmailAccounts/… and SmsAccounts/…: Get{Kind}AccountsBySystemID (a body of branch ids: the
    /// unarchived accounts of those branches and of all branches), Get{Kind}AccountsByBranchIDAndSystemID?accountID=,
    /// AddNew{Kind}Account and Update{Kind}Account (false when a required field is missing),
    /// Archive{Kind}Account?accountID=, {Kind}AccountIsExist?branchID= (none: the all-branches
    /// account) and SendTest{Kind} (the test message goes to the outbox, since no mail or SMS
    /// provider is here).
    /// </summary>
    public static class MessagingAccountEndpoints
    {
        public static void MapMessagingAccountEndpoints(this RouteGroupBuilder system)
        {
            MapAccounts(system, "Email", store => store.EmailAccounts, (EmailAccount a) => !string.IsNullOrWhiteSpace(a.MailUserName) && !string.IsNullOrWhiteSpace(a.MailPassword) && !string.IsNullOrWhiteSpace(a.OutMailServer) && a.OutMailPort > 0);
            MapAccounts(system, "Sms", store => store.SmsAccounts, (SmsAccount a) => !string.IsNullOrWhiteSpace(a.UserName) && !string.IsNullOrWhiteSpace(a.ApiKey) && !string.IsNullOrWhiteSpace(a.SenderName));

            system.MapPost("/EmailAccounts/SendTestEmail", async (HttpRequest request, StubStore store) =>
            {
                var test = await StubJson.ReadAsync<TestingEmailSmsMessagingDto>(request);
                var recipients = (test?.ToEmails ?? "").Split(',', ';').Select(r => r.Trim()).Where(r => r.Length > 0).ToList();
                if (recipients.Count == 0 || string.IsNullOrWhiteSpace(test.OutMailServer) || test.OutMailPort <= 0 || string.IsNullOrWhiteSpace(test.UserName))
                    return StubJson.Reply(Tuple.Create(false, "The test email needs an account with a server, a port and a user name, and an address to send to."));
                foreach (var recipient in recipients)
                    store.SendMessage(recipient, "email", test.Subject, $"{test.Body}\n(sent from {test.UserName} through {test.OutMailServer}:{test.OutMailPort})");
                return StubJson.Reply(Tuple.Create(true, $"The test email was sent to {string.Join(", ", recipients)}."));
            });

            system.MapPost("/SmsAccounts/SendTestSms", async (HttpRequest request, StubStore store) =>
            {
                var test = await StubJson.ReadAsync<TestingEmailSmsMessagingDto>(request);
                if (StubStore.Digits(test?.ToNumber).Length == 0 || string.IsNullOrWhiteSpace(test.ApiKey) || string.IsNullOrWhiteSpace(test.SenderName))
                    return StubJson.Reply(Tuple.Create(false, "The test SMS needs an account with an API key and a sender name, and a number to send to."));
                store.SendMessage(test.ToNumber.Trim(), "sms", test.SenderName, test.Body);
                return StubJson.Reply(Tuple.Create(true, $"The test SMS was sent to {test.ToNumber.Trim()}."));
            });
        }

        /// <summary>
        /// The account calls of one kind; both kinds have AccountID, BranchID, SystemID and
        /// IsArchived.
        /// </summary>
        private static void MapAccounts<T>(RouteGroupBuilder system, string kind, Func<StubStore, List<T>> table, Func<T, bool> isComplete)
        {
            var resource = $"/{kind}Accounts";
            Func<StubStore, int, IEnumerable<dynamic>> accounts = (store, systemId) => table(store).Cast<dynamic>().Where(a => a.SystemID == systemId && a.IsArchived != true);

            system.MapPost($"{resource}/Get{kind}AccountsBySystemID", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var branchIds = await StubJson.ReadAsync<List<int>>(request) ?? new List<int>();
                lock (store)
                {
                    return StubJson.Reply(accounts(store, systemId).Where(a => a.BranchID == null || branchIds.Contains((int)a.BranchID)).ToList());
                }
            });

            system.MapGet($"{resource}/Get{kind}AccountsByBranchIDAndSystemID", (int systemId, int accountID, StubStore store) =>
            {
                lock (store)
                {
                    var account = accounts(store, systemId).FirstOrDefault(a => a.AccountID == accountID);
                    return account == null ? Results.NotFound() : StubJson.Reply(account);
                }
            });

            system.MapPost($"{resource}/AddNew{kind}Account", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<T>(request);
                lock (store)
                {
                    if (sent == null || !isComplete(sent))
                        return StubJson.Reply(false);
                    dynamic account = sent;
                    account.AccountID = StubStore.NextId(table(store).Cast<dynamic>(), a => (int)a.AccountID);
                    account.SystemID = systemId;
                    account.IsArchived = false;
                    table(store).Add(sent);
                    return StubJson.Reply(true);
                }
            });

            system.MapPost($"{resource}/Update{kind}Account", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<T>(request);
                lock (store)
                {
                    var index = sent == null ? -1 : table(store).FindIndex(a => ((dynamic)a).AccountID == ((dynamic)sent).AccountID && ((dynamic)a).SystemID == systemId && ((dynamic)a).IsArchived != true);
                    if (index < 0 || !isComplete(sent))
                        return StubJson.Reply(false);
                    ((dynamic)sent).SystemID = systemId;
                    ((dynamic)sent).IsArchived = false;
                    table(store)[index] = sent;
                    return StubJson.Reply(true);
                }
            });

            system.MapPost($"{resource}/Archive{kind}Account", (int systemId, int accountID, StubStore store) =>
            {
                lock (store)
                {
                    var account = accounts(store, systemId).FirstOrDefault(a => a.AccountID == accountID);
                    if (account == null)
                        return StubJson.Reply(false);
                    account.IsArchived = true;
                    return StubJson.Reply(true);
                }
            });

            system.MapGet($"{resource}/{kind}AccountIsExist", (int systemId, int? branchID, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(accounts(store, systemId).Any(a => (int?)a.BranchID == branchID));
                }
            });
        }
    }
}
