/*
 * Fills a scrolling, read-only page with cleanup and backup settings. Both constructors end in the
 * one taking ICleanupBackupParams. That constructor sets the look, then lets FillControlFromEntity
 * add the rows top to bottom through ViewControlRows, keeping each control it makes in a field.
 * The Highlight methods only recolour those controls, one setting per call, and can run once the
 * constructor has returned.
 */
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.TimeUnitStrings;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.CleanupBackup
{
    /// <summary>
    /// Read-only view of a workflow's (or hotfolder's) cleanup and backup settings, as the
    /// workflow dialog's cleanup page shows them; WFCleanupBackup and HFBackupCleanup highlight
    /// the fields that differ.
    /// </summary>
    public class WFCleanupBackupViewControl : UserControl
    {
        private CheckBox _cbCleanup;
        private TextBox _cleanupTime;
        private CheckBox _cbBackup;
        private TextBox _backupPath;
        private TextBox _tbPrefix;
        private TextBox _tbSuffix;
        private RadioButton _radioOverwrite;
        private RadioButton _radioNumber;
        private CheckBox _cbDeleteBackup;
        private TextBox _backupDeleteTime;

        /// <summary>
        /// Passes the workflow's CleanupSettings to the other constructor.
        /// </summary>
        public WFCleanupBackupViewControl(IWorkflow workflow)
            : this(workflow.CleanupSettings)
        {
        }

        /// <summary>
        /// Shows cleanup settings of their own, as a hotfolder has them.
        /// </summary>
        public WFCleanupBackupViewControl(QUARORIO.Caching.Interfaces.ICleanupBackupParams settings)
        {
            AutoScaleMode = AutoScaleMode.None;
            AutoScroll = true;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Name = "WFCleanupBackupViewControl";
            Size = new Size(587, 447);

            FillControlFromEntity(settings);
        }

        private void FillControlFromEntity(QUARORIO.Caching.Interfaces.ICleanupBackupParams settings)
        {
            ViewControlRows rows = new ViewControlRows(this);
            rows.AddHeader(Resources.CleanupBackup);

            // The last argument of the rows below is 1 for the options under a checkbox and 2 for
            // the time under the nested delete-backup checkbox; the two group checkboxes go
            // without it.
            _cbCleanup = rows.AddCheckBox(Resources.DeleteFilesAfter, settings.DeleteFile);
            // Time and unit are joined with one space: a time of 7 shows as 7, a space, then the
            // unit's string from TimeUnitString.
            _cleanupTime = rows.AddValue(Resources.CleanupTimeout,
                settings.DeleteFileTime + " " + TimeUnitString.GetTimeUnitString(settings.DeleteFileTimeUnit), 1);
            // Disabled, not hidden, when files are not deleted, so the stored time is still
            // readable but shown as not in use.
            _cleanupTime.Enabled = settings.DeleteFile;
            rows.AddSpace();

            _cbBackup = rows.AddCheckBox(Resources.BackupTo, settings.DoBackup);
            _backupPath = rows.AddValue(Resources.DefaultBackupFolderPathDisplayName, settings.DestinationFolder, 1);
            _tbPrefix = rows.AddValue(Resources.Prefix, settings.BackupPrefix, 1);
            _tbSuffix = rows.AddValue(Resources.Suffix, settings.BackupSuffix, 1);
            _radioOverwrite = rows.AddRadioButton(Resources.Overwrite, settings.Overwrite, 1);
            // The two buttons show one bool: true checks the first and false checks the second, so
            // exactly one of them is checked.
            _radioNumber = rows.AddRadioButton("Add number", !settings.Overwrite, 1);
            _cbDeleteBackup = rows.AddCheckBox(Resources.DeleteBackupFilesAfter, settings.DeleteFromBackupFolder, 1);
            _backupDeleteTime = rows.AddValue(Resources.CleanupTimeout,
                settings.BackupDeleteFileTime + " " + TimeUnitString.GetTimeUnitString(settings.BackupDeleteFileTimeUnit), 2);
            // Follows only DeleteFromBackupFolder, as the cleanup time follows DeleteFile.
            _backupDeleteTime.Enabled = settings.DeleteFromBackupFolder;
        }

        public void HighlightCleanupCheckbox(Color color)
        {
            _cbCleanup.BackColor = color;
        }

        public void HighlightCleanupTime(Color color)
        {
            _cleanupTime.BackColor = color;
        }

        public void HighlightBackupCheckbox(Color color)
        {
            _cbBackup.BackColor = color;
        }

        public void HighlightBackupPath(Color color)
        {
            _backupPath.BackColor = color;
        }

        public void HighlightPrefix(Color color)
        {
            _tbPrefix.BackColor = color;
        }

        public void HighlightSuffix(Color color)
        {
            _tbSuffix.BackColor = color;
        }

        /// <summary>
        /// Both buttons are coloured because together they show the single Overwrite value.
        /// </summary>
        public void HighlightOverwriteExistingFiles(Color color)
        {
            _radioOverwrite.BackColor = color;
            _radioNumber.BackColor = color;
        }

        public void HighlightDeleteBackupCheckbox(Color color)
        {
            _cbDeleteBackup.BackColor = color;
        }

        public void HighlightBackupDeleteTime(Color color)
        {
            _backupDeleteTime.BackColor = color;
        }
    }
}
