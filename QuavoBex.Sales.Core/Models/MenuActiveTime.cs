using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A weekday and time window in which a branch menu takes orders.
    /// </summary>
    [Table("M_MenuActiveTimes")]
    public class MenuActiveTime : BaseModel
    {
        [Key]
        public int MenuActiveTimeID { get; set; }
        public int BranchMenuID { get; set; }
        public DayOfWeek DayOfWeek { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public bool Disabled { get; set; }

        [ForeignKey("BranchMenuID"), InverseProperty("MenuActiveTimes")]
        public virtual BranchMenu BranchMenu { get; set; }

        /// <summary>
        /// Open now: today, and the time of day is inside the window.
        /// </summary>
        public bool IsEnabled()
        {
            var now = DateTime.Now;
            return IsAvaliableToday() && now.TimeOfDay >= StartTime && now.TimeOfDay <= EndTime;
        }

        public bool IsAvaliableToday()
        {
            return !Disabled && DayOfWeek == DateTime.Now.DayOfWeek;
        }
    }
}
