/*
 * Entity for S_IntegrationSentResponse recording one outgoing integration call: the URL, the
 * request body, the response text, when it was answered and how many attempts were made.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
    [Table("S_IntegrationSentResponse")]
    public class IntegrationSentResponse:BaseModel
    {
        [Key]
        public int SentResponseID { get; set; }
        public int IntegrationTypeID { get; set; }
        public string IntegrationURL { get; set; }
        public string RequestBody { get; set; }
        public string ResponseString { get; set; }
        public DateTime ResponseDate { get; set; }
        /// <summary>
        /// This class does not change the count; code that retries the call is responsible for
        /// updating it.
        /// </summary>
        public int AttemptsCount { get; set; }

    }
}
