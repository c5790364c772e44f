/*
 * Campaign message type, with one member, and filter comparison operators.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
	public enum CampaignMessageType
	{
		Notification
	}

	public enum CampaignFilterComparitor
	{
		Equals,
		LessThan,
		GreaterThan
	}

}
