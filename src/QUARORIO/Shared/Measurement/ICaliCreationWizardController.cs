/*
 * Extends the base calibration-wizard controller with what creating a calibration set needs: a
 * paper type, creation settings, allowed devices, a visual validation step and a finalization
 * step. Printing, measuring and the events come from ICaliWizardBaseController. ValidateSettings
 * reports through an IQuarorioResult, and finalization is exposed as an
 * ICaliCreationWizardFinalize with its own status, progress and cancel.
 */
using System;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Shared.Measurement;
using QUARORIO.Tools.Attributes;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Shared.Measurement
{
    public interface ICaliCreationWizardController : ICaliWizardBaseController
    {
        #region Properties

        Guid PaperTypeId { get; set; }

        QUARORIO.Dialogs.CaliWizard.CaliCreationWizard.CalisetCreationSettings CalisetCreationSettings { get; }

        QUARORIOPropertyItemCollection AllowedDevices { get; set; }

        /// <summary>
        /// Same flag type as the ignoreOpenColor parameter of
        /// ICaliCreationWizardSettingsValidator.Validate.
        /// </summary>
        bool IgnoreOpenColor { get; set; }

        IVisualValidationStep VisualValidation { get; }

        ICaliCreationWizardFinalize Finalization { get; }

        #endregion
        #region Methods

        void StartFinalization();
        
        bool InitVisualValidation();

        #endregion

        CaliContainer PendingCaliContainer { get; }

        IQuarorioResult ValidateSettings();
    }
}
