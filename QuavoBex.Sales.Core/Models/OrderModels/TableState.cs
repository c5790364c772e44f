/*
 * Persists the live state of a table session in O_TableStates. It holds the linked till and sales
 * orders, diner counts by pricing style, and timing limits and item counts for the session. It
 * also carries a session GUID and a row version for concurrency checks.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models.OrderModels
{
    [Table("O_TableStates")]
    public class TableState : BaseModel
    {
        [Key]
        public int TableStateID { get; set; }
        public string TableNo { get; set; }
        public int? TillOrderID { get; set; }
        public int? SalesOrderID { get; set; }
        public int NumAdultAllYouCanEat { get; set; }
        public int NumChildAllYouCanEat { get; set; }
        public int NumALaCarte { get; set; }
        public DateTime? LastOrderTime { get; set; }
        public bool IsClosed { get; set; }
        public DateTime? SessionStartTime { get; set; }
        public TimeSpan TimeBetweenOrders { get; set; }
        public TimeSpan MaxSessionSpan { get; set; }
        public int ColdItemsNumber { get; set; }
        public int HotItemsNumber { get; set; }
        public int? TimeLimitExtension { get; set; }
        public int? ProviderLocationID { get; set; }
        /// <summary>
        /// This navigation follows SalesOrderID, not TillOrderID.
        /// </summary>
        [ForeignKey("SalesOrderID")]
        public Order Order { get; set; }
        public string TillOrderName { get; set; }
        public Guid SessionUID { get; set; }
        public int? CountryID { get; set; }

        /// <summary>
        /// Timestamp makes Entity Framework include RowVersion in the update's WHERE clause. If
        /// another writer changed the row first, the save fails with a concurrency exception
        /// instead of overwriting that change.
        /// </summary>
        [Timestamp]
        public byte[] RowVersion { get; set; }

        /// <summary>
        /// The offset is not stored, so a loaded row has zero here until code sets it.
        /// </summary>
        [NotMapped]
        public TimeSpan TimeZoneOffset { get; set; }
        public bool? IsHalfPrice { get; set; }
    }
}
