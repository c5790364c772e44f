/*
 * Payment method kinds, with Card as 0 and Paypal as 1.
 */
namespace QuavoBex.Sales.Core.UIModels
{
    public enum PaymentMethodType
    {
        Card = 0,
        Paypal = 1
    }
}
