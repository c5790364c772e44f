namespace QuavoBex.Sales.Core.Classes
{
    /// <summary>
    /// Paging parameters as they are, for lists that take no other query values.
    /// </summary>
    public class BaseQueryStringParameters : QueryStringParameters
    {
    }
}
