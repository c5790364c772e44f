/*
 * Maps each view model type to the place it is shown. Route holds either a URL string for a routed
 * page or a component Type for a modal. The flags say whether that place needs a signed-in
 * customer and whether it takes a parameter. Some view models share a route: LocationsViewModel
 * and LandingPageViewModel both map to "/", while ProductListViewModel and CategoriesPageViewModel
 * both map to "menu". "menu" has no leading slash, so it is a relative path, unlike the other
 * string routes. Map is an instance field built by its initializer, so each instance gets its own
 * dictionary.
 */
using System;
using System.Collections.Generic;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services
{
    public class OnlineOrderingPageRegistration
    {
        /// <summary>
        /// The collection initializer calls Add for each entry, so a repeated key type would throw
        /// ArgumentException when the instance is constructed. Every key listed here is distinct.
        /// Looking up an unlisted type throws KeyNotFoundException through the indexer, or returns
        /// false through TryGetValue.
        /// </summary>
        public readonly IDictionary<Type, PageDetails> Map = new Dictionary<Type, PageDetails>
        {
            {
                typeof(LocationsViewModel), new PageDetails
                {
                    Route = "/"
                }
            },
            {
                typeof(LandingPageViewModel), new PageDetails
                {
                    Route = "/"
                }
            },
            {
                typeof(ProductListViewModel), new PageDetails
                {
                    Route = "menu"
                }
            },
            {
                typeof(CategoriesPageViewModel), new PageDetails
                {
                    Route = "menu"
                }
            },
            {
                typeof(ProfilePageViewModel), new PageDetails
                {
                    Route = "/account/myDetails",
                    RequiresLogin = true
                }
            },
            {
                typeof(RegistrationViewModel), new PageDetails
                {
                    Route = "/register",
                    HasParam = true
                }
            },
            {
                typeof(OrderDetailsPageViewModel), new PageDetails
                {
                    Route = "/account/myOrderDetails",
                    RequiresLogin = true
                }
            },
            {
                typeof(BagPageViewModel), new PageDetails
                {
                    Route = "/basket"
                }
            },
            {
                typeof(CheckoutPageViewModel), new PageDetails
                {
                    Route = "/orderReview",
                    RequiresLogin = true
                }
            },
            {
                typeof(InformationTextPageViewModel), new PageDetails
                {
                    Route = "/InformationTextPage"
                }
            },
            {
                typeof(EmailSmsVerivicationPopupViewModel), new PageDetails
                {
                    Route = typeof(EmailSmsVerificationModal)
                }
            },
            {
                typeof(ChangePasswordPageViewModel), new PageDetails
                {
                    Route = typeof(ChangePasswordModal)
                }
            },
            {
                typeof(ResetPasswordPageViewModel), new PageDetails
                {
                    Route = typeof(ForgetPasswordModal)
                }
            },
            {
                typeof(EditPasswordPageViewModel), new PageDetails
                {
                    Route = typeof(EditPasswordModal),
                    RequiresLogin = true
                }
            },
            {
                typeof(AddEditAddressPageViewModel), new PageDetails
                {
                    Route = typeof(AddEditAddressModal),
                    RequiresLogin = true
                }
            },
            {
                typeof(AddressesListPopupViewModel), new PageDetails
                {
                    Route = typeof(AddressesListModal),
                    RequiresLogin = true
                }
            },
            {
                typeof(SignInViewModel), new PageDetails
                {
                    Route = typeof(SignInModal)
                }
            },
            {
                typeof(OptionItemOptionsViewModel), new PageDetails
                {
                    Route = typeof(CustomizationItemsListModal)
                }
            },
            {
                typeof(PrebuildCheckoutPageViewModel), new PageDetails
                {
                    Route = typeof(PaymentModal),
                    RequiresLogin = true
                }
            },
            {
                typeof(VoucherListPopupViewModel), new PageDetails
                {
                    Route = typeof(PromotionsModal),
                    RequiresLogin = true
                }
            }


        };

        /// <summary>
        /// Destination details for one view model; an instance with no properties set has a null
        /// Route and both flags false.
        /// </summary>
        public class PageDetails
        {
            /// <summary>
            /// Typed as object so it can hold either a string path or a modal component Type, and
            /// readers must check which one they got before using it.
            /// </summary>
            public object Route { get; set; }
            /// <summary>
            /// True for the entries covering account details, order details, checkout, password
            /// editing, addresses, payment and vouchers.
            /// </summary>
            public bool RequiresLogin { get; set; }
            /// <summary>
            /// Set only for RegistrationViewModel; every other entry leaves it false.
            /// </summary>
            public bool HasParam { get; set; }
        }
    }
}
