/*
 * Event log entry that extends Log with its own key, a LogAs category, a free-text description and
 * the browser string, along with the device and app fields inherited from Log.
 */
using System.ComponentModel.DataAnnotations;
using QuavoBex.Sales.Core.Classes;

namespace QuavoBex.Sales.Core.Models
{
    public class Event : Log
    {
        [Key]
        public int EventID { get; set; }  
        /// <summary>
        /// Enum from QuavoBex.Sales.Core.Classes.
        /// </summary>
        public LogAs LogAs { get; set; }
        public string Description { get; set; } 

        public string Browser { get; set; }
    }
}
