/*
 * Shows a wizard end page for cancelling: the constructor builds the designer controls and colours
 * the left panel from the current product palette, and Initialise later fills the warning text,
 * image, hint labels and icon from shared resources.
 */
using System.Windows.Forms;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    public partial class CancelPage : SDK.Controls.WizardEndPage
    {
        public CancelPage()
        {
            InitializeComponent();
            _leftSidePanel.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.ControlBackground);
            if (global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.UseFlatButtons)
            {
                // With flat buttons the gradient end gets the same colour as the background, so
                // the panel shows one solid colour.
                _leftSidePanel.GradientColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.ControlBackground);
            }
        }

        public void Initialise()
        {
            _dataLostWizardText.Image = QUARORIO.CPTools.Controls.Properties.Resources.imgWarning;
            _dataLostWizardText.DisplayText = QUARORIO.CPTools.Controls.Properties.Resources.CancelPage_InfoText;

            _clickFinishLabel.Text = QUARORIO.CPTools.Controls.Properties.Resources.CancelPage_CloseWizardText;
            _clickBackLabel.Text = QUARORIO.CPTools.Controls.Properties.Resources.CancelPage_ResumeWizardText;

            _pictureLabel.Image = QUARORIO.CPTools.Controls.Properties.Resources.wizard_icon;
            // The description label stays hidden after Initialise.
            _descriptionLabel.Visible = false;
        }
    }
}
