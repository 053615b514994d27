/*
 * Last page of creation: on entry it attaches to the controller's finalization object and starts
 * it. It then mirrors the finalization's status text, progress, cancel availability and Back and
 * close permission into the page. Updates raised by the finalization are marshalled to the UI
 * thread with BeginInvoke. The handler is detached on re-entry and on dispose.
 */
using System;
using System.Windows.Forms;

using QUARORIO.Shared.Measurement;

namespace QUARORIO.Dialogs.CaliWizard.CaliCreationWizard
{
    /// <summary>
    /// The last page of the calibration set creation wizard: starts the finalization and shows its
    /// state and progress. Back, close and cancel follow what the finalization allows.
    /// </summary>
    public class CaliCreationWizardFinalizeStep : CaliCreationWizardPageBase
    {
        private readonly Label _lblStatus = new Label();
        private readonly ProgressBar _progressBar = new ProgressBar();
        private readonly Button _btnCancel = new Button();
        private ICaliCreationWizardFinalize _finalization;

        public CaliCreationWizardFinalizeStep()
        {
            // The cancel button reuses the cancel text from the printing step's resources.
            _btnCancel.Text = QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnStartPrinting_Cancel_Text;
            _btnCancel.AutoSize = true;
            _btnCancel.Dock = DockStyle.Top;
            _btnCancel.Click += BtnCancel_Click;

            _progressBar.Minimum = 0;
            _progressBar.Maximum = 100;
            _progressBar.Dock = DockStyle.Top;

            _lblStatus.AutoSize = false;
            _lblStatus.Height = 60;
            _lblStatus.Dock = DockStyle.Top;

            // Docked controls stack from the last added, so the status comes first.
            Controls.Add(_btnCancel);
            Controls.Add(_progressBar);
            Controls.Add(_lblStatus);
        }

        /// <summary>
        /// Entering the page starts the finalization.
        /// </summary>
        public override void InitStep()
        {
            base.InitStep();
            if (_finalization != null)
            {
                // Detaching first keeps a repeated InitStep from leaving the handler on an earlier
                // finalization object or attaching it twice.
                _finalization.UpdateControl -= Finalization_UpdateControl;
            }
            _finalization = CaliWizard.Finalization;
            // The handler is attached before StartFinalization, so no update raised during the
            // start is missed.
            _finalization.UpdateControl += Finalization_UpdateControl;
            CaliWizard.StartFinalization();
            // The immediate update shows the state after starting, even if no UpdateControl event
            // arrives.
            UpdateStatus();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            if (_finalization != null)
            {
                _finalization.Cancel();
            }
        }

        private void Finalization_UpdateControl(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // BeginInvoke does not wait, so the finalization keeps running. UpdateStatus reads
                // the values that are current when it runs.
                BeginInvoke(new MethodInvoker(UpdateStatus));
                return;
            }
            UpdateStatus();
        }

        private void UpdateStatus()
        {
            SetMessage(_lblStatus, _finalization.StatusMessage);
            // Clamped into 0 to 100 because setting an out-of-range Value throws. For example, 130
            // shows as 100 and -5 as 0.
            _progressBar.Value = Math.Max(_progressBar.Minimum, Math.Min(_progressBar.Maximum, _finalization.ProgressBarValue));
            SetEnabled(_btnCancel, _finalization.IsCancelEnabled);
            BackEnabled(_finalization.IsBackButtonEnabled);
            // On this last page, Next carries the close permission.
            NextEnabled(_finalization.IsCloseButtonEnabled);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _finalization != null)
            {
                _finalization.UpdateControl -= Finalization_UpdateControl;
            }
            base.Dispose(disposing);
        }
    }
}
