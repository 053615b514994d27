/*
 * Builds a pre-linearisation step that differs from PreLinearisationStep only in how it adjusts
 * printer settings per step: autocut is switched off for the first step and on for every later
 * one. Create constructs the step, runs Init, and returns Init's result either way, exposing the
 * step through the out parameter only on success.
 */
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.MeasureStep;
using QUARORIO.Shared.Measurement;
using System;

namespace QUARORIO.CP.AutoCaliWizard
{
    internal class HPZ3100PreLinearisationStep : PreLinearisationStep
    {
        private HPZ3100PreLinearisationStep(PrinterBase printer, PrinterCalisetBinding printerCS, Guid caliContID, IProfileAccess preLinProfile, IProfileAccess caliProfile, ICPSystem system) : base(printer, printerCS, caliContID, preLinProfile, caliProfile, system)
        { }
        /// <summary>
        /// A StepCount of 1 disables autocut, and any other value, including 0, enables it.
        /// Printers that do not implement IAutocutSetting, and a null printer, are left untouched.
        /// </summary>
        protected override void ModifyPrinterSettings(int StepCount, PrinterBase printer)
        {
            // 1st step - set autocut off
            // following steps set autocut on
            if (printer != null && printer is QUARORIO.CPTypes.Printer.IAutocutSetting)
            {
                if (StepCount == 1)
                    (printer.CurrentJobSettings as QUARORIO.CPTypes.Printer.IAutocutSetting).Autocut = false;
                else
                    (printer.CurrentJobSettings as QUARORIO.CPTypes.Printer.IAutocutSetting).Autocut = true;
            }

            return;
        }

        /// <summary>
        /// Casting either profile to IProfileAccess throws InvalidCastException if the profile does
        /// not implement it; preLinStep stays null unless Init succeeds.
        /// </summary>
        public static IQuarorioResult Create(PrinterBase printer, PrinterCalisetBinding printerCS, Guid caliContID, IProfile preLinProfile, IProfile caliProfile, out IAutoCaliPreLinearizationStep preLinStep, ICPSystem system)
        {
            preLinStep = null;

            HPZ3100PreLinearisationStep step = null;
            step = new HPZ3100PreLinearisationStep(printer, printerCS, caliContID, (IProfileAccess)preLinProfile, (IProfileAccess)caliProfile, system);

            IQuarorioResult result = step.Init();
            preLinStep = result.Succeeded ? step : null;

            return result;
        }
    }
}
