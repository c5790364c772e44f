/*
 * Filter for searching customer feedback by email, branch, feedback type, date range, status and
 * average rating.
 */
using System;

namespace QuavoBex.Sales.Core.Dtos
{
    public class FeedbackFilterDto
    {
        public string CustomerEmail { get; set; }
        public int SelectedBranchID { get; set; }
        public int SelectedFeedbackTypeID { get; set; }
        /// <summary>
        /// The dates are nullable, while the ID and rating fields default to 0.
        /// </summary>
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string Status { get; set; }
        public byte StatusID { get; set; }
        public int AvgRating { get; set; }
    }
}
