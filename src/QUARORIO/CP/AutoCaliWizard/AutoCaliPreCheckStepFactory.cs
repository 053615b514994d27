using System;
using QUARORIO.CP.AutoCaliWizard;
using QUARORIO.Printers;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Printer;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Static factory used to return precheck step for a given printer.
    /// </summary>
    internal class AutoCaliPreCheckStepFactory
    {

        #region CONST Declarations
        internal const string INVALIDCAST_STR  = "Invalid cast for AutoCali Pre-check step (ACW)";
        #endregion

        /// <summary>
        /// Factory method responsible for instantiating the correct pre-check step given a printer.
        /// </summary>
        /// <param name="printer">The printer for with we require the pre-check step.</param>
        /// <param name="precheckStep">The IAutoCaliPreCheckStep precheck step for this printer.</param>
        /// <param name="system">Reference to the ICPSystem instance.</param>
        /// <returns>IQuarorioResult result of the check existence and  creation.</returns>
        public static IQuarorioResult CreatePreCheckStepForPrinter(PrinterBase printer, out IAutoCaliPreCheckStep precheckStep, Guid PrinterCaliID, ICPSystem system)
        {
            // The out parameter is cleared first so every early return leaves the caller with null
            // instead of a stale step.
            precheckStep = null;
            IQuarorioResult r= QuarorioResultFactory.GetSuccess();
            // A missing printer is reported with the invalid-cast message; this factory defines no
            // separate no-printer text.
            if (null == printer) return QuarorioResultFactory.GetErrorFromException(new InvalidCastException(INVALIDCAST_STR));
 
            // The result from AutoCaliPreCheckStep.Create replaces the default success, so its
            // outcome is what the caller sees.
            r = AutoCaliPreCheckStep.Create(printer, out precheckStep, PrinterCaliID, system);
            return r;

        }
        
    }
}
