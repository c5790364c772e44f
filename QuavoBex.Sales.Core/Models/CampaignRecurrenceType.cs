/*
 * Campaign repeat intervals valued 0 to 6, each member marked EnumMember for serialisation.
 */
using System.Runtime.Serialization;

namespace QuavoBex.Sales.Core.Models
{
	public enum CampaignRecurrenceType
	{
		[EnumMember]
		None,
		[EnumMember]
		Daily,
		[EnumMember]
		Weekly,
		[EnumMember]
		Monthly,
		[EnumMember]
		Quarterly,
		[EnumMember]
		Annually,
		[EnumMember]
		Manual
	}
}
