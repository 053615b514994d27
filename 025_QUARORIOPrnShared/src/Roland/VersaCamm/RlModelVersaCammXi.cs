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
        /// <summary>
        /// One capability object is shared by every Xi model and every printer that uses it. It is
        /// built with the "VS-300i" name whatever the size.
        /// </summary>
        static readonly ICapPrinting s_printingCapabilities = new RlPrintingVersaCammXi("VS-300i");
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            var cap = s_printingCapabilities as RlPrintingVersaCammXi;
            // Installed options are written into that shared object on each call, so the latest
            // caller's options replace earlier ones.
            cap.SetOption(installed);
            return cap;
        }
    }
}
