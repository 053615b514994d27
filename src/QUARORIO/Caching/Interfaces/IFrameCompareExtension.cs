/*
 * Write-only settings for a frame comparison: maximum width and rotation.
 */
using System.Runtime.InteropServices;

namespace QUARORIO.Caching.Interfaces
{
    [ComVisible(false)]
    public interface IFrameCompareExtension
    {
        double MaxWidth { set; }

        bool WithRotation { set; }
    }
}
