/*
 * Maps S_SettingCategory, a named group of Setting items, and S_SettingOption, one option value
 * for a Setting; neither class derives from BaseModel.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_SettingCategory")]
    public class SettingCategory
    {
        [Key]
        public int SettingCategoryID { get; set; }

        public string SettingCategoryName { get; set; }

        public IEnumerable<Setting> Settings { get; set; }

        /// <summary>
        /// Settings starts as an empty list so a new category can be read without a null check.
        /// </summary>
        public SettingCategory()
        {
            Settings = new List<Setting>();
        }
    }
    [Table("S_SettingOption")]
    public class SettingOption
    {
        [Key]
        public int SettingOptionID { get; set; }
        /// <summary>
        /// The attribute names the navigation property Setting, which tells EF that SettingId is
        /// its foreign key.
        /// </summary>
        [ForeignKey("Setting")]
        public int SettingId { get; set; }
        public Setting Setting { get; set; }
        public string OptionValue { get; set; }
    }
}
