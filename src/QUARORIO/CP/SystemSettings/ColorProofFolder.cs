/*
 * Lets the user choose the folder stored as the database setting "CPPathVariable" in category
 * "*FileSystem*". The constructor preloads the folder box from that setting. OnOk checks and
 * normalizes the chosen path, then writes it back. The dialog stays open whenever the check or the
 * save fails. Exceptions in either button handler are traced with the form type and handler name,
 * then rethrown.
 */
namespace QUARORIO.CP.SystemSettings
{
    #region Using Directives

    using System;
    using System.Drawing;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.IO;
    using QUARORIO.Db;
    using QUARORIO.Localized.Resources.Properties;
    using QUARORIO.Tools.ControlUtilties;
    #endregion

    public class ColorProofFolder : Form
    {
        #region Attributes

        /// <summary>
        /// May be null; the constructor then leaves the box empty and OnOk reports a save failure
        /// instead of writing.
        /// </summary>
        private IDbCommon _db;
        private System.ComponentModel.IContainer components;
        private QUARORIO.Controls.OpenDirBox _path;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;

        #endregion


        #region Construction

        public ColorProofFolder(IDbCommon db, Icon icon)
        {
            _db = db;
            InitializeComponent();

            const string category = "*FileSystem*";
            string folderName = String.Empty;
            // On a failed read the box keeps the empty name set in InitializeComponent.
            if (db != null && db.ReadDbInfo("CPPathVariable",
                                               category, out folderName))
            {
                _path.folderName = folderName;
            }

            Icon = icon;
            QATools.Namer.ApplyTo(this);
        }

        #endregion


        #region Functions

        private void OnCancel(System.Object sender, System.EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType(), "CancelButtonClick", ex.Message));
                throw;
            }
        }

        private void OnOk(System.Object sender, System.EventArgs e)
        {
            try
            {
                string folderName = _path.folderName;
                // This also catches an empty name, so the indexing below never runs on a
                // zero-length string.
                if (!Directory.Exists(folderName))
                {
                    MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.SystemSettings_ColorProofFolder_Message_InvalidFolder);
                    // buttonOK carries DialogResult.OK, so resetting to None keeps the modal
                    // dialog open for another choice.
                    DialogResult = DialogResult.None;
                    return;
                }
                // Saved paths always end in a backslash: "D:\Proof" is saved as "D:\Proof\", while
                // "D:\Proof\" is kept as is.
                if (folderName[folderName.Length - 1] != '\\')
                {
                    folderName += "\\";
                }

                // Must match the category read in the constructor, or the saved value would not be
                // found next time.
                const string category = "*FileSystem*";
                if (_db == null || !_db.WriteDbInfo("CPPathVariable",
                                                       category, folderName))
                {
                    MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.SystemSettings_ColorProofFolder_Message_FolderSaveFailure);
                    DialogResult = DialogResult.None;
                    return;
                }
                Close();
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType(), "OkButtonClick", ex.Message));
                throw;
            }
        }

        #endregion

        #region Form designer Functions

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; _db is not disposed by this form.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorProofFolder));
            this._path = new QUARORIO.Controls.OpenDirBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _path
            // 
            resources.ApplyResources(this._path, "_path");
            this._path.dialogDescription = "";
            this._path.dialogStart = "";
            this._path.folderName = "";
            this._path.Name = "_path";
            this._path.onlyDialog = false;
            this._path.ReadOnly = false;
            this._path.validateName = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(156)))), ((int)(((byte)(156)))));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ForeColor = System.Drawing.Color.Black;
            this.buttonCancel.Image = global::QUARORIO.CP.Properties.Resources.False_Enabled;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(156)))), ((int)(((byte)(156)))));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.ForeColor = System.Drawing.Color.Black;
            this.buttonOK.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.OnOk);
            // 
            // ColorProofFolder
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this._path);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColorProofFolder";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion


    }
}
