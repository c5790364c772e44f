/*
 * One test links an Instagram account, tags products on its posts, untags one, lets the account
 * expire and unlinks it. Both Instagram base URLs point at paths under the fixture's BaseUrl
 * before sign-in. The bUnit NavigationManager records where the view models send the browser. The
 * authorise URL is fetched with a separate HttpClient that does not follow redirects, and the
 * redirect's Location is passed back through NavigateTo, so the posts page can find the linked
 * user when it is reopened. Later steps change the fixture's account record under a lock on Stub
 * to force expiry.
 */
using System.Globalization;
using System.Net;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.Services;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// B25 the Instagram account linked through the stand-in's authorise step, its posts and the
    /// products tagged on them.
    /// </summary>
    public class InstagramTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// xUnit builds one StubFixture for this class through IClassFixture.
        /// </summary>
        private readonly StubFixture _fixture;

        public InstagramTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task An_account_is_linked_its_posts_tagged_with_products_untagged_and_unlinked()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            backOffice.Globals.InstagramApiBaseUrl = new Uri(_fixture.Stub.BaseUrl, "instagram/");
            backOffice.Globals.InstagramGraphApiBaseUrl = new Uri(_fixture.Stub.BaseUrl, "instagram/graph/");
            await backOffice.SignIn();
            // The cast gives access to Uri and History, which record the view models' navigations.
            var navigation = (BunitNavigationManager)backOffice.Service<NavigationManager>();
            var account = await backOffice.Open<InstagramAccountDetailsViewModel>();
            (account.InstagramAccountDetails.InstagramAppID, account.InstagramAccountDetails.InstagramAppSecret) = ("1187654321", "ig-app-secret");
            await account.Save();
            // Saving the app id and secret navigates to the posts page.
            Assert.Equal("http://localhost/instagram-posts", navigation.Uri);

            var page = await backOffice.Open<InstagramPostsPageViewModel>();
            // Before the account is linked, the page has no Instagram user.
            Assert.Null(page.InstagramUser);
            await page.AuthorizeInstagramAccount();
            // Because AllowAutoRedirect is false, the redirect response itself is returned, and
            // its Location can be passed to the navigation manager.
            using (var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                var granted = await browser.GetAsync(navigation.History.First().Uri);
                Assert.Equal(HttpStatusCode.Redirect, granted.StatusCode);
                navigation.NavigateTo(granted.Headers.Location.AbsoluteUri);
            }
            // Reopening after the redirect loads the linked user, and the URI is back on the posts
            // page.
            page = await backOffice.Open<InstagramPostsPageViewModel>();
            Assert.Equal(("samplegrillhouse", "http://localhost/instagram-posts"), (page.InstagramUser.Username, navigation.Uri));

            (page.FromDate, page.ToDate) = (new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));
            await page.SearchInstagramPosts();
            // Posts dated in 2026 come back in this order.
            Assert.Equal(new[] { "17900000000000002", "17900000000000001", "17900000000000003" }, page.InstagramMediaResponse.Data.Select(p => p.id));
            var fries = page.InstagramMediaResponse.Data[0];
            page.AddProductToInstagramPost(fries);
            fries.Products[0].ProductID = page.Products.Single(p => p.Name == "Fries").ProductID;
            var culture = CultureInfo.CurrentCulture;
            // AddPosition runs under German culture, whose decimal separator is a comma. The 0.497
            // asserted below shows the position comes out as a dot-separated decimal anyway.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            page.AddPosition(fries.Products[0], page.ImagePositionList[4].Item2);
            // The caller's culture is restored right after this call.
            CultureInfo.CurrentCulture = culture;
            // Cola is added without a position, and below it is stored at 0.167 on both axes.
            page.AddProductToInstagramPost(fries);
            fries.Products[1].ProductID = page.Products.Single(p => p.Name == "Cola").ProductID;
            await page.Save();
            Assert.Equal(new[] { ("Fries", 0.497, 0.497), ("Cola", 0.167, 0.167) }, fries.Products.Select(p => (page.Products.Single(q => q.ProductID == p.ProductID).Name, p.X, p.Y)));
            // Only the first post is flagged as having products.
            Assert.Equal(new[] { true, false, false }, page.InstagramMediaResponse.Data.Select(p => p.IsPostHasProduct));

            await page.RemoveProductFromInstagramPost(fries, fries.Products[1]);
            // This view model is created without Open, so the dates can be copied onto it before
            // Init runs.
            var again = backOffice.ViewModel<InstagramPostsPageViewModel>();
            (again.FromDate, again.ToDate) = (page.FromDate, page.ToDate);
            await again.Init();
            Assert.Equal(new[] { true, false, false }, again.InstagramMediaResponse.Data.Select(p => p.IsPostHasProduct));
            // Searching loads each post's products, and the first post keeps only Fries.
            await again.SearchInstagramPosts();
            Assert.Equal(new[] { fries.Products[0].ProductID }, again.InstagramMediaResponse.Data[0].Products.Select(p => p.ProductID));

            lock (backOffice.Stub)
                backOffice.Stub.InstagramAccounts.Single().ExpiresIn = DateTime.Now.AddMinutes(-1);
            var expired = await backOffice.Open<InstagramPostsPageViewModel>();
            Assert.Null(expired.InstagramUser);
            Assert.Null(expired.InstagramMediaResponse);

            // Deleting the details navigates back to the account page, and the service then
            // returns null for them.
            await expired.DeleteInstagramAccountDetails();
            Assert.Equal("http://localhost/instagram-account", navigation.Uri);
            Assert.Null(await backOffice.Service<IWebConfigurationDataService>().GetInstagramAccountDetails());
        }
    }
}
