/*
 * A settings entity for one outgoing mail account, holding server, port, SSL switch, credentials
 * and sending options, optionally scoped to a branch and a system.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Core.Models.Messaging
{
    public class EmailAccount
    {
        /// <summary>
        /// The database assigns AccountID on insert, so new accounts are added with it left at
        /// zero.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int AccountID { get; set; }
        public long? BranchID { get; set; }
        public string OutMailServer { get; set; }
        public string MailUserName { get; set; }
        public string MailPassword { get; set; }
        public int OutMailPort { get; set; }
        public bool OutMailUseSSL { get; set; }
        public int SslProtocols { get; set; }
        public int ServiceId { get; set; }
        public int SendingMethod { get; set; }
        public int? SystemID { get; set; }
        public bool? IsArchived { get; set; }
        /// <summary>
        /// The NotMapped members have no columns: they hold values only while the object is in
        /// memory and must be set again after each load.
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
