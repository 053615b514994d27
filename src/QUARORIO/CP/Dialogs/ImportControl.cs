/*
 * A file-open dialog that shows no UI area of its own and passes the selected file name to an
 * export/import task. The caller sets ExportImportTask and, if needed, IsMultiselectAllow before
 * the dialog is shown. When the user accepts a file, the FileOk handler builds a FileInfo from the
 * trimmed file name and stores it on that task.
 */
using System;
using BasicTools.Help;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using System.ComponentModel;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.CP.Dialogs;
using QUARORIO.Localized.Resources.Properties;
using BasicTools;
using QUARORIO.CP.Dialogs.SaveFileDialogClasses.Controls;

namespace QUARORIO.CP.Dialogs
{
    public class ImportControl : OpenFileDialogEx
    {
        #region Properties

        /// <summary>
        /// The task that receives the chosen file when FileOk fires; it must be set before the user
        /// can accept a file, or the handler dereferences null.
        /// </summary>
        public IExportImportTask ExportImportTask
        {
            get
            {
                return _exportImportTask;
            }
            set
            {
                _exportImportTask = value;
            }
        }

        public bool IsMultiselectAllow
        {
            get
            {
                return dlgOpen.Multiselect;
            }
            set
            {
                dlgOpen.Multiselect = value;
            }
        }

        /// <summary>
        /// Exposes every selected name; the FileOk handler uses only FileName, so with multiselect
        /// on, the task gets just that one.
        /// </summary>
        public string[] FileNames
        {
            get
            {
                return dlgOpen.FileNames;
            }
        }

        #endregion

        #region Constructors

        public ImportControl()
        {
            InitializeComponent();

            // The dialog is configured here, after InitializeComponent has created dlgOpen and
            // wired its FileOk handler.
            StartLocation = AddonWindowLocation.Bottom;
            dlgOpen.AddExtension = true;
            dlgOpen.RestoreDirectory = false;
            dlgOpen.CheckPathExists = true;

            // This is not normal way but in this form OpenFileDialog we didn't need UI area

            Width = 0;
            // Both sizes are zero, so the add-on area takes no space next to the file dialog.
            Height = 0;
        }

        #endregion

        #region Methods
        #region Events

        private void dlgOpen_FileOk(object sender, CancelEventArgs e)
        {
            // Trim strips leading and trailing whitespace before the FileInfo is built; a throw
            // here happens inside FileOk and is not caught.
            ExportImportTask.FileName = new System.IO.FileInfo((dlgOpen.FileName).Trim());
        }


        #endregion


        #endregion

        #region Private Members

        private IExportImportTask _exportImportTask;
        private IContainer components;

        #endregion

        #region IDisposable implementation

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportControl));
            this.SuspendLayout();
            // 
            // dlgOpen
            // 
            resources.ApplyResources(this.dlgOpen, "dlgOpen");
            this.dlgOpen.FileOk += new CancelEventHandler(this.dlgOpen_FileOk);
            // 
            // ImportControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "ImportControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion
    }
}
