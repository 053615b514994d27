/*
 * Builds a read-only view of a hotfolder's input settings, each view control taking the CP system
 * and being filled through RefreshControls. The comparison layout is used when a stored hotfolder
 * exists and the compare result allows the import. It puts the stored hotfolder left and the
 * imported one right, with every differing imported field highlighted. Otherwise the imported
 * hotfolder alone fills the control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Hotfolder
{
    /// <summary>
    /// Shows the input settings of an imported hotfolder, next to the stored ones when the
    /// hotfolder exists and can be imported; the imported side highlights what changed.
    /// </summary>
    public class HFInputSettings : UserControl
    {
        /// <summary>
        /// In the single-view layout this holds the imported hotfolder and _rightInputSettings
        /// stays null.
        /// </summary>
        private HFInputSettingsViewControl _leftInputSettings;
        private HFInputSettingsViewControl _rightInputSettings;
        private IContainer components;

        public HFInputSettings(IHotfolder hotfolderFromDb, IHotfolder hotfolder, ICPSystem cpSystem, IQuarorioImportCompareResult compareResult)
        {
            InitializeComponent();
            Init(hotfolderFromDb, hotfolder, cpSystem, compareResult);
        }

        private void Init(IHotfolder hotfolderFromDb, IHotfolder hotfolder, ICPSystem cpSystem, IQuarorioImportCompareResult compareResult)
        {
            // A null compare result or one that forbids the import falls back to the single view,
            // even when a stored hotfolder is given.
            if (hotfolderFromDb != null && compareResult != null && compareResult.ImportPossible)
            {
                TableLayoutControl tableLayoutControl = new TableLayoutControl { Dock = DockStyle.Fill };

                _leftInputSettings = new HFInputSettingsViewControl(cpSystem) { Dock = DockStyle.Fill };
                // Both views are filled before VisualizeDifferences runs. That method only touches
                // _rightInputSettings, so it has to be assigned first.
                _leftInputSettings.RefreshControls(hotfolderFromDb);
                _rightInputSettings = new HFInputSettingsViewControl(cpSystem) { Dock = DockStyle.Fill };
                _rightInputSettings.RefreshControls(hotfolder);

                VisualizeDifferences(hotfolderFromDb, hotfolder);

                tableLayoutControl.LeftPanel.Controls.Add(_leftInputSettings);
                tableLayoutControl.RightPanel.Controls.Add(_rightInputSettings);
                Controls.Add(tableLayoutControl);
            }
            else
            {
                // Without a comparison, the imported hotfolder goes in the left view, which fills
                // the whole control.
                _leftInputSettings = new HFInputSettingsViewControl(cpSystem) { Dock = DockStyle.Fill };
                _leftInputSettings.RefreshControls(hotfolder);
                Controls.Add(_leftInputSettings);
            }
        }

        private void VisualizeDifferences(IHotfolder hotfolderFromDb, IHotfolder hotfolder)
        {
            // One highlight colour is used for every difference.
            Color color = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;

            // Each property is compared on its own and highlights only its own field. Names are
            // compared as exact, case-sensitive strings.
            if (hotfolderFromDb.Name != hotfolder.Name)
                _rightInputSettings.HighlightName(color);
            // Trailing backslashes don't make a path differ.
            if ((hotfolderFromDb.Path ?? string.Empty).TrimEnd('\\') != (hotfolder.Path ?? string.Empty).TrimEnd('\\'))
                _rightInputSettings.HighlightPath(color);
            if (hotfolderFromDb.HotfolderType != hotfolder.HotfolderType)
                _rightInputSettings.HighlightHotfolderType(color);
            if (hotfolderFromDb.RulesetForSmartHotfolder != hotfolder.RulesetForSmartHotfolder)
                _rightInputSettings.HighlightRulesetForSmartHotfolder(color);
            if (hotfolderFromDb.SearchSubFolder != hotfolder.SearchSubFolder)
                _rightInputSettings.HighlightSearchSubfolderCheckbox(color);
            // SubFolderType drives the depth type field, while Recursive drives the depth field
            // next to it.
            if (hotfolderFromDb.SubFolderType != hotfolder.SubFolderType)
                _rightInputSettings.HighlightDepthType(color);
            if (hotfolderFromDb.Recursive != hotfolder.Recursive)
                _rightInputSettings.HighlightDepth(color);
            if (hotfolderFromDb.IgnoreCreationTime != hotfolder.IgnoreCreationTime)
                _rightInputSettings.HighlightIgnoreCreationTimeCheckbox(color);
            if (hotfolderFromDb.IgnoreModificationTime != hotfolder.IgnoreModificationTime)
                _rightInputSettings.HighlightIgnoreModifiedTimeCheckbox(color);
            if (hotfolderFromDb.WaitBeforeProcessing != hotfolder.WaitBeforeProcessing)
                _rightInputSettings.HighlightWaitBeforeProcessing(color);
            if (hotfolderFromDb.UseNTPrinter != hotfolder.UseNTPrinter)
                _rightInputSettings.HighlightWinNTPrinterCheckbox(color);
            // Spooler name and PPD file are compared with the same exact-string rule as the name.
            if (hotfolderFromDb.NTSpooler != hotfolder.NTSpooler)
                _rightInputSettings.HighlightSpoolerName(color);
            if (hotfolderFromDb.PPDFile != hotfolder.PPDFile)
                _rightInputSettings.HighlightPPD(color);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The view controls are children in Controls, so base.Dispose disposes them.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25f);
            Name = "HFInputSettings";
            Size = new Size(587, 447);
            ResumeLayout(false);
        }
    }
}
