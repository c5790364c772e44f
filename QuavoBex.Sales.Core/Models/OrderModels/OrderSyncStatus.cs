/*
 * Stores the latest sync status code and timestamp for an order.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models.OrderModels
{
    [Table("O_OrderSyncStatus")]
    public class OrderSyncStatus
    {
        /// <summary>
        /// OrderId is the primary key, so each order has at most one status row.
        /// </summary>
        [Key]
        public int OrderId { get; set; }
        public int OrderStatus { get; set; }
        public DateTime OrderStatusDate { get; set; }

        public virtual Order Order { get; set; }
    }
}
