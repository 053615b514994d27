/*
 * A WinForms user control that shows and edits the cleanup and backup settings of the workflow or
 * hotfolder that a dialog controller has selected. Init hands in the controller. Activate and
 * DeActivate log the control in and out of the controller's GUI updater, and UpdateData re-reads
 * the settings through RefreshControls. While it copies the settings into the controls, the change
 * handlers are detached so the copying does not write back. After that, each handler writes its
 * one edited value straight into the settings object. F1 opens context help, and disposing logs
 * out and disposes the child controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Tools.Attributes;
using QUARORIO.Controls;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CP;
using QUARORIO.CP.TimeUnitStrings;
using QUARORIO.CP.Boundaries;
using QUARORIO.Dialog;
using QUARORIO.Types;
using QUARORIO.CP.Validation;
using BasicTools.Help;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Workflow
{
    [QUARORIOContextHelp("41")]
    public partial class CleanupBackupWFControl : UserControl, IControlExtender, IDialogControlInit<IWorkflowElement>
    {
        #region fields

        /// <summary>
        /// Set only by Init and null until then. RefreshControls and every change handler return
        /// early on null, but Activate, DeActivate and SetupAdminMode use it unchecked, so Init
        /// must run first.
        /// </summary>
        private IDialogController<IWorkflowElement> _dialogController;
        /// <summary>
        /// A new identifier for each instance, returned unchanged by ControlID.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Filled in the constructor with two groups and changed nowhere else; GroupIDList returns
        /// this same list.
        /// </summary>
        private List<UpdateGroup> _groupIDs = new List<UpdateGroup>();
        
        #endregion

        #region constructors

        public CleanupBackupWFControl()
        {
            InitializeComponent();

            // Only the border, header and disabled-header colours take their values from the
            // current product palette; the other tab colours keep their designer values.
            quarorioTabControl1.BorderColor = ProductPalette.Current.GetColor(ProductColors.TabBorder);
            quarorioTabControl1.HeaderColor = ProductPalette.Current.GetColor(ProductColors.TabHeaderActive);
            quarorioTabControl1.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.TabHeaderDisabled);

            _tbPrefix.BackColor = Color.White;
            _tbPrefix.ForeColor = Color.Black;
            _tbSuffix.BackColor = Color.White;
            _tbSuffix.ForeColor = Color.Black;
            // Starts with the workflow text; RefreshControls switches it to the hotfolder text
            // when the data root is a hotfolder.
            _informationLabel.Text = string.Format(Resources.InfoMsg_WF_CleanupInfo);

            _groupIDs.Add(UpdateGroup.WorkflowBackupCleanup);
            _groupIDs.Add(UpdateGroup.HotFolder);
        }

        #endregion

        #region IDialogControlInit Members
        
        public void Init(IDialogController<IWorkflowElement> controller)
        {
            _dialogController = controller;
        }

        #endregion

        #region IControlExtender Members

        public Guid ControlID
        {
            get { return _id; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDs; }
            // Assigning a new list throws, so the group list can only be read from outside.
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public bool UICheckerEnable
        {
            get
            {
                // Always reports false, and assigning to it throws.
                return false;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// Whatever the filter holds, each call does the same full refresh of every control from
        /// the current settings.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, new EventArgs());
        }

        #endregion

        #region public methods

        /// <summary>
        /// Cleans the up.
        /// </summary>
        private void CleanUp()
        {
            // Without Init there is no controller to log out of, so that step is skipped.
            if (_dialogController != null)
            {
                _dialogController.GUIUpdater.LogOut(this);
            }

            foreach (Control ctrl in this.Controls)
            {
                ctrl.Dispose();
            }
        }

        /// <summary>
        /// Activates this instance.
        /// </summary>
        public void Activate()
        {
            // Registers with the controller's GUI updater. Focus is taken only when the control is
            // not already focused and can take focus.
            _dialogController.GUIUpdater.LogIn(this);

            if (!this.Focused && this.CanFocus)
            {
                this.Focus();
            }
        }

        /// <summary>
        /// Deactivates this instance.
        /// </summary>
        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);
        }

        #endregion

        #region private functions

        /// <summary>
        /// Reattaches the nine handlers that DisableControls removed. The designer already attaches
        /// them once, so the two methods must be called in pairs, disable first; otherwise each
        /// event would write its value twice.
        /// </summary>
        private void EnableControls()
        {            
            _cbCleanup.CheckedChanged += _cbCleanup_CheckedChanged;
            _cbBackup.CheckedChanged += _cbBackup_CheckedChanged;
            _cleanupTime.DoubleChanged += _cleanupTime_DoubleChanged;
            _tbPrefix.TextChanged += _tbPrefix_TextChanged;
            _tbSuffix.TextChanged += _tbSuffix_TextChanged;
            _backupPath.FolderNameChanged += _backupPath_FolderNameChanged;
            _radioOverwrite.CheckedChanged += _radioOverwrite_CheckedChanged;
            _cbDeleteBackup.CheckedChanged += _cbDeleteBackup_CheckedChanged;
            _backupDeleteTime.DoubleChanged += _backupDeleteTime_DoubleChanged;
        }

        private void DisableControls()
        {            
            _cbCleanup.CheckedChanged -= _cbCleanup_CheckedChanged;
            _cbBackup.CheckedChanged -= _cbBackup_CheckedChanged;
            _cleanupTime.DoubleChanged -= _cleanupTime_DoubleChanged;
            _tbPrefix.TextChanged -= _tbPrefix_TextChanged;
            _tbSuffix.TextChanged -= _tbSuffix_TextChanged;
            _backupPath.FolderNameChanged -= _backupPath_FolderNameChanged;
            _radioOverwrite.CheckedChanged -= _radioOverwrite_CheckedChanged;
            _cbDeleteBackup.CheckedChanged -= _cbDeleteBackup_CheckedChanged;
            _backupDeleteTime.DoubleChanged -= _backupDeleteTime_DoubleChanged;
        }

        /// <summary>
        /// The cleanup settings of the workflow or hotfolder the dialog edits, or null.
        /// </summary>
        private static QUARORIO.Caching.Interfaces.ICleanupBackupParams CleanupSettingsOf(IWorkflowElement root)
        {
            // A workflow is checked before a hotfolder. Any other root, or null, yields null, and
            // then RefreshControls and every handler do nothing.
            if (root is IWorkflow)
                return ((IWorkflow)root).CleanupSettings;
            return root is IHotfolder ? ((IHotfolder)root).CleanupSettings : null;
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            // A true result means a foreign thread, false means the UI thread is calling, and null
            // is treated as "no handle yet".
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);

            if (invokeRequired == true)
            {
                // Requeues the same call on the UI thread and returns at once, without waiting for
                // the refresh to finish.
                this.BeginInvoke(new EventHandler(RefreshControls), new Object[2] { sender, e });
                return;
            }

            if (invokeRequired == null)
            {
                // Defers the refresh until the window handle exists; the handler removes itself
                // after its single run.
                HandleCreated += BackupCleanupHFControl_HandleCreated;
                return;
            }

            if (_dialogController == null)
            {
                return;
            }

            var workflow = CleanupSettingsOf(_dialogController.SelectionProvider.DataRoot);
            if (workflow == null)
            {
                return;
            }

            _informationLabel.Text = _dialogController.SelectionProvider.DataRoot is IHotfolder ? Resources.InfoMsg_HF_CleanupInfo : Resources.InfoMsg_WF_CleanupInfo;

            if (workflow == null)
            {
                return;
            }

            // The assignments below would raise CheckedChanged, TextChanged or DoubleChanged. With
            // the handlers attached, the values just read would be written back into the settings
            // object.
            DisableControls();

            _cbCleanup.Checked = workflow.DeleteFile;
            // The two panels follow their checkboxes. This happens only here, during a refresh,
            // not in the checkbox handlers.
            panel1.Enabled = _cbCleanup.Checked;

            // The range and unit text come from the settings and replace the designer defaults (1
            // to 10080, "min").
            _cleanupTime.Value = workflow.DeleteFileTime;
            _cleanupTime.MaxVal = workflow.DeleteFileTimeMax;
            _cleanupTime.MinVal = workflow.DeleteFileTimeMin;
            _cleanupTime.DisplayString = TimeUnitString.GetTimeUnitString(workflow.DeleteFileTimeUnit);

            _cbBackup.Checked = workflow.DoBackup;
            panel2.Enabled = _cbBackup.Checked;

            _backupPath.folderName = workflow.DestinationFolder;
            _tbPrefix.Text = workflow.BackupPrefix;
            _tbSuffix.Text = workflow.BackupSuffix;
            // Both buttons are set explicitly so that exactly one shows as checked. Only
            // _radioOverwrite has a handler, so the Overwrite flag follows that button alone.
            _radioOverwrite.Checked = workflow.Overwrite;
            _radioNumber.Checked = !workflow.Overwrite;
            _cbDeleteBackup.Checked = workflow.DeleteFromBackupFolder;
            _backupDeleteTime.Enabled = _cbDeleteBackup.Checked;
            _backupDeleteTime.Value = workflow.BackupDeleteFileTime;
            _backupDeleteTime.MaxVal = workflow.BackupDeleteFileTimeMax;
            _backupDeleteTime.MinVal = workflow.BackupDeleteFileTimeMin;
            _backupDeleteTime.DisplayString = TimeUnitString.GetTimeUnitString(workflow.BackupDeleteFileTimeUnit);

            EnableControls();
            // Runs last, so admin mode has the final word over the whole control, whatever the
            // checkbox-driven enable states are.
            SetupAdminMode();
        }

        /// <summary>
        /// Setups the administrator mode.
        /// </summary>
        private void SetupAdminMode()
        {
            // Disabling the user control disables all its children, so outside admin mode every
            // setting is shown read-only.
            Enabled = _dialogController.CPSystem.AdminMode;
        }

        /// <summary>
        /// A one-shot handler for a refresh that was deferred until the window handle existed.
        /// </summary>
        private void BackupCleanupHFControl_HandleCreated(object sender, EventArgs e)
        {
            RefreshControls(this, EventArgs.Empty);
            HandleCreated -= BackupCleanupHFControl_HandleCreated;
        }

        /// <summary>
        /// Like every handler below, it looks up the settings object again on each event instead of
        /// caching it, so an edit goes to whichever root is current.
        /// </summary>
        private void _cbCleanup_CheckedChanged(object sender, EventArgs e)
        {
            if (_dialogController == null)
            {
                return;
            }

            var workflow = CleanupSettingsOf(_dialogController.SelectionProvider.DataRoot);

            if (workflow == null)
            {
                return;
            }

            workflow.DeleteFile = _cbCleanup.Checked;
        }

        private void _cleanupTime_DoubleChanged(object sender, EventArgsDoubleValue e)
        {
            if (_dialogController == null)
            {
                return;
            }

            var workflow = CleanupSettingsOf(_dialogController.SelectionProvider.DataRoot);

            if (workflow == null)
            {
                return;
            }

            // The editor holds a double; the cast drops any fraction, so 90.7 is stored as 90. The
            // designer shows no decimal places.
            workflow.DeleteFileTime = (int)_cleanupTime.Value;
        }

        private void _cbBackup_CheckedChanged(object sender, EventArgs e)
        {
            if (_dialogController == null)
            {
                return;
            }

            var workflow = CleanupSettingsOf(_dialogController.SelectionProvider.DataRoot);

            if (workflow == null)
            {
                return;
            }

            // Sets only the flag; panel2 is enabled or disabled again only on the next refresh.
            workflow.DoBackup = _cbBackup.Checked;
        }

        private void _backupPath_FolderNameChanged(object sender, EventArgs e)
        {
            if (_dialogController == null)
            {
                return;
            }

            var workflow = CleanupSettingsOf(_dialogController.SelectionProvider.DataRoot);

            if (workflow == null)
            {
                return;
            }

            // The folder name is stored as the editor holds it; no check is made here.
            workflow.DestinationFolder = _backupPath.folderName;
        }

        private void _tbPrefix_TextChanged(object sender, EventArgs e)
        {
            if (_dialogController == null)
            {
                return;
            }

            var workflow = CleanupSettingsOf(_dialogController.SelectionProvider.DataRoot);

            if (workflow == null)
            {
                return;
            }

            workflow.BackupPrefix = _tbPrefix.Text;
        }

        private void _tbSuffix_TextChanged(object sender, EventArgs e)
        {
            if (_dialogController == null)
            {
                return;
            }

            var workflow = CleanupSettingsOf(_dialogController.SelectionProvider.DataRoot);

            if (workflow == null)
            {
                return;
            }

            workflow.BackupSuffix = _tbSuffix.Text;
        }

        private void _radioOverwrite_CheckedChanged(object sender, EventArgs e)
        {
            if (_dialogController == null)
            {
                return;
            }

            var workflow = CleanupSettingsOf(_dialogController.SelectionProvider.DataRoot);

            if (workflow == null)
            {
                return;
            }

            // Checking _radioNumber clears _radioOverwrite, whose handler then fires and stores
            // false, so a choice of either button lands here.
            workflow.Overwrite = _radioOverwrite.Checked;
        }

        private void _cbDeleteBackup_CheckedChanged(object sender, EventArgs e)
        {
            if (_dialogController == null)
            {
                return;
            }

            var workflow = CleanupSettingsOf(_dialogController.SelectionProvider.DataRoot);

            if (workflow == null)
            {
                return;
            }

            workflow.DeleteFromBackupFolder = _cbDeleteBackup.Checked;
        }

        private void _backupDeleteTime_DoubleChanged(object sender, EventArgsDoubleValue e)
        {
            if (_dialogController == null)
            {
                return;
            }

            var workflow = CleanupSettingsOf(_dialogController.SelectionProvider.DataRoot);

            if (workflow == null)
            {
                return;
            }

            // The same truncation applies: 2.5 becomes 2.
            workflow.BackupDeleteFileTime = (int)_backupDeleteTime.Value;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// F1 is consumed here and opens the context help named by the class attribute. All other
        /// keys take the normal route.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData.Equals(Keys.F1))
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only on explicit disposal does the control log out and dispose its children and
            // components; the finalizer path skips both.
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region IControlExtender Members

        /// <summary>
        /// Forwards to Control.IsHandleCreated, which lets callers using the interface check
        /// whether the handle exists before invoking.
        /// </summary>
        bool IControlExtender.IsHandleCreated
        {
            get
            {
                return IsHandleCreated;
            }
        }

        /// <summary>
        /// Forwards subscriptions to Control.HandleCreated, so callers using the interface can wait
        /// for the handle, as RefreshControls does.
        /// </summary>
        event EventHandler IControlExtender.HandleCreated
        {
            add
            {
                HandleCreated += value;
            }
            remove
            {
                HandleCreated -= value;
            }
        }

        #endregion
    }
}
