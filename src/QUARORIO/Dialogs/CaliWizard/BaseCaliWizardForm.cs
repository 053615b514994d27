/*
 * Hosts a step-by-step calibration wizard. Derived forms register step controls with AddWizardStep
 * and sidebar entries with AddVisualStep, then call InitCaliWizard to attach the controller and
 * show the current step. Next and Back move the _currentStep index, SetButtons restyles the
 * buttons, DetermineNextAction picks the step control, ShowActiveUserControl swaps it into the
 * content panel and SetStepImage updates the sidebar. Stepping past the last step, the
 * controller's OnFinished event and a confirmed window close all lead into ProcessClosing, which
 * the _closing flag lets run only once. The Set helpers move UI changes onto the form's thread, so
 * other threads can call them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using CPTools.ProductInfo.Boundaries;

using QUARORIO.CPTypes.ProductInfo;

using QUARORIO.Controls;
using QuarorioMeasure = QUARORIO.Shared.Measurement;

using QUARORIO.Dialogs.CaliWizard.Properties;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Dialogs.CaliWizard
{
    public partial class BaseCaliWizardForm : Form
    {
        #region Variables
        /// <summary>
        /// Controller for the running wizard. It is volatile so threads other than the UI thread
        /// read the latest value assigned by InitCaliWizard.
        /// </summary>
        protected volatile QuarorioMeasure.ICaliWizardBaseController _caliWizard = null;
        /// <summary>
        /// Step control shown in pnlControlContainer. It stays null until DetermineNextAction
        /// assigns it from _wizardSteps.
        /// </summary>
        protected BaseCaliWizardStep _currentStepControl = null;

        /// <summary>
        /// Registered steps in order of registration. A step's position is the _currentStep value
        /// that shows it, and the same index selects the matching sidebar entry.
        /// </summary>
        private List<BaseCaliWizardStep> _wizardSteps = new List<BaseCaliWizardStep>();

        /// <summary>
        /// Zero-based index into _wizardSteps. PerformNextCommand can push it to Count, which
        /// SetCurrentStep treats as past the end and answers by closing the wizard.
        /// </summary>
        protected int _currentStep = 0;
        protected QUARORIOPropertyItemCollection _measureDevices;

        /// <summary>
        /// Set to 0 while the wizard is open and 1 once closing has begun. SupppressClosingWarning
        /// sets it with Interlocked.Exchange, so concurrent ProcessClosing calls run the shutdown
        /// only once.
        /// </summary>
        private int _closing = 0;
        #endregion

        #region Properties

        /// <summary>
        /// Returns the controller passed to InitCaliWizard, or null before that call.
        /// </summary>
        public QuarorioMeasure.ICaliWizardBaseController CaliWizard
        {
            get { return _caliWizard; }
        }


        /// <summary>
        /// Hidden from the designer property grid. It reads and writes the logo drawn by the
        /// sidebar steps control.
        /// </summary>
        [Browsable(false)]
        public Image Logo
        {
            get { return visualStepsControl.Logo; }
            set { visualStepsControl.Logo = value; }
        }

        /// <summary>
        /// Stores the device list and looks for the first entry whose value is a MeasDeviceTagInfo
        /// and whose display name equals the saved LastDevice setting. It hands that entry to
        /// SetupLastMeasureDevice and stops there. If the list is empty or nothing matches, the
        /// hook is not called; a null list throws in the loop.
        /// </summary>
        public virtual void SetMeasureDevices(QUARORIOPropertyItemCollection value)
        {
            _measureDevices = value;

            foreach (QUARORIOPropertyItem item in _measureDevices)
            {
                if (item.ItemValue is MeasDeviceTagInfo MeasDeviceTagInfo && item.DisplayName == Settings.Default.LastDevice)
                {
                    SetupLastMeasureDevice(MeasDeviceTagInfo);
                    break;
                }
            }
        }

        /// <summary>
        /// Localizable base text for the window caption. InitMainLabel starts the caption from it
        /// before appending the printer, paper and calibration set names.
        /// </summary>
        [Localizable(true)]
        public string WizardTitle { get; set; }

        protected string WizardTitleCalibrationSet
        {
            get { return quarorioCaliWizardTitle.CalibrationSet; }
            set { quarorioCaliWizardTitle.CalibrationSet = value; }
        }

        protected string WizardTitleInstrument
        {
            get { return quarorioCaliWizardTitle.Instrument; }
            set { quarorioCaliWizardTitle.Instrument = value; }
        }
        #endregion

        /// <summary>
        /// Order matters here: InitData overrides the designer's button settings after
        /// InitializeComponent has created the controls, and InitVisualStepsControl then recolors
        /// the header from the current product palette.
        /// </summary>
        public BaseCaliWizardForm()
        {
            InitializeComponent();
            InitData();
            InitVisualStepsControl();
        }

        #region Setup Methods
        /// <summary>
        /// Hook that SetMeasureDevices calls with the device matching the saved last device; the
        /// base form does nothing with it.
        /// </summary>
        protected virtual void SetupLastMeasureDevice(MeasDeviceTagInfo lastMeasureDevice)
        {
        }

        /// <summary>
        /// Clears the reference to the shown step and disposes every registered step; the list
        /// itself is not emptied.
        /// </summary>
        protected void CleanUp()
        {
            _currentStepControl = null;

            foreach (BaseCaliWizardStep step in _wizardSteps)
            {
                step.Dispose();
            }
        }


        /// <summary>
        /// Attaches the controller and then shows the current step. Steps must already be
        /// registered through AddWizardStep, because only the steps in _wizardSteps receive the
        /// controller here. _currentStepControl must also already be set, since
        /// ShowActiveUserControl dereferences it. The controller's icon replaces the default only
        /// when it is not null, and its OnFinished event is routed to ProcessClosing(false).
        /// </summary>
        public void InitCaliWizard(QuarorioMeasure.ICaliWizardBaseController wizard)
        {
            _caliWizard = wizard;

            if (_caliWizard.ProductIcon != null)
            {
                Icon = _caliWizard.ProductIcon;
            }

            _caliWizard.OnFinished += _caliWizard_OnFinished;

            foreach (BaseCaliWizardStep wizardStep in _wizardSteps)
            {
                wizardStep.CaliWizard = _caliWizard;
            }

            InitMainLabel();
            ShowActiveUserControl();
        }

        /// <summary>
        /// Colors the header from the active product palette, replacing the fixed gray set by the
        /// designer.
        /// </summary>
        private void InitVisualStepsControl()
        {
            quarorioCaliWizardTitle.BackColor = ProductPalette.Current.GetColor(ProductColors.CaliWizardHeader);
        }

        /// <summary>
        /// Rebuilds the caption and the header labels from the controller. All header labels are
        /// cleared first so values from an earlier controller do not linger. Each non-null name is
        /// then appended to the caption by nesting the TitleValuePair format with a bullet
        /// separator, in the order printer, paper, calibration set. With no controller every
        /// null-conditional check fails and the caption is just WizardTitle.
        /// </summary>
        protected virtual void InitMainLabel()
        {
            Text = WizardTitle;
            quarorioCaliWizardTitle.Printer = string.Empty;
            quarorioCaliWizardTitle.CalibrationSet = string.Empty;
            quarorioCaliWizardTitle.Instrument = string.Empty;
            quarorioCaliWizardTitle.Media = string.Empty;

            if (_caliWizard?.PrinterName != null)
            {
                Text = string.Format(Properties.Resources.TitleValuePair, Text, string.Format(Properties.Resources.TitleValuePair, " • ", _caliWizard.PrinterName));
                quarorioCaliWizardTitle.Printer = _caliWizard.PrinterName;
            }

            if (_caliWizard?.PaperName != null)
            {
                Text = string.Format(Properties.Resources.TitleValuePair, Text, string.Format(Properties.Resources.TitleValuePair, " • ", _caliWizard.PaperName));
            }

            if (_caliWizard?.CalibrationSetName != null)
            {
                Text = string.Format(Properties.Resources.TitleValuePair, Text, string.Format(Properties.Resources.TitleValuePair, " • ", _caliWizard.CalibrationSetName));
                quarorioCaliWizardTitle.CalibrationSet = _caliWizard.CalibrationSetName;
            }

            if (_caliWizard?.PaperName != null)
            {
                quarorioCaliWizardTitle.Media = _caliWizard.PaperName;
            }

            if (_caliWizard?.MeasureDevice != null)
            {
                WizardTitleInstrument = CaliWizard.MeasureDevice.DisplayName;
            }
        }

        /// <summary>
        /// Applies runtime button styling over the designer values: Back shows its image left of
        /// the text, and Next shows its text left of the image. Both buttons auto-size but keep a
        /// minimum of 115 by 23. The wizard starts on step 0 with closing unset, and Back is hidden
        /// because there is no earlier step.
        /// </summary>
        private void InitData()
        {
            Icon = QuarorioCaliWizardResources.QuarorioCaliWizardForm_Title_Icon;

            #region Back Button

            btnBack.Font = QuarorioCaliWizardConstants.ButtonEnabledFont;
            btnBack.MinimumSize = new Size(115, 23);
            btnBack.ForeColor = QuarorioCaliWizardConstants.ButtonEnabledFontColor;
            btnBack.Padding = QuarorioCaliWizardConstants.ButtonBackPadding;
            btnBack.Text = QuarorioCaliWizardResources.QuarorioCaliWizardForm_btnBack_Value;
            btnBack.Image = QuarorioCaliWizardResources.Back_Enabled;
            btnBack.ImageAlign = ContentAlignment.MiddleLeft;
            btnBack.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnBack.TextAlign = ContentAlignment.MiddleLeft;
            btnBack.AutoSize = true;
            btnBack.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            #endregion

            #region Next Button

            btnNext.Font = QuarorioCaliWizardConstants.ButtonEnabledFont;
            btnNext.MinimumSize = new Size(115, 23);
            btnNext.ForeColor = QuarorioCaliWizardConstants.ButtonEnabledFontColor;
            btnNext.Padding = QuarorioCaliWizardConstants.ButtonNextPadding;
            btnNext.Text = QuarorioCaliWizardResources.QuarorioCaliWizardForm_btnNext_Value_Primary;
            btnNext.Image = QuarorioCaliWizardResources.Forward_Enabled;
            btnNext.ImageAlign = ContentAlignment.MiddleRight;
            btnNext.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnNext.TextAlign = ContentAlignment.MiddleRight;
            btnNext.AutoSize = true;
            btnNext.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            #endregion

            BackColor = QuarorioCaliWizardConstants.LineColor;
            MinimumSize = new Size(958, 634);

            _currentStep = 0;
            _closing = 0;

            SetVisible(btnBack, false);
        }

        /// <summary>
        /// Adds a sidebar entry. SetStepImage matches entries to wizard steps by position, so
        /// entries line up with steps only when both are added in the same order.
        /// </summary>
        protected void AddVisualStep(VisualStep step)
        {
            visualStepsControl.Steps.Add(step); 
        }

        /// <summary>
        /// Registers a step and lets it toggle the Back and Next buttons through its enable-changed
        /// events. The order of these calls fixes each step's index.
        /// </summary>
        protected void AddWizardStep(BaseCaliWizardStep step)
        {
            step.OnBackEnabledChanged += ctrlCaliWizardSettingsStep_OnBackEnabledChanged;
            step.OnNextEnabledChanged += ctrlCaliWizardSettingsStep_OnNextEnabledChanged;

            _wizardSteps.Add(step);
        }

        private void ctrlCaliWizardSettingsStep_OnNextEnabledChanged(object sender, NextEnabledEventArgs e)
        {
            SetEnabled(btnNext, e.ActionEnabled);
        }

        private void ctrlCaliWizardSettingsStep_OnBackEnabledChanged(object sender, BackEnabledEventArgs e)
        {
            SetEnabled(btnBack, e.ActionEnabled);
        }

        private delegate void ShowActiveUserControlDelegate();

        /// <summary>
        /// Runs synchronously on the UI thread and re-invokes itself when called from another
        /// thread. The old control is hidden and removed from the panel, which does not dispose it
        /// (CleanUp does that). The current control is placed at the origin, sized and anchored
        /// like the panel and added, and InitStep runs before the control is made visible.
        /// </summary>
        protected void ShowActiveUserControl()
        {
            if (InvokeRequired)
            {
                Invoke(new ShowActiveUserControlDelegate(ShowActiveUserControl));
                return;
            }

            _currentStepControl.Visible = false;
            pnlControlContainer.Controls.Clear();

            _currentStepControl.Location = new Point(0, 0);
            _currentStepControl.Size = pnlControlContainer.Size;
            _currentStepControl.Anchor = pnlControlContainer.Anchor;
            
            pnlControlContainer.Controls.Add(_currentStepControl);

            _currentStepControl.InitStep();
            _currentStepControl.Visible = true;

            // Forces an immediate repaint of the swapped-in content.
            pnlControlContainer.Refresh();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            PerformBackCommand();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            PerformNextCommand();
        }

        /// <summary>
        /// Calls ResetStep on every registered step, not only on the one being shown.
        /// </summary>
        protected void ResetAllSteps()
        {
            foreach (BaseCaliWizardStep step in _wizardSteps)
            {
                step.ResetStep();
            }
        }

        /// <summary>
        /// Returns false once the index passes the last step. ProcessClosing sets the closing flag
        /// before it closes the form, so the FormClosing handler shows no prompt.
        /// </summary>
        protected virtual bool SetCurrentStep()
        {
            // SetButtons runs first so the button styling matches the new index even when the
            // wizard then closes.
            SetButtons();

            if (_currentStep >= _wizardSteps.Count)
            {
                ProcessClosing(false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Advances one step. The whole form is disabled during the switch and re-enabled only when
        /// SetCurrentStep reports a valid index, so stepping past the last step leaves it disabled
        /// while ProcessClosing shuts the wizard down. DetermineNextAction must run before
        /// ShowActiveUserControl because it assigns the control to show. Example with 3 steps: from
        /// index 2 the increment gives 3, SetCurrentStep returns false and the wizard closes as not
        /// canceled.
        /// </summary>
        protected void PerformNextCommand()
        {
            SetEnabled(this, false);

            _currentStep++;
            SetVisible(btnBack, true);
            SetVisible(btnNext, true);
            SetButtonMessage(btnNext, QuarorioCaliWizardResources.QuarorioCaliWizardForm_btnNext_Value_Primary);

            if (SetCurrentStep())
            {
                SetEnabled(this, true);
                DetermineNextAction();
                ShowActiveUserControl();
                SetStepImage();
            }
        }

        /// <summary>
        /// Styles the buttons for _currentStep. Example with 3 steps: index 0 hides Back, shows
        /// Next and resets it to the primary look. Index 2 (Count - 1) switches Next to the finish
        /// text and accept image. Index 3 is out of range, so Next's visibility is left alone and
        /// its look is reset.
        /// </summary>
        protected virtual void SetButtons()
        {
            var isFinished = false;

            if (_currentStep == 0)
            {
                SetVisible(btnBack, false);
            }
            if (_currentStep >= 0 && _currentStep < _wizardSteps.Count)
            {
                SetVisible(btnNext, true);
            }
            if (_currentStep == _wizardSteps.Count - 1)
            {
                isFinished = true;
                ChangeNextButtonAppereance(QuarorioCaliWizardResources.QuarorioCaliWizardForm_btnNext_Value_Finish);
            }
            if (!isFinished)
            {
                ResetNextButton();
            }
        }

        /// <summary>
        /// Picks the step control for _currentStep. It throws InvalidOperationException for an
        /// index below 0 or at or above Count, leaving _currentStepControl unchanged.
        /// </summary>
        protected virtual void DetermineNextAction()
        {
            if (_currentStep < 0 || _currentStep >= _wizardSteps.Count)
            {
                throw new InvalidOperationException("Invalid wizard step");
            }

            _currentStepControl = _wizardSteps[_currentStep];
        }

        /// <summary>
        /// Moves back one step with the same disable, restyle, pick, show sequence as
        /// PerformNextCommand. The index is not range-checked here, so stepping back from step 0
        /// would make DetermineNextAction throw; SetButtons keeps Back hidden on step 0.
        /// </summary>
        private void PerformBackCommand()
        {
            SetEnabled(this, false);
            SetVisible(btnBack, true);
            SetButtonMessage(btnNext, QuarorioCaliWizardResources.QuarorioCaliWizardForm_btnNext_Value_Primary);

            _currentStep--;
            SetButtons();

            DetermineNextAction();

            ShowActiveUserControl();
            SetStepImage();

            SetEnabled(this, true);
        }

        /// <summary>
        /// Marks sidebar entries by their position relative to _currentStep. Example with
        /// _currentStep 1 and four entries: entry 0 becomes Finished, entry 1 becomes InCycle and
        /// selected, and entries 2 and 3 become Waiting and unselected.
        /// </summary>
        protected virtual void SetStepImage()
        {
            int i = 0;
            foreach (VisualStep step in visualStepsControl.Steps)
            {
                step.Selected = (i == _currentStep);

                if (i < _currentStep)
                {
                    step.State = QuarorioControlConstants.VisualStepState.Finished;
                }
                else if (i > _currentStep)
                {
                    step.State = QuarorioControlConstants.VisualStepState.Waiting;
                }
                else
                {
                    step.State = QuarorioControlConstants.VisualStepState.InCycle;
                }
                ++i;
            }
        }

        /// <summary>
        /// Hook that runs whenever a chart patch's measured state or measured color changes (see
        /// MeasurementStarted); the base form does nothing here.
        /// </summary>
        protected virtual void ResetStepState()
        {
        }

        #endregion

        #region Delegates
        private delegate void SetStepStateCallback(VisualStep step, QUARORIO.Controls.QuarorioControlConstants.VisualStepState state);
        private delegate void SetStepSelectedCallback(VisualStep step, bool selected);

        private delegate void SetMessageCallback(Label ctrl, string message);
        private delegate void SetButtonMessageCallback(Button ctrl, string message);
        private delegate void SetEnabledCallback(Control ctrl, bool enabled);
        private delegate void SetVisibleCallback(Control ctrl, bool visible);
        #endregion

        #region Methods

        private void patch_OnMeasuredChanged(object sender, QuarorioMeasure.Events.ChartPatchChangedEventArgs e)
        {
            ResetStepState();
        }

        private void patch_OnMeasureColorChanged(object sender, QuarorioMeasure.Events.ChartPatchChangedEventArgs e)
        {
            ResetStepState();
        }

        /// <summary>
        /// Subscribes to every patch on every page of the current measure step's chart. Each
        /// handler is removed before it is added, so calling this again for the same chart leaves
        /// one subscription per patch instead of stacking duplicates.
        /// </summary>
        protected void MeasurementStarted()
        {
            foreach (IChartPage chartPage in _caliWizard.MeasureStep.Chart.Pages)
            {
                foreach (IChartPatch chartPatch in chartPage.Patches)
                {
                    chartPatch.OnMeasureColorChanged -= patch_OnMeasureColorChanged;
                    chartPatch.OnMeasuredChanged -= patch_OnMeasuredChanged;
                    chartPatch.OnMeasureColorChanged += patch_OnMeasureColorChanged;
                    chartPatch.OnMeasuredChanged += patch_OnMeasuredChanged;
                }
            }
        }

        #endregion

        #region Closing Wizard Methods

        /// <summary>
        /// Raised by ProcessClosing. CaliWizardStopping fires at the start of every shutdown;
        /// CaliWizardCancel fires near the end, and only when the shutdown came from the user
        /// closing the window.
        /// </summary>
        public event EventHandler CaliWizardCancel;
        public event EventHandler CaliWizardStopping;

        /// <summary>
        /// When the controller reports completion, the wizard closes as not canceled.
        /// </summary>
        private void _caliWizard_OnFinished(object sender, CaliWizardFinishedEventArgs e)
        {
            ProcessClosing(false);
        }

        /// <summary>
        /// Asks for confirmation only when no shutdown is under way. The default button is Cancel,
        /// and any answer other than OK keeps the form open. When ProcessClosing itself closes the
        /// form, _closing is already 1, so no prompt appears and the ProcessClosing call below
        /// returns at once.
        /// </summary>
        private void QuarorioBaseCaliWizardForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_closing == 0)
            {
                DialogResult result = MessageBox.Show(this, 
                                                      QuarorioCaliWizardResources.QuarorioCaliWizardForm_MessageLost_Text, 
                                                      QuarorioCaliWizardResources.QuarorioCaliWizardForm_Warning_Text, 
                                                      MessageBoxButtons.OKCancel, 
                                                      MessageBoxIcon.Exclamation, 
                                                      MessageBoxDefaultButton.Button2);

                if (DialogResult.OK != result)
                {
                    e.Cancel = true;
                    return;
                }
            }

            ProcessClosing(true);
        }

        /// <summary>
        /// Sets _closing to 1 atomically and returns true only for the first caller, which then
        /// runs the shutdown; every later caller gets false.
        /// </summary>
        protected bool SupppressClosingWarning()
        {
            return Interlocked.Exchange(ref _closing, 1) == 0;
        }

        /// <summary>
        /// Shuts the wizard down once. Order: notify the stopping listeners; cancel the measure
        /// step and dispose each disposable measure step in the action history; reset and dispose
        /// the device; raise the cancel event when canceled is true; close the controller; then
        /// close the form. Device errors go to ExceptionHandler so the remaining steps still run.
        /// Closing the form re-enters FormClosing, which sees _closing set and skips the prompt.
        /// </summary>
        public void ProcessClosing(bool canceled)
        {
            if (!SupppressClosingWarning())
            {
                return;
            }

            if (CaliWizardStopping != null)
            {
                CaliWizardStopping(this, EventArgs.Empty);
            }
            
            if (_caliWizard.MeasureStep != null)
            {
                _caliWizard.MeasureStep.Cancel();
                foreach (IMeasureAction action in _caliWizard.ActionHistoryStack)
                {
                    if (action.MeasureStep is IDisposable disposableMeasureStep)
                    {
                        disposableMeasureStep.Dispose();
                    }
                }
            }

            try
            {
                if (this.CaliWizard != null && this.CaliWizard.MeasureStep != null
                    && this.CaliWizard.MeasureStep.MeasureDevice != null)
                {
                    this.CaliWizard.MeasureStep.MeasureDevice.Reset();
                    this.CaliWizard.MeasureStep.MeasureDevice.Dispose();
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc);
            }

            if (CaliWizardCancel != null & canceled)
            {
                CaliWizardCancel(this, new EventArgs());
            }

            _caliWizard.Close();
            InternalClose();
        }

        private delegate void CloseDelegate();

        /// <summary>
        /// Closes the form on its own thread. From any other thread the close is posted with
        /// BeginInvoke, so the caller does not wait for it.
        /// </summary>
        private void InternalClose()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new CloseDelegate(InternalClose));
                return;
            }

            Close();
        }
        #endregion

        #region SetControl-Methods

        private delegate void ResetNextButtonCallback();
        private delegate void ChangeNextButtonAppereanceCallback(string message);
        private delegate void SetDeviceSearching(bool search);

        /// <summary>
        /// Sets a sidebar entry's state, posting the change asynchronously with BeginInvoke when
        /// called off the UI thread.
        /// </summary>
        protected void SetStepState(VisualStep step, QUARORIO.Controls.QuarorioControlConstants.VisualStepState state)
        {
            if (InvokeRequired)
            {
                var d = new SetStepStateCallback(SetStepState);
                BeginInvoke(d, new object[] { step, state });
                return;
            }

            step.State = state;
        }

        private void SetStepSelected(VisualStep step, bool selected)
        {
            if (InvokeRequired)
            {
                var d = new SetStepSelectedCallback(SetStepSelected);
                BeginInvoke(d, new object[] { step, selected });
                return;
            }

            step.Selected = selected;
        }

        /// <summary>
        /// Like the other Set helpers below, this uses a synchronous Invoke when called off the
        /// control's thread. It reports an InvalidOperationException to ExceptionHandler instead of
        /// letting it propagate.
        /// </summary>
        private void SetMessage(Label ctrl, string message)
        {
            try
            {
                if (ctrl.InvokeRequired)
                {
                    var d = new SetMessageCallback(SetMessage);
                    Invoke(d, new object[] { ctrl, message });
                }
                else
                {
                    ctrl.Text = message;
                }
            }
            catch (InvalidOperationException exc)
            {
                ExceptionHandler.HandleException(exc);
            }
        }

        private void SetButtonMessage(Button ctrl, string message)
        {
            try
            {
                if (ctrl.InvokeRequired)
                {
                    var d = new SetButtonMessageCallback(SetButtonMessage);
                    Invoke(d, new object[] { ctrl, message });
                }
                else
                {
                    ctrl.Text = message;
                }
            }
            catch (InvalidOperationException exc)
            {
                ExceptionHandler.HandleException(exc);
            }
        }

        protected void SetEnabled(Control ctrl, bool enabled)
        {
            try
            {
                if (ctrl.InvokeRequired)
                {
                    var d = new SetEnabledCallback(SetEnabled);
                    Invoke(d, new object[] { ctrl, enabled });
                }
                else
                {
                    ctrl.Enabled = enabled;
                }
            }
            catch (InvalidOperationException exc)
            {
                ExceptionHandler.HandleException(exc);
            }
        }

        protected void SetVisible(Control ctrl, bool visible)
        {
            try
            {
                if (ctrl.InvokeRequired)
                {
                    var d = new SetVisibleCallback(SetVisible);
                    Invoke(d, new object[] { ctrl, visible });
                }
                else
                {
                    ctrl.Visible = visible;
                }
            }
            catch (InvalidOperationException exc)
            {
                ExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Restores Next to its primary look, with the forward image to the right of the text. This
        /// is the counterpart of ChangeNextButtonAppereance; SetButtons calls one or the other on
        /// every step change.
        /// </summary>
        protected void ResetNextButton()
        {
            try
            {
                if (btnNext != null)
                {
                    if (btnNext.InvokeRequired)
                    {
                        var d = new ResetNextButtonCallback(ResetNextButton);
                        Invoke(d);
                    }
                    else
                    {
                        btnNext.Padding = QuarorioCaliWizardConstants.ButtonNextPadding;
                        btnNext.Text = QuarorioCaliWizardResources.QuarorioCaliWizardForm_btnNext_Value_Primary;
                        btnNext.Image = QuarorioCaliWizardResources.Forward_Enabled;
                        btnNext.ImageAlign = ContentAlignment.MiddleRight;
                        btnNext.TextImageRelation = TextImageRelation.TextBeforeImage;
                        btnNext.TextAlign = ContentAlignment.MiddleRight;
                    }
                }
            }
            catch (InvalidOperationException exc)
            {
                ExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Gives Next its finish look: the given text, an accept image left of the text and a fixed
        /// 10-pixel padding on each side.
        /// </summary>
        protected void ChangeNextButtonAppereance(string message)
        {
            try
            {
                if (btnNext != null)
                {
                    if (btnNext.InvokeRequired)
                    {
                        var d = new ChangeNextButtonAppereanceCallback(ChangeNextButtonAppereance);
                        Invoke(d, new object[]{message});
                    }
                    else
                    {
                        btnNext.Padding = new Padding(10, 0, 10, 0);
                        btnNext.Text = message;
                        btnNext.Image = QuarorioCaliWizardResources.Accept_Enabled;
                        btnNext.ImageAlign = ContentAlignment.MiddleLeft;
                        btnNext.TextImageRelation = TextImageRelation.ImageBeforeText;
                        btnNext.TextAlign = ContentAlignment.MiddleRight;
                    }
                }
            }
            catch (InvalidOperationException exc)
            {
                ExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Toggles the header's device-search indicator, posted asynchronously when called off the
        /// UI thread.
        /// </summary>
        protected void DeviceSearching(bool search)
        {
            if (InvokeRequired)
            {
                var d = new SetDeviceSearching(DeviceSearching);
                BeginInvoke(d, new object[] { search });
                return;
            }

            quarorioCaliWizardTitle.MeasurementSearch = search;
        }

        #endregion

        /// <summary>
        /// The base form has no measure step, so this throws NotSupportedException.
        /// CheckMeasurementResultsOnReprint therefore works only on a derived form that overrides
        /// this property.
        /// </summary>
        protected virtual QuarorioCaliWizardMeasureStep CaliWizardMeasureStep
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Returns whether a reprint may proceed. When the measure step is already calibrated, the
        /// user is warned with Cancel as the default. OK resets the measure step and returns true;
        /// any other answer returns false and keeps the measured values. When nothing is calibrated
        /// yet, it returns true without asking.
        /// </summary>
        public bool CheckMeasurementResultsOnReprint()
        {
            if (CaliWizardMeasureStep.AlreadyCalibrated)
            {
                DialogResult result = MessageBox.Show(this,
                                                      Properties.Resources.Warning_ReprintWillDiscardMeasuredValues,
                                                      this.Text,
                                                      MessageBoxButtons.OKCancel,
                                                       MessageBoxIcon.Exclamation,
                                                       MessageBoxDefaultButton.Button2);

                if (result == DialogResult.OK)
                {
                    CaliWizardMeasureStep.ResetStep();
                }

                return result == DialogResult.OK;
            }

            return true;
        }

    }
}
