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
        /// <summary>
        /// A single static capability instance serves all F780 printers. Its name is fixed at
        /// construction.
        /// </summary>
        static readonly ICapPrinting s_printingCapabilities = new RlPrintingProofJetF780("Proof-Jet-F780");
        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            var cap = s_printingCapabilities as RlPrintingProofJetF780;
            // The shared instance is mutated with this caller's installed options before being
            // returned.
            cap.SetOption(installed);
            return cap;
        }
    }
}
