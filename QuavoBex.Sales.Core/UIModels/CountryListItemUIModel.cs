/*
 * Holds an image, a title and a selected flag for one country entry.
 */
namespace QuavoBex.Sales.Core.UIModels
{
    public class CountryListItemUIModel
    {
        public string ItemImg { get; set; }

        public string ItemTitle { get; set; }

        public bool ItemSelected { get; set; }
    }
}
