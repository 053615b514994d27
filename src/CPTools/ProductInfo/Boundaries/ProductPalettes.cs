/*
 * Lists the selectable product color palettes, each tagged with a display label attribute.
 */
using QUARORIO.Tools.Attributes;

namespace CPTools.ProductInfo.Boundaries
{
    public enum ProductPalettes
    {
        [QUARORIOLabel("Default")]
        Default,
        [QUARORIOLabel("Blue")]
        BlueProductPalette,
        [QUARORIOLabel("Grey")]
        GreyProductPalette
    }
}
