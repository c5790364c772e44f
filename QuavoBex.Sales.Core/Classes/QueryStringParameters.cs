/*
 * Abstract paging base; derived classes start at page 1 with 10 items per page.
 */
namespace QuavoBex.Sales.Core.Classes
{
	public abstract class QueryStringParameters
	{
		public int PageNumber { get; set; } = 1;
		public int PageSize { get; set; } = 10;


		#region [ Methods ] 

		protected QueryStringParameters()
		{ }

		#endregion [ Methods ] 

	}

}
