namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Enums

{

    /// <summary>
    /// How the customer receives the order: collected or delivered.
    /// </summary>
    public enum OrderTypes

    {

        Collection,

        Delivery

    }

}
