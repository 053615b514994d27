namespace CPTools.ProductInfo.Enums
{
    /// <summary>
    /// Images that differ between the product's OEM partners; IProductInfo.GetProductSpecificIcon
    /// returns the partner's image for one of them.
    /// </summary>
    public enum ProductSpecificIcons
    {
        PROOF_STANDARD_BLUE_RIBBON,
        PROOF_STANDARD_BLUE_RIBBON_PROPERTIES,
        ConfigurationTabPage,
        SmallQUARORIO
    }
}
