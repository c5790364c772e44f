/*
 * Ways an error dialog can be presented, from full to toast.
 */
namespace QuavoBex.Sales.Core.Classes
{
	public enum ErrorDialogStyle
	{
		Full,
		Friendly,
		ContinueCancel,
		Toast
	}
}
