/*
 * Maps W_Storage rows that hold string Data under an integer Key within a session Guid, for a
 * system and a country, with CustomerID left null when no customer is set.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("W_Storage")]
    public class WebStorage
    {
        [Key]
        public long StorageID { get; set; }
        public Guid SessionID { get; set; }
        public int Key { get; set; }
        public string Data { get; set; }
        public int SystemID { get; set; }
        public int? CustomerID { get; set; }
        public int CountryID { get; set; }

    }

}
