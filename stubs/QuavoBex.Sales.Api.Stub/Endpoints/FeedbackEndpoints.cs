// Stand-in for the product's backend REST API: feedback types with their order-feedback questions, and customers' feedback.
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Feedback/GetFeedbackTypes and GetFeedbackTypeByID?TypeID= (each with its questions),
    /// AddNewFeedbackType (false when refused), UpdateFeedbackType (null when refused; new questions
    /// are added, sent ones renamed), DeleteFeedbackType?TypeID=&amp;ModifiedBy=,
    /// OrderFeedbackTypeCheck?OrderFBTypeID= (true when a type of that behaviour exists: a system has
    /// one order-feedback type) and DeleteOrderFeedbackQuestion?QuestionairreID=&amp;ModifiedBy=;
    /// GetCustomersFeedback (filtered by customer email, branch, type, dates, status when Status is
    /// given, and the whole stars of the average rating, newest first), GetCustomerFeedbackByID?FeedbackID=
    /// and UpdateCustomerFeedback (false for a closed feedback; a voucher asked for is made once and
    /// emailed to the customer).
    /// </summary>
    public static class FeedbackEndpoints
    {
        public static void MapFeedbackEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Feedback/GetFeedbackTypes", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.FeedbackTypes.Where(t => t.SystemID == systemId && t.Deleted != true).Select(t => WithQuestions(store, t)).ToList());
                }
            });

            system.MapGet("/Feedback/GetFeedbackTypeByID", (int systemId, int typeId, StubStore store) =>
            {
                lock (store)
                {
                    var type = FindType(store, systemId, typeId);
                    return type == null ? Results.NotFound() : StubJson.Reply(WithQuestions(store, type));
                }
            });

            system.MapPost("/Feedback/AddNewFeedbackType", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<FeedbackTypes>(request);
                lock (store)
                {
                    if (!IsValid(store, systemId, sent, 0))
                        return StubJson.Reply(false);
                    sent.FeedbackTypeID = StubStore.NextId(store.FeedbackTypes, t => t.FeedbackTypeID);
                    (sent.SystemID, sent.Deleted, sent.Createddatetime) = (systemId, false, DateTime.Now);
                    SaveQuestions(store, sent);
                    store.FeedbackTypes.Add(sent);
                    return StubJson.Reply(true);
                }
            });

            system.MapPost("/Feedback/UpdateFeedbackType", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<FeedbackTypes>(request);
                lock (store)
                {
                    var stored = FindType(store, systemId, sent?.FeedbackTypeID ?? 0);
                    if (stored == null || !IsValid(store, systemId, sent, stored.FeedbackTypeID))
                        return StubJson.Reply(null);
                    (stored.FeedbackType, stored.EmailTo, stored.SendEmailMins, stored.FeedbackBehaiourID) = (sent.FeedbackType.Trim(), sent.EmailTo, sent.SendEmailMins, sent.FeedbackBehaiourID);
                    (stored.ModifiedBy, stored.Modifieddatetime) = (sent.ModifiedBy, DateTime.Now);
                    sent.SystemID = systemId;
                    SaveQuestions(store, sent);
                    return StubJson.Reply(WithQuestions(store, stored));
                }
            });

            system.MapDelete("/Feedback/DeleteFeedbackType", (int systemId, int typeId, int modifiedBy, StubStore store) =>
            {
                lock (store)
                {
                    var stored = FindType(store, systemId, typeId);
                    if (stored != null)
                        (stored.Deleted, stored.ModifiedBy, stored.Modifieddatetime) = (true, modifiedBy, DateTime.Now);
                    return StubJson.Reply(stored != null);
                }
            });

            system.MapGet("/Feedback/OrderFeedbackTypeCheck", (int systemId, int orderFBTypeId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.FeedbackTypes.Any(t => t.SystemID == systemId && t.Deleted != true && t.FeedbackBehaiourID == orderFBTypeId));
                }
            });

            system.MapDelete("/Feedback/DeleteOrderFeedbackQuestion", (int systemId, int questionairreId, int modifiedBy, StubStore store) =>
            {
                lock (store)
                {
                    var stored = store.FeedbackQuestions.FirstOrDefault(q => q.SystemID == systemId && q.QuestionairreID == questionairreId && q.Deleted != true);
                    if (stored != null)
                        (stored.Deleted, stored.ModifiedBy, stored.Modifieddatetime) = (true, modifiedBy, DateTime.Now);
                    return StubJson.Reply(stored != null);
                }
            });

            MapCustomerFeedbackEndpoints(system);
        }

        private static void MapCustomerFeedbackEndpoints(RouteGroupBuilder system)
        {
            system.MapGet("/Feedback/GetCustomersFeedback", (int systemId, [AsParameters] FeedbackFilterDto filter, StubStore store) =>
            {
                lock (store)
                {
                    var found = store.CustomerFeedbacks.Where(f => f.SystemID == systemId
                        && (filter.SelectedBranchID == 0 || f.BranchID == filter.SelectedBranchID)
                        && (filter.SelectedFeedbackTypeID == 0 || f.FeedbackTypeID == filter.SelectedFeedbackTypeID)
                        && (filter.AvgRating == 0 || (f.AvgRating != null && Math.Floor(f.AvgRating.Value) == filter.AvgRating))
                        && (string.IsNullOrEmpty(filter.Status) || f.StatusID == filter.StatusID)
                        && (filter.FromDate == null || f.EnquiryDate >= filter.FromDate.Value.Date)
                        && (filter.ToDate == null || f.EnquiryDate < filter.ToDate.Value.Date.AddDays(1)));
                    var feedback = found.OrderByDescending(f => f.EnquiryDate).Select(f => Dto(store, f));
                    if (!string.IsNullOrWhiteSpace(filter.CustomerEmail))
                        feedback = feedback.Where(f => f.CustomerEmail?.Contains(filter.CustomerEmail.Trim(), StringComparison.OrdinalIgnoreCase) == true);
                    return StubJson.Reply(feedback.ToList());
                }
            });

            system.MapGet("/Feedback/GetCustomerFeedbackByID", (int systemId, int feedbackId, StubStore store) =>
            {
                lock (store)
                {
                    var stored = store.CustomerFeedbacks.FirstOrDefault(f => f.SystemID == systemId && f.FeedbackID == feedbackId);
                    return stored == null ? Results.NotFound() : StubJson.Reply(Dto(store, stored));
                }
            });

            system.MapPost("/Feedback/UpdateCustomerFeedback", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<CustomerFeedbackDto>(request);
                lock (store)
                {
                    var stored = store.CustomerFeedbacks.FirstOrDefault(f => f.SystemID == systemId && f.FeedbackID == sent?.FeedbackID);
                    if (stored == null || stored.StatusID == (byte)CustomersFeedbackStatus.Closed || !Enum.IsDefined((CustomersFeedbackStatus)sent.StatusID))
                        return StubJson.Reply(false);
                    var customer = store.FindCustomer(systemId, stored.CustomerID);
                    if (sent.GenerateVoucher && !store.Vouchers.Any(v => v.FeedbackID == stored.FeedbackID))
                    {
                        if (!(sent.VoucherValue > 0) || customer == null)
                            return StubJson.Reply(false);
                        var voucher = FeedbackVoucher(store, stored, sent.VoucherValue.Value);
                        store.Vouchers.Add(voucher);
                        store.SendMessage(customer.EmailAddress, "email", "A voucher for you", $"Thank you for your feedback. The code {voucher.Vouchercode} takes {voucher.VoucherValue:0.00} off your next order until {voucher.ValidTo:d MMMM yyyy}.");
                    }
                    (stored.InternalNotes, stored.ResponseNotes, stored.StatusID) = (sent.InternalNotes, sent.ResponseNotes, sent.StatusID);
                    (stored.LastUpdatedBy, stored.LastUpdatedAt) = (sent.LastUpdatedBy, DateTime.Now);
                    return StubJson.Reply(true);
                }
            });
        }

        private static FeedbackTypes FindType(StubStore store, int systemId, int typeId)
        {
            return store.FeedbackTypes.FirstOrDefault(t => t.SystemID == systemId && t.FeedbackTypeID == typeId && t.Deleted != true);
        }

        /// <summary>
        /// A type needs a name and a behaviour; only one type of the system gives order feedback.
        /// </summary>
        private static bool IsValid(StubStore store, int systemId, FeedbackTypes type, int typeId)
        {
            return !string.IsNullOrWhiteSpace(type?.FeedbackType) && Enum.IsDefined(typeof(FeedbackBehaviour), type.FeedbackBehaiourID ?? 0)
                && !(type.FeedbackBehaiourID == (int)FeedbackBehaviour.OrderFeedback && store.FeedbackTypes.Any(t => t.SystemID == systemId && t.Deleted != true && t.FeedbackTypeID != typeId && t.FeedbackBehaiourID == type.FeedbackBehaiourID));
        }

        /// <summary>
        /// Adds the type's new questions and renames its stored ones; the type row keeps none.
        /// </summary>
        private static void SaveQuestions(StubStore store, FeedbackTypes type)
        {
            foreach (var question in type.FeedbackQuestionairres.Where(q => !string.IsNullOrWhiteSpace(q.Question)))
            {
                var stored = store.FeedbackQuestions.FirstOrDefault(q => q.QuestionairreID == question.QuestionairreID && q.FeedbackTypeID == type.FeedbackTypeID && q.QuestionairreID > 0);
                if (stored != null)
                {
                    (stored.Question, stored.ModifiedBy, stored.Modifieddatetime) = (question.Question.Trim(), question.ModifiedBy, DateTime.Now);
                    continue;
                }
                question.QuestionairreID = StubStore.NextId(store.FeedbackQuestions, q => q.QuestionairreID);
                (question.FeedbackTypeID, question.SystemID, question.Deleted, question.Question, question.FeedbackTypes) = (type.FeedbackTypeID, type.SystemID, false, question.Question.Trim(), null);
                store.FeedbackQuestions.Add(question);
            }
            type.FeedbackQuestionairres = new List<FeedbackQuestionairre>();
        }

        private static FeedbackTypes WithQuestions(StubStore store, FeedbackTypes type)
        {
            var reply = StubJson.Clone(type);
            reply.FeedbackQuestionairres = store.FeedbackQuestions.Where(q => q.FeedbackTypeID == type.FeedbackTypeID && q.Deleted != true).OrderBy(q => q.QuestionairreID).ToList();
            return reply;
        }

        private static CustomerFeedbackDto Dto(StubStore store, CustomersFeedback feedback)
        {
            var type = store.FeedbackTypes.FirstOrDefault(t => t.FeedbackTypeID == feedback.FeedbackTypeID);
            var customer = store.FindCustomer(feedback.SystemID, feedback.CustomerID);
            var voucher = store.Vouchers.FirstOrDefault(v => v.FeedbackID == feedback.FeedbackID);
            return new CustomerFeedbackDto
            {
                SystemID = feedback.SystemID,
                FeedbackID = feedback.FeedbackID,
                FeedbackTypeID = feedback.FeedbackTypeID,
                FeedbackBehaiourID = type?.FeedbackBehaiourID,
                FeedbackType = type?.FeedbackType,
                CustomerEnquiry = feedback.CustomerEnquiry,
                OrderID = feedback.OrderID,
                OrderDate = feedback.OrderDate,
                OrderValue = feedback.OrderValue,
                BranchID = feedback.BranchID,
                BranchName = store.Branches.FirstOrDefault(b => b.BranchID == feedback.BranchID)?.Name,
                EnquiryDate = feedback.EnquiryDate,
                InternalNotes = feedback.InternalNotes,
                ResponseNotes = feedback.ResponseNotes,
                LastUpdatedBy = feedback.LastUpdatedBy,
                LastUpdatedAt = feedback.LastUpdatedAt,
                StatusID = feedback.StatusID,
                Status = ((CustomersFeedbackStatus)feedback.StatusID).ToString(),
                CustomerID = feedback.CustomerID,
                CustomerName = customer == null ? null : $"{customer.FirstName} {customer.LastName}",
                CustomerEmail = customer?.EmailAddress,
                GenerateVoucher = voucher != null,
                VoucherValue = (int?)voucher?.VoucherValue,
                AvgRating = feedback.AvgRating,
                FeedbackQuestions = feedback.OrderFeedbackQuestionairreResponses.Select(r => new OrderFeedbackQuestionsDto
                {
                    SystemID = feedback.SystemID,
                    QuestionairreID = r.QuestionairreID,
                    Question = store.FeedbackQuestions.FirstOrDefault(q => q.QuestionairreID == r.QuestionairreID)?.Question,
                    Rating = int.TryParse(r.Answer, out var rating) ? rating : 0
                }).ToList()
            };
        }

        /// <summary>
        /// A voucher of a fixed amount for the customer who gave the feedback, valid for three
        /// months.
        /// </summary>
        private static VouchersMgmt FeedbackVoucher(StubStore store, CustomersFeedback feedback, int value)
        {
            var now = DateTime.Now;
            return new VouchersMgmt
            {
                VoucherID = StubStore.NextId(store.Vouchers, v => v.VoucherID),
                SystemID = feedback.SystemID,
                CustomerID = feedback.CustomerID,
                FeedbackID = feedback.FeedbackID,
                Vouchercode = $"FEEDBACK{feedback.FeedbackID}",
                VoucherDisplayText = "Thank you for your feedback",
                VoucherActive = true,
                IssueReason = "Feedback",
                Type = nameof(VoucherTypeEnum.Individual),
                UsageType = "Once",
                VoucherType = nameof(VoucherValueType.FixedAmount),
                VoucherValue = value,
                ValidFrom = now,
                ValidTo = now.AddMonths(3),
                CreatedDate = now,
                ModifiedDate = now,
                IsDeleted = false
            };
        }
    }
}
