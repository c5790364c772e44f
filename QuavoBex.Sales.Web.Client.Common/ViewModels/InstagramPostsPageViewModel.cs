/*
 * Drives a page that connects an Instagram account and tags its posts with products from the
 * system catalogue. InitCode loads the account details, then either exchanges an OAuth "code" from
 * the URL for a token or reuses a stored, unexpired long-lived token. It then loads the Instagram
 * user, the recent media, the catalogue products and the saved post-product tags.
 * ProcessInstagramMedia joins these into each post's Products list, and it needs all three
 * collections loaded first. The page edits those lists in memory. Save sends every tag in bulk and
 * rebuilds the lists from the server's copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.Instagram;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class InstagramPostsPageViewModel: BaseViewModel
    {
        private readonly Globals _globals;
        private readonly IWebNavigationService _webNavigationService;
        private readonly IWebConfigurationDataService _webConfigurationDataService;
        private readonly Microsoft.AspNetCore.Components.NavigationManager _navigationManager;

        /// <summary>
        /// Both defaults are taken once, when the view model is built, so the search window starts
        /// as the seven days up to construction time.
        /// </summary>
        public DateTime FromDate { get; set; } = DateTime.Now.AddDays(-7);
        public DateTime ToDate { get; set; } = DateTime.Now;

        /// <summary>
        /// Nine tag positions as "x,y" fractions on a three-by-three grid, with x stepping first:
        /// Positions 1 to 3 share y 0.167 and Position 4 starts the next row at y 0.497.
        /// AddPosition parses these strings.
        /// </summary>
        public List<Tuple<string, string>> ImagePositionList { get; } = new List<Tuple<string, string>>
        {
            new Tuple<string, string>("Position 1", "0.167,0.167"),
            new Tuple<string, string>("Position 2", "0.497,0.167"),
            new Tuple<string, string>("Position 3", "0.827,0.167"),
            new Tuple<string, string>("Position 4", "0.167,0.497"),
            new Tuple<string, string>("Position 5", "0.497,0.497"),
            new Tuple<string, string>("Position 6", "0.827,0.497"),
            new Tuple<string, string>("Position 7", "0.167,0.827"),
            new Tuple<string, string>("Position 8", "0.497,0.827"),
            new Tuple<string, string>("Position 9", "0.827,0.827")
        };

        public InstagramPostsPageViewModel(INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            Globals globals,
            HttpClient httpClient, 
            Microsoft.AspNetCore.Components.NavigationManager navigationManager) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _globals = globals;
            // This is a direct cast of the base class's navigation service, so a service that does
            // not implement IWebNavigationService throws InvalidCastException here.
            _webNavigationService = (IWebNavigationService)_navService;
            _webConfigurationDataService = (IWebConfigurationDataService) configurationDataService;
            _navigationManager = navigationManager;
            // Set here so the page reports busy before InitCode has run.
            IsBusy = true;
        }

        public InstagramAccountDetails InstagramAccountDetails { get; private set; }
        public List<Product> Products { get; private set; }
        public IEnumerable<InstagramPostProductDto> InstagramPostProducts { get; private set; }
        public InstagramMediaResponse InstagramMediaResponse { get; private set; }
        public bool IsSaving { get; private set; }

        public InstagramUser InstagramUser { get; private set; }
        public bool IsSearchFire { get; set; }

        /// <summary>
        /// Loads account details first, because both branches below read the app ID and the tokens
        /// from them.
        /// </summary>
        protected override async Task InitCode()
        {
            IsBusy = true;
            await GetInstagramAccountDetails();
            
            // Without an Instagram app ID nothing is loaded, and the page keeps
            // InstagramAccountDetails and an otherwise empty state.
            if (InstagramAccountDetails != null && !string.IsNullOrEmpty(InstagramAccountDetails.InstagramAppID))
            {
                // either this is a request post authorization or a normal get request for data
                // check if URL has code
                var code = _webNavigationService.QueryUri("code");
                if (!string.IsNullOrEmpty(code))
                {
                    // Uses the current URI up to the '?' as the redirect URI, so a page URI ending
                    // in "instagram-posts?code=abc" passes only the part before "?code=abc". The
                    // returned details replace the stored ones and supply the LongLivedToken that
                    // the later calls use.
                    InstagramAccountDetails = await _webConfigurationDataService.GetInstagramAccessToken(code, _navigationManager.Uri.Split('?')[0]);
                    // Navigates to the same page without forcing a reload, leaving the "code"
                    // query value behind.
                    _navigationManager.NavigateTo("instagram-posts", false);
                    
                    // get username
                    await GetInstagramUser();

                    await GetInstagramMedia();
                    
                    // get data
                    await GetSystemProducts();

                    await GetInstagramPostProducts();
                    
                    // process data
                    ProcessInstagramMedia();
                }
                else
                {
                    _navigationManager.NavigateTo("instagram-posts", false);
                    // it is normal post request
                    if (!string.IsNullOrEmpty(InstagramAccountDetails.LongLivedToken) && InstagramAccountDetails.ExpiresIn > DateTime.Now)
                    {
                        await GetInstagramUser();
                        await GetSystemProducts();

                        await GetInstagramPostProducts();

                        await GetInstagramMedia();
                        
                        ProcessInstagramMedia();
                    }
                }
            }

            IsBusy = false;
        }

        private async Task GetInstagramUser()
        {
            // With no Instagram user ID no request is made. An HttpRequestException is caught, and
            // InstagramUser keeps its previous value.
            if (!string.IsNullOrEmpty(InstagramAccountDetails?.InstagramUserID))
            {
                try
                {
                    InstagramUser = await _webConfigurationDataService.GetIntagramUser(_globals.InstagramGraphApiBaseUrl.AbsoluteUri + InstagramAccountDetails.InstagramUserID + "?fields=id,username&access_token=" + InstagramAccountDetails.LongLivedToken);
                }
                catch (HttpRequestException)
                {
                }
            }
        }

        private async Task GetInstagramAccountDetails()
        {
            InstagramAccountDetails = await _webConfigurationDataService.GetInstagramAccountDetails();
        }

        private async Task GetSystemProducts()
        {
            var products = await _webConfigurationDataService.GetSystemProducts();
            // Products are kept sorted by name, and ProcessInstagramMedia and Save look up names
            // and system IDs in this list.
            Products = products.OrderBy(x=>x.Name).ToList();
        }

        private async Task GetInstagramPostProducts()
        {
            InstagramPostProducts = await _webConfigurationDataService.GetInstagramPostProducts();
        }

        private async Task GetInstagramMedia()
        {
            // Cleared first so that while the request runs, or if it throws, the page does not
            // show the previous result.
            InstagramMediaResponse = null;
            // Requests up to 100 media items in one call. Paging is copied through, but only the
            // items in this response are filtered and shown.
            var instagramMedia = await _webConfigurationDataService.GetInstagramMediaResponse(_globals.InstagramGraphApiBaseUrl.AbsoluteUri + "me/media?fields=id,username,caption,media_type,media_url,permalink,thumbnail_url,timestamp&access_token=" +InstagramAccountDetails.LongLivedToken+"&limit=100");
            InstagramMediaResponse = new InstagramMediaResponse
            {
                Data = instagramMedia.Data.Where(x=>DateTime.Parse(x.timestamp) >= FromDate && DateTime.Parse(x.timestamp) <= ToDate).ToList(),
                Paging = instagramMedia.Paging
            };
        }

        /// <summary>
        /// Rebuilds every post's product list and IsPostHasProduct flag from the saved tags,
        /// dropping tags whose product is no longer in Products.
        /// </summary>
        private void ProcessInstagramMedia()
        {
            foreach (var instagramPost in InstagramMediaResponse.Data)
            {
                // Starting a new list discards any unsaved edits on the post before the saved tags
                // are applied.
                instagramPost.Products = new List<InstagramPostProduct>();
                var instagramProducts = InstagramPostProducts.Where(y => y.PostID == instagramPost.id);

                foreach (var instagramPostProductDto in instagramProducts)
                {
                    // A saved tag keeps its own X and Y but takes ProductID and SystemID from the
                    // matching catalogue product.
                    var product = Products.FirstOrDefault(x => x.ProductID == instagramPostProductDto.ProductID);
                    if (product != null)
                    {
                        instagramPost.Products.Add(new InstagramPostProduct
                        {
                            ProductID = product.ProductID,
                            SystemID = product.SystemID,
                            X = instagramPostProductDto.X,
                            Y = instagramPostProductDto.Y
                        });
                    }
                }
                instagramPost.IsPostHasProduct = instagramPost.Products.Any();
            }
        }
        
        public async Task AuthorizeInstagramAccount()
        {
            // Sends the browser to Instagram's authorize endpoint with the app ID, the full
            // current URI as the redirect and response_type=code. On return, InitCode finds the
            // "code" query value and takes the token branch.
            await _navService.NavigateToUri(new Uri(_globals.InstagramApiBaseUrl.AbsoluteUri + "oauth/authorize?client_id=" + InstagramAccountDetails.InstagramAppID + "&redirect_uri="+ _navigationManager.Uri +"&scope=user_profile,user_media&response_type=code"));
        }

        public async Task DeleteInstagramAccountDetails()
        {
            // Deletes by the account's SystemID, then leaves for the account page without
            // reloading the posts.
            await _webConfigurationDataService.DeleteInstagramAccountDetails(InstagramAccountDetails.SystemID);
            _navigationManager.NavigateTo("instagram-account", false);
        }

        public void AddProductToInstagramPost(InstagramPostData instagramPost)
        {
            // A null or empty list is replaced by a new list holding one tag. Otherwise a tag is
            // appended.
            if(instagramPost.Products == null || !instagramPost.Products.Any())
            {
                instagramPost.Products = new List<InstagramPostProduct>
                {
                    new InstagramPostProduct
                    {
                        // New tags start at Position 1's coordinates with no product chosen.
                        // ProductID keeps its type's default until the page sets it.
                        X = 0.167,
                        Y = 0.167
                    }
                };
                return;
            }
            instagramPost.Products.Add(new InstagramPostProduct
            {
                X = 0.167,
                Y = 0.167
            });
        }

        public async Task RemoveProductFromInstagramPost(InstagramPostData instagramPost, InstagramPostProduct product)
        {
            // The tag is removed locally before the server call, so it is gone from the page even
            // if that call throws.
            instagramPost.Products.Remove(product);
            await _webConfigurationDataService.RemoveProductFromInstagramPost(instagramPost.id, product.ProductID);
            // Recomputes the flag for every post. Each post's Products must be non-null, as
            // ProcessInstagramMedia leaves them.
            foreach (var data in InstagramMediaResponse.Data)
            {
                data.IsPostHasProduct = data.Products.Any();
            }
        }

        public async Task SearchInstagramPosts()
        {
            // Refetches with the current FromDate and ToDate and rebuilds tags from the saved
            // copy, so unsaved edits are lost.
            await GetInstagramMedia();
            ProcessInstagramMedia();
            
            foreach (var data in InstagramMediaResponse.Data)
            {
                data.IsPostHasProduct = data.Products.Any();
            }

            IsSearchFire = true;
        }

        public async Task Save()
        {
            IsSaving = true;

            // The query is deferred. It runs when SaveInstagramPostProductBulk enumerates it, and
            // long.Parse then throws on a post id that is not numeric.
            var instagramPostProducts =
                InstagramMediaResponse.Data.SelectMany(x => x.Products.Select(y => new InstagramPostProduct
                {
                    InstagramPost = new InstagramPost
                    {
                        ImageUrl = x.media_url,
                        PostID = long.Parse(x.id),
                        SystemID = _globals.SystemID
                    },
                    ProductID = y.ProductID,
                    SystemID = _globals.SystemID,
                    Text = Products.FirstOrDefault(p => p.ProductID == y.ProductID)?.Name,
                    X = y.X,
                    Y = y.Y
                }));

            await _webConfigurationDataService.SaveInstagramPostProductBulk(instagramPostProducts);
            // Reloading after the save lets ProcessInstagramMedia rebuild each post from the
            // server's copy. It drops tags whose product is not in Products.
            await GetInstagramPostProducts();
            ProcessInstagramMedia();

            foreach (var data in InstagramMediaResponse.Data)
            {
                data.IsPostHasProduct = data.Products.Any();
            }

            IsSaving = false;
        }

        public void AddPosition(InstagramPostProduct product, string positionValue)
        {
            // Parsing uses the invariant culture, and x comes from the first part and y from the
            // last. "0.497,0.827" gives X 0.497 and Y 0.827, while a single value "0.5" gives 0.5
            // for both.
            var positions = positionValue.Split(",");
            double.TryParse(positions.FirstOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out var x);
            double.TryParse(positions.LastOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out var y);
            // A failed parse yields 0, so invalid or zero input leaves the tag's position
            // unchanged.
            if (x > 0 && y > 0)
            {
                product.X = x;
                product.Y = y;
            }
        }
    }
}
