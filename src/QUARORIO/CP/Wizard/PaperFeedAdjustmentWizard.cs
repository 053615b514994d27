/*
 * Hosts the single paper feed adjustment page in a dialog and connects it to an
 * IPaperFeedAdjustmentController. The controller is started when the form is first shown and
 * reports through ProgressChanged, which may arrive on another thread and is marshalled to the UI
 * before it updates the page. When the run ends, the best feed value is marked and a one-second
 * timer counts down on the cancel button, then closes the form. Cancel, the wizard's finish event
 * and closing the form each call Stop on the controller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes;
using QUARORIO.SDK.WizardFramework;
using QUARORIO.SDK.Controls;
using BasicTools.Logging;
using QUARORIO.CP.Wizard.SpotColorIteration;

namespace QUARORIO.CP.Wizard
{
    public partial class PaperFeedAdjustmentWizard : WizardBase
    {
        #region Variables

        private CPTypes.Interfaces.Controller.IPaperFeedAdjustmentController _controller = null;
        private WizardController _wizardCtrl;
        /// <summary>
        /// Seconds left before the form closes on its own; set to 15 in the constructor and reset
        /// to 15 whenever the form closes.
        /// </summary>
        int _closingTime = 0;
        /// <summary>
        /// Text for the cancel button during the countdown; {0} is filled with _closingTime.
        /// </summary>
        private const string _closingText = "Close ({0})"; 
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controller"></param>
        public PaperFeedAdjustmentWizard(CPTypes.Interfaces.Controller.IPaperFeedAdjustmentController controller)
            : base()
        {
            _controller = controller;
            // Uses the controller before InitializeComponent, so the controller must not be null.
            this.Icon = _controller.ProductInfo.ProductIcon;
            InitializeComponent();
            _dividerPanel.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DialogPanel);
            if (global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.UseFlatButtons) //DividerPanel color
            {
                _dividerPanel.GradientColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DialogPanel);
            }
            // Only the cancel button is offered; the run cannot be stepped back or forward.
            _previousButton.Visible = false;
            _previousButton.Enabled = false;
            _nextButton.Visible = false;
            _nextButton.Enabled = false;
            _cancelButton.Visible = true;
            _cancelButton.Enabled = true;

            _wizardPage.PrinterName = _controller.PrinterName;
            _wizardPage.MediaName = _controller.MediaName;

            #region configure wizard control

            _wizardCtrl = new WizardController();
            _wizardCtrl.WizardItemChanged += new EventHandler<WizardItemEventArgs>(_wizardCtrl_WizardItemChanged);
            _wizardCtrl.WizardFinished += new EventHandler<EventArgs>(_wizardCtrl_WizardFinished);
            // Registers the one page as the wizard's only item; StartWizard must come after the
            // button contexts are set.
            IWizardItem editWizardItem = _wizardCtrl.CreateWizardItem(_wizardPage, true);
            editWizardItem.CancelButtonContext = WizardButtonContext.Cancel;
            editWizardItem.NextButtonContext = WizardButtonContext.CustomName;

            editWizardItem.BackButtonContext = WizardButtonContext.CustomName;
            _wizardCtrl.StartWizard();

            #endregion
            // Subscribes after the wizard is set up, but the controller does not start until the
            // Shown event.
            _controller.ProgressChanged += new EventHandler<IterationStatusArgs>(_controller_ProgressChanged);
            _closingTime = 15;
        }

        void _controller_ProgressChanged(object sender, IterationStatusArgs e)
        {
            if (this.InvokeRequired)
            {
                // Re-posts the same call to the UI thread without waiting and returns, so the page
                // is only ever updated on the UI thread.
                this.BeginInvoke(new EventHandler<IterationStatusArgs>(_controller_ProgressChanged), new object[] {sender, e });
                return;
            }            
            _wizardPage.SetProgress(e.Progress, e.Message, e.ProgressBarType);
            if (e.IterationFinished)
            {
                // If both flags are set in one event, the best bar is colored before the last
                // step's value is plotted.
                _wizardPage.SetPaperFeedSuccess(_controller.GetBestIteration());
                _closingTimer.Enabled = true;
            }
            if (e.StepFinished)
            {
                // The -1 values are only initial values; GetLastIteration overwrites both through
                // its out parameters.
                double pf = -1, calcValue = -1;
                _controller.GetLastIteration(out pf, out calcValue);
                _wizardPage.SetIteration(pf, calcValue);
            }
        }

        #endregion

        #region Events
        void _wizardCtrl_WizardFinished(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<EventArgs>(_wizardCtrl_WizardFinished), new object[] { sender, e });
                return;
            }
            _controller.Stop();
        }

        void _wizardCtrl_WizardItemChanged(object sender, WizardItemEventArgs e)
        {
            WizardBasePage wizardPage = e.WizardItem.Page as WizardBasePage;

            if (wizardPage != null)
            {
                wizardPage.UpdateUI();
            }
        }

        #endregion

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            _controller.Stop();
            // Close also raises FormClosing, which calls Stop again and stops the countdown.
            this.Close();
        }

        private void PaperFeedAdjustmentWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            _closingTimer.Enabled = false;
            _closingTime = 15;
            _controller.Stop();
        }

        private void PaperFeedAdjustmentWizard_Shown(object sender, EventArgs e)
        {
            // Starting on Shown means progress events cannot arrive before the form's window
            // handle exists.
            _controller.Start();
        }

        private void _closingTimer_Tick(object sender, EventArgs e)
        {
            // The designer sets the interval to 1000 ms. The first tick shows "Close (15)"; the
            // tick that shows "Close (0)" drops the count to -1 and closes, about 16 seconds after
            // the timer starts.
            _cancelButton.Text = string.Format(_closingText, _closingTime);
            _closingTime--;
            if (_closingTime < 0)
            {
                _closingTimer.Enabled = false;
                this.Close();
            }
        }
    }
}
