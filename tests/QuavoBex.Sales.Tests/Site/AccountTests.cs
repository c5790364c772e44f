/*
 * Renders the ordering site app with bUnit against the stub backend and drives the account screens
 * as a customer would. It covers the header's sign-in popup, registration with email verification,
 * password reset and change, My Details, account deletion and logging out. The helpers find
 * elements, fire events through Act and poll through WaitFor, both imported from SiteTestContext.
 * Tests that change a customer first add one of their own through AddCustomer, so the seeded
 * accounts used by other tests stay as they are. Codes sent by email are read back from the stub's
 * outbox, and the stub store is locked whenever it is read or changed, since the stub serves
 * requests on its own threads.
 */
using System.Text.RegularExpressions;
using AngleSharp.Dom;
using Bunit;
using QuavoBex.Sales.Api.Stub;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals;
using Xunit;
using static QuavoBex.Sales.Tests.Site.SiteTestContext;
using App = QuavoBex.Sales.Web.OnlineOrdering.App;

namespace QuavoBex.Sales.Tests.Site
{
    /// <summary>
    /// The customer's account on the ordering site: signing in and out, registering, passwords
    /// and their details, against the backend stand-in.
    /// </summary>
    [Collection("Site")]
    public class AccountTests : IClassFixture<StubFixture>
    {
        private readonly StubFixture _fixture;
        /// <summary>
        /// Static so that one count spans every test instance; it is only ever moved with
        /// Interlocked.Increment, so each caller gets a number of its own.
        /// </summary>
        private static int _customerCount;

        public AccountTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Shortcut to the stub's in-memory data.
        /// </summary>
        private StubStore Store => _fixture.Stub.Store;

        /// <summary>
        /// A customer of the demo system with a password, an email and a mobile number of their own.
        /// </summary>
        private Customer AddCustomer(string firstName, string password)
        {
            // The unique number makes the email address and the mobile number distinct for each
            // customer added.
            var n = Interlocked.Increment(ref _customerCount);
            lock (Store)
            {
                var customer = new Customer
                {
                    CustomerID = Store.Customers.Max(c => c.CustomerID) + 1,
                    SystemID = 1,
                    CountryID = 1,
                    FirstName = firstName,
                    LastName = "Tester",
                    EmailAddress = $"{firstName.ToLowerInvariant()}{n}@example.com",
                    Password = StubStore.HashPassword(password),
                    DetailsConfirmed = true
                };
                Store.Customers.Add(customer);
                // The number is padded to five digits, so n = 3 becomes 00003 after the 77009
                // prefix.
                Store.CustomerPhoneNumbers.Add(new CustomerPhoneNumber { CustomerID = customer.CustomerID, SystemID = 1, Code = "+44", Number = $"77009{n:D5}" });
                return customer;
            }
        }

        /// <summary>
        /// The code in the latest message sent to the address.
        /// </summary>
        private string SentCode(string recipient)
        {
            lock (Store)
            {
                // Last throws when nothing has been sent to the recipient, so a test must first
                // trigger the message.
                var body = Store.Outbox.Last(m => m.Recipient == recipient).Body;
                // Captures the five capital letters or digits between "is " and the following full
                // stop; if nothing matches, an empty string is returned.
                return Regex.Match(body, @"is ([A-Z0-9]{5})\.").Groups[1].Value;
            }
        }

        private static IRenderedComponent<App> Open(SiteTestContext site, string path)
        {
            var app = site.Open(path);
            // The footer menu links appear once the site has loaded, and every helper that follows
            // waits on this first.
            WaitFor(app, () => Assert.NotEmpty(app.FindAll(".footer-menu-item-link")));
            return app;
        }

        private static string ModalHeading(IRenderedComponent<App> app) => app.Find(".blazored-modal .modal-heading").TextContent;

        /// <summary>
        /// Walks up from a field to the form that holds it, so the form can be submitted without
        /// pressing its button.
        /// </summary>
        private static IElement Form(IRenderedComponent<App> app, string fieldSelector) => app.Find(fieldSelector).Closest("form");

        private static void OpenSignIn(IRenderedComponent<App> app)
        {
            // Clicks the header's My Account link and waits for the sign-in popup's heading.
            Act(app, () => app.FindAll(".header-controls a").First(a => a.TextContent.Contains("My Account")).Click());
            WaitFor(app, () => Assert.Equal("Sign In", ModalHeading(app)));
        }

        private static void SignIn(IRenderedComponent<App> app, string email, string password)
        {
            Act(app, () => app.Find("#emailAddress").Change(email));
            Act(app, () => app.Find("#Password").Change(password));
            // Submits the form that holds the password field after both fields have been changed.
            Act(app, () => Form(app, "#Password").Submit());
        }

        private static void WaitForSignedIn(IRenderedComponent<App> app, string name)
        {
            // Signed in means the popup has closed and the customer's name is shown in the header
            // dropdown.
            WaitFor(app, () => Assert.Empty(app.FindAll(".blazored-modal")));
            WaitFor(app, () => Assert.Equal(name, app.Find(".hc-dropdown-toggle .btn-text").TextContent));
        }

        private static void ClickButton(IRenderedComponent<App> app, string text) =>
            Act(app, () => app.FindAll("button").Last(b => b.TextContent.Trim() == text).Click());

        private static void CloseMessage(IRenderedComponent<App> app)
        {
            Act(app, () => app.Find("#modal-generic-action .modal-close").Click());
            // Closes the generic message popup and waits until it is gone, so the next popup's
            // heading can be read.
            WaitFor(app, () => Assert.Empty(app.FindAll("#modal-generic-action")));
        }

        private static void OpenMyDetails(SiteTestContext site, IRenderedComponent<App> app)
        {
            // Navigates on the renderer's thread and blocks until done; a filled first-name field
            // shows that the details have loaded.
            app.InvokeAsync(() => site.Navigation.NavigateTo("/account/myDetails")).GetAwaiter().GetResult();
            WaitFor(app, () => Assert.False(string.IsNullOrEmpty(app.Find("#first-name").GetAttribute("value"))));
        }

        /// <summary>
        /// Signs the customer (password "OldPass1") in from the header and opens My Details.
        /// </summary>
        private static IRenderedComponent<App> OpenMyDetailsSignedIn(SiteTestContext site, Customer customer)
        {
            var app = Open(site, "/");
            OpenSignIn(app);
            // Only works for customers added with the password "OldPass1".
            SignIn(app, customer.EmailAddress, "OldPass1");
            WaitForSignedIn(app, customer.FirstName + " Tester");
            OpenMyDetails(site, app);
            return app;
        }

        private static void FillRegistration(IRenderedComponent<App> app, string email, string password, string confirmation)
        {
            // Waits until the registration form has rendered its confirmation field before filling
            // anything in.
            WaitFor(app, () => app.Find("#password-2"));
            Act(app, () => app.Find("#first-name").Change("Ruth"));
            Act(app, () => app.Find("#last-name").Change("Baker"));
            // Email and phone are typed with Input and the other fields with Change. The phone
            // number is random, so repeated registrations do not share one.
            Act(app, () => app.Find("#email").Input(email));
            Act(app, () => app.Find("#phone").Input("7700" + Random.Shared.Next(100000, 999999)));
            Act(app, () => app.Find("#password").Change(password));
            Act(app, () => app.Find("#password-2").Change(confirmation));
        }

        private void VerifyEmail(IRenderedComponent<App> app, string email)
        {
            // Opens email verification, enters the code from the outbox and waits for every popup
            // to close.
            Act(app, () => app.Find("span.tsw-link").Click());
            WaitFor(app, () => Assert.Equal("Verify your email", ModalHeading(app)));
            Act(app, () => app.Find("#modal-forgot-password #field-3").Change(SentCode(email)));
            Act(app, () => Form(app, "#modal-forgot-password #field-3").Submit());
            WaitFor(app, () => Assert.Empty(app.FindAll(".blazored-modal")));
        }

        /// <summary>
        /// Asks from the sign-in popup for a reset code to the email address; the code's popup
        /// shows its countdown.
        /// </summary>
        private static IRenderedComponent<App> OpenResetCodeForm(SiteTestContext site, string email)
        {
            var app = Open(site, "/");
            OpenSignIn(app);
            // This link opens the forgotten password form from the sign-in popup.
            Act(app, () => app.Find("a.tsw-link").Click());
            WaitFor(app, () => Assert.Equal("Forgot password", ModalHeading(app)));
            Act(app, () => app.Find("#field-3").Change(email));
            Act(app, () => Form(app, "#field-3").Submit());
            // The countdown text shows that a code has been sent to the address.
            WaitFor(app, () => Assert.StartsWith("This code will expire in", app.Find("#modal-sign-in .text-small-warning").TextContent));
            return app;
        }

        private static void SubmitRegistration(IRenderedComponent<App> app) => Act(app, () => Form(app, "#password-2").Submit());

        [Fact]
        public async Task Signing_in_from_my_account_shows_the_name_and_a_wrong_password_gets_its_message()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = Open(site, "/");
            OpenSignIn(app);

            SignIn(app, "jane@example.com", "not-her-password");
            WaitFor(app, () => Assert.Equal("The email or password is incorrect.", app.Find("#modal-sign-in label.text-small-warning").TextContent));
            SignIn(app, "jane@example.com", "Password1!");

            WaitForSignedIn(app, "Jane Doe");
            // A successful sign-in stores the seeded customer's id, 1, in local storage.
            Assert.Equal(1, await site.Service<ILocalStorageService>().GetData<int>(DataName.CustomerID));
        }

        [Fact]
        public async Task My_details_opened_signed_out_asks_for_sign_in_and_is_shown_afterwards()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = Open(site, "/account/myDetails");

            WaitFor(app, () => Assert.Equal("Sign In", ModalHeading(app)));
            // A signed-out visit to My Details is sent to the home page with the sign-in popup
            // open.
            Assert.Equal("http://demo.localhost/", site.Navigation.Uri);
            SignIn(app, "john@example.com", "Password2!");

            // After signing in, the site goes back to the page that was first asked for.
            WaitFor(app, () => Assert.Equal("http://demo.localhost/account/myDetails", site.Navigation.Uri));
            WaitFor(app, () => Assert.Equal("John", app.Find("#first-name").GetAttribute("value")));
            Assert.Equal("john@example.com", app.Find("#email").GetAttribute("value"));
        }

        [Fact]
        public async Task The_checkout_asked_for_signed_out_opens_sign_in_and_lands_on_the_order_review()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = Open(site, "/");

            // Asking for the checkout while signed out opens the sign-in popup; signing in then
            // lands on the order review.
            await app.InvokeAsync(() => site.Service<INavService>().NavigateTo<CheckoutPageViewModel, bool>(false, true));
            WaitFor(app, () => Assert.Equal("Sign In", ModalHeading(app)));
            SignIn(app, "jane@example.com", "Password1!");

            WaitFor(app, () => Assert.Equal("http://demo.localhost/orderReview", site.Navigation.Uri));
        }

        [Fact]
        public async Task Registering_verifies_the_email_with_the_code_from_the_outbox_and_signs_the_customer_in()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = Open(site, "/");
            OpenSignIn(app);
            ClickButton(app, "Create Account");
            // The Create Account button moves to the registration page.
            WaitFor(app, () => Assert.Equal("http://demo.localhost/register/", site.Navigation.Uri));
            var email = $"ruth{Interlocked.Increment(ref _customerCount)}@example.com";
            FillRegistration(app, email, "Secret12", "Secret12");

            SubmitRegistration(app);
            // Submitting before the email is verified is stopped with a validation message.
            WaitFor(app, () => Assert.Equal("Please verify your email address", app.Find(".validation-message").TextContent));
            Act(app, () => app.Find("span.tsw-link").Click());
            WaitFor(app, () => Assert.Equal("Verify your email", ModalHeading(app)));
            // Picks a code that differs from the one sent, so the entry is always wrong.
            Act(app, () => app.Find("#modal-forgot-password #field-3").Change(SentCode(email) == "AAAAA" ? "BBBBB" : "AAAAA"));
            Act(app, () => Form(app, "#modal-forgot-password #field-3").Submit());
            WaitFor(app, () => Assert.Equal("The code is not correct.", app.Find("#modal-forgot-password .text-small-warning").TextContent));
            Act(app, () => app.Find("#modal-forgot-password #field-3").Change(SentCode(email)));
            Act(app, () => Form(app, "#modal-forgot-password #field-3").Submit());
            WaitFor(app, () => Assert.Empty(app.FindAll(".blazored-modal")));
            // With the email verified, the same form submitted again creates the account.
            SubmitRegistration(app);

            WaitFor(app, () => Assert.Equal("http://demo.localhost/account/myDetails", site.Navigation.Uri));
            WaitForSignedIn(app, "Ruth Baker");
            lock (Store)
            {
                var customer = Store.Customers.Single(c => c.EmailAddress == email);
                // The new customer's details are confirmed and the stored password is a hash of
                // the one entered.
                Assert.True(customer.DetailsConfirmed);
                Assert.True(StubStore.PasswordMatches("Secret12", customer.Password));
            }
        }

        [Fact]
        public async Task Resend_once_the_code_has_run_out_sends_a_new_code_and_checks_none()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = Open(site, "/register");
            var email = $"fern{Interlocked.Increment(ref _customerCount)}@example.com";
            FillRegistration(app, email, "Secret12", "Secret12");
            Act(app, () => app.Find("span.tsw-link").Click());
            WaitFor(app, () => Assert.Equal("Verify your email", ModalHeading(app)));
            // Turning the verify button off, on the renderer's thread, stands for the code's
            // countdown having run out.
            await app.InvokeAsync(() => app.FindComponent<EmailSmsVerificationModal>().Instance._EmailSmsVerivicationPopupViewModel.EnableVerifyButton = false);
            // A correct code is already entered, to show that Resend does not check it.
            Act(app, () => app.Find("#modal-forgot-password #field-3").Change(SentCode(email)));

            ClickButton(app, "Resend");

            // After the resend the button reads Verify again and no wrong-code message appears.
            WaitFor(app, () => Assert.Equal("Verify", app.Find("#modal-forgot-password button[type=submit]").TextContent));
            Assert.DoesNotContain("The code is not correct.", app.Find("#modal-forgot-password").TextContent);
            lock (Store)
            {
                // The outbox holds two messages for the address and the address is still
                // unverified.
                Assert.Equal(2, Store.Outbox.Count(m => m.Recipient == email));
                Assert.DoesNotContain(email, Store.VerifiedRecipients);
            }
        }

        [Fact]
        public async Task Registration_refuses_a_short_or_unconfirmed_password_and_a_used_email_and_shows_the_terms_and_privacy()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = Open(site, "/register");
            // The customer count is read first, to show later that the refused registration added
            // nobody.
            var customers = Store.Customers.Count;

            FillRegistration(app, "jane@example.com", "short", "other");
            SubmitRegistration(app);
            // Both rules are reported at once, in this order.
            WaitFor(app, () => Assert.Equal(new[] { "The password needs at least 6 characters", "The passwords do not match" },
                app.FindAll(".validation-message").Select(m => m.TextContent)));
            Act(app, () => app.Find("#password").Change("Secret12"));
            Act(app, () => app.Find("#password-2").Change("Secret12"));
            // The email is verified first so that submitting reaches the check for an existing
            // account.
            VerifyEmail(app, "jane@example.com");
            SubmitRegistration(app);
            WaitFor(app, () => Assert.Equal("An account with this email address already exists.", app.Find(".validation-message").TextContent));
            Assert.Equal(customers, Store.Customers.Count);
            // A refused registration stays on the registration page.
            Assert.Equal("http://demo.localhost/register", site.Navigation.Uri);

            // The first terms link opens the terms and the second opens the privacy policy.
            Act(app, () => app.FindAll("a.tos-link")[0].Click());
            WaitFor(app, () => Assert.Equal("Terms and Conditions", ModalHeading(app)));
            Assert.Contains("1. Orders are accepted", app.Find("#modal-generic-action .modal-content").TextContent);
            CloseMessage(app);
            Act(app, () => app.FindAll("a.tos-link")[1].Click());
            WaitFor(app, () => Assert.Equal("Privacy Policy", ModalHeading(app)));
        }

        [Fact]
        public async Task A_forgotten_password_is_reset_with_the_code_from_the_outbox_and_the_new_one_signs_in()
        {
            var customer = AddCustomer("Olive", "OldPass1");
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenResetCodeForm(site, customer.EmailAddress);
            var code = SentCode(customer.EmailAddress);

            // Picks a code that differs from the one sent, so the entry is always wrong.
            Act(app, () => app.Find("#field-3").Change(code == "AAAAA" ? "BBBBB" : "AAAAA"));
            Act(app, () => Form(app, "#field-3").Submit());
            WaitFor(app, () => Assert.Contains("Code is not correct", app.Find("#modal-sign-in").TextContent));
            Act(app, () => app.Find("#field-3").Change(code));
            Act(app, () => Form(app, "#field-3").Submit());
            // A correct code swaps the form for two password fields, the new password and its
            // confirmation.
            WaitFor(app, () => Assert.Equal(2, app.FindAll("#modal-sign-in input[type=password]").Count));
            Act(app, () => app.FindAll("#modal-sign-in input[type=password]")[0].Change("NewPass2"));
            Act(app, () => app.FindAll("#modal-sign-in input[type=password]")[1].Change("NewPass2"));
            Act(app, () => Form(app, "#modal-sign-in input[type=password]").Submit());
            WaitFor(app, () => Assert.Equal("Info", ModalHeading(app)));
            Assert.Contains("Password has been changed", app.Find("#modal-generic-action").TextContent);
            CloseMessage(app);

            OpenSignIn(app);
            SignIn(app, customer.EmailAddress, "NewPass2");
            WaitForSignedIn(app, "Olive Tester");
        }

        [Fact]
        public async Task Expired_reset_and_verification_codes_are_refused()
        {
            var customer = AddCustomer("Ivy", "OldPass1");
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenResetCodeForm(site, customer.EmailAddress);
            lock (Store)
            {
                // Setting the expiry one second in the past makes a code expired without waiting
                // for it to run out.
                Store.PasswordResetCodes.Single(c => c.CustomerID == customer.CustomerID).ExpiryDate = DateTime.UtcNow.AddSeconds(-1);
            }
            Act(app, () => app.Find("#field-3").Change(SentCode(customer.EmailAddress)));
            Act(app, () => Form(app, "#field-3").Submit());
            WaitFor(app, () => Assert.Contains("Code is not correct", app.Find("#modal-sign-in").TextContent));
            Act(app, () => app.Find("#modal-sign-in .modal-close").Click());
            WaitFor(app, () => Assert.Empty(app.FindAll(".blazored-modal")));

            var email = $"kit{Interlocked.Increment(ref _customerCount)}@example.com";
            await app.InvokeAsync(() => site.Navigation.NavigateTo("/register"));
            FillRegistration(app, email, "Secret12", "Secret12");
            Act(app, () => app.Find("span.tsw-link").Click());
            WaitFor(app, () => Assert.Equal("Verify your email", ModalHeading(app)));
            lock (Store)
            {
                // The verification code is expired the same way, and is then refused with the
                // wrong-code message.
                Store.VerificationCodes.Single(c => c.Recipient == email).ExpiresUtc = DateTime.UtcNow.AddSeconds(-1);
            }
            Act(app, () => app.Find("#modal-forgot-password #field-3").Change(SentCode(email)));
            Act(app, () => Form(app, "#modal-forgot-password #field-3").Submit());
            WaitFor(app, () => Assert.Equal("The code is not correct.", app.Find("#modal-forgot-password .text-small-warning").TextContent));
        }

        [Fact]
        public async Task The_password_is_changed_from_my_details_once_the_current_one_is_right()
        {
            var customer = AddCustomer("Edna", "OldPass1");
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenMyDetailsSignedIn(site, customer);

            ClickButton(app, "Edit password");
            WaitFor(app, () => Assert.Equal("Edit Password", ModalHeading(app)));
            // Current, new and confirmation, in the order the popup shows its password fields.
            var fields = new[] { "Wrong123", "NewPass2", "NewPass3" };
            for (var i = 0; i < fields.Length; i++)
            {
                // Copied for each pass, since the lambda would otherwise capture the loop's shared
                // variable and read its final value.
                var index = i;
                Act(app, () => app.FindAll(".blazored-modal input[type=password]")[index].Change(fields[index]));
            }
            Act(app, () => Form(app, ".blazored-modal input[type=password]").Submit());
            // Mismatched new passwords are reported before the current password is checked.
            WaitFor(app, () => Assert.Equal("The passwords do not match", app.Find(".blazored-modal .validation-message").TextContent));
            Act(app, () => app.FindAll(".blazored-modal input[type=password]")[2].Change("NewPass2"));
            Act(app, () => Form(app, ".blazored-modal input[type=password]").Submit());
            // With matching new passwords, the wrong current password is reported next.
            WaitFor(app, () => Assert.Equal("The current password is not correct.", app.Find(".blazored-modal label.mt-2rem").TextContent));
            Act(app, () => app.FindAll(".blazored-modal input[type=password]")[0].Change("OldPass1"));
            Act(app, () => Form(app, ".blazored-modal input[type=password]").Submit());

            WaitFor(app, () => Assert.Equal("Password", ModalHeading(app)));
            // The customer object is the one held in the store, so its Password shows the new
            // hash.
            Assert.True(StubStore.PasswordMatches("NewPass2", customer.Password));
        }

        [Fact]
        public async Task An_account_page_ends_the_layouts_busy_state_and_stays_when_called_again()
        {
            var customer = AddCustomer("Hazel", "OldPass1");
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenMyDetailsSignedIn(site, customer);
            // The layout's busy state has to be cleared once the account page has loaded.
            WaitFor(app, () => Assert.False(site.Service<BasicViewModel>().IsBusy));

            // Re-running only the last page's Init keeps the browser on My Details with its
            // details still shown.
            await app.InvokeAsync(() => site.Service<INavService>().CallLastPageInitOnly());

            Assert.Equal("http://demo.localhost/account/myDetails", site.Navigation.Uri);
            WaitFor(app, () => Assert.Equal("Hazel", app.Find("#first-name").GetAttribute("value")));
        }

        [Fact]
        public async Task My_details_saves_the_name_and_opt_in_and_deleting_the_account_signs_out()
        {
            var customer = AddCustomer("Mabel", "OldPass1");
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenMyDetailsSignedIn(site, customer);

            Act(app, () => app.Find("#first-name").Change("May"));
            // Ticking this box is the opt-in saved as IsShareInfo.
            Act(app, () => app.Find("#tos-chb").Change(true));
            Act(app, () => Form(app, "#first-name").Submit());
            WaitFor(app, () => Assert.Equal("My Details", ModalHeading(app)));
            CloseMessage(app);
            // The header picks up the new first name once the save message is closed.
            WaitForSignedIn(app, "May Tester");
            await app.InvokeAsync(() => site.Navigation.NavigateTo("/"));
            // Opening My Details again shows that the name and the opt-in were saved, not only
            // kept on screen.
            OpenMyDetails(site, app);
            Assert.Equal("May", app.Find("#first-name").GetAttribute("value"));
            Assert.NotNull(app.Find("#tos-chb").GetAttribute("checked"));
            Assert.True(customer.IsShareInfo);

            ClickButton(app, "Delete Account");
            WaitFor(app, () => Assert.Equal("Delete Account", ModalHeading(app)));
            // Confirming the deletion goes back to the home page signed out: the customer is
            // marked deleted and IsLoggedIn reads false.
            ClickButton(app, "Delete");
            WaitFor(app, () => Assert.Equal("http://demo.localhost/", site.Navigation.Uri));
            WaitFor(app, () => Assert.Contains("My Account", app.Find(".header-controls").TextContent));
            Assert.True(customer.IsDeleted);
            Assert.False(await site.Service<ILocalStorageService>().GetData<bool>(DataName.IsLoggedIn));
        }

        [Fact]
        public async Task Logging_out_from_the_header_or_the_account_menu_shows_my_account_again()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = Open(site, "/");
            OpenSignIn(app);
            SignIn(app, "jane@example.com", "Password1!");
            WaitForSignedIn(app, "Jane Doe");

            // The first logout goes through the header dropdown, the second through the account
            // page menu.
            Act(app, () => app.FindAll(".hc-dropdown-item").Single(a => a.TextContent == "Logout").Click());
            WaitFor(app, () => Assert.Contains("My Account", app.Find(".header-controls").TextContent));
            OpenSignIn(app);
            SignIn(app, "jane@example.com", "Password1!");
            WaitForSignedIn(app, "Jane Doe");
            OpenMyDetails(site, app);
            Act(app, () => app.FindAll(".mpn-item-link").Single(a => a.TextContent == "Logout").Click());

            WaitFor(app, () => Assert.Contains("My Account", app.Find(".header-controls").TextContent));
            // Logging out clears the stored customer id, which then reads back as 0.
            Assert.Equal(0, await site.Service<ILocalStorageService>().GetData<int>(DataName.CustomerID));
        }
    }
}
