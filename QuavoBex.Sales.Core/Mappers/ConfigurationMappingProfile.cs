/*
 * Builds the AutoMapper configuration that turns database models into UI models and DTOs, and some
 * DTOs back into models, for sales channels, branches, customers, wishlists, Instagram post
 * products and POS systems. The constructor registers every map. Most members copy by name, and
 * the rest are computed either inline or by the private helpers below, which read only their
 * argument. Several helpers take the first of a collection, so the order of that collection
 * decides which image, menu item or phone number is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AutoMapper;
using Newtonsoft.Json;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.Mappers
{
    /// <summary>
    /// Holds no fields, so all map results depend only on the source objects passed in.
    /// </summary>
    public class ConfigurationMappingProfile : AutoMapper.Profile
    {
        public ConfigurationMappingProfile()
        {
            // A missing HideButton counts as not hidden, so the button is shown. A missing
            // IsAvailableImage counts as true. The image height, width and the UseImageHeight flag
            // all come from the channel's first image.
            CreateMap<SalesChannel, HomeListItemUIModel>()
                .ForMember(des => des.ItemBgIMage, opt => opt.MapFrom(src => src.Images.FirstOrDefault().FilePath))
                .ForMember(des => des.ItemBtnMainText, opt => opt.MapFrom(src => src.ChannelName))
                .ForMember(des => des.ItemBtnSubText, opt => opt.MapFrom(src => src.SubText))
                .ForMember(des => des.ItemID, opt => opt.MapFrom(src => src.SalesChannelID))
                .ForMember(des => des.ItemShortcutText, opt => opt.MapFrom(src => src.ShortcutText))
                .ForMember(des => des.ServiceChargePercent, opt => opt.MapFrom(src => src.ServiceChargePercent))
                .ForMember(des => des.IsButtonVisible, opt => opt.MapFrom(src => !(src.HideButton ?? false)))
                .ForMember(des => des.OriginalHeight, opt => opt.MapFrom(src => ImageHeightValue(src)))
                .ForMember(des => des.OriginalWidth, opt => opt.MapFrom(src => ImageWidthValue(src)))
                .ForMember(des => des.IsAvailableImage, opt => opt.MapFrom(src => src.IsAvailableImage ?? true))
                .ForMember(des => des.UseImageHeight, opt => opt.MapFrom(src => UseImageHeight(src)));

            // Builds a branch card from its address, opening times, phone numbers and menus.
            // IsEnabled, IsAvaliableToday and the button text are all decided by checking the
            // branch's menu active times.
            CreateMap<Branch, LocationListItemUIModel>()
                .ForMember(des => des.Address, opt => opt.MapFrom(src => ConcatBranchAddress(src)))
                .ForMember(des => des.OpeningTimes, opt => opt.MapFrom(src => FormatOpeningTimes(src)))
                .ForMember(des => des.Postcode, opt => opt.MapFrom(src => src.Address.Postcode))
                .ForMember(des => des.Longitude, opt => opt.MapFrom(src => src.Address.Longitude))
                .ForMember(des => des.Latitude, opt => opt.MapFrom(src => src.Address.Latitude))
                .ForMember(des => des.MaxDeliveryDistanceMiles, opt => opt.MapFrom(src => src.MaxDeliveryDistanceMiles()))
                .ForMember(des => des.MenuID, opt => opt.MapFrom(src => src.MenuID()))
                .ForMember(des => des.ItemID, opt => opt.MapFrom(src => src.BranchID))
                .ForMember(des => des.LocationTitle, opt => opt.MapFrom(src => src.Name))
                .ForMember(des => des.PhoneNumber, opt => opt.MapFrom(src => string.Join(", ", src.BranchPhoneNumbers.Where(x => !string.IsNullOrEmpty(x.Number)).Select(x => string.Format("({0}) {1}", x.Code, x.Number)))))
                .ForMember(des => des.ProviderLocationID, opt => opt.MapFrom(src => src.ProviderLocationID))
                .ForMember(des => des.IsEnabled, opt => opt.MapFrom(src => isLocationEnabled(src)))
                .ForMember(des => des.SelectLocationButtonText, opt => opt.MapFrom(src => SelectLocationButtonText(src)))
                .ForMember(des => des.IsAvaliableToday, opt => opt.MapFrom(src => isLocationAvaliableToday(src)))
                .ForMember(des => des.SystemCanOrderAhead, opt => opt.MapFrom(src => src.SystemCanOrderAhead));

            // Renames the visit and loyalty point fields. Other members are matched by name.
            CreateMap<Models.Customer, DefaultCustomerDto>()
                .ForMember(des => des.NumberOfVisit, opt => opt.MapFrom(src => src.NumberOfVisits))
                .ForMember(des => des.LoyaltySpend, opt => opt.MapFrom(src => src.PointsSpend))
                .ForMember(des => des.CurrentLoyalty, opt => opt.MapFrom(src => src.PointsBalance));

            // These reverse and side maps have no custom members, so they rely entirely on
            // AutoMapper's same-name matching.
            CreateMap<DefaultCustomerDto, Models.Customer>();
            CreateMap<RegisterCustomerDto, Models.Customer>();
            CreateMap<UpdateCustomerDto, Models.Customer>();
            CreateMap<DefaultCustomerDto, ExcelCustomer>();

            CreateMap<InstagramPostProduct, InstagramPostProductDto>()
                .ForMember(des => des.PostID, opt => opt.MapFrom(src => src.InstagramPost.PostID));

            // Spreads the flat DTO fields PostID, ImageUrl and SystemID onto the nested
            // InstagramPost, undoing the flattening done by the map above.
            CreateMap<InstagramPostProductDto, InstagramPostProduct>()
                .ForPath(des => des.InstagramPost.PostID, opt => opt.MapFrom(src => src.PostID))
                .ForPath(des => des.InstagramPost.ImageUrl, opt => opt.MapFrom(src => src.ImageUrl))
                .ForPath(des => des.InstagramPost.SystemID, opt => opt.MapFrom(src => src.SystemID));

            // First and last names are trimmed before they are joined, so " Ann " and "Lee " give
            // "Ann Lee". Code and Number fall back to an empty string when the customer has no
            // phone number. Points and Stamps are totals over all point transactions. Verification
            // counts as required only while the details are still unconfirmed.
            CreateMap<Models.Customer, PersonalDetailsUIModel>()
                .ForMember(des => des.CustomerID, opt => opt.MapFrom(src => src.CustomerID))
                .ForMember(des => des.Name, opt => opt.MapFrom(src => src.FirstName.Trim() + " " + src.LastName.Trim()))
                .ForMember(des => des.FirstName, opt => opt.MapFrom(src => src.FirstName.Trim()))
                .ForMember(des => des.LastName, opt => opt.MapFrom(src => src.LastName.Trim()))
                .ForMember(des => des.Email, opt => opt.MapFrom(src => src.EmailAddress))
                .ForMember(des => des.DateOfBirth, opt => opt.MapFrom(src => src.DateOfBirth))
                .ForMember(des => des.Code, opt => opt.MapFrom(src => src.CustomerPhoneNumbers.FirstOrDefault() == null ? "" : src.CustomerPhoneNumbers.FirstOrDefault().Code))
                .ForMember(des => des.Number, opt => opt.MapFrom(src => src.CustomerPhoneNumbers.FirstOrDefault() == null ? "" : src.CustomerPhoneNumbers.FirstOrDefault().Number))
                .ForMember(des => des.Phone, opt => opt.MapFrom(src => src.CustomerPhoneNumbers.Select(s => s.Code + " " + s.Number).FirstOrDefault()))
                .ForMember(des => des.LocationItems, opt => opt.MapFrom(src => src.CustomerAddresses))
                .ForMember(des => des.Points, opt => opt.MapFrom(src => src.CustomerPointTransactions.Sum(cpt => cpt.Points)))
                .ForMember(des => des.Stamps, opt => opt.MapFrom(src => src.CustomerPointTransactions.Sum(cpt => cpt.Stamps)))
                .ForMember(des => des.RalbeFenCustomerID, opt => opt.MapFrom(src => src.RalbeFenCustomerID))
                .ForMember(des => des.CustomerPhoneNumbers, opt => opt.MapFrom(src => src.CustomerPhoneNumbers))
                .ForMember(des => des.CustomerPointTransactions, opt => opt.MapFrom(src => src.CustomerPointTransactions))
                .ForMember(des => des.IsVerified, opt => opt.MapFrom(src => src.DetailsConfirmed))
                .ForMember(des => des.IsVerificationRequired, opt => opt.MapFrom(src => (src.IsVerificationRequired && !src.DetailsConfirmed)))
                .ForMember(des => des.RegistrationConfirmationMethod, opt => opt.MapFrom(src => src.RegistrationConfirmationMethod));

            // Flattens the customer address and its country into display fields, with each address
            // line copied separately.
            CreateMap<CustomerAddress, PersonalDetailsLocationItemUIModel>()
                .ForMember(des => des.LocationName, opt => opt.MapFrom(src => src.Name))
                .ForMember(des => des.ID, opt => opt.MapFrom(src => src.AddressID))
                .ForMember(desc => desc.AddressDetailsOne, opt => opt.MapFrom(src => src.Address.Line1))
                .ForMember(desc => desc.AddressDetailsTwo, opt => opt.MapFrom(src => src.Address.Line2))
                .ForMember(desc => desc.AddressDetailsThree, opt => opt.MapFrom(src => src.Address.Line3))
                .ForMember(desc => desc.TownCity, opt => opt.MapFrom(src => src.Address.TownCity))
                .ForMember(desc => desc.County, opt => opt.MapFrom(src => src.Address.County))
                .ForMember(desc => desc.PostCode, opt => opt.MapFrom(src => src.Address.Postcode))
                .ForMember(desc => desc.IsPrimaryLocation, opt => opt.MapFrom(src => src.IsPrimaryLocation))
                .ForMember(desc => desc.CountryID, opt => opt.MapFrom(src => src.Address.CountryID))
                .ForMember(desc => desc.CountryName, opt => opt.MapFrom(src => src.Address.Country.Name));

            // Masks the card as twelve asterisks in groups of four, followed by the trimmed last
            // four digits.
            CreateMap<CustomerPaymentMethod, PersonalDetailsPaymentItemUIModel>()
                .ForMember(des => des.CardNumber, opt => opt.MapFrom(src => "**** **** **** " + src.CardLast4.Trim()))
                .ForMember(des => des.IsPrimaryMethod, opt => opt.MapFrom(src => src.IsPrimary));

            CreateMap<CustomerPhoneNumber, PersonalDetailsPhoneNumberUIModel>();

            CreateMap<CustomerPointTransaction, PersonalDetailsPointTransactionUIModel>()
                .ForMember(des => des.BranchName, opt => opt.MapFrom(src => src.Branch.Name));

            // Every wishlist entry is marked as added. The channel list and the ItemID both come
            // from the first menu item that matches the variant and system.
            CreateMap<CustomerWishlist, CustomerWishlistUIModel>()
                .ForMember(des => des.ProductImage, opt => opt.MapFrom(src => CustomerWishlistImages(src.ProductVariant.Images)))
                .ForMember(des => des.ProductName, opt => opt.MapFrom(src => src.ProductVariant.Name))
                .ForMember(des => des.AddedToWhishList, opt => opt.MapFrom(src => true))
                .ForMember(des => des.SalesChannelsAvaialbeIn, opt => opt.MapFrom(src => ProductVariantSalesChannels(src.ProductVariant.MenuItems.ToList(), src.ProductVariantID, src.SystemID)))
                .ForMember(des => des.ItemID, opt => opt.MapFrom(src => ProductVariantMenuItemID(src.ProductVariant.MenuItems.ToList(), src.ProductVariantID, src.SystemID)))
                .ForMember(des => des.ProductImage, opt => opt.MapFrom(src => ProductVariantImagePath(src.ProductVariant.Images)));

            CreateMap<PosSystem, PosSystemDto>();
        }

        /// <summary>
        /// Joins cleaned address parts with ", " and skips empty lines. The last part is always
        /// town + " " + postcode, so it contains at least a space and is never skipped. For
        /// example, "1 Main St", null, "Leeds" and "LS1" give "1 Main St, Leeds LS1".
        /// </summary>
        private string ConcatBranchAddress(Models.Branch src)
        {
            return string.Join(", ", new string[] { cleanString(src.Address.Line1), cleanString(src.Address.Line2), cleanString(src.Address.TownCity) + " " + cleanString(src.Address.Postcode) }.Where(x => !string.IsNullOrEmpty(x)));
        }

        /// <summary>
        /// Turns each space followed by "&amp;" and one or more spaces into a newline. For example,
        /// "Mon 9-5 &amp; Tue 9-5" becomes two lines.
        /// </summary>
        private string FormatOpeningTimes(Models.Branch src)
        {
            return Regex.Replace(src.OpeningTimes, " & +", "\n");
        }

        /// <summary>
        /// Public and static, so it can be called without a profile instance. A null input becomes
        /// an empty string.
        /// </summary>
        public static string cleanString(string text)
        {
            if (text == null)
                text = String.Empty;
            // This pattern matches a carriage return followed by one or more line feeds and
            // deletes it rather than replacing it with a space.
            text = Regex.Replace(text, @"\r\n+", "");
            text = Regex.Replace(text, @", ,+", "");
            text = Regex.Replace(text, @" ,, +", "");
            text = Regex.Replace(text, @",,+", "");
            // This last step deletes every comma left over, so the result never contains a comma.
            // For example, "12, High St" becomes "12 High St".
            text = Regex.Replace(text, @",+", "");
            return text;
        }

        /// <summary>
        /// Takes the FileName of the first image.
        /// </summary>
        private string CustomerWishlistImages(ICollection<ProductVariantImage> productVariantImages)
        {
            return productVariantImages.FirstOrDefault().FileName;
        }

        /// <summary>
        /// Finds the first menu item for the variant in this system, then collects the distinct
        /// sales channels of that menu's branch menus that are enabled in the same system. The
        /// result is keyed by channel ID. Dictionary.Add throws if two distinct channel objects
        /// share an ID.
        /// </summary>
        private Dictionary<int, string> ProductVariantSalesChannels(List<MenuItem> menuItems, int productVariantID, int systemID)
        {
            // The lines after this one read menuItem directly, so at least one menu item must
            // match the variant and system.
            var menuItem = menuItems.Where(mi => mi.ProductVariantID == productVariantID && mi.SystemID == systemID).FirstOrDefault();
            var salesChannelsList = menuItem.MenuCategory.Menu.BranchMenus.Where(m => !m.Disabled && m.SystemID == systemID && m.MenuID == menuItem.MenuCategory.MenuID).Select(s => s.SalesChannel).Distinct().ToList();

            var dictionary = new Dictionary<int, string>();

            foreach (var item in salesChannelsList)
            {
                dictionary.Add(item.SalesChannelID, item.ChannelName);
            }

            return dictionary;
        }

        /// <summary>
        /// Returns the MenuItemID of the first menu item that matches the variant and system, which
        /// is the same item the channel lookup uses.
        /// </summary>
        private int ProductVariantMenuItemID(List<MenuItem> menuItems, int productVariantID, int systemID)
        {
            return menuItems.Where(mi => mi.ProductVariantID == productVariantID && mi.SystemID == systemID).FirstOrDefault().MenuItemID;
        }

        /// <summary>
        /// Unlike CustomerWishlistImages, this returns null when there are no images, and it gives
        /// the FilePath instead of the FileName.
        /// </summary>
        private string ProductVariantImagePath(ICollection<ProductVariantImage> productVariantImages)
        {
            return productVariantImages.FirstOrDefault()?.FilePath;
        }

        /// <summary>
        /// A branch counts as enabled when any of its branch menus has at least one active time
        /// whose IsEnabled() is true. A branch with no menus is disabled.
        /// </summary>
        private bool isLocationEnabled(Branch branch)
        {
            return branch.BranchMenus
                .Where(bm => bm.MenuActiveTimes
                    .Where(mat => mat.IsEnabled()).Count() > 0).Any();
        }

        /// <summary>
        /// Uses the same test as isLocationEnabled, but with each active time's IsAvaliableToday().
        /// </summary>
        private bool isLocationAvaliableToday(Branch branch)
        {
            return branch.BranchMenus
                .Where(bm => bm.MenuActiveTimes
                    .Where(mat => mat.IsAvaliableToday()).Count() > 0).Any();
        }

        /// <summary>
        /// Runs the enabled check again, so the text always matches the IsEnabled value mapped for
        /// the same branch.
        /// </summary>
        private string SelectLocationButtonText(Branch branch)
        {
            var isEnabled = isLocationEnabled(branch);
            var buttonText = "Select Location";
            if (!isEnabled)
            {
                buttonText = "Currently unavailable";
            }

            return buttonText;
        }

        /// <summary>
        /// Returns 0 when there are no images or the image list is null, so callers always get a
        /// number.
        /// </summary>
        private int ImageHeightValue(SalesChannel salesChannel)
        {
            var image = salesChannel.Images?.FirstOrDefault();
            return image?.OriginalHeight ?? 0;
        }

        private int ImageWidthValue(SalesChannel salesChannel)
        {
            var image = salesChannel.Images?.FirstOrDefault();
            return image?.OriginalWidth ?? 0;
        }

        /// <summary>
        /// Returns true only when the first image has a positive width and the channel Height is
        /// either unset or 0. For example, width 300 with Height null gives true, with Height 0
        /// gives true, with Height 200 gives false, and a missing image gives false.
        /// </summary>
        private bool UseImageHeight(SalesChannel salesChannel)
        {
            var image = salesChannel.Images?.FirstOrDefault();
            var originalWidth = image?.OriginalWidth;

            // When originalWidth is null because there is no image, this comparison is false and
            // the method returns false.
            if (originalWidth > 0)
            {
                if(salesChannel.Height != null)
                {
                    return salesChannel.Height == 0;
                }

                return true;
            }

            return false;
        }
    }
}
