/*
 * Maps a campaign to table M_Campaigns, with CampaignID as its key and its filters and messages as
 * child lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// Messages sent to the customers its filters match, once or on a recurring schedule.
    /// </summary>
    [Table("M_Campaigns")]
    public class Campaign : BaseModel
    {
        [Key]
        public int CampaignID { get; set; }
        public byte CountryID { get; set; }
        public bool Enabled { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// EndDate and AutoTriggerTime are nullable, so either may be left unset.
        /// </summary>
        public DateTime? EndDate { get; set; }
        public DateTime? AutoTriggerTime { get; set; }
        /// <summary>
        /// RecurringValue is nullable, so it may be empty whatever RecurringType holds.
        /// </summary>
        public CampaignRecurrenceType RecurringType { get; set; }
        public int? RecurringValue { get; set; }
        public bool RecurringReRunSearch { get; set; }
        public List<CampaignFilter> CampaignFilters { get; set; }
        public List<CampaignMessage> CampaignMessages { get; set; }
    }
}
