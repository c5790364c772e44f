/*
 * One FAQ entry with its position and language, holding the question and answer both as keys and
 * as text values.
 */
using QuavoBex.Sales.Core.Models;
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Dtos
{
    public class FaqDto : BaseDto
    {
        public int FaqId { get; set; }
        public string QuestionKey { get; set; }
        public string AnswerKey { get; set; }
        public int Postition { get; set; }

        /// <summary>
        /// Only the answer and question text are marked as required.
        /// </summary>
        [Required]
        public string AnswerValue { get; set; }
        [Required]
        public string QuestionValue { get; set; }
        public int? LanguageId { get; set; }
        public string LanguageName { get; set; }
    }
}
