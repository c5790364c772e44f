/*
 * Entity for S_IntegrationData holding one integration's account, type, optional default unit,
 * group name and token, plus the branch-to-unit links that belong to it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_IntegrationData")]
    public class IntegrationData:BaseModel
    {
        public IntegrationData()
        {
            // An empty set lets links be added to a new integration before it is saved, without a
            // null check.
            BranchUnitLinks = new HashSet<IntegrationBranchUnitLinking>();
        }
        [Key]
        public int IntegrationDataID { get; set; }
        public int AccountID { get; set; }
        public int IntegrationTypeID { get; set; }
        public long? DefaultUnitID { get; set; }
        public string GroupName { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Matches the IntegrationData navigation on IntegrationBranchUnitLinking, which is keyed
        /// by IntegrationDataID.
        /// </summary>
        [InverseProperty("IntegrationData")]
        public virtual ICollection<IntegrationBranchUnitLinking> BranchUnitLinks { get; set; }
    }
}
