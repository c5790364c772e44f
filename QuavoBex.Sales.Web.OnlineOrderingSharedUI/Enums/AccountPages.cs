namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Enums

{
    /// <summary>
    /// Identifies the active account section for the shared layout.
    /// </summary>
    public enum AccountPages

    {

        MyOrders,

        MyAddressBook,

        MyDetails,

        MyPromotions,

    }

}
