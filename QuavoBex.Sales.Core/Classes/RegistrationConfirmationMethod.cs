/*
 * How a registration is confirmed: not at all, by email, or by SMS.
 */
namespace QuavoBex.Sales.Core.Classes
{
	public enum RegistrationConfirmationMethod
	{
		None,
		Email,
		Sms
	}
}
