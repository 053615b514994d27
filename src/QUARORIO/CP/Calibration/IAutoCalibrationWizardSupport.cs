/*
 * Declares starting, cancelling and closing of auto-calibration wizards for a printer. CallSource
 * records which part of the product made each request.
 */
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using System;
using QUARORIO.CP.CaliContainers;

namespace QUARORIO.CP.Calibration
{
    public enum CallSource
    {
        Scheduler,
        ProofControlObserver,
        Manual,
        ColorProofGo,
        CI,
        CloudManager,
        CaliPage,
        ColorProofUI,
        OutputPage,
    };

    public interface IAutoCalibrationWizardSupport
    {
        IQuarorioResult AutoCalibratePrinter(PrinterBase printer, Guid caliSetID, Guid caliID, CallSource callSource);
        /// <summary>
        /// This overload takes a CaliContainer object in place of the cali set Guid taken by the
        /// other overload.
        /// </summary>
        IQuarorioResult AutoCalibratePrinter(PrinterBase printer, CaliContainer caliContainer, Guid caliID, CallSource callSource);
        void CloseWizards();
        void CancelWizard(Guid printerId, Guid caliSetId, CallSource callSource);
    }
}
