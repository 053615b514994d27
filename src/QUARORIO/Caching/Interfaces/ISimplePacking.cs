/*
 * Packing that can also place one frame at a time, updating the union rectangle by reference.
 */
using System.Drawing;
using System.Runtime.InteropServices;

using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Caching.Interfaces
{
    [ComVisible(false)]
    public interface ISimplePacking : IPacking
    {
        IQuarorioResult PackFrame(IFrame frame, ref Rectangle currentUnionRect);
    }
}
