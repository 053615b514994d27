using System.Windows.Forms;
using QUARORIO.CP.Wizard;
using QUARORIO.CP.Wizard.PatternRecognition;
using QUARORIO.CP.Wizard.SpotColorIteration;
using QUARORIO.CP.Wizard.UpdateCenter;
using QuarorioResult = QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Interfaces.Controller;
using QUARORIO.CPTypes.Interfaces.Controller.Patterns;


namespace QUARORIO.CP
{
    /// <summary>
    /// Entry points that open the wizard windows; some are modal and return a DialogResult, others
    /// open modeless and return at once.
    /// </summary>
    public static class ControlFactory
    {
        /// <summary>
	    /// Shows a dialog to allow the user to start the spot color iteration process.
	    /// </summary>
	    /// <param name="controller">
        /// Controller which is used to start the validation and create the spot color sets.
        /// </param>
	    /// <param name="parent">The parent window.</param>
        public static DialogResult ShowSpotColorIterationWizardDialog(ISpotColorIterationController controller,
                                                        IWin32Window parent)
	    {
		    var wizard = new SpotColorSetIterationWizard();
            wizard.Initialise(controller);

            // Without a parent the dialog uses the default owner.
            return parent == null ? wizard.ShowDialog() : wizard.ShowDialog(parent);
        }

        /// <summary>
        /// Launches the proper pop up according to the result
        /// of the call of Validate from ispotcolor interface validation
	    /// </summary>
	    /// <param name="controller">
        /// Controller which is used to start the validation and create the spot color sets.
        /// </param>
	    /// <param name="parent">The parent window.</param>
	    public static void ShowSpotColorIterationWizard(ISpotColorIterationController controller, IWin32Window parent)
	    {
            var result = controller.Validate();
            string messageText = string.Empty, messageTitle = string.Empty;

            // The validation outcome is matched by its text; an unrecognised text is itself shown
            // as the message under a generic error title.
            switch (result.UserMessage)
		    {
                case "SpotColorIterationValidationResultType.WrongSpotColorType":
                    messageText = QUARORIO.Localized.Resources.Properties.Resources.SciwWrongSptoColorErrorMessageMB;
                    messageTitle = QUARORIO.Localized.Resources.Properties.Resources.SciwWrongSpotcolorErrorTitleMB;
                    break;

                case "SpotColorIterationValidationResultType.PrinterNotCalibrated":
                    messageText = QUARORIO.Localized.Resources.Properties.Resources.SciwNoCalibratedPrinterErrorMessageMB;
                    messageTitle = QUARORIO.Localized.Resources.Properties.Resources.SciwNoCalibratedPrinterErrorTitleMB;
                    break;

                case "SpotColorIterationValidationResultType.PrinterNotAvailable":
                    messageText = QUARORIO.Localized.Resources.Properties.Resources.SciwUncalibratedPrinterErrorMessageMB;
                    messageTitle = QUARORIO.Localized.Resources.Properties.Resources.SciwUncalibratedPrinterErrorTitleMB;
                    break;

                case "SpotColorIterationValidationResultType.MediaNotSupported":
                    messageText = QUARORIO.Localized.Resources.Properties.Resources.SciwUnsupportedMediaErrorMessageMB;
                    messageTitle = QUARORIO.Localized.Resources.Properties.Resources.SciwUnsupportedMediaErrorTitleMB;
                    break;

                case "SpotColorIterationValidationResultType.Success":
                    break;

                default:
                    messageTitle = QUARORIO.Localized.Resources.Properties.Resources.Error;
                    messageText = result.UserMessage;
                    break;
            }

            // A message box appears for any failed validation, yet only a result flagged as an
            // error prevents the wizard from opening, so a non-error failure shows the message and
            // then the wizard.
            if (!result.Succeeded)
            {
                MessageBox.Show(parent, messageText, messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (result.IsError)
            {
                return;
            }

            var wizard = new SpotColorSetIterationWizard();
            wizard.Initialise(controller);

            // The wizard opens modeless, so this method returns while it remains open.
            if (parent == null){wizard.Show();} else {wizard.Show(parent);}
        }

        /// <summary>
        /// Launches a popup to run the pattern recognition
        /// </summary>
        /// <param name="controller"></param>
        public static void ShowPatternRecognitionWizard(IPatternController controller)
        {
            var wizard = new PatternRecognitionWizard(controller);
            wizard.ShowDialog();
        }

        public static DialogResult ShowUpdateCenterWizardDialog(IUpdateCenterWizardController controller)
        {
            var wizard = new UpdateCenterWizard();
            // The controller is initialised with the wizard before the wizard is shown modally.
            controller.Init(wizard);
            return wizard.ShowDialog();
        }

        public static void ShowPaperFeedAdjustmentWizard(IPaperFeedAdjustmentController c, IWin32Window parent)
        {
            var wizard = new PaperFeedAdjustmentWizard(c);
            // The wizard opens modeless and without an owner.
            wizard.Show();
        }
    }
}
