/*
 * Requests that stamps, and optionally points, be added to a list of customers.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Dtos
{
    public class AddPointsToCustomersDto
    {
        /// <summary>
        /// Required rejects a null list and MinLength(1) rejects an empty one, both with the same
        /// message.
        /// </summary>
        [Required(ErrorMessage = "At least 1 customer is required.")]
        [MinLength(1, ErrorMessage = "At least 1 customer is required.")]
        public List<int> CustomerIDs { get; set; }
        public int Stamps { get; set; }
        public decimal? Points { get; set; }
    }
}
