/*
 * Maps O_TillOrderMenuSync rows, each keyed by a GUID and tagged with a country id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models.OrderModels
{
    [Table("O_TillOrderMenuSync")]
    public class TillMenuSync : BaseModel
    {
        [Key]
        public Guid TillOrderMenuSyncGUID { get; set; }
        public int CountryID { get; set; }
    }
}
