namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// How an order is taken and handed over. An order collected from the counter is also
    /// called a kiosk order.
    /// </summary>
    public enum SalesChannelType : byte
    {
        ClickAndCollect = 1,
        HOME_DELIVERY = 2,
        TableOrdering = 3,
        ShopOnline = 4,
        Kiosk = ClickAndCollect,
        KioskDelivery = HOME_DELIVERY,
    }
}
