/*
 * Validate takes a CP system, the same settings type ICaliCreationWizardController exposes and an
 * ignoreOpenColor flag, and reports through an IQuarorioResult rather than a Boolean.
 */
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Shared.Measurement
{
    public interface ICaliCreationWizardSettingsValidator
    {
        PrinterBase Printer { get; set; }

        /// <summary>
        /// Validates the user settings.
        /// </summary>
        IQuarorioResult Validate(ICPSystem cpSystem, QUARORIO.Dialogs.CaliWizard.CaliCreationWizard.CalisetCreationSettings settings, bool ignoreOpenColor);
    }
}
