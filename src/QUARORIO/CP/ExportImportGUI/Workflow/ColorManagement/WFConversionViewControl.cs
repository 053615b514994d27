/*
 * Builds a disabled panel that displays a workflow's color conversion settings: five profile
 * views, a PDF-processing checkbox, a sync-with-CT checkbox and a simulation ICC file box. The
 * constructor calls InitializeComponent, Init, FillControlFromEntity and SetControlReadOnly in a
 * fixed sequence, and each step relies on the controls or properties that the step before it set.
 * All five profile views share one workflow instance and read their own values from it.
 * Afterwards, callers color single controls through the Highlight methods, which either set a
 * BackColor directly or pass the color to the profile view that matches a ColorSpace. Pressing F1
 * opens context help.
 */
using System;
using System.Windows.Forms;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types;
using global::BasicTools.Files;
using ComponentResourceManager = System.ComponentModel.ComponentResourceManager;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ColorManagement
{
    /// <summary>
    /// Read-only view of the color conversion setup. It has one profile view per color space, plus
    /// the PDF, sync and simulation profile settings. Callers mark settings that differ through the
    /// Highlight methods.
    /// </summary>
    [QUARORIOContextHelpAttribute("31")]
    public class WFConversionViewControl : UserControl
    {
        #region Variables

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Which color space each view shows is decided by Init, and the Highlight switches use the
        /// same mapping from field to color space. Swapping two fields therefore means changing
        /// both places.
        /// </summary>
        protected WFProfileViewControl _profileCMYK;
        protected WFProfileViewControl _profileRGB;
        protected WFProfileViewControl _profileLAB;
        protected WFProfileViewControl _profileGray;
        protected WFProfileViewControl _profileMultiColour;

        #endregion

        #region Controls

        /// <summary>
        /// Shows the print condition ICC file name from the CT preprocess set. Only its fileName
        /// and BackColor are changed after construction.
        /// </summary>
        protected QUARORIO.Controls.OpenFileBox _openFileBoxICCSimulationProfile;
        protected QUARORIO.Controls.GroupBoxLine _groupBoxLineBottom;
        protected QUARORIO.Controls.GroupBoxLine _groupBoxLineTop;
        protected Label _labelProofConditionICCSimulationProfile;
        protected CheckBox _checkBoxSyncWithCT;
        /// <summary>
        /// Unlike the other controls this field is private, so outside code reaches it only through
        /// HighlightPdfProcessingCheckbox.
        /// </summary>
        private CheckBox checkBoxPDF;
        
        
        #endregion

        #region Constructors

        /// <summary>
        /// The order matters. InitializeComponent creates the child views, and Init gives each one
        /// its color space and workflow before they fill themselves from the entity. Disabling
        /// comes last so that nothing stays editable.
        /// </summary>
        public WFConversionViewControl(IWorkflow workflow, bool lwMode, ICPSystem cpSystem)
        {
            // Must run first, because every later step uses the child controls it creates and
            // would throw a NullReferenceException without them.
            InitializeComponent();

            Init(workflow, cpSystem, lwMode);
            // Errors inside the fill are caught there. Construction still completes and the
            // controls are still disabled, even when the workflow's settings are incomplete.
            FillControlFromEntity(workflow, lwMode);
            // Disabling a control does not change its Checked or fileName value, so the values
            // just filled stay visible.
            SetControlReadOnly();
        }

        #endregion


        #region Public Methods
        
        /// <summary>
        /// Highlighting only changes BackColor. The caller chooses the color, and nothing here
        /// resets it.
        /// </summary>
        public void HighlightTakeFromCTCheckbox(System.Drawing.Color color)
        {
            _checkBoxSyncWithCT.BackColor = color;
        }

        /// <summary>
        /// Sets the BackColor the same way as the sync checkbox method above.
        /// </summary>
        public void HighlightPdfProcessingCheckbox(System.Drawing.Color color)
        {
            checkBoxPDF.BackColor = color;
        }

        /// <summary>
        /// Color spaces other than the five listed fall through the switch and highlight nothing.
        /// The same holds for the three methods below.
        /// </summary>
        public void HighlightUseCheckbox(ColorSpace colorSpace, System.Drawing.Color color)
        {
            // Each case passes the color to the matching view's own method, and that view decides
            // how to paint it. For example, csLAB reaches only _profileLAB.
            switch (colorSpace)
            {
                case ColorSpace.csCMYK:
                    _profileCMYK.HighlightColorDomainCheckbox(color);
                    break;
                case ColorSpace.csLAB:
                    _profileLAB.HighlightColorDomainCheckbox(color);
                    break;
                case ColorSpace.csRGB:
                    _profileRGB.HighlightColorDomainCheckbox(color);
                    break;
                case ColorSpace.csGray:
                    _profileGray.HighlightColorDomainCheckbox(color);
                    break;
                case ColorSpace.csMulti:
                    _profileMultiColour.HighlightColorDomainCheckbox(color);
                    break;
            }
        }

        /// <summary>
        /// For csGray, the color reaches only the embedded checkbox of _profileGray; the other four
        /// views keep their colors.
        /// </summary>
        public void HighlightEmbeddedCheckbox(ColorSpace colorSpace, System.Drawing.Color color)
        {
            switch (colorSpace)
            {
                case ColorSpace.csCMYK:
                    _profileCMYK.HighlightEmbeddedCheckbox(color);
                    break;
                case ColorSpace.csLAB:
                    _profileLAB.HighlightEmbeddedCheckbox(color);
                    break;
                case ColorSpace.csRGB:
                    _profileRGB.HighlightEmbeddedCheckbox(color);
                    break;
                case ColorSpace.csGray:
                    _profileGray.HighlightEmbeddedCheckbox(color);
                    break;
                case ColorSpace.csMulti:
                    _profileMultiColour.HighlightEmbeddedCheckbox(color);
                    break;
            }
        }

        /// <summary>
        /// Highlights the ICC profile control of the one view that matches colorSpace.
        /// </summary>
        public void HighlightIccProfile(ColorSpace colorSpace, System.Drawing.Color color)
        {
            switch (colorSpace)
            {
                case ColorSpace.csCMYK:
                    _profileCMYK.HighlightIccProfile(color);
                    break;
                case ColorSpace.csLAB:
                    _profileLAB.HighlightIccProfile(color);
                    break;
                case ColorSpace.csRGB:
                    _profileRGB.HighlightIccProfile(color);
                    break;
                case ColorSpace.csGray:
                    _profileGray.HighlightIccProfile(color);
                    break;
                case ColorSpace.csMulti:
                    _profileMultiColour.HighlightIccProfile(color);
                    break;
            }
        }

        /// <summary>
        /// Highlights the rendering intent combo of the one view that matches colorSpace.
        /// </summary>
        public void HighlightRenderingIntentCombo(ColorSpace colorSpace, System.Drawing.Color color)
        {
            switch (colorSpace)
            {
                case ColorSpace.csCMYK:
                    _profileCMYK.HighlightRenderingIntentCombo(color);
                    break;
                case ColorSpace.csLAB:
                    _profileLAB.HighlightRenderingIntentCombo(color);
                    break;
                case ColorSpace.csRGB:
                    _profileRGB.HighlightRenderingIntentCombo(color);
                    break;
                case ColorSpace.csGray:
                    _profileGray.HighlightRenderingIntentCombo(color);
                    break;
                case ColorSpace.csMulti:
                    _profileMultiColour.HighlightRenderingIntentCombo(color);
                    break;
            }
       }

        public void HighlightIccSimulationProfile(System.Drawing.Color color)
        {
            // Colors the whole open-file box. As with the other Highlight methods, nothing here
            // resets the color.
            _openFileBoxICCSimulationProfile.BackColor = color;
        }

       #endregion

        #region Private Methods

        /// <summary>
        /// Sets properties only and reads no values from the workflow. The values are read in
        /// FillControlFromEntity, which must come later.
        /// </summary>
        private void Init(IWorkflow workflow, ICPSystem cpSystem, bool lwMode)
        {
            // The localized label text replaces the placeholder text that each view gets in
            // InitializeComponent.
            _profileCMYK.ColourDomainString = QUARORIO.Localized.Resources.Properties.Resources.CMYK;
            _profileRGB.ColourDomainString  = QUARORIO.Localized.Resources.Properties.Resources.RGB;
            _profileLAB.ColourDomainString = QUARORIO.Localized.Resources.Properties.Resources.LAB;
            _profileGray.ColourDomainString = QUARORIO.Localized.Resources.Properties.Resources.Gray;
            _profileMultiColour.ColourDomainString = QUARORIO.Localized.Resources.Properties.Resources.MultiColour;

            // The designer sets every profile view to CMYK, so these assignments are what tell the
            // five views apart.
            _profileMultiColour.ColorDomain = ColorSpace.csMulti;
            _profileLAB.ColorDomain = ColorSpace.csLAB;
            _profileGray.ColorDomain = ColorSpace.csGray;
            _profileRGB.ColorDomain = ColorSpace.csRGB;
            _profileCMYK.ColorDomain = ColorSpace.csCMYK;

            // All five views share the same workflow instance.
            _profileCMYK.Workflow = _profileRGB.Workflow = _profileLAB.Workflow = _profileGray.Workflow = _profileMultiColour.Workflow = workflow;

            // Cleared here and set again from the entity in FillControlFromEntity.
            _checkBoxSyncWithCT.Checked  = false;
            // The sync option is shown only in LW mode, and every profile view gets the same mode.
            _checkBoxSyncWithCT.Visible = _profileCMYK.IsLW = _profileRGB.IsLW = _profileLAB.IsLW = _profileGray.IsLW = _profileMultiColour.IsLW = lwMode;
            // Only the CMYK view is given cpSystem; the other four views get none here.
            _profileCMYK.CPSystem = cpSystem;
        }
       
        /// <summary>
        /// _isLW is the same lwMode value that Init received, so the visibility and the checked
        /// state of the sync checkbox follow the same mode.
        /// </summary>
        private void FillControlFromEntity(IWorkflow workflow, bool _isLW)
        {
            // An exception at any step stops the fill. The remaining controls keep their designer
            // values, and the exception is not passed on.
            try
            {
                /* Pre Process */
                ConversionType currentConversionType;

                // The mode picks which preprocess set supplies the conversion type.
                if (_isLW)
                    currentConversionType = workflow.ColorManagementSettings.LWPreprocessSet.CurrentConversionType;
                else
                    currentConversionType = workflow.ColorManagementSettings.CTPreprocessSet.CurrentConversionType;

                // Checked only for the PDF conversion type; any other type leaves it clear.
                checkBoxPDF.Checked = currentConversionType == ConversionType.PDF;
                // Outside LW mode this stays clear even when UseLWasCT is set, which matches the
                // checkbox being hidden.
                _checkBoxSyncWithCT.Checked = _isLW && workflow.ColorManagementSettings.UseLWasCT;

                // Each view fills itself from the Workflow that Init assigned. If, say, the RGB
                // view throws, the LAB, Gray and MultiColour views and the simulation file name
                // keep their designer values.
                _profileCMYK.FillControlFromEntity();
                _profileRGB.FillControlFromEntity();
                _profileLAB.FillControlFromEntity();
                _profileGray.FillControlFromEntity();
                _profileMultiColour.FillControlFromEntity();
                // The simulation profile always comes from the CT preprocess set, in either mode.
                _openFileBoxICCSimulationProfile.fileName = workflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Everything is disabled because this control only displays settings.
        /// </summary>
        private void SetControlReadOnly()
        {
                // In WinForms, disabling a container also disables its children, so every input
                // inside the profile views becomes read-only as well.
                _profileCMYK.Enabled = false;
                _profileRGB.Enabled = false;
                _profileLAB.Enabled = false;
                _profileGray.Enabled = false;
                _profileMultiColour.Enabled = false;
                _checkBoxSyncWithCT.Enabled = false;
                checkBoxPDF.Enabled = false;
                _openFileBoxICCSimulationProfile.Enabled = false;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// F1 opens context help for this control and is reported as handled. All other keys go to
        /// the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Handled in ProcessCmdKey so that F1 is caught even while a child control has focus,
            // since command keys go up through the parent chain.
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                // Returning true stops any further handling of F1.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// components is disposed only when disposing is true. The child controls in Controls are
        /// disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    #endregion

        #region Component Designer generated code

        /// <summary>
        /// ApplyResources looks up each control's layout and text in the resource file by the name
        /// passed to it. Renaming a control therefore also means renaming its resource keys.
        /// SuspendLayout, together with ResumeLayout(false) and PerformLayout, holds layout back
        /// until every control has been added.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WFConversionViewControl));
            _openFileBoxICCSimulationProfile = new QUARORIO.Controls.OpenFileBox();
            _groupBoxLineBottom = new QUARORIO.Controls.GroupBoxLine();
            _groupBoxLineTop = new QUARORIO.Controls.GroupBoxLine();
            _labelProofConditionICCSimulationProfile = new Label();
            _checkBoxSyncWithCT = new CheckBox();
            _profileMultiColour = new WFProfileViewControl();
            _profileGray = new WFProfileViewControl();
            _profileLAB = new WFProfileViewControl();
            _profileRGB = new WFProfileViewControl();
            _profileCMYK = new WFProfileViewControl();
            checkBoxPDF = new CheckBox();
            SuspendLayout();
            // 
            // _openFileBoxICCSimulationProfile
            // 
            resources.ApplyResources(_openFileBoxICCSimulationProfile, "_openFileBoxICCSimulationProfile");
            _openFileBoxICCSimulationProfile.DefaultPathForOpenFileDlg = "";
            _openFileBoxICCSimulationProfile.dialogDir = "";
            _openFileBoxICCSimulationProfile.dialogFilename = "";
            _openFileBoxICCSimulationProfile.dialogFilter = "";
            _openFileBoxICCSimulationProfile.dialogTitle = "";
            _openFileBoxICCSimulationProfile.EnableTextBox = true;
            _openFileBoxICCSimulationProfile.ExtraValidator = null;
            _openFileBoxICCSimulationProfile.fileName = "";
            _openFileBoxICCSimulationProfile.FireOnlyIfExist = false;
            _openFileBoxICCSimulationProfile.FullPathToolTip = false;
            _openFileBoxICCSimulationProfile.Multiselect = false;
            _openFileBoxICCSimulationProfile.Name = "_openFileBoxICCSimulationProfile";
            _openFileBoxICCSimulationProfile.onlyDialog = false;
            _openFileBoxICCSimulationProfile.validateName = true;
            // 
            // _groupBoxLineBottom
            // 
            resources.ApplyResources(_groupBoxLineBottom, "_groupBoxLineBottom");
            _groupBoxLineBottom.Checked = false;
            _groupBoxLineBottom.LineColor = System.Drawing.Color.FromArgb(208, 208, 191);
            _groupBoxLineBottom.Name = "_groupBoxLineBottom";
            _groupBoxLineBottom.RadioBahavior = false;
            _groupBoxLineBottom.ShowCheckBox = false;
            _groupBoxLineBottom.TabStop = false;
            _groupBoxLineBottom.TextColor = System.Drawing.Color.FromArgb(0, 70, 213);
            // 
            // _groupBoxLineTop
            // 
            resources.ApplyResources(_groupBoxLineTop, "_groupBoxLineTop");
            _groupBoxLineTop.Checked = false;
            _groupBoxLineTop.LineColor = System.Drawing.Color.FromArgb(208, 208, 191);
            _groupBoxLineTop.Name = "_groupBoxLineTop";
            _groupBoxLineTop.RadioBahavior = false;
            _groupBoxLineTop.ShowCheckBox = false;
            _groupBoxLineTop.TabStop = false;
            _groupBoxLineTop.TextColor = System.Drawing.Color.FromArgb(0, 70, 213);
            // 
            // _labelProofConditionICCSimulationProfile
            // 
            resources.ApplyResources(_labelProofConditionICCSimulationProfile, "_labelProofConditionICCSimulationProfile");
            _labelProofConditionICCSimulationProfile.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            _labelProofConditionICCSimulationProfile.Name = "_labelProofConditionICCSimulationProfile";
            // 
            // _checkBoxSyncWithCT
            // 
            resources.ApplyResources(_checkBoxSyncWithCT, "_checkBoxSyncWithCT");
            _checkBoxSyncWithCT.Name = "_checkBoxSyncWithCT";
            _checkBoxSyncWithCT.UseVisualStyleBackColor = true;
            // 
            // _profileMultiColour
            // 
            resources.ApplyResources(_profileMultiColour, "_profileMultiColour");
            _profileMultiColour.BackColor = System.Drawing.Color.Transparent;
            _profileMultiColour.ColorDomain = ColorSpace.csCMYK;
            _profileMultiColour.ColourDomainString = "Color Domain";
            _profileMultiColour.IsLW = false;
            _profileMultiColour.IsManual = false;
            _profileMultiColour.Name = "_profileMultiColour";
            _profileMultiColour.Workflow = null;
            // 
            // _profileLAB
            // 
            resources.ApplyResources(_profileLAB, "_profileLAB");
            _profileLAB.BackColor = System.Drawing.Color.Transparent;
            _profileLAB.ColorDomain = ColorSpace.csCMYK;
            _profileLAB.ColourDomainString = "Color Domain";
            _profileLAB.IsLW = false;
            _profileLAB.IsManual = false;
            _profileLAB.Name = "_profileLAB";
            _profileLAB.Workflow = null;
            // 
            // _profileRGB
            // 
            resources.ApplyResources(_profileRGB, "_profileRGB");
            _profileRGB.BackColor = System.Drawing.Color.Transparent;
            _profileRGB.ColorDomain = ColorSpace.csCMYK;
            _profileRGB.ColourDomainString = "Color Domain";
            _profileRGB.IsLW = false;
            _profileRGB.IsManual = false;
            _profileRGB.Name = "_profileRGB";
            _profileRGB.Workflow = null;
            // 
            // _profileCMYK
            // 
            resources.ApplyResources(_profileCMYK, "_profileCMYK");
            _profileCMYK.BackColor = System.Drawing.Color.Transparent;
            _profileCMYK.ColorDomain = ColorSpace.csCMYK;
            _profileCMYK.ColourDomainString = "Color Domain";
            _profileCMYK.IsLW = false;
            _profileCMYK.IsManual = false;
            _profileCMYK.Name = "_profileCMYK";
            _profileCMYK.Workflow = null;
            // 
            // checkBoxPDF
            // 
            resources.ApplyResources(checkBoxPDF, "checkBoxPDF");
            checkBoxPDF.Name = "checkBoxPDF";
            checkBoxPDF.UseVisualStyleBackColor = true;
            // 
            // _profileGray
            // 
            resources.ApplyResources(_profileGray, "_profileGray");
            _profileGray.BackColor = System.Drawing.Color.Transparent;
            _profileGray.ColorDomain = ColorSpace.csCMYK;
            _profileGray.ColourDomainString = "Color Domain";
            _profileGray.IsLW = false;
            _profileGray.IsManual = false;
            _profileGray.Name = "_profileGray";
            _profileGray.Workflow = null;
            // 
            // WFConversionViewControl
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(checkBoxPDF);
            Controls.Add(_profileMultiColour);
            Controls.Add(_profileGray);
            Controls.Add(_profileLAB);
            Controls.Add(_profileRGB);
            Controls.Add(_profileCMYK);
            Controls.Add(_groupBoxLineTop);
            Controls.Add(_checkBoxSyncWithCT);
            Controls.Add(_openFileBoxICCSimulationProfile);
            Controls.Add(_groupBoxLineBottom);
            Controls.Add(_labelProofConditionICCSimulationProfile);
            resources.ApplyResources(this, "$this");
            Name = "WFConversionViewControl";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
