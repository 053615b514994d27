/*
 * Edits the proof-output part of a workflow's color-management settings: which standard is used,
 * the custom profile file, rendering intent, embedded-ICC use, proof type and post-process
 * sharpening. A refresh fills the controls from the workflow at the selection provider's DataRoot.
 * User edits go straight back into that workflow's ColorManagementSettings. Init must run before
 * Activate or any refresh, because almost every method dereferences _dialogControler. Refreshes
 * arrive through UpdateData once Activate has logged the control in with the GUI updater, and the
 * shared _sendChange flag stops the edit handlers from writing while a refresh fills the controls.
 * The nested ComboController owns the BindingSources behind the standard, proof-type, intent and
 * embedded combos.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BasicTools;
using BasicTools.Help;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.Controls;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.QuarorioComboBoxes;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Properties;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Tools;
using QUARORIO.CP.UIChecking;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.CommonComparer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Dialog;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.Util.Interfaces;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Workflow.ColorManagement
{
    /// <summary>
    /// Lifecycle: the constructor builds the combo bindings, Init attaches a dialog controller,
    /// Activate and DeActivate log in and out with its GUI updater, and Dispose logs out and
    /// releases the bindings.
    /// </summary>
    [QUARORIOContextHelp("30")]
    public class ProofOutput : UserControl, IControlExtender, IDialogControlInit<IWorkflowElement>
    {
        /// <summary>
        /// Set only by Init and null until then; it supplies CPSystem, SelectionProvider,
        /// GUIUpdater and Bundler to nearly every method here, and most of them use it without a
        /// null check.
        /// </summary>
        private IDialogController<IWorkflowElement> _dialogControler;
        /// <summary>
        /// Created by InitCombos, which the constructor calls only outside design mode; Init sets
        /// its SystemPools, so Init relies on it already existing.
        /// </summary>
        private ComboController _stdComboController = null;
        /// <summary>
        /// Padding strings for the printer list: each row starts with four spaces, and its columns
        /// are separated by tabs.
        /// </summary>
        private const string FOUR_SPACES_STR = "    ";
        private const string TAB_STR = "\t";
        /// <summary>
        /// Fixed identifier returned through ControlID for the update-observer interface.
        /// </summary>
        Guid _controlID = new Guid("{0CFF5454-B1F5-4e6d-B73D-B7258E226FFE}");
        /// <summary>
        /// Held false while FillControlFromEntity pushes model values into the controls, so the
        /// change handlers that test it return early instead of writing those values back. It is
        /// set true only when a fill reaches its end.
        /// </summary>
        private bool _sendChange = false;

        /// <summary>
        /// Update groups this observer registers for; Init appends Image_ColorProcessSettings on
        /// every call and does not check for duplicates.
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        /// <summary>
        /// True until the first fill has loaded standards and printers and bound the standard
        /// combo; later fills reuse the cached collections below.
        /// </summary>
        private bool _firstTime = true;
        /// <summary>
        /// Cache filled once by GetStandardsAndInstalledPrinters; FillControlFromEntity casts it to
        /// List&lt;Standard.Standard&gt; to sort it, so the returned object must be that concrete
        /// type.
        /// </summary>
        private IList<Standard.Standard> _standardCollection;
        private IList<PrinterBase> _printerCollection;

        /// <summary>
        /// Win32 vertical-scroll message, sent with the SB_TOP code after text is appended, so the
        /// printer list shows its first line rather than the end where AppendText leaves the caret.
        /// </summary>
        private const uint WM_VSCROLL = 0x0115;
        private const int SB_TOP = 6;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _labelStd;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelProfile;
        private QUARORIO.CP.QuarorioComboBoxes.QuarorioComboBoxWithRecentItems comboStandard;
        private QUARORIO.Controls.QuarorioSeparatorComboBox comboProofType;
        private System.Windows.Forms.Label labelIntent;
        private QUARORIO.Controls.QuarorioSeparatorComboBox comboIntent;
        private System.Windows.Forms.Label labelProofType;
        private System.Windows.Forms.Label labelSettings;
        private QUARORIO.Controls.OpenFileBox fileBoxStandard;
        private QUARORIO.Dialog.ControlExtenderProvider controlExtenderProviderStd;
        private QUARORIO.Dialog.ControlExtenderProvider controlExtenderProviderJob;
        private QUARORIO.Dialog.ControlExtenderProvider controlExtenderProviderImage;
        private System.Windows.Forms.Panel panelStd;
        /// <summary>
        /// Holds the profile file box, intent combo and embedded combo; EnableControlForContext
        /// makes it visible only while Custom (Guid.Empty) is the selected standard.
        /// </summary>
        private System.Windows.Forms.Panel panelStdCustom;
        private System.Windows.Forms.CheckBox _sharpnessCheckBox;
        private QUARORIO.Controls.SharpeningParameterControl _sharpeningParameterControl;
        /// <summary>
        /// Read-only list of printer, paper and (for a selected standard) version rows, rebuilt on
        /// every fill.
        /// </summary>
        private System.Windows.Forms.TextBox _availablePrinterMediaVersion4StandardTextBox;
        private QUARORIO.Controls.QuarorioSeparatorComboBox comboEmbedded;
        /// <summary>
        /// Info button that CheckOpenColorStandardUsage shows or hides; clicking it opens the color
        /// dialog for the selected standard.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxInfo;

        #region ctor

        /// <summary>
        /// The combos are bound to the controller's BindingSources here, but the standard list
        /// stays empty until the first FillControlFromEntity calls SetStandard.
        /// </summary>
        public ProofOutput()
        {
            InitializeComponent();
            if (DesignMode == false)
            {
                InitCombos();
                fileBoxStandard.dialogFilter = Resources.Workflow_Dialog_ColorManagement_ProofOutput_FileBoxStandardDlg_Filter;
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null controller. A previously attached controller is
        /// logged out of its GUI updater before it is replaced, so one control is never registered
        /// with two updaters.
        /// </summary>
        public void Init(IDialogController<IWorkflowElement> dialogControler)
        {
            if (null == dialogControler) throw new ArgumentNullException();
            //Deactivate old dialogControler
            if (null != _dialogControler) DeActivate();
            //Save the new dialogControler
            _dialogControler = dialogControler;

            // Pools are handed over before InitUIChecker and before any refresh, because later
            // steps read standards, printers and calisets from them.
            _stdComboController.SystemPools = _dialogControler.CPSystem.SystemPools;
            _groupIDList.Add(UpdateGroup.Image_ColorProcessSettings);
            InitUIChecker();

            //set browss Folder
            var defaultPath = string.Empty;
            // defaultPath and pathType go in by ref; whatever TranslateToAbsolutePath leaves in
            // defaultPath for the configured ICC profile folder becomes the file dialog's start
            // folder.
            var pathType = PathType.Relative;
            _dialogControler.CPSystem.PathTranslator.TranslateToAbsolutePath(Settings.Default.Default_ICC_Profiles_path, ref defaultPath, ref pathType);
            fileBoxStandard.DefaultPathForOpenFileDlg = defaultPath;
        }

        /// <summary>
        /// Does nothing before Init. Logging in with the GUI updater is what later brings
        /// UpdateData calls; focus is taken only if the control can take it and does not already
        /// have it.
        /// </summary>
        public void Activate()
        {
            if (_dialogControler != null)
            {
                _dialogControler.GUIUpdater.LogIn(this);
                if(!Focused && CanFocus)
                    Focus();
            }
        }

        /// <summary>
        /// Also called by Init, when a controller is replaced, and by Dispose; it does nothing
        /// while no controller is attached.
        /// </summary>
        public void DeActivate()
        {
            if (_dialogControler != null) _dialogControler.GUIUpdater.LogOut(this);
        }
        #endregion ctor

        #region IUpdateObserver methods and properties
        public Guid ControlID { get { return _controlID; } }
        /// <summary>
        /// The setter replaces the whole list, including the entry Init added.
        /// </summary>
        public List<UpdateGroup> GroupIDList {
            get { return _groupIDList; }
            set { _groupIDList = value; }
        }

        public bool UICheckerEnable
        {
            get;
            set;
        }

        /// <summary>
        /// The filter is ignored: every notification leads to a full refresh through
        /// RefreshControls, which also moves the call onto the UI thread.
        /// </summary>
        public void UpdateData(List<Guid> filter) { RefreshControls(this, new EventArgs()); }

        #endregion IUpdateObserver methods and properties
        #region methods
        /// <summary>
        /// Rebuilds every control from the workflow in three stages: the standard combo and its
        /// selection; the printer list and profile fields (one path for Custom, another for a named
        /// standard); then proof type, sharpening and smart-hotfolder coloring. Any exception
        /// inside the try is caught and discarded, after which the info button is updated and
        /// writing is re-enabled.
        /// </summary>
        private void FillControlFromEntity()
        {
            // Cleared first so that the selection and check changes raised below do not write back
            // into the workflow.
            _sendChange = false;
            try
            {
                var workflow = GetRelatedWorkflow();
                // This return leaves the method before the lines after the try block, so
                // _sendChange stays false and the edit handlers keep ignoring input until a later
                // fill completes.
                if (null == workflow || null == workflow.ColorManagementSettings || null == workflow.ColorManagementSettings.ColorProcess) return;

                //filling standard list
                var activestd = workflow.ColorManagementSettings.ProofStandardID;
                // Runs once per instance; standards or printers added to the pools later are not
                // listed until a new control is created.
                if (_firstTime)
                {
                    WorkflowColorProcessTool.GetStandardsAndInstalledPrinters(
                        _dialogControler.CPSystem.SystemPools.StdPool,
                        _dialogControler.CPSystem.SystemPools.PrinterPool,
                        false,
                        out _standardCollection,
                        out _printerCollection);

                    ((List<Standard.Standard>)_standardCollection).Sort(new StandardNameComparer());

                    // The combo is unbound while SetStandard fills the BindingSource and rebound
                    // afterwards. SetStandard always inserts the Custom entry (Guid.Empty) first,
                    // so the list has at least one item from here on.
                    comboStandard.DataSource = null;
                    _stdComboController.SetStandard(_standardCollection);
                    comboStandard.DataSource = _stdComboController.Standards;
                    _firstTime = false;
                }
                // Linear search for the combo item whose ID equals the workflow's ProofStandardID.
                IComboItem activeComboItem = null;
                foreach (var item in comboStandard.Items)
                {
                    if (((IComboItem)item).ID == activestd)
                    {
                        activeComboItem = ((IComboItem)item);
                        break;
                    }
                }
                // An unknown ID falls back to Items[0], the Custom entry. Setting SelectedItem
                // raises SelectedValueChanged, which updates the info button but does not write,
                // because _sendChange is false.
                comboStandard.SelectedItem = activeComboItem ?? comboStandard.Items[0];
                // Guid.Empty means Custom: every listed printer shows all of its paper types, with
                // no standard filter, and the profile fields are loaded from the workflow's own
                // color process.
                if (activestd == Guid.Empty)
                {
                    // clear list of printers and supported paper types
                    string desc;
                    _availablePrinterMediaVersion4StandardTextBox.Clear();
                    _availablePrinterMediaVersion4StandardTextBox.AppendText(Environment.NewLine);
                    // Each printer's rows are padded only against that printer's own rows.
                    // Example: media "Gloss" and "Matte Paper" give maxMedia 11, so "Gloss"
                    // becomes "Gloss" followed by six spaces, and both lines read four spaces, the
                    // type name, a tab, then the media name.
                    foreach (PrinterBase printer in _printerCollection)
                    {  
                        // just add in using a new line because we must take care of the order
                        var mediaStruct = printer.Media.GetPaperType(null, null);
                        // create a list of the supported caliset for the current printer
                        var printerInfos = new List<string>();
                        var printerMediaInfos = new List<string>();
                        // One row per paper type, each pairing the printer type name with the
                        // media display name.
                        foreach (QUARORIOPropertyItem media in mediaStruct)
                        {
                            printerInfos.Add(printer.PrinterTypeName);
                            printerMediaInfos.Add(media.DisplayName);
                        }
                        // Column widths are the longest name and the longest media name among this
                        // printer's rows.
                        var max = 0;
                        var maxMedia = 0;
                        // find max length of the paper profile
                        for (var j = 0; j < printerInfos.Count; j++)
                        {
                            if (printerInfos[j].Length > max) max = printerInfos[j].Length;
                            if (printerMediaInfos[j].Length > maxMedia) maxMedia = printerMediaInfos[j].Length;
                        }
                        // and resize all paper names
                        for (var j = 0; j < printerInfos.Count; j++)
                        {
                            printerInfos[j] = printerInfos[j].PadRight(max);
                            printerMediaInfos[j] = printerMediaInfos[j].PadRight(maxMedia);
                        }
                        // A printer is left out only when the workflow returns a settings entry
                        // for it that is not InUse; a null lookup keeps it listed.
                        var ok = true;
                        var print = workflow.WFPrinterSettings[printer.PrinterID];
                        if (print != null && !print.InUse)
                        {
                            ok = false;
                        }
                        // don't include the same printer twice
                        if ((printerInfos.Count <= 0) || (!_availablePrinterMediaVersion4StandardTextBox.Text.Contains(printerInfos[0])))
                            if (ok)
                            {
                                for (var j = 0; j < printerInfos.Count; j++)
                                {
                                    desc = string.Format("{0}\t{1}", printerInfos[j], printerMediaInfos[j]);
                                    desc = FOUR_SPACES_STR + desc;
                                    _availablePrinterMediaVersion4StandardTextBox.AppendText(desc + Environment.NewLine);
                                }
                                // Scrolls back to the top after each printer's lines are appended.
                                NativeOSCalls.SendMessage(_availablePrinterMediaVersion4StandardTextBox.Handle,
                                    WM_VSCROLL, (IntPtr)SB_TOP, (IntPtr)0);
                            }
                    }


                    //filling profile
                    switch (GetRelatedWorkflow().ColorManagementSettings.ColorProcess.TypeOfProfile)
                    {
                        // MX shows the contone profile path, or the dot-proof path when the
                        // contone path is empty. Embedded is forced to false and the intent is
                        // cleared to -1, since this type has no rendering intent.
                        case ProfileType.MxProfile:
                            var profile = (GetRelatedWorkflow().ColorManagementSettings.ColorProcess.UsedProfile as IMX);
                            comboEmbedded.SelectedValue = false;
                            if (string.IsNullOrEmpty(profile.ContoneProfile))
                                fileBoxStandard.fileName = profile.DotProofProfile;
                            else
                                fileBoxStandard.fileName = profile.ContoneProfile;
                            comboIntent.SelectedIndex = -1;
                            break;
                        // ICC shows its own embedded flag and input profile path, and selects the
                        // matching rendering intent.
                        case ProfileType.ICCProfile:
                            var iccProfile = (GetRelatedWorkflow().ColorManagementSettings.ColorProcess.UsedProfile as IICC);
                            comboEmbedded.SelectedValue = iccProfile.UseEmbeddedICC;
                            fileBoxStandard.fileName = iccProfile.InputProfile;

                            // combIndx ends equal to Items.Count when no item matches. Example:
                            // with four intents and no match, combIndx is 4 and index 0 is
                            // selected instead.
                            var combIndx = 0;
                            foreach (var item in comboIntent.Items)
                            {
                                if ((((ComboItem<ICCRenderingIntent>)item)).ID == iccProfile.RenderingIntent) break;
                                combIndx++;
                            }
                            if (combIndx < comboIntent.Items.Count)
                                comboIntent.SelectedIndex = combIndx;
                            else
                                comboIntent.SelectedIndex = 0;
                            break;
                        // MXN is handled the same way as MX: contone path first, dot-proof path as
                        // the fallback, embedded false, intent cleared.
                        case ProfileType.MxnProfile:
                            var mxnProfile = (GetRelatedWorkflow().ColorManagementSettings.ColorProcess.UsedProfile as IMXN);
                            comboEmbedded.SelectedValue = false;
                            if (string.IsNullOrEmpty(mxnProfile.ContoneProfile))
                                fileBoxStandard.fileName = mxnProfile.DotProofProfile;
                            else
                                fileBoxStandard.fileName = mxnProfile.ContoneProfile;
                            comboIntent.SelectedIndex = -1;
                            break;
                    }
                }
                else
                {
                    // clear list of printers and supported paper types
                    _availablePrinterMediaVersion4StandardTextBox.Clear();
                    // A named standard lists only printers whose type has details in that
                    // standard, one row per supported media and caliset version. Rows are
                    // collected as parts first, so that duplicates can be removed and the name
                    // column aligned across printers before anything is written.
                    _availablePrinterMediaVersion4StandardTextBox.AppendText(Environment.NewLine);
                    // Each inner list holds one row's four parts: indented name, tab plus media,
                    // tab plus version, and a newline.
                    var tempPrinterPaperTypes = new List<List<string>>();
                    Standard.Standard standard = null;
                    // The standard is looked up in the cached collection. If the ID is not found
                    // there, the first standard in sorted order is used; an empty collection
                    // throws, and the catch below swallows it.
                    foreach (Standard.Standard curStandard in _standardCollection)
                    {
                        if (curStandard.ID == workflow.ColorManagementSettings.ProofStandardID)
                        {
                            standard = curStandard;
                            break;
                        }
                    }
                    if (standard == null) standard = _standardCollection[0];

                    foreach (PrinterBase printer in _printerCollection)
                    {
                        // GetDetails is called with Guid.Empty as the second argument; printers
                        // whose type gets no details are skipped entirely.
                        var details = standard.GetDetails(printer.PrinterTypeID, Guid.Empty);

                        // validate if the version = check for caliset
                        if (details == null || details.Length == 0) continue;

                        // load the supported caliset for the current printer
                        var mediaStruct = printer.Media.GetPaperType(null, null);
                        // create a list of the supported caliset for the current printer
                        var printerInfos = new List<string>();
                        var printerMediaInfos = new List<string>();
                        var printerMediaVersionInfos = new List<string>();
                        // for each printer - select supported caliset
                        foreach (QUARORIOPropertyItem media in mediaStruct)
                        {
                            // Media ItemValue is unboxed as a Guid. Each detail returned for a
                            // supported caliset adds one row, so one media with two versions gives
                            // two rows.
                            var currentPrinterDetails = standard.GetDetailsForSupportedCaliContainers(_dialogControler.CPSystem.SystemPools.CaliContainers, printer.PrinterTypeID, (Guid)media.ItemValue);
                            if (currentPrinterDetails == null) continue;

                            foreach (var detais in currentPrinterDetails)
                            {
                                printerInfos.Add(printer.PrinterTypeName);
                                printerMediaInfos.Add(media.DisplayName);
                                printerMediaVersionInfos.Add(detais.Version);
                            }
                        }
                        // Same per-printer padding as the Custom branch, plus a third column for
                        // the version string.
                        var max = 0;
                        var maxMedia = 0;
                        var maxMediaVersion = 0;
                        // find max length of the paper profile
                        for (var i = 0; i < printerInfos.Count; i++)
                        {
                            if (printerInfos[i].Length > max) max = printerInfos[i].Length;
                            if (printerMediaInfos[i].Length > maxMedia) maxMedia = printerMediaInfos[i].Length;
                            if (printerMediaVersionInfos[i].Length > maxMediaVersion) maxMediaVersion = printerMediaVersionInfos[i].Length;
                        }
                        // and resize all paper names
                        for (var j = 0; j < printerInfos.Count; j++)
                        {
                            printerInfos[j] = printerInfos[j].PadRight(max);
                            printerMediaInfos[j] = printerMediaInfos[j].PadRight(maxMedia);
                            printerMediaVersionInfos[j] = printerMediaVersionInfos[j].PadRight(maxMediaVersion);
                        }
                        // Parts are stored separately so the duplicate check can compare them one
                        // by one and the name part can be widened later.
                        for (var j = 0; j < printerInfos.Count; j++)
                        {
                            var tempPrinterPaperType = new List<string>();
                            tempPrinterPaperType.Add(FOUR_SPACES_STR + printerInfos[j]);
                            tempPrinterPaperType.Add(TAB_STR + printerMediaInfos[j]);
                            tempPrinterPaperType.Add(TAB_STR + printerMediaVersionInfos[j]);
                            tempPrinterPaperType.Add(Environment.NewLine);
                            tempPrinterPaperTypes.Add(tempPrinterPaperType);
                        }
                    }
                    //get max
                    var maxPrinterNameWithSpace = 0;
                    // Longest first part across all printers; it includes the four leading spaces.
                    foreach (var tempPrinterPaperType in tempPrinterPaperTypes)
                    {
                        if (tempPrinterPaperType.Count > 0 && tempPrinterPaperType[0].Length > maxPrinterNameWithSpace)
                            maxPrinterNameWithSpace = tempPrinterPaperType[0].Length;
                    }
                    //remove double item
                    var deletedChild = new List<int>();
                    // Pairwise check: each later row whose parts all equal an earlier row's parts
                    // is marked. The same index can be marked more than once when it matches
                    // several earlier rows.
                    for (var i = 0; i < tempPrinterPaperTypes.Count; i++)
                    {
                        var tempPrinterPaperType = tempPrinterPaperTypes[i];
                        for (var j = i + 1; j < tempPrinterPaperTypes.Count; j++)
                        {
                            var checktempPrinterPaperType = tempPrinterPaperTypes[j];
                            var same = true;
                            for (var h = 0; h < tempPrinterPaperType.Count; h++)
                            {
                                if (tempPrinterPaperType[h] != checktempPrinterPaperType[h])
                                {
                                    same = false;
                                    break;
                                }
                            }
                            if (same) deletedChild.Add(j);
                        }
                    }
                    //remove double
                    deletedChild.Sort();
                    // Removal runs from the highest index down so lower indices stay valid; after
                    // sorting, repeated indices sit next to each other and prev skips them.
                    // Example: rows A,B,A,A mark [2,3,3]; index 3 is removed, the second 3 is
                    // skipped, then 2 is removed, leaving A,B.
                    var prev = -1;
                    for (var i = deletedChild.Count - 1; i > -1; i--)
                    {
                        if (deletedChild[i] == prev) continue;
                        tempPrinterPaperTypes.RemoveAt(deletedChild[i]);
                        prev = deletedChild[i];
                    }
                    //add space
                    foreach (var tempPrinterPaperType in tempPrinterPaperTypes)
                    {
                        // numberSpace is the maximum minus the current length minus one; for
                        // example, a maximum of 12 and a first part of length 10 add 1 space,
                        // giving length 11. The condition keeps numberSpace at zero or more.
                        if (tempPrinterPaperType.Count > 0 && tempPrinterPaperType[0].Length < maxPrinterNameWithSpace)
                        {
                            var numberSpace = maxPrinterNameWithSpace - tempPrinterPaperType[0].Length - 1;
                            var strSpace = new string(' ', numberSpace);
                            tempPrinterPaperType[0] = tempPrinterPaperType[0] + strSpace;
                        }
                        foreach (var temp in tempPrinterPaperType)
                        {
                            _availablePrinterMediaVersion4StandardTextBox.AppendText(temp);
                        }
                    }
                    // Scrolls once, after all rows have been appended, so the list opens at its
                    // first line.
                    NativeOSCalls.SendMessage(_availablePrinterMediaVersion4StandardTextBox.Handle,
                                  WM_VSCROLL, (IntPtr)SB_TOP, (IntPtr)0);
                }

                // SetCurrentProofType must run before the test below, because it rebuilds the
                // proof-type list and selects the workflow's value.
                SetCurrentProofType();
                // Value 0 is the DotProof item added by SetProofType; dot proof forces sharpness
                // off and disables the check box. A null value, for example from an empty
                // proof-type list, takes the else branch.
                if (comboProofType.SelectedValue != null && (int)comboProofType.SelectedValue == 0) 
                {
                    _sharpnessCheckBox.Enabled = false;
                    _sharpnessCheckBox.Checked = false;
                }
                else
                {
                    _sharpnessCheckBox.Enabled = true;
                    // Setting Checked raises CheckedChanged, which forwards _sendChange (still
                    // false here) to the sharpening control.
                    _sharpnessCheckBox.Checked = GetRelatedWorkflow().ColorManagementSettings.PostprocessSharpening.CurrentSharpness != 0;
                }
                // The parameter control follows the check box, and is filled from a one-element
                // list holding the workflow's sharpening settings.
                _sharpeningParameterControl.Enabled = _sharpnessCheckBox.Checked;
                var sharpening = new List<ISharpening>();
                sharpening.Add(GetRelatedWorkflow().ColorManagementSettings.PostprocessSharpening);
                _sharpeningParameterControl.FillControlFromEntity(sharpening);

                // A SmartForm hotfolder swaps the label to the standard-title resource and paints
                // the standard combo and file box orange. The drop-down handlers undo this while
                // the list is open and restore it when it closes.
                if (IsSmartHotfolder(workflow))
                {
                    _labelStd.Text = Resources.WorkflowDialog_ProofOutput_StandardTitle;
                    comboStandard.ComboBoxBackColor = Color.Orange;
                    fileBoxStandard.BackColor = Color.Orange;
                }
                else
                {
                    _labelStd.Text = Resources.Standard;
                    comboStandard.ComboBoxBackColor = Color.White;
                    fileBoxStandard.BackColor = Color.White;
                }

            }
            catch (Exception)
            {
            }
            // Runs outside the try block; when no standard is selected the info button is hidden.
            CheckOpenColorStandardUsage();
            // Edits are written again only from here on.
            _sendChange = true;
        }

        /// <summary>
        /// Checks if a hotfolder is a smart hotfolder.
        /// </summary>
        /// <param name="workflow">The workflow from which the hotfolder should be retrieved.</param>
        /// <returns><b>true</b> if hotfolder is a smart hotfolder, otherwise <b>false</b>.</returns>
        private bool IsSmartHotfolder(IWorkflow workflow)
        {
            // Expects a non-null workflow whose Hotfolder ID resolves in the hotfolder pool; both
            // the workflow and the hotfolder are dereferenced without checks.
            bool isSmartHotfolder = false;

            var hotfolder = _dialogControler.CPSystem.SystemPools.HotfolderPool.GetHotfolder(workflow.Hotfolder);

            if (hotfolder.HotfolderType == HotfolderType.SmartForm)
            {
                isSmartHotfolder = true;
            }
            return isSmartHotfolder;
        }

        /// <summary>
        /// Installs the validator at most once: repeated Init calls keep the first validator, and
        /// nothing is installed while the controller is null.
        /// </summary>
        private void InitUIChecker()
        {
            if (fileBoxStandard.ExtraValidator == null)
            {
                // The validator is built by ValidatorBaseAttribute.Create from the
                // IMX.ContoneProfile property, found by name through reflection.
                PropertyInfo propertyName = typeof(IMX).GetProperty("ContoneProfile");

                if (propertyName != null && _dialogControler != null)
                {
                    ValidatorBaseAttribute attrValidator = ValidatorBaseAttribute.Create(propertyName, _dialogControler.CPSystem);
                    fileBoxStandard.ExtraValidator = attrValidator;
                }
            }
        }

        /// <summary>
        /// Does nothing when the workflow, its settings or its color process is missing.
        /// </summary>
        private void SetCurrentProofType()
        {
            var workflow = GetRelatedWorkflow();
            if (null == workflow || null == workflow.ColorManagementSettings || null == workflow.ColorManagementSettings.ColorProcess) return;
            // initialize the proof type to an empty list
            var truefalse = AllStandardDetailsForCurrentStandardAndInstalledPrintersHaveProofType();

            // The availability flags arrive in the order [contone, form, dot], matching
            // SetProofType's parameters. They are computed before the workflow's ProofType is read
            // and selected, because the computation can itself set ProofType to dot proof for PDF
            // standards.
            _stdComboController.SetProofType(truefalse[0], truefalse[1], truefalse[2]);

            //fill Proof Type
            var colorProcess = workflow.ColorManagementSettings.ColorProcess;
            //set current value
            comboProofType.SelectedValue = colorProcess.ProofType;
        }

        /// <summary>
        /// Always finishes on the UI thread. When InvokeRequiredShort returns true, the same call
        /// is queued with BeginInvoke and this call returns; when it returns null, nothing is done.
        /// </summary>
        private void RefreshControls(object sender, EventArgs eventArgs)
        {
            // Fill, enable and admin setup run in that order: EnableControlForContext reads the
            // state the fill left, and SetupAdminMode runs last so it can disable the whole
            // control regardless of the child settings.
            var v = InvokeCheck.InvokeRequiredShort(this);
            if (v == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, eventArgs);
                return;
            }
            else if (v == null)
            {
                return;
            }

            FillControlFromEntity();
            EnableControlForContext();
            SetupAdminMode();
        }

        /// <summary>
        /// Toggles the UserControl itself; while it is disabled, WinForms shows every child as
        /// disabled, whatever each child's own Enabled value is.
        /// </summary>
        private void SetupAdminMode()
        {
            Enabled = _dialogControler.CPSystem.AdminMode;
        }

        /// <summary>
        /// Chooses which controls are visible and editable from the selected standard and the
        /// profile type. Assumes a workflow is present, since GetRelatedWorkflow's result is
        /// dereferenced directly.
        /// </summary>
        private void EnableControlForContext()
        {
            //if the user selected Custom, he can set in the dialog the values
            if (GetRelatedWorkflow().ColorManagementSettings.ProofStandardID == Guid.Empty)
            {
                // Custom mode shows the profile panel, and the intent controls are shown by
                // default until the profile-type switch below decides.
                panelStdCustom.Visible = true;
                // The embedded choice is locked whenever any color-space preprocessing is in use.
                comboEmbedded.Enabled = !IsPreprozessingEnabled();
                labelIntent.Visible = true;
                comboIntent.Visible = true;

                // MX and MXN hide the intent controls; ICC shows them and locks the proof type.
                // The MXN case leaves comboIntent.Enabled as it was, which has no effect because
                // the combo is hidden.
                switch (GetRelatedWorkflow().ColorManagementSettings.ColorProcess.TypeOfProfile)
                {
                    case ProfileType.MxProfile:
                        labelProfile.Enabled = true;
                        fileBoxStandard.Enabled = true;
                        comboIntent.Enabled = false;
                        comboProofType.Enabled = true;

                        labelIntent.Visible = false;
                        comboIntent.Visible = false;
                        break;
                    case ProfileType.ICCProfile:
                        labelProfile.Enabled = true;
                        fileBoxStandard.Enabled = true;
                        comboIntent.Enabled = true;
                        comboProofType.Enabled = false;
                        labelIntent.Visible = true;
                        comboIntent.Visible = true;
                        break;
                    case ProfileType.MxnProfile:
                        labelProfile.Enabled = true;
                        fileBoxStandard.Enabled = true;
                        comboProofType.Enabled = true;

                        labelIntent.Visible = false;
                        comboIntent.Visible = false;
                        break;
                }
            }
            //if the user selected a Standard, he can set in the dialog the values -> automaticly with the correct values
            else
            {
                // With a named standard, the profile, embedded and intent controls are locked and
                // hidden, and only the proof type stays editable.
                panelStdCustom.Visible = false;

                labelProfile.Enabled = false;
                comboEmbedded.Enabled = false;
                fileBoxStandard.Enabled = false;
                comboIntent.Enabled = false;
                comboProofType.Enabled = true; 
                // Without the CustomMX_Profiles license, the proof type is locked as well.
                if (!_dialogControler.CPSystem.ProductInfo.IsLicenseAvailable(Licenses.CustomMX_Profiles))
                    comboProofType.Enabled = false;
            }
        }

        /// <summary>
        /// Checks if the preprocess settings are enabled for the color spaces.
        /// If yes, then the user is not allowed to make changes for the embedded settings.
        /// </summary>
        /// <returns></returns>
        private bool IsPreprozessingEnabled()
        {
            if (GetRelatedWorkflow().ColorManagementSettings.CTPreprocessSet.CMYK.InUse) return true;
            if (GetRelatedWorkflow().ColorManagementSettings.CTPreprocessSet.RGB.InUse) return true;
            if (GetRelatedWorkflow().ColorManagementSettings.CTPreprocessSet.Gray.InUse) return true;
            if (GetRelatedWorkflow().ColorManagementSettings.CTPreprocessSet.LAB.InUse) return true;
            if (GetRelatedWorkflow().ColorManagementSettings.CTPreprocessSet.Multi.InUse) return true;
            return false;
        }
        #endregion methods

        #region events

        private void comboStandard_SelectedValueChanged(object sender, EventArgs e)
        {
            // add it here, because every time the refreshControl method will be called,
            // the selectedValueChange will be also raised
            if (comboStandard.SelectedValue == null) return;

            // The info button is updated before the _sendChange gate, so it follows the selection
            // during a fill too.
            CheckOpenColorStandardUsage();

            if (!_sendChange) return;

            var workflow = GetRelatedWorkflow();
            if (null == workflow || null == workflow.ColorManagementSettings || null == workflow.ColorManagementSettings.ColorProcess) return;

            // Custom stores Guid.Empty. Only the ID is written here; the rest of the panel is not
            // rebuilt by this handler.
            workflow.ColorManagementSettings.ProofStandardID = (Guid)comboStandard.SelectedValue;
            
        }


        /// <summary>
        /// DropDownShown event. Here we have to handle what should happen if in the open workflow page the standard has changed.
        /// Here we have to check if the current workflow has a smart hotfolder.
        /// If yes, so we have to change the filebox and the standard label to Orange color.
        /// If no, so there is no need to change the color.
        /// </summary>
        private void comboStandard_DropDownShown(object sender, EventArgs e)
        {
            // While the list is open, the smart-hotfolder orange and the special title give way to
            // the normal label and white backgrounds.
            if (IsSmartHotfolder(_dialogControler.SelectionProvider.DataRoot as IWorkflow))
            {
                // --> change filebox, comboBox and label to white
                _labelStd.Text = Resources.Standard;
                comboStandard.ComboBoxBackColor = Color.White;
                fileBoxStandard.BackColor = Color.White;
            }
        }

        private void comboStandard_DropDownClosed(object sender, EventArgs e)
        {
            // Restores the smart-hotfolder coloring that FillControlFromEntity applies when the
            // list closes.
            if (IsSmartHotfolder(_dialogControler.SelectionProvider.DataRoot as IWorkflow))
            {
                // --> change filebox, comboBox and label to orange
                _labelStd.Text = Resources.WorkflowDialog_ProofOutput_StandardTitle;
                comboStandard.ComboBoxBackColor = Color.Orange;
                fileBoxStandard.BackColor = Color.Orange;
            }
        }

        /// <summary>
        /// Shows the info button only when the selected standard's first detail carries MXN data.
        /// A selection that is not a Guid, an unknown standard or a missing first detail hides it.
        /// </summary>
        private void CheckOpenColorStandardUsage()
        {
            bool hasMxn = false;
            var stdPool = _dialogControler.CPSystem.SystemPools.StdPool;
            var standardId = comboStandard.SelectedValue is Guid ? (Guid) comboStandard.SelectedValue : Guid.Empty;
            if (standardId != Guid.Empty)
            {
                var st = stdPool.GetStandard(standardId);
                // The standard comes from the live StdPool, not the cached collection. Standards
                // that SetStandard marks with a grayscale glyph, because only a detail's
                // MXNProfile is set, do not get the button.
                var du = st == null ? null : st.GetFirstDetail(); 
                if (du != null && !string.IsNullOrEmpty(du.MXN))
                {
                    hasMxn = true; 
                }
            }

            if (hasMxn)
                ShowOpenColorInfoButton();
            else
                HideOpenColorInfoButton();
        }

        private void HideOpenColorInfoButton()
        {
            // The combo reclaims the full panel width when the button is hidden.
            comboStandard.Width = panelStd.Width;
            pictureBoxInfo.Visible = false;
        }

        private void ShowOpenColorInfoButton()
        {
            // Leaves room for the button plus a 15-pixel gap; for example, a 300-pixel panel and a
            // 20-pixel picture give a 265-pixel combo.
            comboStandard.Width = panelStd.Width - pictureBoxInfo.Width - 15;
            pictureBoxInfo.Visible = true;
        }

        /// <summary>
        /// Resolves the standard again from the pool on each click, because the button's visibility
        /// may be older than the pool's contents.
        /// </summary>
        private void pictureBoxInfo_Click(object sender, EventArgs e)
        {
            if (comboStandard.SelectedValue == null) return;

            var stdPool = _dialogControler.CPSystem.SystemPools.StdPool;
            // Unboxes the selected value as a Guid; the Custom entry also holds a Guid
            // (Guid.Empty).
            var standardId = (Guid) comboStandard.SelectedValue;
            var st = stdPool.GetStandard(standardId);
            if (st == null)
                return;
            var detail = st.GetFirstDetail();
            // The dialog gets the OpenColor service, the standard's first detail and the product
            // icon; it is modal and is disposed when it closes.
            using (var dlg = new OpenColorStandardColorsDialog(_dialogControler.CPSystem.OpenColorService, detail, true))
            {
                dlg.Icon = _dialogControler.CPSystem.ProductInfo.ProductIcon;
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Writes the embedded-ICC choice into the ICC profile entry of the color process.
        /// </summary>
        private void comboEmbedded_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_sendChange) return;
            // Nothing is written during a fill, while the combo is locked, or when nothing is
            // selected.
            if (!comboEmbedded.Enabled || comboEmbedded.SelectedValue == null) return;

            bool useEmbeddedICC = false;
            // Choosing true, "embedded if defined", also switches the profile type to ICC;
            // choosing false leaves the profile type unchanged.
            if ((bool) comboEmbedded.SelectedValue)
            {
                GetRelatedWorkflow().ColorManagementSettings.ColorProcess.TypeOfProfile = ProfileType.ICCProfile;

                useEmbeddedICC = true;
            }
            else useEmbeddedICC = false;

            // Writes to the first ICC entry in Profiles, not to UsedProfile; First throws
            // InvalidOperationException if there is none.
            var profile = GetRelatedWorkflow().ColorManagementSettings.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
            profile.UseEmbeddedICC = useEmbeddedICC;
        }

        /// <summary>
        /// Classifies the chosen file by querying its profile info, then stores it in the matching
        /// profile type and slot.
        /// </summary>
        private void fileBoxStandard_FileNameChanged(object sender, EventArgs e)
        {
            if (!_sendChange) return;

            if (!fileBoxStandard.Enabled) return;

            ProfileCOMInfo info = null;

            // A new info object is created for each file-name change.
            info = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            info.GetProfileInfo(fileBoxStandard.fileName);

            var process = GetRelatedWorkflow().ColorManagementSettings.ColorProcess;
            // Without OutParams, and also when both IccInfo and MxInfo are null, the file is
            // stored as an MX contone profile, and DotProofProfile keeps its previous value.
            if (info.OutParams != null)
            {
                if (info.OutParams.IccInfo != null)
                {
                    // An MXN profile goes into the dot-proof slot when IsMxdExt is true and into
                    // the contone slot otherwise; the other slot is cleared.
                    if (info.OutParams.IccInfo.IsMxn)
                    {
                        process.TypeOfProfile = ProfileType.MxnProfile;
                        var mxnProfile = process.UsedProfile as IMXN;
                        // The two slot writes are grouped in one "ProofOutput" bundler
                        // transaction; the profile type change above happens before the
                        // transaction opens.
                        using (((IBundlerTransaction) _dialogControler.Bundler).CreateTransaction("ProofOutput"))
                        {
                            if (info.OutParams.IccInfo.IsMxdExt)
                            {
                                mxnProfile.ContoneProfile = string.Empty;
                                mxnProfile.DotProofProfile = fileBoxStandard.fileName;
                            }
                            else
                            {
                                mxnProfile.ContoneProfile = fileBoxStandard.fileName;
                                mxnProfile.DotProofProfile = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        // Any other ICC file becomes the ICC input profile, written without a
                        // transaction.
                        process.TypeOfProfile = ProfileType.ICCProfile;
                        var iccProfile = process.UsedProfile as IICC;
                        iccProfile.InputProfile = fileBoxStandard.fileName;
                    }
                }
                else if (info.OutParams.MxInfo != null)
                {
                    // MX info works like MXN: IsMx5Ext selects the dot-proof slot, otherwise the
                    // contone slot, and the other slot is cleared inside a transaction.
                    process.TypeOfProfile = ProfileType.MxProfile;
                    var profile = process.UsedProfile as IMX;
                    using (((IBundlerTransaction) _dialogControler.Bundler).CreateTransaction("ProofOutput"))
                    {
                        if (info.OutParams.MxInfo.IsMx5Ext)
                        {
                            profile.ContoneProfile = string.Empty;
                            profile.DotProofProfile = fileBoxStandard.fileName;
                        }
                        else
                        {
                            profile.ContoneProfile = fileBoxStandard.fileName;
                            profile.DotProofProfile = string.Empty;
                        }
                    }
                }
                else
                {
                    // The profile type is set before UsedProfile is read, so the profile written
                    // is the one for the type just chosen.
                    process.TypeOfProfile = ProfileType.MxProfile;
                    var profile = process.UsedProfile as IMX;
                    profile.ContoneProfile = fileBoxStandard.fileName;
                }
            }
            else
            {
                process.TypeOfProfile = ProfileType.MxProfile;
                var profile = process.UsedProfile as IMX;
                profile.ContoneProfile = fileBoxStandard.fileName;
            }
        }

        /// <summary>
        /// Writes the selected rendering intent into the color process's first ICC profile.
        /// </summary>
        private void comboIntent_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_sendChange) return;
            if (!comboIntent.Enabled) return;

            // Every failure here is logged and swallowed, including First finding no ICC profile
            // and the enum unboxing of a null SelectedValue.
            try
            {
                var iccProfile = GetRelatedWorkflow().ColorManagementSettings.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
                iccProfile.RenderingIntent = (ICCRenderingIntent)comboIntent.SelectedValue;
            }
            catch (Exception exc)
            {
                Logging.LogException(exc);
            }
        }

        /// <summary>
        /// Writes the selected proof-type ID: 1 for contone, 2 for form and 0 for dot proof, as
        /// numbered by SetProofType.
        /// </summary>
        private void comboProofType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_sendChange || comboProofType.SelectedItem == null) return;
            if (!comboProofType.Enabled) return;

            var workflow = GetRelatedWorkflow();
            if (null == workflow || null == workflow.ColorManagementSettings || null == workflow.ColorManagementSettings.ColorProcess) return;
            // Reads the ID from the selected item rather than SelectedValue.
            var proofType = ((ComboItem<int>) comboProofType.SelectedItem).ID;

            workflow.ColorManagementSettings.ColorProcess.ProofType = proofType;
        }

        /// <summary>
        /// Every combo binds to one of the controller's BindingSources, using "ID" as the value
        /// member. Standards display "Description"; the other combos display "Name".
        /// </summary>
        private void InitCombos()
        {
            _stdComboController = new ComboController();
            // Subscribed before any standards are added, so the glyph flag is copied to the combo
            // on each Add made by SetStandard.
            _stdComboController.Standards.ListChanged += Standards_ListChanged;
            comboProofType.DataSource = _stdComboController.ProofType;
            comboProofType.DisplayMember = _stdComboController.GenericDisplayMember;
            comboProofType.ValueMember = _stdComboController.GenericValueMember;

            comboStandard.DataSource = _stdComboController.Standards;
            comboStandard.DisplayMember = _stdComboController.StandardDisplayMember;
            comboStandard.ValueMember = _stdComboController.GenericValueMember;

            comboIntent.DataSource = _stdComboController.RenderingIntent;
            comboIntent.DisplayMember = _stdComboController.GenericDisplayMember;
            comboIntent.ValueMember = _stdComboController.GenericValueMember;

            comboEmbedded.DataSource = _stdComboController.Embedded;
            comboEmbedded.DisplayMember = _stdComboController.GenericDisplayMember;
            comboEmbedded.ValueMember = _stdComboController.GenericValueMember;
        }

        /// <summary>
        /// HasGlyph only ever turns true, so the glyph column appears as soon as any standard gets
        /// an image.
        /// </summary>
        private void Standards_ListChanged(object sender, ListChangedEventArgs e)
        {
            comboStandard.IsGlyphVisible = _stdComboController.HasGlyph;
        }

        /// <summary>
        /// Each handler is detached before its DataSource is cleared, so the selection changes
        /// caused by unbinding never reach the handlers; the controller is disposed last, after no
        /// combo references its sources.
        /// </summary>
        private void CleanUp()
        {
            comboProofType.SelectedIndexChanged -= comboProofType_SelectedIndexChanged;
            comboProofType.DataSource = null;

            comboStandard.SelectedValueChanged -= comboStandard_SelectedValueChanged;
            comboStandard.DataSource = null;

            comboIntent.SelectedIndexChanged -= comboIntent_SelectedIndexChanged;
            comboIntent.DataSource = null;

            comboEmbedded.SelectedIndexChanged -= comboEmbedded_SelectedIndexChanged;
            comboEmbedded.DataSource = null;
            _stdComboController.Dispose();
        }

        /// <summary>
        /// Checks if at least one of the standard details has a certain proof type.
        /// If there is at least one standard detail, which has a proof type, then this is valid. 
        /// </summary>
        /// <returns>Return true if at least one standard detail has a certain proof type, otherwise false</returns>
        private bool[] AllStandardDetailsForCurrentStandardAndInstalledPrintersHaveProofType()
        {
            // Index 0 is contone, 1 is form and 2 is dot, matching SetProofType. All three start
            // true; later steps only clear them, combine them with a license check, or in one MXN
            // case assign a value.
            var isProofType = new bool[3] { true, true, true };
            var workflow = GetRelatedWorkflow();
            var colorProcess = workflow.ColorManagementSettings;
            if (colorProcess.ProofStandardID != Guid.Empty)
            {
                // Only printers the workflow has an entry for and uses count; each contributes
                // through its own related color process.
                foreach (PrinterBase printer in _printerCollection)
                {
                    if (!workflow.WFPrinterSettings.ContainsKey(printer.PrinterID)) continue;
                    if (!workflow.WFPrinterSettings[printer.PrinterID].InUse) continue;
                    var curpro = workflow.WFPrinterSettings[printer.PrinterID].RelatedColorProcess;
                    // MX: dot needs a DotProofProfile and form needs a ContoneProfile, each also
                    // needing the CustomMX_Profiles license. Contone is never cleared in this
                    // loop.
                    if (curpro.TypeOfProfile == ProfileType.MxProfile)
                    {
                        var pr = curpro.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;
                        if(string.IsNullOrEmpty(pr.DotProofProfile))
                            isProofType[2] = false;
                        else
                            isProofType[2]  &= _dialogControler.CPSystem.ProductInfo.IsLicenseAvailable(Licenses.CustomMX_Profiles);
                        if (string.IsNullOrEmpty(pr.ContoneProfile))
                            isProofType[1] = false;
                        else
                            isProofType[1] &= _dialogControler.CPSystem.ProductInfo.IsLicenseAvailable(Licenses.CustomMX_Profiles);
                    }
                    else if (curpro.TypeOfProfile == ProfileType.MxnProfile)
                    {
                        var pr = curpro.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;

                        // An MXN process without a dot-proof profile is resolved back to its
                        // standard detail; this expects the pools to resolve the detail ID.
                        if (string.IsNullOrEmpty(pr.DotProofProfile))
                        {
                            Guid standardId;
                            _dialogControler.CPSystem.SystemPools.StdPool.GetContextStandardIDForStdDetail(curpro.StandardDetailID,
                                out standardId);
                            var standard = _dialogControler.CPSystem.SystemPools.StdPool.GetContextStandard(standardId);
                            var standardDetail = standard.GetDetail(curpro.StandardDetailID);

                            // ProofStyle 0 together with a PDF standard definition reads the
                            // detail's MXN XML. Any other combination leaves dot proof
                            // unavailable.
                            if (standardDetail.ProofStyle == 0 && curpro.TypeOfStandardDefinition == StandardType.PDF)
                            {
                                XmlDocument mxnXMLData = new XmlDocument();
                                mxnXMLData.LoadXml(standardDetail.MXN);
                                XmlNode dotProof = mxnXMLData.SelectSingleNode("//UseDotProofProject");
                                // The first UseDotProofProject node anywhere in the XML decides; a
                                // missing node or text that is not a boolean counts as false.
                                var dotProofEnabled = (dotProof != null && bool.TryParse(dotProof.InnerText, out bool isDotProof)) ? isDotProof : false;
                                // This assigns the flag rather than combining it, so it overrides
                                // what earlier printers decided for dot proof; contone is switched
                                // off.
                                isProofType[2] = dotProofEnabled;
                                isProofType[0] = false;
                                // Writes to the workflow's own color process as a side effect,
                                // which is why SetCurrentProofType reads ProofType only after this
                                // method returns.
                                workflow.ColorManagementSettings.ColorProcess.ProofType = (int)OneBitProofType.DotProof;
                            }
                            else
                            {
                                isProofType[2] = false;
                            }
                        }
                        else
                            isProofType[2] &= _dialogControler.CPSystem.ProductInfo.IsLicenseAvailable(Licenses.OpenColor);
                        // MXN contone or dot availability requires the OpenColor license instead
                        // of CustomMX_Profiles.
                        if (string.IsNullOrEmpty(pr.ContoneProfile))
                            isProofType[1] = false;
                        else
                            isProofType[1] &= _dialogControler.CPSystem.ProductInfo.IsLicenseAvailable(Licenses.OpenColor);
                    }
                }
            }
            else
            {
                // Custom mode looks only at the workflow's own color process, not at the printers.
                var type = colorProcess.ColorProcess.TypeOfProfile;
                switch (type)
                {
                    case ProfileType.MxProfile:
                        var cpCustom = (colorProcess.ColorProcess.UsedProfile as IMX);
                        if (string.IsNullOrEmpty(cpCustom.DotProofProfile))
                            isProofType[2] = false;
                        else
                            isProofType[2] &= _dialogControler.CPSystem.ProductInfo.IsLicenseAvailable(Licenses.CustomMX_Profiles);
                        if (string.IsNullOrEmpty(cpCustom.ContoneProfile))
                            isProofType[1] = false;
                        else
                            isProofType[1] &= _dialogControler.CPSystem.ProductInfo.IsLicenseAvailable(Licenses.CustomMX_Profiles);
                        break;
                    // ICC offers only contone; for example, a custom ICC profile yields [true,
                    // false, false] before the printer check.
                    case ProfileType.ICCProfile:
                        isProofType[2] = false;
                        isProofType[1] = false;
                        break;
                    case ProfileType.MxnProfile:
                        var cpMxn = (colorProcess.ColorProcess.UsedProfile as IMXN);
                        if (string.IsNullOrEmpty(cpMxn.DotProofProfile))
                            isProofType[2] = false;
                        else
                            isProofType[2] &= _dialogControler.CPSystem.ProductInfo.IsLicenseAvailable(Licenses.OpenColor);
                        if (string.IsNullOrEmpty(cpMxn.ContoneProfile))
                            isProofType[1] = false;
                        else
                            isProofType[1] &= _dialogControler.CPSystem.ProductInfo.IsLicenseAvailable(Licenses.OpenColor);
                        break;
                }
            }
            return SetAvailableProofTypeAndVersions(isProofType);
        }

        /// <summary>
        /// Method to set dynamic the ewailable proof types and profiles.
        /// Set here dynamic the options in the workflow editor in Proof Output based on the selected printers, available proof types and profiles.
        /// Example: If a print mode of a selected printer does not support Form or Dot Proof, then this option is not available anymore.
        /// </summary>
        /// <param name="isProofType"></param>
        /// <returns>Return here the available Proof Types</returns>
        private bool[] SetAvailableProofTypeAndVersions(bool[] isProofType)
        {
            // Narrows the flags further by each used printer's current print-mode configuration,
            // and returns the same array it was given.
            var workflow = GetRelatedWorkflow();
            
            // Iterates every printer setting of the workflow, not only the installed printers in
            // _printerCollection.
            foreach (var printerSetting in workflow.ReadOnlyPrinterSettings)
            {
                if (!printerSetting.Value.InUse) continue;

                // A setting whose caliset binding cannot be built is skipped and removes nothing.
                Guid typeId = _dialogControler.CPSystem.SystemPools.PrinterPool.GetPrinterTypeID(printerSetting.Key);
                PrinterCalisetBinding caliStyle = PrinterUtil.BuildPrinterCalisetBinding(_dialogControler.CPSystem.SystemPools.PrinterTypePool, typeId, printerSetting.Value.CalibrationSet);

                if (caliStyle == null) continue;

                // Contone is never cleared here. Example: [true, true, true] with a print mode
                // lacking dot proof becomes [true, true, false], so only Cont and Form are
                // offered.
                if (!caliStyle.CurrentPrintmodeConfigurationForCaliset.IsDotProofAvailable()) isProofType[2] = false;
                if (!caliStyle.CurrentPrintmodeConfigurationForCaliset.IsFormProofAvailable()) isProofType[1] = false;
            }

            return isProofType;
        }

        private IList<IWorkflowElement> GetSelection()
        {
            if (_dialogControler == null) return null;

            IList<IWorkflowElement> selections = new List<IWorkflowElement>();
            IQuarorioResult result = _dialogControler.SelectionProvider.GetSelection(ref selections);

            if (!result.Succeeded || selections.Count <= 0) return null;
            
            return selections;
        }

        private void OnSharpnessCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            // Passes _sendChange along, so a check made during a fill reaches the sharpening
            // control with false.
            _sharpeningParameterControl.UseSharpness(_sharpnessCheckBox.Checked, _sendChange);
            _sharpeningParameterControl.Enabled = _sharpnessCheckBox.Checked;
        }

        /// <summary>
        /// Returns null when the selection root is not a workflow; several callers dereference the
        /// result without checking.
        /// </summary>
        private IWorkflow GetRelatedWorkflow()
        {
            return _dialogControler.SelectionProvider.DataRoot is IWorkflow ? _dialogControler.SelectionProvider.DataRoot as IWorkflow : null;
        }

        /// <summary>
        /// F1 opens context help for this control and consumes the key; every other key goes to the
        /// base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData == Keys.F1))
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Logs out of the GUI updater even when disposing is false; managed cleanup through
        /// CleanUp and the components container runs only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_dialogControler != null)
            {
                DeActivate();
            }
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion events

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: sizes and texts come from the resource file, the three extender
        /// providers are given empty group lists for most children, and the UI event handlers are
        /// wired here. The ListChanged subscription is made separately, in InitCombos.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProofOutput));
            this._labelStd = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this._availablePrinterMediaVersion4StandardTextBox = new System.Windows.Forms.TextBox();
            this._sharpeningParameterControl = new QUARORIO.Controls.SharpeningParameterControl();
            this.controlExtenderProviderJob = new QUARORIO.Dialog.ControlExtenderProvider(this.components);
            this.panelStd = new System.Windows.Forms.Panel();
            this.pictureBoxInfo = new System.Windows.Forms.PictureBox();
            this.panelStdCustom = new System.Windows.Forms.Panel();
            this.comboEmbedded = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.fileBoxStandard = new QUARORIO.Controls.OpenFileBox();
            this.comboIntent = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.labelIntent = new System.Windows.Forms.Label();
            this.labelProfile = new System.Windows.Forms.Label();
            this.comboStandard = new QUARORIO.CP.QuarorioComboBoxes.QuarorioComboBoxWithRecentItems();
            this.controlExtenderProviderStd = new QUARORIO.Dialog.ControlExtenderProvider(this.components);
            this.labelSettings = new System.Windows.Forms.Label();
            this.labelProofType = new System.Windows.Forms.Label();
            this.comboProofType = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._sharpnessCheckBox = new System.Windows.Forms.CheckBox();
            this.controlExtenderProviderImage = new QUARORIO.Dialog.ControlExtenderProvider(this.components);
            this.panel1.SuspendLayout();
            this.panelStd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInfo)).BeginInit();
            this.panelStdCustom.SuspendLayout();
            this.SuspendLayout();
            // 
            // _labelStd
            // 
            resources.ApplyResources(this._labelStd, "_labelStd");
            this._labelStd.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.controlExtenderProviderStd.SetGroupIDList(this._labelStd, "");
            this.controlExtenderProviderJob.SetGroupIDList(this._labelStd, "");
            this.controlExtenderProviderImage.SetGroupIDList(this._labelStd, "");
            this._labelStd.Name = "_labelStd";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this._availablePrinterMediaVersion4StandardTextBox);
            this.panel1.Controls.Add(this._sharpeningParameterControl);
            this.panel1.Controls.Add(this.controlExtenderProviderJob);
            this.panel1.Controls.Add(this._sharpnessCheckBox);
            this.panel1.Controls.Add(this.panelStd);
            this.panel1.Controls.Add(this.controlExtenderProviderImage);
            this.panel1.Controls.Add(this.labelSettings);
            this.controlExtenderProviderImage.SetGroupIDList(this.panel1, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.panel1, "");
            this.controlExtenderProviderStd.SetGroupIDList(this.panel1, "");
            this.panel1.Name = "panel1";
            // 
            // _availablePrinterMediaVersion4StandardTextBox
            // 
            resources.ApplyResources(this._availablePrinterMediaVersion4StandardTextBox, "_availablePrinterMediaVersion4StandardTextBox");
            this._availablePrinterMediaVersion4StandardTextBox.BackColor = System.Drawing.Color.WhiteSmoke;
            this._availablePrinterMediaVersion4StandardTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._availablePrinterMediaVersion4StandardTextBox.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.controlExtenderProviderJob.SetGroupIDList(this._availablePrinterMediaVersion4StandardTextBox, "");
            this.controlExtenderProviderImage.SetGroupIDList(this._availablePrinterMediaVersion4StandardTextBox, "");
            this.controlExtenderProviderStd.SetGroupIDList(this._availablePrinterMediaVersion4StandardTextBox, "");
            this._availablePrinterMediaVersion4StandardTextBox.Name = "_availablePrinterMediaVersion4StandardTextBox";
            this._availablePrinterMediaVersion4StandardTextBox.ReadOnly = true;
            this._availablePrinterMediaVersion4StandardTextBox.TabStop = false;
            // 
            // _sharpeningParameterControl
            // 
            resources.ApplyResources(this._sharpeningParameterControl, "_sharpeningParameterControl");
            this.controlExtenderProviderJob.SetGroupIDList(this._sharpeningParameterControl, "");
            this.controlExtenderProviderImage.SetGroupIDList(this._sharpeningParameterControl, "");
            this.controlExtenderProviderStd.SetGroupIDList(this._sharpeningParameterControl, "");
            this._sharpeningParameterControl.Name = "_sharpeningParameterControl";
            // 
            // controlExtenderProviderJob
            // 
            this.controlExtenderProviderJob.BackColor = System.Drawing.Color.Red;
            this.controlExtenderProviderJob.GroupIDList = ((System.Collections.Generic.List<QUARORIO.CP.Validation.UpdateGroup>)(resources.GetObject("controlExtenderProviderJob.GroupIDList")));
            resources.ApplyResources(this.controlExtenderProviderJob, "controlExtenderProviderJob");
            this.controlExtenderProviderJob.Name = "controlExtenderProviderJob";
            this.controlExtenderProviderJob.TabStop = false;
            this.controlExtenderProviderJob.UICheckerEnable = false;
            // 
            // panelStd
            // 
            resources.ApplyResources(this.panelStd, "panelStd");
            this.panelStd.Controls.Add(this.pictureBoxInfo);
            this.panelStd.Controls.Add(this.panelStdCustom);
            this.panelStd.Controls.Add(this.comboStandard);
            this.panelStd.Controls.Add(this._labelStd);
            this.panelStd.Controls.Add(this.controlExtenderProviderStd);
            this.panelStd.Controls.Add(this.comboProofType);
            this.panelStd.Controls.Add(this.labelProofType);
            this.controlExtenderProviderImage.SetGroupIDList(this.panelStd, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.panelStd, "");
            this.controlExtenderProviderStd.SetGroupIDList(this.panelStd, "Image_ColorProcessStandard");
            this.panelStd.Name = "panelStd";
            // 
            // pictureBoxInfo
            // 
            resources.ApplyResources(this.pictureBoxInfo, "pictureBoxInfo");
            this.pictureBoxInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.controlExtenderProviderImage.SetGroupIDList(this.pictureBoxInfo, "");
            this.controlExtenderProviderStd.SetGroupIDList(this.pictureBoxInfo, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.pictureBoxInfo, "");
            this.pictureBoxInfo.Image = QUARORIO.CP.Properties.Resources.imgInfo2;
            this.pictureBoxInfo.Name = "pictureBoxInfo";
            this.pictureBoxInfo.TabStop = false;
            this.pictureBoxInfo.Click += new System.EventHandler(this.pictureBoxInfo_Click);
            // 
            // panelStdCustom
            // 
            resources.ApplyResources(this.panelStdCustom, "panelStdCustom");
            this.panelStdCustom.Controls.Add(this.comboEmbedded);
            this.panelStdCustom.Controls.Add(this.fileBoxStandard);
            this.panelStdCustom.Controls.Add(this.comboIntent);
            this.panelStdCustom.Controls.Add(this.labelIntent);
            this.panelStdCustom.Controls.Add(this.labelProfile);
            this.controlExtenderProviderImage.SetGroupIDList(this.panelStdCustom, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.panelStdCustom, "");
            this.controlExtenderProviderStd.SetGroupIDList(this.panelStdCustom, "");
            this.panelStdCustom.Name = "panelStdCustom";
            // 
            // comboEmbedded
            // 
            resources.ApplyResources(this.comboEmbedded, "comboEmbedded");
            this.comboEmbedded.AutoAdjustItemHeight = false;
            this.comboEmbedded.AutoSizeDropDownWidth = true;
            this.comboEmbedded.BackColor = System.Drawing.Color.White;
            this.comboEmbedded.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboEmbedded.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboEmbedded.ForeColor = System.Drawing.Color.Black;
            this.comboEmbedded.FormattingEnabled = true;
            this.controlExtenderProviderImage.SetGroupIDList(this.comboEmbedded, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.comboEmbedded, "");
            this.controlExtenderProviderStd.SetGroupIDList(this.comboEmbedded, "");
            this.comboEmbedded.Name = "comboEmbedded";
            this.comboEmbedded.ParentDatagridViewRowIndex = 0;
            this.comboEmbedded.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.comboEmbedded.SeparatorHeight = 1;
            this.comboEmbedded.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.comboEmbedded.SeparatorStyle = DashStyle.Solid;
            this.comboEmbedded.ShowToolTip = true;
            this.comboEmbedded.UseBackColorForDisabledState = false;
            this.comboEmbedded.SelectedIndexChanged += new System.EventHandler(this.comboEmbedded_SelectedIndexChanged);
            // 
            // fileBoxStandard
            // 
            resources.ApplyResources(this.fileBoxStandard, "fileBoxStandard");
            this.fileBoxStandard.DefaultPathForOpenFileDlg = "";
            this.fileBoxStandard.dialogDir = "";
            this.fileBoxStandard.dialogFilename = "";
            this.fileBoxStandard.dialogFilter = "";
            this.fileBoxStandard.dialogTitle = "Choose Profile";
            this.fileBoxStandard.EnableTextBox = true;
            this.fileBoxStandard.ExtraValidator = null;
            this.fileBoxStandard.fileName = "";
            this.fileBoxStandard.FireOnlyIfExist = false;
            this.fileBoxStandard.FullPathToolTip = false;
            this.controlExtenderProviderStd.SetGroupIDList(this.fileBoxStandard, "");
            this.controlExtenderProviderImage.SetGroupIDList(this.fileBoxStandard, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.fileBoxStandard, "");
            this.fileBoxStandard.Multiselect = false;
            this.fileBoxStandard.Name = "fileBoxStandard";
            this.fileBoxStandard.onlyDialog = false;
            this.fileBoxStandard.validateName = true;
            this.fileBoxStandard.FileNameChanged += new QUARORIO.Controls.OpenFileBox.FileNameChangedEvent(this.fileBoxStandard_FileNameChanged);
            // 
            // comboIntent
            // 
            resources.ApplyResources(this.comboIntent, "comboIntent");
            this.comboIntent.AutoAdjustItemHeight = false;
            this.comboIntent.AutoSizeDropDownWidth = true;
            this.comboIntent.BackColor = System.Drawing.Color.White;
            this.comboIntent.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboIntent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboIntent.ForeColor = System.Drawing.Color.Black;
            this.comboIntent.FormattingEnabled = true;
            this.controlExtenderProviderImage.SetGroupIDList(this.comboIntent, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.comboIntent, "");
            this.controlExtenderProviderStd.SetGroupIDList(this.comboIntent, "");
            this.comboIntent.Name = "comboIntent";
            this.comboIntent.ParentDatagridViewRowIndex = 0;
            this.comboIntent.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.comboIntent.SeparatorHeight = 1;
            this.comboIntent.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.comboIntent.SeparatorStyle = DashStyle.Solid;
            this.comboIntent.ShowToolTip = true;
            this.comboIntent.UseBackColorForDisabledState = false;
            this.comboIntent.SelectedIndexChanged += new System.EventHandler(this.comboIntent_SelectedIndexChanged);
            // 
            // labelIntent
            // 
            resources.ApplyResources(this.labelIntent, "labelIntent");
            this.controlExtenderProviderStd.SetGroupIDList(this.labelIntent, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.labelIntent, "");
            this.controlExtenderProviderImage.SetGroupIDList(this.labelIntent, "");
            this.labelIntent.Name = "labelIntent";
            // 
            // labelProfile
            // 
            resources.ApplyResources(this.labelProfile, "labelProfile");
            this.labelProfile.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.controlExtenderProviderStd.SetGroupIDList(this.labelProfile, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.labelProfile, "");
            this.controlExtenderProviderImage.SetGroupIDList(this.labelProfile, "");
            this.labelProfile.Name = "labelProfile";
            // 
            // comboStandard
            // 
            resources.ApplyResources(this.comboStandard, "comboStandard");
            this.comboStandard.ComboBoxBackColor = System.Drawing.SystemColors.Window;
            this.comboStandard.DataSource = null;
            this.comboStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStandard.ForeColor = System.Drawing.Color.Black;
            this.controlExtenderProviderStd.SetGroupIDList(this.comboStandard, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.comboStandard, "");
            this.controlExtenderProviderImage.SetGroupIDList(this.comboStandard, "");
            this.comboStandard.IsFilterComboBox = false;
            this.comboStandard.IsGlyphVisible = true;
            this.comboStandard.MRUListType = MRUListType.Standard;
            this.comboStandard.Name = "comboStandard";
            this.comboStandard.DropDownShown += new System.EventHandler(this.comboStandard_DropDownShown);
            this.comboStandard.DropDownClosed += new System.EventHandler(this.comboStandard_DropDownClosed);
            this.comboStandard.SelectedValueChanged += new System.EventHandler(this.comboStandard_SelectedValueChanged);
            // 
            // controlExtenderProviderStd
            // 
            this.controlExtenderProviderStd.BackColor = System.Drawing.Color.Red;
            this.controlExtenderProviderStd.GroupIDList = ((System.Collections.Generic.List<QUARORIO.CP.Validation.UpdateGroup>)(resources.GetObject("controlExtenderProviderStd.GroupIDList")));
            resources.ApplyResources(this.controlExtenderProviderStd, "controlExtenderProviderStd");
            this.controlExtenderProviderStd.Name = "controlExtenderProviderStd";
            this.controlExtenderProviderStd.TabStop = false;
            this.controlExtenderProviderStd.UICheckerEnable = false;
            // 
            // labelSettings
            // 
            resources.ApplyResources(this.labelSettings, "labelSettings");
            this.labelSettings.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.controlExtenderProviderStd.SetGroupIDList(this.labelSettings, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.labelSettings, "");
            this.controlExtenderProviderImage.SetGroupIDList(this.labelSettings, "");
            this.labelSettings.Name = "labelSettings";
            // 
            // labelProofType
            // 
            resources.ApplyResources(this.labelProofType, "labelProofType");
            this.controlExtenderProviderStd.SetGroupIDList(this.labelProofType, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.labelProofType, "");
            this.controlExtenderProviderImage.SetGroupIDList(this.labelProofType, "");
            this.labelProofType.Name = "labelProofType";
            // 
            // comboProofType
            // 
            this.comboProofType.AutoAdjustItemHeight = false;
            this.comboProofType.AutoSizeDropDownWidth = true;
            this.comboProofType.BackColor = System.Drawing.Color.White;
            this.comboProofType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboProofType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboProofType.ForeColor = System.Drawing.Color.Black;
            this.comboProofType.FormattingEnabled = true;
            this.controlExtenderProviderImage.SetGroupIDList(this.comboProofType, "");
            this.controlExtenderProviderJob.SetGroupIDList(this.comboProofType, "");
            this.controlExtenderProviderStd.SetGroupIDList(this.comboProofType, "");
            resources.ApplyResources(this.comboProofType, "comboProofType");
            this.comboProofType.Name = "comboProofType";
            this.comboProofType.ParentDatagridViewRowIndex = 0;
            this.comboProofType.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.comboProofType.SeparatorHeight = 1;
            this.comboProofType.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.comboProofType.SeparatorStyle = DashStyle.Solid;
            this.comboProofType.ShowToolTip = true;
            this.comboProofType.UseBackColorForDisabledState = false;
            this.comboProofType.SelectedIndexChanged += new System.EventHandler(this.comboProofType_SelectedIndexChanged);
            // 
            // _sharpnessCheckBox
            // 
            resources.ApplyResources(this._sharpnessCheckBox, "_sharpnessCheckBox");
            this.controlExtenderProviderStd.SetGroupIDList(this._sharpnessCheckBox, "");
            this.controlExtenderProviderJob.SetGroupIDList(this._sharpnessCheckBox, "");
            this.controlExtenderProviderImage.SetGroupIDList(this._sharpnessCheckBox, "");
            this._sharpnessCheckBox.Name = "_sharpnessCheckBox";
            this._sharpnessCheckBox.UseVisualStyleBackColor = true;
            this._sharpnessCheckBox.CheckedChanged += new System.EventHandler(this.OnSharpnessCheckBoxCheckedChanged);
            // 
            // controlExtenderProviderImage
            // 
            this.controlExtenderProviderImage.BackColor = System.Drawing.Color.Red;
            this.controlExtenderProviderImage.GroupIDList = ((System.Collections.Generic.List<QUARORIO.CP.Validation.UpdateGroup>)(resources.GetObject("controlExtenderProviderImage.GroupIDList")));
            resources.ApplyResources(this.controlExtenderProviderImage, "controlExtenderProviderImage");
            this.controlExtenderProviderImage.Name = "controlExtenderProviderImage";
            this.controlExtenderProviderImage.TabStop = false;
            this.controlExtenderProviderImage.UICheckerEnable = false;
            // 
            // ProofOutput
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel1);
            resources.ApplyResources(this, "$this");
            this.controlExtenderProviderImage.SetGroupIDList(this, "");
            this.controlExtenderProviderStd.SetGroupIDList(this, "");
            this.controlExtenderProviderJob.SetGroupIDList(this, "");
            this.Name = "ProofOutput";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelStd.ResumeLayout(false);
            this.panelStd.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInfo)).EndInit();
            this.panelStdCustom.ResumeLayout(false);
            this.panelStdCustom.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region - controller 4 stdCombos -
        /// <summary>
        /// Owns the BindingSources behind the combos and disposes them. Each source's DataSource is
        /// set to an item type, so it starts as an empty list typed for that item before any rows
        /// are added.
        /// </summary>
        private class ComboController : IDisposable
        {
            private ICPSystemPools _systemPools = null;

            private BindingSource _standards = null;
            /// <summary>
            /// Set whenever a standard item receives an image and never reset, so one such standard
            /// is enough to show the glyph column.
            /// </summary>
            private bool _hasGlyph;

            private List<StandardDetailInfo> _detList = null;

            private BindingSource _intent = null;

            private BindingSource _proofType = null;
            private BindingSource _version = null;
            private BindingSource _embedded = null;

            /// <summary>
            /// Intent and embedded items are filled once here. Standards are added by SetStandard
            /// during the first fill, and proof types are added by SetProofType on every fill.
            /// </summary>
            public ComboController()
            {
                _standards = new BindingSource();
                _standards.DataSource = typeof(ComboItem);

                _intent = new BindingSource();
                _intent.DataSource = typeof(ComboItem<ICCRenderingIntent>);

                _proofType = new BindingSource();
                _proofType.DataSource = typeof(ComboItem<int>);

                _version = new BindingSource();
                _version.DataSource = typeof(ComboItemTag<Guid, StandardDetailInfo>);

                _embedded = new BindingSource();
                _embedded.DataSource = typeof(ComboItem<bool>);

                _detList = new List<StandardDetailInfo>();
                SetIntent();
                SetEmbedded();
            }

            #region properties
            /// <summary>
            /// These strings must match property names on the ComboItem types bound by InitCombos.
            /// </summary>
            public string StandardDisplayMember { get { return "Description"; } }
            public string GenericDisplayMember { get { return "Name"; } }
            public string GenericValueMember { get { return "ID"; } }

            public ICPSystemPools SystemPools
            {
                get { return _systemPools; }
                set { _systemPools = value; }
            }

            public BindingSource Standards { get { return _standards; } }

            public bool HasGlyph { get { return _hasGlyph; } }

            public BindingSource RenderingIntent { get { return _intent; } }

            public BindingSource ProofType { get { return _proofType; } }

            public BindingSource Version { get { return _version; } }

            public BindingSource Embedded { get { return _embedded; } }

            #endregion properties

            #region methods
            public void SetStandard(IList<Standard.Standard> standardCollection)
            {
                // Appends without clearing, always putting Custom (Guid.Empty) first; the parent
                // calls this once per instance, so Custom appears once.
                _standards.Add(new ComboItem(Guid.Empty, Resources.Custom, Resources.Custom));
                foreach (Standard.Standard standard in standardCollection)
                {
                    var item = new ComboItem(standard.ID, standard.Name, standard.Name);
                    item.Tag = standard;
                    // A first detail carrying MXN data gets a colored glyph, chosen by ProofStyle:
                    // 0 gives the MultiMxd image and any other value the MultiMxn image.
                    if (standard.GetFirstDetail() != null && !string.IsNullOrEmpty(standard.GetFirstDetail().MXN))
                    {
                        if (standard.GetFirstDetail().ProofStyle == 0)
                        {
                            _hasGlyph = true;
                            item.Image = QUARORIO.CPTools.Controls.Properties.Resources.MultiMxdImage_12x12;
                        }
                        else
                        {
                            _hasGlyph = true;
                            item.Image = QUARORIO.CPTools.Controls.Properties.Resources.MultiMxnImage_12x12;
                        }
                    }
                    else if (standard.GetDetails().Any(det => string.IsNullOrEmpty(det.MXNProfile) == false))
                    {
                        // Otherwise, if any detail has an MXNProfile, the grayscale version of the
                        // same glyph is used, still chosen by the first detail's ProofStyle.
                        if (standard.GetFirstDetail().ProofStyle == 0)
                        {
                            _hasGlyph = true;
                            item.Image = QUARORIO.Controls.ImageLayout.Helper.ConvertToGrayscale(QUARORIO.CPTools.Controls.Properties.Resources.MultiMxdImage_12x12);
                        }
                        else
                        {
                            _hasGlyph = true;
                            item.Image = QUARORIO.Controls.ImageLayout.Helper.ConvertToGrayscale(QUARORIO.CPTools.Controls.Properties.Resources.MultiMxnImage_12x12);
                        }
                    }
                    _standards.Add(item);
                }
            }

            /// <summary>
            /// Index 0 is false, meaning the defined profile, and index 1 is true, meaning embedded
            /// if defined; the parent selects by value, not by index.
            /// </summary>
            private void SetEmbedded()
            {
                _embedded.Clear();
                var item = new ComboItem<bool>(false, Resources.EmbeddedICC_DefinedProfile);
                _embedded.Add(item);
                item = new ComboItem<bool>(true, Resources.EmbeddedICC_EmbeddedIfDefined);
                _embedded.Add(item);
            }

            private bool ContainsMX5Node(string mx)
            {
                if (string.IsNullOrEmpty(mx)) return false;
                var doc = new XmlDocument();
                doc.LoadXml(mx);
                if (doc.DocumentElement == null) return false;
                var dotProof = XmlTool.ReadXmlNode(doc.DocumentElement, "DotProof");
                if (string.IsNullOrEmpty(dotProof)) return false;
                return true;
            }

            /// <summary>
            /// Adds one item per ICCRenderingIntent member, each labeled through GetLabelForEnum.
            /// </summary>
            private void SetIntent()
            {
                _intent.Clear();
                string[] names = Enum.GetNames(typeof(ICCRenderingIntent));
                if (names == null || names.Length == 0) return;
                Array values = Enum.GetValues(typeof(ICCRenderingIntent));
                // Enum.GetNames and Enum.GetValues return the members in the same order, so
                // names[i] labels values.GetValue(i); if the counts differ, no items are added.
                if (values == null || values.Length != names.Length) return;
                for (var i = 0; i < names.Length; i++)
                {
                    var icr = new ComboItem<ICCRenderingIntent>(
                        (ICCRenderingIntent) values.GetValue(i),
                        QUARORIOPropertyItemCollection.GetLabelForEnum(typeof (ICCRenderingIntent), names[i]));
                
                    _intent.Add(icr);
                }
            }

            /// <summary>
            /// Rebuilds the list in a fixed order, using ID 1 for contone, 2 for form and 0 for dot
            /// proof. Example: (true, false, true) yields Cont then DotProof; all false yields an
            /// empty list, so SelectedValue becomes null.
            /// </summary>
            public void SetProofType(bool contone, bool form, bool dot)
            {
                _proofType.Clear();
                if (contone)
                    _proofType.Add(new ComboItem<int>(1, Resources.Cont));
                if (form)
                    _proofType.Add(new ComboItem<int>(2, Resources.Form));
                if (dot)
                    _proofType.Add(new ComboItem<int>(0, Resources.DotProof));
            }

            private StandardDetailInfo GetFirstContoneDetail()
            {
                foreach (StandardDetailInfo info in _detList)
                {
                    if (info.ProofTypeEnum == OneBitProofType.Descreening)
                        return info;
                }
                return null;
            }

            private StandardDetailInfo GetFirstDotProofDetail()
            {
                foreach (StandardDetailInfo info in _detList)
                {
                    if (info.ProofTypeEnum == OneBitProofType.DotProof)
                        return info;
                }
                return null;
            }

            private void SetVersion(int setProofType, bool containsMX5Node)
            {
                _version.Clear();
                foreach (StandardDetailInfo info in _detList)
                {
                    _version.Add(new ComboItemTag<Guid, StandardDetailInfo>(info.StandardDetail, info.Version, info));
                }
            }

            /// <summary>
            /// Unbinds and disposes each source, then nulls the field, so a second call does
            /// nothing.
            /// </summary>
            public void Dispose()
            {
                if (_standards != null)
                {
                    _standards.DataSource = null;
                    _standards.Dispose();
                    _standards = null;
                }
                if (_intent != null)
                {
                    _intent.DataSource = null;
                    _intent.Dispose();
                    _intent = null;
                }
                if (_proofType != null)
                {
                    _proofType.DataSource = null;
                    _proofType.Dispose();
                    _proofType = null;
                }
                if (_version != null)
                {
                    _version.DataSource = null;
                    _version.Dispose();
                    _version = null;
                }
                if (_embedded != null)
                {
                    _embedded.DataSource = null;
                    _embedded.Dispose();
                    _embedded = null;
                }
            }

            #endregion methods
            /// <summary>
            /// Holds a standard detail's Guid, its proof type as an int and its version text.
            /// </summary>
            internal class StandardDetailInfo
            {
                private Guid _stdDetail;
                private int _proofType;
                private string _version;

                public StandardDetailInfo(Guid stdDetail, int proofType, string version)
                {
                    _stdDetail = stdDetail;
                    _proofType = proofType;
                    _version = version;
                }

                #region properties
                public Guid StandardDetail
                {
                    get { return _stdDetail; }
                    set { _stdDetail = value; }
                }

                public int ProofType
                {
                    get { return _proofType; }
                    set { _proofType = value; }
                }

                /// <summary>
                /// Casts the stored int directly to OneBitProofType without checking its range.
                /// </summary>
                public OneBitProofType ProofTypeEnum { get { return (OneBitProofType)_proofType; } }

                public string Version
                {
                    get { return _version; }
                    set { _version = value; }
                }
                #endregion properties

            }

        }
        #endregion - controller 4 stdCombos -
    }
}
