/*
 * Maps one S_Faqs row, tied to a PosSystem through SystemID and listed in that system's Faqs
 * collection; QuestionKey and AnswerKey are required strings of at most 100 characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_Faqs")]
    public class S_Faqs : BaseModel
    {

        [Key] 
        public int FaqID { get; set; }      
        public int SystemID { get; set; }

        [ForeignKey("SystemID"), InverseProperty("Faqs")]
        public virtual PosSystem Faqs { get; set; }

        [Required, StringLength(100)]
        public string QuestionKey { get; set; }
        [Required,StringLength(100)]
        public string AnswerKey { get; set; }

        public short Postition { get; set; }

    }


}
