/*
 * Message template kinds, numbered implicitly from 0 in declared order, so inserting or reordering
 * members shifts every later value and changes what any stored number means.
 */
namespace QuavoBex.Sales.Core.Models
{
	public enum MessageTemplateType
	{
		/// <summary>
		/// RegistrationEmail is 0, so an unset value reads as this template.
		/// </summary>
		RegistrationEmail,
		RegistrationSms,
		PasswordResetEamil,
		PasswordRestetSms,
		OrderConfirmationEmailClickAndCollect,
		OrderConfirmationSmsClickAndCollect,
		OrderConfirmationEmailTableOrder,
		OrderConfirmationSmsTableOrder,
		OrderConfirmationEmailDelivery,
		OrderConfirmationSmsDelivery,
		OrderConfirmationNotificationClickAndCollect,
		OrderConfirmationNotificationDelivery,
		OrderRejectionNotificationClickAndCollect,
		OrderRejectionNotificationDelivery,
		PlayGameEmail,
		RetentionMail,
		RetentionNotification,
		AutoStampRedeemEmail,
		AutoStampRedeemNotaification,
		VoucherEmail,
		VoucherNotification,
		FeedbackMail,
        RecipientGiftCardEmail,
        GiftCardSms,
        SenderGiftCardEmail,
        GiftCardRedeemEmail,
		OrderPlacedNotification,
		OrderFailedNotification,
		ProductSpinToWinEmail
	}
}
