/*
 * Runs a system restore from a backup file on a worker thread and shows its progress and results
 * in a modal dialog. Form Load starts the thread; the thread subscribes to the engine's events,
 * runs Restore to the end, and unsubscribes again. Engine events arrive on the worker thread, so
 * each handler re-enters itself on the UI thread through Invoke. The blocking Invoke also makes
 * the worker wait while modal prompts write answers back into the event args. The flags
 * _cancelAllowed, _errorExist, _shouldRestartApp and _closed, shared between both threads, decide
 * which buttons end the dialog and what DialogResult it returns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.IO;
using QUARORIO.CP.GUIElements;
using QUARORIO.Dialogs;
using QUARORIO.Controls;
using QUARORIO.CP.Wizard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.Tools.Attributes;
using BasicTools.Help;
using BasicTools.Logging;
using QUARORIO.Localized.Resources.Properties;


namespace QUARORIO.CP.Dialogs
{
    [QUARORIOContextHelp("100")]
    public class QuarorioSystemRestoreDlg : QuarorioPersistentForm
    {
        #region Fields

        /// <summary>
        /// Index 2 is the ID column, the third column added to the grid; each row keeps its log
        /// item's Guid there so a click can find the item again.
        /// </summary>
        private const int LOG_ITEM_KEY_COLUMN_INDEX = 2;
        private const string BACKUP_RESTORE_THREAD_STR = "Backup Restore Thread";

        private Icon _productIcon;
        private GUIControling _guiControlling;

        //Result information
        private bool _errorExist;
        /// <summary>
        /// Sticky: once any finished item asks for a restart it stays true, and it turns a Cancel
        /// click into an OK result.
        /// </summary>
        private bool _shouldRestartApp;

        //Restore description.
        private RestoreDescription _restoreDescription;
        private IBackupRestoreEngine _backupRestoreEngine;

        /// <summary>
        /// Cleared when the engine raises RestoreCancelForbidden; while false, FormClosing rejects
        /// any close whose DialogResult is Cancel.
        /// </summary>
        private bool _cancelAllowed;

        /// <summary>
        /// Set in FormClosing so the worker thread skips RestoreFinished once the form has closed.
        /// </summary>
        private bool _closed;

        private IContainer components;
        private Button btnCancel;
        private Button btnOk;
        private LinkLabel lnkViewLog;
        public ProgressBar pgbrRestoreProgress;
        public ProgressBar pgbrRestoreItemProgress;
        public DataGridView dgvProgress;
        private DataGridViewLinkColumn clmText;
        private DataGridViewImageColumn clmImg;
        private DataGridViewTextBoxColumn ID;
        #endregion

        #region Constructors

        /// <summary>
        /// Only stores its dependencies and colors; the restore does not begin until the form's
        /// Load event.
        /// </summary>
        public QuarorioSystemRestoreDlg(IBackupRestoreEngine backupRestoreEngine, Icon productIcon, GUIControling controlling, RestoreDescription restoreDescritpion)
        {
            InitializeComponent();

            _productIcon = productIcon;
            _guiControlling = controlling;
            _restoreDescription = restoreDescritpion;
            _backupRestoreEngine = backupRestoreEngine;

            BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.BasicBack);
            dgvProgress.BackgroundColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.BasicBack);
            dgvProgress.GridColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.GridLines);
        }
        #endregion


        #region Methods

        /// <summary>
        /// Called on the worker thread just before Restore, so every handler attached here is
        /// raised on that thread and has to marshal to the UI.
        /// </summary>
        private void AttachToEvents()
        {
            _backupRestoreEngine.RestoreFinished += _backupRestoreEngine_RestoreFinished;
            _backupRestoreEngine.ProgressChanged += _backupRestoreEngine_RestoreProgressChanged;
            _backupRestoreEngine.ItemProgressChanged += _backupRestoreEngine_RestoreItemProgressChanged;
            _backupRestoreEngine.FolderPathsFixNedded += _backupRestoreEngine_FolderPathsFixNedded;
            _backupRestoreEngine.RestoreInterrupted += _backupRestoreEngine_RestoreInterrupted;
            _backupRestoreEngine.RestoreCancelForbidden += _backupRestoreEngine_RestoreCancelForbidden;
            _backupRestoreEngine.ShowOverwriteDialogEvent +=_backupRestoreEngine_ShowOverwriteEvent;
        }

        private void DetachFromEvents()
        {
            _backupRestoreEngine.RestoreFinished -= _backupRestoreEngine_RestoreFinished;
            _backupRestoreEngine.ProgressChanged -= _backupRestoreEngine_RestoreProgressChanged;
            _backupRestoreEngine.ItemProgressChanged -= _backupRestoreEngine_RestoreItemProgressChanged;
            _backupRestoreEngine.FolderPathsFixNedded -= _backupRestoreEngine_FolderPathsFixNedded;
            _backupRestoreEngine.RestoreInterrupted -= _backupRestoreEngine_RestoreInterrupted;
            _backupRestoreEngine.RestoreCancelForbidden -= _backupRestoreEngine_RestoreCancelForbidden;
            _backupRestoreEngine.ShowOverwriteDialogEvent -= _backupRestoreEngine_ShowOverwriteEvent;
        }
        #endregion

        #region Events handlers

        // event handler for form Load
        private void QuarorioSystemRestoreDlg_Load(object sender, EventArgs e)
        {
            FileInfo backupFile = new FileInfo(this._restoreDescription.BackupFilePath);

            // The window caption gets the backup file's name, without its folder.
            Text = Text + @" - " + backupFile.Name;
            Icon = _productIcon;

            this._cancelAllowed = true;

            // DoRestore returns as soon as the thread starts, so Load finishes and the form shows
            // while the restore runs.
            DoRestore();

            // OK stays disabled until RestoreFinished decides whether it can be used.
            btnOk.Enabled = false;
            btnOk.Visible = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Whenever a restart was requested, Cancel reports OK, so the caller sees success and
            // not an abort.
            this.DialogResult = _shouldRestartApp ? DialogResult.OK : DialogResult.Cancel; 
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void QuarorioSystemRestoreDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A Cancel close while cancelling is forbidden is vetoed and the form stays open; any
            // other DialogResult passes through.
            if (DialogResult == DialogResult.Cancel && !this._cancelAllowed)
            {
                e.Cancel = true;
                return;
            }

            // Runs on every allowed close, even after the restore has finished: it unsubscribes
            // and asks the engine to cancel, then marks the form closed for the worker.
            this.CancelRestore();
            _closed = true;
        }

        private void lnkViewLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BackupRestoreLogPreviewDlg dlg = new BackupRestoreLogPreviewDlg(_backupRestoreEngine.LogItems, BackupRestoreLogPreviewDlg.DialogPreviewMode.EntireLog);
            dlg.Text = Resources.SystemBackupDialog_entireLogCaption;
            dlg.Icon = _productIcon;
            dlg.ShowDialog();
        }

        private void dgvProgress_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Parses the hidden ID cell back to a Guid and searches LogItems in order; if no item
            // matches, selLogItem stays null and is passed to the preview dialog as is.
            var itemKey = new Guid(dgvProgress.Rows[e.RowIndex].Cells[LOG_ITEM_KEY_COLUMN_INDEX].Value.ToString());

            BackupRestoreLogItem selLogItem = null;
            for (int i = 0; i < _backupRestoreEngine.LogItems.Count; i++)
            {
                if (_backupRestoreEngine.LogItems[i].ID == itemKey)
                {
                    selLogItem = _backupRestoreEngine.LogItems[i];
                    break;
                }
            }


            var dlg = new BackupRestoreLogPreviewDlg(selLogItem, BackupRestoreLogPreviewDlg.DialogPreviewMode.SingleTask);
            dlg.Text = Resources.SystemBackupDialog_singleLogCaption;
            dlg.Icon = _productIcon;
            dlg.ShowDialog();
        }
    
        #region Callback methods from Task list dialog
        #region BackupRestoreEngine

        private void _backupRestoreEngine_RestoreFinished(object sender, BackupRestoreJobFinishedEventArgs e)
        {
            AddMessageToGrid(e);
        }

        private void _backupRestoreEngine_RestoreItemProgressChanged(object sender, QuarorioExportImportProgressChangedEventArgs e)
        {
            // Invoke blocks the worker until the UI thread has set the value; ProgressBar throws
            // if e.Progress lies outside its Minimum to Maximum range.
            if (InvokeRequired)
            {
                Invoke(new Action<object, QuarorioExportImportProgressChangedEventArgs>(_backupRestoreEngine_RestoreItemProgressChanged), new object[] { sender, e });
                return;
            }
            pgbrRestoreItemProgress.Value = e.Progress;
        }

        private void _backupRestoreEngine_RestoreProgressChanged(object sender, QuarorioExportImportProgressChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<object, QuarorioExportImportProgressChangedEventArgs>(_backupRestoreEngine_RestoreProgressChanged), new object[] { sender, e });
                return;
            }
            pgbrRestoreProgress.Value = e.Progress;
        }
        private void _backupRestoreEngine_FolderPathsFixNedded(object sender, QuarorioFolderPathsFixNeddedEventArgs e)
        {
            FixFoldersPaths(e);
        }
        private void _backupRestoreEngine_RestoreInterrupted(object sender, RestoreInterruptedEventArgs e)
        {
            RestoreInterrupted(e);
        }
        private void _backupRestoreEngine_ShowOverwriteEvent(object sender, QuarorioExportImportShowOverwriteDlgEventArgs e)
        {
            ShowOverwriteDialog(e);
        }
        #endregion
        /// <summary>
        /// Cancelling is switched off before cleanup; an exception from CleanUp is logged here and
        /// does not reach the engine.
        /// </summary>
        private void _backupRestoreEngine_RestoreCancelForbidden(object sender, EventArgs e)
        {
            ForbidCancel();

            try
            {
                _guiControlling.CleanUp();
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }
        #endregion

        #endregion

        #region Delegates

        private delegate void AddMessageDelegate(BackupRestoreJobFinishedEventArgs e);
        private delegate void DoRestoreDelegate();
        private delegate void ForbidCancelDelegate();
        private delegate void RestoreFinishedDelegate();
        private delegate void FixFoldersPathsDelegate(QuarorioFolderPathsFixNeddedEventArgs e);
        private delegate void RestoreInterruptedDelegate(RestoreInterruptedEventArgs e);
        private delegate void ShowOverwriteDialogDelegate(QuarorioExportImportShowOverwriteDlgEventArgs e);
        #endregion

        #region Private Methods

        #region Answer to events of back-restore engine


        /// <summary>
        /// The worker waits in Invoke until the message box is dismissed.
        /// </summary>
        private void RestoreInterrupted(RestoreInterruptedEventArgs e)
        {
            if (InvokeRequired)
            {
                 Invoke(new RestoreInterruptedDelegate(RestoreInterrupted), new object[] { e });
                return;
            }

            try
            {
                // The message is shown only for an error; in both cases the dialog then tries to
                // close with a Cancel result.
                if (e.InError)
                {
                    MessageBox.Show(e.Message, 
                                    Resources.SystemRestoreMsgBox_Caption, 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Information);
                }
            
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// The dialog is modal on the UI thread while the worker blocks in Invoke, so
        /// RestoreCancelled is already set when the event call returns to the engine.
        /// </summary>
        private void FixFoldersPaths(QuarorioFolderPathsFixNeddedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new FixFoldersPathsDelegate(FixFoldersPaths),new object[]{e});
                return;
            }
            
            try
            {
                PathsReplacementDialog dlg = new PathsReplacementDialog();
                dlg.DialogDescriptionLabelText = Resources.QuarorioSystemRestoreDlg_FixFoldersPaths_PathsReplacementDialog_DescriptionLabelText;
                dlg.SetData(e.UnrestorableFolders);
                dlg.ShowDialog(this);

                // Only an explicit Cancel marks the restore as cancelled; any other result leaves
                // e unchanged.
                if (dlg.DialogResult == DialogResult.Cancel)
                {
                    e.RestoreCancelled = true;
                }

            }
            catch(Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        private void ShowOverwriteDialog(QuarorioExportImportShowOverwriteDlgEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new ShowOverwriteDialogDelegate(ShowOverwriteDialog), new object[] { e });
                return;
            }

            try
            {
                OverwriteDlg dlg = new OverwriteDlg(e.RestoreFileFullPath, e.DestFileFullPath);
                dlg.ShowDialog(this);
                // The user's overwrite choice goes back to the engine through e.Result; if the
                // dialog throws, e.Result is left unchanged.
                e.Result = dlg.OverwriteDialogResult;
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        #endregion
        /// <summary>
        /// Adds one row for each finished task and updates the sticky error and restart flags that
        /// RestoreFinished reads later.
        /// </summary>
        private void AddMessageToGrid(BackupRestoreJobFinishedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new AddMessageDelegate(AddMessageToGrid), new object[] { e });
                return;
            }

            try
            {
                Image image = null;
                IQuarorioResult result = e.LogItem.TaskResult;
                // Once set, neither flag is cleared, so one failed item keeps the dialog in the
                // error state for the rest of the run.
                if (result.Category == QuarorioResultCategory.Error)
                    _errorExist = true;
                if (e.ShouldRestartApp)
                    _shouldRestartApp = true;

                // A category other than Success, Warning or Error leaves the image null, so the
                // row has no status icon.
                switch (result.Category)
                {
                    case QuarorioResultCategory.Success:
                        image = QUARORIO.CP.Properties.Resources.Infostatus_finished_middle;
                        break;
                    case QuarorioResultCategory.Warning:
                        image = QUARORIO.CP.Properties.Resources.imgWarning_middle;
                        break;
                    case QuarorioResultCategory.Error:
                        image = QUARORIO.CP.Properties.Resources.imgError_middle;
                        break;
                    default:
                        break;
                }

                // The values follow the column order: task name as a link, status icon, then the
                // log item ID read back by the cell-click handler.
                dgvProgress.Rows.Add(e.LogItem.TaskName, image, e.LogItem.ID);
                // Scrolls so the newest row is visible.
                dgvProgress.FirstDisplayedScrollingRowIndex = dgvProgress.Rows.Count - 1;
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }


        private void ForbidCancel()
        {
            if (InvokeRequired)
            {
                Invoke(new ForbidCancelDelegate(ForbidCancel));
                return;
            }

            try
            {
                // Setting the flag and disabling the button together both block Cancel, through
                // FormClosing and through the button.
                _cancelAllowed = false;
                btnCancel.Enabled = false;

            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        /// <summary>
        /// Starts the restore on a new foreground thread, so a running restore keeps the process
        /// alive until Restore returns.
        /// </summary>
        private void DoRestore()
        {
            if (InvokeRequired)
            {
                Invoke(new DoRestoreDelegate(DoRestore));
                return;
            }

            Thread thread = new Thread(DoRestoreCall);
            // Both cultures are copied from the UI thread, so text produced during the restore
            // uses the same language and formats as the dialog.
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread.Name = BACKUP_RESTORE_THREAD_STR;
            thread.Start();
        }

        private void DoRestoreCall()
        {
            FileInfo backupFile = new FileInfo(_restoreDescription.BackupFilePath);
            // Subscribing before Restore means no early event is missed; unsubscribing afterwards
            // stops late events from reaching the form.
            AttachToEvents();
            _backupRestoreEngine.Restore(backupFile);
            DetachFromEvents();
            // After the user has closed the dialog, the button and progress updates are skipped.
            if (!_closed)
            {
                RestoreFinished();
            }
        }


        private void RestoreFinished()
        {
            if (InvokeRequired)
            {
                Invoke(new RestoreFinishedDelegate(RestoreFinished));
                return;
            }

            // After an error or a restart request, only Cancel works and it is allowed again; in
            // that case btnCancel_Click returns OK if a restart is needed and Cancel otherwise.
            // After a clean run, only OK is enabled.
            if (_errorExist || _shouldRestartApp)
            {
                this._cancelAllowed = true;
                btnOk.Enabled = false;
                btnCancel.Enabled = true;
            }
            else
            {
                btnOk.Enabled = true;
                btnCancel.Enabled = false;
            }
            
            // The log link is enabled only after the restore has finished.
            lnkViewLog.Enabled = true;
            // The overall bar is forced to full, whatever the last progress event reported.
            pgbrRestoreProgress.Value = 100;
            pgbrRestoreProgress.Maximum = 100;
        }

        private void CancelRestore()
        {
            // Unsubscribes first, so no further engine events are marshalled to a form that is
            // closing.
            DetachFromEvents();
            _backupRestoreEngine.CancelRestore();
        }
        #endregion

        #region Protected Methods

        //do context help for dialog
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens context help for this dialog and consumes the key.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            // Escape closes the form but is not consumed, so base processing still sees the key;
            // FormClosing may veto the close.
            if (keyData == Keys.Escape)
            {
                this.Close();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }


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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuarorioSystemRestoreDlg));
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.lnkViewLog = new LinkLabel();
            this.pgbrRestoreProgress = new ProgressBar();
            this.pgbrRestoreItemProgress = new ProgressBar();
            this.dgvProgress = new DataGridView();
            this.clmText = new DataGridViewLinkColumn();
            this.clmImg = new DataGridViewImageColumn();
            this.ID = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(this.dgvProgress)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Image = QUARORIO.CP.Properties.Resources.False_Enabled;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = DialogResult.Cancel;
            this.btnOk.Image = QUARORIO.CP.Properties.Resources.Right_Enabled;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // lnkViewLog
            // 
            resources.ApplyResources(this.lnkViewLog, "lnkViewLog");
            this.lnkViewLog.LinkColor = Color.Black;
            this.lnkViewLog.Name = "lnkViewLog";
            this.lnkViewLog.TabStop = true;
            this.lnkViewLog.VisitedLinkColor = Color.Black;
            this.lnkViewLog.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkViewLog_LinkClicked);
            // 
            // pgbrRestoreProgress
            // 
            resources.ApplyResources(this.pgbrRestoreProgress, "pgbrRestoreProgress");
            this.pgbrRestoreProgress.Name = "pgbrRestoreProgress";
            // 
            // pgbrRestoreItemProgress
            // 
            resources.ApplyResources(this.pgbrRestoreItemProgress, "pgbrRestoreItemProgress");
            this.pgbrRestoreItemProgress.Name = "pgbrRestoreItemProgress";
            // 
            // dgvProgress
            // 
            this.dgvProgress.AllowUserToAddRows = false;
            this.dgvProgress.AllowUserToDeleteRows = false;
            this.dgvProgress.AllowUserToResizeColumns = false;
            this.dgvProgress.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgvProgress, "dgvProgress");
            this.dgvProgress.BackgroundColor = Color.White;
            this.dgvProgress.BorderStyle = BorderStyle.None;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = Color.FromArgb(156, 156, 156);
            columnHeadersStyle.Font = new Font("Verdana", 8.25F);
            columnHeadersStyle.ForeColor = Color.Black;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dgvProgress.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dgvProgress.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProgress.Columns.AddRange(new DataGridViewColumn[] {
            this.clmText,
            this.clmImg,
            this.ID});
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.White;
            defaultCellStyle.Font = new Font("Verdana", 8.25F);
            defaultCellStyle.ForeColor = Color.Black;
            defaultCellStyle.SelectionBackColor = Color.White;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dgvProgress.DefaultCellStyle = defaultCellStyle;
            this.dgvProgress.GridColor = Color.Gainsboro;
            this.dgvProgress.MultiSelect = false;
            this.dgvProgress.Name = "dgvProgress";
            this.dgvProgress.ReadOnly = true;
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = Color.FromArgb(156, 156, 156);
            rowHeadersStyle.Font = new Font("Verdana", 8.25F);
            rowHeadersStyle.ForeColor = Color.Black;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dgvProgress.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.dgvProgress.RowHeadersVisible = false;
            this.dgvProgress.ShowCellErrors = false;
            this.dgvProgress.ShowRowErrors = false;
            this.dgvProgress.CellContentClick += new DataGridViewCellEventHandler(this.dgvProgress_CellContentClick);
            // 
            // clmText
            // 
            this.clmText.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.clmText, "clmText");
            this.clmText.LinkColor = Color.Black;
            this.clmText.Name = "clmText";
            this.clmText.ReadOnly = true;
            this.clmText.VisitedLinkColor = Color.Black;
            // 
            // clmImg
            // 
            resources.ApplyResources(this.clmImg, "clmImg");
            this.clmImg.Name = "clmImg";
            this.clmImg.ReadOnly = true;
            // 
            // ID
            // 
            resources.ApplyResources(this.ID, "ID");
            this.ID.Name = "ID";
            this.ID.ReadOnly = true;
            // 
            // QuarorioSystemRestoreDlg
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.dgvProgress);
            this.Controls.Add(this.pgbrRestoreItemProgress);
            this.Controls.Add(this.pgbrRestoreProgress);
            this.Controls.Add(this.lnkViewLog);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuarorioSystemRestoreDlg";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.FormClosing += new FormClosingEventHandler(this.QuarorioSystemRestoreDlg_FormClosing);
            this.Load += new EventHandler(this.QuarorioSystemRestoreDlg_Load);
            ((ISupportInitialize)(this.dgvProgress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
