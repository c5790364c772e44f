/*
 * Tests the back office's content editors against the shared stub, each test through a new
 * signed-in BackOfficeContext. The editors cover FAQs held per language under one id,
 * customer-info items keyed by country and language, and message templates with an image upload.
 * An add or edit view model saves the data, and then a list view model, or a reopened editor,
 * reads it back. Where a save leaves the page, NavigationManager's Uri shows where it went.
 */
using Microsoft.AspNetCore.Components;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.BackOffice
{
    /// <summary>
    /// B16 FAQs, B17 customer-info items per country and language, B18 message templates.
    /// </summary>
    public class ContentTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// Shared by every test in the class, so each test's FAQs, info items and templates are in
        /// the same stub store.
        /// </summary>
        private readonly StubFixture _fixture;

        public ContentTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task An_faq_is_added_in_two_languages_edited_and_deleted()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var add = await backOffice.Open<FaqAddEditViewModel, int>(0);
            // A new FAQ starts in language 1, which the list later names as English.
            Assert.Equal(1, add.FaqItem.LanguageId);
            (add.FaqItem.QuestionValue, add.FaqItem.AnswerValue) = ("Do you cater for parties?", "Yes, call the branch a week ahead.");
            await add.Submit();
            // A saved FAQ goes back to the FAQ list, and its id is then read from that list by
            // question text.
            Assert.EndsWith("/FAQ-List", backOffice.Service<NavigationManager>().Uri);
            var id = (await backOffice.Open<FaqViewModel>()).FaqList.Single(f => f.QuestionValue == "Do you cater for parties?").FaqId;

            var french = await backOffice.Open<FaqAddEditViewModel, int>(id);
            // Switching an existing FAQ to language 2 makes the next submit save the French text
            // under the same FaqId.
            await french.OnLanguageChange("2");
            (french.FaqItem.QuestionValue, french.FaqItem.AnswerValue) = ("Organisez-vous des fêtes ?", "Oui, appelez le restaurant une semaine avant.");
            await french.Submit();
            var edit = await backOffice.Open<FaqAddEditViewModel, int>(id);
            // A reopened editor starts in language 1 again, so this edit changes only the English
            // answer.
            Assert.Equal(1, edit.FaqItem.LanguageId);
            edit.FaqItem.AnswerValue = "Yes, call the branch two weeks ahead.";
            await edit.Submit();

            var list = await backOffice.Open<FaqViewModel>();
            // One list row for each language of the same FAQ id.
            Assert.Equal(new[] { ("English", "Yes, call the branch two weeks ahead."), ("French", "Oui, appelez le restaurant une semaine avant.") }, list.FaqList.Where(f => f.FaqId == id).Select(f => (f.LanguageName, f.AnswerValue)));
            await list.Delete(id);
            // After the delete, only seeded FAQs 1 to 3 remain.
            Assert.Equal(new[] { 1, 2, 3 }, list.FaqList.Select(f => f.FaqId));
        }

        [Fact]
        public async Task An_info_item_is_added_for_a_country_and_language_edited_and_deleted()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            // The tuple pairs a language id with an item id. (0, 0) opens a new item with no
            // language set.
            var add = await backOffice.Open<CustomerInfoAddEditViewModel, Tuple<int, int>>(Tuple.Create(0, 0));
            await add.Submit();
            // An empty form reports all five missing fields, in this order.
            Assert.Equal(new[] { "Country", "Link", "Language", "Title", "Body" }, add.InvalidFields);
            var item = add.CustomerInfoItem;
            (item.CountryID, item.LanguageID, item.Type) = (1, 2, CustomerInfoType.TermsAndConditions);
            (item.LinkResource.Value, item.TitleResource.Value, item.BodyResource.Value) = ("Conditions", "Conditions générales", "Les commandes sont acceptées selon les disponibilités.");
            await add.Submit();
            Assert.EndsWith("/customer-info-list", backOffice.Service<NavigationManager>().Uri);

            var list = await backOffice.Open<CustomerInfoViewModel>();
            // Each language in the list carries a flag named after a country.
            Assert.Equal(new[] { "United Kingdom", "France" }, list.Languages.Select(l => l.Flag.Name));
            // These only change the selection; GetCustomerInfo does the load, so it is called
            // after each change.
            list.OnCountryChanged("1");
            list.OnLanguageChanged("2");
            await list.GetCustomerInfo();
            var added = Assert.Single(list.CustomerInfoItems);
            Assert.Equal("Conditions générales", added.TitleResource.Value);

            // Language 2 with the item's id opens it for editing in French.
            var edit = await backOffice.Open<CustomerInfoAddEditViewModel, Tuple<int, int>>(Tuple.Create(2, added.CustomerInfoItemID));
            Assert.Equal(("French", "Conditions"), (edit.Language.Name, edit.CustomerInfoItem.LinkResource.Value));
            edit.CustomerInfoItem.BodyResource.Value = "Les prix comprennent la TVA.";
            await edit.Submit();
            await list.GetCustomerInfo();
            Assert.Equal("Les prix comprennent la TVA.", Assert.Single(list.CustomerInfoItems).BodyResource.Value);

            await list.Delete(added.CustomerInfoItemID);
            Assert.Empty(list.CustomerInfoItems);
            list.OnLanguageChanged("1");
            await list.GetCustomerInfo();
            // The seeded English items for country 1 are left as they were.
            Assert.Equal(new[] { "Terms", "Privacy", "FAQs" }, list.CustomerInfoItems.Select(i => i.LinkResource.Value));
        }

        [Fact]
        public async Task An_info_item_is_added_from_a_languages_list()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            // Language 2 given in the tuple is enough, so LanguageID is not set on the item.
            var add = await backOffice.Open<CustomerInfoAddEditViewModel, Tuple<int, int>>(Tuple.Create(2, 0));
            var item = add.CustomerInfoItem;
            (item.CountryID, item.Type) = (1, CustomerInfoType.PrivacyPolicy);
            (item.LinkResource.Value, item.TitleResource.Value, item.BodyResource.Value) = ("Confidentialité", "Politique de confidentialité", "Nous ne partageons pas vos données.");
            await add.Submit();

            var list = await backOffice.Open<CustomerInfoViewModel>();
            list.OnCountryChanged("1");
            list.OnLanguageChanged("2");
            await list.GetCustomerInfo();
            var added = Assert.Single(list.CustomerInfoItems);
            Assert.Equal("Politique de confidentialité", added.TitleResource.Value);
            // Removed so that country 1's French list is empty again for the other test that reads
            // it.
            await list.Delete(added.CustomerInfoItemID);
        }

        [Fact]
        public async Task A_template_is_added_with_an_image_edited_kept_to_its_type_and_deleted()
        {
            await using var backOffice = new BackOfficeContext(_fixture);
            await backOffice.SignIn();
            var navigation = backOffice.Service<NavigationManager>();
            // Built with ViewModel rather than Open, so any ids can be set before Init is called
            // by hand.
            var add = backOffice.ViewModel<AddEditMessageTemplateViewModel>();
            await add.Init();
            // Languages and countries come as key-value lists, and the seeded system has exactly
            // one country.
            Assert.Equal(new[] { "English", "French" }, add.Dto.Languages.Select(l => l.Value));
            add.MessageTemplate.CountryID = add.Dto.Countires.Single().Key;
            await add.AddEditMessageTemplate();
            // A country alone is refused with a request for the language.
            Assert.Equal("please select language", add.AlertContent);
            (add.MessageTemplate.LanguageID, add.MessageTemplate.MessageType) = (1, MessageTemplateType.VoucherEmail);
            (add.MessageTemplate.Subject, add.MessageTemplate.Body) = ("A voucher for you", "Use {Code} before {ValidTo}.");
            await add.AddEditMessageTemplate();
            // A saved template goes back to the template list.
            Assert.EndsWith("/MessageTemplates", navigation.Uri);
            // An upload named .png with these bytes is accepted, and its file name is stored as
            // the MessageTemplateImageFileName setting.
            Assert.True(await add.UploadImage(new KeyValuePair<string, byte[]>("voucher.png", new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 0 })));
            Assert.Equal("voucher.png", await backOffice.Service<IConfigurationDataService>().GetSettingsValueBySystemId("MessageTemplateImageFileName"));
            // A text file is refused with a message naming the allowed image types.
            Assert.False(await add.UploadImage(new KeyValuePair<string, byte[]>("voucher.txt", "not an image"u8.ToArray())));
            Assert.Equal("Only a PNG, JPEG or GIF file can be uploaded.", add.AlertContent);

            var edit = backOffice.ViewModel<AddEditMessageTemplateViewModel>();
            (edit.CountryID, edit.LanguageID, edit.TemplateID) = (1, 1, (int)MessageTemplateType.VoucherEmail);
            await edit.Init();
            Assert.Equal("A voucher for you", edit.MessageTemplate.Subject);
            edit.MessageTemplate.MessageType = MessageTemplateType.VoucherNotification;
            // Navigating here first shows that a refused save does not move the page.
            navigation.NavigateTo("/message-template");
            // Changing the type to a notification makes the save ask for a customer.
            await edit.AddEditMessageTemplate();
            Assert.Equal("please select customer from the list", edit.AlertContent);
            Assert.EndsWith("/message-template", navigation.Uri);
            (edit.MessageTemplate.MessageType, edit.MessageTemplate.Body) = (MessageTemplateType.VoucherEmail, "Use {Code} within a month.");
            await edit.AddEditMessageTemplate();
            Assert.EndsWith("/MessageTemplates", navigation.Uri);
            // The seeded password reset template plus the edited voucher, so the edit replaced the
            // voucher rather than adding one.
            Assert.Equal(new[] { "Your password reset code is {Code}. It expires in one hour.", "Use {Code} within a month." }, (await backOffice.Open<MessageTemplateViewModel>()).MessageTemplates.Select(t => t.Body));

            // Deletes the template this editor loaded, leaving only the seeded one.
            await edit.DeleteMessageTemplate();
            Assert.Equal(new[] { MessageTemplateType.PasswordResetEamil }, (await backOffice.Open<MessageTemplateViewModel>()).MessageTemplates.Select(t => t.MessageType));
        }
    }
}
