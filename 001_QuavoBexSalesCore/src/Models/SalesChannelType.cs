namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// How an order is taken and handed over.
    /// </summary>
    public enum SalesChannelType : byte
    {
        ClickAndCollect = 1,
        HOME_DELIVERY = 2,
        TableOrdering = 3,
        ShopOnline = 4,
        Kiosk = 5,
        KioskDelivery = 6,
    }
}
