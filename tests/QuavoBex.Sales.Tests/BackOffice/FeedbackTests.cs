/*
 * The tests cover finding, answering and closing customer feedback, and managing feedback types
 * with their order-feedback questions. Each test signs into a fresh BackOfficeContext on the
 * shared fixture. The search screen is narrowed through its OnBranchChange, OnFeedbackTypeChange
 * and OnRatingChange handlers or through FeedbackFilter, and then applied by Search. Submit
 * reports either InvalidFields or AlertContent. Results are confirmed by reopening view models, or
 * by reading the fixture's Vouchers and Outbox while holding a lock on Stub.
 */
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// B14 customers' feedback found and answered, B15 feedback types and their order-feedback
    /// questions.
    /// </summary>
    public class FeedbackTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// xUnit builds this one StubFixture for the class through IClassFixture and shares it with
        /// every test.
        /// </summary>
        private readonly StubFixture _fixture;

        public FeedbackTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task Feedback_is_found_by_branch_type_rating_and_status_then_closed_with_a_voucher()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var search = await backOffice.Open<CustomerFeedbacksViewModel>();
            // The branch and type ids are looked up by name from the lists the screen loaded, then
            // passed as strings because the handlers take strings.
            await search.OnBranchChange(search.Branches.Single(b => b.Name == "Soho").BranchID.ToString());
            await search.OnFeedbackTypeChange(search.feedbackTypes.Single(t => t.FeedbackType == "Your last order").FeedbackTypeID.ToString());
            await search.OnRatingChange("2");
            await search.Search();
            // A rating of 2 matches feedback 4 and then 2, in that order.
            Assert.Equal(new[] { 4, 2 }, search.CustomersFeedback.Select(f => f.FeedbackID));
            // The status is set on the filter directly. Searching again narrows the list to the
            // one New item.
            search.FeedbackFilter.Status = nameof(CustomersFeedbackStatus.New);
            await search.Search();
            var cold = Assert.Single(search.CustomersFeedback);
            Assert.Equal(("John Smith", "Soho", 2.5m), (cold.CustomerName, cold.BranchName, cold.AvgRating));

            // The screen opens on the found id. The asserts show it is order feedback and still
            // editable.
            var edit = await backOffice.Open<EditCustomerFeedbackViewModel, int>(cold.FeedbackID);
            Assert.Equal((2, true, false), (edit.FeedbackID, edit.IsOrderFeedback, edit.CanNotEdit));
            edit.CustomerFeedback.GenerateVoucher = true;
            // A voucher is requested without a value, so this submit yields a single validation
            // message.
            await edit.Submit();
            Assert.Equal(new[] { "Voucher value is required!" }, edit.InvalidFields);
            (edit.CustomerFeedback.VoucherValue, edit.CustomerFeedback.ResponseNotes, edit.CustomerFeedback.Status) = (5, "Sorry, we will do better.", nameof(CustomersFeedbackStatus.Closed));
            // With a voucher value of 5, response notes and Closed status set, the second submit
            // succeeds.
            await edit.Submit();
            Assert.Equal("Feedback Updated Successfully", edit.AlertContent);

            // Once the feedback is closed, the screen cannot edit it. Its internal notes start
            // with the voucher message, and LastUpdatedBy is 2.
            var closed = await backOffice.Open<EditCustomerFeedbackViewModel, int>(2);
            Assert.True(closed.CanNotEdit);
            Assert.StartsWith("You have sent a voucher to this customer", closed.CustomerFeedback.InternalNotes);
            Assert.Equal((2, 5), (closed.CustomerFeedback.LastUpdatedBy, closed.CustomerFeedback.VoucherValue));
            // Submitting closed feedback again fails with the generic alert.
            await closed.Submit();
            Assert.Equal("Oops! Something went wrong.", closed.AlertContent);
            // The fixture's Vouchers and Outbox are read while holding a lock on Stub, the same
            // object the Instagram test locks when it writes to the fixture.
            lock (backOffice.Stub)
            {
                var voucher = backOffice.Stub.Vouchers.Single(v => v.FeedbackID == 2);
                Assert.Equal((2, 5m), (voucher.CustomerID, voucher.VoucherValue));
                // The customer's email must contain the generated voucher code.
                Assert.Contains(backOffice.Stub.Outbox, m => m.Recipient == "john@example.com" && m.Body.Contains(voucher.Vouchercode));
            }
        }

        [Fact]
        public async Task A_search_whose_dates_are_reversed_is_not_sent_and_one_day_is_searched()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var search = await backOffice.Open<CustomerFeedbacksViewModel>();
            (search.FeedbackFilter.FromDate, search.FeedbackFilter.ToDate) = (new DateTime(2026, 12, 2), new DateTime(2026, 12, 1));
            // Because From is 2 December and To is 1 December, Search stops with the date message,
            // and ShowFilterResult stays false.
            await search.Search();
            Assert.Equal(new[] { "To Date should be greater than or equal to From Date" }, search.InvalidFields);
            Assert.False(search.ShowFilterResult);

            // With From equal to To, the search covers just 1 December and finds only Amira Khan's
            // feedback.
            search.FeedbackFilter.FromDate = search.FeedbackFilter.ToDate;
            await search.Search();
            Assert.Equal(new[] { "Amira Khan" }, search.CustomersFeedback.Select(f => f.CustomerName));
        }

        [Fact]
        public async Task A_type_is_added_edited_and_deleted_and_the_order_feedback_questions_changed()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var types = await backOffice.Open<FeedbackTypesViewModel>();
            // The screen offers exactly these two behaviours, in enum order.
            Assert.Equal(new[] { FeedbackBehaviour.GeneralFeedback, FeedbackBehaviour.OrderFeedback }, types.feedbackBehaviours);
            // Calling the method without an id starts a new type. Passing an id, as later in this
            // test, loads that type for editing.
            await types.OnAddEditButtonClick();
            // The behaviour is chosen by its enum name as a string.
            await types.OnBehaviourSelect(nameof(FeedbackBehaviour.GeneralFeedback));
            (types.FBType.FeedbackType, types.FBType.EmailTo) = ("Delivery", "drivers@example.com");
            await types.Submit();
            Assert.Equal("Feedback Type Added Successfully", types.AlertContent);
            var delivery = types.feedbackTypes.Single(t => t.FeedbackType == "Delivery");
            Assert.Equal(2, delivery.CreatedBy);

            await types.OnAddEditButtonClick(delivery.FeedbackTypeID);
            types.FBType.FeedbackType = "Delivery drivers";
            await types.Submit();
            Assert.Equal("Feedback Type Updated Successfully", types.AlertContent);
            Assert.Contains(types.feedbackTypes, t => t.FeedbackType == "Delivery drivers");
            // After the delete, a fresh screen lists only the two original types.
            await types.Delete(delivery.FeedbackTypeID);
            Assert.Equal(new[] { "General enquiry", "Your last order" }, (await backOffice.Open<FeedbackTypesViewModel>()).feedbackTypes.Select(t => t.FeedbackType));

            // The order-feedback type is found by comparing its behaviour id with the enum's
            // numeric value.
            var order = types.feedbackTypes.Single(t => t.FeedbackBehaiourID == (int)FeedbackBehaviour.OrderFeedback);
            await types.OnAddEditButtonClick(order.FeedbackTypeID);
            Assert.True(types.IsOrderFeedback);
            // The first question is removed. AddQuestion appends a blank question, whose text is
            // then set through Last().
            await types.RemoveQuestion(types.fBQuetions.First());
            types.AddQuestion();
            types.fBQuetions.Last().Question = "Was it on time?";
            await types.Submit();
            Assert.Equal("Feedback Type Updated Successfully", types.AlertContent);
            await types.OnAddEditButtonClick(order.FeedbackTypeID);
            // Reloading the type shows the remaining original question followed by the new one.
            Assert.Equal(new[] { "How was the service?", "Was it on time?" }, types.fBQuetions.Select(q => q.Question));
        }

        [Fact]
        public async Task A_type_without_its_fields_or_a_second_order_feedback_type_is_refused()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var types = await backOffice.Open<FeedbackTypesViewModel>();
            await types.OnAddEditButtonClick();
            // An empty form yields the three required-field messages, in this order.
            await types.Submit();
            Assert.Equal(new[] { "Feedback Behaiour is required!", "Feedback Type is required!", "Feedback Email is required!" }, types.InvalidFields);

            // Picking OrderFeedback sets ErrorOrderFeedback at once, because an order-feedback
            // type already exists.
            await types.OnBehaviourSelect(nameof(FeedbackBehaviour.OrderFeedback));
            Assert.True(types.ErrorOrderFeedback);
            (types.FBType.FeedbackType, types.FBType.EmailTo) = ("After delivery", "orders@example.com;not-an-address");
            // EmailTo holds addresses separated by semicolons. Each address is checked, and the
            // bad one is named in its own message.
            await types.Submit();
            Assert.Equal(new[] { "Order feedback type already exists!", "not-an-address is Invalid email address!" }, types.InvalidFields);
            types.FBType.EmailTo = "orders@example.com";
            // Correcting the email still leaves the duplicate order-feedback refusal. No alert is
            // set, and the type count stays at 2.
            await types.Submit();
            Assert.Equal(new[] { "Order feedback type already exists!" }, types.InvalidFields);
            Assert.Null(types.AlertContent);
            Assert.Equal(2, (await backOffice.Open<FeedbackTypesViewModel>()).feedbackTypes.Count);
        }
    }
}
