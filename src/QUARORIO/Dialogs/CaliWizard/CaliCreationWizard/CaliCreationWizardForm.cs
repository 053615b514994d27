/*
 * Builds the creation wizard by adding five visual step markers and five pages in the same order,
 * so a page and its marker share a position. It exposes the controller as
 * ICaliCreationWizardController and forwards measure devices to the settings page. SetCurrentStep
 * is overridden so controller work runs before the base class switches pages. If that work fails,
 * the wizard closes instead of advancing.
 */
using QUARORIO.Shared.Measurement;
using QUARORIO.Tools.Attributes;
using ControlConstants = QUARORIO.Controls.QuarorioControlConstants;

namespace QUARORIO.Dialogs.CaliWizard.CaliCreationWizard
{
    /// <summary>
    /// The calibration set creation wizard: settings of the new set, visual validation print,
    /// printing and measuring of the creation chart, and the finalization that makes the set.
    /// </summary>
    public class CaliCreationWizardForm : BaseCaliWizardForm
    {
        private CaliCreationWizardSettingStep ctrlSettingStep;
        private CaliCreationWizardVisualEvaluationStep ctrlVisualEvaluationStep;
        private QuarorioCaliWizardPrintingStep ctrlPrintingStep;
        private QuarorioCaliWizardMeasureStep ctrlMeasureStep;
        private CaliCreationWizardFinalizeStep ctrlFinalizeStep;

        public CaliCreationWizardForm()
        {
            WizardTitle = QuarorioCaliWizardResources.QuarorioCaliWizardForm_Title_Text;

            QUARORIO.Controls.VisualStep settingVisualStep = new QUARORIO.Controls.VisualStep(ControlConstants.VisualStepState.Waiting,
                QuarorioCaliWizardResources.settings_enabled, QuarorioCaliWizardResources.QuarorioVisualStepsControl_SettingsStep_Text);
            // Only the first marker starts selected. This matches the settings page, which the end
            // of the constructor makes current.
            settingVisualStep.Selected = true;
            AddVisualStep(settingVisualStep);
            AddVisualStep(new QUARORIO.Controls.VisualStep(ControlConstants.VisualStepState.Waiting,
                QuarorioCaliWizardResources.evaluate_enabled, QuarorioCaliWizardResources.QuarorioVisualStepsControl_EvaluateStep_Text));
            AddVisualStep(new QUARORIO.Controls.VisualStep(ControlConstants.VisualStepState.Waiting,
                QuarorioCaliWizardResources.print_enabled, QuarorioCaliWizardResources.QuarorioVisualStepsControl_PrintStep_Text));
            AddVisualStep(new QUARORIO.Controls.VisualStep(ControlConstants.VisualStepState.Waiting,
                QuarorioCaliWizardResources.measure_enabled, QuarorioCaliWizardResources.QuarorioVisualStepsControl_MeasureStep_Text));
            AddVisualStep(new QUARORIO.Controls.VisualStep(ControlConstants.VisualStepState.Waiting,
                QuarorioCaliWizardResources.finish_enabled, QuarorioCaliWizardResources.QuarorioVisualStepsControl_SaveStep_Text));

            ctrlSettingStep = new CaliCreationWizardSettingStep();
            AddWizardStep(ctrlSettingStep);
            ctrlVisualEvaluationStep = new CaliCreationWizardVisualEvaluationStep();
            AddWizardStep(ctrlVisualEvaluationStep);
            // The form itself is passed to the printing step, and false keeps the step out of
            // white linearisation mode.
            ctrlPrintingStep = new QuarorioCaliWizardPrintingStep(this, false);
            AddWizardStep(ctrlPrintingStep);
            ctrlMeasureStep = new QuarorioCaliWizardMeasureStep(false);
            AddWizardStep(ctrlMeasureStep);
            ctrlFinalizeStep = new CaliCreationWizardFinalizeStep();
            AddWizardStep(ctrlFinalizeStep);

            // Must point at the first page added, so the starting page and the selected marker
            // agree.
            _currentStepControl = ctrlSettingStep;
        }

        public ICaliCreationWizardController CaliCreationWizard
        {
            // This is a direct cast, so a controller that does not implement
            // ICaliCreationWizardController makes it throw InvalidCastException.
            get { return (ICaliCreationWizardController)_caliWizard; }
        }

        public override void SetMeasureDevices(QUARORIOPropertyItemCollection value)
        {
            // The settings page gets the devices before the base form handles them.
            ctrlSettingStep.SetMeasureDevices(value);
            base.SetMeasureDevices(value);
        }

        protected override QuarorioCaliWizardMeasureStep CaliWizardMeasureStep
        {
            get { return ctrlMeasureStep; }
        }

        /// <summary>
        /// Leaving the settings makes the pending calibration set and its visual validation;
        /// leaving the visual validation creates the measure step of the creation chart (once).
        /// A failure closes the wizard.
        /// </summary>
        protected override bool SetCurrentStep()
        {
            // Steps other than 1 and 2 need no preparation, so ready stays true and only the base
            // decides.
            bool ready = true;
            switch (_currentStep)
            {
                case 1:
                    ready = CaliCreationWizard.InitVisualValidation();
                    break;
                case 2:
                    // The || short-circuits: Init runs only while no measure step exists, so going
                    // back and forward again reuses the first one.
                    ready = CaliCreationWizard.MeasureStep != null || CaliCreationWizard.Init();
                    break;
            }
            if (!ready)
            {
                // On failure, SupppressClosingWarning is called before Close, and false is
                // returned without calling the base, so the page change does not happen.
                SupppressClosingWarning();
                Close();
                return false;
            }
            return base.SetCurrentStep();
        }
    }
}
