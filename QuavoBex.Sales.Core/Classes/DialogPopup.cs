/*
 * Plain data holder for a dialog's texts, icon, confirm and cancel commands each with its own
 * parameter, and an int-keyed parameter map; it has no logic, and its string and dictionary
 * properties stay null until set.
 */
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.Classes
{
	/// <summary>
	/// Represent DOM dialog
	/// </summary>
	public class DialogPopup
	{
		public string Title
		{
			get; set;
		}

		public string Message
		{
			get; set;
		}

		public string SpecialFormatTextAtMessageEnd
		{
			get; set;
		}

		public string Note
		{
			get; set;
		}

		public string ConfirmButtonText
		{
			get; set;
		}

		public string CancelButtonText
		{
			get; set;
		}

		public Command ConfirmCommand
		{
			get; set;
		}

		public object ConfirmCommanParameter
		{
			get; set;
		}

		public Command CancelCommand
		{
			get; set;
		}

		public object CancelCommanParameter
		{
			get; set;
		}

		public string Icon
		{
			get; set;
		}

		public Dictionary<int, object> ViewModelParams
		{
			get; set;
		}
	}
}
