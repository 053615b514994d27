/*
 * Extends a save-file dialog with export options: a password section and, when the tasks are jobs,
 * an embed/link choice and a read-only flag. The constructor takes one or more tasks of a single
 * runtime type, builds the controls, restores persisted checkbox states and then syncs which
 * password boxes are enabled. When the user confirms a file, the FileOk handler validates the
 * password, derives a target file for each task from the chosen name, and copies the password and
 * job options onto every task. Disposing the control writes the job options back to configuration,
 * so the next dialog starts from them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.CP.Dialogs.SaveFileDialogClasses.Controls;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Dialogs
{
    public class ExportControl : SaveFileDialogEx
    {
        /// <summary>
        /// True when the tasks are jobs. All tasks share one runtime type, so testing the first one
        /// is enough, and this flag decides whether the job-only controls, the job file naming and
        /// the persistence run.
        /// </summary>
        private readonly bool hasJobTask;
        /// <summary>
        /// Element 0 receives exactly the file the user picked; the rest get names derived from it
        /// in SaveDialog_FileOk.
        /// </summary>
        private readonly IExportImportTask[] _exportImportTask;
        private readonly IProductInfo _productInfo;
        ExportJobDialogPersistence _exportJobDialogPersistence;
        /// <summary>
        /// Replaces each character that Path.GetInvalidFileNameChars reports, so "a:b" becomes
        /// "a_b".
        /// </summary>
        private const string INVALID_CHARACTER_SUBSTITUTION_FOR_FILE_NAME = "_";

        private IContainer components;
        private CheckBox _checkBoxReadOnlyJobSettings;
        private CheckBox _checkBoxEnablePasswordProtection;
        private Label _labelRepeatPassword;
        private Label _labelEnterPassword;
        private TextBox _textBoxEnterPassword;
        private TextBox _textBoxRepeatPassword;
        public ExportControl(IProductInfo productInfo, IExportImportTask exportImportTask)
          : this(productInfo, new IExportImportTask[] { exportImportTask })
        {
        }

        /// <summary>
        /// The array must hold at least one task, because element 0 is read as the reference type
        /// and as the job indicator. Mixed runtime types are rejected with an ArgumentException.
        /// </summary>
        public ExportControl(IProductInfo productInfo, IExportImportTask[] exportImportTask)
        {
            // Controls and their event handlers must exist before InitData, because restoring
            // persisted values sets Checked on them.
            InitializeComponent();

            if (Array.Exists(exportImportTask, x => x.GetType() != exportImportTask[0].GetType()))
            {
                throw new ArgumentException();
            }

            hasJobTask = exportImportTask[0] is IExportImportJob;
            _productInfo = productInfo;
            _exportImportTask = exportImportTask;

            InitData();
        }

        #region properties

        public String Title
        {
            get
            {
                return dlgSave.Title;
            }
            set
            {
                dlgSave.Title = value;
            }
        }

        public String DefaultExt
        {
            get
            {
                return dlgSave.DefaultExt;
            }
            set
            {
                dlgSave.DefaultExt = value;
            }
        }

        public String Filter
        {
            get
            {
                return dlgSave.Filter;
            }
            set
            {
                dlgSave.Filter = value;
            }
        }

        public String FileName
        {
            get
            {
                return dlgSave.FileName;
            }
            set
            {
                dlgSave.FileName = value;
            }
        }

        /// <summary>
        /// Cleans the name before stripping the extension, so a separator in a job name cannot
        /// split it: "x/y.job" becomes "x_y". Failures are logged and leave the current name
        /// unchanged.
        /// </summary>
        public void SetFileNameForSaveFileDialog(string filename)
        {
            try
            {
                dlgSave.FileName = Path.GetFileNameWithoutExtension(RetrieveValidFileName(filename));
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        public void HideGroupBoxes()
        {
            _groupBoxColorManagement.Visible = false;
            _groupBoxSecurity.Visible = false;
        }
        #endregion

        /// <summary>
        /// Restores persisted values before InitJobOptions, so the enable state of the password
        /// boxes matches the restored checkbox.
        /// </summary>
        void InitData()
        {
            StartLocation = AddonWindowLocation.Right;
            dlgSave.AddExtension = true;
            dlgSave.RestoreDirectory = false;
            dlgSave.CheckPathExists = true;
            dlgSave.FileOk += new CancelEventHandler(SaveDialog_FileOk);

            ResizedDialog += new SaveFileDialogEx.SizeChangedHandler(ExportControl_ResizedDialog);
            _exportJobDialogPersistence = ExportJobDialogPersistence.Instance;

            RestorePropertyEditorSettingsFromAppConfig();
            // Runs after the property restore. If the embed option comes back true, Checked
            // changes and its handler forces read-only on and disabled, overriding the restored
            // read-only value. If it comes back false, the value does not change, no handler
            // fires, and the persisted read-only value stays editable.
            RestoreEmbeddingOptionFromAppConfig();
            InitJobOptions();
        }

        /// <summary>
        /// Without a job, the read-only checkbox and embed group are hidden. The password controls
        /// move up 20 pixels into the gap and the security box shrinks by the same amount.
        /// </summary>
        private void InitJobOptions()
        {
            if (!hasJobTask)
            {
                _checkBoxReadOnlyJobSettings.Visible = false;
                _groupBoxColorManagement.Visible = false;
                _checkBoxEnablePasswordProtection.Location = new Point(_checkBoxEnablePasswordProtection.Location.X, _checkBoxEnablePasswordProtection.Location.Y - 20);
                _labelEnterPassword.Location = new Point(_labelEnterPassword.Location.X, _labelEnterPassword.Location.Y - 20);
                _textBoxEnterPassword.Location = new Point(_textBoxEnterPassword.Location.X, _textBoxEnterPassword.Location.Y - 20);
                _labelRepeatPassword.Location = new Point(_labelRepeatPassword.Location.X, _labelRepeatPassword.Location.Y - 20);
                _textBoxRepeatPassword.Location = new Point(_textBoxRepeatPassword.Location.X, _textBoxRepeatPassword.Location.Y - 20);
                _groupBoxSecurity.Height -= 20;
            }

            EnableDisablePasswordCheckBoxRelatedControls();
            EnableDisablePasswordTextBoxRelatedControls();
        }

        /// <summary>
        /// Unchecking clears both password texts, so a task later receives an empty password. The
        /// repeat box is enabled only through the text-changed path below.
        /// </summary>
        private void EnableDisablePasswordCheckBoxRelatedControls()
        {
            if (_checkBoxEnablePasswordProtection.Checked)
            {
                _textBoxEnterPassword.Enabled = true;
            }
            else
            {
                _textBoxEnterPassword.Text = string.Empty;
                _textBoxRepeatPassword.Text = string.Empty;
                _textBoxEnterPassword.Enabled = false;
                _textBoxRepeatPassword.Enabled = false;
            }
        }

        /// <summary>
        /// The repeat box opens only after the first box has text, and it is emptied whenever the
        /// first box becomes empty.
        /// </summary>
        private void EnableDisablePasswordTextBoxRelatedControls()
        {
            if (!string.IsNullOrEmpty(_textBoxEnterPassword.Text))
            {
                _textBoxRepeatPassword.Enabled = true;
            }
            else
            {
                _textBoxRepeatPassword.Text = string.Empty;
                _textBoxRepeatPassword.Enabled = false;
            }
        }

        /// <summary>
        /// Embedding forces the read-only flag on and locks it. Switching back to link unchecks it
        /// and makes it editable again.
        /// </summary>
        private void EnableDisableEmbedCheckBoxRelatedControls()
        {
            if (_radioButtonEmbed.Checked)
            {
                _checkBoxReadOnlyJobSettings.Enabled = false;
                _checkBoxReadOnlyJobSettings.Checked = true;
            }
            else
            {
                _checkBoxReadOnlyJobSettings.Enabled = true;
                _checkBoxReadOnlyJobSettings.Checked = false;
            }
        }

        /// <summary>
        /// Keeps this panel the same size as the dialog whenever the dialog is resized, and
        /// repaints the parent too if there is one.
        /// </summary>
        private void ExportControl_ResizedDialog(SaveFileDialogEx sender, Size newSize)
        {
            this.Size = newSize;
            this.Refresh();

            if (this.Parent != null)
            {
                this.Parent.Refresh();
            }
        }

        /// <summary>
        /// Setting Cancel keeps the dialog open so the user can correct the input. Format is
        /// checked first, then whether the two entries match.
        /// </summary>
        private void SaveDialog_FileOk(object sender, CancelEventArgs e)
        {
            if (_checkBoxEnablePasswordProtection.Checked)
            {
                if (ValidatePassword() == false)
                {
                    e.Cancel = true;
                    return;
                }

                if (!_textBoxEnterPassword.Text.Equals(_textBoxRepeatPassword.Text))
                {
                    MessageBox.Show(Resources.ExportControl_SaveDialog_FileOk_ConfirmPasswordFailed, _productInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    e.Cancel = true;
                    return;
                }
            }

            _exportImportTask[0].FileName = new FileInfo(dlgSave.FileName);
            _exportImportTask[0].OutputFolder = Path.GetDirectoryName(dlgSave.FileName);

            // Each iteration starts again from the chosen name, so suffixes never pile up.
            for (int i = 1; i < _exportImportTask.Length; i++)
            {
                string filename = dlgSave.FileName;
                if (hasJobTask)
                {
                    // Jobs are saved next to the chosen file under their own cleaned name, e.g.
                    // chosen "C:\out\main.job" plus a job named "Night:Run" gives
                    // "C:\out\Night_Run.job".
                    filename = Path.Combine(Path.GetDirectoryName(dlgSave.FileName), RetrieveValidFileName(((IExportImportJob)_exportImportTask[i]).ImportExportJob.Name + ".job"));
                }
                else
                {
                    // Non-job tasks get an index before the last dot, e.g. "C:\out\report.xml"
                    // with i = 1 gives "C:\out\report_1.xml".
                    filename = filename.Insert(filename.LastIndexOf('.'), "_" + i.ToString());
                }

                _exportImportTask[i].FileName = new FileInfo(filename);
                _exportImportTask[i].OutputFolder = Path.GetDirectoryName(filename);
            }

            foreach (IExportImportTask exportImportTask in _exportImportTask)
            {
                exportImportTask.UsePasswordProtection = _checkBoxEnablePasswordProtection.Checked;
                // The untrimmed text is passed on, although validation ran on the trimmed text.
                exportImportTask.Password = _textBoxEnterPassword.Text;

                IExportImportJob job = exportImportTask as IExportImportJob;

                if (job != null)
                {
                    job.EmbeddedUseCase = _radioButtonEmbed.Checked;
                    job.DisableModificationAfterJobImport = _checkBoxReadOnlyJobSettings.Checked;
                }
            }
        }

        /// <summary>
        /// The trimmed entry must be at least four ASCII letters or digits: "abcd" passes, while
        /// "ab1" and "ab cd" fail. Any failure shows a message box. This method also runs when the
        /// focus leaves the box, not only on confirm.
        /// </summary>
        private bool ValidatePassword()
        {
            bool validationSucceeded = true;

            // True = valid; False = invalid
            Regex regex = new Regex(@"^[a-zA-Z0-9]{4,}$");

            if (string.IsNullOrEmpty(_textBoxEnterPassword.Text.Trim()) ||
                    ((!string.IsNullOrEmpty(_textBoxEnterPassword.Text.Trim())) &&
                    (!regex.IsMatch(_textBoxEnterPassword.Text.Trim()))))
            {
                MessageBox.Show(Resources.ExportControl_SaveDialog_FileOk_EnterPasswordFailed, _productInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                validationSucceeded = false;
            }

            return validationSucceeded;
        }

        private void _checkBoxEnablePasswordProtection_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisablePasswordCheckBoxRelatedControls();
        }

        private void _textBoxEnterPassword_TextChanged(object sender, EventArgs e)
        {
            EnableDisablePasswordTextBoxRelatedControls();
        }

        private void _textBoxEnterPassword_Leave(object sender, EventArgs e)
        {
            ValidatePassword();
        }

        private void _radioButtonEmbed_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableEmbedCheckBoxRelatedControls();
        }

        /// <summary>
        /// Stores only the two checkbox states, and only for jobs. The embed option is saved
        /// separately.
        /// </summary>
        private void StorePropertyEditorSettingsToAppConfig()
        {
            try
            {
                if (!hasJobTask)
                {
                    return;
                }

                var exportJobDialogPersistenceData = new ExportJobDialogPersistenceData();
                exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("SecurityOptionUsePasswordProtection", _checkBoxEnablePasswordProtection.Checked.ToString());
                exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("DisableModificationAfterJobImport", _checkBoxReadOnlyJobSettings.Checked.ToString());

                _exportJobDialogPersistence.StoreJobExportDialogPersistenceDataToConfigurationFile(exportJobDialogPersistenceData);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        private void RestorePropertyEditorSettingsFromAppConfig()
        {
            try
            {
                if (!hasJobTask)
                {
                    return;
                }

                ExportJobDialogPersistenceData exportJobDialogPersistenceData = _exportJobDialogPersistence.RestorePropertyEditorSettingsFromAppConfig();
                if (exportJobDialogPersistenceData != null)
                {
                    var persistedValues = exportJobDialogPersistenceData.GetJobDialogPersistenceData;
                    if (persistedValues != null)
                    {
                        bool resultBool = false;

                        // TryParse yields false on text that does not parse, so a damaged value
                        // leaves the box unchecked.
                        bool.TryParse(persistedValues["SecurityOptionUsePasswordProtection"], out resultBool);
                        _checkBoxEnablePasswordProtection.Checked = resultBool;

                        resultBool = false;

                        bool.TryParse(persistedValues["DisableModificationAfterJobImport"], out resultBool);
                        _checkBoxReadOnlyJobSettings.Checked = resultBool;
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Writes the embed choice as its own single-key record, independent of the checkbox
        /// record.
        /// </summary>
        private void StoreEmbeddingOptionToAppConfing()
        {
            try
            {
                if (!hasJobTask)
                {
                    return;
                }

                var exportJobDialogPersistenceData = new ExportJobDialogPersistenceData();
                if (exportJobDialogPersistenceData != null)
                {
                    exportJobDialogPersistenceData.AddJobExportDialoPersistenceData("EmbeddedUseCase", _radioButtonEmbed.Checked.ToString());
                    _exportJobDialogPersistence.StoreJobExportDialogPersistenceDataToConfigurationFile(exportJobDialogPersistenceData);
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        private void RestoreEmbeddingOptionFromAppConfig()
        {
            try
            {
                if (!hasJobTask)
                {
                    return;
                }

                ExportJobDialogPersistenceData exportJobDialogPersistenceData = _exportJobDialogPersistence.RestoreEmbeddingOptionFromAppConfig();
                if (exportJobDialogPersistenceData != null)
                {
                    var persistedValues = exportJobDialogPersistenceData.GetJobDialogPersistenceData;
                    if (persistedValues != null)
                    {
                        bool resultBool = false;
                        bool.TryParse(persistedValues["EmbeddedUseCase"], out resultBool);
                        _radioButtonEmbed.Checked = resultBool;
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Returns an empty string for null or empty input. Otherwise each invalid file-name
        /// character is replaced by an underscore.
        /// </summary>
        private static string RetrieveValidFileName(string fileName)
        {
            string validFileName = string.Empty;

            if (!string.IsNullOrEmpty(fileName))
            {
                var invalidCharactersFileName = Path.GetInvalidFileNameChars();

                if (invalidCharactersFileName != null)
                    for (int i = 0; i < invalidCharactersFileName.Length; i++)
                    {
                        var invalidChar = invalidCharactersFileName[i];

                        if (fileName.Contains(invalidChar.ToString()))
                        {
                            fileName = fileName.Replace(invalidChar.ToString(), INVALID_CHARACTER_SUBSTITUTION_FOR_FILE_NAME);
                        }
                    }

                validFileName = fileName;
            }

            return validFileName;
        }

        /// <summary>
        /// Persistence runs after the components are disposed but before the base class, using the
        /// control fields that are still set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            StorePropertyEditorSettingsToAppConfig();
            StoreEmbeddingOptionToAppConfing();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two group boxes. Link starts checked, so the embed radio only raises
        /// CheckedChanged when it is actually turned on. Both password boxes mask their input.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportControl));
            this._groupBoxColorManagement = new System.Windows.Forms.GroupBox();
            this._radioButtonEmbed = new System.Windows.Forms.RadioButton();
            this._radioButtonLink = new System.Windows.Forms.RadioButton();
            this._groupBoxSecurity = new System.Windows.Forms.GroupBox();
            this._checkBoxReadOnlyJobSettings = new System.Windows.Forms.CheckBox();
            this._checkBoxEnablePasswordProtection = new System.Windows.Forms.CheckBox();
            this._labelRepeatPassword = new System.Windows.Forms.Label();
            this._labelEnterPassword = new System.Windows.Forms.Label();
            this._textBoxEnterPassword = new System.Windows.Forms.TextBox();
            this._textBoxRepeatPassword = new System.Windows.Forms.TextBox();
            this._groupBoxColorManagement.SuspendLayout();
            this._groupBoxSecurity.SuspendLayout();
            this.SuspendLayout();
            // 
            // dlgSave
            // 
            this.dlgSave.AutoUpgradeEnabled = false;
            // 
            // _groupBoxColorManagement
            // 
            resources.ApplyResources(this._groupBoxColorManagement, "_groupBoxColorManagement");
            this._groupBoxColorManagement.Controls.Add(this._radioButtonLink);
            this._groupBoxColorManagement.Controls.Add(this._radioButtonEmbed);
            this._groupBoxColorManagement.Name = "_groupBoxColorManagement";
            this._groupBoxColorManagement.TabStop = false;
            // 
            // _radioButtonEmbed
            // 
            resources.ApplyResources(this._radioButtonEmbed, "_radioButtonEmbed");
            this._radioButtonEmbed.Name = "_radioButtonEmbed";
            this._radioButtonEmbed.UseVisualStyleBackColor = true;
            this._radioButtonEmbed.CheckedChanged += new System.EventHandler(this._radioButtonEmbed_CheckedChanged);
            // 
            // _radioButtonLink
            // 
            resources.ApplyResources(this._radioButtonLink, "_radioButtonLink");
            this._radioButtonLink.Checked = true;
            this._radioButtonLink.Name = "_radioButtonLink";
            this._radioButtonLink.TabStop = true;
            this._radioButtonLink.UseVisualStyleBackColor = true;
            // 
            // _groupBoxSecurity
            // 
            resources.ApplyResources(this._groupBoxSecurity, "_groupBoxSecurity");
            this._groupBoxSecurity.Controls.Add(this._checkBoxReadOnlyJobSettings);
            this._groupBoxSecurity.Controls.Add(this._checkBoxEnablePasswordProtection);
            this._groupBoxSecurity.Controls.Add(this._labelEnterPassword);
            this._groupBoxSecurity.Controls.Add(this._textBoxEnterPassword);
            this._groupBoxSecurity.Controls.Add(this._labelRepeatPassword);
            this._groupBoxSecurity.Controls.Add(this._textBoxRepeatPassword);
            this._groupBoxSecurity.Name = "_groupBoxSecurity";
            this._groupBoxSecurity.TabStop = false;
            // 
            // _checkBoxReadOnlyJobSettings
            // 
            resources.ApplyResources(this._checkBoxReadOnlyJobSettings, "_checkBoxReadOnlyJobSettings");
            this._checkBoxReadOnlyJobSettings.Name = "_checkBoxReadOnlyJobSettings";
            this._checkBoxReadOnlyJobSettings.UseVisualStyleBackColor = true;
            // 
            // _checkBoxEnablePasswordProtection
            // 
            resources.ApplyResources(this._checkBoxEnablePasswordProtection, "_checkBoxEnablePasswordProtection");
            this._checkBoxEnablePasswordProtection.Name = "_checkBoxEnablePasswordProtection";
            this._checkBoxEnablePasswordProtection.UseVisualStyleBackColor = true;
            this._checkBoxEnablePasswordProtection.CheckedChanged += new System.EventHandler(this._checkBoxEnablePasswordProtection_CheckedChanged);
            // 
            // _labelRepeatPassword
            // 
            resources.ApplyResources(this._labelRepeatPassword, "_labelRepeatPassword");
            this._labelRepeatPassword.Name = "_labelRepeatPassword";
            // 
            // _labelEnterPassword
            // 
            resources.ApplyResources(this._labelEnterPassword, "_labelEnterPassword");
            this._labelEnterPassword.Name = "_labelEnterPassword";
            // 
            // _textBoxEnterPassword
            // 
            resources.ApplyResources(this._textBoxEnterPassword, "_textBoxEnterPassword");
            this._textBoxEnterPassword.Name = "_textBoxEnterPassword";
            this._textBoxEnterPassword.UseSystemPasswordChar = true;
            this._textBoxEnterPassword.TextChanged += new System.EventHandler(this._textBoxEnterPassword_TextChanged);
            this._textBoxEnterPassword.Leave += new System.EventHandler(this._textBoxEnterPassword_Leave);
            // 
            // _textBoxRepeatPassword
            // 
            resources.ApplyResources(this._textBoxRepeatPassword, "_textBoxRepeatPassword");
            this._textBoxRepeatPassword.Name = "_textBoxRepeatPassword";
            this._textBoxRepeatPassword.UseSystemPasswordChar = true;
            // 
            // ExportControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._groupBoxSecurity);
            this.Controls.Add(this._groupBoxColorManagement);
            this.Name = "ExportControl";
            resources.ApplyResources(this, "$this");
            this.MinimumSize = new System.Drawing.Size(452, 0);
            this._groupBoxColorManagement.ResumeLayout(false);
            this._groupBoxColorManagement.PerformLayout();
            this._groupBoxSecurity.ResumeLayout(false);
            this._groupBoxSecurity.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// These group boxes are also the ones hidden by HideGroupBoxes and, for non-job tasks, by
        /// InitJobOptions.
        /// </summary>
        private GroupBox _groupBoxColorManagement;
        private RadioButton _radioButtonEmbed;
        private RadioButton _radioButtonLink;
        private GroupBox _groupBoxSecurity;
    }
}
