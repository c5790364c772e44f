/*
 * Entity for Global_FlagImages holding a flag's name, an optional stream ID and a file path,
 * linked to a language.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("Global_FlagImages")]
    public class Global_FlagImages : BaseModel
    {
        [Key]
        public int FlagID { get; set; }

        /// <summary>
        /// NotMapped, so SystemID is neither read from nor written to Global_FlagImages.
        /// </summary>
        [NotMapped]
        public int SystemID { get; set; }
        public  string Name { get; set; }

        public Guid? stream_id { get; set; }

        public  string FilePath { get; set; }

        public S_Languages Language { get; set; }

    }
}
