/*
 * A settings entity for one SMS provider account, holding login, API key, sender name and service
 * choice, optionally scoped to a branch and a system.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Core.Models.Messaging
{
    public class SmsAccount
    {
        /// <summary>
        /// The database assigns AccountID on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int AccountID { get; set; }
        public long? BranchID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ApiKey { get; set; }
        public bool? IsDefault { get; set; }
        public string SenderName { get; set; }
        public int ServiceId { get; set; }
        public int? SystemID { get; set; }
        public bool? IsArchived { get; set; }
        /// <summary>
        /// NotMapped members are kept only in memory and never stored, so branch name and selection
        /// values must be rebuilt after each load.
        /// </summary>
        [NotMapped]
        public string BranchName { get; set; }
        [NotMapped]
        public bool IsAllBranchsSelected { get; set; }
        [NotMapped]
        public List<int> ArchivedBranchs { get; set; }
        [NotMapped]
        public string SendTo { get; set; }
    }
}
