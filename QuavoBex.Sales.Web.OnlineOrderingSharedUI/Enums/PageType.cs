namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Enums

{
    /// <summary>
    /// Separates the landing page from all other pages.
    /// </summary>
    public enum PageType

    {

        LandingPage,

        InnerPage

    }

}
