namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// Read side of a repository of one entity type.
    /// </summary>
    public interface IGetRepository<T> where T : class
    {
    }
}
