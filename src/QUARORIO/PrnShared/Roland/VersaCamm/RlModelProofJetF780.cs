using System.Collections.Generic;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Roland.VersaCamm.CapabilitiesProofJetF780;
using QUARORIO.PrnShared.Roland.Api.VersaCamm;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    internal class RlModelProofJetF780 : RlModelVsi
    {
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            var cap = new RlPrintingProofJetF780("Proof-Jet-F780");
            // A separate instance is set up with this caller's installed options before being
            // returned.
            cap.SetOption(installed);
            return cap;
        }
    }
}
