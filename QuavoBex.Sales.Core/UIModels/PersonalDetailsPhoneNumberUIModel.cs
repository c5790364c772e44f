/*
 * Pairs a phone number ID and a short type ID with a code string and a number string.
 */
namespace QuavoBex.Sales.Core.UIModels
{
    public class PersonalDetailsPhoneNumberUIModel
    {
        public int PhoneNumberID { get; set; }
        public short PhoneNumberTypeID { get; set; }
        public string Code { get; set; }
        public string Number { get; set; }
    }
}
