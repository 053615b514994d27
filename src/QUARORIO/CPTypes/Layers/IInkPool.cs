/*
 * Supplies ink lists split into color-managed and unmanaged, for all inks or for one printer's ink
 * color domain. Lists come back through ref parameters.
 */
using System.Collections.Generic;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.Layers
{
    public interface IInkPool
    {
        IQuarorioResult Init();
        IQuarorioResult GetColorManagedInks(ref IList<string> devmInks);
        IQuarorioResult GetColorUnManagedInks(ref IList<string> devuInks);
        IQuarorioResult GetCapabilitiesForPrinter(IInkColorDomain printerInkColourDomain, ref IList<string> devmInks,ref IList<string> devuInks);
    }
}
