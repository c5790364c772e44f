namespace QuavoBex.Sales.Core.UIEnums
{
    /// <summary>
    /// Keys of the text resources the screens show.
    /// </summary>
    public enum TextResourceKeys
    {
        SSKWelMsg,
        SSKResturantName,
        SSKHomePageBtnText,
        BestSeller,
        AddToBag,
        WouldLikeTo,
        CollectionTimeText,
        DeliveryTimeText,
    }
}
