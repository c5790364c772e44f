using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// An item of customer information for a country and language, such as the terms, the
    /// privacy policy or the FAQ: a link text and, except for plain links, a title and a body, each
    /// kept as a text resource.
    /// </summary>
    [Table("M_CustomerInfoItems")]
    public class CustomerInfoItem : BaseModel
    {
        [Key]
        public int CustomerInfoItemID { get; set; }
        public byte CountryID { get; set; }
        public int LanguageID { get; set; }
        public CustomerInfoType Type { get; set; }
        public string LinkKey { get; set; }
        public string TitleKey { get; set; }
        public string BodyKey { get; set; }

        [NotMapped]
        public S_TextResources LinkResource { get; set; }

        [NotMapped]
        public S_TextResources TitleResource { get; set; }

        [NotMapped]
        public S_TextResources BodyResource { get; set; }
    }
}
