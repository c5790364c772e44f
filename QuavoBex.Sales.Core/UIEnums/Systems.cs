namespace QuavoBex.Sales.Core.UIEnums
{
    /// <summary>
    /// The product's client systems; the value is the system id.
    /// </summary>
    public enum Systems
    {
        POS = 1,
        SSK = 2,
        Catering = 3,
        InventoryPOS = 4,
        QueuePrinting = 5,
        QueueListnerTV = 6,
        QueueListnerCaller = 7,
        SelfCollection = 8,
        KitchenDisplay = 9,
    }
}
