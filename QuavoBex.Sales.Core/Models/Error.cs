/*
 * Error log entry that extends Log with its own key, a message limited to 4000 characters by
 * StringLength, the exception text and the browser string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using QuavoBex.Sales.Core.Classes;

namespace QuavoBex.Sales.Core.Models
{
    public class Error : Log
    {
        [Key]
        public int ErrorID { get; set; }
      
        [StringLength(4000)]
        public string Message { get; set; }
        public string ExceptionMessage { get; set; }

        public string Browser { get; set; }
    }
}
