/*
 * Entity for S_IntegrationBranchUnitLinking mapping a branch to an external unit ID under one
 * integration record and type. It does not derive from BaseModel.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_IntegrationBranchUnitLinking")]
    public class IntegrationBranchUnitLinking
    {
        [Key]
        public int LinkID { get; set; }
        public int BranchID { get; set; }
        /// <summary>
        /// UnitID is a long, like IntegrationData.DefaultUnitID.
        /// </summary>
        public long UnitID { get; set; }
        public int IntegrationDataID { get; set; }
        public int IntegrationTypeID { get; set; }
        /// <summary>
        /// NotMapped, so UnitName is filled in memory only and never stored.
        /// </summary>
        [NotMapped]
        public string UnitName { get; set; }
        [ForeignKey("BranchID")]
        public Branch Branch { get; set; }
        [ForeignKey("IntegrationDataID")]
        public IntegrationData IntegrationData { get; set; }
    }
}
