namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// The platform the client runs on.
    /// </summary>
    public enum PlatformType
    {
        Unknown = 0,
        Android = 1,
        iOS = 2,
        Web = 3,
    }
}
