/*
 * Entity for M_HalfPriceSchedule, one row per provider location. It holds a manual half-price
 * switch and two optional daily time windows, and IsHalfPrice uses them to decide whether an order
 * time gets half price.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("M_HalfPriceSchedule")]
    public class HalfPriceSchedule:BaseModel
    {
        /// <summary>
        /// ProviderLocationID is the key, so each location has at most one schedule row.
        /// </summary>
        [Key]
        public int ProviderLocationID { get; set; }
        public DateTime? StartTime1 { get; set; }
        public DateTime? EndTime1 { get; set; }
        public DateTime? StartTime2 { get; set; }
        public DateTime? EndTime2 { get; set; }
        public bool HalfPriceNow { get; set; }
        public int MinTimeBetweenUpdates { get; set; }
        public bool? RecordAdded { get; set; }
        public bool? RecordEdited { get; set; }
        public string LocationsIdString { get; set; }
        public int? TimeLimit { get; set; }
        public Int16 LegacyID { get; set; }
        public byte? CountryID { get; set; }

        /// <summary>
        /// This method checks whether the item should be half price or not
        /// </summary>
        /// <param name="orderTime"></param>
        /// <returns></returns>
        public bool IsHalfPrice(DateTime orderTime)
        {
            // The manual switch takes priority over both time slots.
            if (HalfPriceNow)
                return true;

            //first slot

            TimeSpan timeSpan = orderTime.TimeOfDay;

            // Only the time of day is compared, so the stored dates are ignored, and both bounds
            // are inclusive. If either bound is null, the lifted comparison gives false and the
            // slot is skipped. For example, with a slot of 11:00 to 14:00, an order at 13:30 or at
            // 14:00 returns true and an order at 14:01 does not.
            if ((timeSpan >= this.StartTime1?.TimeOfDay) && (timeSpan <= this.EndTime1?.TimeOfDay))
                return true;

            //second slot


            timeSpan = orderTime.TimeOfDay;
            // The same inclusive test is run on the second slot, so a match in either slot is
            // enough.
            if ((timeSpan >= StartTime2?.TimeOfDay) && (timeSpan <= EndTime2?.TimeOfDay))
                return true;
            // This is reached when the switch is off and neither slot matched or both slots are
            // null.
            return false;

        }
    }
}
