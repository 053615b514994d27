/*
 * Shows one printer's print settings from an imported workflow. When the stored workflow differs,
 * the stored settings appear beside them so the changes stand out. Init chooses the layout: with a
 * stored workflow and hasDifferences, the stored view goes in the left panel of a
 * TableLayoutControl and the imported view in the right. Otherwise a single view of the imported
 * workflow fills the control. VisualizeDifferences compares the two workflows and the two view
 * controls field by field, and colors only controls on the right. CompareSpotcolorSets supplies
 * the order-independent spot set comparison it relies on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.GUIElements;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;
using BasicTools.Files;
using BasicTools.FileHash;

namespace QUARORIO.CP.ExportImportGUI.Workflow.PrintSettings
{
    public partial class WFPrintSettings : UserControl
    {
        #region Private fields

        /// <summary>
        /// Holds the stored workflow's view in compare mode, or the only view of the imported
        /// workflow otherwise. It stays null in compare mode when the stored workflow has no
        /// settings for the printer.
        /// </summary>
        private WFPrinterSettingsViewControl _leftPrinterSettings;
        /// <summary>
        /// Set only in compare mode; every highlight is applied to this view.
        /// </summary>
        private WFPrinterSettingsViewControl _rightPrinterSettings;
        /// <summary>
        /// Created anew in Init on each construction; it is placed only when the stored workflow
        /// has no entry for the printer.
        /// </summary>
        private Label _lblMissingPrinterDesc;
        private Label _lblSecondMissingPrinterDesc;

        #endregion

        #region Construstors

        public WFPrintSettings(IWorkflow workflowFromDb, IWorkflow workflow, ICPSystem cpSystem, Guid printerId, bool hasDifferences,
            CaliContainer customCaliContainer, PaperTypeClass customMedia, List<SpotColor> importedSpotcolors)
        {
            InitializeComponent();
            // The custom calibration container, media and spot colors go only to the view of the
            // imported workflow.
            Init(workflowFromDb, workflow, cpSystem, printerId, hasDifferences, customCaliContainer, customMedia, importedSpotcolors);
        }

        #endregion

        #region Controls
        private void Init(IWorkflow workflowFromDb, IWorkflow workflow, ICPSystem cpSystem, Guid printerId, bool hasDifferences,
            CaliContainer customCaliContainer, PaperTypeClass customMedia, List<SpotColor> importedSpotcolors)
        {
            _lblMissingPrinterDesc = new Label();
            _lblSecondMissingPrinterDesc = new Label();

            // A null stored workflow gives the single view even when hasDifferences is true.
            if (workflowFromDb != null && hasDifferences)
            {
                TableLayoutControl tblMain = new TableLayoutControl();
                tblMain.Dock = DockStyle.Fill;

                // The imported view is always built, so the right panel has content even when the
                // left panel shows only a message.
                _rightPrinterSettings = new WFPrinterSettingsViewControl(cpSystem, workflow, printerId, customCaliContainer, customMedia, importedSpotcolors);
                _rightPrinterSettings.Dock = DockStyle.Fill;
                tblMain.RightPanel.Controls.Add(_rightPrinterSettings);
                // The stored side can be shown and compared only if its WFPrinterSettings holds an
                // entry for this printer id.
                if (workflowFromDb.WFPrinterSettings.ContainsKey(printerId))
                {
                    // The stored view gets null custom calibration, media and spot colors, so it
                    // shows only what the stored workflow holds.
                    _leftPrinterSettings = new WFPrinterSettingsViewControl(cpSystem, workflowFromDb, printerId, null, null, null);
                    _leftPrinterSettings.Dock = DockStyle.Fill;
                    tblMain.LeftPanel.Controls.Add(_leftPrinterSettings);
                    // Called only after both views exist, because VisualizeDifferences reads from
                    // _leftPrinterSettings as well as marking _rightPrinterSettings.
                    VisualizeDifferences(workflowFromDb, workflow, printerId);
                }
                else
                {
                    // Without a stored entry nothing is compared, and the left panel shows only
                    // the localized message from the resources.
                    AddInfoLabel(tblMain.LeftPanel, _lblMissingPrinterDesc, Resources.WFPrintSettings_PrinterNotUsedByExistingWf);
                }
                this.Controls.Add(tblMain);
            }
            else
            {
                _leftPrinterSettings = new WFPrinterSettingsViewControl(cpSystem, workflow, printerId, customCaliContainer, customMedia, importedSpotcolors);
                _leftPrinterSettings.Dock = DockStyle.Fill;
                this.Controls.Add(_leftPrinterSettings);
            }
        }

        /// <summary>
        /// Docks the auto-sized label to the top of the panel. The padding is 8 on the left, 6 on
        /// top and 3 on the right and bottom, so the text does not touch the panel edges.
        /// </summary>
        private void AddInfoLabel(Panel parentPanel, Label lbl, string infoText)
        {
            lbl.AutoSize = true;
            lbl.Text = infoText;
            lbl.Padding = new Padding(8, 6, 3, 3);
            lbl.Dock = DockStyle.Top;
            parentPanel.Controls.Add(lbl);
        }
        /// <summary>
        /// Marks differences by passing HIGHLIGHT_COLOR to highlight methods of the right view. The
        /// left view is only read, and no highlight is ever cleared here.
        /// </summary>
        private void VisualizeDifferences(IWorkflow workflowFromDb, IWorkflow workflow, Guid printerId)
        {
            #region General settings highlights
            // Paper tint settings belong to the whole workflow, so they are compared even when the
            // printer block below is skipped.
            if (workflowFromDb.PaperTintSimulation != workflow.PaperTintSimulation)
            {
                _rightPrinterSettings.GeneralPrinterSettings.HighlightPaperTintSimulationCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            if (workflowFromDb.GaplessPaperTint != workflow.GaplessPaperTint)
            {
                _rightPrinterSettings.GeneralPrinterSettings.HighlightGaplessPaperTintCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
            
            #endregion

            #region Printer specific highlights

            // Per-printer settings are compared only when both workflows hold an entry for the
            // printer and both entries are in use. If either is unused, no per-printer control is
            // marked.
            if (workflowFromDb.WFPrinterSettings.ContainsKey(printerId) && workflow.WFPrinterSettings.ContainsKey(printerId))
            {
                IWFPrinterProperties dbPrinterSettings = workflowFromDb.WFPrinterSettings[printerId];
                IWFPrinterProperties importedPrinterSettings = workflow.WFPrinterSettings[printerId];
                if (dbPrinterSettings.InUse && importedPrinterSettings.InUse)
                {
                    #region Calibraion settings highlights
                    // A different container id marks the calibration set combo; the file
                    // comparisons below can add further marks.
                    if (dbPrinterSettings.CalibrationSet.CaliContainerID != importedPrinterSettings.CalibrationSet.CaliContainerID)
                    {
                        _rightPrinterSettings.GeneralPrinterSettings.HighlightCalibrationSetCombo(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                    }


                    // The calibration files are compared through ImportFilesComparer. Where the
                    // mark goes depends on the imported side: a custom set (empty container id)
                    // marks the open-file box, and a predefined set marks the label. A predefined
                    // set with an empty calibration string marks nothing.
                    if (!ImportFilesComparer.AreEqual(
                           dbPrinterSettings.CalibrationSet.Calibration,
                           importedPrinterSettings.CalibrationSet.Calibration))
                    {
                        if (importedPrinterSettings.CalibrationSet.CaliContainerID == Guid.Empty) //custom calibrationSet
                        {
                            _rightPrinterSettings.GeneralPrinterSettings.HighlightCalibrationOpenFileBox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        }
                        else if (importedPrinterSettings.CalibrationSet.Calibration != string.Empty) //predefined calibrationset
                        {
                            _rightPrinterSettings.GeneralPrinterSettings.HighlightCalibrationLabel(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        }
                    }

                    // The printer ICC profile follows the same rule: the open-file box for a
                    // custom set, or the label for a predefined set with a non-empty path.
                    if (!ImportFilesComparer.AreEqual(
                                dbPrinterSettings.CalibrationSet.PrinterICC,
                                importedPrinterSettings.CalibrationSet.PrinterICC)) //prinerICC
                    {
                        if (importedPrinterSettings.CalibrationSet.CaliContainerID == Guid.Empty)
                        {
                            _rightPrinterSettings.GeneralPrinterSettings.HighlightPrinterIccOpenFileBox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        }
                        else if (importedPrinterSettings.CalibrationSet.PrinterICC != string.Empty)
                        {
                            _rightPrinterSettings.GeneralPrinterSettings.HighlightPrinterIccLabel(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        }
                    }
                    #endregion

                    #region Support for spotcolors highlights
                    // Spot import fields are compared value by value only when both sides use a
                    // custom set. The values come from each view's SpotSetImportControl, not from
                    // the workflow objects.
                    if (dbPrinterSettings.CalibrationSet.CaliContainerID == Guid.Empty
                        && importedPrinterSettings.CalibrationSet.CaliContainerID == Guid.Empty)
                    {
                        string spotcolorImportInputPath = _leftPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.InputPath;
                        string newSpotcolorImportInputPath = _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.InputPath;
                        // Input paths are compared as plain strings, so the same file under
                        // another path still counts as a change.
                        if (spotcolorImportInputPath != newSpotcolorImportInputPath)
                        {
                            _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.HighlightInputPath(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        }

                        string selectedSpotColor = _leftPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.SelectedSpotColor;
                        string newSelectedSpotColor = _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.SelectedSpotColor;
                        if (selectedSpotColor != newSelectedSpotColor)
                        {
                            _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.HighlightSpotColorGroupBox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        }
                        string customGradation = _leftPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.CustomGradation;
                        string newCustomGradation = _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.CustomGradation;
                        // When both sides have a gradation file, they are compared with
                        // QuarorioFileHashTool rather than by path. When only one side has one,
                        // gradation was switched on or off, so the checkbox is highlighted as
                        // well. Both empty counts as unchanged.
                        if (!string.IsNullOrEmpty(customGradation) && !string.IsNullOrEmpty(newCustomGradation))
                        {
                            if (!QuarorioFileHashTool.AreEqual(customGradation, newCustomGradation))
                            {
                                _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.HighlightGradation(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                            }
                        }
                        else if ((!string.IsNullOrEmpty(customGradation) && string.IsNullOrEmpty(newCustomGradation)) ||
                                 (string.IsNullOrEmpty(customGradation) && !string.IsNullOrEmpty(newCustomGradation)))
                        {
                            _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.HighlightGradationCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                            _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.HighlightGradation(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        }
                    }
                    else if (importedPrinterSettings.CalibrationSet.CaliContainerID == Guid.Empty)//different calibration set was applied on the tabe: highlight all the settings
                    {
                        _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.HighlightInputPath(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.HighlightSpotColorGroupBox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.HighlightGradation(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.HighlightGradationCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.HighlightGradation(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                    }

                    // The spot set lists of both views are compared whatever the calibration type.
                    // For a custom set the mark goes to the import control's spot color group box,
                    // and for a predefined set to the spot set group box of the general settings.
                    if (!CompareSpotcolorSets(_leftPrinterSettings.GeneralPrinterSettings.SpotcolorSets, _rightPrinterSettings.GeneralPrinterSettings.SpotcolorSets))
                    {
                        if (importedPrinterSettings.CalibrationSet.CaliContainerID == Guid.Empty) //using custom calibrationset
                        {
                            _rightPrinterSettings.GeneralPrinterSettings.SpotSetImportControl.HighlightSpotColorGroupBox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        }
                        else //using predefined calibrationset
                        {
                            _rightPrinterSettings.GeneralPrinterSettings.HighlightSpotSetGroupBox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        }
                    }
                    #endregion

                    #region Quality settings highlights
                    // Resolution and its unit are checked separately, so the same number with
                    // another unit marks only the units combo box.
                    if (dbPrinterSettings.Resolution != importedPrinterSettings.Resolution)
                    {
                        _rightPrinterSettings.GeneralPrinterSettings.HighlightRipResolution(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                    }

                    if (dbPrinterSettings.CurrentResolutionUnit != importedPrinterSettings.CurrentResolutionUnit)
                    {
                        _rightPrinterSettings.GeneralPrinterSettings.HighlightRipResolutionUnitsCombobox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                    }

                    // Turning antialiasing on or off marks the checkbox and both dependent
                    // controls. When it is on for both sides, level and filter are compared one by
                    // one; when it is off for both, they are ignored.
                    if (dbPrinterSettings.UseAntialiasing != importedPrinterSettings.UseAntialiasing)
                    {
                        _rightPrinterSettings.GeneralPrinterSettings.HighlightAntiAliasingCheckbox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        _rightPrinterSettings.GeneralPrinterSettings.HighlightAntiAliasingLevel(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                        _rightPrinterSettings.GeneralPrinterSettings.HighlightAntiAliasingFilterCombobox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                    }
                    else
                    {
                        if (dbPrinterSettings.UseAntialiasing && importedPrinterSettings.UseAntialiasing)
                        {
                            if (dbPrinterSettings.AntialiasingQuality != importedPrinterSettings.AntialiasingQuality)
                            {
                                _rightPrinterSettings.GeneralPrinterSettings.HighlightAntiAliasingLevel(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                            }

                            if (dbPrinterSettings.CurrentAntialiasingFilter != importedPrinterSettings.CurrentAntialiasingFilter)
                            {
                                _rightPrinterSettings.GeneralPrinterSettings.HighlightAntiAliasingFilterCombobox(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                            }
                        }
                    }
                    #endregion

                    #region Advanced settings highlights
                    // The left view's advanced control compares its own settings with the right
                    // view's PrinterWorkflowSettings. Any difference marks the whole property
                    // editor rather than single properties.
                    bool arePrintertAdvancedOptionsEquals =
                     _leftPrinterSettings.AdvancedPrinterSettingsCtrl.ComparePrinterWorkflowSettingsIsEquals(
                        _rightPrinterSettings.AdvancedPrinterSettingsCtrl.PrinterWorkflowSettings);
                    if (!arePrintertAdvancedOptionsEquals)
                    {
                        _rightPrinterSettings.AdvancedPrinterSettingsCtrl.HighlightPrinterSettingsPropertyEditor(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                    }
                    #endregion
                }
            }
            #endregion
        }
        
        /// <summary>
        /// Returns true when the spot sets match by name with equal Active, Calibrated and
        /// Gradation values, in any order. Both null or both empty count as equal, while null
        /// against an empty list counts as different.
        /// </summary>
        private bool CompareSpotcolorSets(List<ISpotSetItem> dbSpotSets, List<ISpotSetItem> importedSpotSets)
        {
            if ((dbSpotSets == null && importedSpotSets == null) ||
                (dbSpotSets != null && importedSpotSets != null && dbSpotSets.Count == 0 && importedSpotSets.Count == 0))
            {
                return true;
            }
            // The Count test is reached only with both lists non-null: both null returned above,
            // and a single null is caught by the first two tests.
            if ((dbSpotSets == null && importedSpotSets != null) || (dbSpotSets != null && importedSpotSets == null) || dbSpotSets.Count != importedSpotSets.Count)
            {
                return false;
            }

            // For each stored item, the first imported item of the same name is looked up; a
            // missing name or any differing property returns false. Stored [A active, B] against
            // imported [B, A active] is equal, but against [B, A inactive] it is not. Since only
            // the first name match is checked, duplicate names are not paired one to one.
            for (int i = 0; i < dbSpotSets.Count; i++)
            {
                bool colorFound = false;
                for (int j = 0; j < importedSpotSets.Count; j++)
                {
                    if (dbSpotSets[i].Name == importedSpotSets[j].Name)
                    {
                        colorFound = true;
                        if (dbSpotSets[i].Active == importedSpotSets[j].Active &&
                            dbSpotSets[i].Calibrated == importedSpotSets[j].Calibrated &&
                            (dbSpotSets[i].Gradation == importedSpotSets[j].Gradation))
                        {
                            break;
                        }
                        return false;
                    }
                }
                if (!colorFound)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
