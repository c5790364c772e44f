/*
 * Three plain classes: snake_case sync status and prep stage records, and a PascalCase prep stage
 * model that adds an order ID.
 */
using System;

namespace QuavoBex.Sales.Core.Classes
{
	public class SyncStatus
	{
		public DateTime occurred_at { get; set; }
		public string status { get; set; }
		public string reason { get; set; }

		public string notes { get; set; }
	}

	public class PrepStage
	{
		public DateTime occurred_at { get; set; }
		public string stage { get; set; }
	}

	public class PrepStageModel
	{
		public DateTime OccurredAt { get; set; }
		public string Stage { get; set; }
		public int OrderId { get; set; }
	}
}
