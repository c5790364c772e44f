using Microsoft.AspNetCore.Components;
using QuavoBex.Core.Models.Messaging;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// B8 email and SMS accounts, B9 payment gateway accounts and their test checkout.
    /// </summary>
    public class AccountTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// Shared by every test in the class through IClassFixture; each test still makes and
        /// disposes its own BackOfficeContext.
        /// </summary>
        private readonly StubFixture _fixture;

        public AccountTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Lists the messages to one exact recipient string as "channel: subject", e.g. "sms:
        /// Greenwich". It takes the store's lock because the stub adds to Outbox under that same
        /// lock. ToList runs inside the lock, so the list is copied before another request can
        /// change it.
        /// </summary>
        private static List<string> Outbox(BackOfficeContext backOffice, string recipient)
        {
            lock (backOffice.Stub)
            {
                return backOffice.Stub.Outbox.Where(m => m.Recipient == recipient).Select(m => $"{m.Channel}: {m.Subject}").ToList();
            }
        }

        [Fact]
        public async Task An_email_account_is_added_edited_tested_and_archived()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var accounts = await backOffice.Open<EmailSmsAccountsViewModel>();
            await accounts.OnAddEditButtonClick();
            // The branch id comes as a string, as from a select box; the lookup below expects
            // branch 2 to be named Camden.
            accounts.OnBranchChange("2");
            accounts.emailAccount.MailUserName = "camden@example.com";
            accounts.emailAccount.MailPassword = "secret";
            accounts.emailAccount.OutMailServer = "smtp.example.com";
            accounts.emailAccount.OutMailPort = 587;
            await accounts.SaveEmail();
            Assert.Equal("Email Account Added Successfully", accounts.AlertContent);
            var camden = accounts.EmailAccounts.Single(a => a.BranchName == "Camden");

            // Passing the id opens the existing account for editing instead of a new one, so the
            // later SaveEmail reports an update.
            await accounts.OnAddEditButtonClick(camden.AccountID);
            accounts.emailAccount.OutMailPort = 465;
            await accounts.OpenTestModel();
            Assert.True(accounts.ShowEmailModel);
            accounts.emailAccount.SendTo = "owner@example.com";
            Assert.True((await accounts.TestAccounts(accounts.emailAccount)).Item1);
            await accounts.SaveEmail();
            Assert.Equal("Email Account Updated Successfully", accounts.AlertContent);
            Assert.Equal(465, accounts.EmailAccounts.Single(a => a.AccountID == camden.AccountID).OutMailPort);
            Assert.Equal(new[] { "email: Test Email Account" }, Outbox(backOffice, "owner@example.com"));

            await accounts.ArchiveAcccount(camden.AccountID);
            // A freshly opened view model reloads the list, so this checks the archive reached the
            // backend and not just the page's copy.
            Assert.DoesNotContain((await backOffice.Open<EmailSmsAccountsViewModel>()).EmailAccounts, a => a.AccountID == camden.AccountID);
        }

        [Fact]
        public async Task An_sms_account_is_added_tested_and_archived()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var accounts = await backOffice.Open<EmailSmsAccountsViewModel>();
            // Tab 1 switches the page to SMS accounts; without it, adding would create an email
            // account.
            accounts.OnTabChange(1);
            await accounts.OnAddEditButtonClick();
            accounts.OnBranchChange("3");
            accounts.smsAccount.UserName = "greenwich@example.com";
            accounts.smsAccount.Password = "secret";
            accounts.smsAccount.ApiKey = "api-key";
            accounts.smsAccount.SenderName = "Greenwich";
            await accounts.SaveSms();
            Assert.Equal("Sms Account Added Successfully", accounts.SmsAlertContent);
            var greenwich = accounts.SmsAccounts.Single(a => a.BranchName == "Greenwich");

            greenwich.SendTo = "+44 7700 900999";
            Assert.True((await accounts.TestAccounts(greenwich)).Item1);
            // The recipient is matched exactly, spaces included. The subject here is the account's
            // sender name.
            Assert.Equal(new[] { "sms: Greenwich" }, Outbox(backOffice, "+44 7700 900999"));

            await accounts.ArchiveAcccount(greenwich.AccountID);
            Assert.DoesNotContain((await backOffice.Open<EmailSmsAccountsViewModel>()).SmsAccounts, a => a.AccountID == greenwich.AccountID);
        }

        [Fact]
        public async Task An_invalid_address_a_second_account_for_a_branch_and_a_test_without_recipient_are_refused()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var accounts = await backOffice.Open<EmailSmsAccountsViewModel>();
            accounts.OnTabChange(1);
            await accounts.OnAddEditButtonClick();
            // The page is expected to already hold one SMS account for branch 1, which makes the
            // second save below be refused.
            accounts.OnBranchChange("1");
            accounts.smsAccount.UserName = "not an address";
            await accounts.SaveSms();
            // The address check runs first and stops the save, so the duplicate check is only
            // reached once the address is valid.
            Assert.Contains("not an address is Invalid email address!", accounts.SmsInvalidFields);

            accounts.smsAccount.UserName = "soho2@example.com";
            accounts.smsAccount.Password = "secret";
            accounts.smsAccount.ApiKey = "api-key";
            accounts.smsAccount.SenderName = "Soho";
            await accounts.SaveSms();
            Assert.Equal(new[] { "This account is already exist!" }, accounts.SmsInvalidFields);
            Assert.Single(accounts.SmsAccounts);

            // An empty SendTo must make the test fail even though the rest of the account is
            // filled in.
            var test = await accounts.TestAccounts(new SmsAccount { UserName = "soho2@example.com", ApiKey = "api-key", SenderName = "Soho", SendTo = "" });
            Assert.False(test.Item1);
        }

        [Fact]
        public async Task A_gateway_account_is_tested_on_the_billing_stand_in_saved_edited_and_archived()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var list = await backOffice.Open<PaymentGatewayViewModel>();
            // Assert.Single both requires exactly one seeded gateway account and returns it. The
            // checkout URL is then fetched with a plain HttpClient, outside the back office.
            await list.CreateCheckoutURL(Assert.Single(list.PaymentGatewayAccountList));
            using (var browser = new HttpClient())
                Assert.Contains("stays unpaid", await browser.GetStringAsync(list.CheckoutUrlDto.Url));

            var add = await backOffice.Open<AddEditPaymentGatewayAccount>();
            add.PaymentGatewayAccount.PaymentGatewayTypeId = PaymentGatewayType.Stripe;
            add.PaymentGatewayAccount.PublishableKey = "pk_test_camden";
            await add.CreateCheckoutURL(add.PaymentGatewayAccount);
            // A test key that gets a checkout URL enables saving; the next test shows a refused
            // key keeping it disabled.
            Assert.False(add.DisableSaveBtn);
            await add.Save();
            // A successful save navigates back to the account list page.
            Assert.EndsWith("/PaymentGatewayAccountsManagement", backOffice.Service<NavigationManager>().Uri);

            var id = (await backOffice.Open<PaymentGatewayViewModel>()).PaymentGatewayAccountList.Single(a => a.PublishableKey == "pk_test_camden").PaymentGatewayAccountID;
            // ViewModel, unlike Open, lets the account id be set before Init loads that account.
            var edit = backOffice.ViewModel<AddEditPaymentGatewayAccount>();
            edit.paymentGatewayAccountID = id;
            await edit.Init();
            edit.PaymentGatewayAccount.PublishableKey = "pk_test_camden_2";
            await edit.Save();
            await edit.ArchivePaymentGatewayAccount();

            var accounts = (await backOffice.Open<PaymentGatewayViewModel>()).PaymentGatewayAccountList;
            Assert.Equal(new[] { "pk_test_sample_grill" }, accounts.Select(a => a.PublishableKey));
            // The archived account no longer shows in the list but still exists in the stub, and
            // it keeps the key saved before archiving.
            Assert.Equal("pk_test_camden_2", backOffice.Stub.PaymentGatewayAccounts.Single(a => a.PaymentGatewayAccountID == id).PublishableKey);
        }

        [Fact]
        public async Task A_key_the_gateway_refuses_gets_no_checkout_and_an_account_without_key_is_not_saved()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var add = await backOffice.Open<AddEditPaymentGatewayAccount>();
            add.PaymentGatewayAccount.PaymentGatewayTypeId = PaymentGatewayType.Stripe;
            add.PaymentGatewayAccount.PublishableKey = "sk_live_secret";
            await add.CreateCheckoutURL(add.PaymentGatewayAccount);
            Assert.True(add.DisableSaveBtn);

            add.PaymentGatewayAccount.PublishableKey = "";
            await add.Save();
            // Saving with an empty key leaves the page showing a danger alert.
            Assert.Equal(("alert-danger", "A publishable key is required."), (add.AlertClass, add.AlertContent));
        }
    }
}
