/*
 * Asks for the folder that holds this database's repository package file or zip file, and records
 * that folder once one of the two files is found there. The constructor fills in the prompt and
 * prefills the default repository path. Browse puts a picked folder into the text box. OK checks
 * the folder before writing it through DBCommon, and a failed check keeps the form open so the
 * user can try again or cancel.
 */
#region Using Directives

using System;
using System.IO;
using System.Windows.Forms;

#endregion

namespace QUARORIO.CP.Dialogs.RepositoryFile
{
    /// <summary>
    /// Shown at start when there is no internet connection and the local repository holds neither
    /// the package file nor the zip file of this database version. The user picks the folder that
    /// holds one of them; OK stores it as the update center source folder in the database.
    /// </summary>
    public class RepositoryFileDialog : Form
    {
        #region Private Fields
        private readonly CPSystem _system;
        private System.Windows.Forms.Label lblInfoMessage;
        private System.Windows.Forms.TextBox textBoxFolder;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        #endregion

        #region Constructors
        public RepositoryFileDialog(CPSystem system)
        {
            _system = system;
            InitializeComponent();

            Text = Localized.Resources.Properties.Resources.General_Title;
            // The same text is reused as the warning when OK finds neither file, so both messages
            // name the same two files.
            lblInfoMessage.Text = string.Format("The repository file {0} (or {1}) was not found. Select the folder that holds it.",
                QUARORIO.CPTypes.Repository.RepositoryFile.GetPkgRepositoryFileName(_system.SystemDB),
                QUARORIO.CPTypes.Repository.RepositoryFile.GetZipRepositoryFileName(_system.SystemDB));
            // The prefilled path is not checked here; only OK tests it.
            textBoxFolder.Text = _system.SystemDefaults.DefaultRepositoryPath;
        }
        #endregion

        #region Private Methods
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                // Only an existing path is handed to the picker as its start folder; otherwise the
                // picker opens at its own default.
                if (Directory.Exists(textBoxFolder.Text))
                    dlg.SelectedPath = textBoxFolder.Text;

                if (dlg.ShowDialog(this) == DialogResult.OK)
                    textBoxFolder.Text = dlg.SelectedPath;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string folder = textBoxFolder.Text;
            // Either file is enough. The package name is tested first, and the zip name only if
            // the package file is missing.
            bool found = File.Exists(Path.Combine(folder, QUARORIO.CPTypes.Repository.RepositoryFile.GetPkgRepositoryFileName(_system.SystemDB)))
                         || File.Exists(Path.Combine(folder, QUARORIO.CPTypes.Repository.RepositoryFile.GetZipRepositoryFileName(_system.SystemDB)));
            if (!found)
            {
                MessageBox.Show(this, lblInfoMessage.Text, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // buttonOK carries DialogResult.OK, which would close the form after this handler;
                // resetting it to None keeps the dialog open.
                DialogResult = DialogResult.None;
                return;
            }

            // This line is reached only when one of the two files exists in the folder at the
            // moment of the check.
            _system.SystemDB.DBCommon.WriteDbInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterFileUpdateSourceFolder", folder);
        }

        private void InitializeComponent()
        {
            this.lblInfoMessage = new System.Windows.Forms.Label();
            this.textBoxFolder = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInfoMessage
            // 
            this.lblInfoMessage.Location = new System.Drawing.Point(12, 9);
            this.lblInfoMessage.Name = "lblInfoMessage";
            this.lblInfoMessage.Size = new System.Drawing.Size(410, 45);
            // 
            // textBoxFolder
            // 
            this.textBoxFolder.Location = new System.Drawing.Point(12, 60);
            this.textBoxFolder.Name = "textBoxFolder";
            this.textBoxFolder.Size = new System.Drawing.Size(329, 20);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(347, 58);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(266, 96);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(347, 96);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            // 
            // RepositoryFileDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(434, 131);
            this.Controls.Add(this.lblInfoMessage);
            this.Controls.Add(this.textBoxFolder);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RepositoryFileDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
