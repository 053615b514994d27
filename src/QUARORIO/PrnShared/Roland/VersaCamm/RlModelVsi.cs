using System.Collections.Generic;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    /// <summary>
    /// Model of the VersaCamm i-series (Xi, ProofJet F780): like the VS model, but the printing
    /// capabilities depend on the installed ink set, so each model supplies its own.
    /// </summary>
    internal abstract class RlModelVsi : RlModelVs
    {
        public abstract override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed);
    }
}
