/*
 * Payment methods with fixed, non-consecutive numbers 5, 7, 8 and 9; zero matches none.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models.OrderModels
{
	public enum PaymentType
	{
		Stripe = 5,
		LoyaltyPoints = 7,
		Paypal = 8,
		Checkout = 9
	}
}
