/*
 * Provides the color conversion settings panel for a workflow, either in a CT form or, through
 * Create(true), in an LW form that can sync with CT. Init hands the dialog controller to the
 * control and to its five per-color-space Profile controls. Activate registers the control with
 * the controller's GUI updater. UpdateData moves onto the UI thread, reads the selected workflow's
 * ColorManagementSettings into the controls and applies admin mode. The PDF checkbox, the sync
 * checkbox and the ICC simulation file box write user changes back into the LW or CT preprocess
 * set, while _sendChange stops the file box from echoing loaded values back during filling.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Boundaries;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.Dialog;
using QUARORIO.Types;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using BasicTools.Help;

namespace QUARORIO.CP.Workflow.ColorManagement
{
    [QUARORIOContextHelp("31")]
    public partial class ConversionCTLW : UserControl, IControlExtender, IDialogControlInit<IWorkflowElement>
    {
        #region Variables

        /// <summary>
        /// Identifier reported through ControlID; Create replaces it with a second fixed value for
        /// the LW form, so the two forms report different IDs.
        /// </summary>
        private Guid _controlID = new Guid("{308AB4A5-7E1C-487c-B931-0D4EE97627E3}");

        /// <summary>
        /// Update groups returned by GroupIDList; the constructor adds UpdateGroup.CM, and the list
        /// cannot be replaced because the setter throws.
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();

        /// <summary>
        /// Stays null until Init. While null, the selection helpers return empty lists and Activate
        /// and DeActivate do nothing, but SetupAdminMode reads its CPSystem, so Init must come
        /// before any refresh.
        /// </summary>
        private IDialogController<IWorkflowElement> _dialogControler;
        private IList<IWorkflowElement> _currentSelection = new List<IWorkflowElement>();

        /// <summary>
        /// True only for controls built by Create(true); selects the LW preprocess set for writes
        /// and keeps the ICC simulation file box disabled in EnableICCSimulationProfileHandler.
        /// </summary>
        private bool _isLW;
        /// <summary>
        /// Follows _checkBoxSyncWithCT in LW forms; true disables the PDF checkbox and all five
        /// profile controls.
        /// </summary>
        private bool _syncWithCT;
        /// <summary>
        /// Cleared while FillControlFromEntity runs so that file box updates made during filling
        /// are not written back to the workflow; only the file box handler checks it.
        /// </summary>
        private bool _sendChange;
        #endregion

        /// <summary>
        /// The designer creates every profile with csCMYK and a generic domain caption, so the
        /// constructor gives each one its own color space, localized caption and the shared ICC
        /// enable callback.
        /// </summary>
        public ConversionCTLW()
        {
            // Must run first, because it creates the profile controls and file box configured
            // below.
            InitializeComponent();
            _groupIDList.Add(UpdateGroup.CM);

            //output status line characteristics
            _profileCMYK.ColourDomainString = Localized.Resources.Properties.Resources.CMYK;
            _profileRGB.ColourDomainString = Localized.Resources.Properties.Resources.RGB;
            _profileLAB.ColourDomainString = Localized.Resources.Properties.Resources.LAB;
            _profileGray.ColourDomainString = Localized.Resources.Properties.Resources.Gray;
            _profileMultiColour.ColourDomainString = Localized.Resources.Properties.Resources.MultiColour;

            //output status line's types
            _profileMultiColour.ColorDomain = ColorSpace.csMulti;
            _profileLAB.ColorDomain = ColorSpace.csLAB;
            _profileGray.ColorDomain = ColorSpace.csGray;
            _profileRGB.ColorDomain = ColorSpace.csRGB;
            _profileCMYK.ColorDomain = ColorSpace.csCMYK;

            //For enable/disable icc file input and proof cond-label for LW and CT
            _profileCMYK.EnableICCSimulationProfileHandler = EnableICCSimulationProfileHandler;
            _profileRGB.EnableICCSimulationProfileHandler = EnableICCSimulationProfileHandler;
            _profileLAB.EnableICCSimulationProfileHandler = EnableICCSimulationProfileHandler;
            _profileGray.EnableICCSimulationProfileHandler = EnableICCSimulationProfileHandler;
            _profileMultiColour.EnableICCSimulationProfileHandler = EnableICCSimulationProfileHandler;
        }

        /// <summary>
        /// Callback handed to every Profile control. The file box can be enabled only when at least
        /// one enabled profile is in manual mode and the control is not LW; otherwise the displayed
        /// file name is cleared. When a workflow is selected, its CT print condition file name is
        /// shown, and the box stays editable only while that name is empty.
        /// </summary>
        public void EnableICCSimulationProfileHandler(bool enable, String fileName)
        {
            bool check = false;
            // Example: CMYK enabled but not manual and RGB enabled and manual gives check = true;
            // if every profile is disabled or not manual, check stays false.
            if ((_profileCMYK.Enabled && _profileCMYK.IsManual)
                || (_profileRGB.Enabled && _profileRGB.IsManual)
                || (_profileLAB.Enabled && _profileLAB.IsManual)
                || (_profileGray.Enabled && _profileGray.IsManual)
                || (_profileMultiColour.Enabled && _profileMultiColour.IsManual))
                check = true;

            // LW forms never enable the box here, whatever check is; the loop below also keeps it
            // disabled for LW.
            if (_isLW) _openFileBoxICCSimulationProfile.Enabled = false;
            else _openFileBoxICCSimulationProfile.Enabled = check;

            if (!(check))
            {
                _openFileBoxICCSimulationProfile.fileName = String.Empty;
                return;
            }
            
            // GetSelection returns an empty list only before Init, so without a controller the
            // file name is cleared and nothing more is done.
            IList<IWorkflowElement> currentSelection = GetSelection();
            if (currentSelection == null || currentSelection.Count == 0)
            {
                _openFileBoxICCSimulationProfile.fileName = String.Empty;
                return;
            }
            
            IList<IWorkflow> workflowCollection = null;       
            workflowCollection = GetSelectedWorkflowCollection();

            // At most one workflow comes back, so a single pass decides the result: a non-empty
            // name disables the box, and an empty one enables it outside LW.
            foreach (IWorkflow currentWorkflow in workflowCollection)
            {
                string FileName = String.Empty;
                // Reads the CT preprocess set, in LW forms as well.
                FileName = currentWorkflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName;

                _openFileBoxICCSimulationProfile.fileName = FileName;

                if (FileName == String.Empty && !_isLW)
                    _openFileBoxICCSimulationProfile.Enabled = true;
                else
                    _openFileBoxICCSimulationProfile.Enabled = false;
            }
        }

        /// <summary>
        /// Creates the ConversionCTLW control, as LW version if requested
        /// </summary>
        public static ConversionCTLW Create(bool lwMode)
        {
            ConversionCTLW control = new ConversionCTLW();
            // LW form: shows the sync checkbox, starts unsynced, swaps in the LW control ID, flags
            // all five profiles as LW and disables the ICC simulation label and file box.
            if (lwMode)
            {
                control._checkBoxSyncWithCT.Visible = true;
                control._isLW = true;
                control._syncWithCT = false;
                control._controlID = new Guid("{4DFBD95A-94D9-4a22-9654-88C7999D9741}");
                control._profileCMYK.IsLW = control._profileRGB.IsLW = control._profileLAB.IsLW =
                    control._profileGray.IsLW = control._profileMultiColour.IsLW = true;
                control.EnableICCSimulationProfile(false);
            }
            return control;
        }

        #region IControlExtender Members

        // <summary>
        // Gets the ControlID
        // </summary>
        public Guid ControlID
        {
            get
            {
                return _controlID;
            }
        }

        /// <summary>
        /// Gets a list of IDs's which decide when the control must be updated
        /// </summary>
        public List<UpdateGroup> GroupIDList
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
        /// Always reports false; assigning it throws.
        /// </summary>
        public bool UICheckerEnable
        {
            get { return false; }
            set { throw new Exception("The method or operation is not implemented."); }
        }
        /// <summary>
        /// Update control - is used to fill the values of control from an entity
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            // Routes through RefreshControls so the fill always runs on the UI thread, with admin
            // mode applied afterwards.
            RefreshControls(this, new EventArgs());
        }

        /// <summary>
        /// When called from another thread, it re-posts itself with BeginInvoke and returns; the
        /// posted call then runs on the UI thread and fills the controls.
        /// </summary>
        private void RefreshControls(object sender, EventArgs eventArgs)
        {
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), new object[] { sender, eventArgs });
            }
            else if (invokeRequired.HasValue)
            {
                FillControlFromEntity();

                // Runs after filling. When AdminMode is false, the whole control is disabled,
                // which in WinForms also makes every child unusable whatever filling set on it.
                SetupAdminMode();
            }
        }

        private void SetupAdminMode()
        {
            this.Enabled = _dialogControler.CPSystem.AdminMode;
        }

        /// <summary>
        /// Initialize the control with the controller
        /// </summary>
        public void Init(IDialogController<IWorkflowElement> controller)
        {
            // Rejects a null controller. When an earlier controller is being replaced, the control
            // first logs out of that controller's GUI updater, so after Activate only the new
            // updater holds it.
            if (controller == null)
            {
                throw new ArgumentNullException();
            }
            if (_dialogControler != null)
                DeActivate();

            _dialogControler = controller;

            // All five profile controls share the same controller as this control.
            _profileCMYK.DialogControler = _profileRGB.DialogControler = _profileLAB.DialogControler = 
                _profileGray.DialogControler = _profileMultiColour.DialogControler = _dialogControler;
            
        }

        /// <summary>
        /// Adds this control to the Global System to be updated
        /// </summary>
        public void Activate()
        {
            // Without a controller there is no updater to log into, so Activate called before Init
            // does nothing.
            if (_dialogControler != null)
            {
                //add this object to the GUI refresh queue
                _dialogControler.GUIUpdater.LogIn(this);
                if (!Focused && CanFocus)
                    Focus();
            }
        }

        /// <summary>
        /// Removes this control from the Global System to be updated
        /// </summary>
        public void DeActivate()
        {
            if (_dialogControler != null)
            {
                _dialogControler.GUIUpdater.LogOut(this);
            }
        }

        #endregion

        /// <summary>
        /// The designer extender provider's update event refills directly, without the thread check
        /// and admin-mode step of RefreshControls.
        /// </summary>
        private void _controlExtenderProviderPreColorProcess_UpdateControls(object sender, EventArgs e)
        {
            FillControlFromEntity();
        }

        /// <summary>
        /// Only LW forms change enablement here; CT forms leave their controls as they are.
        /// </summary>
        private void EnableForContext()
        {
            if (_isLW)
            {
                EnableForLWContext();
            }
        }

        /// <summary>
        /// The two checks cover both values of _syncWithCT, so every call sets the PDF checkbox and
        /// all five profiles to the opposite of the sync state.
        /// </summary>
        private void EnableForLWContext()
        {
            if (_syncWithCT == true)
            {
                this.checkBoxPDF.Enabled = false;
                _profileCMYK.Enabled = false;
                _profileRGB.Enabled = false;
                _profileLAB.Enabled = false;
                _profileGray.Enabled = false;
                _profileMultiColour.Enabled = false;
            }
            if (_syncWithCT == false)
            {
                this.checkBoxPDF.Enabled = true;
                _profileCMYK.Enabled = true;
                _profileRGB.Enabled = true;
                _profileLAB.Enabled = true;
                _profileGray.Enabled = true;
                _profileMultiColour.Enabled = true;
            }
        }
        /// <summary>
        /// Loads the selected workflow into the controls. The PDF checkbox shows whether the
        /// current mode's conversion type is Tone. LW forms then refill the profiles, either
        /// editable or, when UseLWasCT is set, disabled. CT forms refill the profiles and decide
        /// the ICC simulation enablement from the device link setup. Any exception ends filling
        /// without a message.
        /// </summary>
        private void FillControlFromEntity()
        {                       
            // Cleared here and restored at the end, which is still reached after an exception
            // because the catch swallows it.
            _sendChange = false;
            try
            {
                IList<IWorkflow> workflowCollection = GetSelectedWorkflowCollection();
               
                foreach (IWorkflow currentWorkflow in workflowCollection)
                {
                    ConversionType pdfType = ConversionType.CPToneless;

                    if (_isLW == true)
                        pdfType = currentWorkflow.ColorManagementSettings.LWPreprocessSet.CurrentConversionType;
                    else
                        pdfType = currentWorkflow.ColorManagementSettings.CTPreprocessSet.CurrentConversionType;

                    // Setting Checked raises checkBoxPDF_CheckedChanged when the value changes.
                    // That handler has no _sendChange guard, so it writes Tone or CPToneless back
                    // into the same preprocess set. Example: a loaded type other than Tone, with
                    // the box previously checked, unchecks it and stores CPToneless.
                    checkBoxPDF.Checked = pdfType == ConversionType.Tone;

                    // Setting the sync checkbox raises OnCheckBoxSyncWithCTCheckedChanged. That
                    // sets _syncWithCT, which the branches below read, and writes UseLWasCT back
                    // before the inputs are disabled and refilled below.
                    if (_isLW)
                        _checkBoxSyncWithCT.Checked = currentWorkflow.ColorManagementSettings.UseLWasCT == true;

                    // This branch and the next are exclusive, because _syncWithCT follows the
                    // checkbox that was just set from UseLWasCT.
                    if (_isLW && !_syncWithCT)
                    {
                            _profileCMYK.FillControlFromEntity();
                            _profileRGB.FillControlFromEntity();
                            _profileLAB.FillControlFromEntity();
                            _profileGray.FillControlFromEntity();
                            _profileMultiColour.FillControlFromEntity();

                            SetICCSimulationProfile(currentWorkflow);
                    }

                    // Synced LW form: the inputs are locked first and then refilled, so they still
                    // show the current values.
                    if (_isLW && currentWorkflow.ColorManagementSettings.UseLWasCT == true)
                    {
                        checkBoxPDF.Enabled = false;
                        _profileCMYK.Enabled = false;
                        _profileRGB.Enabled = false;
                        _profileLAB.Enabled = false;
                        _profileGray.Enabled = false;
                        _profileMultiColour.Enabled = false;

                        _profileCMYK.FillControlFromEntity();
                        _profileRGB.FillControlFromEntity();
                        _profileLAB.FillControlFromEntity();
                        _profileGray.FillControlFromEntity();
                        _profileMultiColour.FillControlFromEntity();

                        SetICCSimulationProfile(currentWorkflow);
                    }
                    // CT form: the proof condition label and file box are enabled when any in-use
                    // profile is a device link, except in the single CMYK device link case
                    // detected below, which disables them.
                    if (!_isLW)
                    {
                        _profileCMYK.FillControlFromEntity();
                        _profileRGB.FillControlFromEntity();
                        _profileLAB.FillControlFromEntity();
                        _profileGray.FillControlFromEntity();
                        _profileMultiColour.FillControlFromEntity();

                        IColorPreprocessSet colorPreProcessEntity = currentWorkflow.ColorManagementSettings.CTPreprocessSet;
                        Boolean ProcessDeviceLink = false;

                        // Nested checks: CMYK is an in-use device link, RGB is not an in-use
                        // device link, and Gray, LAB and Multi are each unused or of device link
                        // type.
                        if (colorPreProcessEntity.CMYK.InUse && colorPreProcessEntity.CMYK.TypeOfProfile == ProfileType.DeviceLink)
                        {
                            if (!(colorPreProcessEntity.RGB.InUse && colorPreProcessEntity.RGB.TypeOfProfile == ProfileType.DeviceLink))
                            {
                                if (!colorPreProcessEntity.Gray.InUse || colorPreProcessEntity.Gray.TypeOfProfile == ProfileType.DeviceLink)
                                {
                                    if (!colorPreProcessEntity.LAB.InUse || colorPreProcessEntity.LAB.TypeOfProfile == ProfileType.DeviceLink)
                                    {
                                        if (!colorPreProcessEntity.Multi.InUse || colorPreProcessEntity.Multi.TypeOfProfile == ProfileType.DeviceLink)
                                        {
                                            // Confirms from the ICC data itself that the CMYK
                                            // input file is a device link; an empty file name or
                                            // missing info leaves ProcessDeviceLink false.
                                            ProfileCOMInfo profileComInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

                                            if (!String.IsNullOrEmpty(colorPreProcessEntity.CMYK.InputProfileICC))
                                            {
                                                profileComInfo.GetProfileInfo(colorPreProcessEntity.CMYK.InputProfileICC);
                                                if ((profileComInfo.OutParams != null) && (profileComInfo.OutParams.IccInfo != null) && profileComInfo.OutParams.IccInfo.IsDeviceLink)
                                                    ProcessDeviceLink = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Example: CMYK in use as a device link whose file reports IsDeviceLink,
                        // with everything else unused, disables label and box. If RGB is also an
                        // in-use device link, the nested checks fail, check is true and the else
                        // branch enables both.
                        if (ProcessDeviceLink)
                        {
                            _labelProofConditionICCSimulationProfile.Enabled = false;
                            _openFileBoxICCSimulationProfile.Enabled = false;
                        }
                        else
                        {
                            bool check = ((colorPreProcessEntity.CMYK.InUse && colorPreProcessEntity.CMYK.TypeOfProfile == ProfileType.DeviceLink) ||
                                    (colorPreProcessEntity.RGB.InUse && colorPreProcessEntity.RGB.TypeOfProfile == ProfileType.DeviceLink) ||
                                    (colorPreProcessEntity.Gray.InUse && colorPreProcessEntity.Gray.TypeOfProfile == ProfileType.DeviceLink) ||
                                    (colorPreProcessEntity.LAB.InUse && colorPreProcessEntity.LAB.TypeOfProfile == ProfileType.DeviceLink) ||
                                    (colorPreProcessEntity.Multi.InUse && colorPreProcessEntity.Multi.TypeOfProfile == ProfileType.DeviceLink));

                            _labelProofConditionICCSimulationProfile.Enabled = check;
                            _openFileBoxICCSimulationProfile.Enabled = check;
                        }
                        // Brings the file box in line with the CT print condition name, first
                        // clearing that name in the entity when no profile is in use.
                        SetICCSimulationProfile(currentWorkflow);
                    }
                }
            }
            catch (Exception)
            {

            }
            _sendChange = true;
        }

        /// <summary>
        /// LW only: stores the new sync state, writes it as UseLWasCT to the selected workflow and
        /// updates the enabled state of the inputs. It also runs when FillControlFromEntity sets
        /// the checkbox, and then it writes back the value just read.
        /// </summary>
        private void OnCheckBoxSyncWithCTCheckedChanged(object sender, EventArgs e)
        {
            if ( _isLW )
            {
                _syncWithCT = _checkBoxSyncWithCT.Checked;
            
                IList<IWorkflow> workflowCollection = GetSelectedWorkflowCollection();
                foreach ( IWorkflow currentWorkflow in workflowCollection )
                {
                    currentWorkflow.ColorManagementSettings.UseLWasCT = _syncWithCT;
                }
                EnableForContext();
            }
        }

        /// <summary>
        /// Maps the checkbox to the current preprocess set: checked stores Tone and unchecked
        /// stores CPToneless, in the LW set for LW forms and in the CT set otherwise.
        /// </summary>
        private void checkBoxPDF_CheckedChanged(object sender, EventArgs e)
        {                        
            IList<IWorkflow> workflowCollection = GetSelectedWorkflowCollection();
            
            foreach (IWorkflow currentWorkflow in workflowCollection)
            {
                if (checkBoxPDF.Checked)
                {
                    if (_isLW)
                        currentWorkflow.ColorManagementSettings.LWPreprocessSet.CurrentConversionType = ConversionType.Tone;
                    else
                        currentWorkflow.ColorManagementSettings.CTPreprocessSet.CurrentConversionType = ConversionType.Tone;
                }
                else
                {
                    if (_isLW)
                        currentWorkflow.ColorManagementSettings.LWPreprocessSet.CurrentConversionType = ConversionType.CPToneless;
                    else
                        currentWorkflow.ColorManagementSettings.CTPreprocessSet.CurrentConversionType = ConversionType.CPToneless;
                }
            }
        }

        /// <summary>
        /// Writes the chosen file to PrintConditionICCFileName of the LW or CT set, depending on
        /// the mode. It is skipped while _sendChange is false, so names loaded by filling are not
        /// stored again.
        /// </summary>
        private void OnOpenFileBoxICCSimulationProfileFileNameChanged(object sender, EventArgs e)
        {
           if ( !_sendChange )
                return;

            IList<IWorkflow> workflowCollection = new List<IWorkflow>();
            workflowCollection = GetSelectedWorkflowCollection();
            if (workflowCollection != null)
            {
                foreach (IWorkflow currentWorkflow in workflowCollection)
                {
                    if (_isLW)
                    { 
                        currentWorkflow.ColorManagementSettings.LWPreprocessSet.PrintConditionICCFileName = _openFileBoxICCSimulationProfile.fileName;
                    }
                    else
                        currentWorkflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName = _openFileBoxICCSimulationProfile.fileName;
                }
            }
        }
        /// <summary>
        /// Returns the controller's data root as a one-element list, or an empty list before Init.
        /// </summary>
        private IList<IWorkflowElement> GetSelection()
        {
            IList<IWorkflowElement> result = new List<IWorkflowElement>();
            
            if (_dialogControler == null)
                return result;
            
            result.Add(_dialogControler.SelectionProvider.DataRoot);
            return result;
        }

        /// <summary>
        /// Keeps the data root only when it is an IWorkflow, so the result has zero or one entry
        /// and every caller's loop runs at most once.
        /// </summary>
        private IList<IWorkflow> GetSelectedWorkflowCollection()
        {
            IList<IWorkflow> selectedWorkflowCollection = new List<IWorkflow>();
            
            if (_dialogControler == null)
                return selectedWorkflowCollection;
            
            IList<IWorkflowElement> yywsInOperation = new List<IWorkflowElement>();
            
            yywsInOperation.Add(_dialogControler.SelectionProvider.DataRoot);
            
            foreach (IWorkflowElement element in yywsInOperation)
            {
                if (element is IWorkflow)
                {
                    selectedWorkflowCollection.Add(element as IWorkflow);
                }
            }
            return selectedWorkflowCollection;
        }

        /// <summary>
        /// Uses the InUse state of the profile controls, not of the entity. Example: all five
        /// report not in use and the CT name is set, so the name is cleared in the workflow and the
        /// box shows an empty name.
        /// </summary>
        private void SetICCSimulationProfile(IWorkflow currentWorkflow)
        {
            Boolean isInUse = ( _profileCMYK.InUse || _profileRGB.InUse || _profileLAB.InUse || _profileGray.InUse || _profileMultiColour.InUse );
            
            //if none of the profiles is in use - set PrintConditionICCFileName empty
            if (!isInUse && !String.IsNullOrEmpty(currentWorkflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName))
                currentWorkflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName = String.Empty;

            // Shows the CT set's name in both CT and LW forms.
            _openFileBoxICCSimulationProfile.fileName = currentWorkflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName;
        }

        #region control extender provider

        //F1 opens the context help
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks F1 as handled so it is not processed further; other keys go to
            // the base handling.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null,this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Enables ICC Simulation File Text for setable or unsetable
        /// </summary>
        public void EnableICCSimulationProfile(bool enable)
        {
            // Create uses this to lock both controls for LW forms, while FillControlFromEntity
            // sets the same pair directly for CT forms.
            _labelProofConditionICCSimulationProfile.Enabled = enable;
            _openFileBoxICCSimulationProfile.Enabled = enable;
        }
        #endregion

        /// <summary>
        /// Disposes the designer's components container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The explicit IControlExtender members forward to the UserControl's own handle state and
        /// HandleCreated event.
        /// </summary>
        bool IControlExtender.IsHandleCreated
        {
            get { return IsHandleCreated; }
        }

        event EventHandler IControlExtender.HandleCreated
        {
            add { HandleCreated += value; }
            remove { HandleCreated -= value; }
        }
    }
}
