/*
 * Mail sending choice, numbered from 1, so zero matches no member.
 */
namespace QuavoBex.Sales.Core.Enums
{
	public enum SendingMethod
	{
		LimilabsMail = 1,
		SystemDotNetMail = 2
	}
}
