using QuavoBex.Sales.Core.Models;
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// Bundles a retention scheme with its branch and channel lists and an uploaded image; ImgURL
    /// defaults to an empty string.
    /// </summary>
    public class AddEditRetentionDto
    {
        public RetentionScheme RetentionScheme { get; set; }        //All Database Fields
        /// <summary>
        /// These lists have no initializer and are null until set.
        /// </summary>
        public List<int> BranchesIds { get; set; }
        public byte[] Image { get; set; }    //Properties to save Image From User
        public string ImgURL { get; set; } = string.Empty;
        public List<int> SalesChannels { get; set; }
    }
}
