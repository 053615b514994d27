using System.Collections.Generic;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Roland.VersaCamm.CapabilitiesXi;
using QUARORIO.PrnShared.Roland.Api.VersaCamm;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    internal class RlModelVersaCammXi : RlModelVsi
    {
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            var cap = new RlPrintingVersaCammXi("VS-300i");
            // Installed options are written into a separate object on each call, so callers
            // do not see each other's options.
            cap.SetOption(installed);
            return cap;
        }
    }
}
