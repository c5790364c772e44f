/*
 * JSON shapes for a meal: a product reference with its deals and groups of SKU lines, where
 * extra_charge is typed as object to take any JSON value.
 */
using System.Collections.Generic;

namespace QuavoBex.Core.RalbeFen.Models
{
    public class SmartSellingProduct
    {
        public List<HubRiseLineSku> products { get; set; }
    }
    public class SmartSellingDeal
    {
        public string name { get; set; }
        public string @ref { get; set; }
    }
    public class Meal
    {
        public string productRef { get; set; }
        public List<SmartSellingDeal> deals { get; set; }
        public List<SmartSellingProduct> products { get; set; }
        /// <summary>
        /// Both lists start empty so callers can add to them without null checks.
        /// </summary>
        public Meal()
        {
            deals = new List<SmartSellingDeal>();
            products = new List<SmartSellingProduct>();
        }
    }
    public class HubRiseLineSku
    {
        public string @ref { get; set; }
        public object extra_charge { get; set; }
    }
}
