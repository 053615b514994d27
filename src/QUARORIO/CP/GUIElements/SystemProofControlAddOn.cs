/*
 * Edits the ProofControl add-on settings in a PropertyEditor and stores every change at once. Init
 * takes the five settings objects from the system into _settings, fills them from the database and
 * then shows _settings.Pages. That order matters, because loading works through _settings. A value
 * change in the editor runs SaveSettings, which writes all five groups, and then ShowSettings
 * rebuilds the pages. Init attaches two handlers that Exit detaches, so the two calls must come in
 * pairs.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using PropertyValueChangedEventArgs = QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// System page of the ProofControl add-on: output folder and colour difference formula,
    /// label and report printing, evaluation actions and the spot colour limits. The values are
    /// read from the database when the page is set up and every change is written back at once.
    /// Only the administrator can edit them.
    /// </summary>
    public class SystemProofControlAddOn : UserControl, IOutputTabPage
    {
        #region Fields
        /// <summary>
        /// Passed in by the constructor; Init replaces its five settings objects with the system's.
        /// </summary>
        private readonly ProofControlAddOnSettings _settings;
        private readonly ICPSystem _cpSystem;
        private bool _active = true;
        private SystemProofControlInlineToolbar _toolbar;
        private PropertyEditor _propertyEditor;
        #endregion

        public SystemProofControlAddOn(ProofControlAddOnSettings settings, ICPSystem cpSystem)
        {
            _settings = settings;
            _cpSystem = cpSystem;
            InitializeComponent();
        }

        #region IOutputTabPage
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public UserControl ToolBar
        {
            get { return _toolbar; }
        }

        public void Init(ICPSystem cpSystem)
        {
            // The toolbar is created here and not in the constructor, so ToolBar is null until
            // Init has run.
            _toolbar = new SystemProofControlInlineToolbar();
            _toolbar.Initialise(_cpSystem);

            _settings.ProofControlOutputSettings = _cpSystem.ProofControlOutputSettings;
            _settings.ProofControlLabelSettings = _cpSystem.ProofControlLabelSettings;
            _settings.ProofControlReportSettings = _cpSystem.ProofControlReportSettings;
            _settings.ProofControlledJobEvaluationActionSettings = _cpSystem.ProofControlledJobEvaluationActionSettings;
            _settings.ProofControlSpotColorsAndOpenColorSettings = _cpSystem.ProofControlSpotColorsAndOpenColorSettings;
            LoadSettingsFromDb();

            _propertyEditor.CPSystem = _cpSystem;
            _propertyEditor.OnPropertyValueChangedDescriptive += PropertyEditorOnPropertyValueChangedDescriptive;
            // Both handlers stay attached until Exit; calling Init twice without Exit attaches
            // them twice, and every change is then saved twice.
            AppForm.MenuActionHandler.OnUserModeChanged += MenuActionHandler_OnUserModeChanged;
            ShowSettings();
        }

        public void Exit()
        {
            // Detaches what Init attached; after Exit, editor changes are no longer saved and mode
            // changes no longer refresh the page.
            _propertyEditor.OnPropertyValueChangedDescriptive -= PropertyEditorOnPropertyValueChangedDescriptive;
            AppForm.MenuActionHandler.OnUserModeChanged -= MenuActionHandler_OnUserModeChanged;
        }
        #endregion

        #region Settings
        /// <summary>
        /// The pages depend on the user mode, so they are built again on every call.
        /// </summary>
        private void ShowSettings()
        {
            // Outside admin mode the whole editor is disabled, so values can be seen but not
            // changed.
            _propertyEditor.Enabled = _cpSystem.AdminMode;
            _propertyEditor.PropertyObjectArray = _settings.Pages;
        }

        /// <summary>
        /// Values missing in the database keep the defaults of the settings objects.
        /// </summary>
        private void LoadSettingsFromDb()
        {
            // Each value is read under the add-on's title plus a key; a group whose settings
            // object is null is skipped.
            IDbCommon db = _cpSystem.SystemDB.DBCommon;
            string value;

            IProofControlOutputSettings output = _settings.ProofControlOutputSettings;
            if (output != null)
            {
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailOutputFolder, out value))
                    output.ProofControlOutputPath = value;
                ColorDifferenceMetric metric;
                // Enum.TryParse here is case-sensitive and also accepts a number string; a stored
                // name that does not match leaves the current value.
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailDefaultMetric, out value) && Enum.TryParse(value, out metric))
                    output.ProofControlDefaultMetric = metric;
            }

            IProofControlLabelSettings label = _settings.ProofControlLabelSettings;
            if (label != null)
            {
                ProofControlAddOnProcessingMode mode;
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailDirectLabelLogo, out value))
                    label.DirectLabelPrintingLogoImage = value;
                // mode is reused for both the direct and the external label mode.
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailDirectLabelMode, out value) && Enum.TryParse(value, out mode))
                    label.DirectLabelPrintingMode = mode;
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailExternalLabelLogo, out value))
                    label.ExternalLabelPrintingLogoImage = value;
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailExternalLabelMode, out value) && Enum.TryParse(value, out mode))
                    label.ExternalLabelPrintingMode = mode;
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailExternalLabelSpooler, out value))
                    label.ExternalLabelPrintingSpooler = value;
            }

            IProofControlReportSettings report = _settings.ProofControlReportSettings;
            if (report != null)
            {
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailReportLogo, out value))
                    report.ReportPrintingLogoImage = value;
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailReportSpooler, out value))
                    report.ReportPrintingSpooler = value;
            }

            IProofControlledJobEvaluationActionSettings actions = _settings.ProofControlledJobEvaluationActionSettings;
            if (actions != null)
            {
                bool enabled;
                // bool.TryParse accepts True or False in any case; any other text leaves the flag
                // as it was.
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailOnPCAOJobEvaluationSetCaliToOutdated, out value) && bool.TryParse(value, out enabled))
                    actions.SetCalibrationForProofControlledJobToOutdated = enabled;
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailOnPCAOJobEvaluationSetPrinterToPaused, out value) && bool.TryParse(value, out enabled))
                    actions.SetPrinterToPaused = enabled;
            }

            IProofControlSpotColorsAndOpenColorSettings spotColors = _settings.ProofControlSpotColorsAndOpenColorSettings;
            if (spotColors != null)
            {
                // NumberStyles.Float allows a sign, a decimal point and an exponent but no group
                // separators. Where the decimal separator is a comma, 2,5 reads as 2.5, while 2.5
                // fails and the limit keeps its value.
                double number;
                ProofControlAddOnValidationResult validationResult;
                // The limits are written with the current culture's number format.
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlSpotColorsAndOpenColorSettingsMaxColorDifference, out value) && double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                    spotColors.MaximumColorDifference = number;
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlSpotColorsAndOpenColorSettingsAvgColorDifference, out value) && double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                    spotColors.AverageColorDifference = number;
                if (Read(db, ProofControlAddOnSettingsConstants.ProofControlSpotColorsAndOpenColorSettingsValidationResult, out value) && Enum.TryParse(value, out validationResult))
                    spotColors.ValidationResult = validationResult;
            }
        }

        /// <summary>
        /// True only when the database call succeeds and returns a non-null string; an empty string
        /// still counts as found and is applied.
        /// </summary>
        private static bool Read(IDbCommon db, string key, out string value)
        {
            return db.ReadDbInfo(ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBTitle, key, out value) && value != null;
        }

        /// <summary>
        /// Writes all settings back; each settings object stores its own values.
        /// </summary>
        private void SaveSettings()
        {
            // Every group is written on each change, not only the group that was edited.
            IProofControlOutputSettings output = _settings.ProofControlOutputSettings;
            if (output != null)
            {
                // A null output path is passed on as an empty string.
                output.UpdateProofControlOutputSettings(output.ProofControlOutputPath ?? string.Empty, output.ProofControlDefaultMetric);
            }

            IProofControlLabelSettings label = _settings.ProofControlLabelSettings;
            if (label != null)
            {
                label.UpdateProofControlLabelSettings(label.DirectLabelPrintingLogoImage, label.DirectLabelPrintingMode,
                    label.ExternalLabelPrintingLogoImage, label.ExternalLabelPrintingMode, label.ExternalLabelPrintingSpooler);
            }

            IProofControlReportSettings report = _settings.ProofControlReportSettings;
            if (report != null)
            {
                report.UpdateProofControlReportSettings(report.ReportPrintingLogoImage, report.ReportPrintingSpooler);
            }

            IProofControlledJobEvaluationActionSettings actions = _settings.ProofControlledJobEvaluationActionSettings;
            if (actions != null)
            {
                actions.UpdateProofControlledJobEvaluationActionSettings(actions.SetCalibrationForProofControlledJobToOutdated, actions.SetPrinterToPaused);
            }

            IProofControlSpotColorsAndOpenColorSettings spotColors = _settings.ProofControlSpotColorsAndOpenColorSettings;
            // This group is written after the output group and passes the output group's metric,
            // so both writes of the shared key agree; with no output settings, the metric enum's
            // default value is passed.
            if (spotColors != null)
            {
                // Both settings share the DefaultMetric key, so the output formula is written again.
                spotColors.UpdateSpotColorsAndOpenColorSettings(spotColors.MaximumColorDifference, spotColors.AverageColorDifference,
                    output != null ? output.ProofControlDefaultMetric : default(ColorDifferenceMetric), spotColors.ValidationResult);
            }
        }

        private void PropertyEditorOnPropertyValueChangedDescriptive(object sender, PropertyValueChangedEventArgs e)
        {
            // ShowSettings then rebuilds the pages from the updated settings and the current user
            // mode.
            SaveSettings();
            ShowSettings();
        }

        private void MenuActionHandler_OnUserModeChanged()
        {
            // Switching into or out of admin mode enables or disables the editor and rebuilds the
            // pages.
            ShowSettings();
        }
        #endregion

        /// <summary>
        /// The fonts are sized in pixels, so they do not scale with the screen's DPI.
        /// </summary>
        private void InitializeComponent()
        {
            _propertyEditor = new PropertyEditor();
            SuspendLayout();

            _propertyEditor.Dock = DockStyle.Fill;
            _propertyEditor.Grouped = true;
            _propertyEditor.SortByPriority = true;
            _propertyEditor.ShowPropertyEditorGroup = true;
            _propertyEditor.ShowDescription = true;
            _propertyEditor.ShowFixedDescription = true;
            _propertyEditor.FixedDescriptionText = QUARORIO.Localized.Resources.Properties.Resources.PropertyEditor_DescriptionText;
            _propertyEditor.CategoryBackColor = ProductPalette.Current.GetColor(ProductColors.PropertyEditorCategoryBackground);
            _propertyEditor.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(ProductColors.PropertyEditorAlternatingRowBackground);
            _propertyEditor.PropertyNameFont = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            _propertyEditor.PropertyValueFont = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            _propertyEditor.Name = "_propertyEditor";

            BackColor = Color.White;
            Controls.Add(_propertyEditor);
            Name = "SystemProofControlAddOn";
            Size = new Size(640, 400);
            ResumeLayout(false);
        }
    }
}
