/*
 * Extends a file-open dialog with an add-on panel below it, holding a workflow drop-down and a
 * print-directly check box, for choosing one or more .job files. Callers run Init after
 * construction to fill the workflow list and optionally preselect an earlier file, then read the
 * panel's choices through the properties.
 */
#region Using

using QUARORIO.CP.Definitions;
using QUARORIO.CP.Dialogs.OpenImageDlg;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.Types;
using QUARORIO.CP.Dialogs.SaveFileDialogClasses.Controls;

#endregion Using

namespace QUARORIO.CP.Dialogs
{
    public partial class ImportJobDialog : OpenFileDialogEx
    {
        #region Fields

        /// <summary>
        /// Used twice in the filter, once in the label and once in the pattern.
        /// </summary>
        private const string
            JOB_FILE_EXTENSION = ".job";

        #endregion Fields

        #region Constructors

        public ImportJobDialog(Icon productIcon)
        {
            InitializeComponent();

            StartLocation = AddonWindowLocation.Bottom;

            dlgOpen.AddExtension          = true;
            dlgOpen.RestoreDirectory      = false;
            dlgOpen.CheckPathExists       = true;
            dlgOpen.Title                 = Resources.Main_ImportJob;
            dlgOpen.Multiselect           = true;
            this.ProductIcon              = productIcon;
            try {                
               this.Size = new Size(352, 29);
               // With ".job" the filter becomes "<label> (*.job)|*.job"; an ArgumentException here
               // is logged and construction continues.
               dlgOpen.Filter = String.Format("{0} (*{1})|*{2}", Resources.ColorProofJobFileFilter, JOB_FILE_EXTENSION, JOB_FILE_EXTENSION);
            }
            catch (ArgumentException ex){ global::BasicTools.Logging.Logging.LogException(ex); }

            ContextHelpId                 = "3";
            OpenImgDlgMode                = OpenImageDlg.OpenImageDlg.OpenImageDlgMode.ImportExport;
        }

        #endregion Constructors

        #region Methods

        public void Init(FileInfo expJob,List<IWorkflow> wfs)
        {
            // Each workflow becomes a ComboItem whose ID is the bound value and Name the shown
            // text.
            _workflowComboBox.DataSource =  wfs.ConvertAll<ComboItem>(wf => new ComboItem(wf.ID, wf.Name, ""));
            _workflowComboBox.DisplayMember = "Name";
            _workflowComboBox.ValueMember = "ID";

            // A null expJob keeps the dialog's default folder and file name.
            if (expJob != null)
            {
                dlgOpen.InitialDirectory = expJob.DirectoryName;
                dlgOpen.FileName = expJob.FullName;
            }
        }

        #endregion Methods

        #region Properties

        public bool PrintDirectlyChecked
        {
            get { return cbPrintDirectly.Checked; }
        }

        public Guid SelectedWorkflowId
        {
            // Needs a selected item; with none, the cast gives null and reading ID throws.
            get { return (_workflowComboBox.SelectedItem as ComboItem).ID; }
        }
        #endregion Properties
    }
}
