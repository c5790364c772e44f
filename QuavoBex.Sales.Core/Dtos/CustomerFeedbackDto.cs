/*
 * Describes one customer enquiry or feedback item for staff: its type, the related order and
 * branch, internal and response notes, status, the customer, optional voucher settings, ratings
 * and per-question answers. It inherits SystemID from BaseDto.
 */
using System;
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.Dtos
{
    public class CustomerFeedbackDto : BaseDto
    {
        public int FeedbackID { get; set; }
        public int FeedbackTypeID { get; set; }
        public int? FeedbackBehaiourID { get; set; }
        public string FeedbackType { get; set; }
        public string CustomerEnquiry { get; set; }
        public int? OrderID { get; set; }
        public int? BranchID { get; set; }
        public string BranchName { get; set; }
        public DateTime? OrderDate { get; set; }
        public DateTime EnquiryDate { get; set; }
        public string InternalNotes { get; set; }
        public string ResponseNotes { get; set; }
        public int? LastUpdatedBy { get; set; }
        public DateTime? LastUpdatedAt { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Numeric status kept alongside the Status text.
        /// </summary>
        public byte StatusID { get; set; }
        public int CustomerID { get; set; }
        public string CustomerName { get; set; }
        public string CustomerEmail { get; set; }
        public bool GenerateVoucher { get; set; }
        public int? VoucherValue { get; set; }
        public decimal? OrderValue { get; set; }
        public decimal? AvgRating { get; set; }

        /// <summary>
        /// Each entry holds a question and the Rating given to it; there is no initializer, so this
        /// list is null until it is assigned.
        /// </summary>
        public List<OrderFeedbackQuestionsDto> FeedbackQuestions { get; set; }

    }
}
