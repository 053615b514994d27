/*
 * Fills a scrolling read-only page with a workflow's settings for the printer whose ID is passed
 * in. FillControlFromEntity looks up that printer's IWFPrinterProperties once. It then adds, in
 * order through ViewControlRows, the paper tint checkboxes, the calibration group, the spot colour
 * sets and the resolution group. A missing printer entry or calibration set counts as a custom set
 * and leaves the printer-bound values empty or false. GetMediaName and GetCalibrationSetName turn
 * IDs into names from the system pools, falling back first to the import's own media or
 * calibration container and then to the ID.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.PrintSettings
{
    /// <summary>
    /// Read-only view of a workflow's general settings for one printer: paper tint, media,
    /// calibration set (predefined by name, or custom by calibration and printer ICC file), spot
    /// colour sets and RIP quality. WFPrintSettings highlights what differs from the stored
    /// workflow.
    /// </summary>
    public class WFGeneralPrinterSettingsViewControl : UserControl
    {
        private CheckBox _paperTintSimulationCheckBox;
        private CheckBox _gaplessPaperTintCheckBox;
        /// <summary>
        /// Holds the calibration set's name, or the localized Custom text for a custom set.
        /// </summary>
        private TextBox _calibrationSet;
        /// <summary>
        /// Calibration and printer ICC each have a file field and a label field; only the pair that
        /// fits the set's kind is filled and visible.
        /// </summary>
        private TextBox _calibrationFile;
        private TextBox _calibrationLabel;
        private TextBox _printerIccFile;
        private TextBox _printerIccLabel;
        private ListView _spotSetList;
        private SpotSetImportCtrl _spotSetImportControl;
        private TextBox _ripResolution;
        private TextBox _ripResolutionUnit;
        private CheckBox _antiAliasingCheckBox;
        private TextBox _antiAliasingLevel;
        private TextBox _antiAliasingFilter;

        /// <summary>
        /// Filled once in FillControlFromEntity; readonly, so SpotcolorSets always returns this
        /// same list object.
        /// </summary>
        private readonly List<ISpotSetItem> _spotcolorSets = new List<ISpotSetItem>();

        /// <param name="customCaliContainer">Calibration set brought by the import; named when the
        /// system does not have it. May be null.</param>
        /// <param name="customMedia">Media brought by the import. May be null.</param>
        /// <param name="importedSpotcolors">Spot colours brought by the import. May be null.</param>
        public WFGeneralPrinterSettingsViewControl(ICPSystem cpSystem, IWorkflow workflow, Guid printerId, CaliContainer customCaliContainer,
                                                   PaperTypeClass customMedia, List<SpotColor> importedSpotcolors)
        {
            AutoScaleMode = AutoScaleMode.None;
            AutoScroll = true;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Name = "WFGeneralPrinterSettingsViewControl";
            Size = new Size(587, 447);

            FillControlFromEntity(cpSystem, workflow, printerId, customCaliContainer, customMedia);
        }

        /// <summary>
        /// The spot colour import of a custom calibration set (input file, chosen spot colour,
        /// gradation).
        /// </summary>
        public SpotSetImportCtrl SpotSetImportControl
        {
            get { return _spotSetImportControl; }
        }

        /// <summary>
        /// The workflow's spot colour sets for this printer; empty when it has none.
        /// </summary>
        public List<ISpotSetItem> SpotcolorSets
        {
            get { return _spotcolorSets; }
        }

        private void FillControlFromEntity(ICPSystem cpSystem, IWorkflow workflow, Guid printerId, CaliContainer customCaliContainer, PaperTypeClass customMedia)
        {
            ViewControlRows rows = new ViewControlRows(this);
            _paperTintSimulationCheckBox = rows.AddCheckBox("Paper tint simulation", workflow.PaperTintSimulation);
            _gaplessPaperTintCheckBox = rows.AddCheckBox("Gapless paper tint", workflow.GaplessPaperTint);
            rows.AddSpace();

            IWFPrinterProperties printerSettings = null;
            // Without settings for this printer ID, printerSettings stays null and every later row
            // falls back to an empty text or false.
            if (workflow.WFPrinterSettings != null)
            {
                workflow.WFPrinterSettings.TryGetValue(printerId, out printerSettings);
            }

            var calibrationSet = printerSettings != null ? printerSettings.CalibrationSet : null;
            // A missing entry, a missing calibration set, or a set whose CaliContainerID is
            // Guid.Empty all count as custom; e.g., an empty container ID shows Custom and fills
            // the file fields.
            bool isCustom = calibrationSet == null || calibrationSet.CaliContainerID == Guid.Empty;

            rows.AddHeader(Resources.Calibration);
            // The media row is added without keeping its control in a field.
            rows.AddValue(Resources.Paper, GetMediaName(cpSystem, printerSettings, customMedia));
            _calibrationSet = rows.AddValue(Resources.CaliSet, GetCalibrationSetName(cpSystem, calibrationSet, customCaliContainer));
            // Without a calibration set both texts are empty, so the custom fields shown then are
            // blank.
            string calibration = calibrationSet != null ? calibrationSet.Calibration : string.Empty;
            string printerIcc = calibrationSet != null ? calibrationSet.PrinterICC : string.Empty;
            // A custom set names its files; a predefined set only shows what its binding uses.
            _calibrationFile = rows.AddValue(Resources.Calibration, isCustom ? calibration : string.Empty, 1);
            _calibrationLabel = rows.AddValue(Resources.Calibration, isCustom ? string.Empty : calibration, 1);
            _printerIccFile = rows.AddValue(Resources.GuiElemements_OutputDetail_PrinterCalibration_PrinterICCProfile, isCustom ? printerIcc : string.Empty, 1);
            _printerIccLabel = rows.AddValue(Resources.GuiElemements_OutputDetail_PrinterCalibration_PrinterICCProfile, isCustom ? string.Empty : printerIcc, 1);
            // Visibility uses the same flag as the texts, so a hidden field is also an empty one.
            _calibrationFile.Visible = isCustom;
            _printerIccFile.Visible = isCustom;
            _calibrationLabel.Visible = !isCustom;
            _printerIccLabel.Visible = !isCustom;
            rows.AddSpace();

            if (printerSettings != null && printerSettings.SpotSetItems != null)
            {
                // The items are added to this view's own list, which SpotcolorSets hands out;
                // later changes to the workflow's collection do not reach it.
                _spotcolorSets.AddRange(printerSettings.SpotSetItems);
            }

            rows.AddHeader(Resources.SpotSet);
            _spotSetImportControl = new SpotSetImportCtrl(true);
            // Init with the system runs before the control joins the rows.
            _spotSetImportControl.Init(cpSystem);
            rows.AddControl(_spotSetImportControl);
            // Only a custom set shows the spot colour import.
            _spotSetImportControl.Visible = isCustom;
            // Only the first spot set fills the import control: its source path (empty when null),
            // its name as the chosen spot colour, and its gradation.
            if (isCustom && _spotcolorSets.Count > 0)
            {
                _spotSetImportControl.InputPath = _spotcolorSets[0].SpotDBSource ?? string.Empty;
                _spotSetImportControl.SelectedSpotColor = _spotcolorSets[0].Name;
                _spotSetImportControl.CustomGradation = _spotcolorSets[0].Gradation;
            }

            // The list shows every spot set for custom and predefined calibration alike; Active
            // and Calibrated print as True or False.
            _spotSetList = rows.AddList(Resources.SpotSet, "Active", "Calibrated");
            foreach (ISpotSetItem spotSet in _spotcolorSets)
            {
                ListViewItem item = new ListViewItem(spotSet.Name);
                item.SubItems.Add(spotSet.Active.ToString());
                item.SubItems.Add(spotSet.Calibrated.ToString());
                _spotSetList.Items.Add(item);
            }
            rows.AddSpace();

            rows.AddHeader(Resources.Resolution);
            // Resolution and antialiasing quality use the current culture; without printer
            // settings the four value fields are empty and the checkbox is off.
            _ripResolution = rows.AddValue(Resources.Resolution, printerSettings != null ? printerSettings.Resolution.ToString(CultureInfo.CurrentCulture) : string.Empty);
            // The unit here, and the filter below, show their ToString text.
            _ripResolutionUnit = rows.AddValue(Resources.ResolutionUnit, printerSettings != null ? printerSettings.CurrentResolutionUnit.ToString() : string.Empty);
            _antiAliasingCheckBox = rows.AddCheckBox(Resources.Antialiasing, printerSettings != null && printerSettings.UseAntialiasing);
            _antiAliasingLevel = rows.AddValue(Resources.Antialiasing_Quality, printerSettings != null ? printerSettings.AntialiasingQuality.ToString(CultureInfo.CurrentCulture) : string.Empty, 1);
            _antiAliasingFilter = rows.AddValue(Resources.Antialiasing, printerSettings != null ? printerSettings.CurrentAntialiasingFilter.ToString() : string.Empty, 1);
        }

        private static string GetMediaName(ICPSystem cpSystem, IWFPrinterProperties printerSettings, PaperTypeClass customMedia)
        {
            // No settings, or an empty media ID, give an empty name.
            if (printerSettings == null || printerSettings.MediaID == Guid.Empty)
            {
                return string.Empty;
            }

            PaperTypeClass media = cpSystem.SystemPools.PaperPool.GetPaperType(printerSettings.MediaID);
            // The import's media is used only when the pool has none for that ID and the IDs
            // match; otherwise an unknown ID shows as its string.
            if (media == null && customMedia != null && customMedia.ID == printerSettings.MediaID)
            {
                media = customMedia;
            }
            return media != null ? media.Name : printerSettings.MediaID.ToString();
        }

        private static string GetCalibrationSetName(ICPSystem cpSystem, QUARORIO.CPTypes.ColorProcessing.IColorProcessCalibration calibrationSet, CaliContainer customCaliContainer)
        {
            // The same test as isCustom in FillControlFromEntity, so the name reads Custom exactly
            // when the file fields are shown.
            if (calibrationSet == null || calibrationSet.CaliContainerID == Guid.Empty)
            {
                return Resources.Custom;
            }

            // The system's containers come first, then the imported container with the same ID,
            // then the ID itself.
            CaliContainer caliContainer = cpSystem.SystemPools.CaliContainers.Get(calibrationSet.CaliContainerID);
            if (caliContainer == null && customCaliContainer != null && customCaliContainer.ID == calibrationSet.CaliContainerID)
            {
                caliContainer = customCaliContainer;
            }
            return caliContainer != null ? caliContainer.Name : calibrationSet.CaliContainerID.ToString();
        }

        /// <summary>
        /// Each Highlight method colours one field; HighlightSpotSetGroupBox colours the spot set
        /// list.
        /// </summary>
        public void HighlightPaperTintSimulationCheckbox(Color color) { _paperTintSimulationCheckBox.BackColor = color; }
        public void HighlightGaplessPaperTintCheckbox(Color color) { _gaplessPaperTintCheckBox.BackColor = color; }
        public void HighlightCalibrationSetCombo(Color color) { _calibrationSet.BackColor = color; }
        /// <summary>
        /// The file and label fields can be coloured while hidden; the colour shows only on the
        /// visible pair.
        /// </summary>
        public void HighlightCalibrationOpenFileBox(Color color) { _calibrationFile.BackColor = color; }
        public void HighlightCalibrationLabel(Color color) { _calibrationLabel.BackColor = color; }
        public void HighlightPrinterIccOpenFileBox(Color color) { _printerIccFile.BackColor = color; }
        public void HighlightPrinterIccLabel(Color color) { _printerIccLabel.BackColor = color; }
        public void HighlightSpotSetGroupBox(Color color) { _spotSetList.BackColor = color; }
        public void HighlightRipResolution(Color color) { _ripResolution.BackColor = color; }
        public void HighlightRipResolutionUnitsCombobox(Color color) { _ripResolutionUnit.BackColor = color; }
        public void HighlightAntiAliasingCheckbox(Color color) { _antiAliasingCheckBox.BackColor = color; }
        public void HighlightAntiAliasingLevel(Color color) { _antiAliasingLevel.BackColor = color; }
        public void HighlightAntiAliasingFilterCombobox(Color color) { _antiAliasingFilter.BackColor = color; }
    }
}
