/*
 * Replaces the local update repository with a file the user picks. The accepted file names come
 * from RepositoryFile for the system database, and they appear in the info text and the browse
 * filter. OK checks the pick and copies it into the default repository folder. On any failure it
 * sets DialogResult to None so the form stays open.
 */
#region Using Directives

using System;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CPTypes.System;

#endregion

namespace QUARORIO.CP.Dialogs.RepositoryExchangeDlg
{
    /// <summary>
    /// Opened from the update selection dialog. Exchanges the local update repository: the user
    /// picks a repository file of this database version (the package file or the zip file), OK
    /// copies it into the default repository folder over the current one.
    /// </summary>
    public class RepositoryExchangeDlg : Form
    {
        #region Private Fields
        private readonly ICPSystem _system;
        private System.Windows.Forms.Label lblInfoMessage;
        private System.Windows.Forms.TextBox textBoxFile;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        #endregion

        #region Constructors
        public RepositoryExchangeDlg(ICPSystem system)
        {
            _system = system;
            // Must run before the label text is set, because it creates the label.
            InitializeComponent();

            Text = _system.ProductInfo.ProductCaption;
            Icon = _system.ProductInfo.ProductIcon;
            lblInfoMessage.Text = string.Format("Select the repository file {0} (or {1}) that replaces the one in {2}.",
                PkgFileName, ZipFileName, _system.SystemDefaults.DefaultRepositoryPath);
        }
        #endregion

        #region Private Methods
        private string PkgFileName
        {
            get { return QUARORIO.CPTypes.Repository.RepositoryFile.GetPkgRepositoryFileName(_system.SystemDB); }
        }

        private string ZipFileName
        {
            get { return QUARORIO.CPTypes.Repository.RepositoryFile.GetZipRepositoryFileName(_system.SystemDB); }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // Both names serve as the pattern, so the dialog lists only files with exactly
                // those names.
                dlg.Filter = string.Format("{0};{1}|{0};{1}", PkgFileName, ZipFileName);
                if (File.Exists(textBoxFile.Text))
                    dlg.FileName = textBoxFile.Text;

                if (dlg.ShowDialog(this) == DialogResult.OK)
                    textBoxFile.Text = dlg.FileName;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string file = textBoxFile.Text;
            string name = Path.GetFileName(file);
            // The file must exist, and its name must equal one of the two names, ignoring case.
            bool valid = File.Exists(file)
                         && (string.Equals(name, PkgFileName, StringComparison.OrdinalIgnoreCase)
                             || string.Equals(name, ZipFileName, StringComparison.OrdinalIgnoreCase));
            if (!valid)
            {
                MessageBox.Show(this, lblInfoMessage.Text, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // buttonOK carries DialogResult OK, so without this reset the form would close
                // after the warning.
                DialogResult = DialogResult.None;
                return;
            }

            try
            {
                string repositoryPath = _system.SystemDefaults.DefaultRepositoryPath;
                // Creates the folder when it is missing and leaves an existing folder as it is.
                Directory.CreateDirectory(repositoryPath);
                string target = Path.Combine(repositoryPath, name);
                // When the chosen file already is the target there is nothing to copy, and
                // File.Copy onto itself would fail. Otherwise the copy overwrites any existing
                // repository file.
                if (!string.Equals(Path.GetFullPath(file), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase))
                    File.Copy(file, target, true);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Keeps the dialog open after a failed copy, so the user can choose again or
                // cancel.
                DialogResult = DialogResult.None;
            }
        }

        private void InitializeComponent()
        {
            this.lblInfoMessage = new System.Windows.Forms.Label();
            this.textBoxFile = new System.Windows.Forms.TextBox();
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
            // textBoxFile
            // 
            this.textBoxFile.Location = new System.Drawing.Point(12, 60);
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.Size = new System.Drawing.Size(329, 20);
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
            // RepositoryExchangeDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(434, 131);
            this.Controls.Add(this.lblInfoMessage);
            this.Controls.Add(this.textBoxFile);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RepositoryExchangeDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
