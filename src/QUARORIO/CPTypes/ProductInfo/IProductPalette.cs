/*
 * Supplies product colors by integer id or ProductColors value, plus a palette index and a flat
 * button flag.
 */
using System.Drawing;

namespace QUARORIO.CPTypes.ProductInfo
{
    public interface IProductPalette
    {
        int ColorPaletteIndex { get; }

        bool UseFlatButtons { get; }

        Color GetColor(int colorId);

        Color GetColor(ProductColors colorId);

    }
}
