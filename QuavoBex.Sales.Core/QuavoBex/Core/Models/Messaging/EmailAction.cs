/*
 * An entity for one scheduled send of an Email, linked by EmailID, recording when to send and how
 * many attempts failed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Core.Models.Messaging
{
    public class EmailAction
    {
        [Key]
        public Int64 EmailActionID { get; set; }
        public Int64 EmailID { get; set; }
        public int NumberOfFailures { get; set; }
        [Column(TypeName = "datetime2")]
        public DateTime TimeToSend { get; set; }
        public virtual Email Email { get; set; }
    }
}
