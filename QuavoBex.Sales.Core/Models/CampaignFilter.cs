/*
 * Maps one filter condition of a campaign in S_CampaignFilters: a filter type and a comparer, both
 * stored as tinyint, with separate value columns for an int, a string, a date and a decimal.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace QuavoBex.Sales.Core.Models
{
    [Table("S_CampaignFilters")]
    public class CampaignFilter : BaseModel
    {

        [Key]
        public int CampaignFilterID { get; set; }

        public int CampaignID { get; set; }

        [Column(TypeName = "tinyint")]
        public CampaignFilterType FilterType { get; set; }

        [Column(TypeName = "tinyint")]
        public CampaignFilterComparitor FilterComparer { get; set; }

        public int? FilterValueInt { get; set; }

        [MaxLength(500)]
        public string? FilterValueString { get; set; }

        /// <summary>
        /// A new instance defaults to the local time of its creation, so the date is set even when
        /// no date value is given.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime? FilterValueDate { get; set; } = DateTime.Now;

        [Column(TypeName = "decimal(18,6)")]
        public decimal? FilterValueDeciaml { get; set; }

        /// <summary>
        /// Not mapped, so a boolean value set here is not saved with the filter.
        /// </summary>
        [NotMapped]
        public bool? BooleanFilterValue { get; set; }

        [ForeignKey("CampaignID")]
        public Campaign Campaign { get; set; }
    }
}
