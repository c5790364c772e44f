/*
 * Info kinds; Faqs is an alias with FAQ's value 1.
 */
namespace QuavoBex.Sales.Core.Models
{
	public enum CustomerInfoType
	{
		Text,
		FAQ,
		Rate,
		Contact,
		Link,
		TermsAndConditions,
		PrivacyPolicy,
		Faqs = FAQ
	}
}
