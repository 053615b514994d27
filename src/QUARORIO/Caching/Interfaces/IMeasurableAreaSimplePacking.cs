/*
 * Packing step that shifts a single frame and reports the outcome as a result.
 */
using System.Runtime.InteropServices;

using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Caching.Interfaces
{
    [ComVisible(false)]
    public interface IMeasurableAreaSimplePacking
    {
        IQuarorioResult ShiftFrame(IFrame frame);
    }
}
