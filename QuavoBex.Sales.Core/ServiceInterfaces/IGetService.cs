namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// Read side of a service of one DTO type.
    /// </summary>
    public interface IGetService<TReturnDto> where TReturnDto : class
    {
    }
}
