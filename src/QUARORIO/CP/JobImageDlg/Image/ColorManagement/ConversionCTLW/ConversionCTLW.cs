/*
 * Connects five per-colour-domain profile controls (CMYK, RGB, LAB, gray, multicolour), a
 * simulation-profile file box and two check boxes to the colour preprocessing of the images under
 * the selected frames. Init supplies the dialog controller, and every selection lookup goes
 * through it. UpdateData re-reads the selection. Instances with the default control ID refresh
 * from CT preprocessing through EnableForSelection, and instances made by Create(true) refresh
 * from LW preprocessing through FillControlFromEntity. Both paths check whether any image has a
 * chained multi-domain preprocessing and whether the selected images agree on colour space and
 * settings, then enable only the matching controls. _inRefresh is held while controls are filled,
 * so the change handlers, which write user edits back to the images, ignore these updates.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using System.Drawing;


using QUARORIO.BasicTools;
using BasicTools.Help;

using QUARORIO.Controls;
using QUARORIO.Dialog;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.Util;
using QUARORIO.Util.Interfaces;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Controllers;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Helpers;

using QUARORIO.CP.Revulytics;
using QUARORIO.CP.Standard;

using QUARORIO.CP.Properties;

using QUARORIO.Localized.Resources.Properties;

using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Types;

namespace QUARORIO.CP.JobImageDlg.Image.ColorManagement.ConversionCTLW
{
    /// <summary>
    /// Provides dialog for configuring ICCProfileHandling object
    /// </summary>
    [QUARORIOContextHelp("13")]
    public partial class ConversionCTLW : UserControl, IControlExtender, IDialogControlInit<IJobElement>
    {
        #region Constants
        
        /// <summary>
        /// These strings are shown as ColourDomainString on the matching profile controls.
        /// Lower-cased, they equal the keys "cmyk", "rgb", "gray" and "lab" that the refresh code
        /// passes to GetItemForKey. The multi-image CT path also writes them onto preprocess items
        /// that have no key.
        /// </summary>
        private const string CMYK_STR = "CMYK";
        private const string RGB_STR = "RGB";
        private const string GRAY_STR = "GRAY";
        private const string LAB_STR = "LAB";

        #endregion

        #region Fields

        /// <summary>
        /// When true, the refresh paths never switch the whole control to Enabled, but they can
        /// still disable it. The setter only stores the flag, so a new value takes effect at the
        /// next refresh.
        /// </summary>
        private bool _readOnly = false;
        /// <summary>
        /// Set by Init. Before Init, GetSelection returns null, so every refresh path treats the
        /// selection as empty and the change handlers return without touching any image.
        /// </summary>
        private IDialogController<IJobElement> _dialogControler;

        /// <summary>
        /// Set only by Create(true). It chooses the LW chain (ColorPreprocessForLW,
        /// ConversionTypeForLw) over the CT chain in FillControlFromEntity and in the change
        /// handlers, and it makes the sync check box meaningful.
        /// </summary>
        private bool _isLW = false;
        /// <summary>
        /// Mirrors the sync check box in LW mode. It is updated on every CheckedChanged, refreshes
        /// included, and read by EnableForLWContext to decide between showing the cached values
        /// locked and unlocking all profiles.
        /// </summary>
        private bool _syncWithCT = false;

        /// <summary>
        /// True while controls are being filled from the images. The change handlers return early
        /// while it is set; the sync handler first stores its flag. This keeps programmatic Checked
        /// and fileName changes from being written back to the selection.
        /// </summary>
        private bool _inRefresh = false;
        /// <summary>
        /// True when the image source is a PDF or EPDF file. It is passed to every profile
        /// control's UpdateData, and in the single-image CT path it shows the four non-multicolour
        /// profiles at once instead of only one.
        /// </summary>
        private bool _fullMode = false;

        #endregion

        #region Properties

        public bool ReadOnly
        {
            set
            {
                _readOnly = value;
            }
            get
            {
                return _readOnly;
            }
        }

        /// <summary>
        /// Handed as a delegate to all five profile controls and also called after each refresh. It
        /// reads the CT chain of the selected images. With no images the box is cleared and
        /// disabled, and without an in-use first preprocessing it is cleared. Otherwise the first
        /// image's OutputProfileICC is shown, and the final call sets the box to the state given by
        /// enable, replacing the Enabled values set earlier.
        /// </summary>
        public void EnableICCSimulationProfileHandler(bool enable, string fileName)
        {
            IList<IImage> images = GetImagesFromSelection();

            if (images.Count == 0)
            {
                _openFileBoxICCSimulationProfile.fileName = string.Empty;
                _openFileBoxICCSimulationProfile.Enabled = false;

                return;
            }

            bool isColorPreProcessAssigned = false;

            // Only the first image decides whether a preprocessing counts as assigned. The other
            // images are consulted only for their output profile in the loop below.
            if (images[0].ColorPreprocess != null && images[0].ColorPreprocess.InUse)
            {
                isColorPreProcessAssigned = true;
            }

            if (_isLW)
            {
                _openFileBoxICCSimulationProfile.Enabled = false;
            }
            else
            {
                _openFileBoxICCSimulationProfile.Enabled = isColorPreProcessAssigned;
            }

            if (!isColorPreProcessAssigned)
            {
                _openFileBoxICCSimulationProfile.fileName = string.Empty;
                return;
            }

            IList<IJobElement> selectionList = GetSelection();
            if (selectionList == null)
            {
                _openFileBoxICCSimulationProfile.fileName = string.Empty;
                return;
            }


            string outputProfile = string.Empty;
            // Example: output profiles "a.icc", "a.icc" and "b.icc" make the loop disable the box
            // at the third image, yet "a.icc" from the first image is the name passed on, and the
            // closing call applies enable again.
            outputProfile = images[0].ColorPreprocess.OutputProfileICC;
            foreach (IImage image in images)
            {
                string tempString = string.Empty;
                tempString = image.ColorPreprocess.OutputProfileICC;
                if (tempString != outputProfile)
                {
                    _openFileBoxICCSimulationProfile.Enabled = false;                
                }

            }
            bool isActive = (_profileCMYK.InUse || _profileRGB.InUse || _profileLAB.InUse
                                || _profileGray.InUse || _profileMultiColour.InUse) && !checkBoxPDF.Checked;

            this.EnableICCSimulationProfile(enable, outputProfile);
        }

        /// <summary>
        /// LW counterpart of the handler above, reading ColorPreprocessForLW. The closing call
        /// enables the box whenever the selection is non-empty and the first image has an in-use LW
        /// preprocessing, whatever the earlier checks set.
        /// </summary>
        public void EnableICCSimulationProfileHandlerLW()
        {
            IList<IImage> images = GetImagesFromSelection();

            if (images.Count == 0)
            {
                _openFileBoxICCSimulationProfile.fileName = string.Empty;
                _openFileBoxICCSimulationProfile.Enabled = false;

                return;
            }

            bool isColorPreProcessAssigned = false;

            // As in the CT handler, only the first image's LW chain head decides whether
            // preprocessing is assigned.
            if (images[0].ColorPreprocessForLW != null && images[0].ColorPreprocessForLW.InUse)
            {
                isColorPreProcessAssigned = true;
            }

            if (_isLW)
            {
                _openFileBoxICCSimulationProfile.Enabled = false;
            }
            else
            {
                _openFileBoxICCSimulationProfile.Enabled = isColorPreProcessAssigned;
            }

            if (!isColorPreProcessAssigned)
            {
                _openFileBoxICCSimulationProfile.fileName = string.Empty;
                return;
            }

            IList<IJobElement> selectionList = GetSelection();
            if (selectionList == null)
            {
                _openFileBoxICCSimulationProfile.fileName = string.Empty;
                return;
            }


            string outputProfile = string.Empty;
            // The first image's LW output profile is the one shown, even when other images carry a
            // different one.
            outputProfile = images[0].ColorPreprocessForLW.OutputProfileICC;
            foreach (IImage image in images)
            {
                string tempString = string.Empty;
                tempString = image.ColorPreprocessForLW.OutputProfileICC;
                if (tempString != outputProfile)
                {
                    _openFileBoxICCSimulationProfile.Enabled = false;                
                }
            }
            this.EnableICCSimulationProfile(true, outputProfile);
        }

        #endregion

        #region Members
        /// <summary>
        /// Cache of the preprocess objects last shown per colour domain. The single-image CT path
        /// refills it from the image, CleanProfileControls replaces it with defaults, and
        /// EnableForLWContext feeds it back to the profile controls.
        /// </summary>
        private IColorPreprocess _colorPreprocessCMYK = new ColorPreprocess();
        private IColorPreprocess _colorPreprocessRGB = new ColorPreprocess();
        private IColorPreprocess _colorPreprocessGray = new ColorPreprocess();
        private IColorPreprocess _colorPreprocessLAB = new ColorPreprocess();
        private IColorPreprocess _colorPreprocessMultiColour = new ColorPreprocess();
        
        /// <summary>
        /// Holds one update group, added in the constructor, and is exposed through GroupIDList for
        /// IControlExtender.
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();

        /// <summary>
        /// Default ID for CT instances. Create(true) replaces it, and UpdateData picks its refresh
        /// path by comparing against this default value.
        /// </summary>
        private Guid _controlID = new Guid("{308AB4A5-7E1C-487c-B931-0D4EE97627E3}");

        /// <summary>
        /// Last non-empty selection seen by EnableForSelection. It is cleared when the selection
        /// lookup yields nothing.
        /// </summary>
        private IList<IJobElement> _currentSelection = new List<IJobElement>();
        /// <summary>
        /// Embedded profile name of the single selected image, passed to the profile controls'
        /// UpdateData. It is cleared when several or no images are selected.
        /// </summary>
        private string _embeddedFileName = String.Empty;

        #endregion       

        #region Construtor
        /// <summary>
        /// InitializeComponent must run first, because every step below configures designer-created
        /// children. The control starts in CT mode; Create(true) switches an instance to LW mode
        /// afterwards.
        /// </summary>
        public ConversionCTLW()
        {
            InitializeComponent();  
       
            // Registers the one update group that GroupIDList reports to the control extender
            // machinery.
            _groupIDList.Add(UpdateGroup.CPGroupColorPreProcessing);

            _profileCMYK.ColourDomainString = CMYK_STR;
            _profileRGB.ColourDomainString = RGB_STR;
            _profileGray.ColourDomainString = GRAY_STR;
            _profileLAB.ColourDomainString = LAB_STR;
            // The multicolour label comes from the localized resources. Its lower-cased form is
            // therefore what the multi-image CT path writes as a key for multicolour items.
            _profileMultiColour.ColourDomainString = QUARORIO.Localized.Resources.Properties.Resources.MultiColour;

            // All five profiles share one handler, so a change in any profile re-evaluates the
            // simulation-profile box for the whole selection, not just for that domain.
            _profileCMYK.EnableICCSimulationProfileHandler = new EnableICCSimulationProfile(EnableICCSimulationProfileHandler);
            _profileRGB.EnableICCSimulationProfileHandler = new EnableICCSimulationProfile(EnableICCSimulationProfileHandler);
            _profileLAB.EnableICCSimulationProfileHandler = new EnableICCSimulationProfile(EnableICCSimulationProfileHandler);
            _profileGray.EnableICCSimulationProfileHandler = new EnableICCSimulationProfile(EnableICCSimulationProfileHandler);
            _profileMultiColour.EnableICCSimulationProfileHandler = new EnableICCSimulationProfile(EnableICCSimulationProfileHandler);

            // The browse dialog is restricted by the localized ICC/ICM profile filter.
            _openFileBoxICCSimulationProfile.dialogFilter = QUARORIO.Localized.Resources.Properties.Resources.ICCICMProfileFileFilter;

            _currentSelection.Clear();
            
            // Label and file box start disabled; the first refresh decides their state.
            this.EnableICCSimulationProfile(false);
            
            // The extender provider stays in Controls but is shrunk to one pixel in the top-left
            // corner. It still raises UpdateControls, which is handled below.
            _controlExtenderProviderPreColorProcess.Location = new Point(0, 0);
            _controlExtenderProviderPreColorProcess.Size = new Size(1, 1);

            _checkBoxSyncWithCT.AutoEllipsis = true;
            // Parent is this control, set when the designer added the box to Controls. Example: a
            // parent width of 300 and Left of 10 give a width of 280, which leaves equal margins
            // on both sides. The right anchor keeps that margin on resize, and AutoEllipsis
            // shortens text that does not fit.
            _checkBoxSyncWithCT.Width = _checkBoxSyncWithCT.Parent.Width - _checkBoxSyncWithCT.Left * 2;
            _checkBoxSyncWithCT.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        }

        /// <summary>
        /// Factory for both modes. _isLW has no other setter, so LW behaviour is only reachable
        /// through this method with lwMode true.
        /// </summary>
        public static ConversionCTLW Create(bool lwMode)
        {
            ConversionCTLW conversionCTLW = new ConversionCTLW();

            if (lwMode)
            {
                // LW mode shows the sync box, marks every profile control as LW and replaces the
                // control ID, which sends UpdateData down the LW path.
                conversionCTLW._checkBoxSyncWithCT.Visible = true;
                conversionCTLW._isLW = true;
                conversionCTLW._syncWithCT = false;
                conversionCTLW._controlID = new Guid("{4DFBD95A-94D9-4a22-9654-88C7999D9741}");

                conversionCTLW._profileCMYK.IsLW = conversionCTLW._profileRGB.IsLW = conversionCTLW._profileLAB.IsLW
                                                       = conversionCTLW._profileGray.IsLW = conversionCTLW._profileMultiColour.IsLW = true;

                // Re-applies the disabled simulation state after switching to LW mode.
                conversionCTLW.EnableICCSimulationProfile(false);
            }

            return conversionCTLW;
        }

        #endregion
     
        #region Interface Implementation
        #region IControlExtender
        #region Properties
        public Guid ControlID
        {
            get { return _controlID; }
        }

        /// <summary>
        /// Returns the list filled in the constructor.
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

        public bool UICheckerEnable
        {
            get
            {
                return false;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Entry point for GUI refreshes. _inRefresh is held throughout, so the change handlers
        /// ignore the control updates made by the fill methods.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            try
            {
                _inRefresh = true;

                Guid selectionID = new Guid("{308AB4A5-7E1C-487c-B931-0D4EE97627E3}");
                // The comparison value equals the field's initial ID. Constructor-made instances
                // therefore take EnableForSelection, and Create(true) instances take
                // FillControlFromEntity.
                if (_controlID == selectionID)
                {
                    EnableForSelection();                    
                }
                else
                {
                    FillControlFromEntity(_isLW);
                    EnableControlForContext(_isLW);
                }

                _inRefresh = false;
                
            }
            catch (Exception e)
            {
                // Errors are only traced. Clearing _inRefresh here keeps the change handlers
                // responding after a failed refresh.
                Trace.WriteLine(e.Message + e.StackTrace);
                _inRefresh = false;
            }
        }
        #endregion
        #endregion

        #region IDialogControlInit Implementation
        /// <summary>
        /// Implement the init function from IDialogControlInit 
        /// This function is called by the main dialog (owner of this control) 
        /// to inform what IDialogController this control belongs to.
        /// </summary>
        /// <param name="controller">IDialogController for this control</param>
        public void Init(IDialogController<IJobElement> controller)
        {
            // The controller must be non-null. DeActivate runs against the previous controller, if
            // any, so this control is logged out of the old GUI updater before being rebound.
            // Activate must be called again to log in with the new controller.
            if (controller == null)
                throw new ArgumentNullException();

            if (controller != null)
            {
                DeActivate();
            }
            _dialogControler = controller;

            // All five profile controls receive the same controller as this control.
            _profileCMYK.DialogControler = _profileRGB.DialogControler = _profileLAB.DialogControler
                                         = _profileGray.DialogControler = _profileMultiColour.DialogControler = _dialogControler;

            // Set the default Initial directory for browse button.  
            string mxDir = string.Empty;

            PathType pathType = PathType.Invalid;
            // Translates the configured default ICC profile path to an absolute path. The result
            // becomes the browse dialog's start folder; if translation leaves it empty, the dialog
            // gets an empty default path.
            _dialogControler.CPSystem.PathTranslator.TranslateToAbsolutePath(Settings.Default.Default_ICC_Profiles_path, ref mxDir,
                                                                             ref pathType);

            _openFileBoxICCSimulationProfile.DefaultPathForOpenFileDlg = mxDir;

        }

        #endregion

        #region IActivationStateControl Implementation

        /// <summary>
        /// Registers with the controller's GUI updater and records a usage event. Does nothing
        /// before Init.
        /// </summary>
        public void Activate()
        {
            if (_dialogControler != null)
            {
                _dialogControler.GUIUpdater.LogIn(this);

                _dialogControler.CPSystem.Revulytics.TrackEvent(EventGroup.ColorConversion, EventName.ConversionCTLW_Activated);
            }
        }

        /// <summary>
        /// Implement method from IActivationStateControl to indicate de-activation of the object containing this control. 
        /// </summary>
        public void DeActivate()
        {
            // Unregisters from the GUI updater. Does nothing before Init; Init calls it before
            // replacing the controller.
            if (_dialogControler != null)
            {
                _dialogControler.GUIUpdater.LogOut(this);
            }
        }

        #endregion

        #endregion

        #region Helpers
        
        /// <summary>
        /// Fills the control using an object implementing IColorPreprocessBoundary interface
        /// </summary>
        private void FillControlFromEntity(bool isLW)
        {
            // LW refresh path. If any selected image has a chained multi-domain LW preprocessing,
            // that path takes over entirely.
            if (MultipleColorDomainLWPreprocessing())
            {
                FillAndEnableForMultipleColorDomainLWPreprocessing();
                return;
            }
            
            IList<IJobElement> iElements = new List<IJobElement>();
            IList<IColorPreprocess> elementsColorPreprocessList = new List<IColorPreprocess>();

            // collectiveColorDomain is seeded by the first image whose colour space differs from
            // None. The sync-with-CT flag is read from that same image only.
            ColorSpace collectiveColorDomain = ColorSpace.None;
            bool sameColorDomain = true;
            bool useCTColorPreprocessForLw = false;

            List<IImage> images = GetImagesFromSelection();

            if (images.Count != 0)
            {
                foreach (IImage image in images)
                {
                    // The second argument is passed as true in every colour-space lookup in this
                    // control.
                    ColorSpace imageColorSpace = ColorspaceFromChannels.GetColorSpace(image.Channels, true);

                    if (collectiveColorDomain == ColorSpace.None)
                    {
                        collectiveColorDomain = imageColorSpace;
                        useCTColorPreprocessForLw = image.UseCTColorPreprocessForLW;
                    }

                    if (collectiveColorDomain != imageColorSpace)
                    {
                        sameColorDomain = false;
                        break;
                    }
                    // Collects one preprocess per image, from the LW or the CT chain, until a
                    // differing colour space appears. Example: CMYK, CMYK, RGB stops at the third
                    // image with sameColorDomain false and two entries collected.
                    elementsColorPreprocessList.Add(isLW ? image.ColorPreprocessForLW : image.ColorPreprocess);
                }
            }

            // No image under the selection: the sync and PDF boxes, all profiles and the
            // simulation box are disabled, and the PDF box is also unchecked.
            if (elementsColorPreprocessList.Count == 0)
            {
                _checkBoxSyncWithCT.Enabled = false;

                checkBoxPDF.Checked = false;
                checkBoxPDF.Enabled = false;

                EnableProfiles(false, _profileCMYK, _profileRGB, _profileLAB,
                               _profileGray, _profileMultiColour);

                EnableICCSimulationProfile(false);
                return;
            }

            // Mixed colour domains lock the same controls as an empty selection, because no single
            // profile can represent the images.
            if (!sameColorDomain)
            {
                _checkBoxSyncWithCT.Enabled = false;               

                checkBoxPDF.Checked = false;
                checkBoxPDF.Enabled = false;
                
                EnableProfiles(false, _profileCMYK, _profileRGB, _profileLAB,
                                _profileGray, _profileMultiColour);

                EnableICCSimulationProfile(false);
                return;
            }

            // Shows the first image's values in its domain's profile before the consistency checks
            // below. Whether that profile is editable is decided afterwards.
            switch (collectiveColorDomain)
            {
                case ColorSpace.csCMYK:
                    {
                        _profileCMYK.UpdateData(elementsColorPreprocessList[0], _embeddedFileName, _fullMode);
                        break;
                    }
                case ColorSpace.csLAB:
                    {
                        _profileLAB.UpdateData(elementsColorPreprocessList[0], _embeddedFileName, _fullMode);
                        break;
                    }
                case ColorSpace.csMulti:
                    {
                        _profileMultiColour.UpdateData(elementsColorPreprocessList[0], _embeddedFileName, _fullMode);
                        break;
                    }
                case ColorSpace.csRGB:
                    {
                        _profileRGB.UpdateData(elementsColorPreprocessList[0], _embeddedFileName, _fullMode);
                        break;
                    }
                case ColorSpace.csGray:
                    {
                        _profileGray.UpdateData(elementsColorPreprocessList[0], _embeddedFileName, _fullMode);
                        break;
                    }
                case ColorSpace.None:
                    break;
                default:
                    break;
            }

            // The simulation box shows the first image's output profile even on the branches below
            // that disable it.
            _openFileBoxICCSimulationProfile.fileName = elementsColorPreprocessList[0].OutputProfileICC;

            // When the first image syncs LW with CT, the sync box is checked and stays usable,
            // while every LW profile and the simulation box are locked. The values shown are the
            // LW chain's, which the sync handler copied from CT.
            if (useCTColorPreprocessForLw)
            {
                _checkBoxSyncWithCT.Checked = true;
                _checkBoxSyncWithCT.Enabled = true;
                
                checkBoxPDF.Checked = false;
                checkBoxPDF.Enabled = false;

                EnableProfiles(false, _profileCMYK, _profileRGB, _profileLAB,
                                  _profileGray, _profileMultiColour);

                EnableICCSimulationProfile(false);
                return;
            }

            // Compares seven settings of every collected preprocess with the first; any difference
            // locks editing. Example: two CMYK images whose rendering intents differ set the flag
            // false at i = 1.
            bool allSameInputICCProfiles = true;
            IColorPreprocess refCP = elementsColorPreprocessList[0];
            for (int i = 1; i < elementsColorPreprocessList.Count; i++)
            {
                if (refCP.InputProfileICC != elementsColorPreprocessList[i].InputProfileICC ||
                    refCP.InputProfileMX != elementsColorPreprocessList[i].InputProfileMX ||
                    refCP.InUse != elementsColorPreprocessList[i].InUse ||
                    refCP.OutputProfileICC != elementsColorPreprocessList[i].OutputProfileICC ||
                    refCP.RenderingIntent != elementsColorPreprocessList[i].RenderingIntent ||
                    refCP.TypeOfProfile != elementsColorPreprocessList[i].TypeOfProfile ||
                    refCP.UseEmbeddedICC != elementsColorPreprocessList[i].UseEmbeddedICC)
                {
                    allSameInputICCProfiles = false;
                    break;
                }
            }

            if (!allSameInputICCProfiles)
            {
                _checkBoxSyncWithCT.Enabled = false;

                checkBoxPDF.Checked = false;
                checkBoxPDF.Enabled = false;

                EnableProfiles(false, _profileCMYK, _profileRGB, _profileLAB,
                                _profileGray, _profileMultiColour);

                EnableICCSimulationProfile(false);
                return;
            }

            // A consistent, unsynced selection offers the sync box unchecked. The PDF box stays
            // disabled in the LW path unless the multi-domain branch enabled it.
            _checkBoxSyncWithCT.Checked = false;
            _checkBoxSyncWithCT.Enabled = true;

            checkBoxPDF.Enabled = false;
             
            // Only the profile for the common domain becomes editable and reachable by Tab; the
            // others are locked.
            switch (collectiveColorDomain)
            {
                case ColorSpace.csCMYK:
                    {                     
                        _profileCMYK.Enabled = _profileCMYK.TabStop = true;
                        EnableProfiles(false, _profileRGB, _profileLAB,
                                      _profileGray, _profileMultiColour);
                        
                        break;
                    }
                case ColorSpace.csLAB:
                    {
                        _profileLAB.Enabled = _profileLAB.TabStop = true;
                        EnableProfiles(false, _profileCMYK, _profileRGB,
                                     _profileGray, _profileMultiColour);
                       
                        break;
                    }
                case ColorSpace.csMulti:
                    {
                        _profileMultiColour.Enabled = _profileMultiColour.TabStop = true;
                        EnableProfiles(false, _profileCMYK, _profileRGB,
                                      _profileGray, _profileLAB);
                       
                        break;
                    }
                case ColorSpace.csRGB:
                    {
                        _profileRGB.Enabled = _profileRGB.TabStop = true;
                        EnableProfiles(false, _profileCMYK, _profileLAB,
                                     _profileGray, _profileMultiColour);
                       
                        break;
                    }
                case ColorSpace.csGray:
                    {
                        _profileGray.Enabled = _profileGray.TabStop = true;
                        EnableProfiles(false, _profileCMYK, _profileRGB,
                                     _profileLAB, _profileMultiColour);
                       
                        break;
                    }
                case ColorSpace.None:
                    break;
                default:
                    EnableProfiles(false, _profileCMYK, _profileRGB, _profileLAB,
                                   _profileGray, _profileMultiColour);
                    break;
            }

            // Enables label and file box, keeping the file name set above.
            this.EnableICCSimulationProfile(true);
        }

        private void EnableControlForContext(bool enable)
        {
        }

        /// <summary>
        /// Called when the UpdateControls event of the control extender provider is fired.
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">Event arg</param>
        private void _controlExtenderProviderPreColorProcess_UpdateControls(object sender, EventArgs e)
        {
            // Saves and restores _inRefresh instead of clearing it. An UpdateControls event raised
            // during UpdateData therefore does not end the outer refresh early. This event always
            // refreshes through the CT path, in either mode.
            bool wasInRefresh = _inRefresh;
            _inRefresh = true;
            try
            {
                EnableForSelection();
            }
            finally
            {
                _inRefresh = wasInRefresh;
            }
        }

        /// <summary>
        /// To call on LW Mode
        /// If it is in lw mode, check box _checkSyncWithCT is checked or not
        /// </summary>
        private void EnableForContext()
        {
            // In LW mode this delegates to EnableForLWContext; in CT mode it does nothing.
            if (_isLW)
            {
                EnableForLWContext();
            }
        }

        private void EnableForLWContext()
        {
            // With sync on, the cached preprocess objects are shown again and all profiles are
            // locked. With sync off, all five profiles are unlocked regardless of the selection's
            // colour domain.
            if (_syncWithCT)
            {
                _profileCMYK.UpdateData(_colorPreprocessCMYK, _embeddedFileName, _fullMode);
                _profileRGB.UpdateData(_colorPreprocessRGB, _embeddedFileName, _fullMode);
                _profileLAB.UpdateData(_colorPreprocessLAB, _embeddedFileName, _fullMode);
                _profileGray.UpdateData(_colorPreprocessGray, _embeddedFileName, _fullMode);
                _profileMultiColour.UpdateData(_colorPreprocessMultiColour, _embeddedFileName, _fullMode);

                EnableProfiles(false, _profileCMYK, _profileRGB, _profileLAB,
                       _profileGray, _profileMultiColour);
            }
            if (!_syncWithCT)
            {
                EnableProfiles(true, _profileCMYK, _profileRGB, _profileLAB,
                       _profileGray, _profileMultiColour);
            }
        }

        /// <summary>
        /// Call when the object is in selection mode.
        /// </summary>
        private void EnableForSelection()
        {
            // CT refresh path. A chained multi-domain CT preprocessing on any selected image takes
            // precedence. Otherwise the method separates no selection, no job root, no images, one
            // image and several images. The early exits clear the profile controls and disable the
            // whole control.
            if (MultipleColorDomainCTPreprocessing())
            {
                FillAndEnableForMultipleColorDomainCTPreprocessing();
                return;
            }

            IList<IJobElement> selection = GetSelection();

            // Null covers no controller, a failed lookup and an empty selection. In every such
            // case the profiles, the file box and the remembered selection are cleared.
            if (selection == null)
            {
                CleanProfileControls();

                _openFileBoxICCSimulationProfile.fileName = string.Empty;
                Enabled = false;

                _currentSelection.Clear();    

                return;
            }

            if (selection.Count == 0 && _currentSelection.Count == 0)
            {
                _currentSelection.Clear();
                return;
            }

            _currentSelection = selection;

            // The selection provider's data root must be a job; otherwise the control is cleared
            // and disabled.
            IJob job = _dialogControler.SelectionProvider.DataRoot as IJob;

            if (job == null)
            {
                CleanProfileControls();

                _openFileBoxICCSimulationProfile.fileName = string.Empty;
                Enabled = false;
                
                return;
            }

            IList<IJobElement> actualSelection = GetSelection();
            if (actualSelection == null)
            {
                CleanProfileControls();

                _openFileBoxICCSimulationProfile.fileName = string.Empty;
                Enabled = false;
                return;
            }

            IList<IImage> images = new List<IImage>();
            // Only frames contribute images, and each frame adds its first image child.
            foreach (IJobElement curE in actualSelection)
            {
                if (curE is IFrame)
                {
                    images.Add(GetRootImageFromFrame(curE));
                }
            }

            // No image under the selected frames: the embedded name and the controls are cleared
            // and the whole control is disabled.
            if (images.Count == 0)
            {
                _embeddedFileName = string.Empty;

                CleanProfileControls();
                _openFileBoxICCSimulationProfile.fileName = string.Empty;
                Enabled = false;
                
                return;
            }

            // Single image. The PDF box is offered only for PDF or EPDF sources that either
            // provide an XoneXthree definition or have a standard mx profile type other than ICC.
            // Example: an EPDF without the definition and with an ICC type leaves it disabled.
            if (images.Count == 1) //Single image selected.
            {
                MxProfileType mxProfileType = ImageTool.GetStandardMxProfileType(images[0].ColorProcess);

                bool enablePDF = ((images[0].SourceImageDescription.FileTypeEnum == FileType.EPDF
                                    || images[0].SourceImageDescription.FileTypeEnum == FileType.iftPDF) &&
                                    (images[0].SourceImageDescription.XoneXthreeDefinitionAvailable || mxProfileType != MxProfileType.ICC));
                checkBoxPDF.Enabled = enablePDF;                
                // Setting Checked here writes nothing back, because both callers of this method
                // hold _inRefresh and the PDF handler returns while it is set.
                checkBoxPDF.Checked = images[0].ProcessPDF == QUARORIO.BasicTypes.Types.PDFProcessing.XoneXthree;

                ColorSpace collectiveColorDomain = ColorSpace.None;
                collectiveColorDomain = ColorspaceFromChannels.GetColorSpace(images[0].Channels, true);
                // A colour space of None leaves nothing editable for this image, so the control is
                // cleared and disabled.
                if (collectiveColorDomain == ColorSpace.None)
                {
                    CleanProfileControls();
                    Enabled = false;
                    return;
                }

                if (!_readOnly)
                {
                    Enabled = true;
                }
                _embeddedFileName = images[0].SourceImageDescription.EmbeddedProfileName;
                _fullMode = (images[0].SourceImageDescription.FileTypeEnum == FileType.iftPDF
                                || images[0].SourceImageDescription.FileTypeEnum == FileType.EPDF);

                // In full mode the four non-multicolour profiles are shown together, each editable
                // unless the PDF box is checked, and multicolour is locked. No embedded name is
                // passed in this mode.
                if (_fullMode)
                {
                    EnableProfiles(!checkBoxPDF.Checked, _profileCMYK, _profileRGB,
                                      _profileGray, _profileLAB);
                    _profileMultiColour.Enabled = false;

                    // GetItemForKey fills the cached field through out. The cache therefore
                    // follows the chain item registered under each key, or whatever the call
                    // yields when no item matches.
                    images[0].ColorPreprocess.GetItemForKey("cmyk", out _colorPreprocessCMYK);
                    _profileCMYK.UpdateData(_colorPreprocessCMYK, string.Empty, _fullMode);

                    images[0].ColorPreprocess.GetItemForKey("rgb", out _colorPreprocessRGB);
                    _profileRGB.UpdateData(_colorPreprocessRGB, string.Empty, _fullMode);

                    images[0].ColorPreprocess.GetItemForKey("lab", out _colorPreprocessLAB);
                    _profileLAB.UpdateData(_colorPreprocessLAB, string.Empty, _fullMode);

                    images[0].ColorPreprocess.GetItemForKey("gray", out _colorPreprocessGray);
                    _profileGray.UpdateData(_colorPreprocessGray, string.Empty, _fullMode);
                }
                else
                {
                    // Outside full mode, only the profile for the image's colour space shows the
                    // image's preprocessing, editable unless the PDF box is checked. The remaining
                    // profiles are locked and reset to a blank preprocess.
                    switch (collectiveColorDomain)
                    {
                        case ColorSpace.csCMYK:
                            {
                                _profileCMYK.Enabled = _profileCMYK.TabStop = !checkBoxPDF.Checked;
                                EnableProfiles(false, _profileRGB, _profileLAB, _profileGray, _profileMultiColour);

                                _profileCMYK.UpdateData(images[0].ColorPreprocess, _embeddedFileName, _fullMode);
                                _colorPreprocessCMYK = images[0].ColorPreprocess;
                                ResetProfiles(_profileRGB, _profileLAB, _profileGray, _profileMultiColour);

                                break;
                            }
                        case ColorSpace.csRGB:
                            {
                                _profileRGB.Enabled = _profileRGB.TabStop = !checkBoxPDF.Checked;
                                EnableProfiles(false, _profileCMYK, _profileLAB, _profileGray, _profileMultiColour);

                                _profileRGB.UpdateData(images[0].ColorPreprocess, _embeddedFileName, _fullMode);
                                _colorPreprocessRGB = images[0].ColorPreprocess;
                                ResetProfiles(_profileCMYK, _profileLAB, _profileGray, _profileMultiColour);

                                break;
                            }
                        case ColorSpace.csLAB:
                            {
                                _profileLAB.Enabled = _profileLAB.TabStop = !checkBoxPDF.Checked;
                                EnableProfiles(false, _profileCMYK, _profileRGB, _profileGray, _profileMultiColour);

                                _profileLAB.UpdateData(images[0].ColorPreprocess, _embeddedFileName, _fullMode);
                                _colorPreprocessGray = images[0].ColorPreprocess;
                                ResetProfiles(_profileRGB, _profileCMYK, _profileGray, _profileMultiColour);

                                break;
                            }
                        case ColorSpace.csGray:
                            {
                                _profileGray.Enabled = _profileGray.TabStop = !checkBoxPDF.Checked;
                                EnableProfiles(false, _profileCMYK, _profileRGB, _profileLAB, _profileMultiColour);

                                _profileGray.UpdateData(images[0].ColorPreprocess, _embeddedFileName, _fullMode);
                                _colorPreprocessLAB = images[0].ColorPreprocess;
                                ResetProfiles(_profileRGB, _profileCMYK, _profileLAB, _profileMultiColour);

                                break;
                            }
                        case ColorSpace.csMulti:
                            {
                                EnableProfiles(false, _profileCMYK, _profileRGB, _profileLAB, _profileGray);
                                ResetProfiles(_profileRGB, _profileLAB, _profileCMYK, _profileGray);
                                _profileMultiColour.Enabled = _profileMultiColour.TabStop = !checkBoxPDF.Checked;
                                _profileMultiColour.UpdateData(images[0].ColorPreprocess, _embeddedFileName, _fullMode);
                                _colorPreprocessGray = images[0].ColorPreprocess;

                                break;
                            }
                        default:
                            CleanProfileControls();
                            Enabled = false;
                            return;
                    }
                }
            
                // Fills the simulation box from the selection first, then narrows its state.
                // Example: the CMYK profile in use with the PDF box unchecked enables it; the same
                // with the PDF box checked disables it.
                EnableICCSimulationProfileHandler(false, String.Empty);
                bool isActive = (_profileCMYK.InUse || _profileRGB.InUse || _profileLAB.InUse
                                || _profileGray.InUse || _profileMultiColour.InUse) && !checkBoxPDF.Checked;

                this.EnableICCSimulationProfile(isActive);                
            }
            else if (images.Count > 1) //multiple images are selected
            {
                if (!_readOnly)
                {
                    Enabled = true;
                }

                // Several images: every profile starts locked, and no embedded name applies
                // because each image may carry its own.
                EnableProfiles(false, _profileCMYK, _profileRGB, _profileLAB,
                               _profileGray, _profileMultiColour);

                _embeddedFileName = String.Empty;

                //Check whether the color spaces are same
                //and if these are multiple color preprocess.
                bool haveSameColorspaces = false;

                // Multichannel images are compared as CMYK. A CMYK image and a multichannel image
                // therefore count as the same colour space.
                ColorSpace referenceColorSpace = ColorspaceFromChannels.GetColorSpace(images[0].Channels, true);

                // multichannel - use cmyk preprecess.
                if (referenceColorSpace == ColorSpace.csMulti)
                    referenceColorSpace = ColorSpace.csCMYK;

                // haveSameColorspaces ends true only if every image matches the first; the first
                // mismatch breaks with false.
                foreach (IImage image in images)
                {
                    ColorSpace colorSpace = ColorSpace.None;
                    colorSpace = ColorspaceFromChannels.GetColorSpace(image.Channels, true);

                    // multichannel - use cmyk preprecess.
                    if (colorSpace == ColorSpace.csMulti)
                        colorSpace = ColorSpace.csCMYK;

                    if (colorSpace != referenceColorSpace)
                    {
                        haveSameColorspaces = false;
                        break;
                    }
                    else
                    {
                        haveSameColorspaces = true;
                    }
                }

                // find out images with preprocessing defined
                List<int> colorPreprocessIndex = new List<int>();
                // Indices of images that carry a CT preprocessing. If none do, the comparison
                // block is skipped and only the colour-space branch further down runs.
                for (int i = 0; i < images.Count; i++)
                {
                    if (images[i].ColorPreprocess != null)
                    {
                        colorPreprocessIndex.Add(i);
                    }
                }

                bool haveSameColorPreprocessings = false;
                //If selected images have same color process then, check for the equal values
                if (colorPreprocessIndex.Count > 0)
                {
                    // Reference values come from the first image that has a preprocessing.
                    string inputProfileICC_ref = images[colorPreprocessIndex[0]].ColorPreprocess.InputProfileICC;
                    string inputProfileMX_ref = images[colorPreprocessIndex[0]].ColorPreprocess.InputProfileMX;
                    bool inUse_ref = images[colorPreprocessIndex[0]].ColorPreprocess.InUse;
                    string outputProfileICC_ref = images[colorPreprocessIndex[0]].ColorPreprocess.OutputProfileICC;
                    ICCRenderingIntent renderingIntent_ref = images[colorPreprocessIndex[0]].ColorPreprocess.RenderingIntent;
                    ProfileType typeOfProfile_ref = images[colorPreprocessIndex[0]].ColorPreprocess.TypeOfProfile;
                    bool useEmbeddedICC_ref = images[colorPreprocessIndex[0]].ColorPreprocess.UseEmbeddedICC;

                    foreach (IImage image in images)
                    {
                        // Any image without preprocessing disables the whole control and ends the
                        // refresh.
                        if (image.ColorPreprocess == null)
                        {
                            Enabled = false;
                            return;
                        }

                        string inputProfileICC = image.ColorPreprocess.InputProfileICC;
                        string inputProfileMX = image.ColorPreprocess.InputProfileMX;
                        bool inUse = image.ColorPreprocess.InUse;
                        string outputProfileICC = image.ColorPreprocess.OutputProfileICC;
                        ICCRenderingIntent renderingIntent = image.ColorPreprocess.RenderingIntent;
                        ProfileType typeOfProfile = image.ColorPreprocess.TypeOfProfile;
                        bool useEmbeddedICC = image.ColorPreprocess.UseEmbeddedICC;

                        // Images must agree on InUse and on the profile type. Beyond that,
                        // ICC-type items also compare ICC input, output, rendering intent and the
                        // embedded flag, while Mx-type items compare only the Mx input profile.
                        // Example: two Mx-type images with different output ICC names still count
                        // as equal.
                        if (inUse != inUse_ref)
                        {
                            haveSameColorPreprocessings = false;
                            break;
                        }
                        haveSameColorPreprocessings = true;

                        if (typeOfProfile != typeOfProfile_ref)
                        {
                            haveSameColorPreprocessings = false;
                            break;
                        }
                        haveSameColorPreprocessings = true;

                        // If using embedded, no need to be same input icc profile.
                        if (typeOfProfile == ProfileType.ICCProfile)
                        {
                            if (inputProfileICC != inputProfileICC_ref ||
                                outputProfileICC != outputProfileICC_ref ||
                                renderingIntent != renderingIntent_ref ||
                                useEmbeddedICC != useEmbeddedICC_ref)
                            {
                                haveSameColorPreprocessings = false;
                                break;
                            }
                            haveSameColorPreprocessings = true;
                        }

                        if (typeOfProfile == ProfileType.MxProfile)
                        {
                            if (inputProfileMX != inputProfileMX_ref)
                            {
                                haveSameColorPreprocessings = false;
                                break;
                            }
                            haveSameColorPreprocessings = true;
                        }
                    }

                    // The simulation box is cleared and locked before the branch below, which
                    // fills it again only when the selection agrees.
                    _openFileBoxICCSimulationProfile.fileName = String.Empty;
                    _openFileBoxICCSimulationProfile.Enabled = false;

                    if (haveSameColorspaces && haveSameColorPreprocessings)
                    {
                        switch (referenceColorSpace)
                        {
                            case ColorSpace.csCMYK:
                                _profileCMYK.Enabled = _profileCMYK.TabStop = true;
                                foreach (int i in colorPreprocessIndex)
                                {
                                    // Preprocess items without a key receive the lower-cased
                                    // domain name, e.g. "cmyk", written onto the image data
                                    // itself.
                                    if (string.IsNullOrEmpty(images[i].ColorPreprocess.Key))
                                    {
                                        images[i].ColorPreprocess.Key = _profileCMYK.ColourDomainString.ToLower();
                                    }
                                }
                                // The first preprocessed image's values stand for the whole
                                // selection, since the checks above found them equal.
                                _profileCMYK.UpdateData(images[colorPreprocessIndex[0]].ColorPreprocess, _embeddedFileName, _fullMode);

                                this.EnableICCSimulationProfile(true);
                                if (images[colorPreprocessIndex[0]].ColorPreprocess != null)
                                {
                                    _openFileBoxICCSimulationProfile.fileName = images[colorPreprocessIndex[0]].ColorPreprocess.OutputProfileICC;
                                }
                                // The other domains are reset to a blank preprocess so that no
                                // stale values remain visible.
                                ResetProfiles(_profileRGB, _profileLAB, _profileGray, _profileMultiColour);
                                break;
                            case ColorSpace.csRGB:
                                _profileRGB.Enabled = _profileRGB.TabStop = true;
                                foreach (int i in colorPreprocessIndex)
                                {
                                    if (string.IsNullOrEmpty(images[i].ColorPreprocess.Key))
                                    {
                                        images[i].ColorPreprocess.Key = _profileRGB.ColourDomainString.ToLower();
                                    }
                                }
                                _profileRGB.UpdateData(images[colorPreprocessIndex[0]].ColorPreprocess, _embeddedFileName, _fullMode);

                                this.EnableICCSimulationProfile(true);
                                if (images[colorPreprocessIndex[0]].ColorPreprocess != null)
                                {
                                    _openFileBoxICCSimulationProfile.fileName = images[colorPreprocessIndex[0]].ColorPreprocess.OutputProfileICC;
                                }
                                ResetProfiles(_profileCMYK, _profileLAB, _profileGray, _profileMultiColour);
                                break;
                            case ColorSpace.csLAB:
                                _profileLAB.Enabled = _profileLAB.TabStop = true;
                                foreach (int i in colorPreprocessIndex)
                                {
                                    if (string.IsNullOrEmpty(images[i].ColorPreprocess.Key))
                                    {
                                        images[i].ColorPreprocess.Key = _profileLAB.ColourDomainString.ToLower();
                                    }
                                }
                                _profileLAB.UpdateData(images[colorPreprocessIndex[0]].ColorPreprocess, _embeddedFileName, _fullMode);

                                this.EnableICCSimulationProfile(true);
                                if (images[colorPreprocessIndex[0]].ColorPreprocess != null)
                                {
                                    _openFileBoxICCSimulationProfile.fileName = images[colorPreprocessIndex[0]].ColorPreprocess.OutputProfileICC;
                                }
                                ResetProfiles(_profileRGB, _profileCMYK, _profileGray, _profileMultiColour);
                                break;
                            case ColorSpace.csGray:
                                _profileGray.Enabled = _profileGray.TabStop = true;
                                foreach (int i in colorPreprocessIndex)
                                {
                                    if (string.IsNullOrEmpty(images[i].ColorPreprocess.Key))
                                    {
                                        images[i].ColorPreprocess.Key = _profileGray.ColourDomainString.ToLower();
                                    }
                                }
                                _profileGray.UpdateData(images[colorPreprocessIndex[0]].ColorPreprocess, _embeddedFileName, _fullMode);

                                this.EnableICCSimulationProfile(true);
                                if (images[colorPreprocessIndex[0]].ColorPreprocess != null)
                                {
                                    _openFileBoxICCSimulationProfile.fileName = images[colorPreprocessIndex[0]].ColorPreprocess.OutputProfileICC;
                                }
                                ResetProfiles(_profileRGB, _profileCMYK, _profileLAB, _profileMultiColour);
                                break;
                            case ColorSpace.csMulti:
                                _profileMultiColour.Enabled = _profileMultiColour.TabStop = true;
                                foreach (int i in colorPreprocessIndex)
                                {
                                    if (string.IsNullOrEmpty(images[i].ColorPreprocess.Key))
                                    {
                                        images[i].ColorPreprocess.Key = _profileMultiColour.ColourDomainString.ToLower();
                                    }
                                }
                                _profileMultiColour.UpdateData(images[colorPreprocessIndex[0]].ColorPreprocess, _embeddedFileName, _fullMode);

                                this.EnableICCSimulationProfile(true);
                                if (images[colorPreprocessIndex[0]].ColorPreprocess != null)
                                {
                                    _openFileBoxICCSimulationProfile.fileName = images[colorPreprocessIndex[0]].ColorPreprocess.OutputProfileICC;
                                }
                                ResetProfiles(_profileRGB, _profileLAB, _profileCMYK, _profileGray);
                                break;
                            default:
                                Enabled = false;
                                break;
                        }
                    }

                    // The handler call and the InUse check then settle the simulation box as in
                    // the single-image path. The return skips the colour-space-only branch below.
                    if (!_readOnly)
                    {
                        Enabled = true;
                    }

                    EnableICCSimulationProfileHandler(false, String.Empty);
                    bool isActive = (_profileCMYK.InUse || _profileRGB.InUse || _profileLAB.InUse
                                    || _profileGray.InUse || _profileMultiColour.InUse) && !checkBoxPDF.Checked;

                    this.EnableICCSimulationProfile(isActive);
                    return;
                }

                // Same colour space but differing preprocessing: the domain's profile is editable
                // but reset to a blank preprocess, together with the others, so no image's values
                // are shown.
                if (haveSameColorspaces)
                {
                    switch (referenceColorSpace)
                    {
                        case ColorSpace.csCMYK:
                            _profileCMYK.Enabled = _profileCMYK.TabStop = true;
                            this.EnableICCSimulationProfile(true);
                            ResetProfiles(_profileCMYK, _profileRGB, _profileLAB, _profileGray, _profileMultiColour);
                            break;
                        case ColorSpace.csRGB:
                            _profileRGB.Enabled = _profileRGB.TabStop = true;
                            this.EnableICCSimulationProfile(true);
                            ResetProfiles(_profileRGB, _profileCMYK, _profileLAB, _profileGray, _profileMultiColour);
                            break;
                        case ColorSpace.csLAB:
                            _profileLAB.Enabled = _profileLAB.TabStop = true;
                            this.EnableICCSimulationProfile(true);
                            ResetProfiles(_profileLAB, _profileRGB, _profileCMYK, _profileGray, _profileMultiColour);
                            break;
                        case ColorSpace.csGray:
                            _profileGray.Enabled = _profileGray.TabStop = true;
                            this.EnableICCSimulationProfile(true);
                            ResetProfiles(_profileGray, _profileRGB, _profileCMYK, _profileLAB, _profileMultiColour);
                            break;
                        case ColorSpace.csMulti:
                            _profileMultiColour.Enabled = _profileMultiColour.TabStop = true;
                            this.EnableICCSimulationProfile(true);
                            ResetProfiles(_profileMultiColour, _profileRGB, _profileLAB, _profileCMYK, _profileGray);
                            break;
                        default:
                            Enabled = false;
                            break;
                    }
                }

                // Also runs for mixed colour spaces, where every profile stays locked. The
                // simulation box ends up enabled only if some profile reports InUse and the PDF
                // box is unchecked.
                EnableICCSimulationProfileHandler(false, String.Empty);
                bool isProfileActive = (_profileCMYK.InUse || _profileRGB.InUse || _profileLAB.InUse
                                 || _profileGray.InUse || _profileMultiColour.InUse) && !checkBoxPDF.Checked;

                this.EnableICCSimulationProfile(isProfileActive);

                if (!_readOnly)
                {
                    Enabled = true;
                }
            }
        }

        /// <summary>
        /// Multi-domain CT path. It proceeds only when every selected image has an identical CT
        /// chain; otherwise the whole control is disabled.
        /// </summary>
        private void FillAndEnableForMultipleColorDomainCTPreprocessing()
        {
            if (!SameMultipleColorDomainCTPreprocessing())
            {
                Enabled = false;
                return;
            }

            // Takes the first frame's image, which after the equality check stands for all the
            // selected images.
            IImage image = GetImageFromSelection();           
            if (image == null)
            {
                return;
            }

            MxProfileType mxProfileType = ImageTool.GetStandardMxProfileType(image.ColorProcess);
            // The PDF box is disabled for PDF sources, for EPDF sources without an XoneXthree
            // definition, or whenever the standard mx profile type is ICC. Otherwise it is
            // enabled. Example: a source of another file type with a non-ICC type enables it.
            if (image.SourceImageDescription.FileTypeEnum == FileType.iftPDF
                //use icc if needs preprocess
                || (image.SourceImageDescription.FileTypeEnum == FileType.EPDF &&
                !image.SourceImageDescription.XoneXthreeDefinitionAvailable || mxProfileType == MxProfileType.ICC))
            {
                checkBoxPDF.Enabled = false;
            }
            else
            {
                checkBoxPDF.Enabled = true;
            }
           
            // Checked only when PDF processing is XoneXthree and the CT conversion type is
            // Embedded.
            checkBoxPDF.Checked = image.ProcessPDF == QUARORIO.BasicTypes.Types.PDFProcessing.XoneXthree && image.ConversionTypeForCt == ConversionType.Embedded;
            _fullMode = (image.SourceImageDescription.FileTypeEnum == FileType.iftPDF
                                || image.SourceImageDescription.FileTypeEnum == FileType.EPDF);

            // Each domain profile gets the chain item stored under its key, and is editable only
            // if that item exists and the PDF box is unchecked. Example: a chain holding cmyk and
            // rgb items leaves LAB, gray and multicolour locked, with null passed to their
            // UpdateData.
            IColorPreprocess item;

            image.ColorPreprocess.GetItemForKey("cmyk", out item);
            _profileCMYK.Enabled = !checkBoxPDF.Checked && item != null;
            // Path.GetFileName strips the folder, so only the file name of the embedded profile is
            // shown.
            _profileCMYK.UpdateData(item, Path.GetFileName(image.SourceImageDescription.EmbeddedProfileName), _fullMode);

            image.ColorPreprocess.GetItemForKey("rgb", out item);
            _profileRGB.Enabled = !checkBoxPDF.Checked && item != null;
            _profileRGB.UpdateData(item, Path.GetFileName(image.SourceImageDescription.EmbeddedProfileName), _fullMode);

            image.ColorPreprocess.GetItemForKey("lab", out item);
            _profileLAB.Enabled = !checkBoxPDF.Checked && item != null;
            _profileLAB.UpdateData(item, Path.GetFileName(image.SourceImageDescription.EmbeddedProfileName), _fullMode);

            image.ColorPreprocess.GetItemForKey("gray", out item);
            _profileGray.Enabled = !checkBoxPDF.Checked && item != null;
            _profileGray.UpdateData(item, Path.GetFileName(image.SourceImageDescription.EmbeddedProfileName), _fullMode);

            image.ColorPreprocess.GetItemForKey("multicolour", out item);
            _profileMultiColour.Enabled =  !checkBoxPDF.Checked && item != null;
            _profileMultiColour.UpdateData(item, Path.GetFileName(image.SourceImageDescription.EmbeddedProfileName), _fullMode);

            if (!_readOnly)
            {
                Enabled = true;
            }

            bool isActive = (_profileCMYK.InUse || _profileRGB.InUse || _profileLAB.InUse
                             || _profileGray.InUse || _profileMultiColour.InUse) && !checkBoxPDF.Checked;

            // The simulation box shows GetOutputProfile's choice from the CT chain.
            this.EnableICCSimulationProfile(isActive, GetOutputProfile(image.ColorPreprocess) );
        }

        /// <summary>
        /// Returns the output profile of the first in-use chain item that has one. Otherwise it
        /// returns the first non-empty output profile in the chain, or empty. Example: items (out
        /// "a", not in use) then (out "b", in use) give "b"; with neither in use the result is "a".
        /// </summary>
        private string GetOutputProfile(IColorPreprocess preproz)
        {
            var outputProfile = string.Empty;
            while (preproz != null)
            {
                if (!string.IsNullOrEmpty(preproz.OutputProfileICC) && string.IsNullOrEmpty(outputProfile))
                {
                    outputProfile = preproz.OutputProfileICC;
                }
                if (preproz.InUse && !string.IsNullOrEmpty(preproz.OutputProfileICC))
                {
                    return preproz.OutputProfileICC;
                }

                preproz = preproz.nextItem;
            }

            return outputProfile;
        }

        /// <summary>
        /// LW counterpart, reading ColorPreprocessForLW and ConversionTypeForLw. When the image
        /// syncs with CT, the PDF box and profiles keep their previous Enabled state here until the
        /// block further down locks them.
        /// </summary>
        private void FillAndEnableForMultipleColorDomainLWPreprocessing()
        {
            if (!SameMultipleColorDomainLWPreprocessing())
            {
                Enabled = false;
                return;
            }

            IImage image = GetImageFromSelection();
            if (image == null)
            {
                return;
            }

            MxProfileType mxProfileType = ImageTool.GetStandardMxProfileType(image.ColorProcess);
            if (image.SourceImageDescription.FileTypeEnum == FileType.iftPDF
                //use icc if needs preprocess
                || (image.SourceImageDescription.FileTypeEnum == FileType.EPDF &&
                !image.SourceImageDescription.XoneXthreeDefinitionAvailable || mxProfileType == MxProfileType.ICC))
            {
                checkBoxPDF.Enabled = false;
            }
            else if(!image.UseCTColorPreprocessForLW)
            {
                checkBoxPDF.Enabled = true;
            }

            // Checked only when PDF processing is XoneXthree and the LW conversion type is
            // Embedded.
            checkBoxPDF.Checked = image.ProcessPDF == QUARORIO.BasicTypes.Types.PDFProcessing.XoneXthree && image.ConversionTypeForLw == ConversionType.Embedded; 
            _fullMode = (image.SourceImageDescription.FileTypeEnum == FileType.iftPDF
                                || image.SourceImageDescription.FileTypeEnum == FileType.EPDF);

            IColorPreprocess item;

            image.ColorPreprocessForLW.GetItemForKey("cmyk", out item);
            // Profile enabled states are set only for unsynced images, but every profile still
            // displays its LW chain item.
            if (!image.UseCTColorPreprocessForLW)
            {
                _profileCMYK.Enabled = !checkBoxPDF.Checked && item != null;
            }
            _profileCMYK.UpdateData(item, Path.GetFileName(image.SourceImageDescription.EmbeddedProfileName), _fullMode);

            image.ColorPreprocessForLW.GetItemForKey("rgb", out item);
            if (!image.UseCTColorPreprocessForLW)
            {
                _profileRGB.Enabled = !checkBoxPDF.Checked && item != null;
            }
            _profileRGB.UpdateData(item, Path.GetFileName(image.SourceImageDescription.EmbeddedProfileName), _fullMode);

            image.ColorPreprocessForLW.GetItemForKey("lab", out item);
            if (!image.UseCTColorPreprocessForLW)
            {
                _profileLAB.Enabled = !checkBoxPDF.Checked && item != null;
            }
            _profileLAB.UpdateData(item, Path.GetFileName(image.SourceImageDescription.EmbeddedProfileName), _fullMode);

            image.ColorPreprocessForLW.GetItemForKey("gray", out item);
            if (!image.UseCTColorPreprocessForLW)
            {
                _profileGray.Enabled = !checkBoxPDF.Checked && item != null;
            }
            _profileGray.UpdateData(item, Path.GetFileName(image.SourceImageDescription.EmbeddedProfileName), _fullMode);

            image.ColorPreprocessForLW.GetItemForKey("multicolour", out item);
            if (!image.UseCTColorPreprocessForLW)
            {
                _profileMultiColour.Enabled = !checkBoxPDF.Checked && item != null;
            }
            _profileMultiColour.UpdateData(item, Path.GetFileName(image.SourceImageDescription.EmbeddedProfileName), _fullMode);

            if (!_readOnly)
            {
                Enabled = true;
            }

            // Takes the output profile of the last in-use chain item, even an empty one. Example:
            // in-use items with "x" then "y" give "y"; the final call of this method then replaces
            // the shown name with GetOutputProfile's "x".
            string outputProfile = string.Empty;
            for (IColorPreprocess cp = image.ColorPreprocessForLW; cp != null; cp = cp.nextItem)
            {
                if (cp.InUse)
                {
                    outputProfile = cp.OutputProfileICC;
                }
            }

            _openFileBoxICCSimulationProfile.fileName = outputProfile;

            // Sync with CT locks every LW profile and the PDF box, while the sync box stays
            // checked and usable.
            if(image.UseCTColorPreprocessForLW)
            {
                _checkBoxSyncWithCT.Checked = true;
                _checkBoxSyncWithCT.Enabled = true;
                checkBoxPDF.Enabled = false;

                EnableProfiles(false, _profileCMYK, _profileRGB, _profileLAB,
                                      _profileGray, _profileMultiColour);
            }

            bool isActive = (_profileCMYK.InUse || _profileRGB.InUse || _profileLAB.InUse
                             || _profileGray.InUse || _profileMultiColour.InUse) && !checkBoxPDF.Checked;

            this.EnableICCSimulationProfile(isActive, GetOutputProfile(image.ColorPreprocessForLW));
        }

        /// <summary>
        /// True if any selected image's CT chain has more than one item, which routes the refresh
        /// to the multi-domain path.
        /// </summary>
        private bool MultipleColorDomainCTPreprocessing()
        {
            IList<IJobElement> selection = GetSelection();
            if (selection == null)
            {
                return false;
            }

            IList<IImage> images = new List<IImage>();
            foreach (IJobElement curE in selection)
            {
                if (curE is IFrame)
                {
                    images.Add(GetRootImageFromFrame(curE));
                }
            }

            foreach (IImage image in images)
            {
                if (image.ColorPreprocess != null && image.ColorPreprocess.nextItem != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// LW counterpart, inspecting ColorPreprocessForLW chains.
        /// </summary>
        private bool MultipleColorDomainLWPreprocessing()
        {
            IList<IJobElement> selection = GetSelection();
            if (selection == null)
            {
                return false;
            }

            IList<IImage> images = new List<IImage>();
            foreach (IJobElement curE in selection)
            {
                if (curE is IFrame)
                {
                    images.Add(GetRootImageFromFrame(curE));
                }
            }

            foreach (IImage image in images)
            {
                if (image.ColorPreprocessForLW != null && image.ColorPreprocessForLW.nextItem != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True only when every selected image's CT chain matches the first image's chain item by
        /// item in eight settings, Key included, and has the same length. Returns false for no
        /// images or for any missing chain.
        /// </summary>
        private bool SameMultipleColorDomainCTPreprocessing()
        {
            IList<IImage> images = GetImagesFromSelection();

            if (images.Count == 0)
            {
                return false;
            }

            IColorPreprocess firstPreprocess;
            firstPreprocess = images[0].ColorPreprocess;

            if (firstPreprocess == null)
            {
                return false;
            }

            for (int i = 1; i < images.Count; i++)
            {
                IColorPreprocess preprocess = firstPreprocess;
                IColorPreprocess preprocessOther = images[i].ColorPreprocess;

                if (preprocessOther == null)
                {
                    return false;
                }

                // Both pointers advance together. The checks after advancing return false on
                // unequal lengths, so the loop continues only while both are non-null. Example:
                // chains cmyk→rgb and cmyk alone fail once the second chain ends.
                while (preprocess != null || preprocessOther != null)
                {
                    if (preprocess.InputProfileICC != preprocessOther.InputProfileICC ||
                        preprocess.InputProfileMX != preprocessOther.InputProfileMX ||
                        preprocess.InUse != preprocessOther.InUse ||
                        preprocess.Key != preprocessOther.Key ||
                        preprocess.OutputProfileICC != preprocessOther.OutputProfileICC ||
                        preprocess.RenderingIntent != preprocessOther.RenderingIntent ||
                        preprocess.TypeOfProfile != preprocessOther.TypeOfProfile ||
                        preprocess.UseEmbeddedICC != preprocessOther.UseEmbeddedICC)
                    {
                        return false;
                    }

                    preprocess = preprocess.nextItem;
                    preprocessOther = preprocessOther.nextItem;

                    if (preprocess == null && preprocessOther != null)
                    {
                        return false;
                    }
                    if (preprocess != null && preprocessOther == null)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// LW counterpart of the comparison above, over ColorPreprocessForLW chains.
        /// </summary>
        private bool SameMultipleColorDomainLWPreprocessing()
        {
            IList<IImage> images = GetImagesFromSelection();

            if (images.Count == 0)
            {
                return false;
            }

            IColorPreprocess firstPreprocess;
            firstPreprocess = images[0].ColorPreprocessForLW;

            if (firstPreprocess == null)
            {
                return false;
            }

            for (int i = 1; i < images.Count; i++)
            {
                IColorPreprocess preprocess = firstPreprocess;
                IColorPreprocess preprocessOther = images[i].ColorPreprocessForLW;
                if (preprocessOther == null)
                {
                    return false;
                }

                while (preprocess != null || preprocessOther != null)
                {
                    if (preprocess.InputProfileICC != preprocessOther.InputProfileICC ||
                        preprocess.InputProfileMX != preprocessOther.InputProfileMX ||
                        preprocess.InUse != preprocessOther.InUse ||
                        preprocess.Key != preprocessOther.Key ||
                        preprocess.OutputProfileICC != preprocessOther.OutputProfileICC ||
                        preprocess.RenderingIntent != preprocessOther.RenderingIntent ||
                        preprocess.TypeOfProfile != preprocessOther.TypeOfProfile ||
                        preprocess.UseEmbeddedICC != preprocessOther.UseEmbeddedICC)
                    {
                        return false;
                    }

                    preprocess = preprocess.nextItem;
                    preprocessOther = preprocessOther.nextItem;

                    if (preprocess == null && preprocessOther != null)
                    {
                        return false;
                    }
                    if (preprocess != null && preprocessOther == null)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces the cache with fresh default objects and shows them in all five profiles,
        /// without an embedded name and in non-full mode.
        /// </summary>
        private void CleanProfileControls()
        {
            _colorPreprocessCMYK = new ColorPreprocess();
            _colorPreprocessRGB = new ColorPreprocess();
            _colorPreprocessGray = new ColorPreprocess();
            _colorPreprocessLAB = new ColorPreprocess();
            _colorPreprocessMultiColour = new ColorPreprocess();

            _profileCMYK.UpdateData(_colorPreprocessCMYK, string.Empty, false);
            _profileRGB.UpdateData(_colorPreprocessRGB, string.Empty, false);
            _profileLAB.UpdateData(_colorPreprocessLAB, string.Empty, false);
            _profileGray.UpdateData(_colorPreprocessGray, string.Empty, false);
            _profileMultiColour.UpdateData(_colorPreprocessMultiColour, string.Empty, false);
        }
     
        /// <summary>
        /// Enabled and TabStop are always set together, so locked profiles are also skipped by
        /// keyboard navigation.
        /// </summary>
        private void EnableProfiles(bool enable, params Profile[] profiles)
        {
            foreach (Profile control in profiles)
            {
                control.Enabled = enable;
                control.TabStop = enable;
            }
        }

        /// <summary>
        /// All listed controls receive the same new default instance, shown without an embedded
        /// name in non-full mode. The cached fields are left unchanged.
        /// </summary>
        private void ResetProfiles(params Profile[] profiles)
        {
            IColorPreprocess colorPreprocess = new ColorPreprocess();
            foreach (Profile control in profiles)
            {
                control.UpdateData(colorPreprocess, string.Empty, false);
            }
        }

        #endregion

        #region EventHandling methods

        /// <summary>
        /// Acts only in LW mode. The flag is stored before the _inRefresh check, so refreshes keep
        /// it in line with the box.
        /// </summary>
        private void _checkBoxSyncWithCT_CheckedChanged(object sender, EventArgs e)
        {
            if (_isLW)
            {
                _syncWithCT = _checkBoxSyncWithCT.Checked;

                if (_inRefresh)
                    return;

                // User changes only. Checking copies the CT conversion type and the CT chain
                // values onto each selected image's LW chain. Unchecking clears only the image
                // flag and leaves the LW values as they were copied.
                IList<IJobElement> selectionList = new List<IJobElement>();

                selectionList = GetSelection();

                if (selectionList != null)
                {
                    foreach (IJobElement jobElement in selectionList)
                    {
                        IImage imageOfSelection = null;
                        imageOfSelection = GetRootImageFromFrame(jobElement);

                        if (imageOfSelection != null)
                        {
                            imageOfSelection.UseCTColorPreprocessForLW = _checkBoxSyncWithCT.Checked;

                            if (imageOfSelection.UseCTColorPreprocessForLW)
                            {
                                imageOfSelection.ConversionTypeForLw = imageOfSelection.ConversionTypeForCt;
                                CopyImageColorPreprocessFromCtToLw(imageOfSelection.ColorPreprocess, imageOfSelection.ColorPreprocessForLW);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// User changes only. Checking selects embedded conversion and marks every chain item as
        /// not in use. In CT mode the same change is mirrored to LW for images that sync with CT.
        /// </summary>
        private void checkBoxPDF_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh)
                return;

            List<IImage> images = GetImagesFromSelection();

            if (images.Count == 0)
            {
                return;
            }

            foreach (IImage image in images)
            {
                if (checkBoxPDF.Checked)
                {
                    if (_isLW)
                    {
                        image.ConversionTypeForLw = ConversionType.Embedded;
                        SetInUseProperty(image.ColorPreprocessForLW, false);
                    }
                    else
                    {
                        image.ConversionTypeForCt = ConversionType.Embedded;
                        SetInUseProperty(image.ColorPreprocess, false);

                        if (image.UseCTColorPreprocessForLW)
                        {
                            image.ConversionTypeForLw = ConversionType.Embedded;
                            SetInUseProperty(image.ColorPreprocessForLW, false);
                        }
                    }
                }
                else
                {
                    // Unchecking restores Format conversion but leaves the InUse flags unchanged,
                    // so earlier profile settings stay switched off.
                    if (_isLW)
                    {
                        image.ConversionTypeForLw = ConversionType.Format;
                    }
                    else
                    {
                        image.ConversionTypeForCt = ConversionType.Format;

                        if (image.UseCTColorPreprocessForLW)
                        {
                            image.ConversionTypeForLw = ConversionType.Format;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// User changes only. Writes the chosen simulation profile to the head item of each
        /// selected image's CT chain, and to the LW chain head when one exists. Later chain items
        /// are not touched.
        /// </summary>
        private void _openFileBoxICCSimulationProfile_FileNameChanged(object sender, EventArgs e)
        {
            if (_inRefresh)
                return;

            IList<IJobElement> selectionList = new List<IJobElement>();

            selectionList = GetSelection();

            if (selectionList == null)
            {
                return;
            }

            foreach (IJobElement jobElement in selectionList)
            {
                IImage imageOfSelection = GetRootImageFromFrame(jobElement);

                if (imageOfSelection != null)
                {
                    // A missing CT chain is created first and reported through
                    // SyncReflector.DoSync for that element.
                    if (imageOfSelection.ColorPreprocess == null)
                    {
                        imageOfSelection.ColorPreprocess = new ColorPreprocess();
                        SyncReflector.DoSync(jobElement);
                    }

                    imageOfSelection.ColorPreprocess.OutputProfileICC = _openFileBoxICCSimulationProfile.fileName;

                    if (imageOfSelection.ColorPreprocessForLW != null)
                    {
                        imageOfSelection.ColorPreprocessForLW.OutputProfileICC = _openFileBoxICCSimulationProfile.fileName;
                    }
                }
            }
        }

        #endregion

        #region Helper for Init

        /// <summary>
        /// Returns the first child of the element that is an IImage. Returns null if the element
        /// has no children list or no image child.
        /// </summary>
        private IImage GetRootImageFromFrame(IJobElement elem)
        {
            IChilds childs = elem as IChilds;

            if (childs == null)
            {
                return null;
            }
            else
            {
                foreach (IJobElement curE in childs.ReadOnlyChildsList)
                {
                    IImage childImage = curE as IImage;

                    if (childImage != null)
                    {
                        return childImage;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Null stands for no controller, a failed lookup or an empty selection, so callers never
        /// receive an empty list.
        /// </summary>
        private IList<IJobElement> GetSelection()
        {
            if (_dialogControler == null)
            {
                return null;
            }

            IList<IJobElement> iElements = new List<IJobElement>();

            IQuarorioResult selectionResult = _dialogControler.SelectionProvider.GetSelection(ref iElements);

            if (!selectionResult.Succeeded || iElements.Count <= 0)
            {
                return null; ;
            }
            return iElements;
        }

        /// <summary>
        /// Image of the first frame in the selection. Null if there is no frame or that frame has
        /// no image child; later frames are not examined.
        /// </summary>
        private IImage GetImageFromSelection()
        {
            IList<IJobElement> selection = GetSelection();
            if (selection == null)
            {
                return null;
            }

            foreach (IJobElement jobElem in selection)
            {
                if (jobElem is IFrame)
                {
                    return GetRootImageFromFrame(jobElem);
                }
            }
            return null;
        }

        /// <summary>
        /// Never returns null. Frames without an image child are skipped, so the count can be lower
        /// than the number of frames.
        /// </summary>
        private List<IImage> GetImagesFromSelection()
        {
            List<IImage> images = new List<IImage>();
            IList<IJobElement> selection = GetSelection();
            if (selection == null)
            {
                return images;
            }

            foreach (IJobElement jobElem in selection)
            {
                if (jobElem is IFrame)
                {
                    IImage img = GetRootImageFromFrame(jobElem);
                    if (img != null)
                    {
                        images.Add(img);
                    }
                }
            }

            return images;
        }

        /// <summary>
        /// Sets InUse on this item and on every following item; the recursion depth equals the
        /// chain length.
        /// </summary>
        private void SetInUseProperty(IColorPreprocess colorPreprocess, bool inUse)
        {
            colorPreprocess.InUse = inUse;

            if (colorPreprocess.nextItem != null)
            {
                SetInUseProperty(colorPreprocess.nextItem, inUse);
            }
        }

        /// <summary>
        /// Walks the source chain item by item. Each recursive call takes the next destination
        /// item, and copying stops where the destination chain ends. The
        /// destination's own extra items are left as they are.
        /// </summary>
        void CopyImageColorPreprocessFromCtToLw(IColorPreprocess colorPreprocessSource, IColorPreprocess colorPreprocessDestination)
        {
            if (colorPreprocessDestination == null)
                return;

            colorPreprocessDestination.InputProfileICC = colorPreprocessSource.InputProfileICC;
            colorPreprocessDestination.InputProfileMX = colorPreprocessSource.InputProfileMX;
            colorPreprocessDestination.InUse = colorPreprocessSource.InUse;
            colorPreprocessDestination.Key = colorPreprocessSource.Key;
            colorPreprocessDestination.OutputProfileICC = colorPreprocessSource.OutputProfileICC;
            colorPreprocessDestination.RenderingIntent = colorPreprocessSource.RenderingIntent;
            colorPreprocessDestination.TypeOfProfile = colorPreprocessSource.TypeOfProfile;
            colorPreprocessDestination.UseEmbedded = colorPreprocessSource.UseEmbedded;

            if (colorPreprocessSource.nextItem != null)
            {
                CopyImageColorPreprocessFromCtToLw(colorPreprocessSource.nextItem, colorPreprocessDestination.nextItem);
            }
        }
        #endregion

        #region Override and overloads
        /// <summary>
        /// Modify the base class processing to trigger the correct reaction for the F1 key.
        /// </summary>
        /// <param name="msg">Window Message in wich the Key down event as arrived</param>
        /// <param name="keyData">Indication about the key pressed.</param>
        /// <returns>true when the message is proceed successful and context sensitive help opened.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Keys other than F1 keep the default handling. F1 opens the context help for this
            // control and returns true, so the key counts as handled.
            if (keyData != Keys.F1)
                return base.ProcessCmdKey(ref msg, keyData);

            QuarorioRipHelp.Instance.ShowContextHelp(this, this);
            return true;
        }

        /// <summary>
        /// Label and file box always share one enabled state.
        /// </summary>
        public void EnableICCSimulationProfile(bool enable)
        {
            _labelProofConditionICCSimulationProfile.Enabled = enable;
            _openFileBoxICCSimulationProfile.Enabled = enable;
        }

        /// <summary>
        /// The file name is set before the enabled state is applied.
        /// </summary>
        public void EnableICCSimulationProfile(bool enable, string filename)
        {
            _openFileBoxICCSimulationProfile.fileName = filename;
            EnableICCSimulationProfile(enable);
        }
        #endregion
    }
}
