/*
 * Hosts a step-by-step automatic calibration wizard in a form that mirrors the state of an
 * IAutoCaliWizardManager. The constructor stores the manager, subscribes to its events and calls
 * its Setup; the Load handler then builds one page control per wizard step and shows the page for
 * the manager's current state. The Next and Previous buttons only call the manager, and its
 * StateChanged and navigation events drive which page and which buttons are shown, with calls from
 * other threads marshalled onto the UI thread. A null state closes the form with OK, and closing
 * asks for confirmation if the manager requires it before disposing the results window and the
 * manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Dialogs;
using QUARORIO.Shared.Measurement;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.AddPrinterWizManager;
using QUARORIO.BaseWizard;
using Resources = QUARORIO.CP.Properties.Resources;

namespace QUARORIO.CP.AutoCaliWizard
{
    [QUARORIOContextHelp("54")]
    public class AutoCaliWizardForm : QuarorioPersistentForm
    {
        #region Constants

        private const string VERDANA_FONT_STR = "Verdana";
        private const string CALI_SET1_STR = "CalibrationSet1";
        private const string MEASURING_DEVICE_STR = "MeasuringDevice";

        #endregion

        #region Attributes

        /// <summary>
        /// Index into _pageList of the visible page; -1 means no page has been shown yet, so
        /// UpdateUIState has nothing to hide.
        /// </summary>
        private int _curPageIdx = -1;
        private IAutoCaliWizardManager _wizardManager;

        /// <summary>
        /// Last state received from the manager, compared by reference with each page's State to
        /// find the page to show. It can be set before _pageList exists, and Setup then uses it to
        /// select the initial page.
        /// </summary>
        private IWizardState _curState;
        /// <summary>
        /// Pages in wizard step order, built by Setup during Load; null until then, which
        /// UpdateUIState checks before touching pages.
        /// </summary>
        private List<AutoCaliWizardPageCtrl> _pageList;

        private MaintenanceAutoCaliCtrl _maintenanceAutoCaliCtrl;
        private PreAutoCaliCtrl _preAutoCaliCtrl;
        private AutoCaliPreCheckCtrl _autoCaliCheckCtrl;
        private PrintCaliChartCtrl _printCaliChartCtrl;
        private MeasureCaliChartCtrl _measureCaliChartCtrl;
        private FinaliseCaliCtrl _finaliseCaliCtrl;

        /// <summary>
        /// Created on the first results request and reused afterwards; closed, disposed and cleared
        /// when the wizard closes.
        /// </summary>
        private AutoCaliIterationResultsForm _resultsForm;

        private IContainer components;
        private BaseWizardMainPage mBaseWizardMainPage;

        #endregion

        #region Properties

        [Browsable(false), Description("wizard manager, necessary to control the wizard")]
        public IAutoCaliWizardManager WizardManager
        {
            get { return _wizardManager; }
            // Goes through SetupWizardManager, so assigning this property also subscribes to the
            // manager's events and calls its Setup.
            set { SetupWizardManager(value); }
        }

        #endregion

        #region Constructors

        public AutoCaliWizardForm()
        {
            try
            {
                // reset the default
                Font = new System.Drawing.Font(VERDANA_FONT_STR, 12, FontStyle.Regular, GraphicsUnit.Pixel);

                InitializeComponent();

                // Must run after InitializeComponent: it overwrites three of the colours the
                // designer assigns to mBaseWizardMainPage with the current product palette.
                Init();
                
                // Default result, so any close that is not the normal completion in UpdateUIState
                // reports Cancel to the caller.
                DialogResult = DialogResult.Cancel;

                // Replaces the literal title set in InitializeComponent with the localized one;
                // Setup later appends printer and calibration set names.
                Text = Localized.Resources.Properties.Resources.AutoCaliWizard;
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "AutoCaliWizardForm", ex.Message));
                // Rethrows after tracing, keeping the original stack trace, so construction
                // failures still reach the caller.
                throw;
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so mBaseWizardMainPage already exists
        /// when the logo badge is assigned here.
        /// </summary>
        public AutoCaliWizardForm(System.Drawing.Icon icon, System.Drawing.Image logoBadge, IAutoCaliWizardManager iWizardManager) : this()
        {
            try
            {
                Icon = icon;
                mBaseWizardMainPage.LogoBadge = logoBadge;

                SetupWizardManager(iWizardManager);
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "AutoCaliWizardForm", ex.Message));
                throw;
            }
        }

        #endregion

        #region Methods

        private void Init()
        {
            // base wizard colors
            mBaseWizardMainPage.ActiveStepFGC   = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Hover);
            mBaseWizardMainPage.StatusBGC       = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Hightlight);
            mBaseWizardMainPage.StepBGC         = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Hover);
        }

        private void SetupWizardManager(IAutoCaliWizardManager iWizardManager)
        {
            try
            {
                // A null manager is accepted and stored; the form then builds no pages in Setup,
                // and later calls that reach the manager without a null check would throw.
                _wizardManager = iWizardManager;
                if (_wizardManager != null)
                {
                    _wizardManager.StateChanged                 += WizardManagerOnStateChanged;
                    _wizardManager.BackwardNavigationChanged    += WizardManagerOnBackwardStateChanged;
                    _wizardManager.ForwardsNavigationChanged    += WizardManagerOnForwardStateChanged;
                    _wizardManager.DisplayResultRequest         += WizardManagerDisplayResultRequest;
                    _wizardManager.CancellationFinished         += mWizardManager_CancellationFinished;
                    
                    // Called after the handlers are attached, so any StateChanged raised during
                    // Setup reaches the form; UpdateUIState then only records _curState because no
                    // pages exist yet.
                    _wizardManager.Setup();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "SetupWizardManager", ex.Message));
                throw;
            }
        }

        private void Setup()
        {
            try
            {
                if (_wizardManager != null)
                {
                    // The order of Add calls below sets the order of steps in the step bar.
                    // Maintenance, pre-check and settings pages are optional; print, measure and
                    // finalise are always added.
                    _pageList = new List<AutoCaliWizardPageCtrl>();

                    if (_wizardManager.IsMaintenanceStep)
                    {
                        #region Maintenance step

                        _maintenanceAutoCaliCtrl = new MaintenanceAutoCaliCtrl(Resources.tab_main_system);
                        _pageList.Add(_maintenanceAutoCaliCtrl);

                        #endregion
                    }

                    if (_wizardManager.IsAutoCaliPreCheckStep)
                    {
                        #region Automatic Calibration Pre-Check Step Settings

                        _autoCaliCheckCtrl = new AutoCaliPreCheckCtrl(Resources.autoCaliPreCheck_enabled);
                        _pageList.Add(_autoCaliCheckCtrl);

                        #endregion
                    }

                    if (_wizardManager.IsPreCalibrationSteps)
                    {
                        #region Settings Step Settings

                        _preAutoCaliCtrl = new PreAutoCaliCtrl(Resources.settings_enabled);
                        _pageList.Add(_preAutoCaliCtrl);

                        #endregion
                    }
                    
                    #region Printing of Chart

                    _printCaliChartCtrl = new PrintCaliChartCtrl(Resources.print_enabled);
                    _pageList.Add(_printCaliChartCtrl);

                    #endregion

                    #region Measure Calibration Chart

                    _measureCaliChartCtrl = new MeasureCaliChartCtrl(Resources.measure_enabled);                    
                    // Links the measurement page to the print page built just above, so the print
                    // step must be created first.
                    _measureCaliChartCtrl.AlternativePage = _printCaliChartCtrl;
                    _pageList.Add(_measureCaliChartCtrl);

                    #endregion

                    #region Finalizing Step Settings

                    _finaliseCaliCtrl = new FinaliseCaliCtrl(Resources.evaluate_enabled);
                    _pageList.Add(_finaliseCaliCtrl);

                    #endregion
                    
                    // Declared outside the loop on purpose: only the first page is examined, and
                    // its value carries over to every later page. If the first page's state is not
                    // an IAutoCaliWizardState, or its profile is null, every page gets true.
                    bool hasDetails = true;
                    for (int i = 0; i < _pageList.Count; i++)
                    {
                        _pageList[i].State = _wizardManager.GetState(_pageList[i].InterfaceType);

                        // Example: first page in a pre-calibration state whose pre-linearization
                        // profile has HasDetails false, so every page in the list gets HasDetails
                        // false. Any other first-page wizard state uses the profile of iteration
                        // 0.
                        if (i == 0 && _pageList[i].State is IAutoCaliWizardState)
                        {
                            //get linearization profile
                            //this means that we need the pre profile
                            IProfile profile = null;
                            if (_pageList[i].State is IPreAutoCaliState)
                            {
                                profile = (_pageList[i].State as IAutoCaliWizardState).GetPreLinProfile();
                            }
                            else
                            {
                                profile = (_pageList[i].State as IAutoCaliWizardState).GetIterationProfile(0);
                            }
                            if (profile != null)
                            {
                                hasDetails = profile.HasDetails;
                            }
                        }
                        _pageList[i].HasDetails = hasDetails;

                        // Restores the page for a state that arrived before Load built the pages;
                        // otherwise pages stay hidden until UpdateUIState shows one.
                        if (_curState != null && _pageList[i].State == _curState)
                        {
                            mBaseWizardMainPage.StepCtrl.SelectedStep   = _pageList[i].WizardStep;
                            _curPageIdx                                 = i;

                            _pageList[i].Visible = true;
                        }

                        mBaseWizardMainPage.ContentPanel.Controls.Add(_pageList[i]);
                        mBaseWizardMainPage.StepCtrl.Steps.Add(_pageList[i].WizardStep);
                    }

                    // Back starts disabled; the manager's backward navigation settings enable it
                    // later.
                    mBaseWizardMainPage.ButtonCtrl.PreviousButtonEnable    = false;
                    mBaseWizardMainPage.ButtonCtrl.PreviousStepEvent       += ButtonControlPreviousStepEvent;
                    mBaseWizardMainPage.ButtonCtrl.NextStepEvent           += ButtonControlNextStepEvent;

                    mBaseWizardMainPage.StatusCtrl.Description1 = Localized.Resources.Properties.Resources.CaliSet;
                    mBaseWizardMainPage.StatusCtrl.Description2 = Localized.Resources.Properties.Resources.Dialogs_Standard_Printer_Caption;
                    mBaseWizardMainPage.StatusCtrl.Description3 = Localized.Resources.Properties.Resources.MeasuringDevice;
                    mBaseWizardMainPage.StatusCtrl.Description4 = Localized.Resources.Properties.Resources.Main_System_MediaTab;

                    mBaseWizardMainPage.StatusCtrl.Value1 = _wizardManager.CaliSetName;
                    mBaseWizardMainPage.StatusCtrl.Value2 = _wizardManager.PrinterName;
                    mBaseWizardMainPage.StatusCtrl.Value3 = _wizardManager.MeasurementDeviceName;
                    mBaseWizardMainPage.StatusCtrl.Value4 = _wizardManager.MediaName;

                    Text = Localized.Resources.Properties.Resources.AutoCaliWizard;
                    // Each non-empty name is appended to the title through the
                    // ValueDashValueFormat pattern, printer first and then calibration set, so
                    // with both set the title holds the wizard name followed by both values.
                    if (!string.IsNullOrEmpty(_wizardManager.PrinterName))
                    {
                        Text = string.Format(Localized.Resources.Properties.Resources.ValueDashValueFormat, Text, _wizardManager.PrinterName);
                    }
                    if (!string.IsNullOrEmpty(_wizardManager.CaliSetName))
                    {
                        Text = string.Format(Localized.Resources.Properties.Resources.ValueDashValueFormat, Text, _wizardManager.CaliSetName);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "Setup", ex.Message));
                throw;
            }
        }

        private void UpdateUIState(IWizardState iNewWizardState)
        {
            // Stored even when pages are not built yet, so Setup can select the matching page
            // afterwards.
            _curState = iNewWizardState;
            if (_pageList != null)
            {
                if (_curPageIdx > -1)
                {
                    // The previous page is hidden before searching; if no page matches the new
                    // state, none is visible and _curPageIdx keeps the old index.
                    _pageList[_curPageIdx].Visible = false;
                }

                for (int i = 0; i < _pageList.Count; i++)
                {
                    if (_pageList[i].State == iNewWizardState)
                    {
                        mBaseWizardMainPage.StepCtrl.SelectedStep   = _pageList[i].WizardStep;
                        _curPageIdx                                 = i;
                        
                        _pageList[i].Visible = true;

                        // A page may replace the Next button caption; otherwise the text is
                        // cleared. When called from Load, UpdateNextButtonUI runs afterwards and
                        // sets the caption from the forward navigation settings.
                        if (!string.IsNullOrEmpty(_pageList[i].AlternativeNextBtnText))
                        {
                            mBaseWizardMainPage.ButtonCtrl.NextButtonText = _pageList[i].AlternativeNextBtnText;
                        }
                        else
                        {
                            mBaseWizardMainPage.ButtonCtrl.NextButtonText = string.Empty;
                        }

                        break;
                    }
                }

                // A null state marks the end of the wizard: the form closes with OK. This only
                // happens once pages exist, because the check sits inside the _pageList test.
                if (_curState == null)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void UpdateBackButtonUI(NavigationEventArgs iBackButtonSettings)
        {
            mBaseWizardMainPage.ButtonCtrl.PreviousButtonEnable            = iBackButtonSettings.Enabled;
            mBaseWizardMainPage.ButtonCtrl.PreviousButtonVisible           = iBackButtonSettings.Visible;
            mBaseWizardMainPage.ButtonCtrl.PreviousButtonText              = iBackButtonSettings.Text;
            mBaseWizardMainPage.ButtonCtrl.PreviousButtonImage             = iBackButtonSettings.ButtonImage;
            mBaseWizardMainPage.ButtonCtrl.PreviousButtonImageAlignment    = iBackButtonSettings.ImageAlignment;
            mBaseWizardMainPage.ButtonCtrl.PreviousButtonTextAlignment     = iBackButtonSettings.TextAlignment;
            // Converts by name between two enum types, so every TextImageRelation value in the
            // navigation settings must have a member of the same name in the WinForms enum, or
            // Enum.Parse throws.
            mBaseWizardMainPage.ButtonCtrl.PreviousButtonTextImageRelation = (TextImageRelation)Enum.Parse(typeof(TextImageRelation), iBackButtonSettings.TextImageRelation.ToString());
        }

        private void UpdateNextButtonUI(NavigationEventArgs iNextButtonSettings)
        {
            mBaseWizardMainPage.ButtonCtrl.NextButtonEnable            = iNextButtonSettings.Enabled;
            mBaseWizardMainPage.ButtonCtrl.NextButtonVisible           = iNextButtonSettings.Visible;
            mBaseWizardMainPage.ButtonCtrl.NextButtonText              = iNextButtonSettings.Text;
            mBaseWizardMainPage.ButtonCtrl.NextButtonImage             = iNextButtonSettings.ButtonImage;
            mBaseWizardMainPage.ButtonCtrl.NextButtonImageAlignment    = iNextButtonSettings.ImageAlignment;
            mBaseWizardMainPage.ButtonCtrl.NextButtonTextAlignment     = iNextButtonSettings.TextAlignment;
            // Same by-name enum conversion as for the Back button.
            mBaseWizardMainPage.ButtonCtrl.NextButtonTextImageRelation = (TextImageRelation)Enum.Parse(typeof(TextImageRelation), iNextButtonSettings.TextImageRelation.ToString());
        }

        private void ShowResultsForm(IProfile iCaliProfile, IProfile iPreLinProfile)
        {
            // One results window is reused, so repeated requests refresh the same window instead
            // of opening new ones.
            if (_resultsForm == null)
            {
                _resultsForm = new AutoCaliIterationResultsForm(Icon);
            }
            
            _resultsForm.UpdateUI(iCaliProfile, iPreLinProfile);

            // ShowDialog is modal and blocks this handler; if the window is already open, the
            // request only refreshes its contents with the new profiles.
            if (!_resultsForm.Visible)
            {
                _resultsForm.ShowDialog(this);
            }
        }

        #endregion
        
        #region Methods: Finishers

        //wizard manager event handler
        private void mWizardManager_CancellationFinished(object sender, EventArgs e)
        {
            // Closing here still runs AutoCaliWizardFormClosing, including its confirmation prompt
            // when the manager asks for one, and leaves DialogResult at Cancel.
            Close();
        }

        #endregion

        #region EventHandlers

        private void WizardManagerDisplayResultRequest(object sender, CaliResultsArgs e)
        {
            ShowResultsForm(e.CaliProfile, e.PreCaliProfile);
        }

        private void AutoCaliWizardFormLoad(object sender, EventArgs e)
        {
            try
            {
                // Pages are built at Load rather than in the constructor, after the manager has
                // been set up.
                Setup();

                // Skipped when a state already arrived before Load: Setup has then shown its page,
                // and the buttons keep whatever navigation events set.
                if (_curState == null)
                {
                    UpdateUIState(_wizardManager.CurrentState);
                    // CurrentState must be non-null here; a null current state would throw on its
                    // navigation settings after UpdateUIState has started closing the form.
                    UpdateBackButtonUI(_wizardManager.CurrentState.BackwardNavSettings);
                    UpdateNextButtonUI(_wizardManager.CurrentState.ForwardNavSettings);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "AutoCaliWizardFormLoad", ex.Message));
                throw;
            }
        }

        private void AutoCaliWizardFormClosing(object sender, FormClosingEventArgs e)
        {
            if (_wizardManager != null)
            {
                // Answering anything but Yes cancels the close and returns before anything is
                // disposed, so the wizard stays usable.
                if (_wizardManager.NeedAcknowlegementBeforeClosing)
                {
                    DialogResult res = MessageBox.Show(Resources.ACW_CancelMsgBox_Msg, Localized.Resources.Properties.Resources.AutoCaliWizard, MessageBoxButtons.YesNo);
                    if (res != DialogResult.Yes)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else
                {
                    _ = _wizardManager.CalibrationProcesState;
                }
            }

            // Runs for every close that was not cancelled, including the OK close at the end of
            // the wizard.
            if (_resultsForm != null && !_resultsForm.Disposing)
            {
                _resultsForm.Close();
                _resultsForm.Dispose();

                _resultsForm = null;
            }

            // Disposes the manager only if it implements IDisposable; event subscriptions are not
            // removed first.
            if (_wizardManager != null)
            {
                (_wizardManager as IDisposable)?.Dispose();
            }
        }

        private void ButtonControlNextStepEvent(object sender, EventArgs e)
        {
            try
            {
                // The form does not change pages itself; the manager answers through StateChanged
                // and the navigation events.
                _wizardManager.OnNextSelect();
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "ButtonControlNextStepEvent", ex.Message));
                throw;
            }
        }

        private void ButtonControlPreviousStepEvent(object sender, EventArgs e)
        {
            try
            {
                _wizardManager.OnPrevSelect();
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "ButtonControlPreviousStepEvent", ex.Message));
                throw;
            }
        }
        
        private void WizardManagerOnForwardStateChanged(object sender, NavigationEventArgs e)
        {
            try
            {
                // With no value from the check, the event is dropped. With true, the same handler
                // is posted to the UI thread, where it runs again and takes the else branch.
                bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
                if (invokeRequired.HasValue)
                {
                    if (invokeRequired.Value)
                    {
                        // BeginInvoke does not wait, so the button update happens later, in order
                        // with other posted messages.
                        BeginInvoke(new EventHandler<NavigationEventArgs>(WizardManagerOnForwardStateChanged), sender, e);
                    }
                    else
                    {
                        UpdateNextButtonUI(e);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "WizardManagerOnForwardStateChanged", ex.Message));
                throw;
            }
        }

        private void WizardManagerOnBackwardStateChanged(object sender, NavigationEventArgs e)
        {
            try
            {
                bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
                if (invokeRequired.HasValue)
                {
                    if (invokeRequired.Value)
                    {
                        // Same marshalling as the forward handler, applied to the Back button.
                        BeginInvoke(new EventHandler<NavigationEventArgs>(WizardManagerOnBackwardStateChanged), sender, e);
                    }
                    else
                    {
                        UpdateBackButtonUI(e);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "WizardManagerOnBackwardStateChanged", ex.Message));
                throw;
            }
        }

        private void WizardManagerOnStateChanged(object sender, StateEventArgs e)
        {
            try
            {
                bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
                if (invokeRequired.HasValue)
                {
                    if (invokeRequired.Value)
                    {
                        // Page switches from a worker thread are posted to the UI thread; a null
                        // state there closes the form through UpdateUIState.
                        BeginInvoke(new EventHandler<StateEventArgs>(WizardManagerOnStateChanged), sender, e);
                    }
                    else
                    {
                        UpdateUIState(e.WizardState);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "WizardManagerOnStateChanged", ex.Message));
                throw;
            }
        }

        #endregion

        #region Control Events

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens context help for this form; returning true marks the key as handled so it
            // goes no further.
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container before the base form disposes its
            // controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for the single wizard page filling the form; it also wires the Load and
        /// FormClosing handlers that drive Setup and cleanup. Some colours and the title set here
        /// are overwritten by Init and the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AutoCaliWizardForm));
            mBaseWizardMainPage = new BaseWizardMainPage();
            SuspendLayout();
            // 
            // mBaseWizardMainPage
            // 
            mBaseWizardMainPage.ActiveStepBGC = Color.White;
            mBaseWizardMainPage.ActiveStepFGC = Color.FromArgb(181, 203, 224);
            mBaseWizardMainPage.BackColor = Color.White;
            mBaseWizardMainPage.BoldFont = new System.Drawing.Font(VERDANA_FONT_STR, 12F, FontStyle.Bold, GraphicsUnit.Pixel);
            mBaseWizardMainPage.BoldStatusFont = new System.Drawing.Font(VERDANA_FONT_STR, 10F, FontStyle.Bold, GraphicsUnit.Pixel);
            mBaseWizardMainPage.Dock = DockStyle.Fill;
            mBaseWizardMainPage.Font = new System.Drawing.Font(VERDANA_FONT_STR, 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            mBaseWizardMainPage.Location = new Point(0, 0);
            mBaseWizardMainPage.Margin = new Padding(4, 3, 4, 3);
            mBaseWizardMainPage.Name = "mBaseWizardMainPage";
            mBaseWizardMainPage.Size = new Size(792, 581);
            mBaseWizardMainPage.StatusBGC = Color.FromArgb(227, 227, 227);
            mBaseWizardMainPage.StatusFont = new System.Drawing.Font(VERDANA_FONT_STR, 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            mBaseWizardMainPage.StepBGC = Color.FromArgb(181, 203, 224);
            mBaseWizardMainPage.StepFGC = Color.Black;
            mBaseWizardMainPage.TabIndex = 1;
            // 
            // AutoCaliWizardForm
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(792, 581);
            Controls.Add(mBaseWizardMainPage);
            FormHeight = 615;
            FormWidth = 800;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            LeftPos = 15;
            Margin = new Padding(2, 3, 2, 3);
            MinimumSize = new Size(615, 615);
            Name = "AutoCaliWizardForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Automatic Calibration Wizard";
            TopPos = 15;
            Load += AutoCaliWizardFormLoad;
            FormClosing += AutoCaliWizardFormClosing;
            ResumeLayout(false);
        }

        #endregion
    }
}
