/*
 * Wizard step where the user edits printer, caliset-creation and measurement settings in a grouped
 * property editor, and where measurement devices are detected. Detection runs on a
 * BackgroundWorker. FindInstruments locks the step, LoadDevices tries the allowed devices on the
 * worker thread, and the completion handler on the UI thread passes the result to
 * SetMeasureDevices. SetMeasureDevices rebuilds the editor pages through UpdateData and
 * revalidates. Cancel may run from another thread: it sets the shared cancellation flag and, under
 * a lock, flags the searcher currently in use. Validation results drive the warning icon, the
 * message label and the wizard's Next button.
 */
using System;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.Tools.Attributes;
using System.ComponentModel;
using QUARORIO.Dialogs.CaliWizard.Properties;
using QUARORIO.Controls.PropertyControls;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls;
using System.Collections.Generic;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;

namespace QUARORIO.Dialogs.CaliWizard.CaliCreationWizard {
    /// <summary>
    /// First wizard step for specifying printer and measurement values.
    /// </summary>
    [Log("CaliWizard")]
    public partial class CaliCreationWizardSettingStep : CaliCreationWizardPageBase {
        #region Events

        /// <summary>
        /// Raised after UpdateData whenever the editor reports a value change, or when
        /// SetMeasureDevices sees the selected device change; it forwards the sender and arguments
        /// it was given, and the arguments are null from SetMeasureDevices.
        /// </summary>
        public event EventHandler PropertyChanged;

        #endregion

        #region Fields

        /// <summary>
        /// Set by Cancel and read by the worker thread between devices; it is not cleared
        /// afterwards, so later searches also return early.
        /// </summary>
        private bool _cancellationPending;
        /// <summary>
        /// Lock object that stops Cancel from reading _deviceSearcher while the worker replaces it.
        /// </summary>
        private object _deviceSearcherSync = new object();
        /// <summary>
        /// Searcher for the device being tried, replaced for each device; it is kept afterwards so
        /// the completion handler can read its ErrorMessage and Cancel can signal it.
        /// </summary>
        private MeasurementDeviceSearcher _deviceSearcher;
        private bool _isWhiteLinearization;
        /// <summary>
        /// Runs device detection off the UI thread; its completion handler runs back on the thread
        /// that started it.
        /// </summary>
        BackgroundWorker _bgwFindInstrument = new BackgroundWorker();

        #endregion

        public CaliCreationWizardSettingStep() {
            this.InitializeComponent();

            #region Set Colors

            // The palette colors replace the fixed colors set in InitializeComponent, so they must
            // be applied after that call.
            this._propertyEditor.AlternatingRowBackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.CwBackgroundBrush);
            this._propertyEditor.CategoryBackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.CwTitleBackgroundBrush);
            this._propertyEditor.PropertyDescriptionBackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.CwBackgroundBrush);

            #endregion

            // No validation message is shown until the first validation runs.
            this._lblValidationError.Text = string.Empty;

            #region Bindings

            this._bgwFindInstrument.DoWork += this.bgwFindInstrument_DoWork;
            this._bgwFindInstrument.RunWorkerCompleted += this.bgwFindInstrument_RunWorkerCompleted;

            #endregion

            #region Bind Events

            this._btnFindInstr.Click += BtnFindInstr_Click;

            this._ignoreOpenColorCB.CheckStateChanged += this.IgnoreOpenColorCB_CheckStateChanged;

            #endregion
        }
        #region ---------- public ------------------------------------------------------------------------------------

        /// <summary>
        /// Stores the detected devices in the measurement settings and refreshes the editor. On the
        /// first call, when the wizard has no allowed devices yet, the list also becomes the
        /// allowed set and an initial detection starts; that detection ends by calling this method
        /// again with its own result. If MeasureDevice differs before and after the assignment, the
        /// change goes through PropertyValueChanged so PropertyChanged subscribers hear of it;
        /// otherwise only the editor is rebuilt.
        /// </summary>
        public void SetMeasureDevices(QUARORIOPropertyItemCollection value) {
            MeasDeviceTagInfo oldTag = this.CaliWizard.CalisetCreationSettings.CalisetCreationMeasurement.MeasureDevice;
            this.CaliWizard.CalisetCreationSettings.CalisetCreationMeasurement.MeasureDevices = value;
            //if it is not defined yet: do now
            if (this.CaliWizard.AllowedDevices == null || this.CaliWizard.AllowedDevices.Count == 0) {
                this.CaliWizard.AllowedDevices = value;
                FindInstruments(true);
            }
            //device changed?
            if (oldTag != this.CaliWizard.CalisetCreationSettings.CalisetCreationMeasurement.MeasureDevice) {
                PropertyValueChanged(this, null);
            } else {
                UpdateData();
            }
        }
        #endregion

        #region ---------- public ------------------------------------------------------------------------------------
        /// <summary>
        /// Next starts enabled; UpdateWarning or FindInstruments may disable it later.
        /// </summary>
        public override void InitStep() {
            NextEnabled(true);
        }
        #endregion
        #region ---------- private -----------------------------------------------------------------------------------
        /// <summary>
        /// The editor is rebuilt and revalidated before subscribers are told, so they see the
        /// updated settings.
        /// </summary>
        void PropertyValueChanged(object sender, EventArgs e) {
            UpdateData();

            if (PropertyChanged != null) {
                PropertyChanged(sender, e);
            }
        }

        /// <summary>
        /// Rebuilds the three property pages from the current settings and revalidates. The change
        /// handler is detached while the pages are replaced and attached again at the end, which
        /// keeps one subscription however often this runs and stops a change event raised during
        /// the rebuild from re-entering here.
        /// </summary>
        void UpdateData() {
            _propertyEditor.OnPropertyValueChanged -= PropertyValueChanged;


            if (this.CaliWizard.SimulatorEnabled) {
                _ignoreOpenColorCB.Visible = true;
            }

            //must be updated first
            this.CaliWizard.CalisetCreationSettings.PrinterCalisetBinding.SetXml(this.CaliWizard.CalisetCreationSettings.PrinterCalisetBinding.GetHardwareXml(), this.CaliWizard.CalisetCreationSettings.PrinterCalisetBinding.GetSettingsXml());

            // The caliset name is regenerated only after the binding has been reloaded from its
            // own hardware and settings XML just above.
            this.CaliWizard.CalisetCreationSettings.GenerateCalisetName();

            var printObjs = new[] { this.CaliWizard.CalisetCreationSettings.PrinterCalisetBinding };
            string[] groups = null;
            string[] hidden = null;

            // The printer page shows the Settings group plus any groups the current print-mode
            // configuration supplies, and hides HardwareEx; a configuration returning two dynamic
            // groups gives three visible groups.
            List<string> visibleGruops = new List<string>();
            visibleGruops.Add("Settings");
            if (this.CaliWizard.CalisetCreationSettings.PrinterCalisetBinding.CurrentPrintmodeConfigurationForCaliset is IDynamicEnumGroups) {
                visibleGruops.AddRange(((IDynamicEnumGroups)this.CaliWizard.CalisetCreationSettings.PrinterCalisetBinding.CurrentPrintmodeConfigurationForCaliset).GetDynamicEnumGroups());
            }
            groups = visibleGruops.ToArray();
            hidden = new[] { "HardwareEx" };

            var page1 = new QUARORIOPropertyPage(printObjs, null, null, false, groups, hidden);

            // Pages two and three show the caliset-creation properties and the measurement
            // settings, each under one group named after its object.
            var page2 = new QUARORIOPropertyPage(
                new object[] { this.CaliWizard.CalisetCreationSettings.CalisetCreationProperties }, null, null, false, new[] { "CalisetCreationProperties" });
            var page3 = new QUARORIOPropertyPage(
                new object[] { this.CaliWizard.CalisetCreationSettings.CalisetCreationMeasurement }, null, null, false, new[] { "CalisetCreationMeasurement" });

            var pageList = new[] { page1, page2, page3 };
            _propertyEditor.PropertyObjectArray = pageList;
            _propertyEditor.OnPropertyValueChanged += PropertyValueChanged;

            // Validation runs after the pages are set so the warning matches the settings just
            // shown.
            ValidateAndUpdateWarning();
        }

        private void ValidateAndUpdateWarning() {
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult res = this.CaliWizard.ValidateSettings();
            UpdateWarning(res);
        }

        /// <summary>
        /// Maps a result to one of three states. Success hides the icon and clears the message. A
        /// warning shows the message but leaves Next enabled. An error shows the message and
        /// disables Next.
        /// </summary>
        private void UpdateWarning(QUARORIO.CPTypes.QuarorioResult.IQuarorioResult res) {
            if (res.Succeeded) {
                _errorPictureBox.Visible = false;
                _lblValidationError.Text = string.Empty;
                NextEnabled(true);
            } else if (res.IsWarning) {
                _errorPictureBox.Image = QUARORIO.Controls.Properties.Resources.imgWarning;
                _errorPictureBox.Visible = true;
                _lblValidationError.Text = res.UserMessage;
                NextEnabled(true);
            } else {
                _errorPictureBox.Image = QUARORIO.Controls.Properties.Resources.imgError;
                _errorPictureBox.Visible = true;
                _lblValidationError.Text = res.UserMessage;
                NextEnabled(false);
            }
        }

        /// <summary>
        /// Stores the choice in the wizard and revalidates so the warning matches the new setting.
        /// </summary>
        void IgnoreOpenColorCB_CheckStateChanged(object sender, EventArgs e) {
            this.CaliWizard.IgnoreOpenColor = _ignoreOpenColorCB.Checked;
            ValidateAndUpdateWarning();
        }
        void BtnFindInstr_Click(object sender, EventArgs e) {
            FindInstruments(false);
        }
        /// <summary>
        /// Locks the whole step and Next while detection runs; the completion handler restores the
        /// controls and the cursor, but Next comes back only through validation. The flag reaches
        /// LoadDevices as e.Argument.
        /// </summary>
        private void FindInstruments(bool initial) {
            SetCursor(Cursors.WaitCursor);
            SetEnabled(this, false);
            NextEnabled(false);
            _bgwFindInstrument.RunWorkerAsync(initial);
        }

        #endregion

        #region bgwFindInstrument

        /// <summary>
        /// Runs on the worker thread and returns without searching if Cancel was already called.
        /// Exceptions are logged and rethrown so the completion handler receives them in e.Error.
        /// </summary>
        private void bgwFindInstrument_DoWork(object sender, DoWorkEventArgs e) {
            try {
                // Applies the application language to the worker thread before any text is
                // produced during detection.
                CPTypes.LanguageUtil.SetThreadLanguage();

                if (_cancellationPending) {
                    return;
                }
                e.Result = LoadDevices((bool)e.Argument);
            } catch (Exception ex) {
                Logging.LogException(ex);
                throw;
            }
        }

        /// <summary>
        /// Runs on the UI thread. The outcome is a warning if the worker was cancelled and an error
        /// if it threw. If it returned a list, the outcome is an error when nothing was found and
        /// Cancel was not requested, preferring the last searcher's message over the timeout text.
        /// The list goes to SetMeasureDevices even when empty.
        /// </summary>
        private void bgwFindInstrument_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result;

            if (e.Cancelled) {
                result = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomWarning(QUARORIO.Dialogs.CaliWizard.Properties.Resources.OperationCancelled);
            } else if (e.Error != null) {
                result = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(e.Error.Message);
            } else {
                QUARORIOPropertyItemCollection tagList = (QUARORIOPropertyItemCollection)e.Result;

                if (tagList.Count == 0 && !_cancellationPending) {
                    if (_deviceSearcher == null || string.IsNullOrEmpty(_deviceSearcher.ErrorMessage)) {
                        result = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(QUARORIO.Dialogs.CaliWizard.Properties.Resources.CCW_DeviceSearchTimedOutMessage);
                    } else {
                        result = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(_deviceSearcher.ErrorMessage);
                    }
                } else {
                    result = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
                }

                this.SetMeasureDevices(tagList);
            }

            // The detection error is applied after SetMeasureDevices, whose validation would
            // otherwise replace it; on success the validation result stays on screen.
            SetEnabled(this, true);
            SetCursor(Cursors.Arrow);
            if (!result.Succeeded) {
                UpdateWarning(result);
            }
        }

        /// <summary>
        /// Builds the list of devices that respond. On an initial load with a device already
        /// chosen, only that device is tried, under the display name of the first allowed entry
        /// with the same device type and UV setting. If it is detected, the full scan is skipped;
        /// otherwise every allowed device is tried in order.
        /// </summary>
        private QUARORIOPropertyItemCollection LoadDevices(bool initialLoad) {
            List<MeasDeviceTagInfo> devices = new List<MeasDeviceTagInfo>();
            string measDeviceName;
            // Stays true, meaning a full scan is needed, unless the targeted attempt detected a
            // device.
            bool isDeviceTagInList = true;

            if (initialLoad) {
                GenericTrace.StaticTrace(this, TraceLevels.Info, "Start detection ...");
            } else {
                GenericTrace.StaticTrace(this, TraceLevels.Info, "Restart detection ...");
            }

            if (initialLoad && this.CaliWizard.MeasureDevice != null) {
                foreach (QUARORIOPropertyItem tag in this.CaliWizard.AllowedDevices) {
                    if (_cancellationPending) {
                        break;
                    }

                    MeasDeviceTagInfo deviceTag = tag.ItemValue as MeasDeviceTagInfo;
                    measDeviceName = tag.DisplayName;

                    if (deviceTag.DeviceType.Equals(this.CaliWizard.MeasureDevice.DeviceType)) {
                        // Entries without Settings are passed over here, so their UV value is
                        // never read.
                        if (deviceTag.MeasurementProperties.Settings != null && deviceTag.MeasurementProperties.Settings.UV == this.CaliWizard.MeasureDevice.MeasurementProperties.Settings.UV) {
                            AddDeviceToTheListWrapper(devices, this.CaliWizard.MeasureDevice, measDeviceName, ref _cancellationPending);
                            // Example: the chosen device answers, so devices.Count is 1 and this
                            // becomes false; if it fails, Count is 0 and the full scan follows.
                            isDeviceTagInList = devices.Count == 0;
                            break;
                        }
                    }
                }
            }

            QUARORIOPropertyItemCollection detectedDevices = new QUARORIOPropertyItemCollection();

            if (isDeviceTagInList) {
                if (!_cancellationPending) {
                    foreach (QUARORIOPropertyItem tag in this.CaliWizard.AllowedDevices) {
                        if (_cancellationPending) {
                            // A cancel during the full scan returns the collection while it is
                            // still empty, dropping any devices already found.
                            return detectedDevices;
                        }

                        MeasDeviceTagInfo deviceTag = tag.ItemValue as MeasDeviceTagInfo;
                        measDeviceName = tag.DisplayName;

                        AddDeviceToTheListWrapper(devices, deviceTag, measDeviceName, ref _cancellationPending);
                    }
                }
            }

            GenericTrace.StaticTrace(this, TraceLevels.Info, "Detection finished.");

            foreach (MeasDeviceTagInfo deviceTag in devices) {
                detectedDevices.Add(deviceTag.DisplayName, deviceTag);
            }
            return detectedDevices;
        }

        /// <summary>
        /// wrapper for AddDeviceToTheList. It's just for the logging and exception handling purpose.
        /// </summary>
        private void AddDeviceToTheListWrapper(List<MeasDeviceTagInfo> devices, MeasDeviceTagInfo deviceTag, string deviceName, ref bool cancellationPending) {
            GenericTrace.StaticTrace(this, TraceLevels.Info, "Device " + deviceName + " (" + deviceTag.DeviceType.Name + ") ... ");
            try {
                // Only the assignment is locked, so Cancel never waits for a running search yet
                // always reaches the searcher in use.
                lock (_deviceSearcherSync) {
                    _deviceSearcher = new MeasurementDeviceSearcher(devices, deviceTag, deviceName, _isWhiteLinearization);
                }
                // The flag is passed by reference, so the searcher reads the field itself and can
                // see a Cancel made during its run.
                _deviceSearcher.DoAddDeviceToTheList(ref cancellationPending);
            } catch (System.Exception ex) {
                // Exceptions are traced and swallowed so one failing device does not stop the scan
                // of the rest.
                GenericTrace.StaticTrace(this, ex, "device returned an exception: Aborted!");
            }
        }
        #endregion

        /// <summary>
        /// Limits the validation label to the width right of its left edge minus a 10-pixel margin,
        /// and height 0 leaves the height unbounded so long messages wrap. Example: width 700 and
        /// left 40 give 650. A width of zero or less is skipped.
        /// </summary>
        void CaliCreationWizardSettingStep_SizeChanged(object sender, EventArgs e) {
            int errorMsgWidth = this.Width - (int)_lblValidationError.Left - 10;
            if (errorMsgWidth > 0) {
                _lblValidationError.MaximumSize = new System.Drawing.Size(errorMsgWidth, 0);
            }
        }

        /// <summary>
        /// Detaches the work handler and disposes the worker; Dispose calls this whatever the
        /// disposing flag is.
        /// </summary>
        private void CleanUp() {
            _bgwFindInstrument.DoWork -= this.bgwFindInstrument_DoWork;
            _bgwFindInstrument.Dispose();
        }

        /// <summary>
        /// May be called from another thread. Sets the flag checked between devices and signals the
        /// running searcher, if any; the lock keeps the searcher from being swapped while it is
        /// being flagged.
        /// </summary>
        internal void Cancel() {
            _cancellationPending = true;

            lock (_deviceSearcherSync) {
                if (_deviceSearcher != null) {
                    _deviceSearcher.OuterCancellationPending = true;
                }
            }
        }

        #region ---------- override ----------------------------------------------------------------------------------
        protected override void Dispose(bool disposing) {
            CleanUp();
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
