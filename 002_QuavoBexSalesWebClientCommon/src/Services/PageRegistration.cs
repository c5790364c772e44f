using System;
using System.Collections.Generic;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Web.Client.Common.ViewModels;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    /// <summary>
    /// Maps view model types to page routes for navigation.
    /// </summary>
    public class PageRegistration
    {
        public Dictionary<Type, string> ViewModelRoutes { get; protected set; }

        public Dictionary<Type, Type> ViewModelPopupRoutes { get; protected set; }

        public Systems System { get; set; }

        public PageRegistration()
        {
            // Only these three view models have routes here; ViewModelPopupRoutes is left null.
            ViewModelRoutes = new Dictionary<Type, string>
            {
                { typeof(InstagramPostsPageViewModel), "instagram-posts" },
                { typeof(ReferaFriendSchemeVIewModel), "/ReferaFriendSchemeManagment" },
                { typeof(AddEditReferaFriendSchemeVIewModel), "/AddEditReferScheme" }
            };
        } 
        
    }
}
