/*
 * Shows a workflow's RIP settings in six controls and writes each change straight back to the
 * workflow's RipSettings object. The constructor builds the layout and routes every control event
 * to ControlValueChanged. Init stores the dialog controller and loads the values. Activate and
 * DeActivate register and unregister the page with the controller's GUI updater. A reload, whether
 * from Init or UpdateData, sets the _refreshing flag so that the values it loads are not written
 * back to the settings they came from.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.Types;
using QUARORIO.Dialog;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;

namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// The general page of the workflow's RIP settings: resolution and its unit, antialiasing
    /// (quality and filter) and whether Photoshop EPS files are ripped. Every change is written to
    /// the workflow's RipSettings at once; a RIP update reloads the page from them.
    /// </summary>
    public class GeneralRipPrinterSettingsWFCtrl : UserControl, IDialogControlInit<IWorkflowElement>, IControlExtender
    {
        /// <summary>
        /// A new identifier for each instance, returned by ControlID.
        /// </summary>
        private readonly Guid _controlID = Guid.NewGuid();
        /// <summary>
        /// Starts empty and gets UpdateGroup.RIP in the constructor; the setter replaces the whole
        /// list.
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        private bool _uiCheckerEnable;
        private IDialogController<IWorkflowElement> _dialogController;
        /// <summary>
        /// True only while RefreshControls copies stored values into the controls;
        /// ControlValueChanged then skips writing.
        /// </summary>
        private bool _refreshing;

        private readonly NumericUpDown _resolution;
        private readonly ComboBox _resolutionUnit;
        private readonly CheckBox _antialiasing;
        private readonly NumericUpDown _antialiasingQuality;
        private readonly ComboBox _antialiasingFilter;
        private readonly CheckBox _dontRipPhotoshopEps;

        public GeneralRipPrinterSettingsWFCtrl()
        {
            _groupIDList.Add(UpdateGroup.RIP);

            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

            // Whole numbers from 1 to 10000; RefreshControls clamps stored values into this range
            // because NumericUpDown throws when Value falls outside Minimum and Maximum.
            _resolution = new NumericUpDown { Minimum = 1, Maximum = 10000, DecimalPlaces = 0, Width = 120 };
            // Bound to the enum's values, so SelectedItem is a boxed ResolutionUnit that
            // ControlValueChanged casts back.
            _resolutionUnit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120, DataSource = Enum.GetValues(typeof(ResolutionUnit)) };
            _antialiasing = new CheckBox { Text = Resources.Antialiasing, AutoSize = true };
            _antialiasingQuality = new NumericUpDown { Minimum = 1, Maximum = 16, Width = 120 };
            _antialiasingFilter = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120, DataSource = Enum.GetValues(typeof(AntialiasFilter)) };
            _dontRipPhotoshopEps = new CheckBox { Text = Resources.DontRipPhotoshopFiles, AutoSize = true };

            AddRow(table, Resources.Resolution, _resolution);
            AddRow(table, Resources.ResolutionUnit, _resolutionUnit);
            // No caption, since the check box shows its own text.
            AddRow(table, string.Empty, _antialiasing);
            AddRow(table, Resources.Antialiasing_Quality, _antialiasingQuality);
            AddRow(table, Resources.Antialiasing, _antialiasingFilter);
            AddRow(table, string.Empty, _dontRipPhotoshopEps);

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Controls.Add(table);

            // All six controls share one handler, which tells them apart by sender.
            _resolution.ValueChanged += ControlValueChanged;
            _resolutionUnit.SelectedIndexChanged += ControlValueChanged;
            _antialiasing.CheckedChanged += ControlValueChanged;
            _antialiasingQuality.ValueChanged += ControlValueChanged;
            _antialiasingFilter.SelectedIndexChanged += ControlValueChanged;
            _dontRipPhotoshopEps.CheckedChanged += ControlValueChanged;
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control control)
        {
            // RowCount serves as the index of the next free row and is then raised, so rows appear
            // in the order AddRow is called.
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.RowCount);
            table.Controls.Add(control, 1, table.RowCount);
            table.RowCount++;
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

        public void Init(IDialogController<IWorkflowElement> iController)
        {
            // Until this is set, GetRipSettings returns null, so refreshing and change handling do
            // nothing.
            _dialogController = iController;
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

        private IRipProperties GetRipSettings()
        {
            // Null when there is no controller yet or the data root is not an IWorkflow.
            IWorkflow workflow = _dialogController == null ? null : _dialogController.SelectionProvider.DataRoot as IWorkflow;
            return workflow == null ? null : workflow.RipSettings;
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            // Only a true result marshals; BeginInvoke queues the same call on the control's
            // thread and returns at once, while null or false runs here.
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            IRipProperties ripSettings = GetRipSettings();
            if (ripSettings == null)
            {
                return;
            }

            // The stored values are shown without being written back.
            _refreshing = true;
            try
            {
                // For example, a stored resolution of 0 shows as 1 and one of 25000 shows as
                // 10000; the clamped value is not saved unless the user changes it.
                _resolution.Value = Math.Max(_resolution.Minimum, Math.Min(_resolution.Maximum, (decimal)ripSettings.Resolution));
                _resolutionUnit.SelectedItem = ripSettings.ResoulutionUnit;
                _antialiasing.Checked = ripSettings.Antialiasing;
                _antialiasingQuality.Value = Math.Max(_antialiasingQuality.Minimum, Math.Min(_antialiasingQuality.Maximum, ripSettings.AntialiasingQuality));
                _antialiasingFilter.SelectedItem = ripSettings.AntialiasingFilter;
                _dontRipPhotoshopEps.Checked = ripSettings.DontRipPhotoshopEps;

                // Quality and filter can be edited only while antialiasing is ticked.
                _antialiasingQuality.Enabled = _antialiasing.Checked;
                _antialiasingFilter.Enabled = _antialiasing.Checked;
            }
            finally
            {
                _refreshing = false;
            }

            // Outside administrator mode the page shows the settings but can't change them.
            Enabled = _dialogController.CPSystem.AdminMode;
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            // This runs before the refresh check, so the enabled state follows the check box even
            // during a reload.
            _antialiasingQuality.Enabled = _antialiasing.Checked;
            _antialiasingFilter.Enabled = _antialiasing.Checked;

            IRipProperties ripSettings = GetRipSettings();
            // Setting control values during a reload raises these events; without this check each
            // loaded value would be written straight back.
            if (_refreshing || ripSettings == null)
            {
                return;
            }

            // Each event writes only its own setting. Resolution is written only when it differs.
            // A combo box with no selection writes nothing.
            if (sender == _resolution && ripSettings.Resolution != (double)_resolution.Value)
                ripSettings.Resolution = (double)_resolution.Value;
            else if (sender == _resolutionUnit && _resolutionUnit.SelectedItem != null)
                ripSettings.ResoulutionUnit = (ResolutionUnit)_resolutionUnit.SelectedItem;
            else if (sender == _antialiasing)
                ripSettings.Antialiasing = _antialiasing.Checked;
            else if (sender == _antialiasingQuality)
                ripSettings.AntialiasingQuality = (int)_antialiasingQuality.Value;
            else if (sender == _antialiasingFilter && _antialiasingFilter.SelectedItem != null)
                ripSettings.AntialiasingFilter = (AntialiasFilter)_antialiasingFilter.SelectedItem;
            else if (sender == _dontRipPhotoshopEps)
                ripSettings.DontRipPhotoshopEps = _dontRipPhotoshopEps.Checked;
        }
    }
}
