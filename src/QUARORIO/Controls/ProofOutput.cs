/*
 * Shows and edits the proof output settings of a job's selected elements: color standard, proof
 * type, standard version, custom profile file, rendering intent, embedded-profile use and 3D
 * sharpening, plus read-only labels for printer, paper and calibration. The constructor binds the
 * combos to lists owned by a ComboController. Init must run before the rest, because it stores the
 * dialog controller that nearly every method dereferences. UpdateData refills all controls from
 * the current selection with _sendChange cleared, so the change handlers stay silent. After that,
 * each user change writes to the first image child of every selected element, often inside a
 * bundler transaction.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Reflection;

using QUARORIO.CP.Boundaries;
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;
using QUARORIO.CPTypes.System;
using BasicTools.Help;
using QUARORIO.CPTypes;
using QUARORIO.Types;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Dialog;
using QUARORIO.CP.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Definitions;
using QUARORIO.Tools.UI;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.QuarorioComboBoxes;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Util.Interfaces;	
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Revulytics;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Properties;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.XML;
using QUARORIO.Tools;
using QUARORIO.Controls.ImageLayout;
using QUARORIO.CP.UIChecking;
using QUARORIO.CP.Validation;
using QUARORIO.Util;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Image;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.Classes;
using BasicTools.Logging;

namespace QUARORIO.Controls
{
    [QUARORIOContextHelp("12")]
    public partial class ProofOutput : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        #region Members

        /// <summary>
        /// Fixed identifier returned by ControlID. Every instance is initialised with the same
        /// value, so it identifies the control type rather than a single instance.
        /// </summary>
        private Guid _controlID = new Guid(0x394675c1, 0x43e4, 0x4c0b, 0xa0, 0xbd, 0x44, 0x8f, 0x9c, 0xd5, 0x43, 0x98);
        /// <summary>
        /// Placeholder shown when no paper or calibration name is found. SetEmbedded also uses it
        /// as the default embedded-profile name when the selection is not a single element.
        /// </summary>
        private const string DASH = "-";


        /// <summary>
        /// Stays null until Init. GetSelection, SetJobAndPrinterRelated and Set3DSharpness check
        /// for null. CheckStandardUsage, IsOpenColorStandard, SetStandard, Activate and DeActivate
        /// dereference it directly, so they must only run after Init.
        /// </summary>
        private IDialogController<IJobElement> _dialogControler;

        /// <summary>
        /// Created in InitCombos and owns the lists bound to the combos. CleanUp disposes it and
        /// sets it to null, so it must not be used after disposal.
        /// </summary>
        private ComboController _stdComboController;
        /// <summary>
        /// Gate read by every change handler. It is false while UpdateData refills the controls, so
        /// programmatic selection changes are not written back to the job.
        /// </summary>
        private bool _sendChange;
        /// <summary>
        /// Update groups this control reports through GroupIDList. The constructor fills them and
        /// the setter can replace them.
        /// </summary>
        private List<UpdateGroup> _groupIDList;
        private bool _uiCheckerEnable = true;
        /// <summary>
        /// True for a read-only import or for a job that is both imported and embedded. Init
        /// computes it from the job at bind time.
        /// </summary>
        private bool _readOnlyFlag;
        /// <summary>
        /// Read from the application settings in Init. When true, a read-only job still leaves the
        /// controls enabled.
        /// </summary>
        private bool _allowReadOnly;

        #endregion Members

        #region Constructor

        /// <summary>
        /// The groups are added before InitializeComponent. InitCombos has to run after it, because
        /// it sets DataSource on combo fields that InitializeComponent creates; before that they
        /// are still null.
        /// </summary>
        public ProofOutput()
        {
            _groupIDList = new List<UpdateGroup>();
            _groupIDList.Add(UpdateGroup.Standards);
            _groupIDList.Add(UpdateGroup.ProofingType);
            _groupIDList.Add(UpdateGroup.IsDotProofLicenend);
            _groupIDList.Add(UpdateGroup.Hardware);
            InitializeComponent();
            InitCombos();
        }

        #endregion Constructor

        #region IDialogControlInit

        public void Init(IDialogController<IJobElement> dialogControler)
        {
            // A missing key falls back to "False". Any value that bool.Parse cannot read throws
            // FormatException. This line runs before the null check below.
            _allowReadOnly = bool.Parse(ConfigurationManager.AppSettings["AlowOpenReadOnlyImportedJob"] ?? bool.FalseString);

            if (dialogControler == null)
            {
                throw new ArgumentNullException();
            }
            // On re-initialisation, logs the control out of the previous controller's GUI updater
            // before the new controller replaces it.
            if (_dialogControler != null)
            {
                DeActivate();
            }
            _dialogControler = dialogControler;

            // DataRoot must be an IJob. Otherwise job is null and the next line throws
            // NullReferenceException.
            IJob job = _dialogControler.SelectionProvider.DataRoot as IJob;
            _readOnlyFlag = (job.ReadOnlyImport || (job.IsImported && job.IsEmbedded));
            _stdComboController.IsEmbedded = job.IsEmbedded;
            _stdComboController.SystemPools = _dialogControler.CPSystem.SystemPools;
            // The two license flags tell the combo controller which dot proof standards it may
            // offer.
            _stdComboController.IsDotProofLicenend = _dialogControler.CPSystem.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.DotProofColor);
            _stdComboController.IsDotProofOpenColorLicened = _dialogControler.CPSystem.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.DotProofOpenColor);

            // The configured ICC profile folder is translated into an absolute path. Both the path
            // and its kind are passed by ref, and the kind starts as StorageServer. The result
            // becomes the starting folder of the profile file dialog.
            string defaultPath = string.Empty;
            QUARORIO.Util.Interfaces.PathType path = PathType.StorageServer;
            _dialogControler.CPSystem.PathTranslator.TranslateToAbsolutePath(QUARORIO.CP.Properties.Settings.Default.Default_ICC_Profiles_path, ref defaultPath, ref path);
            fileBoxStandard.DefaultPathForOpenFileDlg = defaultPath;
            fileBoxStandard.dialogFilter = Localized.Resources.Properties.Resources.MJM_ColorManagement_ProofOutput_FileBoxStandardDlg_Filter;

            // Runs last, because InitUIChecker needs _dialogControler to build its validator.
            InitUIChecker();
        }

        /// <summary>
        /// Registers the control with the controller's GUI updater. Requires Init, because
        /// _dialogControler must be set.
        /// </summary>
        public void Activate()
        {
            _dialogControler.GUIUpdater.LogIn(this);
        }

        /// <summary>
        /// Undoes Activate. Init and Dispose both call it when a controller is already set.
        /// </summary>
        public void DeActivate()
        {
            _dialogControler.GUIUpdater.LogOut(this);
        }

        #endregion IDialogControlInit

        #region Memberfunctions

        /// <summary>
        /// Wired to comboStandard's SelectedValueChanged. It resolves the chosen standard to a
        /// standard detail, then applies that detail to each selected root image in its own
        /// transaction. For OpenColor standards it then starts profile creation; for others it
        /// copies the characterization profile path into ColorPreprocess.OutputProfileICC. A value
        /// of Guid.Empty is the custom "File" entry.
        /// </summary>
        private void comboStandard_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_sendChange)
            {
                return;
            }

            if (comboStandard.SelectedValue == null)
                return;

            // Also sends a usage tracking event on every user change of the standard.
            Guid stdDetail, std;
            CheckStandardUsage(out stdDetail, out std);

            // check if selected standard is from OpenColor
            bool isOpenColorStandard = IsOpenColorStandard(stdDetail);

            // Null means there is no controller or nothing is selected, so nothing is written.
            IList<IJobElement> selection = GetSelection();
            if (selection == null)
            {
                return;
            }
            foreach (IJobElement elem in selection)
            {
                IImage img = GetRootImageFromFrame(elem);
                // Images are skipped when no bundler is available, so no change is made without a
                // transaction.
                if (img != null && _dialogControler != null && _dialogControler.Bundler != null)
                {
                    using (((IBundlerTransaction)_dialogControler.Bundler).CreateTransaction(nameof(ProofOutput)))
                    {
                        // For the "File" entry stdDetail is Guid.Empty, and that is what gets
                        // applied.
                        img.ColorProcess.SetFromStandardDetail(_dialogControler.CPSystem.SystemPools.StdPool, stdDetail);

                        if (isOpenColorStandard)
                        {
                            // create OpenColor profiles
                            CreateNewProfilefromCacheForOpenColorUseCase(img);
                        }
                        else
                        {
                            //set standard, this is required for the srring building of profilePath, maybe there is an other better way
                            ProfileType profileType = img.ColorProcess.TypeOfProfile;
                            // Runs after SetFromStandardDetail, so the switch sees the profile
                            // type that the detail just set.
                            switch (profileType)
                            {
                                // With the "File" entry (std empty) and proof type DotProof, the
                                // contone slot takes the dot proof path. For any other proof type
                                // the dot proof slot is cleared. UpdateData then refills the
                                // controls; it clears _sendChange and sets it again, so handlers
                                // are live once more afterwards.
                                case ProfileType.MxProfile:
                                    IMX mx = img.ColorProcess.UsedProfile as IMX;
                                    string path = mx.ICCCharacterizationProfile;
                                    img.ColorPreprocess.OutputProfileICC = path;
                                    if (std == Guid.Empty)
                                    {
                                        // For example, with DotProof and DotProofProfile "a",
                                        // ContoneProfile becomes "a". With Descreening,
                                        // DotProofProfile becomes empty and ContoneProfile keeps
                                        // its value.
                                        if (img.ColorProcess.ProofType == (int)OneBitProofType.DotProof)
                                        {
                                            mx.ContoneProfile = mx.DotProofProfile;
                                        }
                                        else
                                        {
                                            mx.DotProofProfile = string.Empty;
                                        }
                                        UpdateData(null);
                                    }

                                    break;

                                // ICC profiles need no refill: only the output profile path is
                                // copied.
                                case ProfileType.ICCProfile:
                                    string icc = (img.ColorProcess.UsedProfile as IICC).InputProfile;
                                    img.ColorPreprocess.OutputProfileICC = icc;
                                    break;

                                // Same as the MX case, but both profile slots are left as they
                                // are.
                                case ProfileType.MxnProfile:
                                    string mxn = (img.ColorProcess.UsedProfile as IMXN).ICCCharacterizationProfile;
                                    img.ColorPreprocess.OutputProfileICC = mxn;
                                    if (std == Guid.Empty)
                                    {
                                        UpdateData(null);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            // Reached only when a selection exists. The info icon then follows whether the new
            // detail is an OpenColor one.
            ShowHideOpenColorInfoButton(stdDetail);
        }

        /// <summary>
        /// std comes from the combo value, which must be a Guid. For the "File" entry stdDetail
        /// stays empty and the tracked name is "File". Otherwise the standard name is looked up,
        /// and a failing lookup is only logged. stdDetail then receives the first active detail for
        /// that standard and the job's calibration container. The tracking event is sent in both
        /// cases.
        /// </summary>
        private void CheckStandardUsage(out Guid stdDetail, out Guid std)
        {
            IJob job = _dialogControler.SelectionProvider.DataRoot as IJob;
            stdDetail = Guid.Empty;
            std = Guid.Empty;

            if (comboStandard.SelectedValue != null)
            {
                std = (Guid)comboStandard.SelectedValue;
            }

            StdTrack stdTrack = new StdTrack();

            if (std == Guid.Empty)
            {
                stdDetail = Guid.Empty;
                stdTrack.StdName = "File";
            }
            else
            {
                try
                {
                    stdTrack.StdName = _dialogControler.CPSystem.SystemPools.StdPool.GetStandard(std).Name;
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }

                // The returned result is not checked, so stdDetail is whatever the pool writes to
                // the out parameter.
                IQuarorioResult result = _dialogControler.CPSystem.SystemPools.StdPool.GetFirstActiveStandardDetailFromStandard(std, job.ColorProcess.CaliContainerID, out stdDetail);
            }

            _dialogControler.CPSystem.Revulytics.TrackEvent(EventGroup.CaliSets, EventName.CaliSets_UsedColorStandard, stdTrack);
        }

        /// <summary>
        /// Payload of the tracking event. Its only field is the name of the used standard, or
        /// "File".
        /// </summary>
        protected class StdTrack
        {
            public string StdName;
        }

        /// <summary>
        /// Toggles the info icon, and with it the combo width, by whether the detail belongs to an
        /// OpenColor standard.
        /// </summary>
        private void ShowHideOpenColorInfoButton(Guid stdDetail)
        {
            if (IsOpenColorStandard(stdDetail))
            {
                ShowOpenColorInfoButton();
            }
            else
            {
                HideOpenColorInfoButton();
            }
        }

        /// <summary>
        /// Looks the detail up first as a regular standard. When no standard ID comes back, it
        /// tries the context standards, which SetStandard uses for embedded jobs. The detail counts
        /// as OpenColor when its MXN string is non-empty; a missing standard yields false.
        /// </summary>
        private bool IsOpenColorStandard(Guid stdDetailId)
        {
            bool isOpenColorStandard = false;

            Guid stdId, contextStdId;
            _dialogControler.CPSystem.SystemPools.StdPool.GetStandardIDForStdDetail(stdDetailId, out stdId);

            Standard std;
            if (stdId == Guid.Empty)
            {
                _dialogControler.CPSystem.SystemPools.StdPool.GetContextStandardIDForStdDetail(stdDetailId, out contextStdId);
                std = _dialogControler.CPSystem.SystemPools.StdPool.GetContextStandard(contextStdId);
            }
            else
            {
                std = _dialogControler.CPSystem.SystemPools.StdPool.GetStandard(stdId);
            }

            if (std != null && !string.IsNullOrEmpty(std.GetDetail(stdDetailId).MXN))
            {
                isOpenColorStandard = true;
            }

            return isOpenColorStandard;
        }

        /// <summary>
        /// The standard combo takes the full panel width while the icon is hidden.
        /// </summary>
        private void HideOpenColorInfoButton()
        {
            comboStandard.Width = panelStd.Width;
            pictureBoxInfo.Visible = false;
        }

        /// <summary>
        /// Narrows the combo by the icon width plus a 15 pixel gap. It shows the refresh image when
        /// the error pool holds an error whose description equals the localized "OpenColor standard
        /// has changed" text; the match is by description string only.
        /// </summary>
        private void ShowOpenColorInfoButton()
        {
            comboStandard.Width = panelStd.Width - pictureBoxInfo.Width - 15;

            IList<IError<IJobElement>> errorList = null;
            _dialogControler.ErrorPool.GetAllErrors(out errorList);
            if (errorList.Any(error => error.Description == Localized.Resources.Properties.Resources.ColorProcessOpenColorStandardHasChanged))
            {
                pictureBoxInfo.Image = CPTools.Controls.Properties.Resources.OpenColorRefresh;
            }
            else
            {
                pictureBoxInfo.Image = CPTools.Controls.Properties.Resources.imgInfo1;
            }

            pictureBoxInfo.Visible = true;
            pictureBoxInfo.Enabled = true;
        }

        /// <summary>
        /// The selected value can be a regular or a context standard ID, so both pools are tried.
        /// If the "standard has changed" error is present, OpenColor profiles are recreated for
        /// every selected root image, each in its own transaction. Otherwise a modal dialog shows
        /// the colors of the standard's first detail.
        /// </summary>
        private void pictureBoxInfo_Click(object sender, EventArgs e)
        {
            if (comboStandard.SelectedValue == null)
            {
                return;
            }

            IStandardPool stdPool = _dialogControler.CPSystem.SystemPools.StdPool;

            Guid stdId = (Guid)comboStandard.SelectedValue;
            Standard std = stdPool.GetStandard(stdId) ?? stdPool.GetContextStandard(stdId);
            if (std == null)
            {
                return;
            }

            StandardDetail stdDetail = std.GetFirstDetail();

            // check if standard has changed since job import
            IList<IError<IJobElement>> errorList = null;
            _dialogControler.ErrorPool.GetAllErrors(out errorList);
            if (errorList.Any(error => error.Description == Localized.Resources.Properties.Resources.ColorProcessOpenColorStandardHasChanged))
            {
                IList<IJobElement> selection = GetSelection();
                if (selection == null)
                {
                    return;
                }
                foreach (IJobElement elem in selection)
                {
                    IImage img = GetRootImageFromFrame(elem);
                    if (img != null)
                    {
                        // Unlike the standard handler, this path does not check that a bundler
                        // exists before casting it.
                        using (((IBundlerTransaction)_dialogControler.Bundler).CreateTransaction(nameof(ProofOutput)))
                        {
                            CreateNewProfilefromCacheForOpenColorUseCase(img);
                        }
                    }
                }
            }
            else
            {
                // open color information dialog
                using (OpenColorStandardColorsDialog openColorStandardColorsDialog =
                    new OpenColorStandardColorsDialog(
                        _dialogControler.CPSystem.OpenColorService,
                        stdDetail,
                        true))
                {
                    // The dialog gets the product icon. The using block disposes it once
                    // ShowDialog returns.
                    openColorStandardColorsDialog.Icon = _dialogControler.CPSystem.ProductInfo.ProductIcon;
                    openColorStandardColorsDialog.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Applies only to root images with no standard detail, that is the custom "File" case. The
        /// profile type is switched to ICC first, so UsedProfile can be treated as IICC, and
        /// UseEmbeddedICC then takes the combo's bool value.
        /// </summary>
        private void comboEmbedded_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_sendChange)
            {
                return;
            }

            if (!comboEmbedded.Enabled)
                return;

            IList<IJobElement> selection = GetSelection();
            if (selection == null)
            {
                return;
            }
            foreach (IJobElement elem in selection)
            {
                IImage img = GetRootImageFromFrame(elem);
                if (img != null && img.ColorProcess.StandardDetailID == Guid.Empty)
                {
                    if (img.ColorProcess.TypeOfProfile != ProfileType.ICCProfile)
                    {
                        img.ColorProcess.TypeOfProfile = ProfileType.ICCProfile;
                    }
                    IICC icc = img.ColorProcess.UsedProfile as IICC;
                    if (comboEmbedded != null && comboEmbedded.SelectedValue != null)
                    {
                        icc.UseEmbeddedICC = (bool)comboEmbedded.SelectedValue;
                    }
                }
            }
        }

        /// <summary>
        /// RefreshParent runs before anything is written, and an empty file name is ignored. The
        /// profile type comes from the file validator when one exists (see GetProfileType), so the
        /// chosen file decides the type, not the image's current type. Each branch sets
        /// TypeOfProfile and stores the path inside a transaction.
        /// </summary>
        private void fileBoxStandard_FileNameChanged(object sender, EventArgs e)
        {
            if (!_sendChange)
            {
                return;
            }

            if (!fileBoxStandard.Enabled)
            {
                return;
            }

            RefreshHelper.RefreshParent(this);

            IList<IJobElement> selection = GetSelection();
            if (selection == null)
            {
                return;
            }

            string profile = fileBoxStandard.fileName;
            if (string.IsNullOrEmpty(profile))
            {
                return;
            }
            foreach (IJobElement elem in selection)
            {
                IImage img = GetRootImageFromFrame(elem);
                if (img != null)
                {
                    ProfileType? type = GetProfileType(img);
                    if (type.HasValue && type.HasValue)
                    {
                        switch (type.Value)
                        {
                            case ProfileType.MxProfile:
                                using (((IBundlerTransaction)_dialogControler.Bundler).CreateTransaction(nameof(ProofOutput)))
                                {
                                    img.ColorProcess.TypeOfProfile = ProfileType.MxProfile;
                                    IMX mx = img.ColorProcess.UsedProfile as IMX;

                                    // Without a standard detail, the same file fills both the dot
                                    // proof and the contone slot.
                                    if (img.ColorProcess.StandardDetailID == Guid.Empty)
                                    {
                                        // no StandardDetail is selected
                                        mx.DotProofProfile = profile;
                                        mx.ContoneProfile = profile;
                                    }
                                    else
                                    {
                                        // With a standard, the file goes to the dot proof slot if
                                        // the validator reports a contone-and-dot-proof extension
                                        // or the current proof type is DotProof; otherwise it goes
                                        // to the contone slot. Example: proof type Descreening and
                                        // a plain MX file give ContoneProfile = file.
                                        bool setAsDotProofProfile = false;
                                        ProfileExtensionType? extprof = GetProfileExtensionType(img);

                                        if ((extprof == QUARORIO.BasicTypes.Types.ProfileExtensionType.ContoneandDotProof) || (img.ColorProcess.ProofType == (int)OneBitProofType.DotProof))
                                            setAsDotProofProfile = true;

                                        if (setAsDotProofProfile)
                                            mx.DotProofProfile = profile;
                                        else
                                            mx.ContoneProfile = profile;
                                    }
                                }
                                break;

                            case ProfileType.ICCProfile:
                                using (((IBundlerTransaction)_dialogControler.Bundler).CreateTransaction(nameof(ProofOutput)))
                                {
                                    img.ColorProcess.TypeOfProfile = ProfileType.ICCProfile;
                                    IICC icc = img.ColorProcess.UsedProfile as IICC;
                                    icc.InputProfile = profile;
                                }
                                break;

                            case ProfileType.MxnProfile:
                                using (((IBundlerTransaction)_dialogControler.Bundler).CreateTransaction(nameof(ProofOutput)))
                                {
                                    img.ColorProcess.TypeOfProfile = ProfileType.MxnProfile;
                                    IMXN mxn = img.ColorProcess.UsedProfile as IMXN;
                                    // Exactly one MXN slot holds the path afterwards: the dot
                                    // proof slot for an MXN dot proof extension, the contone slot
                                    // otherwise. The other slot is emptied.
                                    if (GetProfileExtensionType(img) == BasicTypes.Types.ProfileExtensionType.MxnDotProofProfile)
                                    {
                                        mxn.ContoneProfile = string.Empty;
                                        mxn.DotProofProfile = profile;
                                    }
                                    else
                                    {
                                        mxn.ContoneProfile = profile;
                                        mxn.DotProofProfile = string.Empty;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The intent is written only to ICC-profiled images with no standard detail. The combo
        /// value is cast to ICCRenderingIntent, so it must hold that enum.
        /// </summary>
        private void comboIntent_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_sendChange)
            {
                return;
            }

            if ((!comboIntent.Enabled) || (comboIntent.SelectedValue == null))
                return;

            IList<IJobElement> selection = GetSelection();
            if (selection == null)
            {
                return;
            }
            foreach (IJobElement elem in selection)
            {
                IImage img = GetRootImageFromFrame(elem);
                if (img != null && img.ColorProcess.TypeOfProfile == ProfileType.ICCProfile)
                {
                    IICC icc = img.ColorProcess.UsedProfile as IICC;
                    if (img != null && img.ColorProcess.StandardDetailID == Guid.Empty)
                    {
                        icc.RenderingIntent = (ICCRenderingIntent)comboIntent.SelectedValue;
                    }
                }
            }
        }

        /// <summary>
        /// Combo items are ComboItemTag&lt;int, StandardDetailInfo&gt;. For an image on a standard,
        /// a tagged item first applies the tag's detail; the proof type is assigned afterwards, so
        /// the tag's value is the one that remains. An item without a tag sets its integer ID as
        /// the proof type. For custom images the tag's detail is ignored. No transaction is opened
        /// here.
        /// </summary>
        private void comboProofType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_sendChange)
            {
                return;
            }

            if (!comboProofType.Enabled)
                return;

            IList<IJobElement> selection = GetSelection();
            if (selection == null)
            {
                return;
            }
            foreach (IJobElement elem in selection)
            {
                IImage img = GetRootImageFromFrame(elem);
                if (img != null && comboProofType.SelectedItem != null)
                {
                    if (img.ColorProcess.StandardDetailID != Guid.Empty)
                    {
                        ComboItemTag<int, ComboController.StandardDetailInfo> item = comboProofType.SelectedItem as ComboItemTag<int, ComboController.StandardDetailInfo>;
                        ComboController.StandardDetailInfo tag = item.Tag;
                        if (tag != null)
                        {
                            img.ColorProcess.SetFromStandardDetail(_dialogControler.CPSystem.SystemPools.StdPool, tag.StandardDetail);
                            img.ColorProcess.ProofType = tag.ProofType;
                        }
                        else
                        {
                            img.ColorProcess.ProofType = item.ID;
                        }
                    }
                    else
                    {
                        ComboItemTag<int, ComboController.StandardDetailInfo> item = comboProofType.SelectedItem as ComboItemTag<int, ComboController.StandardDetailInfo>;
                        ComboController.StandardDetailInfo tag = item.Tag;
                        if (tag != null)
                        {
                            img.ColorProcess.ProofType = tag.ProofType;
                        }
                        else
                        {
                            img.ColorProcess.ProofType = item.ID;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Version values are standard detail IDs. Only images already on a standard are changed,
        /// and an empty value is ignored. OpenColor details also recreate the profiles inside one
        /// transaction. Other details, or a missing bundler, take the plain branch without a
        /// transaction.
        /// </summary>
        private void comboVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_sendChange)
            {
                return;
            }

            if (!comboVersion.Enabled)
                return;

            IList<IJobElement> selection = GetSelection();
            if (selection == null)
            {
                return;
            }
            foreach (IJobElement elem in selection)
            {
                IImage img = GetRootImageFromFrame(elem);
                if (img != null && img.ColorProcess.StandardDetailID != Guid.Empty && comboVersion.SelectedValue != null)
                {
                    Guid stdDetail = (Guid)comboVersion.SelectedValue;
                    if (stdDetail != Guid.Empty)
                    {
                        if (IsOpenColorStandard(stdDetail) && _dialogControler != null && _dialogControler.Bundler != null)
                        {
                            using (((IBundlerTransaction)_dialogControler.Bundler).CreateTransaction(nameof(ProofOutput)))
                            {
                                img.ColorProcess.SetFromStandardDetail(_dialogControler.CPSystem.SystemPools.StdPool, stdDetail);
                                CreateNewProfilefromCacheForOpenColorUseCase(img);
                            }
                        }
                        else
                        {
                            img.ColorProcess.SetFromStandardDetail(_dialogControler.CPSystem.SystemPools.StdPool, stdDetail);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes _sendChange so the sharpening control can tell user clicks from refills. Setting
        /// Checked inside Set3DSharpness fires this handler again; the nested call assigns the same
        /// value, so the recursion ends after one level.
        /// </summary>
        private void _sharpeningCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            _sharpeningParameterControl.UseSharpness(_sharpeningCheckBox.Checked, _sendChange);
            Set3DSharpness(GetSelection());
        }

        #region InitCalls

        /// <summary>
        /// Every combo gets its list, display member and value member from the controller. The
        /// ListChanged subscription keeps the glyph setting in step whenever the standards list
        /// changes.
        /// </summary>
        private void InitCombos()
        {
            _stdComboController = new ComboController();
            _stdComboController.Standards.ListChanged += new ListChangedEventHandler(Standards_ListChanged);

            comboProofType.DataSource = _stdComboController.ProofType;
            comboProofType.DisplayMember = _stdComboController.GenericDisplayMember;
            comboProofType.ValueMember = _stdComboController.StandardValueMember;

            comboStandard.DataSource = _stdComboController.Standards;
            comboStandard.DisplayMember = _stdComboController.StandardDisplayMember;
            comboStandard.ValueMember = _stdComboController.StandardValueMember;

            comboVersion.DataSource = _stdComboController.Version;
            comboVersion.DisplayMember = _stdComboController.GenericDisplayMember;
            comboVersion.ValueMember = _stdComboController.StandardValueMember;

            comboIntent.DataSource = _stdComboController.RenderingIntent;
            comboIntent.DisplayMember = _stdComboController.GenericDisplayMember;
            comboIntent.ValueMember = _stdComboController.StandardValueMember;

            comboEmbedded.DataSource = _stdComboController.Embedded;
            comboEmbedded.DisplayMember = _stdComboController.GenericDisplayMember;
            comboEmbedded.ValueMember = _stdComboController.StandardValueMember;
        }

        /// <summary>
        /// The glyph column is shown only while the controller reports that some standard has a
        /// glyph.
        /// </summary>
        private void Standards_ListChanged(object sender, ListChangedEventArgs e)
        {
            comboStandard.IsGlyphVisible = _stdComboController.HasGlyph;
        }

        #endregion InitCalls

        #region CleanUp

        /// <summary>
        /// Combo data sources are detached before the controller that owns their lists is disposed,
        /// so no combo is left bound to a disposed list.
        /// </summary>
        private void CleanUp()
        {
            comboProofType.DataSource = null;
            comboStandard.DataSource = null;
            comboVersion.DataSource = null;
            comboIntent.DataSource = null;

            if (_stdComboController != null)
            {
                _stdComboController.Dispose();
                _stdComboController = null;
            }
        }

        #endregion CleanUp

        #region GUIUpdates

        /// <summary>
        /// Builds the file box validator once, from the validation attributes of
        /// IMX.ContoneProfile, and only if the box has none yet. The validator is reused later:
        /// GetProfileType and GetProfileExtensionType read the type and extension of the chosen
        /// file from it.
        /// </summary>
        private void InitUIChecker()
        {
            if (fileBoxStandard.ExtraValidator == null)
            {
                PropertyInfo prop = typeof(IMX).GetProperty("ContoneProfile");
                if (prop != null && _dialogControler != null)
                {
                    ValidatorBaseAttribute validator = ValidatorBaseAttribute.Create(prop, _dialogControler.CPSystem);
                    fileBoxStandard.ExtraValidator = validator as QUARORIO.BasicTypes.Interfaces.IValidateObject;
                }
            }
        }

        /// <summary>
        /// Disables the controls for a locked read-only job. For any other job, it re-enables the
        /// controls whose state no other update sets.
        /// </summary>
        private void EnableControlsByReadOnlyFlag()
        {
            // Controls are disabled only when the job is read-only and read-only opening is not
            // allowed. Example: a read-only job with the setting true gives enabled = true; with
            // the setting false it gives enabled = false.
            bool enabled = !(_readOnlyFlag && !_allowReadOnly);
            //left site
            _StandardPrompt.Enabled = enabled;
            panelProfileInfo.Enabled = enabled;
            textboxProfileInfo.Enabled = enabled;
            labelProfile.Enabled = enabled;
            comboStandard.Enabled = enabled;
            labelVersion.Enabled = enabled;
            comboProofType.Enabled = enabled;
            labelProofType.Enabled = enabled;
            //right site
            labelSettings.Enabled = enabled;
            panelSettings.Enabled = enabled;
            labelActCali.Enabled = enabled;
            labelActPap.Enabled = enabled;
            labelActPrinter.Enabled = enabled;
            labelCali.Enabled = enabled;
            _MediaLabel.Enabled = enabled;
            labelPrinter.Enabled = enabled;
            if (!enabled)
            {
                //left site
                panelStdCustom.Enabled = false;
                comboEmbedded.Enabled = false;
                fileBoxStandard.Enabled = false;
                comboIntent.Enabled = false;
                labelIntent.Enabled = false;
                comboVersion.Enabled = false;
                //right site
                _sharpeningParameterControl.Enabled = false;
                _sharpeningCheckBox.Enabled = false;
            }
        }

        /// <summary>
        /// Fills the printer, paper and calibration labels. Nothing changes when there is no
        /// controller or the root is not a job, so the previous text stays.
        /// </summary>
        private void SetJobAndPrinterRelated()
        {
            if (_dialogControler == null)
                return;

            IJob job = _dialogControler.SelectionProvider.DataRoot as IJob;
            if (job != null)
            {
                PrinterBase printer = _dialogControler.CPSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);
                // Formats the printer name with its type name. When no printer is found for the
                // job, the localized "no message" text is shown instead.
                if (printer != null)
                    labelActPrinter.Text = string.Format(Localized.Resources.Properties.Resources.ValueExtaInfoFormat, printer.PrinterName, printer.PrinterTypeName);
                else
                    labelActPrinter.Text = Localized.Resources.Properties.Resources.NoMessage;

                string paperName = string.Empty;
                PaperTypeClass type = _dialogControler.CPSystem.SystemPools.PaperPool.GetPaperType(job.ColorProcess.PaperTypeID);
                if (type != null)
                {
                    // The new paper name is used only when the printer's media uses new names and
                    // the type has one; otherwise the original name is used. For example, with no
                    // printer found the original name is always shown.
                    paperName = printer != null && printer.Media.NewPaperNameInUse && !string.IsNullOrEmpty(type.NewPaperName) ? type.NewPaperName : type.OrgPaperName;
                }
                if (string.IsNullOrEmpty(paperName))
                    labelActPap.Text = DASH;
                else
                    labelActPap.Text = paperName;

                // A custom color process shows only the file name of its calibration path.
                // Otherwise the container name is shown, or a dash when no container is found.
                if (job.ColorProcess.IsCustom)
                {
                    string file = System.IO.Path.GetFileName(job.ColorProcess.Calibration);
                    labelActCali.Text = file;
                }
                else
                {
                    CaliContainer container = _dialogControler.CPSystem.SystemPools.CaliContainers.Get(job.ColorProcess.CaliContainerID);
                    if (container == null)
                        labelActCali.Text = DASH;
                    else
                        labelActCali.Text = container.Name;
                }
            }
        }

        /// <summary>
        /// Sharpening stays editable only when every selected element has a root image, all images
        /// share one color space and all have equal sharpening parameters. The first image sets the
        /// reference values, and any missing image or mismatch disables both controls.
        /// </summary>
        private void Set3DSharpness(IList<IJobElement> selection)
        {
            if (_dialogControler == null)
                return;

            if (selection == null)
            {
                _sharpeningCheckBox.Enabled = _sharpeningParameterControl.Enabled = false;
                return;
            }

            ColorSpace? lastColorSpace = null;
            ISharpening lastSharpeningParameters = null;
            IList<ISharpening> sharpList = new List<ISharpening>();
            foreach (IJobElement elem in selection)
            {
                // The value -1 marks a missing image. The check below fails on it first, so
                // lastSharpeningParameters is never dereferenced while still null.
                ColorSpace colSpace = (ColorSpace)(-1);
                IImage img = GetRootImageFromFrame(elem);
                if (img != null)
                {
                    colSpace = ColorspaceFromChannels.GetColorSpace(((QUARORIO.Caching.Interfaces.IJobElement)img).Channels);
                    if (lastColorSpace == null)
                    {
                        lastColorSpace = colSpace;
                    }
                    if (lastSharpeningParameters == null)
                    {
                        lastSharpeningParameters = img.SharpeningParameters;
                    }
                    sharpList.Add(img.SharpeningParameters);
                }
                // Example: two RGB images with equal parameters pass; an RGB image followed by a
                // CMYK one stops at the second.
                if (colSpace == (ColorSpace)(-1) || lastColorSpace != colSpace || lastSharpeningParameters.IsEqualTo(img.SharpeningParameters) == false)
                {
                    _sharpeningCheckBox.Enabled = _sharpeningParameterControl.Enabled = false;
                    return;
                }
            }
            _sharpeningParameterControl.FillControlFromEntity(sharpList);
            _sharpeningCheckBox.Enabled = true;
            // The check box reflects the first image's method, where None means unchecked. The
            // parameter panel is enabled only when a method is set.
            _sharpeningCheckBox.Checked = sharpList[0].CurrentSharpness == SharpnessMethodType.None ? false : true;
            if (lastSharpeningParameters.CurrentSharpness == SharpnessMethodType.None)
            {
                _sharpeningParameterControl.Enabled = false;
                return;
            }
            _sharpeningParameterControl.Enabled = true;
            ColorSpace? comSpace = lastColorSpace;
            // CMYK is passed on as RGB for the domain-specific options; every other color space is
            // passed unchanged.
            if (lastColorSpace == ColorSpace.csCMYK)
            {
                comSpace = ColorSpace.csRGB;
            }

            _sharpeningParameterControl.EnableColorDomainSpecific(comSpace);
        }

        /// <summary>
        /// The type reported by the file validator wins over the image's current profile type. The
        /// image's type is only a fallback.
        /// </summary>
        private ProfileType? GetProfileType(IImage image)
        {
            IValidateProfile profile = fileBoxStandard.ExtraValidator as IValidateProfile;
            if (profile != null)
            {
                return profile.TypeOfProfile;
            }
            else
            {
                return image.ColorProcess.TypeOfProfile;
            }
        }
        
        /// <summary>
        /// Returns null without a profile validator, so every comparison against an extension type
        /// is false.
        /// </summary>
        private  ProfileExtensionType? GetProfileExtensionType(IImage image)
        {
            IValidateProfile profile = fileBoxStandard.ExtraValidator as IValidateProfile;
            if (profile != null)
            {
                return profile.ExtensionType;
            }                       
                return null;            
        }

        /// <summary>
        /// Loads the combos from the selection when all root images agree, and otherwise disables
        /// the standard panel. The first image sets reference values for standard, detail, proof
        /// type, profile, intent, embedded use and one-bit state. Any later image that differs, a
        /// missing image or a failing detail lookup calls DisableComplete and returns early,
        /// skipping the info icon update at the end.
        /// </summary>
        private void SetStandard(IList<IJobElement> selection)
        {
            IJob job = _dialogControler.SelectionProvider.DataRoot as IJob;
            // Holds the standard ID of the first image, not a printer type; it is assigned from
            // std.
            Guid? printerType = null;
            Guid? stdDetail = null;
            int? setProofType = null;
            string profile = null;
            string embeddedProfileName = string.Empty;
            ICCRenderingIntent? intent = null;
            bool? embedded = null;
            bool? setOneBit = null;
            // Set for each image, so after the loop these three flags reflect the last image only.
            // They are not compared between images.
            bool isMx5ProfileInUse = false;
            bool isMxdProfileInUse = false;
            bool mxdProfile = false;


            // Without a job the standard list is rebuilt with empty IDs. stdDetail stays null, so
            // the end of the method hides the info icon.
            if (job == null)
            {
                DisableComplete();
                _stdComboController.SetStandard(Guid.Empty, Guid.Empty, Guid.Empty);
            }
            else
            {
                // Runs before the null check, so the embedded combo is reset even when nothing is
                // selected.
                SetEmbedded(selection);
                if (selection == null)
                {
                    DisableComplete();
                    return;
                }
                _stdComboController.SetStandard(job.ColorProcess.PrinterTypeID, job.ColorProcess.PaperTypeID, job.ColorProcess.CaliContainerID);

                foreach (IJobElement elem in selection)
                {
                    IImage img = GetRootImageFromFrame(elem);
                    Guid sdet = Guid.Empty;
                    Guid std = Guid.Empty;
                    int curProofType = 0;
                    string curProf = string.Empty;
                    ICCRenderingIntent? curIntent = null;
                    bool curEmbedded = false;
                    bool curSetOneBit = false;
                    if (img != null)
                    {
                        bool isRipCandidate = QUARORIO.CPTypes.Helpers.ImageTool.IsRipCandidate(img);
                        // An image counts as one-bit when its source has 1 bit per channel or it
                        // is a RIP candidate.
                        curSetOneBit = (img.SourceImageDescription.BitsPerChannel == 1) || isRipCandidate;
                        if (img.ColorProcess.StandardDetailID != Guid.Empty)
                        {
                            string fileName = string.Empty;
                            int proofStyle = -1;
                            sdet = img.ColorProcess.StandardDetailID;
                            string version = string.Empty;
                            IQuarorioResult result;
                            // Embedded jobs resolve the detail among the context standards, which
                            // return no version.
                            if (job.IsEmbedded)
                            {
                                result = _dialogControler.CPSystem.SystemPools.StdPool.GetContextStandardDetailInfo(sdet, out std, out fileName, out proofStyle);
                            }
                            else
                            {
                                result = _dialogControler.CPSystem.SystemPools.StdPool.GetStandardDetailInfo(sdet, out std, out fileName, out proofStyle, out version);
                            }
                            if (!result.Succeeded)
                            {
                                DisableComplete();
                                return;
                            }
                        }

                        string showProfile = string.Empty;
                        // Appends "\r\n<ink>: <source>" for each source ink. The text is not reset
                        // per image, so it collects the inks of every image in the selection.
                        foreach (ProfileCOMInfo.OutputParams.SourceInk sourceInk in ImageTool.ExtractProfileInfo(img.ColorProcess).OutParams.SourceInks)
                        {
                            embeddedProfileName = (embeddedProfileName + "\r\n") + sourceInk.InkName + ": " + sourceInk.DataSource;
                        }

                        switch (img.ColorProcess.TypeOfProfile)
                        {
                            // The working profile is the dot proof profile for DotProof; otherwise
                            // it is the contone profile, falling back to the dot proof profile
                            // when contone is empty. The displayed name prefers the dot proof
                            // profile whenever one exists. Example: contone "a", dot proof "b",
                            // Descreening gives curProf "a" and showProfile "b".
                            case ProfileType.MxProfile:
                                {
                                    IMX mx = img.ColorProcess.UsedProfile as IMX;
                                    if (img.ColorProcess.ProofType == (int)OneBitProofType.DotProof)
                                    {
                                        curProf = mx.DotProofProfile;
                                    }
                                    else
                                    {
                                        if (string.IsNullOrEmpty(curProf = mx.ContoneProfile))
                                        {
                                            curProf = mx.DotProofProfile;
                                        }
                                        else
                                        {
                                            curProf = mx.ContoneProfile;
                                        }
                                    }
                                    showProfile = curProf;
                                    if (!string.IsNullOrEmpty(mx.DotProofProfile))
                                        showProfile = mx.DotProofProfile;
                                }
                                EnableICC(false);
                                break;

                            // Only ICC profiles show the intent combo and supply an intent and
                            // embedded flag for comparison.
                            case ProfileType.ICCProfile:
                                IICC icc = img.ColorProcess.UsedProfile as IICC;
                                showProfile = curProf = icc.InputProfile;
                                curIntent = icc.RenderingIntent;
                                EnableICC(true);
                                curEmbedded = icc.UseEmbeddedICC;
                                break;

                            case ProfileType.MxnProfile:
                                IMXN mxn = img.ColorProcess.UsedProfile as IMXN;
                                if (img.ColorProcess.ProofType == (int)OneBitProofType.DotProof)
                                {
                                    curProf = mxn.DotProofProfile;
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(curProf = mxn.ContoneProfile))
                                    {
                                        curProf = mxn.DotProofProfile;
                                    }
                                    else
                                    {
                                        curProf = mxn.ContoneProfile;
                                    }
                                }
                                showProfile = curProf;
                                if (!string.IsNullOrEmpty(mxn.DotProofProfile))
                                    showProfile = mxn.DotProofProfile;
                                EnableICC(false);
                                break;
                        }

                        // Shows this image's profile for now. After the loop the box is set again
                        // to the first image's working profile.
                        fileBoxStandard.fileName = showProfile;

                        ProfileExtensionType? profExtType = GetProfileExtensionType(img);
                        isMx5ProfileInUse = profExtType == QUARORIO.BasicTypes.Types.ProfileExtensionType.ContoneandDotProof;
                        isMxdProfileInUse = profExtType == QUARORIO.BasicTypes.Types.ProfileExtensionType.MxnDotProofProfile;

                        // check for RIP candiate: Rip output mode takes precedence over "profile contains mx5 and/or MxdProfile"
                        if (QUARORIO.CPTypes.Helpers.ImageTool.IsRipCandidate(img))
                        {
                            mxdProfile = true;

                            if (img.RipProperties.RipOutputMode == RipOutputMode.DensityCorrectionOnlyNotAccurate)
                            {
                                // dot proof
                                curProofType = (int)OneBitProofType.DotProof;
                            }
                            else if (img.RipProperties.RipOutputMode == RipOutputMode.ColourConvert)
                            {
                                if (img.ColorProcess.ProofType == (int)OneBitProofType.FormProof)
                                {
                                    // form proof
                                    curProofType = (int)OneBitProofType.FormProof;  
                                }
                                else
                                {
                                    // contone proof
                                    curProofType = (int)OneBitProofType.Descreening;    
                                }
                            }
                        }
                        else
                        {
                            curProofType = img.ColorProcess.ProofType;
                        }

                        // Applies after the RIP mapping too. A custom profile with neither an mx5
                        // nor an MXN dot proof extension forces Descreening unless the image is
                        // FormProof. Example: a RIP candidate in density-correction mode with a
                        // plain custom file ends as Descreening, not DotProof.
                        if (sdet == Guid.Empty && isMx5ProfileInUse == false && isMxdProfileInUse == false)
                        {
                            if (img.ColorProcess.ProofType != (int)OneBitProofType.FormProof)
                            {
                                curProofType = (int)OneBitProofType.Descreening;
                            }
                            else
                            {
                                // form proof
                                curProofType = (int)OneBitProofType.FormProof;
                            }
                        }
                    }
                    else
                    {
                        DisableComplete();
                        return;
                    }

                    // The first image seeds each reference value; the null checks make later
                    // images only compare against them.
                    if (printerType == null)
                    {
                        printerType = std;
                    }
                    if (stdDetail == null)
                    {
                        stdDetail = sdet;
                    }
                    if (setProofType == null)
                    {
                        setProofType = curProofType;
                    }
                    if (profile == null)
                    {
                        profile = curProf;
                    }
                    if (intent == null)
                    {
                        intent = curIntent;
                    }
                    if (embedded == null)
                    {
                        embedded = curEmbedded;
                    }
                    if (setOneBit == null)
                    {
                        setOneBit = curSetOneBit;
                    }

                    bool customDiffers = false;
                    // Profile, intent and embedded use are compared only for the custom "File"
                    // entry. Under a standard they may differ between images.
                    if (printerType == Guid.Empty)
                    {
                        if (profile != curProf || intent != curIntent || embedded != curEmbedded)
                        {
                            customDiffers = true;
                        }
                    }
                    if (printerType == std && stdDetail == sdet && setProofType == curProofType && !customDiffers && setOneBit == curSetOneBit)
                    {
                        continue;
                    }

                    DisableComplete();
                    return;
                }
                panelStd.Enabled = true;
                comboStandard.SelectedValue = printerType;
                // printerType has a value here because a non-null selection has at least one
                // element. The available proof types and versions are rebuilt before the proof
                // type is selected, so the chosen value exists in the list.
                _stdComboController.SetAvailableProofTypeAndVersions(printerType.Value, job, (int)setProofType,
                                                                     setOneBit.Value, isMx5ProfileInUse, isMxdProfileInUse, mxdProfile);
                comboProofType.SelectedValue = setProofType;
                if (intent == null)
                {
                    comboIntent.SelectedItem = null;
                }
                else
                {
                    comboIntent.SelectedValue = intent;
                }
                if (embedded == null)
                {
                    comboEmbedded.SelectedValue = false;
                }
                else
                {
                    comboEmbedded.SelectedValue = embedded.Value;
                }
                fileBoxStandard.fileName = profile;


                // The info text is empty without a selected standard. The "File" entry shows the
                // profile's file name. An OpenColor detail shows a localized heading followed by
                // the collected ink lines. Any other standard shows the full profile string.
                if (comboStandard.SelectedValue == null)
                {
                    textboxProfileInfo.Text = string.Empty;
                }
                else if ((Guid)comboStandard.SelectedValue == Guid.Empty)
                {
                    textboxProfileInfo.Text = System.IO.Path.GetFileName(profile);
                }
                else if (IsOpenColorStandard((Guid)stdDetail))
                {
                    textboxProfileInfo.Text = Localized.Resources.Properties.Resources.MJM_Image_ColorManagement_ProofOutput_ProfileNameForOpenColorPreviewProfiles;
                    textboxProfileInfo.Text = textboxProfileInfo.Text + "\r\n" + embeddedProfileName;
                }
                else
                {
                    textboxProfileInfo.Text = profile;
                }
                comboVersion.SelectedValue = stdDetail;

                // The profile file can be picked only when the embedded profile is not used. The
                // cast expects the combo to hold a bool value.
                fileBoxStandard.Enabled = !(bool)comboEmbedded.SelectedValue;
                // The custom panel is enabled only for the "File" entry, and the info panel is
                // visible only when the custom panel is not enabled.
                panelStdCustom.Enabled = printerType == Guid.Empty;
                panelProfileInfo.Visible = !panelStdCustom.Enabled;

                // Versions exist only for real standards, so the version combo stays disabled for
                // the "File" entry.
                comboVersion.Enabled = Guid.Empty != (Guid)printerType;
            }

            // When the job is null, stdDetail is still null and the info button is hidden.
            if (stdDetail.HasValue)
                ShowHideOpenColorInfoButton(stdDetail.Value);
            else
                HideOpenColorInfoButton();
        }

        /// <summary>
        /// The embedded-profile choice is offered only for a single selected element. TIFF and
        /// TIFF-JPEG sources give an empty name and a disabled combo. Another source with an
        /// embedded profile supplies its name and enables the combo. A missing image, or a color
        /// preprocess in use, forces the value to false and disables the combo. Multiple or no
        /// elements leave the dash and a disabled combo.
        /// </summary>
        private void SetEmbedded(IList<IJobElement> selection)
        {
            string profileName = DASH;
            bool enable = false;
            if (selection != null && selection.Count == 1)
            {
                IImage img = GetRootImageFromFrame(selection[0]);
                if (img != null && (img.SourceImageDescription.FileTypeEnum == FileType.iftTIFF || img.SourceImageDescription.FileTypeEnum == FileType.TIFFJpeg))
                {
                    profileName = string.Empty;
                }
                else if (img != null && !string.IsNullOrEmpty(img.SourceImageDescription.EmbeddedProfileName))
                {
                    profileName = img.SourceImageDescription.EmbeddedProfileName;
                    enable = true;
                }
                if (img == null || (img.ColorPreprocess != null && img.ColorPreprocess.InUse))
                {
                    comboEmbedded.SelectedValue = false;
                    enable = false;
                }
            }
            _stdComboController.SetEmbedded(profileName);
            comboEmbedded.Enabled = enable;
        }

        /// <summary>
        /// Shows or hides the intent label and combo together, so they are hidden, not just greyed,
        /// for non-ICC profiles.
        /// </summary>
        private void EnableICC(bool enable)
        {
            labelIntent.Enabled = enable;
            labelIntent.Visible = enable;
            comboIntent.Enabled = enable;
            comboIntent.Visible = enable;
        }

        /// <summary>
        /// Clears the standard, proof type and intent selections, the file name and the info text,
        /// then disables the whole standard panel. The version and embedded combos keep their
        /// selection.
        /// </summary>
        private void DisableComplete()
        {
            comboStandard.SelectedItem = null;
            comboProofType.SelectedItem = null;
            comboIntent.SelectedItem = null;
            fileBoxStandard.fileName = string.Empty;
            textboxProfileInfo.Text = string.Empty;
            panelStd.Enabled = false;
        }

        /// <summary>
        /// Returns the first direct child that is an IImage, searching one level only. An element
        /// without children, or whose children hold no image, yields null.
        /// </summary>
        private IImage GetRootImageFromFrame(IJobElement elem)
        {
            IChilds elemWithChilds = elem as IChilds;
            if (elemWithChilds == null)
                return null;

            foreach (IJobElement child in elemWithChilds.ReadOnlyChildsList)
            {
                IImage img = child as IImage;
                if (img != null)
                    return img;
            }

            return null;
        }

        /// <summary>
        /// Returns null for no controller, a failed query or an empty selection. Callers therefore
        /// treat null as nothing to do, and a returned list always has at least one element.
        /// </summary>
        private IList<IJobElement> GetSelection()
        {
            if (_dialogControler == null)
            {
                return null;
            }

            IList<IJobElement> selection = new List<IJobElement>();
            if (_dialogControler.SelectionProvider.GetSelection(ref selection).Succeeded && selection.Count > 0)
            {
                return selection;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A ColorEngine channel order is reset to Default before the profile creators start, so
        /// they receive Default. The job, the image and a channel mapping provider built from the
        /// common database and the image's process definition are passed along.
        /// </summary>
        private void CreateNewProfilefromCacheForOpenColorUseCase(IImage img)
        {
            if (img.LastChannelOrderCreationMethod == ChannelOrder.Method.ColorEngine)
            {
                img.LastChannelOrderCreationMethod = ChannelOrder.Method.Default;
            }
            _dialogControler.CPSystem.OpenColorService.StartProfileCreatorsForImage(_dialogControler.SelectionProvider.DataRoot as IJob, img, img.LastChannelOrderCreationMethod, false,
                QUARORIO.Caching.Factories.VisitorFactory.CreateChannelMappingProvider(_dialogControler.CPSystem.SystemDB.DBCommon, null, img.SourceImageDescription.ProcessDefinition));
        }

        #endregion GUIUpdates

        #endregion Memberfunctions

        #region Properties

        /// <summary>
        /// F1 opens the context help for this control and returns true, so the key is not processed
        /// further. All other keys go to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;    //handled
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        #endregion Properties

        #region QUARORIO.Dialog.IControlExtender Members

        public Guid ControlID
        {
            get { return _controlID; }
        }

        /// <summary>
        /// The setter replaces the whole list, not just its contents.
        /// </summary>
        public List<UpdateGroup> GroupIDList
        {
            get
            {
                return _groupIDList;
            }
            set
            {
                _groupIDList = value;
            }
        }

        public bool UICheckerEnable
        {
            get { return true; }
            set { _uiCheckerEnable = value; }
        }

        /// <summary>
        /// _sendChange is false while the controls are refilled, so their change events do not
        /// write back to the job. The read-only lock runs after it is set true, and disables or
        /// re-enables controls.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            _sendChange = false;

            // The selection is read once and given to both SetStandard and Set3DSharpness, so both
            // fill from the same snapshot.
            IList<IJobElement> selection = GetSelection();

            // The job labels do not depend on the selection and are filled first.
            SetJobAndPrinterRelated();
            SetStandard(selection);
            Set3DSharpness(selection);
            // Repaints the control after all values are set and before the change handlers are
            // re-enabled.
            this.Refresh();

            _sendChange = true;

            EnableControlsByReadOnlyFlag();
        }

        #endregion QUARORIO.Dialog.IControlExtender Members

        #region InterfaceMethodeImplementations

        /// <summary>
        /// Logs out of the GUI updater whenever a controller is set, whether or not disposing is
        /// true. The combo controller and designer components are released only when disposing is
        /// true.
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
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion InterfaceMethodeImplementations
    }
}
