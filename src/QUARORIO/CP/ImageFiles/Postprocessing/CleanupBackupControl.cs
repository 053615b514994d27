/*
 * Edits one or more cleanup/backup parameter objects through a single panel of check boxes, time
 * fields, a folder picker, prefix/suffix boxes and an overwrite/number radio pair. RefreshControls
 * copies the incoming items into _cleanupBackupParams, fills the controls from the first item and
 * enables the panel when there is one item or all items agree on the compared settings. Each
 * control's change handler then writes the new value into every item of that list, so one edit
 * applies to the whole selection. The _inRefresh flag blocks those handlers while values are being
 * loaded, and ReadOnly together with EnableControlsForData decides which controls can be edited.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.TimeUnitStrings;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;

#endregion

namespace QUARORIO.CP.ImageFiles.Postprocessing
{
    [QUARORIOContextHelp("41")]
    public partial class CleanupBackupControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Setting this immediately enables or disables every editing control through
        /// EnableDisable; that state holds until the next EnableControlsForData call changes
        /// individual controls.
        /// </summary>
        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                _readOnly = value;
                EnableDisable();
            }
        }
        /// <summary>
        /// Forwards to the base font; with ShouldSerializeFont and ResetFont it lets the designer
        /// compare against the font captured in the constructor.
        /// </summary>
        public override Font Font
        {
            get => base.Font;
            set => base.Font = value;
        }
        /// <summary>
        /// Follows the designer's ShouldSerialize naming pattern, so the font is written to
        /// designer code only when it differs from _defaultFont.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return !Font.Equals(_defaultFont);
        }
        public override void ResetFont()
        {
            Font = _defaultFont;
        }

        /// <summary>
        /// Working set shared by RefreshControls and every change handler: handlers write to all
        /// items, while enabling decisions read only item 0.
        /// </summary>
        private IList<ICleanupBackupParams> _cleanupBackupParams = new List<ICleanupBackupParams>();
        private bool _readOnly;
        private readonly Font _defaultFont;
        /// <summary>
        /// Starts true because InitializeComponent sets _cbCleanup.Checked, which raises
        /// CheckedChanged before any data exists; field initializers run before the constructor
        /// body, so that event is ignored.
        /// </summary>
        private bool _inRefresh = true;

        #endregion
        
        #region  Constructor

        public CleanupBackupControl()
        {
            InitializeComponent();
            // Captured after InitializeComponent, so the default is the font the control has once
            // the designer settings are applied.
            _defaultFont = Font;
        }

        #endregion

        #region  Public Methods

        private void DisposePrivate()
        {
            _defaultFont.Dispose();
        }

        public void RefreshControls(object sender,
            CleanupBackupParamsEventArgs e)
        {
            // A true result re-posts this same call to the UI thread with BeginInvoke and returns
            // at once; a result with no value ends the call without touching the controls; only
            // false continues on the current thread.
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                BeginInvoke(new CleanupBackupParamsEventHandler(RefreshControls),
                    this, e);
                return;
            }
            if (invokeRequired.HasValue == false)
            {
                return;
            }

            try
            {
                // Must be set before any control value changes, otherwise the change events raised
                // by FillControlsWithData would write the loaded values back into the items.
                _inRefresh = true;

                // The list object is rebuilt, but the items themselves are the caller's objects,
                // so later handler writes change the caller's parameters directly.
                _cleanupBackupParams.Clear();
                foreach (ICleanupBackupParams s in e.CleanupBackupParams)
                {
                    _cleanupBackupParams.Add(s);
                }

                if (_cleanupBackupParams.Count == 0)
                {
                    Enabled = false;
                }

                // The controls always show the first item's values; when several items differ they
                // still show item 0, but the panel is disabled further down.
                FillControlsWithData(_cleanupBackupParams[0]);
                if (_cleanupBackupParams.Count == 1)
                {
                    Enabled = true;
                    EnableControlsForData(_cleanupBackupParams[0]);
                }

                // With several items, editing is allowed only if every item matches item 0 on the
                // nine settings compared below.
                if (_cleanupBackupParams.Count > 1)
                {
                    ICleanupBackupParams data = _cleanupBackupParams[0];
                    bool changes = false;
                    for (int i = 1; i < _cleanupBackupParams.Count; i++)
                    {
                        // Example: two items with DeleteFileTime 60 and 30 make changes true and
                        // the loop stops, so the panel is disabled. The min, max and unit fields
                        // are not compared, so items that differ only there count as equal.
                        if (data.BackupDeleteFileTime != _cleanupBackupParams[i].BackupDeleteFileTime ||
                            data.BackupPrefix != _cleanupBackupParams[i].BackupPrefix ||
                            data.BackupSuffix != _cleanupBackupParams[i].BackupSuffix ||
                            data.DeleteFile != _cleanupBackupParams[i].DeleteFile ||
                            data.DeleteFileTime != _cleanupBackupParams[i].DeleteFileTime ||
                            data.DeleteFromBackupFolder != _cleanupBackupParams[i].DeleteFromBackupFolder ||
                            data.DestinationFolder != _cleanupBackupParams[i].DestinationFolder ||
                            data.DoBackup != _cleanupBackupParams[i].DoBackup ||
                            data.Overwrite != _cleanupBackupParams[i].Overwrite)
                        {
                            changes = true;
                            break;
                        }
                    }
                    if (changes)
                    {
                        Enabled = false;
                    }
                    else
                    {
                        Enabled = true;
                        EnableControlsForData(_cleanupBackupParams[0]);
                    }
                }

                // Cleared on the normal path so that user edits from now on reach the handlers.
                _inRefresh = false;
            }
            catch
            {
                // Cleared here too, so an exception during loading does not leave every handler
                // blocked.
                _inRefresh = false;
            }
        }

        #endregion

        #region  Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed resources, the captured default font and the designer's components, are
            // released only when called from Dispose rather than from a finalizer.
            if (disposing)
            {
                DisposePrivate();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region  Private Methods

        /// <summary>
        /// Copies one item into the controls; the two radio buttons are set explicitly to opposite
        /// values so both always reflect Overwrite, and each time field takes its value, range and
        /// unit text from the item.
        /// </summary>
        private void FillControlsWithData(ICleanupBackupParams data)
        {
            _cbBackup.Checked = data.DoBackup;
            _cbCleanup.Checked = data.DeleteFile;
            _cbDeleteBackupFiles.Checked = data.DeleteFromBackupFolder;
            _odBackupPath.folderName = data.DestinationFolder;
            _rbNumber.Checked = !data.Overwrite;
            _rbOverwrite.Checked = data.Overwrite;
            _nudBackupFilesDeleteTime.Value = data.BackupDeleteFileTime;
            _nudBackupFilesDeleteTime.MaxVal = data.BackupDeleteFileTimeMax;
            _nudBackupFilesDeleteTime.MinVal = data.BackupDeleteFileTimeMin;
            // The unit text after the number comes from the item's time unit, replacing the
            // designer's default text.
            _nudBackupFilesDeleteTime.DisplayString = TimeUnitString.GetTimeUnitString(data.BackupDeleteFileTimeUnit);
            _nudCleanupProcessedFilesTime.Value = data.DeleteFileTime;
            _nudCleanupProcessedFilesTime.MaxVal = data.DeleteFileTimeMax;
            _nudCleanupProcessedFilesTime.MinVal = data.DeleteFileTimeMin;
            _nudCleanupProcessedFilesTime.DisplayString =
                TimeUnitString.GetTimeUnitString(data.DeleteFileTimeUnit);
            _tbPrefix.Text = data.BackupPrefix;
            _tbSuffix.Text = data.BackupSuffix;
        }

        /// <summary>
        /// Applies the read-only flag uniformly to every editing control, without regard to the
        /// loaded data.
        /// </summary>
        private void EnableDisable()
        {
            _cbCleanup.Enabled = !_readOnly;
            _nudCleanupProcessedFilesTime.Enabled = !_readOnly;
            _lblCopyFiles.Enabled = !_readOnly;
            _odBackupPath.Enabled = !_readOnly;
            _lblPrefix.Enabled = !_readOnly;
            _lblSuffix.Enabled = !_readOnly;
            _tbPrefix.Enabled = !_readOnly;
            _tbSuffix.Enabled = !_readOnly;
            _rbOverwrite.Enabled = !_readOnly;
            _rbNumber.Enabled = !_readOnly;
            _cbDeleteBackupFiles.Enabled = !_readOnly;
            _nudBackupFilesDeleteTime.Enabled = !_readOnly;
            _cbBackup.Enabled = !_readOnly;
        }

        /// <summary>
        /// Enables controls according to dependencies in the data: the cleanup time only when
        /// DeleteFile is set, every backup control only when DoBackup is set, and the backup delete
        /// time only when DoBackup and DeleteFromBackupFolder are both set.
        /// </summary>
        private void EnableControlsForData(ICleanupBackupParams data)
        {
            if (_readOnly == false)
            {
                _cbCleanup.Enabled = true;
                _nudCleanupProcessedFilesTime.Enabled = (data.DeleteFile);
                _cbBackup.Enabled = true;
                _lblCopyFiles.Enabled = true;
                _odBackupPath.Enabled = data.DoBackup;
                _lblPrefix.Enabled = _lblSuffix.Enabled = data.DoBackup;
                _tbPrefix.Enabled = _tbSuffix.Enabled = data.DoBackup;
                _rbNumber.Enabled = _rbOverwrite.Enabled = data.DoBackup;
                _cbDeleteBackupFiles.Enabled = data.DoBackup;
                _nudBackupFilesDeleteTime.Enabled = data.DoBackup && data.DeleteFromBackupFolder;
            }
            else
            {
                // In read-only mode everything stays disabled except the folder picker, which is
                // re-enabled when backup is checked but the current folder name is reported
                // invalid.
                if (_odBackupPath.FolderNameValid == false && _cbBackup.Checked)
                {
                    _odBackupPath.Enabled = true;
                }
            }
        }

        #endregion

        #region  Events

        /// <summary>
        /// Every handler below follows the same pattern: skip while refreshing, copy the control's
        /// value into each item, and swallow any exception so a failed write leaves the UI
        /// unchanged.
        /// </summary>
        private void _cbCleanup_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh == false)
            {
                try
                {
                    for (int i = 0, cleanup = _cleanupBackupParams.Count; i < cleanup; i++)
                    {
                        _cleanupBackupParams[i].DeleteFile = _cbCleanup.Checked;
                    }
                    // Re-evaluates enabling from item 0, which has just received the new value;
                    // unchecking cleanup, for example, disables the cleanup time field.
                    EnableControlsForData(_cleanupBackupParams[0]);
                }
                catch
                { }
            }
        }

        private void _nudCleanupProcessedFilesTime_DoubleChanged(object sender, 
            QUARORIO.Controls.EventArgsDoubleValue e)
        {
            if (_inRefresh == false)
            {
                try
                {
                    for (int i = 0, cleanup = _cleanupBackupParams.Count; i < cleanup; i++)
                    {
                        // The double value is cast to int, which truncates; the designer sets zero
                        // decimal places, so normally no fraction is lost.
                        _cleanupBackupParams[i].DeleteFileTime = 
                            (int)_nudCleanupProcessedFilesTime.Value;
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Toggling backup changes which backup controls are enabled, so enabling is recomputed
        /// after all items are updated.
        /// </summary>
        private void _cbBackup_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh == false)
            {
                try
                {
                    for (int i = 0, cleanup = _cleanupBackupParams.Count; i < cleanup; i++)
                    {
                        _cleanupBackupParams[i].DoBackup = _cbBackup.Checked;
                    }

                    EnableControlsForData(_cleanupBackupParams[0]);
                }
                catch
                { }
            }
        }

        private void _odBackupPath_FolderNameChanged(object sender, EventArgs e)
        {
            if (_inRefresh == false)
            {
                try
                {
                    for (int i = 0, cleanup = _cleanupBackupParams.Count; i < cleanup; i++)
                    {
                        // The folder picker's current text is written to every item.
                        _cleanupBackupParams[i].DestinationFolder = _odBackupPath.folderName;
                    }
                }
                catch
                { }
            }
        }

        private void _tbPrefix_TextChanged(object sender, EventArgs e)
        {
            if (_inRefresh == false)
            {
                try
                {
                    for (int i = 0, cleanup = _cleanupBackupParams.Count; i < cleanup; i++)
                    {
                        _cleanupBackupParams[i].BackupPrefix = _tbPrefix.Text;
                    }
                }
                catch
                { }
            }
        }
        
        private void _tbSuffix_TextChanged(object sender, EventArgs e)
        {
            if (_inRefresh == false)
            {
                try
                {
                    for (int i = 0, cleanup = _cleanupBackupParams.Count; i < cleanup; i++)
                    {
                        _cleanupBackupParams[i].BackupSuffix = _tbSuffix.Text;
                    }
                }
                catch
                { }
            }
        }
        
        /// <summary>
        /// Overwrite follows this radio button directly; checking it gives true to every item.
        /// </summary>
        private void _rbOverwrite_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh == false)
            {
                try
                {
                    for (int i = 0, cleanup = _cleanupBackupParams.Count; i < cleanup; i++)
                    {
                        _cleanupBackupParams[i].Overwrite = _rbOverwrite.Checked;
                    }
                }
                catch
                { }
            }
        }
        
        /// <summary>
        /// Stores the complement, so checking the number option sets Overwrite to false on every
        /// item.
        /// </summary>
        private void _rbNumber_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh == false)
            {
                try
                {
                    for (int i = 0, cleanup = _cleanupBackupParams.Count; i < cleanup; i++)
                    {
                        _cleanupBackupParams[i].Overwrite = !_rbNumber.Checked;
                    }
                }
                catch
                { }
            }
        }

        private void _cbDeleteBackupFiles_CheckedChanged(object sender, EventArgs e)
        {
            if (_inRefresh == false)
            {
                try
                {
                    for (int i = 0, cleanup = _cleanupBackupParams.Count; i < cleanup; i++)
                    {
                        _cleanupBackupParams[i].DeleteFromBackupFolder = 
                            _cbDeleteBackupFiles.Checked;
                    }
                    // Recomputed here because the backup delete time field depends on this flag
                    // together with DoBackup.
                    EnableControlsForData(_cleanupBackupParams[0]);
                }
                catch
                { }
            }
        }

        private void _nudBackupFilesDeleteTime_DoubleChanged(object sender, 
            QUARORIO.Controls.EventArgsDoubleValue e)
        {
            if (_inRefresh == false)
            {
                try
                {
                    for (int i = 0, cleanup = _cleanupBackupParams.Count; i < cleanup; i++)
                    {
                        // The cast to int truncates any fractional minutes before the value is
                        // stored.
                        _cleanupBackupParams[i].BackupDeleteFileTime = 
                            (int)_nudBackupFilesDeleteTime.Value;
                    }
                }
                catch
                { }
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries the list of parameter items that RefreshControls loads; the property setter allows
    /// the list to be replaced after construction.
    /// </summary>
    public class CleanupBackupParamsEventArgs : EventArgs
    {
        private IList<ICleanupBackupParams> _cleanupBackupParams;
        public CleanupBackupParamsEventArgs(IList<ICleanupBackupParams> cleanupBackupParams): base()
        {
            _cleanupBackupParams = cleanupBackupParams;
        }
        public IList<ICleanupBackupParams> CleanupBackupParams
        {
            get => _cleanupBackupParams;
            set => _cleanupBackupParams = value;
        }
    }
}
