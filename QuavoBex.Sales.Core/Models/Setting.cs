/*
 * Maps settings to table S_Settings; SettingsDto carries the same fields, with CategoryId standing
 * for SettingCategoryID.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A named setting of a system, optionally for one country or branch.
    /// </summary>
    [Table("S_Settings")]
    public class Setting
    {
        [Key]
        public int SettingID { get; set; }
        public int SystemId { get; set; }
        /// <summary>
        /// A null CountryId and BranchId leave the setting system-wide.
        /// </summary>
        public byte? CountryId { get; set; }
        public int? BranchId { get; set; }
        /// <summary>
        /// SettingName must be present; SettingValue is a string whatever DataType says.
        /// </summary>
        [Required]
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        public bool IsHidden { get; set; }
        public bool IsReadOnly { get; set; }
        public string DataType { get; set; }
        public string DisplayText { get; set; }
        public int? SettingCategoryID { get; set; }
    }
}
