/*
 * Links a product variant to a branch in P_BestSellerProducts. Both IDs carry [Key], and the class
 * has navigations to the variant and to two MenuItem references.
 */
using QuavoBex.Sales.Core.Dtos;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using QuavoBex.Sales.Core.Classes;
using AutoMapper;

namespace QuavoBex.Sales.Core.Models
{
    [Table("P_BestSellerProducts")]
    public class BestSellerProducts : SyncBaseModel
    {
        [Key]
        public int ProductVariantID { get; set; }
        [Key]
        public int BranchID { get; set; }

        public MenuItem MenuItems { get; set; }
        public MenuItem BestSellerMenuItems { get; set; }
        public ProductVariant ProductVariant { get; set; }
    }
}
