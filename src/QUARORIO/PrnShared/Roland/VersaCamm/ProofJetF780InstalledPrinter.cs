/*
 * Binds this installed printer type to the RlModelProofJetF780 model through the Initialization
 * attribute, and returns that model from CreatePrinterModel.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    ///<summary>
    /// Specialization of Installed Printer for Proof-Jet F780
    ///</summary>
    [Serializable]
    [Initialization("6E0FD79F-2E4E-4725-B2EB-0CB07390A509", typeof(RlModelProofJetF780), "QUARORIO.PrnService.Driver.Roland.VersaCamm.RlInstalledPrinterExtender+Extender")]
    public class ProofJetF780InstalledPrinter : RlInstalledPrinter
    {
        protected override IPrinterModel CreatePrinterModel()
        {
            // The as cast yields null when the factory returns a different model type, and
            // PrinterType then calls this again on its next read.
            return (DriverFactory.ModelByInstalledPrinter(typeof(ProofJetF780InstalledPrinter)) as RlModelProofJetF780);
        }
    }
}
