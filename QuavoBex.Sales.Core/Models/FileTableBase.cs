/*
 * Base entity for file rows. It stores a required stream_id GUID and a required path of up to 255
 * characters, while the file bytes and file name are NotMapped and exist only in memory.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    public class FileTableBase : BaseModel
    {
        /// <summary>
        /// The property is named StreamId in C# but maps to the column stream_id.
        /// </summary>
        [Required]
        [Column("stream_id")]
        public Guid StreamId { get; set; }

        [Required]
        [StringLength(255)]
        public string FilePath { get;  set; }

        [NotMapped]
        public byte[] FileBytes { get; set; }
        [NotMapped]
        public string FileName { get; set; }
    }
}
