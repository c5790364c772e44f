using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// A template with an optional image upload; ImgURL defaults to an empty string.
    /// </summary>
    public class MessageTemplateDto
    {
        public MessageTemplates MessageTemplates { get; set; }    //All Database Fields
        public byte[] Image { get; set; }    //Properties to save Image From User
        public string ImgURL { get; set; } = string.Empty;    //Properties to save Image From User
    }
}
