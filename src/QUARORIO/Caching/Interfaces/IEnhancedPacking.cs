/*
 * Packing settings beyond IPacking: image orientation, rotation of large images, whether vertical
 * moves are allowed and the usable percentage of width.
 */
using System.Runtime.InteropServices;

using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Caching.Interfaces
{
    [ComVisible(false)]
    public interface IEnhancedPacking : IPacking
    {
        ImageOrientation ImageOrientation { get; set; }

        bool RotateLargeImages { get; set; }

        bool NoVerticalTranslationAllowed { get; set; }

        int PercentageOfWidthFreeForUse { get; set; }
    }
}
