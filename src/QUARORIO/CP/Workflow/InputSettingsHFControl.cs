/*
 * Edits one hotfolder's input settings and writes each change to that hotfolder as it happens. The
 * constructor lays the controls out in a three-column table (caption, control, optional browse
 * button) and wires their events to ControlValueChanged and the two browse handlers.
 * RefreshControls loads the hotfolder under the _refreshing flag, so the events raised while
 * loading are not saved back. Text boxes are saved when they lose focus, and check boxes and
 * number fields on every change. UpdateEnabledStates makes the depth and printer fields depend on
 * their check boxes, both when loading and after each change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.Dialog;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;

namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// The hotfolder dialog's input settings page: name and folder of the hotfolder, subfolder
    /// search and its depth, which file times to ignore, the wait before processing and the
    /// Windows printer (spooler name and PPD file) the hotfolder can be published as. Every
    /// change is written to the hotfolder at once; a hotfolder update reloads the page.
    /// </summary>
    public class InputSettingsHFControl : UserControl, IDialogControlInit<IWorkflowElement>, IControlExtender
    {
        /// <summary>
        /// Stored in the hotfolder's SubFolderType. Only the exact unlimited string ticks the
        /// Unlimited box; any other value leaves it unticked.
        /// </summary>
        private const string UnlimitedSubfolderSearch = "UnlimitedSubfolderSearch";
        private const string LimitedSubfolderSearch = "LimitedSubfolderSearch";

        /// <summary>
        /// A new identifier for each instance, returned by ControlID.
        /// </summary>
        private readonly Guid _controlID = Guid.NewGuid();
        /// <summary>
        /// Starts empty and gets UpdateGroup.HotFolder in the constructor; the setter replaces the
        /// whole list.
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        private bool _uiCheckerEnable;
        private IDialogController<IWorkflowElement> _dialogController;
        /// <summary>
        /// True only while RefreshControls fills the controls; ControlValueChanged then writes
        /// nothing.
        /// </summary>
        private bool _refreshing;

        private readonly TableLayoutPanel _table;
        private readonly TextBox _name;
        private readonly TextBox _path;
        private readonly Button _browsePath;
        private readonly TextBox _hotfolderType;
        private readonly CheckBox _searchSubfolder;
        private readonly CheckBox _unlimitedDepth;
        private readonly NumericUpDown _depth;
        private readonly CheckBox _ignoreCreationTime;
        private readonly CheckBox _ignoreModifiedTime;
        private readonly NumericUpDown _waitBeforeProcessing;
        private readonly CheckBox _winNTPrinter;
        private readonly TextBox _spoolerName;
        private readonly TextBox _ppdFile;
        private readonly Button _browsePPD;

        public InputSettingsHFControl()
        {
            _groupIDList.Add(UpdateGroup.HotFolder);

            // Three columns: fixed caption, stretching control and a fixed column for the optional
            // browse button.
            _table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 3, AutoSize = true, Padding = new Padding(10) };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));

            _name = new TextBox { Dock = DockStyle.Fill };
            _path = new TextBox { Dock = DockStyle.Fill };
            _browsePath = new Button { Text = "...", Width = 30 };
            // Read-only display of the hotfolder's type; it is filled only by RefreshControls.
            _hotfolderType = new TextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = Color.White };
            _searchSubfolder = new CheckBox { Text = Resources.SearchSubfolder, AutoSize = true };
            _unlimitedDepth = new CheckBox { Text = Resources.Unlimited, AutoSize = true };
            // Depth ranges from 1 to 99; stored values outside this range are clamped when loaded.
            _depth = new NumericUpDown { Minimum = 1, Maximum = 99, Width = 80 };
            _ignoreCreationTime = new CheckBox { Text = Resources.IgnoreCreation, AutoSize = true };
            _ignoreModifiedTime = new CheckBox { Text = Resources.IgnoreModified, AutoSize = true };
            // From 0 to 30, with the caption "min".
            _waitBeforeProcessing = new NumericUpDown { Minimum = 0, Maximum = 30, Width = 80 };
            _winNTPrinter = new CheckBox { Text = Resources.SpoolerName, AutoSize = true };
            _spoolerName = new TextBox { Dock = DockStyle.Fill };
            // Read-only, so the PPD file changes only through the browse button.
            _ppdFile = new TextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = Color.White };
            _browsePPD = new Button { Text = "...", Width = 30 };

            AddRow(Resources.Name, _name, null);
            AddRow(Resources.Hotfolder_InputSettings_TabTitle, _path, _browsePath);
            AddRow(string.Empty, _hotfolderType, null);
            AddRow(string.Empty, _searchSubfolder, null);
            AddRow(Resources.Depth, _depth, null);
            AddRow(string.Empty, _unlimitedDepth, null);
            AddRow(string.Empty, _ignoreCreationTime, null);
            AddRow(string.Empty, _ignoreModifiedTime, null);
            AddRow("min", _waitBeforeProcessing, null);
            AddRow(string.Empty, _winNTPrinter, null);
            AddRow(Resources.SpoolerName, _spoolerName, null);
            AddRow(Resources.PPD, _ppdFile, _browsePPD);

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Controls.Add(_table);

            // Text boxes use Leave, so a value is saved once focus leaves the box and not on each
            // keystroke.
            _name.Leave += ControlValueChanged;
            _path.Leave += ControlValueChanged;
            _spoolerName.Leave += ControlValueChanged;
            _searchSubfolder.CheckedChanged += ControlValueChanged;
            _unlimitedDepth.CheckedChanged += ControlValueChanged;
            _depth.ValueChanged += ControlValueChanged;
            _ignoreCreationTime.CheckedChanged += ControlValueChanged;
            _ignoreModifiedTime.CheckedChanged += ControlValueChanged;
            _waitBeforeProcessing.ValueChanged += ControlValueChanged;
            _winNTPrinter.CheckedChanged += ControlValueChanged;
            // The browse buttons have their own handlers because they open dialogs rather than
            // edit a value.
            _browsePath.Click += BrowsePathClick;
            _browsePPD.Click += BrowsePPDClick;
        }

        private void AddRow(string caption, Control control, Control extra)
        {
            // RowCount is the index of the next free row and is raised afterwards, so rows appear
            // in call order.
            _table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, _table.RowCount);
            _table.Controls.Add(control, 1, _table.RowCount);
            if (extra != null)
            {
                // Only rows given an extra control fill the third column.
                _table.Controls.Add(extra, 2, _table.RowCount);
            }
            _table.RowCount++;
        }

        #region IControlExtender

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { _groupIDList = value; }
        }

        public bool UICheckerEnable
        {
            get { return _uiCheckerEnable; }
            set { _uiCheckerEnable = value; }
        }

        public void UpdateData(List<Guid> filter)
        {
            // The filter is ignored; every call reloads the whole page.
            RefreshControls(this, EventArgs.Empty);
        }

        #endregion

        #region IDialogControlInit

        public void Init(IDialogController<IWorkflowElement> controller)
        {
            // Until this is set, GetHotfolder returns null and refreshing, change handling and PPD
            // browsing do nothing.
            _dialogController = controller;
            RefreshControls(this, EventArgs.Empty);
        }

        public void Activate()
        {
            // Both checks make Activate and DeActivate no-ops before Init; DeActivate undoes this
            // LogIn with LogOut.
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogIn(this);
            }
        }

        public void DeActivate()
        {
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogOut(this);
            }
        }

        #endregion

        private IHotfolder GetHotfolder()
        {
            // Null when there is no controller yet or the data root is not an IHotfolder.
            return _dialogController == null ? null : _dialogController.SelectionProvider.DataRoot as IHotfolder;
        }

        private static string GetHotfolderTypeText(HotfolderType hotfolderType)
        {
            switch (hotfolderType)
            {
                case HotfolderType.Regular:
                    return Resources.InputSettingsHFControl_HotfolderTypeRegular;
                case HotfolderType.SmartHotfolder:
                    return Resources.InputSettingsHFControl_HotfolderTypeSmartHotfolder;
                case HotfolderType.Automation:
                    return Resources.InputSettingsHFControl_HotfolderTypeAutomation;
                default:
                    // Any other value shows the enum's own ToString text.
                    return hotfolderType.ToString();
            }
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            // Only a true result marshals the call to the control's thread through BeginInvoke;
            // null or false runs here.
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            IHotfolder hotfolder = GetHotfolder();
            if (hotfolder == null)
            {
                return;
            }

            // The stored values are shown without being written back.
            _refreshing = true;
            try
            {
                _name.Text = hotfolder.Name;
                _path.Text = hotfolder.Path;
                _hotfolderType.Text = GetHotfolderTypeText(hotfolder.HotfolderType);
                _searchSubfolder.Checked = hotfolder.SearchSubFolder;
                // For example, a SubFolderType of "LimitedSubfolderSearch" leaves Unlimited
                // unticked, so Depth is enabled if subfolder search is on.
                _unlimitedDepth.Checked = hotfolder.SubFolderType == UnlimitedSubfolderSearch;
                // Clamped because NumericUpDown throws for a Value outside Minimum and Maximum; a
                // stored depth of 0 shows as 1.
                _depth.Value = Math.Max(_depth.Minimum, Math.Min(_depth.Maximum, hotfolder.Recursive));
                _ignoreCreationTime.Checked = hotfolder.IgnoreCreationTime;
                _ignoreModifiedTime.Checked = hotfolder.IgnoreModificationTime;
                _waitBeforeProcessing.Value = Math.Max(_waitBeforeProcessing.Minimum, Math.Min(_waitBeforeProcessing.Maximum, hotfolder.WaitBeforeProcessing));
                _winNTPrinter.Checked = hotfolder.UseNTPrinter;
                _spoolerName.Text = hotfolder.NTSpooler;
                // An empty or null PPD path shows the localized None text instead of a blank box.
                _ppdFile.Text = string.IsNullOrEmpty(hotfolder.PPDFile) ? Resources.None : hotfolder.PPDFile;
                // Called inside the flagged block so enabled states match the loaded values before
                // editing starts.
                UpdateEnabledStates();
            }
            finally
            {
                _refreshing = false;
            }

            // Outside administrator mode the page shows the settings but can't change them.
            _table.Enabled = _dialogController.CPSystem.AdminMode;
        }

        private void UpdateEnabledStates()
        {
            // Depth is editable only when subfolders are searched and Unlimited is not ticked. For
            // example, search on and Unlimited off enables it, while Unlimited on disables it.
            _unlimitedDepth.Enabled = _searchSubfolder.Checked;
            _depth.Enabled = _searchSubfolder.Checked && !_unlimitedDepth.Checked;
            // Spooler name and PPD browsing depend on the printer check box.
            _spoolerName.Enabled = _winNTPrinter.Checked;
            _browsePPD.Enabled = _winNTPrinter.Checked;
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            // This runs before the refresh check, so enabled states follow the check boxes even
            // while loading.
            UpdateEnabledStates();

            IHotfolder hotfolder = GetHotfolder();
            // Events raised by RefreshControls stop here; otherwise every loaded value would be
            // written straight back.
            if (_refreshing || hotfolder == null)
            {
                return;
            }

            // Each event writes only its own setting. The text fields are written only when they
            // differ, and the path goes through SetPath rather than a property.
            if (sender == _name && hotfolder.Name != _name.Text)
                hotfolder.Name = _name.Text;
            else if (sender == _path && hotfolder.Path != _path.Text)
                hotfolder.SetPath(_path.Text);
            else if (sender == _spoolerName && hotfolder.NTSpooler != _spoolerName.Text)
                hotfolder.NTSpooler = _spoolerName.Text;
            else if (sender == _searchSubfolder)
                hotfolder.SearchSubFolder = _searchSubfolder.Checked;
            else if (sender == _unlimitedDepth)
                hotfolder.SubFolderType = _unlimitedDepth.Checked ? UnlimitedSubfolderSearch : LimitedSubfolderSearch;
            else if (sender == _depth)
                hotfolder.Recursive = (int)_depth.Value;
            else if (sender == _ignoreCreationTime)
                hotfolder.IgnoreCreationTime = _ignoreCreationTime.Checked;
            else if (sender == _ignoreModifiedTime)
                hotfolder.IgnoreModificationTime = _ignoreModifiedTime.Checked;
            else if (sender == _waitBeforeProcessing)
                hotfolder.WaitBeforeProcessing = (int)_waitBeforeProcessing.Value;
            else if (sender == _winNTPrinter)
            {
                hotfolder.UseNTPrinter = _winNTPrinter.Checked;
                // A published printer without a spooler name takes the hotfolder's name.
                if (_winNTPrinter.Checked && string.IsNullOrEmpty(hotfolder.NTSpooler))
                {
                    // Setting Text does not raise Leave, so updating the box here starts no second
                    // save.
                    hotfolder.NTSpooler = hotfolder.Name;
                    _spoolerName.Text = hotfolder.Name;
                }
            }
        }

        private void BrowsePathClick(object sender, EventArgs e)
        {
            // Opens at the path currently typed in.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = _path.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _path.Text = dialog.SelectedPath;
                    // Called directly because setting Text by code does not raise the Leave event
                    // that normally saves the path.
                    ControlValueChanged(_path, EventArgs.Empty);
                }
            }
        }

        private void BrowsePPDClick(object sender, EventArgs e)
        {
            // Without a hotfolder the dialog is never shown.
            IHotfolder hotfolder = GetHotfolder();
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "PPD (*.ppd)|*.ppd" })
            {
                if (hotfolder != null && dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The path is saved here rather than through ControlValueChanged, so it needs
                    // no refresh check and is never compared first.
                    hotfolder.PPDFile = dialog.FileName;
                    _ppdFile.Text = dialog.FileName;
                }
            }
        }
    }
}
