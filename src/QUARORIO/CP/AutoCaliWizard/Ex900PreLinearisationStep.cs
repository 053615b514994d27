/*
 * Builds a pre-linearisation step through a factory that constructs it, runs its Init and hands it
 * out only when Init succeeds. The class declares no members beyond its constructor and Create, so
 * all step behaviour comes from PreLinearisationStep.
 */
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.MeasureStep;
using QUARORIO.Shared.Measurement;
using System;

namespace QUARORIO.CP.AutoCaliWizard
{
    internal class Ex900PreLinearisationStep : PreLinearisationStep
    {
        /// <summary>
        /// Private, so instances can only come from Create, which always runs Init before the step
        /// is handed out.
        /// </summary>
        private Ex900PreLinearisationStep(PrinterBase printer, PrinterCalisetBinding printerCS, Guid caliContID, IProfileAccess preLinProfile, IProfileAccess caliProfile, ICPSystem system) : base(printer, printerCS, caliContID, preLinProfile, caliProfile, system)
        { }

        /// <summary>
        /// Both profiles are cast to IProfileAccess, so a profile without it throws
        /// InvalidCastException. preLinStep stays null unless construction and Init succeed.
        /// </summary>
        public static IQuarorioResult Create(PrinterBase printer, PrinterCalisetBinding printerCS, Guid caliContID, IProfile preLinProfile, IProfile caliProfile, out IAutoCaliPreLinearizationStep preLinStep, ICPSystem system)
        {
            preLinStep = null;

            Ex900PreLinearisationStep step = null;
            step = new Ex900PreLinearisationStep(printer, printerCS, caliContID, (IProfileAccess)preLinProfile, (IProfileAccess)caliProfile, system);

            // The result is returned unchanged whether or not Init succeeds, so callers read any
            // failure details from it.
            IQuarorioResult result = step.Init();
            preLinStep = result.Succeeded ? step : null;

            return result;
        }
    }
}
