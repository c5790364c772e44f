/*
 * Describes one branch in a location list as a BaseDto. It covers contact details, coordinates,
 * distance and unit, collection wait time, booking and delivery links with Android and iOS
 * deep-link variants, and ordering flags. Three read-only flags report whether the booking,
 * Deliveroo and Uber Eats URLs hold text, so a view can bind button visibility to them. The
 * write-only IsIOS property passes the platform choice to each BranchLink through SetDeepLink, so
 * BranchLinks must be filled before it is set.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.UIModels
{
    public class LocationListItemUIModel : BaseDto
    {
        public int ItemID { get; set; }


        public bool InRestaurantOrder { get; set; }


        public string LocationTitle { get; set; }


        public string Address { get; set; }


        public string PhoneNumber { get; set; }


        public string OpeningTimes { get; set; }


        public double? Latitude { get; set; }


        public double? Longitude { get; set; }


        public double? Distance { get; set; }


        public string DistanceUnit { get; set; }


        public int CollectionWaitTime { get; set; }


        public string BookAtTableUrl { get; set; }


        public string UberEatsURL { get; set; }


        public string DeliverooURL { get; set; }

        /// <summary>
        /// Each of these link flags is false when its URL is null or empty and true otherwise, so
        /// no separate availability field is needed.
        /// </summary>
        public bool isBookAtTableUrl => !string.IsNullOrEmpty(BookAtTableUrl);

        public bool isDeliverooURL => !string.IsNullOrEmpty(DeliverooURL);

        public bool isUberEatsURL => !string.IsNullOrEmpty(UberEatsURL);


        public string AndroidDeepUberEatsURL { get; set; }


        public string IOSDeepUberEatsURL { get; set; }


        public string AndroidDeepDeliverooURL { get; set; }


        public string IOSDeepDeliverooURL { get; set; }


        public int? ProviderLocationID { get; set; }


        public bool IsEnabled { get; set; }

        public string SelectLocationButtonText { get; set; }

        public string Postcode { get; set; }

        public double? MaxDeliveryDistanceMiles { get; set; }

        /// <summary>
        /// Gets or sets the branch links for this branch.
        /// </summary>
        public virtual ICollection<BranchLink> BranchLinks { get; set; }
        /// <summary>
        /// Starts with a fixed label, which any caller may replace.
        /// </summary>
        public string BookTableButtonText { get; set; } = "Book  A Table";

        public int MenuID { get; set; }
        public bool IsLabelOnly { get; set; }

        public LoyaltyScheme LoyaltyScheme { set; get; }

        public bool IsUpperCase { get; set; }

        public bool? IsAvaliableToday { set; get; }

        public bool SystemCanOrderAhead { set; get; }
        /// <summary>
        /// There is no getter, so the property can only be written, and NotMapped keeps it out of
        /// mapping. BranchLinks must be non-null when this is set, because ToList is called on it
        /// directly.
        /// </summary>
        [NotMapped]
        public bool IsIOS
        {
            set
            {
                // ToList copies the collection into a List so that ForEach, a List method, can run
                // over any ICollection. Each link then receives the same platform value.
                BranchLinks.ToList().ForEach(link => link.SetDeepLink(value));
            }
        }

        public bool ShowViewMap { get; set; }
    }
}
