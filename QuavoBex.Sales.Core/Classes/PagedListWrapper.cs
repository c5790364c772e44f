using System.Collections.Generic;

namespace QuavoBex.Sales.Core.Classes
{
    /// <summary>
    /// One page of a list that the backend pages by QueryStringParameters.
    /// </summary>
    public class PagedListWrapper<T>
    {
        public List<T> Items { get; set; }
    }
}
