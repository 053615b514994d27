/*
 * Builds a read-only view of a hotfolder's cleanup and backup settings. Comparison is used when a
 * stored hotfolder exists and the compare result allows the import. Stored settings then go on the
 * left and imported settings on the right of a TableLayoutControl, and every imported field that
 * differs from the stored one is highlighted. Otherwise the imported settings alone fill the
 * control. Everything is built in the constructor and nothing changes afterwards.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.ExportImportGUI.Workflow.CleanupBackup;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Hotfolder
{
    /// <summary>
    /// Shows the cleanup and backup settings of an imported hotfolder, next to the stored ones
    /// when the hotfolder exists and can be imported; the imported side highlights what changed.
    /// </summary>
    public class HFBackupCleanup : UserControl
    {
        /// <summary>
        /// Stays null unless the comparison layout is built.
        /// </summary>
        private WFCleanupBackupViewControl _existingCleanupBackup;
        private WFCleanupBackupViewControl _importedCleanupBackup;
        private IContainer components;

        public HFBackupCleanup(IHotfolder hotfolderFromDb, IHotfolder hotfolder, IQuarorioImportCompareResult compareResult)
        {
            InitializeComponent();
            Init(hotfolderFromDb, hotfolder, compareResult);
        }

        private void Init(IHotfolder hotfolderFromDb, IHotfolder hotfolder, IQuarorioImportCompareResult compareResult)
        {
            // All three conditions are needed. A null or negative compare result shows only the
            // imported settings, even if a stored hotfolder is given. hotfolder is dereferenced in
            // both branches.
            if (hotfolderFromDb != null && compareResult != null && compareResult.ImportPossible)
            {
                TableLayoutControl tableLayoutControl = new TableLayoutControl { Dock = DockStyle.Fill };

                _existingCleanupBackup = new WFCleanupBackupViewControl(hotfolderFromDb.CleanupSettings) { Dock = DockStyle.Fill };
                _importedCleanupBackup = new WFCleanupBackupViewControl(hotfolder.CleanupSettings) { Dock = DockStyle.Fill };

                // This must follow the creation of _importedCleanupBackup, the only view it
                // highlights.
                VisualizeDifferences(hotfolderFromDb.CleanupSettings, hotfolder.CleanupSettings);

                tableLayoutControl.LeftPanel.Controls.Add(_existingCleanupBackup);
                tableLayoutControl.RightPanel.Controls.Add(_importedCleanupBackup);
                Controls.Add(tableLayoutControl);
            }
            else
            {
                _importedCleanupBackup = new WFCleanupBackupViewControl(hotfolder.CleanupSettings) { Dock = DockStyle.Fill };
                Controls.Add(_importedCleanupBackup);
            }
        }

        private void VisualizeDifferences(ICleanupBackupParams db, ICleanupBackupParams import)
        {
            Color color = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;

            // Each setting is checked on its own, so any number of fields can be highlighted. A
            // time counts as changed when either its number or its unit differs, so the same
            // number with another unit is highlighted.
            if (db.DeleteFile != import.DeleteFile)
                _importedCleanupBackup.HighlightCleanupCheckbox(color);
            if (db.DeleteFileTime != import.DeleteFileTime || db.DeleteFileTimeUnit != import.DeleteFileTimeUnit)
                _importedCleanupBackup.HighlightCleanupTime(color);
            if (db.DoBackup != import.DoBackup)
                _importedCleanupBackup.HighlightBackupCheckbox(color);
            // Trailing backslashes don't make a folder differ.
            if ((db.DestinationFolder ?? string.Empty).TrimEnd('\\') != (import.DestinationFolder ?? string.Empty).TrimEnd('\\'))
                _importedCleanupBackup.HighlightBackupPath(color);
            // Prefix and suffix are compared as exact strings. A change only in letter case is
            // highlighted, and null differs from an empty string here.
            if (db.BackupPrefix != import.BackupPrefix)
                _importedCleanupBackup.HighlightPrefix(color);
            if (db.BackupSuffix != import.BackupSuffix)
                _importedCleanupBackup.HighlightSuffix(color);
            if (db.Overwrite != import.Overwrite)
                _importedCleanupBackup.HighlightOverwriteExistingFiles(color);
            if (db.DeleteFromBackupFolder != import.DeleteFromBackupFolder)
                _importedCleanupBackup.HighlightDeleteBackupCheckbox(color);
            if (db.BackupDeleteFileTime != import.BackupDeleteFileTime || db.BackupDeleteFileTimeUnit != import.BackupDeleteFileTimeUnit)
                _importedCleanupBackup.HighlightBackupDeleteTime(color);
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
            Name = "HFBackupCleanup";
            Size = new Size(587, 447);
            ResumeLayout(false);
        }
    }
}
