/*
 * Runs the settings step of the calibration wizard. A tab control holds the general and advanced
 * settings, and a side panel shows the previous calibration's date, instrument and error results
 * against their thresholds. When CaliWizard changes, ProcessStates and LoadThresholdValues copy
 * thresholds and undercoat settings from the wizard's Condition and PrelinCondition into the text
 * boxes, and the key and combo handlers write edits back, with double.MaxValue marking an empty
 * threshold. Instrument search runs on a BackgroundWorker through LoadDevices, which marshals
 * combo and dialog updates back to the UI thread. The key-up, checkbox and combo handlers end in
 * ValidateDataAndSetNextButton, which decides whether the wizard may advance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using QUARORIO.Shared.Measurement;
using System.Windows.Forms;
using QUARORIO.Tools.Attributes;
using System.Linq;
using QUARORIO.CPTypes;
using QUARORIO.BasicTypes.States;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Dialogs.CaliWizard.Properties;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using BasicTools.Help;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Controls;
namespace QUARORIO.Dialogs.CaliWizard
{
    [QUARORIOContextHelp("49")]
    [Log("CaliWizard")]
    public class QuarorioCaliWizardSettingsStep : QuarorioBaseCaliWizardStep
    {
        #region Members

        /// <summary>
        /// Caption for the device error box in ShowDeviceErrorMessage; it stays empty until
        /// MessageBoxCaption is assigned.
        /// </summary>
        string _messageBoxCaption = string.Empty;
        /// <summary>
        /// True only while SetSelectedDevice rebinds the instrument combo to a known previous
        /// device. The SelectedIndexChanged events raised by that rebinding then skip
        /// ChangeDevice's device logic, though ChangeDevice still runs validation.
        /// </summary>
        bool _supressChangeDeviceEvent;
        /// <summary>
        /// Text of the instrument combo, refreshed by ChangeDevice, SetSelectedDevice and
        /// SetDeviceComboBoxValue. The LastMeasureDevice setter persists this text rather than a
        /// name taken from the device it is given.
        /// </summary>
        string _selectedDeviceName;
        /// <summary>
        /// Working width for layout. InitData sets it to 638, Resize sets it to Width - 52, and
        /// Draw raises it back to 638 whenever it is smaller.
        /// </summary>
        int _formWidth;
        /// <summary>
        /// Set when MeasureDevices is assigned. The next time the step becomes visible, it triggers
        /// one initial search and is then cleared.
        /// </summary>
        bool _searchForInstruments;
        /// <summary>
        /// Device that an initial search in LoadDevices prefers. When it is null, every entry of
        /// _measureDevices is searched.
        /// </summary>
        private MeasDeviceTagInfo _lastMeasureDevice;
        /// <summary>
        /// Set by Cancel on the UI thread and read by the worker thread, and passed by ref into
        /// each searcher so a running probe sees it. No code in this class sets it back to false,
        /// so once cancelled, later searches stop at their first check.
        /// </summary>
        private bool _cancellationPending;
        /// <summary>
        /// This flag and the two below are fixed by the constructor, although IsWhiteLinearization
        /// can later change the first. Together they choose label texts, which threshold keys are
        /// checked, and whether undercoat settings take part.
        /// </summary>
        private bool _isWhiteLinearization;
        private bool _isCaliWhite;
        private bool _isWhiteLicenceAvailable;
        /// <summary>
        /// Both tab page controls are created in InitTabControls. The general control's inputs are
        /// then wired to this class's handlers by InitGeneralSettingsEventHandling.
        /// </summary>
        private QuarorioCaliWizardSettingsStepGeneralSettingsControl _generalSettingsControl;
        private QuarorioCaliWizardSettingsStepAdvancedSettingsControl _advancedSettingsControl;
        /// <summary>
        /// System handed to the advanced settings control. It must be stored before InitTabControls
        /// creates that control.
        /// </summary>
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        
        
        /// <summary>
        /// Maximum number of characters ValidateNumberField lets a box hold, decimal separator
        /// included, so "12.5" is already full.
        /// </summary>
        const int MAX_THRESHOLD_DIGITS = 4;
        /// <summary>
        /// Candidate instruments scanned by LoadDevices. Each item's ItemValue is read as a
        /// MeasDeviceTagInfo, and its DisplayName is the name passed to the searcher.
        /// </summary>
        QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection _measureDevices;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblSetForActCalibration;
        private System.Windows.Forms.Label lblPrevCaliResult;
        private System.Windows.Forms.Panel pnlPrvCalRes;
        private System.Windows.Forms.Label lblMeasurementInstrName;
        private System.Windows.Forms.Label lblDaysAgo;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Panel pnlDate;
        /// <summary>
        /// Runs bgwFindInstrument_DoWork off the UI thread. FindInstruments passes the
        /// initial-search flag as its argument.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgwFindInstrument;
        private System.Windows.Forms.Label lblFirstCalibrationInfo;
        /// <summary>
        /// Result panel for the main patch errors. In white linearization it is relabelled and
        /// shows the white lightness errors instead.
        /// </summary>
        private QuarorioCaliWizardCalibrationResults braraNexPatchesResults;
        /// <summary>
        /// Result panel for black-patch luminance errors. ProcessStates shows it only for RGB
        /// profiles outside white linearization.
        /// </summary>
        private QuarorioCaliWizardCalibrationResults quarorioBlackPatchesResult;
        private QUARORIO.Controls.QuarorioTabControl quarorioCaliWizardSettingsTabControl;

        #endregion

        #region constructor

        /// <summary>
        /// The call order matters. The three flags must be stored before InitTabControls and
        /// InitData read them. InitCPSystem must run before InitTabControls, because the advanced
        /// control takes _cpSystem. Handlers can only be wired after InitTabControls has created
        /// the general settings control.
        /// </summary>
        public QuarorioCaliWizardSettingsStep(QUARORIO.CPTypes.System.ICPSystem cpSystem, bool isWhiteLinearization, bool isCaliWhite, bool isWhiteLicenceAvailable)
        {
            _isWhiteLinearization = isWhiteLinearization;
            _isCaliWhite = isCaliWhite;
            _isWhiteLicenceAvailable = isWhiteLicenceAvailable;
            InitializeComponent();
            InitCPSystem(cpSystem);
            InitTabControls();
            InitData();
            InitGeneralSettingsEventHandling();
        }

        private void InitCPSystem(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        private void InitTabControls()
        {
            // The tab control is built here, after InitializeComponent, rather than by the
            // designer code. ApplyResources loads its localized properties first, and the minimum
            // size, location and anchor set afterwards replace anything the resources set for
            // them.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliWizardSettingsStep));
            quarorioCaliWizardSettingsTabControl = new QUARORIO.Controls.QuarorioTabControl();
            // quarorioCaliWizardSettingsTabControl
            quarorioCaliWizardSettingsTabControl.BackColor = System.Drawing.Color.White;
            quarorioCaliWizardSettingsTabControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(174)))), ((int)(((byte)(198)))), ((int)(((byte)(222)))));
            quarorioCaliWizardSettingsTabControl.BorderDisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            quarorioCaliWizardSettingsTabControl.HeaderColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(225)))), ((int)(((byte)(242)))));
            quarorioCaliWizardSettingsTabControl.HeaderDisabledColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.Gray2);
            quarorioCaliWizardSettingsTabControl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            quarorioCaliWizardSettingsTabControl.HeaderHoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(244)))), ((int)(((byte)(251)))));
            quarorioCaliWizardSettingsTabControl.HeaderItemHeight = 34;
            quarorioCaliWizardSettingsTabControl.HeaderSelectedColor = System.Drawing.Color.White;
            quarorioCaliWizardSettingsTabControl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            quarorioCaliWizardSettingsTabControl.HeaderTextColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.quarorioCaliWizardSettingsTabControl, "quarorioCaliWizardSettingsTabControl");
            this.quarorioCaliWizardSettingsTabControl.MinimumSize =  new System.Drawing.Size(642, 290);
            this.quarorioCaliWizardSettingsTabControl.Location = new System.Drawing.Point(26, 37);
            this.quarorioCaliWizardSettingsTabControl.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right);
            
            // Pages are added in order, so general settings is the first tab and advanced settings
            // the second.
            _generalSettingsControl = new QuarorioCaliWizardSettingsStepGeneralSettingsControl(_isWhiteLinearization, _isCaliWhite, _isWhiteLicenceAvailable);
            _advancedSettingsControl = new QuarorioCaliWizardSettingsStepAdvancedSettingsControl(_cpSystem);
            quarorioCaliWizardSettingsTabControl.AddNewTab(new QuarorioTabPage(QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_GeneralSettings_TabPage_Title,_generalSettingsControl));
            quarorioCaliWizardSettingsTabControl.AddNewTab(new QuarorioTabPage(QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_AdvancedSettings_TabPage_Title,_advancedSettingsControl));
            Controls.Add(quarorioCaliWizardSettingsTabControl);
        }

        private void InitData()
        {
            // User painting with double buffering is switched on, although painting itself only
            // adjusts _formWidth in Draw.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            // Every CaliWizard assignment reaches this step through this handler, which refreshes
            // the thresholds, undercoat and history shown.
            OnCaliWizardChanged += QuarorioCaliWizardSettingsStep_OnCaliWizardChanged;
            // 638 is the same minimum that Draw enforces; with it, the tab control width set at
            // the end of this method becomes 633.
            _formWidth = 638;
            MinimumSize = new Size(690, 0);
            this.BackColor = System.Drawing.Color.White;

            this.MinimumSize = new System.Drawing.Size(692, 445);
            lblSetForActCalibration.Font = QuarorioCaliWizardConstants.GroupFont;
            lblSetForActCalibration.ForeColor = QuarorioCaliWizardConstants.GroupFontColor;
            
            // The heading depends on the mode: white linearization uses its own settings heading
            // text.
            if (!_isWhiteLinearization)
            {
                lblSetForActCalibration.Text = QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_SettingsForActualCalibration_Text;
                
            }
            else
            {
                lblSetForActCalibration.Text = QuarorioCaliWizardResources.QuarorioWhiteLinWizardSettingsStep_Text;
            }
            lblPrevCaliResult.Font = QuarorioCaliWizardConstants.GroupFont;
            lblPrevCaliResult.ForeColor = QuarorioCaliWizardConstants.GroupFontColor;
            lblPrevCaliResult.Text = QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_PreviousCalibrationResult_Text;
            lblDate.Font = QuarorioCaliWizardConstants.VariableStaticStringsFont;
            lblDate.ForeColor = QuarorioCaliWizardConstants.VariableStaticLabelsFontColor;
            lblDaysAgo.Font = QuarorioCaliWizardConstants.VariableStaticStringsFont;
            lblDaysAgo.ForeColor = QuarorioCaliWizardConstants.VariableStaticLabelsFontColor;
            lblFirstCalibrationInfo.Font = QuarorioCaliWizardConstants.VariableStaticStringsFont;
            lblFirstCalibrationInfo.ForeColor = QuarorioCaliWizardConstants.VariableStaticLabelsFontColor;
            lblMeasurementInstrName.Font = QuarorioCaliWizardConstants.VariableStaticStringsFont;
            lblMeasurementInstrName.ForeColor = QuarorioCaliWizardConstants.VariableStaticLabelsFontColor;

            // In white linearization the main result panel is titled for white and reuses the
            // black-patch average and max captions.
            if (!_isWhiteLinearization)
            {
                braraNexPatchesResults.PatchesText = QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_lblColorPatches_Text;
                braraNexPatchesResults.AverageText = StringHelper.GetUnicodeString (QuarorioCaliWizardResources.DeltaErrorColorPatch_Average);
                braraNexPatchesResults.MaxText = StringHelper.GetUnicodeString (QuarorioCaliWizardResources.DeltaErrorColorPatch_Max);
            }
            else
            {
                braraNexPatchesResults.PatchesText = QuarorioCaliWizardResources.QuarorioWhiteLinWizard_White;
                braraNexPatchesResults.AverageText = StringHelper.GetUnicodeString (QuarorioCaliWizardResources.DeltaErrorBlackPatch_Average);
                braraNexPatchesResults.MaxText = StringHelper.GetUnicodeString (QuarorioCaliWizardResources.DeltaErrorBlackPatch_Max);
            }
            quarorioBlackPatchesResult.PatchesText = QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_lblBlackPathces_Text;
            quarorioBlackPatchesResult.AverageText = StringHelper.GetUnicodeString (QuarorioCaliWizardResources.DeltaErrorBlackPatch_Average);
            quarorioBlackPatchesResult.MaxText = StringHelper.GetUnicodeString (QuarorioCaliWizardResources.DeltaErrorBlackPatch_Max);
            
            // DoWork is attached here, and CleanUp detaches it again before the worker is
            // disposed.
            bgwFindInstrument.DoWork += bgwFindInstrument_DoWork; 

            quarorioCaliWizardSettingsTabControl.Size = new Size(_formWidth-5,260);

        }

        /// <summary>
        /// F1 is caught before child controls get it. It opens the context help for this step and
        /// returns true so the key goes no further; every other key takes the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Handlers are attached once, during construction. The undercoat controls are wired only
        /// in cali-white mode, so in other modes their changes never reach this class.
        /// </summary>
        private void InitGeneralSettingsEventHandling()
        {
            _generalSettingsControl.ChbUseTolerance.CheckedChanged += ChbUseTolerance_CheckedChanged;
            _generalSettingsControl.CmbAvlblMeasurInstr.SelectedIndexChanged += CmbAvlblMeasurInstr_SelectedIndexChanged;
            _generalSettingsControl.CmbSoftwareFilter.SelectedIndexChanged += CmbSoftwareFilter_SelectedIndexChanged;
            _generalSettingsControl.BtnFindInstr.Click += BtnFindInstr_Click;
            _generalSettingsControl.TxtAverageEColor.KeyPress += TxtAverageEColor_KeyPress;
            _generalSettingsControl.TxtAverageEColor.KeyUp += TxtAverageEColor_KeyUp;
            _generalSettingsControl.TxtAverageLBlack.KeyPress += TxtAverageLBlack_KeyPress;
            _generalSettingsControl.TxtAverageLBlack.KeyUp += TxtAverageLBlack_KeyUp;
            _generalSettingsControl.TxtMaxEColor.KeyPress += TxtMaxEColor_KeyPress;
            _generalSettingsControl.TxtMaxEColor.KeyUp += TxtMaxEColor_KeyUp;
            _generalSettingsControl.TxtMaxLBlack.KeyPress += TxtMaxLBlack_KeyPress;
            _generalSettingsControl.TxtMaxLBlack.KeyUp += TxtMaxLBlack_KeyUp;
            _generalSettingsControl.TxtMaxPreLin.KeyPress += TxtMaxPreLin_KeyPress;
            _generalSettingsControl.TxtAveragePreLin.KeyPress += TxtAveragePreLin_KeyPress;
            // The prelin boxes use the KeyUp handlers in the DeltaErrorTxtBox region, which write
            // into PrelinCondition rather than Condition.
            _generalSettingsControl.TxtAveragePreLin.KeyUp += OnPrelinAverageDeltaETextBoxKeyUp;
            _generalSettingsControl.TxtMaxPreLin.KeyUp += OnPrelinMaxDeltaETextBoxKeyUp;
            if (_isCaliWhite)
            {
                _generalSettingsControl.CmbUndercoat.SelectedIndexChanged += CmbUndercoat_SelectedIndexChanged;
                _generalSettingsControl.TxtUndercoat.KeyPress += TxtUndercoat_KeyPress;
                _generalSettingsControl.TxtUndercoat.KeyUp += TxtUndercoat_KeyUp;
            }
        }
        #endregion

        #region Wizard Step Implementation
        /// <summary>
        /// Initialise Step
        /// </summary>
        public override void InitStep()
        {
            // Refreshes the step from the current CaliWizard each time the wizard enters it;
            // ProcessStates does nothing while CaliWizard is null.
            ProcessStates();
        }

        /// <summary>
        /// Reset Step
        /// </summary>
        public override void ResetStep()
        {
            // Clearing IsInitialised makes the next device change or search skip the confirmation
            // dialogs in ChangeDevice and LoadDevices.
            IsInitialised = false;
        }
        #endregion

        #region Device

        /// <summary>
        /// Load Devices
        /// </summary>
        private void LoadDevices(bool initialLoad)
        {
            //Detect instruments
            List<MeasDeviceTagInfo> possibleMeasurementsDevices = new List<MeasDeviceTagInfo>();
            string currDeviceTagName;
            // Starts true so the full scan below runs, unless the preferred-device search adds a
            // device.
            bool lastMeasurerFound = true;

            if(initialLoad)
                GenericTrace.StaticTrace(this, TraceLevels.Info, "Start detection ...");
            else
                GenericTrace.StaticTrace(this, TraceLevels.Info, "Restart detection ...");

            //Always prefer the last device, if we have one...
            if (initialLoad && _lastMeasureDevice != null)
            {
                // Looks for the first entry whose device type equals the last device's and whose
                // UV setting matches. On a match, the last device itself is probed under that
                // entry's display name, and the loop stops.
                foreach (QUARORIOPropertyItem propertyItem in _measureDevices)
                {
                    if (_cancellationPending)
                        break;

                    MeasDeviceTagInfo deviceTagInfo = propertyItem.ItemValue as MeasDeviceTagInfo;
                    if (_lastMeasureDevice == null) // this can happen if we have the index but the instrument is gone
                        continue;

                    currDeviceTagName = propertyItem.DisplayName;

                    if (deviceTagInfo.DeviceType.Equals(_lastMeasureDevice.DeviceType) &&
                        deviceTagInfo.MeasurementProperties.Settings != null &&
                        deviceTagInfo.MeasurementProperties.Settings.UV == _lastMeasureDevice.MeasurementProperties.Settings.UV)
                    {
                        AddDeviceToTheListWrapper(possibleMeasurementsDevices,
                            _lastMeasureDevice, currDeviceTagName, ref _cancellationPending);
                        // True only if the preferred probe added nothing, which lets the full scan
                        // below run as a fallback.
                        lastMeasurerFound = possibleMeasurementsDevices.Count == 0;
                        break;
                    }                    
                }
            }

            // Full scan: each entry is probed in turn. A cancellation returns at once, skipping
            // the combo update, the error message and validation below.
            if (lastMeasurerFound && !_cancellationPending)
            {
                foreach (QUARORIOPropertyItem propertyItem in _measureDevices)
                {
                    if (_cancellationPending)
                        return;

                    MeasDeviceTagInfo deviceTagInfo = propertyItem.ItemValue as MeasDeviceTagInfo;
                    currDeviceTagName = propertyItem.DisplayName;
                    AddDeviceToTheListWrapper(possibleMeasurementsDevices, deviceTagInfo, currDeviceTagName, ref _cancellationPending);

                }
            }

            GenericTrace.StaticTrace(this, TraceLevels.Info, "Detection finished.");
            bool foundSelectedDevice = false;
            // Checks whether the device already chosen in the wizard is among the found devices,
            // comparing with ==.
            foreach (var item in possibleMeasurementsDevices)
            {
                currDeviceTagName = item.DisplayName;
                if (item == SelectedDevice)
                {
                    foundSelectedDevice = true;
                    break;
                }
            }

            // When the chosen device was not found and the step was initialised, the user is asked
            // whether to keep it. In every other not-found case, the combo is rebound and the
            // wizard adopts whatever the combo selects.
            if (!foundSelectedDevice)
            {
                if (SelectedDevice != null && IsInitialised)
                {
                    if (InstrumentNotFoundDialogConfirmed())
                    {
                        // Confirming keeps the missing device: it is appended to the list, so the
                        // combo can still show and select it.
                        possibleMeasurementsDevices.Add(SelectedDevice);

                        List<ComboBoxItem> measDeviceTags = possibleMeasurementsDevices.Select(dev =>
                            new ComboBoxItem(dev.DisplayName, dev)).ToList();

                        // known instruments have been selected after instrumentNotFound ok has been pressed
                        SetSelectedDevice(_generalSettingsControl.CmbAvlblMeasurInstr, measDeviceTags, SelectedDevice);
                    }
                    else
                    {
                        // Declining drops initialisation and lets the rebinding pick the
                        // selection, which SelectedDevice then stores; that is null when nothing
                        // was found.
                        IsInitialised = false;
                        List<ComboBoxItem> measDeviceTags = possibleMeasurementsDevices.Select(dev =>
                            new ComboBoxItem(dev.DisplayName, dev)).ToList();
                        SelectedDevice = SetSelectedDevice(_generalSettingsControl.CmbAvlblMeasurInstr, measDeviceTags, null);
                    }
                }
                else
                {
                    // Either no device was chosen before or the step was not initialised: rebind
                    // and take the combo's selection.
                    IsInitialised = false;
                    List<ComboBoxItem> measDeviceTags = possibleMeasurementsDevices.Select(dev =>
                        new ComboBoxItem(dev.DisplayName, dev)).ToList();
                    SelectedDevice = SetSelectedDevice(_generalSettingsControl.CmbAvlblMeasurInstr, measDeviceTags, null);
                }
            }
            else
            {
                // The chosen device was found: rebind while keeping it selected, with
                // SetSelectedDevice muting the change events.
                List<ComboBoxItem> measDeviceTags = possibleMeasurementsDevices.Select(dev => 
                    new ComboBoxItem(dev.DisplayName, dev)).ToList();

                SetSelectedDevice(_generalSettingsControl.CmbAvlblMeasurInstr, measDeviceTags, SelectedDevice);
            }

            // An empty result shows an error. It uses the message of the searcher used last when
            // that searcher has one, otherwise the timeout text. Because _deviceSearcher is
            // replaced for each device, only the last probed device's message can appear.
            if (possibleMeasurementsDevices.Count == 0 && !_cancellationPending)
            {
                //Show no device message
                string devSearcherErrorMessage;
                if (_deviceSearcher == null || string.IsNullOrEmpty(_deviceSearcher.ErrorMessage))
                    devSearcherErrorMessage = QUARORIO.Dialogs.CaliWizard.Properties.Resources.DeviceSearchTimedOutMessage;
                else devSearcherErrorMessage = _deviceSearcher.ErrorMessage;
                ShowDeviceErrorMessage(devSearcherErrorMessage);
            }

            // On cancellation validation is skipped, so the Next button stays as FindInstruments
            // left it, disabled.
            if(!_cancellationPending)
                ValidateDataAndSetNextButton();
        }

        /// <summary>
        /// Searcher for the device currently being probed. It is replaced for each device, and read
        /// by Cancel and by the error message in LoadDevices.
        /// </summary>
        MeasurementDeviceSearcher _deviceSearcher;
        /// <summary>
        /// Guards the assignment of _deviceSearcher against Cancel reading it from the UI thread.
        /// </summary>
        object _deviceSearcherSync = new Object();

        /// <summary>
        /// LoadDevices checks the list count after this call to tell whether a device was added, so
        /// the searcher works on the list it receives. The searcher is assigned under the lock but
        /// run outside it, so Cancel never waits for a probe. Exceptions are logged and swallowed,
        /// so one failing device does not end the scan.
        /// </summary>
        private void AddDeviceToTheListWrapper(List<MeasDeviceTagInfo> devices, MeasDeviceTagInfo deviceTag, 
            string deviceName, ref bool cancellationPending)
        {
            GenericTrace.StaticTrace(this, TraceLevels.Info, "Device " + deviceName + " (" + deviceTag.DeviceType.Name + ") ... ");
            try 
            {
                lock (_deviceSearcherSync)
                {
                    _deviceSearcher = new MeasurementDeviceSearcher(devices, deviceTag, deviceName, _isWhiteLinearization);

                }
                _deviceSearcher.DoAddDeviceToTheList(ref cancellationPending);
                
            }
            catch (Exception ex)
            {
                GenericTrace.StaticTrace(this, ex, "device returned an exception: Aborted!");
            }
        }

        /// <summary>
        /// Property set to false to let the user renew device detection.
        /// </summary>
        public bool IsInitialised { get; set; }

        /// <summary>
        /// Besides storing the device, the setter saves _selectedDeviceName, the combo's current
        /// text, as the last device in application settings and writes the settings at once.
        /// </summary>
        public MeasDeviceTagInfo LastMeasureDevice
        {
            get { return _lastMeasureDevice; }
            set 
            { 
                _lastMeasureDevice = value;
                Settings.Default.LastDevice = _selectedDeviceName;
                Settings.Default.Save();
            }

        }

        /// <summary>
        /// Selected Device
        /// </summary>
        internal MeasDeviceTagInfo SelectedDevice
        {
            // The device is kept on the wizard, not in this step, so the getter returns null
            // whenever CaliWizard is null.
            get {
                MeasDeviceTagInfo selectedDevice = null;
                if(CaliWizard != null)
                {
                    selectedDevice = CaliWizard.MeasureDevice;
                }

                return selectedDevice;
            }
            set
            {
                // The wizard is written, and OnSelectedDeviceChanged raised, only when the value
                // differs. Next is enabled or disabled by the value in every case, even without a
                // wizard.
                if (CaliWizard != null &&
                    CaliWizard.MeasureDevice != value)
                {
                    CaliWizard.MeasureDevice = value;
                    SelectedDeviceChanged();
                }

                NextEnabled(value != null);                
            }
        }

        /// <summary>
        /// Assigning a collection only arms the one-time search in VisibleChanged; no search starts
        /// here.
        /// </summary>
        public QUARORIOPropertyItemCollection MeasureDevices
        {
            get { return _measureDevices; }
            set
            {
                _measureDevices = value;
                _searchForInstruments = true;
            }
        }


        public string MessageBoxCaption
        {
            set { _messageBoxCaption = value; }
        }

        /// <summary>
        /// Later readers such as LoadThresholdValues, CheckThresholds and the panels in
        /// ProcessStates see the new value. Labels and the tab pages set up during construction
        /// keep the constructor's value.
        /// </summary>
        public bool IsWhiteLinearization
        {
            get { return _isWhiteLinearization; }
            set { _isWhiteLinearization = value; }
        }

        #endregion


        #region Event Handling
        #region Tolerance
        /// <summary>
        /// Checked means default thresholds: the boxes are reloaded from the condition and locked.
        /// Listeners are told the measurement condition changed before the Next button is
        /// validated.
        /// </summary>
        private void ChbUseTolerance_CheckedChanged(object sender, EventArgs e)
        {
            LoadThresholdValues(_generalSettingsControl.ChbUseTolerance.Checked);
            MeasurementConditionValueChanged();
            ValidateDataAndSetNextButton();
        }

        #endregion

        #region Instrument

        private void CmbAvlblMeasurInstr_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A device change counts only if the combo's device differs from the wizard's. The
            // filter combo below forces the change even for the same device, so a new filter
            // setting is applied.
            ChangeDevice(false);
        }

        private void CmbSoftwareFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeDevice(true);
        }

        private void BtnFindInstr_Click(object sender, EventArgs e)
        {
            // A manual search passes false, so LoadDevices scans every device instead of
            // preferring the last one.
            FindInstruments(false);
        }

        #endregion

        #region Undercoat

        private void CmbUndercoat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index order is fixed: 0 takes undercoat from the calibration set, 1 uses the
            // user's value and 2 uses none. Any other index changes nothing but still notifies and
            // validates.
            switch (_generalSettingsControl.CmbUndercoat.SelectedIndex)
            {
                case 0:
                    SetCaliUndercoat();
                    break;
                case 1:
                    SetCustomUndercoat();
                    break;
                case 2:
                    SetNoneUndercoat();
                    break;
            }

            MeasurementConditionValueChanged();
            ValidateDataAndSetNextButton();
        }

        /// <summary>
        /// Condition and PrelinCondition get the same flags. The box is filled with the set's
        /// intensity but hidden and disabled.
        /// </summary>
        private void SetCaliUndercoat()
        {
            if (CaliWizard != null && CaliWizard.Condition != null) // After Linear Editor there's no Condition Object
            {
                CaliWizard.Condition.UseUnderCoatModeFromCaliSet = true;
                CaliWizard.Condition.UserDefinedUnderCoat = false;
                if (CaliWizard.PrelinCondition != null)
                {
                    CaliWizard.PrelinCondition.UseUnderCoatModeFromCaliSet = true;
                    CaliWizard.PrelinCondition.UserDefinedUnderCoat = false;
                }
                SetTextMessage(_generalSettingsControl.TxtUndercoat, CaliWizard.Condition.UnderCoatIntensityFromCaliSet.ToString(NumberFormatInfo.CurrentInfo));
                SetEnabled(_generalSettingsControl.TxtUndercoat, false);
                SetVisible(_generalSettingsControl.TxtUndercoat, false);
            }
        }

        /// <summary>
        /// Custom mode shows the stored user intensity and makes the box editable; edits are then
        /// stored by TxtUndercoat_KeyUp.
        /// </summary>
        private void SetCustomUndercoat()
        {
            if (CaliWizard != null && CaliWizard.Condition != null) // After Linear Editor there's no Condition Object
            {
                CaliWizard.Condition.UseUnderCoatModeFromCaliSet = false;
                CaliWizard.Condition.UserDefinedUnderCoat = true;
                if (CaliWizard.PrelinCondition != null)
                {
                    CaliWizard.PrelinCondition.UseUnderCoatModeFromCaliSet = false;
                    CaliWizard.PrelinCondition.UserDefinedUnderCoat = true;
                }
                SetTextMessage(_generalSettingsControl.TxtUndercoat, CaliWizard.Condition.UserDefinedUnderCoatIntensity.ToString(NumberFormatInfo.CurrentInfo));
                SetEnabled(_generalSettingsControl.TxtUndercoat, true);
                SetVisible(_generalSettingsControl.TxtUndercoat, true);
            }
        }

        /// <summary>
        /// Clears both undercoat flags on Condition and PrelinCondition and empties the box.
        /// ValidateDataAndSetNextButton accepts the empty box only while index 2 is selected.
        /// </summary>
        private void SetNoneUndercoat()
        {
            CaliWizard.Condition.UseUnderCoatModeFromCaliSet = false;
            CaliWizard.Condition.UserDefinedUnderCoat = false;
            if (CaliWizard.PrelinCondition != null)
            {
                CaliWizard.PrelinCondition.UseUnderCoatModeFromCaliSet = false;
                CaliWizard.PrelinCondition.UserDefinedUnderCoat = false;
            }
            SetTextMessage(_generalSettingsControl.TxtUndercoat, string.Empty);
            SetEnabled(_generalSettingsControl.TxtUndercoat, false);
            SetVisible(_generalSettingsControl.TxtUndercoat, false);
        }

        private void TxtUndercoat_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits, the separator, Backspace and the copy and paste control keys are the only
            // input let through.
            ValidateNumberField(e, _generalSettingsControl.TxtUndercoat);
        }

        #endregion

        #region Thresholds

        private void TxtUndercoat_KeyUp(object sender, KeyEventArgs e)
        {
            double newData;
            // Parses in the current culture and rounds to one decimal. The value is stored in
            // Condition, and in PrelinCondition when present, only if it lies in 0..100. Otherwise
            // the text is reset to the stored value: typing 150 restores the earlier intensity,
            // and so does an empty or unparsable box.
            if (double.TryParse(_generalSettingsControl.TxtUndercoat.Text, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out newData))
            {
                newData = Math.Round(newData, 1);
                if (CheckUndercoat(newData) == true)
                {
                    CaliWizard.Condition.UserDefinedUnderCoatIntensity = newData;
                    if (CaliWizard.PrelinCondition != null)
                    {
                        CaliWizard.PrelinCondition.UserDefinedUnderCoatIntensity = newData;
                    }
                }
                else
                {
                    SetTextMessage(_generalSettingsControl.TxtUndercoat, CaliWizard.Condition.UserDefinedUnderCoatIntensity.ToString(NumberFormatInfo.CurrentInfo));
                }
            }
            else
            {
                SetTextMessage(_generalSettingsControl.TxtUndercoat, CaliWizard.Condition.UserDefinedUnderCoatIntensity.ToString(NumberFormatInfo.CurrentInfo));
            }
            ValidateDataAndSetNextButton();
        }

        private void TxtAverageEColor_KeyPress(object sender, KeyPressEventArgs e)
        {
            ValidateNumberField(e, _generalSettingsControl.TxtAverageEColor);
        }

        /// <summary>
        /// Stores the rounded value under Condition's user average delta key; for example, 2.34 is
        /// stored as 2.3 while the box keeps its text. An empty or unparsable box stores
        /// double.MaxValue, which CheckThresholds treats as missing.
        /// </summary>
        private void TxtAverageEColor_KeyUp(object sender, KeyEventArgs e)
        {
            double newData;
            if (double.TryParse(_generalSettingsControl.TxtAverageEColor.Text, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out newData))
            {
                newData = Math.Round(newData, 1);
                CaliWizard.Condition.UserDefinedThresholds["CaliWizardAverageDeltaErrorKey"] = newData;
            }
            else
            {
                CaliWizard.Condition.UserDefinedThresholds["CaliWizardAverageDeltaErrorKey"] = double.MaxValue;
            }
            ValidateDataAndSetNextButton();
        }

        private void TxtAverageLBlack_KeyPress(object sender, KeyPressEventArgs e)
        {
            ValidateNumberField(e, _generalSettingsControl.TxtAverageLBlack);
        }

        private void TxtAveragePreLin_KeyPress(object sender, KeyPressEventArgs e)
        {
            ValidateNumberField(e, _generalSettingsControl.TxtAveragePreLin);
        }

        private void TxtAverageLBlack_KeyUp(object sender, KeyEventArgs e)
        {
            double newData;
            // The same box edits a different condition depending on pre-linearization. For White
            // it writes PrelinCondition's average lightness-white key, otherwise Condition's
            // average luminance key; unparsable text stores double.MaxValue either way.
            if (double.TryParse(_generalSettingsControl.TxtAverageLBlack.Text, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out newData))
            {
                newData = Math.Round(newData, 1);
                if (CaliWizard.PreLinNeeded == PreLinType.White)
                {
                    CaliWizard.PrelinCondition.UserDefinedThresholds["CaliWizardAverageLightnessWhiteDeltaErrorKey"] = newData;
                }
                else
                {
                    CaliWizard.Condition.UserDefinedThresholds["CaliWizardAverageLuminanceDeltaErrorKey"] = newData;
                }
            }
            else
            {
                if (CaliWizard.PreLinNeeded == PreLinType.White)
                {
                    CaliWizard.PrelinCondition.UserDefinedThresholds["CaliWizardAverageLightnessWhiteDeltaErrorKey"] = double.MaxValue;
                }
                else
                {
                    CaliWizard.Condition.UserDefinedThresholds["CaliWizardAverageLuminanceDeltaErrorKey"] = double.MaxValue;
                }
            }
            ValidateDataAndSetNextButton();
        }

        private void TxtMaxEColor_KeyPress(object sender, KeyPressEventArgs e)
        {
            ValidateNumberField(e, _generalSettingsControl.TxtMaxEColor);
        }

        void TxtMaxEColor_KeyUp(object sender, KeyEventArgs e)
        {
            double newData;
            // Same rules as the average color box, for Condition's max delta key: one decimal, or
            // double.MaxValue when unparsable.
            if (double.TryParse(_generalSettingsControl.TxtMaxEColor.Text, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out newData))
            {
                newData = Math.Round(newData, 1);
                CaliWizard.Condition.UserDefinedThresholds["CaliWizardMaxDeltaErrorKey"] = newData;
            }
            else
            {
                CaliWizard.Condition.UserDefinedThresholds["CaliWizardMaxDeltaErrorKey"] = double.MaxValue;
            }
            ValidateDataAndSetNextButton();
        }

        private void TxtMaxLBlack_KeyPress(object sender, KeyPressEventArgs e)
        {
            ValidateNumberField(e, _generalSettingsControl.TxtMaxLBlack);
        }

        private void TxtMaxPreLin_KeyPress(object sender, KeyPressEventArgs e)
        {
            ValidateNumberField(e, _generalSettingsControl.TxtMaxPreLin);
        }

        private void TxtMaxLBlack_KeyUp(object sender, KeyEventArgs e)
        {
            double newData;
            // Same routing as the average black box: White pre-linearization writes
            // PrelinCondition's max lightness-white key, other cases Condition's max luminance
            // key.
            if (double.TryParse(_generalSettingsControl.TxtMaxLBlack.Text, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out newData))
            {
                newData = Math.Round(newData, 1);
                if (CaliWizard.PreLinNeeded == PreLinType.White)
                {
                    CaliWizard.PrelinCondition.UserDefinedThresholds["CaliWizardMaxLightnessWhiteDeltaErrorKey"] = newData;
                }
                else
                {
                    CaliWizard.Condition.UserDefinedThresholds["CaliWizardMaxLuminanceDeltaErrorKey"] = newData;
                }
            }
            else
            {
                if (CaliWizard.PreLinNeeded == PreLinType.White)
                {
                    CaliWizard.PrelinCondition.UserDefinedThresholds["CaliWizardMaxLightnessWhiteDeltaErrorKey"] = double.MaxValue;
                }
                else
                {
                    CaliWizard.Condition.UserDefinedThresholds["CaliWizardMaxLuminanceDeltaErrorKey"] = double.MaxValue;
                }
            }
            ValidateDataAndSetNextButton();
        }

        #endregion
        #region CaliWizard

        /// <summary>
        /// Sets the new/old CaliWizard to involved UIControls.
        /// </summary>
        private void QuarorioCaliWizardSettingsStep_OnCaliWizardChanged(object sender, CaliWizardChangedEventArgs e)
        {
            // The order matters. The advanced tab receives the new wizard first, ProcessStates
            // then fills thresholds and history, and undercoat defaults replace any earlier
            // undercoat state. Read-only mode disables the whole step last.
            SetCaliWizardToChildControls();
            ProcessStates();
            InitUndercoatSettings();
            if (this.CaliWizard.ReadOnlyMode)
            {
                SetEnabled(this, false);
            }
            else
            {
                SetEnabled(this, true);
            }
        }

        private void InitUndercoatSettings()
        {
            // Undercoat takes part only with the white licence, in cali-white mode and outside
            // white linearization. In that case it defaults to the set's mode with intensity 100;
            // otherwise every undercoat value is cleared to false or 0.
            if (_isWhiteLinearization || !_isWhiteLicenceAvailable || !_isCaliWhite)
            {
                CaliWizard.Condition.UseUnderCoatModeFromCaliSet = false;
                CaliWizard.Condition.UnderCoatModeFromCaliSet = false;
                CaliWizard.Condition.UserDefinedUnderCoat = false;
                CaliWizard.Condition.UnderCoatIntensityFromCaliSet = 0;
                CaliWizard.Condition.UserDefinedUnderCoatIntensity = 0;
            }
            else
            {
                CaliWizard.Condition.UseUnderCoatModeFromCaliSet = true;
                CaliWizard.Condition.UnderCoatModeFromCaliSet = true;
                CaliWizard.Condition.UserDefinedUnderCoat = false;
                CaliWizard.Condition.UnderCoatIntensityFromCaliSet = 100.0;
                CaliWizard.Condition.UserDefinedUnderCoatIntensity = 100.0;
                // Selecting index 0 runs CmbUndercoat_SelectedIndexChanged only when the index
                // really changes and that handler was wired in cali-white mode.
                _generalSettingsControl.CmbUndercoat.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Loads the latest thresholds from the change or uses default values from database.
        /// Sets this values to the displayed textboxes.
        /// </summary>
        private void LoadThresholdValues(bool useDefaults)
        {
            try
            {
                if (CaliWizard != null && CaliWizard.Condition != null) // After Linear Editor there's no Condition Object
                {
                    // The flag is written into the condition before CurrentThresholds is read, so
                    // the boxes show whatever values the condition reports after the flag is set.
                    CaliWizard.Condition.UseDefaultThresholds = useDefaults;
                    //Load the thresholds values
                    double averageDeltaErrorTh = CaliWizard.Condition.CurrentThresholds["CaliWizardAverageDeltaErrorKey"];
                    double maxDeltaErrorTh = CaliWizard.Condition.CurrentThresholds["CaliWizardMaxDeltaErrorKey"];
                    double averageLuminanceDeltaErrorTh = CaliWizard.Condition.CurrentThresholds["CaliWizardAverageLuminanceDeltaErrorKey"];
                    double maxLuminanceDeltaErrorTh = CaliWizard.Condition.CurrentThresholds["CaliWizardMaxLuminanceDeltaErrorKey"];


                    // double.MaxValue marks a missing threshold and is shown as an empty box. The
                    // color boxes are editable only when user thresholds are in use.
                    SetTextMessage(_generalSettingsControl.TxtAverageEColor, double.MaxValue == averageDeltaErrorTh ? string.Empty : averageDeltaErrorTh.ToString(NumberFormatInfo.CurrentInfo));
                    SetTextMessage(_generalSettingsControl.TxtMaxEColor, double.MaxValue == maxDeltaErrorTh ? string.Empty : maxDeltaErrorTh.ToString(NumberFormatInfo.CurrentInfo));
                    SetEnabled(_generalSettingsControl.TxtAverageEColor, !useDefaults);
                    SetEnabled(_generalSettingsControl.TxtMaxEColor, !useDefaults);

                    // This flag decides whether the luminance and prelin boxes are editable; it
                    // starts as the opposite of useDefaults.
                    bool hasDefaultThresholds = !useDefaults;
                    // A plain CMYK calibration with no pre-linearization and none of the white
                    // options gets both luminance boxes blanked and locked.
                    // ValidateDataAndSetNextButton accepts that combination as its second case.
                    if (CaliWizard.PreLinNeeded == PreLinType.None
                        && _isWhiteLinearization == false
                        && _isWhiteLicenceAvailable == false
                        && _isCaliWhite == false
                        && CaliWizard.CaliProfileType == QUARORIO.Shared.Measurement.ProfileType.CMYK)
                    {
                        averageLuminanceDeltaErrorTh = double.MaxValue;
                        maxLuminanceDeltaErrorTh = double.MaxValue;
                        hasDefaultThresholds = false;
                    }

                    SetTextMessage(_generalSettingsControl.TxtAverageLBlack, double.MaxValue == averageLuminanceDeltaErrorTh ? string.Empty : averageLuminanceDeltaErrorTh.ToString(NumberFormatInfo.CurrentInfo));
                    SetTextMessage(_generalSettingsControl.TxtMaxLBlack, double.MaxValue == maxLuminanceDeltaErrorTh ? string.Empty : maxLuminanceDeltaErrorTh.ToString(NumberFormatInfo.CurrentInfo));
                    SetEnabled(_generalSettingsControl.TxtAverageLBlack, hasDefaultThresholds);
                    SetEnabled(_generalSettingsControl.TxtMaxLBlack, hasDefaultThresholds);

                    // With pre-linearization, PrelinCondition's own default flag is set first.
                    // IsPrelin is then set on the general control, and the prelin boxes are
                    // filled.
                    if (CaliWizard.PreLinNeeded != PreLinType.None)
                    {
                        double averageDeltaError = double.MaxValue;
                        double maxDeltaError = double.MaxValue;

                        CaliWizard.PrelinCondition.UseDefaultThresholds = useDefaults;
                        _generalSettingsControl.IsPrelin = true;
                        // White pre-linearization falls back to 1 and 3 when PrelinCondition lacks
                        // the lightness-white keys. Other types read the standard average and max
                        // delta keys directly.
                        if (CaliWizard.PreLinNeeded == PreLinType.White)
                        {
                            averageDeltaError = 1;
                            if (CaliWizard.PrelinCondition.CurrentThresholds.ContainsKey("CaliWizardAverageLightnessWhiteDeltaErrorKey"))
                            {
                                averageDeltaError = CaliWizard.PrelinCondition.CurrentThresholds["CaliWizardAverageLightnessWhiteDeltaErrorKey"];
                            }

                            maxDeltaError = 3;
                            if (CaliWizard.PrelinCondition.CurrentThresholds.ContainsKey("CaliWizardMaxLightnessWhiteDeltaErrorKey"))
                            {
                                maxDeltaError = CaliWizard.PrelinCondition.CurrentThresholds["CaliWizardMaxLightnessWhiteDeltaErrorKey"];
                            }
                        }
                        else
                        {
                            //Load the thresholds values
                            averageDeltaError = CaliWizard.PrelinCondition.CurrentThresholds["CaliWizardAverageDeltaErrorKey"];
                            maxDeltaError = CaliWizard.PrelinCondition.CurrentThresholds["CaliWizardMaxDeltaErrorKey"];
                        }

                        SetTextMessage(_generalSettingsControl.TxtAveragePreLin, double.MaxValue == averageDeltaError ? string.Empty : averageDeltaError.ToString(NumberFormatInfo.CurrentInfo));
                        SetTextMessage(_generalSettingsControl.TxtMaxPreLin, double.MaxValue == maxDeltaError ? string.Empty : maxDeltaError.ToString(NumberFormatInfo.CurrentInfo));
                        SetEnabled(_generalSettingsControl.TxtAveragePreLin, hasDefaultThresholds);
                        SetEnabled(_generalSettingsControl.TxtMaxPreLin, hasDefaultThresholds);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs type, method and message, then rethrows, so callers such as ProcessStates
                // and the tolerance handler get the exception.
                Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "LoadThresholdValues", ex.Message));
                throw;
            }
        }
        #endregion

        #endregion

        private void QuarorioCaliWizardSettingsStep_Paint(object sender, PaintEventArgs e)
        {
            Draw(e.Graphics);
        }

        private void QuarorioCaliWizardSettingsStep_Resize(object sender, EventArgs e)
        {
            // Width minus 52 becomes the working width; for example, 700 gives 648. Narrower
            // windows are clamped to 638 by Draw during the repaint that Invalidate triggers.
            _formWidth = this.Width - 52;
            this.Invalidate();
        }

        /// <summary>
        /// Rebuilds the software filter combo for the device in the instrument combo. The filter
        /// handler is detached while the items change, so clearing and refilling cannot re-enter
        /// ChangeDevice.
        /// </summary>
        private void ChangeUI(bool hasSWFilter)
        {
            if (!hasSWFilter)
            {
                // Without a software filter the combo is emptied and hidden, so ChangeDevice finds
                // no selected item and falls back to UVCut.
                _generalSettingsControl.CmbSoftwareFilter.Items.Clear();
                _generalSettingsControl.CmbSoftwareFilter.Enabled = false;
                _generalSettingsControl.CmbSoftwareFilter.Visible = false;
            }
            else
            {
                int selectedFilter = _generalSettingsControl.CmbSoftwareFilter.SelectedIndex;
                _generalSettingsControl.CmbSoftwareFilter.SelectedIndexChanged -= CmbSoftwareFilter_SelectedIndexChanged;

                _generalSettingsControl.CmbSoftwareFilter.Items.Clear();

                MeasDeviceTagInfo currSelectedDevice = (MeasDeviceTagInfo)_generalSettingsControl.CmbAvlblMeasurInstr.SelectedValue;

                if (currSelectedDevice != null)
                {
                    // A device that lists no allowed filters gets the three general choices.
                    // Otherwise exactly its list is shown, and the combo is enabled only when
                    // there is more than one.
                    if (currSelectedDevice.AllowedSoftwareFilters.Count == 0)
                    {
                        _generalSettingsControl.CmbSoftwareFilter.Items.Add(MeasurementConstants.DeviceFilter.D50);
                        _generalSettingsControl.CmbSoftwareFilter.Items.Add(MeasurementConstants.DeviceFilter.Uncalibrated);
                        _generalSettingsControl.CmbSoftwareFilter.Items.Add(MeasurementConstants.DeviceFilter.UV);
                        _generalSettingsControl.CmbSoftwareFilter.Enabled = true;
                    }
                    else
                    {
                        _generalSettingsControl.CmbSoftwareFilter.Items.AddRange(
                          currSelectedDevice.AllowedSoftwareFilters.ConvertAll<object>(
                            (MeasurementConstants.DeviceFilter f) => { return (object)f; }).ToArray<object>());

                        // If more than one, then the filter selection field should be enabled
                        _generalSettingsControl.CmbSoftwareFilter.Enabled = _generalSettingsControl.CmbSoftwareFilter.Items.Count > 1;
                    }

                    // Keeps the previous selection by index where it still exists. For example,
                    // previous index 2 with a single allowed filter gives 0, and a previous -1
                    // (nothing selected) stays -1.
                    _generalSettingsControl.CmbSoftwareFilter.SelectedIndex = Math.Min(selectedFilter, _generalSettingsControl.CmbSoftwareFilter.Items.Count - 1);
                    _generalSettingsControl.CmbSoftwareFilter.Visible = true;
                    _generalSettingsControl.CmbSoftwareFilter.SelectedIndexChanged += CmbSoftwareFilter_SelectedIndexChanged;
                }
            }           
        }


        /// <summary>
        /// Brings the wizard's device in line with the instrument combo. The device logic is
        /// skipped while SetSelectedDevice mutes it, but validation always runs. forceChange, from
        /// the filter combo, makes a change to the same device count.
        /// </summary>
        private void ChangeDevice(bool forceChange)
        {
            if (!_supressChangeDeviceEvent)
            {
                if (_generalSettingsControl.CmbAvlblMeasurInstr.Items.Count > 0)
                {
                    // The combo's value member is ComboBoxItem.Tag, so SelectedValue is the device
                    // itself.
                    MeasDeviceTagInfo selectedDevTag = (MeasDeviceTagInfo)_generalSettingsControl.CmbAvlblMeasurInstr.SelectedValue;

                    ChangeUI(selectedDevTag.HasSWFilter);

                    // The filter chosen in the combo is written onto the device tag before any
                    // confirmation; a hidden or empty filter combo gives UVCut.
                    if (_generalSettingsControl.CmbSoftwareFilter.SelectedItem == null)
                    {
                        selectedDevTag.SoftwareFilterSetting = MeasurementConstants.DeviceFilter.UVCut;
                    }
                    else
                    {
                        selectedDevTag.SoftwareFilterSetting = (MeasurementConstants.DeviceFilter)_generalSettingsControl.CmbSoftwareFilter.SelectedItem;
                    }

                    if (selectedDevTag != null && ((selectedDevTag != SelectedDevice) || forceChange))
                    {
                        // Switching away from an initialised setup needs confirmation. Declining
                        // puts the combo back on the wizard's device, leaving the wizard
                        // unchanged.
                        if (IsInitialised && SelectedDevice != null)
                        {
                            if (ChangeDialogConfirmed())
                            {
                                SelectedDevice = selectedDevTag;
                                IsInitialised = false;
                            }
                            else
                            {
                                SetDeviceComboBoxValue(_generalSettingsControl.CmbAvlblMeasurInstr, SelectedDevice);
                            }
                        }
                        else
                        {
                            // Without a prior setup the change is taken directly and
                            // initialisation is dropped. A forced change also raises
                            // OnSelectedDeviceChanged, even when the setter found the same device.
                            if (IsInitialised)
                            {
                                IsInitialised = false;
                            }

                            SelectedDevice = selectedDevTag;
                            if (forceChange)
                            {
                                SelectedDeviceChanged();
                            }
                        }
                    }
                    else if (selectedDevTag == null && SelectedDevice != null)
                    {
                        SelectedDevice = null;
                    }
                }
                else
                {
                    // An empty combo clears the wizard's device, and the setter then disables
                    // Next.
                    if (SelectedDevice != null)
                    {
                        SelectedDevice = null;
                    }
                }
                // The text is recorded even after a declined change, so it reflects whatever the
                // combo shows now.
                _selectedDeviceName = _generalSettingsControl.CmbAvlblMeasurInstr.Text;
            }
            ValidateDataAndSetNextButton();
        }
        #region Events
        public event EventHandler<QUARORIO.Shared.Measurement.Events.MeasurementConditionValueChangedEventArgs> OnMeasurementConditionValueChanged;
        void MeasurementConditionValueChanged()
        {
            // Raised by the tolerance checkbox and undercoat combo handlers after they change the
            // condition.
            if (OnMeasurementConditionValueChanged != null)
            {
                OnMeasurementConditionValueChanged(this, new MeasurementConditionValueChangedEventArgs());
            }
        }

        public event EventHandler<QUARORIO.Shared.Measurement.Events.SelectedDeviceChangedEventArgs> OnSelectedDeviceChanged;
        void SelectedDeviceChanged()
        {
            // Raised by the SelectedDevice setter when the device differs, and by forced changes
            // in ChangeDevice.
            if (OnSelectedDeviceChanged != null)
            {
                OnSelectedDeviceChanged(this, new SelectedDeviceChangedEventArgs());
            }
        }

        public event EventHandler<DeviceSearchingEventArgs> OnSearchingInstrument;
        void SearchingInstrument(bool isReady)
        {
            // Raised on the worker thread, with true when a search starts and false when it
            // completes without cancellation. Handlers touching controls have to marshal to the UI
            // thread themselves.
            if (OnSearchingInstrument != null)
            {
                OnSearchingInstrument(this, new DeviceSearchingEventArgs(isReady));
            }
        }
        #endregion
        #region DeltaErrorTxtBox -KeyUp Methods

        /// <summary>        
        /// Violett Text Box "Average Delta E:" Key Up
        /// </summary>        
        private void OnPrelinAverageDeltaETextBoxKeyUp(object sender, KeyEventArgs e)
        {
            double newData;
            // Writes PrelinCondition's average delta key, rounded to one decimal; unparsable text
            // stores double.MaxValue.
            if (double.TryParse(_generalSettingsControl.TxtAveragePreLin.Text, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out newData))
            {
                newData = Math.Round(newData, 1);
                CaliWizard.PrelinCondition.UserDefinedThresholds["CaliWizardAverageDeltaErrorKey"] = newData;
            }
            else
            {
                CaliWizard.PrelinCondition.UserDefinedThresholds["CaliWizardAverageDeltaErrorKey"] = double.MaxValue;
            }
            ValidateDataAndSetNextButton();
        }

        /// <summary>        
        /// Violett Text Box "Max Delta E:" Key Up
        /// </summary>        
        private void OnPrelinMaxDeltaETextBoxKeyUp(object sender, KeyEventArgs e)
        {
            double newData;
            // Writes PrelinCondition's max delta key under the same rules as the prelin average
            // box.
            if (double.TryParse(_generalSettingsControl.TxtMaxPreLin.Text, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out newData))
            {
                newData = Math.Round(newData, 1);
                CaliWizard.PrelinCondition.UserDefinedThresholds["CaliWizardMaxDeltaErrorKey"] = newData;
            }
            else
            {
                CaliWizard.PrelinCondition.UserDefinedThresholds["CaliWizardMaxDeltaErrorKey"] = double.MaxValue;
            }
            ValidateDataAndSetNextButton();
        }
        #endregion

        #region Helper Methods


        private static bool ChangeDialogConfirmed()
        {
            // Modal Yes/No warning with No as the default button; only Yes confirms the device
            // change.
            return MessageBox.Show(QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_MessageBoxDialog_Text,
                QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_MessageBoxDialog_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        private bool InstrumentNotFoundDialogConfirmed()
        {
            // Can be reached from the worker thread through LoadDevices. In that case it
            // re-invokes itself on the UI thread and unwraps the result, treating anything but a
            // bool as No. DefaultDesktopOnly shows the box on the active desktop without this
            // control as owner.
            if (InvokeRequired)
            {
                object answer = Invoke(new InvokeFunction<bool>(InstrumentNotFoundDialogConfirmed));
                return (answer != null && answer is bool) ? (bool)answer : false;
            }
            else
            {
                return MessageBox.Show(StringHelper.GetUnicodeString(QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_InstrumentNotFoundMessageBoxDialog_Text),
                QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_InstrumentNotFoundMessageBoxDialog_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly) == DialogResult.Yes;
            }
        }

        void bgwFindInstrument_DoWork(object sender, DoWorkEventArgs e)
        {
            // The thread language is set before any other work on this worker thread.
            LanguageUtil.SetThreadLanguage();

            // The start notice goes out first. A cancellation seen before or after LoadDevices
            // then returns early, which skips re-enabling the step, restoring the cursor and the
            // closing OnSearchingInstrument(false).
            SearchingInstrument(true);

            if (_cancellationPending)
                return;

            // e.Argument is the bool that FindInstruments passed to RunWorkerAsync.
            LoadDevices((bool)e.Argument);

            if (_cancellationPending)
                return;

            SetEnabled(this, true);
            SetCursor(Cursors.Arrow);

            SearchingInstrument(false);

        }

        private void QuarorioCaliWizardSettingsStep_VisibleChanged(object sender, EventArgs e)
        {
            // Only a change to visible counts, and the search starts once per MeasureDevices
            // assignment because the flag is cleared right after.
            if (this.Visible)
            {
                if (_searchForInstruments)
                {
                    FindInstruments(true);
                    _searchForInstruments = false;
                }
            }
        }

        private void FindInstruments(bool initial)
        {
            // The step is disabled before the worker starts, so the find button cannot start a
            // second run while it is busy; RunWorkerAsync throws InvalidOperationException in that
            // case. The worker re-enables the step when it finishes without cancellation.
            SetCursor(Cursors.WaitCursor);
            SetEnabled(this, false);
            // Disable the next button while working on searching devices
            NextEnabled(false);
            bgwFindInstrument.RunWorkerAsync(initial);
        }

        /// <summary>
        /// Draws nothing; it only keeps _formWidth at 638 or more.
        /// </summary>
        private void Draw(Graphics g)
        {
            //width = 638
            if (_formWidth < 638)
                _formWidth = 638;
        }

        #region new MethodsContainer for CS-CaliWizard

        /// <summary>
        /// Sets a new instance of the CaliWizard to all involved ui controls.
        /// Controls doesn't have to guarantee that the wizard has changed, as you cannot insert null and this method will not be called for same instances.
        /// </summary>
        private void SetCaliWizardToChildControls()
        {
            // Only the advanced tab takes the wizard; the general tab is driven entirely from this
            // class.
            _advancedSettingsControl.CaliWizard = CaliWizard;
        }
        
        /// <summary>
        /// Sets the proper states to the UI.
        /// </summary>
        private void ProcessStates()
        {
            // A start date of 1 January 2000 is treated as a calibration that never ran, and such
            // results are shown as a first calibration.
            DateTime startDate = new DateTime(2000, 1, 1);
            if (CaliWizard != null)
            {
                // Default thresholds can be chosen only when the condition has them. The choice is
                // forced off, with an info text, when there are none or the calibration is custom.
                // LoadThresholdValues then fills the boxes according to that checkbox.
                _generalSettingsControl.ChbUseTolerance.Enabled = CaliWizard.Condition.HasDefaultThresholds;
                if (!CaliWizard.Condition.HasDefaultThresholds || CaliWizard.IsCustomCalibration)
                {
                    _generalSettingsControl.ChbUseTolerance.Checked = false;
                    _generalSettingsControl.LblUseTolerance.Enabled = false;
                    _generalSettingsControl.InfoText = QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_lblWithoutDefaultInfo_Text;
                }
                LoadThresholdValues(_generalSettingsControl.ChbUseTolerance.Checked);
                if (CaliWizard.LastCalibrationResults != null && CaliWizard.LastCalibrationResults.StartDate != startDate)
                {
                    SetVisible(lblFirstCalibrationInfo, false);
                    SetVisible(lblMeasurementInstrName, true);
                    
                    DateTime date = CaliWizard.LastCalibrationResults.StartDate;
                    
                    // The date and time patterns come from the current culture, but the provider
                    // is a new DateTimeFormatInfo, which is culture-independent, so separators and
                    // names follow invariant settings.
                    DateTimeFormatInfo dateTimeFormat = new DateTimeFormatInfo();
                    SetMessage(lblDate, date.ToString(DateTimeFormatInfo.CurrentInfo.ShortDatePattern, dateTimeFormat) + " " + date.ToString(DateTimeFormatInfo.CurrentInfo.ShortTimePattern, dateTimeFormat));

                    // Whole days since the start, truncated; a run 36 hours ago shows 1.
                    TimeSpan diff = DateTime.Now.Subtract(date);
                    int days = diff.Days;                 

                    string daysAgoLabel = String.Format(QUARORIO.Dialogs.CaliWizard.Properties.Resources.ValueUnitsFormat, days.ToString(NumberFormatInfo.CurrentInfo), QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_lblDaysAgo_ManyDays_Text);
                    
                    SetMessage(lblDaysAgo, daysAgoLabel);
                    if (CaliWizard.LastCalibrationDevice != null)
                    {
                        // The raw device string is shown when GetLabelForEnum throws; the
                        // exception is only logged.
                        string deviceType = CaliWizard.LastCalibrationDevice.MeasurementProperties.Device;
                        try
                        {
                            deviceType = QUARORIOPropertyItemCollection.GetLabelForEnum(
                                typeof(MeasurementDeviceType), CaliWizard.LastCalibrationDevice.MeasurementProperties.Device);
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }

                        SetMessage(lblMeasurementInstrName, deviceType); 
                    }
                    else
                    {
                        SetMessage(lblMeasurementInstrName, null);
                    }
                }
                else
                {
                    // A first calibration hides the date, days and instrument labels and shows a
                    // two-part info text instead.
                    SetVisible(lblDate, false);
                    SetVisible(lblDaysAgo, false);
                    SetVisible(lblMeasurementInstrName, false);

                    SetMessage(lblFirstCalibrationInfo, String.Format(QUARORIO.Dialogs.CaliWizard.Properties.Resources.LineSplitSentenceFormat,
                        QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_lblDate_FirstMeasurement_Text,
                        QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_lblDaysAgo_FirstMeasurement_Text));
                }
                // Icons compare the rounded measured value with the last run's thresholds, and
                // threshold >= value passes. With threshold 3, a measured 2.996 rounds to 3 and
                // passes, while 3.01 fails.
                if (CaliWizard.LastMeasureCondition != null && CaliWizard.LastMeasureCondition.CurrentThresholds != null)
                {
                    braraNexPatchesResults.SetAveragePictureVisible(true);
                    braraNexPatchesResults.SetMaxPictureVisible(true);
                    quarorioBlackPatchesResult.SetAveragePictureVisible(true);
                    quarorioBlackPatchesResult.SetMaxPictureVisible(true);

                    double averageDeltaError = CaliWizard.LastCalibrationResults.MeasureState.ErrorValues["CaliWizardAverageDeltaErrorKey"];
                    double maxDeltaError = CaliWizard.LastCalibrationResults.MeasureState.ErrorValues["CaliWizardMaxDeltaErrorKey"];
                    Dictionary<string, double> thresholds = CaliWizard.LastMeasureCondition.CurrentThresholds;


                    if (!_isWhiteLinearization)
                    {
                        averageDeltaError = Math.Round(averageDeltaError, 2);
                        maxDeltaError = Math.Round(maxDeltaError, 2);

                        braraNexPatchesResults.AverageValue = averageDeltaError.ToString(NumberFormatInfo.CurrentInfo);
                        braraNexPatchesResults.MaxValue = maxDeltaError.ToString(NumberFormatInfo.CurrentInfo);

                        if (thresholds["CaliWizardAverageDeltaErrorKey"] >= averageDeltaError)
                        {
                            braraNexPatchesResults.AveragePicture = QuarorioCaliWizardResources.Right_Enabled;
                        }
                        else
                        {
                            braraNexPatchesResults.AveragePicture = QuarorioCaliWizardResources.False_Enabled;
                        }

                        if (thresholds["CaliWizardMaxDeltaErrorKey"] >= maxDeltaError)
                        {
                            braraNexPatchesResults.MaxPicture = QuarorioCaliWizardResources.Right_Enabled;
                        }
                        else
                        {
                            braraNexPatchesResults.MaxPicture = QuarorioCaliWizardResources.False_Enabled;
                        }
                    }

                    // RGB profiles outside white linearization show the black-patch panel with the
                    // luminance errors.
                    if (CaliWizard.CaliProfileType == ProfileType.RGB && !_isWhiteLinearization)
                    {
                        double averageLuminanceDeltaError = double.NaN;
                        double maxLuminanceDeltaError = double.NaN;

                        SetVisible(quarorioBlackPatchesResult, true);

                        averageLuminanceDeltaError = CaliWizard.LastCalibrationResults.MeasureState.ErrorValues["CaliWizardAverageLuminanceDeltaErrorKey"];
                        maxLuminanceDeltaError = CaliWizard.LastCalibrationResults.MeasureState.ErrorValues["CaliWizardMaxLuminanceDeltaErrorKey"];

                        averageLuminanceDeltaError = Math.Round(averageLuminanceDeltaError, 2);
                        maxLuminanceDeltaError = Math.Round(maxLuminanceDeltaError, 2);

                        quarorioBlackPatchesResult.AverageValue = averageLuminanceDeltaError.ToString(NumberFormatInfo.CurrentInfo);
                        quarorioBlackPatchesResult.MaxValue = maxLuminanceDeltaError.ToString(NumberFormatInfo.CurrentInfo);

                        if (thresholds["CaliWizardAverageLuminanceDeltaErrorKey"] >= averageLuminanceDeltaError)
                        {
                            quarorioBlackPatchesResult.AveragePicture = QuarorioCaliWizardResources.Right_Enabled;
                        }
                        else
                        {
                            quarorioBlackPatchesResult.AveragePicture = QuarorioCaliWizardResources.False_Enabled;
                        }

                        if (thresholds["CaliWizardMaxLuminanceDeltaErrorKey"] >= maxLuminanceDeltaError)
                        {
                            quarorioBlackPatchesResult.MaxPicture = QuarorioCaliWizardResources.Right_Enabled;
                        }
                        else
                        {
                            quarorioBlackPatchesResult.MaxPicture = QuarorioCaliWizardResources.False_Enabled;
                        }

                    }
                    else if (_isWhiteLinearization
                        && CaliWizard.LastCalibrationResults.StartDate != startDate)
                    {
                        double averageLightnessWhiteDeltaError = double.NaN;
                        double maxLightnessWhiteDeltaError = double.NaN;

                        SetVisible(quarorioBlackPatchesResult, false);

                        averageLightnessWhiteDeltaError = CaliWizard.LastCalibrationResults.MeasureState.ErrorValues["CaliWizardAverageLightnessWhiteDeltaErrorKey"];
                        maxLightnessWhiteDeltaError = CaliWizard.LastCalibrationResults.MeasureState.ErrorValues["CaliWizardMaxLightnessWhiteDeltaErrorKey"];

                        averageLightnessWhiteDeltaError = Math.Round(averageLightnessWhiteDeltaError, 2);
                        maxLightnessWhiteDeltaError = Math.Round(maxLightnessWhiteDeltaError, 2);

                        braraNexPatchesResults.AverageValue = averageLightnessWhiteDeltaError.ToString(NumberFormatInfo.CurrentInfo);
                        braraNexPatchesResults.MaxValue = maxLightnessWhiteDeltaError.ToString(NumberFormatInfo.CurrentInfo);

                        if (thresholds["CaliWizardAverageLightnessWhiteDeltaErrorKey"] >= averageLightnessWhiteDeltaError)
                        {
                            braraNexPatchesResults.AveragePicture = QuarorioCaliWizardResources.Right_Enabled;
                        }
                        else
                        {
                            braraNexPatchesResults.AveragePicture = QuarorioCaliWizardResources.False_Enabled;
                        }

                        if (thresholds["CaliWizardMaxLightnessWhiteDeltaErrorKey"] >= maxLightnessWhiteDeltaError)
                        {
                            braraNexPatchesResults.MaxPicture = QuarorioCaliWizardResources.Right_Enabled;
                        }
                        else
                        {
                            braraNexPatchesResults.MaxPicture = QuarorioCaliWizardResources.False_Enabled;
                        }
                    }
                    else if (CaliWizard.LastCalibrationResults.StartDate != startDate)
                    {
                        quarorioBlackPatchesResult.AverageValue = "-";
                        quarorioBlackPatchesResult.MaxValue = "-";

                        SetVisible(quarorioBlackPatchesResult, false);
                    }
                    else
                    {
                        // Without a previous run, both panels show dashes and every pass or fail
                        // icon is hidden.
                        braraNexPatchesResults.AverageValue = "-";
                        braraNexPatchesResults.MaxValue = "-";
                        quarorioBlackPatchesResult.AverageValue = "-";
                        quarorioBlackPatchesResult.MaxValue = "-";

                        SetVisible(quarorioBlackPatchesResult, false);

                        braraNexPatchesResults.SetAveragePictureVisible(false);
                        braraNexPatchesResults.SetMaxPictureVisible(false);
                        quarorioBlackPatchesResult.SetAveragePictureVisible(false);
                        quarorioBlackPatchesResult.SetMaxPictureVisible(false);
                    }
                }
                else
                {
                    // With no thresholds from the last run there is nothing to compare against, so
                    // every value shows a dash.
                    braraNexPatchesResults.AverageValue = "-";
                    braraNexPatchesResults.MaxValue = "-";
                    quarorioBlackPatchesResult.AverageValue = "-";
                    quarorioBlackPatchesResult.MaxValue = "-";

                    // If Profiletype is RGB, than we want still to see the block 
                    // with error results in grey!
                    if (CaliWizard.CaliProfileType != ProfileType.RGB)
                    {
                        SetVisible(quarorioBlackPatchesResult, false);
                    }
                    else if (!_isWhiteLinearization)
                    {
                        SetVisible(quarorioBlackPatchesResult, true);
                        braraNexPatchesResults.SetAveragePictureVisible(false);
                        braraNexPatchesResults.SetMaxPictureVisible(false);
                        quarorioBlackPatchesResult.SetAveragePictureVisible(false);
                        quarorioBlackPatchesResult.SetMaxPictureVisible(false);
                    }
                    else
                    {
                        SetVisible(quarorioBlackPatchesResult, false);
                        braraNexPatchesResults.SetAveragePictureVisible(false);
                        braraNexPatchesResults.SetMaxPictureVisible(false);
                        quarorioBlackPatchesResult.SetAveragePictureVisible(false);
                        quarorioBlackPatchesResult.SetMaxPictureVisible(false);
                    }
                }

                // Ends by aligning the wizard's device with the combo, which also validates the
                // Next button.
                ChangeDevice(false);
            }
        }

        /// <summary>
        /// Prevents user input action in the txtBox if its not a number key and counter too high.
        /// </summary>
        /// <param name="e">the key press event</param>
        /// <param name="txtBox">the textbox</param>
        private static void ValidateNumberField(KeyPressEventArgs e, TextBox txtBox)
        {
            // Only the first character of the culture's decimal separator is compared, for example
            // ',' under a culture whose separator is a comma.
            string strDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            char strDecimalSpearator = strDecimalSeparator[0];

            e.Handled = false;
            char key = e.KeyChar;
            // Only accept numbers, decimal points, or backspaces
            if (((key >= 48 && key <= 57) || key == strDecimalSpearator || key == 8 || key == 22 || key == 24 || key == 3)) //3 = Strg + C
            {
                // Once the box holds MAX_THRESHOLD_DIGITS characters, only Backspace gets through;
                // with "12.5" in the box, a further digit is dropped.
                if (txtBox.Text.Length >= MAX_THRESHOLD_DIGITS && key != 8)
                {
                    e.Handled = true;
                }
                // A second separator is rejected; for example, '.' typed into "1.5" is dropped.
                if (key == strDecimalSpearator && txtBox.Text.Contains(strDecimalSeparator))
                {
                    //only 1 comma is accepted
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = true;
            }
        }


        /// <summary>
        /// Check Average and Max Values of "E color patches" and "L black patches"
        /// </summary>
        private bool CheckThresholds()
        {
            // Checks only Condition's current thresholds. White linearization checks just the two
            // lightness-white keys, other modes check every other key. Any double.MaxValue fails
            // the check, and an empty selection passes.
            bool resThreshold = true;

            Dictionary<string, double> valuesToCheck = new Dictionary<string, double>();

            if (_isWhiteLinearization)
            {
                foreach (KeyValuePair<string, double> keyValuePair in CaliWizard.Condition.CurrentThresholds)
                {
                    if (keyValuePair.Key == "CaliWizardAverageLightnessWhiteDeltaErrorKey" ||
                        keyValuePair.Key == "CaliWizardMaxLightnessWhiteDeltaErrorKey")
                    {
                        valuesToCheck.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<string, double> keyValuePair in CaliWizard.Condition.CurrentThresholds)
                {
                    if (keyValuePair.Key != "CaliWizardAverageLightnessWhiteDeltaErrorKey" &&
                        keyValuePair.Key != "CaliWizardMaxLightnessWhiteDeltaErrorKey")
                    {
                        valuesToCheck.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }
            }

            foreach (double value in valuesToCheck.Values)
            {
                if (value == double.MaxValue)
                {
                    resThreshold = false;
                    break;
                }
            }

            return resThreshold;
        }


        /// <summary>
        /// Checks that the user defined undercoat intensity lies between 0 and 100.
        /// </summary>
        private bool CheckUndercoat()
        {
            // Checks the stored user intensity, not the box text. The bounds are inclusive, so 0
            // and 100 pass and 100.1 fails.
            bool resUnderCoat = false;
            double value = CaliWizard.Condition.UserDefinedUnderCoatIntensity;
            if (value >= 0 && value <= 100)
            {
                resUnderCoat = true;
            }
            return resUnderCoat;
        }

        /// <summary>
        /// Checks that the given undercoat intensity lies between 0 and 100.
        /// </summary>
        private bool CheckUndercoat(double val)
        {
            // Same inclusive range for a value about to be stored; a rounded 99.96, which becomes
            // 100.0, passes.
            bool resUnderCoat = false;
            if (val >= 0 && val <= 100)
            {
                resUnderCoat = true;
            }
            return resUnderCoat;
        }

        internal void Cancel()
        {
            // Flags the worker loops first, then tells the searcher currently probing. The lock
            // keeps that searcher from being replaced while it is told.
            _cancellationPending = true;
            lock (_deviceSearcherSync)
            {
                if (_deviceSearcher != null)
                    _deviceSearcher.OuterCancellationPending = true;
            }

        }

        private void ShowDeviceErrorMessage(string message)
        {
            // Reached from the worker thread. It re-invokes itself on the UI thread, then shows a
            // modal error owned by this control, using the caption from MessageBoxCaption.
            if (InvokeRequired)
            {
                Invoke(new InvokeVoidFunctionArg<string>(ShowDeviceErrorMessage), message);
                return;
            }

            MessageBox.Show(this, message, _messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void ValidateDataAndSetNextButton()
        {
            // Can be called from the worker thread at the end of LoadDevices, so it re-runs itself
            // on the UI thread before reading any control.
            if (InvokeRequired)
            {
                Invoke(new InvokeVoidFunction(ValidateDataAndSetNextButton));
                return;
            }

            bool bEnabled = false;
            // Both color boxes must be filled. The luminance boxes must both be filled, or both
            // empty and disabled as LoadThresholdValues leaves them for plain CMYK. After that,
            // every relevant threshold must be set and an instrument must be selected.
            if ((!string.IsNullOrEmpty(_generalSettingsControl.TxtAverageEColor.Text)) &&
                (!string.IsNullOrEmpty(_generalSettingsControl.TxtMaxEColor.Text)))
            {
                if ((!string.IsNullOrEmpty(_generalSettingsControl.TxtAverageLBlack.Text)) &&
                    (!string.IsNullOrEmpty(_generalSettingsControl.TxtMaxLBlack.Text)) || // Normal case
                    (string.IsNullOrEmpty(_generalSettingsControl.TxtAverageLBlack.Text) && // White Prefilter case
                    (_generalSettingsControl.TxtAverageLBlack.Enabled == false) && 
                    (string.IsNullOrEmpty(_generalSettingsControl.TxtMaxLBlack.Text)) && 
                    (_generalSettingsControl.TxtMaxLBlack.Enabled == false))
                    )
                {
                    if (CheckThresholds() && _generalSettingsControl.CmbAvlblMeasurInstr.SelectedItem != null)
                    {
                        bEnabled = true;
                    }
                }
            }
            // When undercoat is in use, a filled undercoat box requires a stored intensity in
            // 0..100, and an empty box is accepted only while index 2 (none) is selected.
            if ((bEnabled) && (_isCaliWhite) && (_isWhiteLicenceAvailable))
            {
                if (!string.IsNullOrEmpty(_generalSettingsControl.TxtUndercoat.Text))
                {
                    bEnabled = CheckUndercoat();
                }
                else if (_generalSettingsControl.CmbUndercoat.SelectedIndex != 2)
                {
                    bEnabled = false;
                }
            }

            NextEnabled(bEnabled);
        }

        /// <summary>
        /// Rebinds the instrument combo to list, marshalling to the UI thread first when needed. It
        /// returns the device that ends up selected: previous when given, otherwise whatever the
        /// binding selected, which is null for an empty list.
        /// </summary>
        private MeasDeviceTagInfo SetSelectedDevice(ComboBox combo, List<ComboBoxItem> list, MeasDeviceTagInfo previous)
        {
            MeasDeviceTagInfo result = null;
            try
            {
                if (combo.InvokeRequired)
                {
                    SetSelectedDeviceCallback d = new SetSelectedDeviceCallback(SetSelectedDevice);
                    result = (MeasDeviceTagInfo)Invoke(d, new object[] { combo, list, previous });
                }
                else
                {
                    // These names must match ComboBoxItem's Device and Tag properties, or the
                    // display text and SelectedValue stop working.
                    combo.DisplayMember = "Device";
                    combo.ValueMember = "Tag";

                    // With a known previous device, the change events raised while binding are
                    // muted, so the list's first item does not trigger ChangeDevice's confirmation
                    // or a device switch.
                    if (previous != null)
                    {
                        _supressChangeDeviceEvent = true;
                    }
                    combo.DataSource = list;

                    if (previous != null)
                    {
                        _supressChangeDeviceEvent = false;
                        result = previous;
                        combo.SelectedValue = result;
                    }
                    else
                    {
                        // Without a previous device the binding's own selection is taken, and its
                        // change events reach ChangeDevice as usual.
                        result = (MeasDeviceTagInfo)combo.SelectedValue;
                    }

                    _selectedDeviceName = combo.Text;
                }
            }
            catch (InvalidOperationException ex)
            {
                // An InvalidOperationException, such as Invoke on a control whose handle is not
                // yet created, goes to ExceptionHandler, and the method returns null.
                ExceptionHandler.HandleException(ex);
            }
            return result;
        }

        /// <summary>
        /// Puts the combo back on device, marshalling to the UI thread when needed; ChangeDevice
        /// uses it when the user declines a device change.
        /// </summary>
        private void SetDeviceComboBoxValue(ComboBox combo, MeasDeviceTagInfo device)
        {
            try
            {
                if (combo.InvokeRequired)
                {
                    SetDeviceComboBoxValueCallback d = new SetDeviceComboBoxValueCallback(SetDeviceComboBoxValue);
                    Invoke(d, new object[] { combo, device });
                }
                else
                {
                    combo.SelectedValue = device;
                    _selectedDeviceName = combo.SelectedText;
                }
            }
            catch (InvalidOperationException ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        private void CleanUp()
        {
            // The worker and combo handlers are detached before the combo's DataSource is cleared,
            // so the unbinding cannot run ChangeDevice during disposal.
            bgwFindInstrument.DoWork -= bgwFindInstrument_DoWork;
            bgwFindInstrument.Dispose();

            _generalSettingsControl.CmbAvlblMeasurInstr.SelectedIndexChanged -= CmbAvlblMeasurInstr_SelectedIndexChanged;
            _generalSettingsControl.CmbSoftwareFilter.SelectedIndexChanged -= CmbSoftwareFilter_SelectedIndexChanged;
            _generalSettingsControl.CmbAvlblMeasurInstr.DataSource = null;
        }

        protected override void Dispose(bool disposing)
        {
            // CleanUp runs on both disposal paths, including a call with disposing false.
            CleanUp();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the heading labels, the previous-result panel with its date labels and two result
        /// panels, and the worker. Layout is suspended while resources are applied and resumed at
        /// the end, and the Paint, Resize and VisibleChanged handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliWizardSettingsStep));
            this.lblSetForActCalibration = new System.Windows.Forms.Label();
            this.lblPrevCaliResult = new System.Windows.Forms.Label();
            this.pnlPrvCalRes = new System.Windows.Forms.Panel();
            this.quarorioBlackPatchesResult = new QuarorioCaliWizardCalibrationResults();
            this.braraNexPatchesResults = new QuarorioCaliWizardCalibrationResults();
            this.pnlDate = new System.Windows.Forms.Panel();
            this.lblFirstCalibrationInfo = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblDaysAgo = new System.Windows.Forms.Label();
            this.lblMeasurementInstrName = new System.Windows.Forms.Label();
            this.bgwFindInstrument = new System.ComponentModel.BackgroundWorker();
            this.pnlPrvCalRes.SuspendLayout();
            this.pnlDate.SuspendLayout();
            this.SuspendLayout();
            // lblSetForActCalibration
            resources.ApplyResources(this.lblSetForActCalibration, "lblSetForActCalibration");
            this.lblSetForActCalibration.BackColor = System.Drawing.Color.White;
            this.lblSetForActCalibration.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.lblSetForActCalibration.Name = "lblSetForActCalibration";
            // lblPrevCaliResult
            resources.ApplyResources(this.lblPrevCaliResult, "lblPrevCaliResult");
            this.lblPrevCaliResult.BackColor = System.Drawing.Color.White;
            this.lblPrevCaliResult.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.lblPrevCaliResult.Name = "lblPrevCaliResult";
            // pnlPrvCalRes
            resources.ApplyResources(this.pnlPrvCalRes, "pnlPrvCalRes");
            this.pnlPrvCalRes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(243)))));
            this.pnlPrvCalRes.Controls.Add(this.quarorioBlackPatchesResult);
            this.pnlPrvCalRes.Controls.Add(this.braraNexPatchesResults);
            this.pnlPrvCalRes.Controls.Add(this.pnlDate);
            this.pnlPrvCalRes.Name = "pnlPrvCalRes";
            // quarorioBlackPatchesResult
            resources.ApplyResources(this.quarorioBlackPatchesResult, "quarorioBlackPatchesResult");
            this.quarorioBlackPatchesResult.AveragePicture = null;
            this.quarorioBlackPatchesResult.AverageText = null;
            this.quarorioBlackPatchesResult.AverageValue = null;
            this.quarorioBlackPatchesResult.BackColor = System.Drawing.Color.Transparent;
            this.quarorioBlackPatchesResult.MaxPicture = null;
            this.quarorioBlackPatchesResult.MaxText = null;
            this.quarorioBlackPatchesResult.MaxValue = null;
            this.quarorioBlackPatchesResult.Name = "quarorioBlackPatchesResult";
            this.quarorioBlackPatchesResult.PatchesText = null;
            this.quarorioBlackPatchesResult.TabStop = false;
            // braraNexPatchesResults
            resources.ApplyResources(this.braraNexPatchesResults, "braraNexPatchesResults");
            this.braraNexPatchesResults.AveragePicture = null;
            this.braraNexPatchesResults.AverageText = null;
            this.braraNexPatchesResults.AverageValue = null;
            this.braraNexPatchesResults.BackColor = System.Drawing.Color.Transparent;
            this.braraNexPatchesResults.MaxPicture = null;
            this.braraNexPatchesResults.MaxText = null;
            this.braraNexPatchesResults.MaxValue = null;
            this.braraNexPatchesResults.Name = "braraNexPatchesResults";
            this.braraNexPatchesResults.PatchesText = null;
            this.braraNexPatchesResults.TabStop = false;
            // pnlDate
            resources.ApplyResources(this.pnlDate, "pnlDate");
            this.pnlDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(243)))));
            this.pnlDate.Controls.Add(this.lblFirstCalibrationInfo);
            this.pnlDate.Controls.Add(this.lblDate);
            this.pnlDate.Controls.Add(this.lblDaysAgo);
            this.pnlDate.Controls.Add(this.lblMeasurementInstrName);
            this.pnlDate.Name = "pnlDate";
            // lblFirstCalibrationInfo
            resources.ApplyResources(this.lblFirstCalibrationInfo, "lblFirstCalibrationInfo");
            this.lblFirstCalibrationInfo.Name = "lblFirstCalibrationInfo";
            // lblDate
            resources.ApplyResources(this.lblDate, "lblDate");
            this.lblDate.ForeColor = System.Drawing.Color.Black;
            this.lblDate.Name = "lblDate";
            // lblDaysAgo
            resources.ApplyResources(this.lblDaysAgo, "lblDaysAgo");
            this.lblDaysAgo.ForeColor = System.Drawing.Color.Black;
            this.lblDaysAgo.Name = "lblDaysAgo";
            // lblMeasurementInstrName
            resources.ApplyResources(this.lblMeasurementInstrName, "lblMeasurementInstrName");
            this.lblMeasurementInstrName.ForeColor = System.Drawing.Color.Black;
            this.lblMeasurementInstrName.Name = "lblMeasurementInstrName";
            // QuarorioCaliWizardSettingsStep
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlPrvCalRes);
            this.Controls.Add(this.lblPrevCaliResult);
            this.Controls.Add(this.lblSetForActCalibration);
            resources.ApplyResources(this, "$this");
            this.Name = "QuarorioCaliWizardSettingsStep";
            this.VisibleChanged += new System.EventHandler(this.QuarorioCaliWizardSettingsStep_VisibleChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.QuarorioCaliWizardSettingsStep_Paint);
            this.Resize += new System.EventHandler(this.QuarorioCaliWizardSettingsStep_Resize);
            this.pnlPrvCalRes.ResumeLayout(false);
            this.pnlPrvCalRes.PerformLayout();
            this.pnlDate.ResumeLayout(false);
            this.pnlDate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Types
        /// <summary>
        /// Delegate types for Invoke, letting a method re-run itself on the UI thread with its
        /// signature intact.
        /// </summary>
        private delegate T InvokeFunction<T>();
        private delegate void InvokeVoidFunction();

        /// <summary>
        /// Binding item for the instrument combo: DisplayMember "Device" shows the name, and
        /// ValueMember "Tag" makes SelectedValue the device itself.
        /// </summary>
        private class ComboBoxItem
        {
            private string _device;
            private MeasDeviceTagInfo _tag;

            public ComboBoxItem(string device, MeasDeviceTagInfo tag)
            {
                _device = device;
                _tag = tag;
            }

            public string Device
            {
                get { return _device; }
            }

            public MeasDeviceTagInfo Tag
            {
                get { return _tag; }
            }

            /// <summary>
            /// Returns the same name the combo displays through DisplayMember.
            /// </summary>
            public override string ToString()
            {
                return _device;
            }
        }

        /// <summary>
        /// These signatures match SetSelectedDevice, SetDeviceComboBoxValue and
        /// ShowDeviceErrorMessage, so each can pass itself to Invoke.
        /// </summary>
        private delegate MeasDeviceTagInfo SetSelectedDeviceCallback(ComboBox combo, List<ComboBoxItem> list, MeasDeviceTagInfo previous);
        private delegate void SetDeviceComboBoxValueCallback(ComboBox combo, MeasDeviceTagInfo device);
        private delegate void InvokeVoidFunctionArg<Arg>(Arg arg);
        #endregion

        #endregion

        #endregion
        

    }
}
