/*
 * Job dialog panel that lets the user switch a proof strip and a printer calibration strip on or
 * off for the current job, and choose each strip's measurement device, strip type and position,
 * plus a contone profile file for custom colour processes. Init must run first: it stores the
 * dialog controller, fills two combo controllers, binds the combos to their lists and wires a
 * two-way loop. In that loop a combo change sets the controller's selection, the controller raises
 * an event, and the handler mirrors the value back into the combo and into the job's strip
 * elements. UpdateData rereads the job and resets checkboxes and selections with m_inRefresh set,
 * so those handlers then move only the controls. Ticking a box with no strip present attaches a
 * strip-adding operation to the job, shows a progress dialog and waits for the bundler's
 * end-update callback, which closes the dialog and unsubscribes itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CP.Boundaries;
using QUARORIO.Controls;
using QUARORIO.CP.Definitions;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Controllers;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Labels;
using QUARORIO.Shared.Measurement;
using QUARORIO.CP.Printer;
using QUARORIO.Util.Interfaces;
using QUARORIO.CP.Dialogs;
using QUARORIO.CPTypes.ColorProcessing;
using ProfileType = QUARORIO.CPTypes.ColorProcessing.ProfileType;
using QUARORIO.CPTypes.Types;
using QUARORIO.Dialog;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.JobImageDlg.Job.LabelsAndStrips
{
    [QUARORIO.Tools.Attributes.QUARORIOContextHelp("6")]
    public partial class JobStrips : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        #region fields
        /// <summary>
        /// Set by Init and read by nearly every other member, so Init must run before UpdateData,
        /// Activate or any event handler.
        /// </summary>
        private IDialogController<IJobElement> _dialogController;

        /// <summary>
        /// Holds the proof-strip combo lists and the current selection; its change events drive
        /// both the proof combos and the job's proof strips.
        /// </summary>
        private JobProofStripComboController _proofStripCombosController = new JobProofStripComboController();
        /// <summary>
        /// Same role for the calibration strip, with its own lists, selection and events.
        /// </summary>
        private JobCaliStripComboController _caliStripCombosController = new JobCaliStripComboController();

        /// <summary>
        /// Fixed identifier handed out through ControlID.
        /// </summary>
        System.Guid _controlID = new System.Guid("{DCB03BDD-1E98-43f2-A80A-2F7EDDE76BA9}");
        /// <summary>
        /// Update groups this control declares through GroupIDList; filled once in the constructor
        /// and returned as the same list instance.
        /// </summary>
        List<QUARORIO.CP.Validation.UpdateGroup> _groupIDList = new List<QUARORIO.CP.Validation.UpdateGroup>();

        /// <summary>
        /// While true, handlers still mirror values into the controls but skip writing to job
        /// strips, adding or removing strips and tracking usage events; it is set across
        /// UpdateData's reload and across the abort path of the end-update callbacks.
        /// </summary>
        private bool m_inRefresh = false;        
        /// <summary>
        /// Non-null only while a strip-adding operation is pending; AddJobStrip and
        /// GetOrAddProofJobStrip refuse to start another until Bundler_OnEndUpdate clears it.
        /// </summary>
        private ProgressDialog _progressDialog;        
        
        /// <summary>
        /// In read-only mode UpdateData loads strip selections only when the matching checkbox is
        /// ticked and otherwise blanks the combos or unticks the box.
        /// </summary>
        private bool _readOnly;

        #endregion

        #region Properties

        /// <summary>
        /// Setting it does not refresh anything by itself; the next UpdateData or
        /// RefreshJobRelatedControls call applies it.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Builds the designer controls and fills the update group list; combo data is not bound
        /// here but in Init, once a dialog controller is known.
        /// </summary>
        public JobStrips()
        {
            InitializeComponent();
            _groupIDList.Add(QUARORIO.CP.Validation.UpdateGroup.Job);
            _groupIDList.Add(QUARORIO.CP.Validation.UpdateGroup.Printing);
            _groupIDList.Add(QUARORIO.CP.Validation.UpdateGroup.InternalColor);
            _groupIDList.Add(QUARORIO.CP.Validation.UpdateGroup.ProofStripCaliStrip);
            _groupIDList.Add(QUARORIO.CP.Validation.UpdateGroup.RipSoftware);
            _groupIDList.Add(QUARORIO.CP.Validation.UpdateGroup.RipSoftwareMediaInk);
            _groupIDList.Add(QUARORIO.CP.Validation.UpdateGroup.ColorTransformationDetails);
            _groupIDList.Add(QUARORIO.CP.Validation.UpdateGroup.PrinterMeasure);
            _groupIDList.Add(QUARORIO.CP.Validation.UpdateGroup.Language_Changed);

            // Filter and title come from localized resources and replace the empty strings the
            // designer assigns to the file box.
            m_openFileBoxProofStripProfile.dialogFilter = QUARORIO.Localized.Resources.Properties.Resources.Standard_MX4MX5Filter;
            m_openFileBoxProofStripProfile.dialogTitle = QUARORIO.Localized.Resources.Properties.Resources.Profile_Type_Profile;
        }
        #endregion

        #region Creator

        /// <summary>
        /// Returns a fresh instance with no controller attached; Init still has to be called before
        /// the control is used.
        /// </summary>
        public static JobStrips Create()
        {
            var jStrips = new JobStrips();

            return jStrips;
        }

        #endregion

        #region IDialogControlInit<IJobElement> Members

        /// <summary>
        /// Order matters here: the controller is stored first because RefreshJobRelatedControls
        /// reads it, the combo controllers are initialised before they are refreshed from the job,
        /// and every combo gets its DataSource before its SelectedValueChanged handler is attached,
        /// so binding the list does not run the handler.
        /// </summary>
        public void Init(IDialogController<IJobElement> controller)
        {
            _dialogController = controller;

            // The data root is cast to IJob and used without a null check, so Init expects the
            // selection root to be a job.
            var jobRoot = controller.SelectionProvider.DataRoot as IJob;

            // initialize the proofstrip combos
            _proofStripCombosController.Init(controller.CPSystem, jobRoot.IsEmbedded);
            // Both controllers receive the system and the embedded flag before
            // RefreshJobRelatedControls gives them the printer's measurement device and refreshes
            // the proof controller from the job.
            _caliStripCombosController.Init(controller.CPSystem, jobRoot.IsEmbedded);

            RefreshJobRelatedControls(jobRoot);

            #region Setup ProofStrip Controls

            //////////////////////////// FOR THE PROOF STRIPS //////////////////////////////////

            // ********** 1. ComboBox Measurement Device

            m_comboBoxProofStripMeasurementDevice.DataSource = _proofStripCombosController.MeasurementDevices;
            m_comboBoxProofStripMeasurementDevice.DisplayMember = JobProofStripComboController.MeasurementDeviceDisplayMember;
            m_comboBoxProofStripMeasurementDevice.ValueMember = JobProofStripComboController.MeasurementDeviceValueMember;
            m_comboBoxProofStripMeasurementDevice.SelectedValueChanged += new EventHandler(m_comboBoxProofStripMeasurementDevice_SelectedValueChanged);
            // Controller-to-control half of the loop: when the controller's device selection
            // changes, the combo is moved to match and the proof strips are updated.
            _proofStripCombosController.SelectedMeasurementDevice4ProofStripChanged += new EventHandler(m_combosController_SelectedMeasurementDeviceChanged);

            // ********** 2. ComboBox ProofStrip Type

            m_comboBoxProofStripType.DataSource = _proofStripCombosController.TheStripItem;
            m_comboBoxProofStripType.DisplayMember = JobProofStripComboController.StripNameDisplayMember;
            m_comboBoxProofStripType.ValueMember = JobProofStripComboController.StripNameValueMember;
            m_comboBoxProofStripType.SelectedValueChanged += new EventHandler(m_comboBoxProofStripType_SelectedValueChanged);
            // Strip type events run the same loop, matching combo entries by both ID and name.
            _proofStripCombosController.SelectedStripName4ProofStripChanged += new EventHandler(m_combosController_SelectedProofStripTypeChanged);

            // ********** 3. ComboBox ProofStrip Position

            m_comboBoxProofStripPosition.DataSource = _proofStripCombosController.StripPosition;
            m_comboBoxProofStripPosition.DisplayMember = JobProofStripComboController.StripPositionDisplayMember;
            m_comboBoxProofStripPosition.ValueMember = JobProofStripComboController.StripPositionValueMember;
            m_comboBoxProofStripPosition.SelectedValueChanged += new EventHandler(m_comboBoxProofStripPosition_SelectedValueChanged);

            // Position changes follow the same pattern, although EnableProofStrip keeps the
            // position combo disabled.
            _proofStripCombosController.SelectedStripPosition4ProofStripChanged += new EventHandler(m_combosController_SelectedProofStripPositionChanged);
            #endregion

            #region Setup CaliStrip Controls

            //////////////////////////// FOR THE CALI STRIPS //////////////////////////////////

            m_comboBoxPrinterCaliMeasurementDevice.DataSource = _caliStripCombosController.MeasurementDevices;
            // Calibration combos are bound here, but their handlers are attached only afterwards
            // in EnableCaliStripControls.
            m_comboBoxPrinterCaliMeasurementDevice.DisplayMember = JobCaliStripComboController.MeasurementDeviceDisplayMember;
            m_comboBoxPrinterCaliMeasurementDevice.ValueMember = JobCaliStripComboController.MeasurementDeviceValueMember;

            m_comboBoxPrinterCaliStripType.DataSource = _caliStripCombosController.TheStripItem;
            m_comboBoxPrinterCaliStripType.DisplayMember = JobCaliStripComboController.StripNameDisplayMember;
            m_comboBoxPrinterCaliStripType.ValueMember = JobCaliStripComboController.StripNameValueMember;

            m_comboBoxPrinterCaliStripPosition.DataSource = _caliStripCombosController.StripPosition;
            m_comboBoxPrinterCaliStripPosition.DisplayMember = JobCaliStripComboController.StripPositionDisplayMember;
            m_comboBoxPrinterCaliStripPosition.ValueMember = JobCaliStripComboController.StripPositionValueMember;

            EnableCaliStripControls();

            #endregion

            // The default proof profile folder from the settings is translated to an absolute path
            // and becomes the starting folder of the profile file dialog; the path type passed by
            // reference is not read again.
            string dialogPath = String.Empty;
            PathType type = PathType.FileSystem;
            controller.CPSystem.PathTranslator.TranslateToAbsolutePath(QUARORIO.CP.Properties.Settings.Default.Default_Proof_Profiles_Path, ref dialogPath, ref type);
            m_openFileBoxProofStripProfile.DefaultPathForOpenFileDlg = dialogPath;

            // RefreshJobRelatedControls set the checkbox states with their handlers detached, so
            // enablement is applied explicitly here from those states.
            EnableProofStrip(m_checkBoxProofStrip.Checked);
            EnablePrinterCaliStrip(m_checkBoxPrinterCaliStrip.Checked);
        }

        /// <summary>
        /// Syncs the two checkboxes with the job: the proof box is ticked when any proof strip
        /// exists and the calibration box when any calibration strip exists, and the proof box's
        /// enablement is derived from the job's images.
        /// </summary>
        private void RefreshJobRelatedControls(IJob jobRoot)
        {
            _proofStripCombosController.RefreshControls(jobRoot);
            // The printer is looked up from the job's printer entry and used without a null check,
            // so it must resolve in the pool; its instance measurement device goes to both combo
            // controllers.
            PrinterBase printer = _dialogController.CPSystem.SystemPools.PrinterPool.GetPrinter(jobRoot.Printer);
            _proofStripCombosController.PrinterMeasDev = printer.PrinterInstanceMeasDev;
            _caliStripCombosController.PrinterMeasDev = printer.PrinterInstanceMeasDev;

            // Handlers are detached so the Checked changes below only reflect the job and neither
            // add nor remove strips; they are reattached at the end. Removing works with a new
            // delegate because delegates compare equal by target and method.
            m_checkBoxPrinterCaliStrip.CheckedChanged -= new EventHandler(m_checkBoxPrinterCaliStrip_CheckedChanged);
            m_checkBoxProofStrip.CheckedChanged -= new EventHandler(m_checkBoxProofStrip_CheckedChanged);

            // Collects the image of every image frame found under the job.
            List<IImage> images = FrameUtil.GetImageFrames(jobRoot).ConvertAll(delegate(IJobElement elem)
            {
                return FrameUtil.GetImageFromFrame(elem);
            });

            // True when no image has a non-empty StandardDetailID, which also covers a job with no
            // image frames at all.
            bool hasPreviewImages = !images.Exists(delegate(IImage i)
            {
                return i.ColorProcess.StandardDetailID != Guid.Empty;
            });

            // a job without preview images cannot have proofstrips
            bool isProofStripChangeable = !hasPreviewImages || _readOnly;

            // first make the checkboxes enabled or not
            if (m_checkBoxProofStrip.Enabled != isProofStripChangeable)
            {
                // Example: one image with a non-empty StandardDetailID gives hasPreviewImages
                // false, so the box is enabled; if every image has an empty ID and the control is
                // not read-only, the box is disabled.
                m_checkBoxProofStrip.Enabled = isProofStripChangeable;
            }

            // Both processing types, JobProfileStrip and JobStandardStrip, count as proof strips.
            bool hasProofStrips = GetProofJobStrips().Count > 0;

            if (m_checkBoxProofStrip.Checked != hasProofStrips)
            {
                m_checkBoxProofStrip.Checked = hasProofStrips;
            }

            // Only JobCalibrationStrip elements count here.
            bool hasCaliStrips = GetCaliJobStrips().Count > 0;

            if (m_checkBoxPrinterCaliStrip.Checked != hasCaliStrips)
            {
                m_checkBoxPrinterCaliStrip.Checked = hasCaliStrips;
            }

            // Reattached in the same order they were removed, so each checkbox keeps exactly one
            // subscription.
            m_checkBoxPrinterCaliStrip.CheckedChanged += new EventHandler(m_checkBoxPrinterCaliStrip_CheckedChanged);
            m_checkBoxProofStrip.CheckedChanged += new EventHandler(m_checkBoxProofStrip_CheckedChanged);


        }

        /// <summary>
        /// Attaches the calibration combo handlers and controller events; Init calls it once, and
        /// calling it again would add duplicate subscriptions.
        /// </summary>
        private void EnableCaliStripControls()
        {
            m_comboBoxPrinterCaliMeasurementDevice.SelectedValueChanged += new EventHandler(m_comboBoxCaliStripMeasurementDevice_SelectedValueChanged);
            m_comboBoxPrinterCaliStripType.SelectedValueChanged += new EventHandler(m_comboBoxCaliStripType_SelectedValueChanged);
            m_comboBoxPrinterCaliStripPosition.SelectedValueChanged += new EventHandler(m_comboBoxCaliStripPosition_SelectedValueChanged);

            _caliStripCombosController.SelectedMeasurementDevice4CaliStripChanged += new EventHandler(m_combosController_SelectedCaliStripMeasurementDeviceChanged);
            _caliStripCombosController.SelectedStripName4CaliStripChanged += new EventHandler(m_combosController_SelectedCaliStripTypeChanged);
            _caliStripCombosController.SelectedStripPosition4CaliStripChanged += new EventHandler(m_combosController_SelectedCaliStripPositionChanged);
        }
        #endregion

        #region IDialogControlInit<IJobElement> Members


        /// <summary>
        /// Registers the control with the dialog's GUI updater and records an expand-strips usage
        /// event; DeActivate undoes the registration.
        /// </summary>
        public void Activate()
        {
            _dialogController.GUIUpdater.LogIn(this);
            _dialogController.CPSystem.Revulytics.TrackEvent(Revulytics.EventGroup.JOB, Revulytics.EventName.EXPAND_STRIPS);
        }

        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);
        }

        #endregion

        #region IControlExtender Members

        public Guid ControlID
        {
            get
            {
                return _controlID;
            }
        }

        /// <summary>
        /// The getter returns the live list, so a caller that changes it changes what the control
        /// declares.
        /// </summary>
        public List<QUARORIO.CP.Validation.UpdateGroup> GroupIDList
        {
            get
            {
                return _groupIDList;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// The getter always reports true.
        /// </summary>
        public bool UICheckerEnable
        {
            get
            {
                return true;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        #endregion

        #region EventHandler

        #region Proof Strip Enabling

        /// <summary>
        /// Ticking adds a proof strip when none exists; unticking removes the job's proof strip of
        /// the processing type that matches the job's colour process.
        /// </summary>
        private void m_checkBoxProofStrip_CheckedChanged(object sender, EventArgs e)
        {
            // Enablement follows the checkbox even during a refresh, so reloads keep the controls
            // in step with the box.
            EnableProofStrip(m_checkBoxProofStrip.Checked);

            if (m_inRefresh)
            {
                return;
            }

            if (m_checkBoxProofStrip.Checked)
            {

                // need to set up a new JobStrip

                GetOrAddProofJobStrip();

            }
            else
            {
                // need to remove this job strip

                IJobElement theJob = _dialogController.SelectionProvider.DataRoot;
                
                // Custom colour processes hold their proof strip as JobProfileStrip, the same type
                // GetOrAddProofJobStrip adds for them.
                if (theJob is IJob && (theJob as IJob).ColorProcess.IsCustom)
                {
                    _dialogController.CPSystem.JobManager.RemoveJobStripFromJob(StripProcessingType.JobProfileStrip, Guid.Empty, ref theJob);
                }
                else
                {
                    _dialogController.CPSystem.JobManager.RemoveJobStripFromJob(StripProcessingType.JobStandardStrip, Guid.Empty, ref theJob);
                }
            }

            // Usage tracking sits in its own try block so that any failure while building or
            // sending the event is only logged, and the strip change made above stands.
            try
            {
                StripInfo info = new StripInfo();

                info.IsStripChanged = true;
                // StripNo 1 marks the proof strip and 2 the calibration strip in these usage
                // events.
                info.StripNo = 1;
                info.Enabled = m_checkBoxProofStrip.Checked;
                info.StripName = _proofStripCombosController.SelectedStripItem.Name;
                info.StripType = StripProcessingType.JobStandardStrip.ToString();

                _dialogController.CPSystem.Revulytics.TrackEvent(Revulytics.EventGroup.JOB, Revulytics.EventName.UPDATE_STRIP, info);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Mirrors the proof handler for the calibration strip, but a strip is added only through
        /// this checkbox, never through a combo change.
        /// </summary>
        private void m_checkBoxPrinterCaliStrip_CheckedChanged(object sender, EventArgs e)
        {
            EnablePrinterCaliStrip(m_checkBoxPrinterCaliStrip.Checked);

            if (m_inRefresh)
            {
                return;
            }

            if (m_checkBoxPrinterCaliStrip.Checked)
            {
                // The calibration strip is built with the device, type and position now chosen in
                // the combos; Bundler_OnEndUpdateCaliStrip unchecks the box again on abort.
                if (GetCaliJobStrips().Count == 0)
                {
                    // A strip is added only when the job has none, so ticking the box again does
                    // not create a second calibration strip.
                    AddJobStrip(StripProcessingType.JobCalibrationStrip, StripType.printerCalibration,
                        _caliStripCombosController.SelectedMeasurementDevice, _caliStripCombosController.SelectedStripItem,
                        _caliStripCombosController.SelectedStripPosition, Bundler_OnEndUpdateCaliStrip);
                }
            }
            else
            {
                IJobElement theJob = _dialogController.SelectionProvider.DataRoot;
                // Calibration strips are removed without regard to the colour process, since only
                // one processing type is used for them.
                _dialogController.CPSystem.JobManager.RemoveJobStripFromJob(StripProcessingType.JobCalibrationStrip, Guid.Empty, ref theJob);
            }

            try
            {
                StripInfo info = new StripInfo();

                info.IsStripChanged = true;
                info.StripNo = 2;
                info.Enabled = m_checkBoxPrinterCaliStrip.Checked;
                info.StripName = _caliStripCombosController.SelectedStripItem.Name;
                info.StripType = StripProcessingType.JobCalibrationStrip.ToString();

                _dialogController.CPSystem.Revulytics.TrackEvent(Revulytics.EventGroup.JOB, Revulytics.EventName.UPDATE_STRIP, info);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Returns the job's proof strips. A job without one gets it added, built from the proof
        /// strip combos, as the job's pending operation; until the bundler has run it the list is
        /// empty, and the new strip already carries the combos' values.
        /// </summary>
        private List<IJobStrip> GetOrAddProofJobStrip()
        {
            List<IJobStrip> jobStrips = GetProofJobStrips();
            // A pending add, recognisable by an open progress dialog, also returns the current and
            // possibly empty list, so combo changes made during the wait do not queue a second
            // add.
            if (jobStrips.Count > 0 || _progressDialog != null)
            {
                return jobStrips;
            }

            // A root that is not a job gets the empty list and no strip.
            IJob job = _dialogController.SelectionProvider.DataRoot as IJob;
            if (job == null)
            {
                return jobStrips;
            }

            // Custom colour processes keep their proof strip as a ProfilingGenericStrip.
            StripProcessingType processingType = job.ColorProcess.IsCustom ? StripProcessingType.JobProfileStrip : StripProcessingType.JobStandardStrip;
            AddJobStrip(processingType, StripType.proofStandard, _proofStripCombosController.SelectedMeasurementDevice,
                _proofStripCombosController.SelectedStripItem, _proofStripCombosController.SelectedStripPosition, Bundler_OnEndUpdateProofStrip);

            return jobStrips;
        }

        /// <summary>
        /// Queues a strip creation on the job with the given settings and waits for the bundler to
        /// run it; onEndUpdate closes the progress dialog and handles an abort.
        /// </summary>
        private void AddJobStrip(StripProcessingType processingType, StripType stripType, Guid measurementDevice, ComboItem<Guid> stripItem,
            LabelStripPosition position, QUARORIO.CP.Validation.Interfaces.OnEndUpdateHandler<IJobElement> onEndUpdate)
        {
            IJob job = _dialogController.SelectionProvider.DataRoot as IJob;
            // Returns without action when the root is not a job or another add is still pending.
            if (job == null || _progressDialog != null)
            {
                return;
            }

            // Whether the chosen device measures internally is looked up from the device pool
            // before the operation is queued.
            bool measureInternal = _dialogController.CPSystem.SystemPools.MeasurementDevicePool.IsInternalMeasurementDevice(measurementDevice);

            // The progress dialog is parented to the containing form; its ShowProgress method
            // becomes the operation's progress callback and its Aborted flag is read at end
            // update.
            _progressDialog = new ProgressDialog();
            _progressDialog.SetupAndShow(FindForm(), QUARORIO.Localized.Resources.Properties.Resources.Strips, true);
            // Subscribed before ParameterChange so that this operation's end update reaches the
            // callback; the callback unsubscribes itself once it has handled that update or an
            // abort.
            _dialogController.Bundler.OnEndUpdate += onEndUpdate;

            ((QUARORIO.Caching.JobElements.IJobElementOperation)job).SetOperation(
                new QUARORIO.Caching.JobElements.JobElementOperationDelegate(_dialogController.CPSystem.JobManager.AddJobStripsToJobOperation),
                _progressDialog.ShowProgress, new List<QUARORIO.CP.Validation.UpdateGroup>(),
                processingType, measurementDevice, measureInternal, stripType, stripItem.Name, stripItem.ID, position,
                _dialogController.CPSystem.JobAccessor.CreateMeasurementTerms(), Guid.Empty, string.Empty, false, job);
            // Reports the job to the bundler as a parameter change in the JobElementOperation
            // group, after the operation has been attached to the job.
            _dialogController.Bundler.ParameterChange(this, new QUARORIO.CP.Proxy.ProxyArgs(job, QUARORIO.CP.Validation.UpdateGroup.JobElementOperation, 0));
        }

        /// <summary>
        /// End-update callback for a proof strip add; it stays subscribed through unrelated updates
        /// and detaches once its own update arrives or the user aborts.
        /// </summary>
        private void Bundler_OnEndUpdateProofStrip(Dictionary<QUARORIO.CP.Validation.UpdateGroup, List<IJobElement>> updateList, bool hasMoreUpdates)
        {
            bool isForMe = false;
            bool aborted = false;

            Bundler_OnEndUpdate(updateList, ref isForMe, ref aborted);

            if (isForMe || aborted)
            {
                _dialogController.Bundler.OnEndUpdate -= Bundler_OnEndUpdateProofStrip;

                if (aborted)
                {
                    // On abort the proof box keeps its state and only its enablement is reapplied,
                    // inside m_inRefresh so no handler writes to the job.
                    m_inRefresh = true;

                    EnableProofStrip(m_checkBoxProofStrip.Checked);

                    m_inRefresh = false;

                }

            }
        }

        /// <summary>
        /// End-update callback for a calibration strip add, detaching under the same rule as the
        /// proof callback.
        /// </summary>
        private void Bundler_OnEndUpdateCaliStrip(Dictionary<QUARORIO.CP.Validation.UpdateGroup, List<IJobElement>> updateList, bool hasMoreUpdates)
        {
            bool isForMe = false;
            bool aborted = false;

            Bundler_OnEndUpdate(updateList, ref isForMe, ref aborted);

            if (isForMe || aborted)
            {
                _dialogController.Bundler.OnEndUpdate -= Bundler_OnEndUpdateCaliStrip;

                if (aborted)
                {
                    m_inRefresh = true;

                    // On abort the box is unticked inside m_inRefresh, so its handler adjusts
                    // enablement without removing strips or sending a usage event.
                    m_checkBoxPrinterCaliStrip.Checked = false;
                    EnablePrinterCaliStrip(m_checkBoxProofStrip.Checked);

                    m_inRefresh = false;
                }
            }


        }

        /// <summary>
        /// Decides whether an end update belongs to the pending add: with no progress dialog both
        /// flags stay false, otherwise a null update list counts as a match and a non-null one
        /// matches only when it contains the Printing group.
        /// </summary>
        private void Bundler_OnEndUpdate(Dictionary<QUARORIO.CP.Validation.UpdateGroup, List<IJobElement>> updateList, ref bool isForMe, ref bool aborted)
        {
            if (_progressDialog == null)
            {
                return;
            }
            isForMe = true;
            aborted = false;

            if (updateList != null)
                isForMe = updateList.ContainsKey(QUARORIO.CP.Validation.UpdateGroup.Printing);
            aborted = _progressDialog.Aborted;

            if (isForMe || _progressDialog.Aborted)
            {
                // On a match or abort the data root is checked with SyncReflector before the
                // dialog is finished.
                SyncReflector.DoCheck(_dialogController.SelectionProvider.DataRoot);

                this._progressDialog.Finish(3000);
                // Clearing the dialog reopens the guard in AddJobStrip so a later add can start.
                this._progressDialog = null;
            }
        }

        #endregion

        #region ProofStrip Events

        #region MeasurementDevice

        /// <summary>
        /// Control-to-controller half of the loop for the proof device combo.
        /// </summary>
        private void m_comboBoxProofStripMeasurementDevice_SelectedValueChanged(object sender, EventArgs e)
        {
            // The selected value is null while the list is empty or the selection has been
            // cleared, as in UpdateData's read-only branch; unboxing null into a Guid would throw.
            if(m_comboBoxProofStripMeasurementDevice.SelectedValue == null)
            {
                return;
            }
        
           _proofStripCombosController.SelectedMeasurementDevice = (System.Guid)m_comboBoxProofStripMeasurementDevice.SelectedValue;
                       
        }

        /// <summary>
        /// Moves the combo to the controller's device, then, outside a refresh, writes that device
        /// and its internal-measurement flag into every proof strip.
        /// </summary>
        private void m_combosController_SelectedMeasurementDeviceChanged(object sender, EventArgs e)
        {
            // Runs before the m_inRefresh check so that selections loaded by UpdateData still
            // reach the combo.
            m_comboBoxProofStripMeasurementDevice.SelectedValue = _proofStripCombosController.SelectedMeasurementDevice;

            if (m_inRefresh)
            {
                return;
            }

            // May queue a new proof strip when none exists; in that case the returned list is
            // empty and the new strip already gets the combo's device.
            List<IJobStrip> jStripList = GetOrAddProofJobStrip();

            foreach(IJobStrip jStrip in jStripList)
            {
                jStrip.MeasureInternal = _dialogController.CPSystem.SystemPools.MeasurementDevicePool.IsInternalMeasurementDevice(_proofStripCombosController.SelectedMeasurementDevice);
                jStrip.MeasurementDevice = _proofStripCombosController.SelectedMeasurementDevice;
            }
        }
        #endregion

        #region StripType

        private void m_comboBoxProofStripType_SelectedValueChanged(object sender, EventArgs e)
        {
            if(m_comboBoxProofStripType.SelectedItem != null)
            {
                _proofStripCombosController.SelectedStripItem = (ComboItem<Guid>)m_comboBoxProofStripType.SelectedItem;
            }
        }

        /// <summary>
        /// Selects the combo entry equal to the controller's strip item, tracks the change, then
        /// writes the type into the proof strips.
        /// </summary>
        private void m_combosController_SelectedProofStripTypeChanged(object sender, EventArgs e)
        {
            // Fallback with an empty ID and empty name, used when no combo entry matches; below it
            // marks the strips as job defaults.
            ComboItem<Guid> stripItem = new ComboItem<Guid>(Guid.Empty, string.Empty);

            foreach (ComboItem<Guid> item in m_comboBoxProofStripType.Items)
            {
                // A match needs both ID and name to agree, and the first match wins.
                if(item.ID == _proofStripCombosController.SelectedStripItem.ID && item.Name == _proofStripCombosController.SelectedStripItem.Name)
                {
                    stripItem = item;
                    break;
                }
            }

            m_comboBoxProofStripType.SelectedItem = stripItem;

            if (m_inRefresh)
            {
                return;
            }
            try
            {
                StripInfo info = new StripInfo();

                info.IsStripChanged = true;
                info.StripNo = 1;
                // The Enabled value sent is the combo's enablement, not the checkbox state.
                info.Enabled = m_comboBoxProofStripType.Enabled;
                info.StripName = _proofStripCombosController.SelectedStripItem.Name;
                info.StripType = StripProcessingType.JobStandardStrip.ToString();

                _dialogController.CPSystem.Revulytics.TrackEvent(Revulytics.EventGroup.JOB, Revulytics.EventName.UPDATE_STRIP, info);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }

            List<IJobStrip> jStripList = GetOrAddProofJobStrip();

            foreach (IJobStrip jStrip in jStripList)
            {
                // An empty ID, from the job-strip entry or the fallback, makes the strip a job
                // default; any other ID makes it a shared type carrying the item's ID in
                // StripTypeID and the item's name in Name.
                if(stripItem.ID == Guid.Empty)
                {
                    jStrip.StripDefaultType = StripDefaultType.Job;
                }
                else
                {
                    jStrip.StripDefaultType = StripDefaultType.Shared;

                    if (jStrip.ID != stripItem.ID)
                        jStrip.StripTypeID = stripItem.ID;

                    if (jStrip.Name != stripItem.Name)
                        jStrip.Name = stripItem.Name;
                }
            }
        }
        #endregion

        #region StripPosition

        private void m_comboBoxProofStripPosition_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxProofStripPosition.SelectedValue == null)
            {
                return;
            }

            // The position combo's values are LabelStripPosition members, so the selected value is
            // cast straight to that enum.
            _proofStripCombosController.SelectedStripPosition = (LabelStripPosition)m_comboBoxProofStripPosition.SelectedValue;
        }

        /// <summary>
        /// Moves the combo to the controller's position and, outside a refresh, writes that
        /// position into every proof strip, adding one when none exists.
        /// </summary>
        private void m_combosController_SelectedProofStripPositionChanged(object sender, EventArgs e)
        {
            m_comboBoxProofStripPosition.SelectedValue = _proofStripCombosController.SelectedStripPosition;

            if (m_inRefresh)
            {
                return;
            }

            List<IJobStrip> jStripList = GetOrAddProofJobStrip();

            foreach(IJobStrip jStrip in jStripList)
            {
                jStrip.Position = _proofStripCombosController.SelectedStripPosition;
            }

        }

        #endregion

        /// <summary>
        /// Writes the chosen file as the contone profile of each proof strip, adding a strip first
        /// when none exists.
        /// </summary>
        private void m_openFileBoxProofStripProfile_FileNameChanged(object sender, EventArgs e)
        {
            if (m_inRefresh)
            {
                return;
            }

            List<IJobStrip> jStripList = GetOrAddProofJobStrip();
            
            foreach(IJobStrip jStrip in jStripList)
            {
                // First throws when a strip has no MxProfile, and the as-cast yields null when
                // that profile is not an IMX, so every proof strip is expected to carry an IMX
                // profile.
                IMX usedProfile = jStrip.ColorProcess.Profiles.First(delegate(IProfileBase item)
                { 
                    return item.ProfileType == ProfileType.MxProfile;
                }) as IMX;

                usedProfile.ContoneProfile = m_openFileBoxProofStripProfile.fileName;
            }
        }

        #endregion

        #region CaliStrip Events

        #region MeasurementDevice

        /// <summary>
        /// Unlike the proof device combo, this handler ignores changes during a refresh, so
        /// UpdateData's direct selection of the device does not feed back into the controller.
        /// </summary>
        private void m_comboBoxCaliStripMeasurementDevice_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_inRefresh)
            {   
                return;
            }

            if (m_comboBoxPrinterCaliMeasurementDevice.SelectedValue == null)
            {
                return;
            }
            
            _caliStripCombosController.SelectedMeasurementDevice = (System.Guid)m_comboBoxPrinterCaliMeasurementDevice.SelectedValue;
        }

        private void m_combosController_SelectedCaliStripMeasurementDeviceChanged(object sender, EventArgs e)
        {
            // The combo is moved only outside a refresh, which is why UpdateData also sets this
            // combo directly.
            if (m_inRefresh)
            {  
                return;
            }

            m_comboBoxPrinterCaliMeasurementDevice.SelectedValue = _caliStripCombosController.SelectedMeasurementDevice;

            // Only existing calibration strips are updated, and only those whose device differs;
            // nothing is added here.
            List<IJobStrip> jStripList = GetCaliJobStrips();
            
            foreach (IJobStrip jStrip in jStripList)
            {
                if(_caliStripCombosController.SelectedMeasurementDevice != jStrip.MeasurementDevice)
                {
                    jStrip.MeasureInternal = _dialogController.CPSystem.SystemPools.MeasurementDevicePool.IsInternalMeasurementDevice(_caliStripCombosController.SelectedMeasurementDevice);
                    jStrip.MeasurementDevice = _caliStripCombosController.SelectedMeasurementDevice;
                }
            }
        }
        #endregion

        #region StripType

        private void m_comboBoxCaliStripType_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxPrinterCaliStripType.SelectedItem != null)
            {
                _caliStripCombosController.SelectedStripItem = (ComboItem<Guid>)m_comboBoxPrinterCaliStripType.SelectedItem;
            }
        }

        /// <summary>
        /// Selects the matching calibration combo entry, tracks the change, then writes the type
        /// into the existing calibration strips.
        /// </summary>
        private void m_combosController_SelectedCaliStripTypeChanged(object sender, EventArgs e)
        {
            ComboItem<Guid> stripItem = new ComboItem<Guid>(Guid.Empty, string.Empty);

            // There is no break, so with several matching entries the last one wins.
            foreach (ComboItem<Guid> item in m_comboBoxPrinterCaliStripType.Items)
            {
                if (item.ID == _caliStripCombosController.SelectedStripItem.ID && item.Name == _caliStripCombosController.SelectedStripItem.Name)
                {
                    stripItem = item;
                }
            }

            m_comboBoxPrinterCaliStripType.SelectedItem = stripItem;

            if (m_inRefresh)
            {
                return;
            }

            try
            {
                StripInfo info = new StripInfo();

                info.IsStripChanged = true;
                info.StripNo = 2;
                info.Enabled = m_comboBoxPrinterCaliStripType.Enabled;
                info.StripName = _caliStripCombosController.SelectedStripItem.Name;
                info.StripType = StripProcessingType.JobCalibrationStrip.ToString();

                _dialogController.CPSystem.Revulytics.TrackEvent(Revulytics.EventGroup.JOB, Revulytics.EventName.UPDATE_STRIP, info);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }

            // Unlike the proof handler, an empty ID is written as it is, since calibration strips
            // have no job-default case here.
            List<IJobStrip> jStripList = GetCaliJobStrips();

            foreach (IJobStrip jStrip in jStripList)
            {
                if (jStrip.ID != stripItem.ID)
                    jStrip.StripTypeID = stripItem.ID;

                if (jStrip.Name != stripItem.Name)
                    jStrip.Name = stripItem.Name;
            }
        }
        #endregion

        #region StripPosition

        private void m_comboBoxCaliStripPosition_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_comboBoxPrinterCaliStripPosition.SelectedValue == null)
            {
                return;
            }
            _caliStripCombosController.SelectedStripPosition = (LabelStripPosition)m_comboBoxPrinterCaliStripPosition.SelectedValue;
        }

        /// <summary>
        /// Moves the combo before the refresh check, then writes the position into each existing
        /// calibration strip whose position differs.
        /// </summary>
        private void m_combosController_SelectedCaliStripPositionChanged(object sender, EventArgs e)
        {
            m_comboBoxPrinterCaliStripPosition.SelectedValue = _caliStripCombosController.SelectedStripPosition;

            if (m_inRefresh)
            {
                return;
            }

            List<IJobStrip> jStripList = GetCaliJobStrips();

            foreach (IJobStrip jStrip in jStripList)
            {
                if(jStrip.Position != _caliStripCombosController.SelectedStripPosition)
                {
                    jStrip.Position = _caliStripCombosController.SelectedStripPosition;
                }
            }

        }

        #endregion

        #endregion
        #endregion

        #region UI

        /// <summary>
        /// Runs from Dispose(true) before the designer components are disposed: DataSources are
        /// cleared to release the bindings to the controller lists, handlers and controller events
        /// are detached, then both controllers are disposed.
        /// </summary>
        private void CleanUp()
        {
            m_comboBoxProofStripMeasurementDevice.DataSource = null;
            m_comboBoxProofStripMeasurementDevice.SelectedValueChanged -= new EventHandler(m_comboBoxProofStripMeasurementDevice_SelectedValueChanged);
            _proofStripCombosController.SelectedMeasurementDevice4ProofStripChanged -= new EventHandler(m_combosController_SelectedMeasurementDeviceChanged);
            m_comboBoxProofStripType.DataSource = null;
            m_comboBoxProofStripType.SelectedValueChanged -= new EventHandler(m_comboBoxProofStripType_SelectedValueChanged);
            _proofStripCombosController.SelectedStripName4ProofStripChanged -= new EventHandler(m_combosController_SelectedProofStripTypeChanged);
            m_comboBoxProofStripPosition.DataSource = null;
            m_comboBoxProofStripPosition.SelectedValueChanged -= new EventHandler(m_comboBoxProofStripPosition_SelectedValueChanged);
            _proofStripCombosController.SelectedStripPosition4ProofStripChanged -= new EventHandler(m_combosController_SelectedProofStripPositionChanged);

            m_comboBoxPrinterCaliMeasurementDevice.DataSource = null;
            m_comboBoxPrinterCaliMeasurementDevice.SelectedValueChanged -= new EventHandler(m_comboBoxCaliStripMeasurementDevice_SelectedValueChanged);
            m_comboBoxPrinterCaliStripType.DataSource = null;
            m_comboBoxPrinterCaliStripType.SelectedValueChanged -= new EventHandler(m_comboBoxCaliStripType_SelectedValueChanged);
            m_comboBoxPrinterCaliStripPosition.DataSource = null;

            _proofStripCombosController.Dispose();
            _caliStripCombosController.Dispose();

            // A progress dialog still open for a pending add is disposed as well.
            if (this._progressDialog != null)
                this._progressDialog.Dispose();
        }

        /// <summary>
        /// Reloads the whole panel from the job: checkbox states, device lists, current selections
        /// and which strip controls are visible. It does nothing when the root is not a job.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            IJob jobRoot = _dialogController.SelectionProvider.DataRoot as IJob;

            if (jobRoot == null)
            {
                return;
            }

            // Set for the whole reload so that controller events raised by the selections below
            // only move the combos and never write back into the job.
            m_inRefresh = true;

            RefreshJobRelatedControls(jobRoot);

            #region Setup Controls for ProofStrips

            // get a list of jobstrips for the proofstrip update.
            List<IJobStrip> proofStripList = GetProofJobStrips();
            // Both lists are read after RefreshJobRelatedControls, which has already set the
            // checkboxes from the same data.
            List<IJobStrip> caliStripList = GetCaliJobStrips();

            #region ProofStrip Measurement Device
            // Maps each device type to one name; it is filled only for embedded jobs and stays
            // empty otherwise.
            Dictionary<MeasurementDeviceType, string> list = new Dictionary<MeasurementDeviceType, string>();
            Dictionary<MeasurementDeviceType, string> measurementDeviceTypeNames;

            if (jobRoot.IsEmbedded)
            {
                var allMDevices = _dialogController.CPSystem.SystemPools.MeasurementDevicePool.GetAllMeasurementDevices();

                foreach (MeasurementDeviceInfo device in allMDevices.Values)
                {
                    // The first device of each type supplies the name, and later devices of the
                    // same type are skipped.
                    if (!list.ContainsKey(device.DevType))
                    {
                        list.Add(device.DevType, device.Name);
                    }
                }
            
                _proofStripCombosController.MeasurementDeviceCollection = list;
            }

            // When not read-only the selections always load; in read-only mode they load only when
            // the proof box is ticked, and otherwise the three combos are blanked.
            if (!_readOnly || m_checkBoxProofStrip.Checked)
            {
                if (proofStripList.Count > 0)
                {
                    // Only the first proof strip is read; setting the controller properties raises
                    // the events whose handlers move the combos.
                    _proofStripCombosController.SelectedMeasurementDevice = proofStripList[0].MeasurementDevice;

                    // Example: for a list [JobEntry, A, B] where the first strip's colour process
                    // has an empty StandardDetailID, RemoveAt(0) leaves [A, B]; with a non-empty
                    // ID and the list [A, B], the job-strip entry is inserted again at index 0.
                    if (proofStripList[0].ColorProcess.StandardDetailID == Guid.Empty)
                    {
                        var comboItem = _proofStripCombosController.TheStripItem[0] as ComboItem<Guid>;

                        if (comboItem.ID == Guid.Empty)
                        {
                            _proofStripCombosController.TheStripItem.RemoveAt(0);
                        }
                    }
                    else
                    {
                        var comboItem = _proofStripCombosController.TheStripItem[0] as ComboItem<Guid>;

                        if (comboItem.ID != Guid.Empty)
                        {
                            _proofStripCombosController.TheStripItem.Insert(0, new ComboItem<Guid>(Guid.Empty, QUARORIO.CPTools.Controls.Properties.Resources.StripDefaultType_JobStrip));
                        }
                    }

                    // A job-default strip selects the empty-ID job-strip entry; any other strip
                    // selects the entry with its type ID and name.
                    if (proofStripList[0].StripDefaultType == StripDefaultType.Job)
                    {
                        _proofStripCombosController.SelectedStripItem = new ComboItem<Guid>(Guid.Empty, QUARORIO.CPTools.Controls.Properties.Resources.StripDefaultType_JobStrip);
                    }
                    else
                    {
                        _proofStripCombosController.SelectedStripItem = new ComboItem<Guid>(proofStripList[0].StripTypeID, proofStripList[0].Name);
                    }

                    _proofStripCombosController.SelectedStripPosition = proofStripList[0].Position;
                }
                else
                {
                    if (m_checkBoxProofStrip.Checked)
                    {
                        // we should select the inbuilt striptype
                        if (m_comboBoxProofStripType.SelectedValue == null || (Guid)m_comboBoxProofStripType.SelectedValue == Guid.Empty)
                        {
                            // Index 1 is the second entry; when the list starts with the job-strip
                            // entry, that is the first real strip type.
                            m_comboBoxProofStripType.SelectedIndex = 1;
                        }
                    }
                }

                // Separators are rebuilt on each refresh, and AddSeparator(1) is called only when
                // the list begins with the empty-ID job-strip entry; TheStripItem must hold at
                // least one item here.
                m_comboBoxProofStripType.ClearSeparators();
                var OComboItem = _proofStripCombosController.TheStripItem[0] as ComboItem<Guid>;
                if (OComboItem.ID == Guid.Empty)
                {
                    m_comboBoxProofStripType.AddSeparator(1);
                }
            }
            else
            {
                m_comboBoxProofStripMeasurementDevice.SelectedItem = null;
                m_comboBoxProofStripType.SelectedItem = null;
                m_comboBoxProofStripPosition.SelectedItem = null;
            }
            #endregion

            #endregion

            #region Setup Controls for CaliStrips

            // Device types for the calibration combo: a standard process takes them from its
            // calibration container's details, a custom one from every device in the pool, keeping
            // the first name for each type.
            measurementDeviceTypeNames = new Dictionary<MeasurementDeviceType, string>();

            if (!jobRoot.ColorProcess.IsCustom)
            {
                CaliContainer caliContainer = _dialogController.CPSystem.SystemPools.CaliContainers.Get(jobRoot.ColorProcess.CaliContainerID);

                foreach (CaliContainerDetail detail in caliContainer.Details)
                {

                    MeasurementDevice mDevice = detail.Measurement;

                    if (!measurementDeviceTypeNames.ContainsKey(mDevice.DeviceType))
                    {
                        measurementDeviceTypeNames.Add(mDevice.DeviceType, mDevice.DeviceTypeName);
                    }
                }
            }
            else
            {
                var allMDevices = _dialogController.CPSystem.SystemPools.MeasurementDevicePool.GetAllMeasurementDevices();

                foreach (MeasurementDeviceInfo device in allMDevices.Values)
                {
                    if (!measurementDeviceTypeNames.ContainsKey(device.DevType))
                    {
                        measurementDeviceTypeNames.Add(device.DevType, device.Name);
                    }
                }
            }

            if (jobRoot.IsEmbedded)
            {
                // Embedded jobs reuse the pool-wide list built for the proof combo above.
                _caliStripCombosController.MeasurementDeviceCollection = list;
            }
            else
            {
                _caliStripCombosController.MeasurementDeviceCollection = measurementDeviceTypeNames;
            }

            if (!_readOnly || m_checkBoxPrinterCaliStrip.Checked)
            {
                if (caliStripList.Count > 0)
                {
                    _caliStripCombosController.SelectedMeasurementDevice = caliStripList[0].MeasurementDevice;
                    // Set directly because the controller's device event skips updating the combo
                    // while m_inRefresh is true.
                    m_comboBoxPrinterCaliMeasurementDevice.SelectedValue = caliStripList[0].MeasurementDevice;

                    _caliStripCombosController.SelectedStripItem = new ComboItem<Guid>(caliStripList[0].StripTypeID, caliStripList[0].Name);
                    _caliStripCombosController.SelectedStripPosition = caliStripList[0].Position;

                    m_comboBoxPrinterCaliStripPosition.SelectedValue = caliStripList[0].Position;
                }
                else
                {
                    if (m_checkBoxPrinterCaliStrip.Checked)
                    {
                        // With no calibration strip the box is unticked, and its handler sees
                        // m_inRefresh, so it only disables the controls.
                        m_checkBoxPrinterCaliStrip.Checked = false;
                    }
                }
            }
            else
            {
                m_checkBoxPrinterCaliStrip.Checked = false;
                m_comboBoxPrinterCaliMeasurementDevice.SelectedItem = null;
                m_comboBoxPrinterCaliStripType.SelectedItem = null;
                m_comboBoxPrinterCaliStripPosition.SelectedItem = null;
            }
            #endregion

            #region set visibility for the controls

            // Custom colour processes hide all calibration controls and show the profile file box;
            // standard processes do the opposite.
            if (jobRoot.ColorProcess.IsCustom)
            {
                MakeCaliStripRelatedControlsVisible(false);

                m_labelProofStripColorprofileName.Visible = true;
                m_openFileBoxProofStripProfile.Visible = true;
                m_openFileBoxProofStripProfile.Enabled = true;

                m_labelProofStripColorprofileName.BringToFront();
                m_openFileBoxProofStripProfile.BringToFront();

                if (!_readOnly || m_checkBoxProofStrip.Checked)
                {
                    if (proofStripList.Count > 0 && proofStripList[0].ColorProcess != null)
                    {
                        // An MX profile's contone file stays editable; an ICC profile's input file
                        // and an MXN profile's contone file are shown with the box disabled; other
                        // profile types leave the box unchanged.
                        switch (proofStripList[0].ColorProcess.TypeOfProfile)
                        {
                            case ProfileType.MxProfile:

                                IMX mxProfile = proofStripList[0].ColorProcess.UsedProfile as IMX;
                                m_openFileBoxProofStripProfile.fileName = mxProfile.ContoneProfile;

                                break;
                            case ProfileType.ICCProfile:

                                IICC iccProfile = proofStripList[0].ColorProcess.UsedProfile as IICC;
                                m_openFileBoxProofStripProfile.fileName = iccProfile.InputProfile;
                                m_openFileBoxProofStripProfile.Enabled = false;

                                break;
                            case ProfileType.MxnProfile:

                                IMXN mxnProfile = proofStripList[0].ColorProcess.UsedProfile as IMXN;
                                m_openFileBoxProofStripProfile.fileName = mxnProfile.ContoneProfile;
                                m_openFileBoxProofStripProfile.Enabled = false;

                                break;
                        }
                    }
                }
                else
                {
                    // In read-only mode with the proof box unticked, the file box is cleared.
                    m_openFileBoxProofStripProfile.fileName = string.Empty;
                }
            }
            else
            {
                MakeCaliStripRelatedControlsVisible(true);

                m_checkBoxPrinterCaliStrip.BringToFront();

                m_labelProofStripColorprofileName.Visible = false;
                m_openFileBoxProofStripProfile.Visible = false;
            }

            #endregion
            // Cleared without a finally block, so the flag stays set if anything above throws.
            m_inRefresh = false;
        }

        /// <summary>
        /// Shows or hides the calibration checkbox, combos and labels together.
        /// </summary>
        private void MakeCaliStripRelatedControlsVisible(bool visible)
        {
            m_checkBoxPrinterCaliStrip.Visible = visible;
            m_comboBoxPrinterCaliMeasurementDevice.Visible = visible;
            m_comboBoxPrinterCaliStripPosition.Visible = visible;
            m_comboBoxPrinterCaliStripType.Visible = visible;

            m_labelPrinterCaliMeasurementDevice.Visible = visible;
            m_labelPrinterCaliStripPosition.Visible = visible;
            m_labelPrinterCaliStripType.Visible = visible;
        }

        /// <summary>
        /// Proof strips are job strips of either proof processing type found anywhere under the
        /// data root.
        /// </summary>
        private List<IJobStrip> GetProofJobStrips()
        {
            return GetJobStrips(_dialogController.SelectionProvider.DataRoot, new List<StripProcessingType>()
                                                                                                    {
                                                                                                        StripProcessingType.JobProfileStrip, 
                                                                                                        StripProcessingType.JobStandardStrip
                                                                                                    });
        }

        private List<IJobStrip> GetCaliJobStrips()
        {
            return GetJobStrips(_dialogController.SelectionProvider.DataRoot, new List<StripProcessingType>()
                                                                                                    {
                                                                                                        StripProcessingType.JobCalibrationStrip
                                                                                                    });
        }

        /// <summary>
        /// Walks the tree depth first and adds an element's descendants before the element itself.
        /// Example: a job whose frame holds a JobStandardStrip S and a JobCalibrationStrip C
        /// returns [S] for the proof types and [C] for the calibration type.
        /// </summary>
        private List<IJobStrip> GetJobStrips(IJobElement element, List<StripProcessingType> types)
        {
            List<IJobStrip> jobStrips = new List<IJobStrip>();

            if (element is IChilds)
            {
                // now run through the list of it's childs to get the jobstrips
                foreach (IJobElement child in (element as IChilds).ReadOnlyChildsList)
                {
                    jobStrips.AddRange(GetJobStrips(child, types));
                }
            }

            if (element is IJobStrip && types.Contains((element as IJobStrip).TypeOfStripProcessing))
            {
                jobStrips.Add(element as IJobStrip);
            }

            return jobStrips;
        }

        /// <summary>
        /// The position combo stays disabled whatever the flag, while its label follows the flag.
        /// </summary>
        private void EnableProofStrip(bool enable)
        {
            m_labelProofStripMeasurementDevice.Enabled = enable;
            m_comboBoxProofStripMeasurementDevice.Enabled = enable;
            m_labelProofStripPosition.Enabled = enable;
            m_comboBoxProofStripPosition.Enabled = false;
            m_labelProofStripType.Enabled = enable;
            m_comboBoxProofStripType.Enabled = enable;

            //colorprofile
            m_labelProofStripColorprofileName.Enabled = enable;
            m_openFileBoxProofStripProfile.Enabled = enable;
        }

        /// <summary>
        /// As in EnableProofStrip, the calibration position combo stays disabled while its label
        /// follows the flag.
        /// </summary>
        private void EnablePrinterCaliStrip(bool enable)
        {
            m_labelPrinterCaliMeasurementDevice.Enabled = enable;
            m_comboBoxPrinterCaliMeasurementDevice.Enabled = enable;
            m_labelPrinterCaliStripPosition.Enabled = enable;
            m_comboBoxPrinterCaliStripPosition.Enabled = false;
            m_labelPrinterCaliStripType.Enabled = enable;
            m_comboBoxPrinterCaliStripType.Enabled = enable;
        }

        #endregion
        #region Context Help
        /// <summary>
        /// F1 opens context help for this control and returns true so the key counts as handled;
        /// every other key goes to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region StripInfo
        /// <summary>
        /// Payload of the strip update usage events; StripNo tells proof (1) from calibration (2),
        /// and StripType holds a StripProcessingType name.
        /// </summary>
        protected class StripInfo
        {
            public bool IsEnabledChanged;
            public bool IsStripChanged;
            public bool Enabled;
            public string StripName;
            public string StripType;
            public int StripNo;
        }
        #endregion
    }
}
