// Stand-in for the product's backend REST API: a system's Instagram account and the products tagged on its posts; and a plain stand-in for Instagram itself (its authorise step and the graph calls the back office makes), under /instagram.
using System.Security.Cryptography;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using static QuavoBex.Sales.Api.Stub.Endpoints.BackOfficeEndpoints;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Backend: Instagram/GetInstagramAccountDetails, PostInstagramAccountDetails (an app id and
    /// secret are required; a new app drops the link), DeleteInstagramAccountDetails,
    /// GetInstagramAccessToken?code=&amp;redirectUrl= (exchanges a code the stand-in gave the
    /// system's app for that address, with the app's secret, for a 60-day token),
    /// GetIntagramUser?url= and GetInstagramMediaResponse?url= (fetch the graph address and pass on
    /// its reply), GetInstagramPostProducts, SaveInstagramPostProductBulk (each sent post's tags
    /// replace its stored ones; products must be the system's) and
    /// RemoveProductFromInstagramPost?id=&amp;productID=; Menus/GetSystemProducts.
    /// Instagram stand-in: GET /instagram/oauth/authorize?client_id=&amp;redirect_uri=&amp;response_type=code
    /// grants the app's account at once and redirects back with a code (no sign-in page is here);
    /// GET /instagram/graph/{user id}?access_token= gives the id and username, and
    /// GET /instagram/graph/me/media?access_token=&amp;limit= the account's posts, newest first.
    /// Give the back office /instagram/ and /instagram/graph/ as its Instagram addresses.
    /// </summary>
    public static class InstagramEndpoints
    {
        private static readonly TimeSpan TokenLifetime = TimeSpan.FromDays(60);
        private static readonly HttpClient Http = new HttpClient();

        public static void MapInstagramEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Instagram/GetInstagramAccountDetails", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    var account = store.InstagramAccounts.FirstOrDefault(a => a.SystemID == systemId);
                    return account == null ? Results.NotFound() : StubJson.Reply(account);
                }
            });

            system.MapPost("/Instagram/PostInstagramAccountDetails", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<InstagramAccountDetails>(request);
                if (string.IsNullOrWhiteSpace(sent?.InstagramAppID) || string.IsNullOrWhiteSpace(sent.InstagramAppSecret))
                    return Refuse("An Instagram app id and secret are required.");
                lock (store)
                {
                    var stored = store.InstagramAccounts.FirstOrDefault(a => a.SystemID == systemId);
                    if (stored == null)
                        store.InstagramAccounts.Add(stored = new InstagramAccountDetails { SystemID = systemId });
                    if (stored.InstagramAppID != sent.InstagramAppID.Trim())
                        (stored.LongLivedToken, stored.InstagramUserID, stored.ExpiresIn) = ("", "", default);
                    (stored.InstagramAppID, stored.InstagramAppSecret) = (sent.InstagramAppID.Trim(), sent.InstagramAppSecret.Trim());
                    return StubJson.Reply(stored);
                }
            });

            system.MapDelete("/Instagram/DeleteInstagramAccountDetails", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return store.InstagramAccounts.RemoveAll(a => a.SystemID == systemId) == 0 ? Results.NotFound() : Results.Ok();
                }
            });

            system.MapGet("/Instagram/GetInstagramAccessToken", (int systemId, string code, string redirectUrl, StubStore store) =>
            {
                lock (store)
                {
                    var account = store.InstagramAccounts.FirstOrDefault(a => a.SystemID == systemId);
                    var app = store.InstagramApps.FirstOrDefault(a => a.AppID == account?.InstagramAppID && a.AppSecret == account.InstagramAppSecret);
                    var grant = store.InstagramCodes.FirstOrDefault(c => c.Value == code && c.AppID == app?.AppID && c.RedirectUri == redirectUrl && c.ExpiresUtc > DateTime.UtcNow);
                    if (grant == null)
                        return Refuse("Instagram refused the code: it is not this app's, has been used, has expired, or was given for another address, or the app secret is wrong.");
                    store.InstagramCodes.Remove(grant);
                    var token = new InstagramGrant { Value = "IG" + Convert.ToHexString(RandomNumberGenerator.GetBytes(24)), AppID = app.AppID, UserID = grant.UserID, ExpiresUtc = DateTime.UtcNow.Add(TokenLifetime) };
                    store.InstagramTokens.Add(token);
                    (account.LongLivedToken, account.InstagramUserID, account.ExpiresIn) = (token.Value, token.UserID, DateTime.Now.Add(TokenLifetime));
                    return StubJson.Reply(account);
                }
            });

            system.MapGet("/Instagram/GetIntagramUser", async (string url) => await Fetch(url));
            system.MapGet("/Instagram/GetInstagramMediaResponse", async (string url) => await Fetch(url));

            system.MapGet("/Instagram/GetInstagramPostProducts", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.InstagramPostProducts.Where(t => t.SystemID == systemId).Select(t =>
                    {
                        var post = store.InstagramPosts.First(p => p.InstagramPostID == t.InstagramPostID);
                        return new InstagramPostProductDto { SystemID = systemId, ProductID = t.ProductID, PostID = post.PostID.ToString(), ImageUrl = post.ImageUrl, X = t.X, Y = t.Y };
                    }).ToList());
                }
            });

            system.MapPost("/Instagram/SaveInstagramPostProductBulk", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var tags = await StubJson.ReadAsync<List<InstagramPostProduct>>(request);
                lock (store)
                {
                    if (tags == null || tags.Any(t => t.InstagramPost == null || !store.Products.Any(p => p.SystemID == systemId && p.ProductID == t.ProductID) || t.X <= 0 || t.X > 1 || t.Y <= 0 || t.Y > 1))
                        return Refuse("Each tag needs a post, a product of the system and a place on the image.");
                    foreach (var sent in tags.GroupBy(t => t.InstagramPost.PostID))
                    {
                        var post = store.InstagramPosts.FirstOrDefault(p => p.SystemID == systemId && p.PostID == sent.Key);
                        if (post == null)
                            store.InstagramPosts.Add(post = new InstagramPost { InstagramPostID = StubStore.NextId(store.InstagramPosts, p => p.InstagramPostID), SystemID = systemId, PostID = sent.Key });
                        post.ImageUrl = sent.First().InstagramPost.ImageUrl;
                        store.InstagramPostProducts.RemoveAll(t => t.InstagramPostID == post.InstagramPostID);
                        foreach (var tag in sent)
                        {
                            var name = store.Products.First(p => p.ProductID == tag.ProductID).Name;
                            store.InstagramPostProducts.Add(new InstagramPostProduct { InstagramPostProductID = StubStore.NextId(store.InstagramPostProducts, t => t.InstagramPostProductID), InstagramPostID = post.InstagramPostID, SystemID = systemId, ProductID = tag.ProductID, Text = name, X = tag.X, Y = tag.Y });
                        }
                    }
                    return Results.Ok();
                }
            });

            system.MapDelete("/Instagram/RemoveProductFromInstagramPost", (int systemId, long id, int productID, StubStore store) =>
            {
                lock (store)
                {
                    var post = store.InstagramPosts.FirstOrDefault(p => p.SystemID == systemId && p.PostID == id);
                    return store.InstagramPostProducts.RemoveAll(t => t.InstagramPostID == post?.InstagramPostID && t.ProductID == productID) == 0 ? Results.NotFound() : Results.Ok();
                }
            });

            system.MapGet("/Menus/GetSystemProducts", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.Products.Where(p => p.SystemID == systemId).OrderBy(p => p.Name).ToList());
                }
            });
        }

        /// <summary>
        /// The Instagram stand-in's authorise step and graph calls.
        /// </summary>
        public static void MapInstagramStandInEndpoints(this WebApplication app)
        {
            var instagram = app.MapGroup("/instagram");

            // Any absolute redirect_uri is accepted and no scope is read, whereas Instagram
            // redirects only to an address registered for the app and asks for the scopes the app
            // wants.
            instagram.MapGet("/oauth/authorize", (string client_id, string redirect_uri, string response_type, StubStore store) =>
            {
                lock (store)
                {
                    var instagramApp = store.InstagramApps.FirstOrDefault(a => a.AppID == client_id);
                    if (instagramApp == null || response_type != "code" || !Uri.IsWellFormedUriString(redirect_uri, UriKind.Absolute))
                        return Refuse("Invalid app, response type or redirect address.");
                    var code = new InstagramGrant { Value = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)), AppID = instagramApp.AppID, UserID = instagramApp.UserID, RedirectUri = redirect_uri, ExpiresUtc = DateTime.UtcNow.AddHours(1) };
                    store.InstagramCodes.Add(code);
                    return Results.Redirect(redirect_uri + (redirect_uri.Contains('?') ? "&" : "?") + "code=" + code.Value);
                }
            });

            // No fields, before or after parameter is read, so every post always carries id,
            // caption, media_url and timestamp, and the cursors are plain post ids with no next
            // link. The Graph API gives only the fields named in fields (only id when none are
            // named), and it pages by opaque cursors that it honours when they are sent back as
            // before or after.
            instagram.MapGet("/graph/me/media", (string access_token, int? limit, StubStore store) =>
            {
                lock (store)
                {
                    var token = Token(store, access_token);
                    if (token == null)
                        return InvalidToken();
                    var posts = store.InstagramMedia.Where(m => m.UserID == token.UserID).OrderByDescending(m => DateTime.Parse(m.timestamp)).Take(limit ?? 25).ToList();
                    return StubJson.Reply(new { data = posts.Select(p => new { p.id, p.caption, p.media_url, p.timestamp }), paging = new { cursors = new { before = posts.FirstOrDefault()?.id, after = posts.LastOrDefault()?.id } } });
                }
            });

            // The reply is always the id and username, with no fields parameter read, whereas the
            // Graph API gives only the fields it is asked for.
            instagram.MapGet("/graph/{userId}", (string userId, string access_token, StubStore store) =>
            {
                lock (store)
                {
                    var token = Token(store, access_token);
                    if (token == null || (token.UserID != userId && userId != "me"))
                        return InvalidToken();
                    return StubJson.Reply(new { id = token.UserID, username = store.InstagramApps.First(a => a.AppID == token.AppID).Username });
                }
            });
        }

        private static InstagramGrant Token(StubStore store, string accessToken)
        {
            return store.InstagramTokens.FirstOrDefault(t => t.Value == accessToken && t.ExpiresUtc > DateTime.UtcNow);
        }

        private static IResult InvalidToken()
        {
            return StubJson.Reply(new { error = new { message = "Invalid OAuth access token.", type = "OAuthException", code = 190 } }, StatusCodes.Status400BadRequest);
        }

        /// <summary>
        /// Makes the graph call the back office names and passes on the reply: its JSON, or its
        /// error as a refusal.
        /// </summary>
        private static async Task<IResult> Fetch(string url)
        {
            using var response = await Http.GetAsync(url);
            var text = await response.Content.ReadAsStringAsync();
            return response.IsSuccessStatusCode ? Results.Content(text, "application/json") : Refuse(text);
        }
    }
}
