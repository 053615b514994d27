/*
 * Wizard step page that shows upload progress: Initialise fills its localized texts and, given a
 * controller, starts the upload, and SetProgress moves the bar.
 */
using System.Windows.Forms;

using QUARORIO.CPTypes.Enums;
using QUARORIO.SDK.Controls;
using QUARORIO.CPTypes.Interfaces.Controller.Upload;


namespace QUARORIO.CP.Wizard.UploadWizard.Pages
{
    public partial class UploadProgressPage : StepPage
    {
        #region Fields
        private IUploadControllerUI _controller = null;
        #endregion

        #region Constructors
        public UploadProgressPage()
        {
            InitializeComponent();
            // _controller is still null here, so this call only sets the texts and starts no
            // upload.
            Initialise(_controller);
        }

        #endregion

        #region Pubic Methods
        public void Initialise(IUploadControllerUI controller)
        {
            _controller = controller;
            _titleLabel.Text = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadProgress_Title;
            _descriptionLabel.Text = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadProgress_Description;
            _lblInfo.Text = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadProgress_InfoLabel;
            _lblMessage.Text = string.Empty;
            // Each call with a non-null controller starts an upload.
            if (_controller != null)
                _controller.StartUpload();
        }

        public void SetProgress(int progress)
        {
            // The bar keeps the default 0–100 range, so values outside it make ProgressBar throw
            // ArgumentOutOfRangeException.
            _pbChecking.Value = progress;
        }
        #endregion
    }
}
