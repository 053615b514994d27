/*
 * Extends an open-file dialog with a print-directly checkbox and copies the user's choices into an
 * export/import job supplied by the caller. Toggling the checkbox sets the job's PrintDirectly
 * flag immediately. Confirming a file stores its trimmed path on the job as a FileInfo.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CP.Dialogs.SaveFileDialogClasses.Controls;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Open-file dialog with an added print-directly checkbox. ExportImportJob must be set before
    /// the dialog is used, because both handlers write into it.
    /// </summary>
    public class ImportJobControl : OpenFileDialogEx
    {
        /// <summary>
        /// Supplied by the caller; assigning a different job later redirects later toggles and file
        /// confirmations to it.
        /// </summary>
        private IExportImportJob _exportImportJob;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox cbPrintDirectly;

        public IExportImportJob ExportImportJob
        {
            get { return _exportImportJob; }
            set { _exportImportJob = value; }
        }

        public ImportJobControl()
        {
            InitializeComponent();

            this.StartLocation = AddonWindowLocation.Bottom;

            this.dlgOpen.AddExtension = true;
            // With RestoreDirectory false, the process current directory is left at the folder the
            // user picked.
            this.dlgOpen.RestoreDirectory = false;
            this.dlgOpen.CheckPathExists = true;
        }

        private void cbPrintDirectly_CheckedChanged(object sender, EventArgs e)
        {
            // Written on every toggle, not only when a file is confirmed.
            _exportImportJob.PrintDirectly = cbPrintDirectly.Checked;
        }

        private void dlgOpen_FileOk(object sender, CancelEventArgs e)
        {
            // Runs only when the user confirms a file. The trimmed path is stored as a FileInfo.
            ExportImportJob.FileName = new FileInfo(dlgOpen.FileName.Trim());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooks FileOk, so cancelling the dialog leaves the job's FileName unchanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportJobControl));
            this.cbPrintDirectly = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // dlgOpen
            // 
            this.dlgOpen.FileOk += new System.ComponentModel.CancelEventHandler(this.dlgOpen_FileOk);
            // 
            // cbPrintDirectly
            // 
            resources.ApplyResources(this.cbPrintDirectly, "cbPrintDirectly");
            this.cbPrintDirectly.Name = "cbPrintDirectly";
            this.cbPrintDirectly.UseVisualStyleBackColor = true;
            this.cbPrintDirectly.CheckedChanged += new System.EventHandler(this.cbPrintDirectly_CheckedChanged);
            // 
            // ImportJobControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.cbPrintDirectly);
            this.MinimumSize = new System.Drawing.Size(0, 29);
            this.Name = "ImportJobControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
