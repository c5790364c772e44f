/*
 * Holds a lookup from view-model types to the route strings used to reach them, filled once in the
 * constructor. The popup map and the System value are left for other code to set.
 */
using System;
using System.Collections.Generic;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Web.Client.Common.ViewModels;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class PageRegistration
    {
        /// <summary>
        /// Route values are not uniform: some are bare segments and others begin with a slash. The
        /// collection initializer uses Add, so a type listed twice would throw when the object is
        /// built.
        /// </summary>
        public Dictionary<Type, string> ViewModelRoutes { get; protected set; }

        /// <summary>
        /// The setter is protected, so only derived types can fill this map.
        /// </summary>
        public Dictionary<Type, Type> ViewModelPopupRoutes { get; protected set; }

        public Systems System { get; set; }

        public PageRegistration()
        {
            // ViewModelPopupRoutes is left null. The kiosk starts at the app's root.
            ViewModelRoutes = new Dictionary<Type, string>
            {
                { typeof(IndexPageViewModel), "" },
                { typeof(SSKSalesChannelViewModel), "sales-channel" },
                { typeof(SSKCategoriesViewModel), "categories" },
                { typeof(InstagramPostsPageViewModel), "instagram-posts" },
                { typeof(ReferaFriendSchemeVIewModel), "/ReferaFriendSchemeManagment" },
                { typeof(AddEditReferaFriendSchemeVIewModel), "/AddEditReferScheme" }
            };
        } 
        
    }
}
