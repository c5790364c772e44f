using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// The text of one message type for a country and language.
    /// </summary>
    [Table("M_MessageTemplates")]
    public class MessageTemplates : BaseModel
    {
        public int CountryID { get; set; }
        public int LanguageID { get; set; }
        public MessageTemplateType MessageType { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
