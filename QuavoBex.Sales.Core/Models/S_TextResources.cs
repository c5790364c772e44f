/*
 * Maps a text resource, a required Key and Value per language and optionally per sales channel,
 * with two computed flags that classify the key by pattern.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_TextResources")]
    public class S_TextResources : BaseModel
    {
        [Required, StringLength(100)]
        public string Key { get; set; }

        [Required]
        public string Value { get; set; }

        public int LanguageID { get; set; }
        public int? SalesChannelID { get; set; }

        public S_Languages Language { get; set; }

        /// <summary>
        /// Computed on every read and never stored; for example, Key "Q12" gives true, while "Q",
        /// "q12" and "Q1a" give false.
        /// </summary>
        [NotMapped]
        public bool IsQuestion { 
            get {
                return startsWithQAndNumbers();
            } 
        
        }

        [NotMapped]
        public bool IsAnswer {
            get
            {
                return startsWithAandNumbers();
            }
        }

        /// <summary>
        /// The whitespace check comes first so that a null Key never reaches Regex.IsMatch, which
        /// rejects null input.
        /// </summary>
        private bool startsWithQAndNumbers()
        {
            return !string.IsNullOrWhiteSpace(Key) && System.Text.RegularExpressions.Regex.IsMatch(Key, "^Q\\d+$");
        }

        private bool startsWithAandNumbers()
        {
            return !string.IsNullOrWhiteSpace(Key) && System.Text.RegularExpressions.Regex.IsMatch(Key, "^A\\d+$");
        }
    }
}
