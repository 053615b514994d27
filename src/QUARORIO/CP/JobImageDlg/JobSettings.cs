/*
 * A settings page that binds six controls to the job at the controller's data root.
 * RefreshControls copies the job's values into the controls, and ControlValueChanged writes back
 * only the control that raised the event. The _refreshing flag keeps the events raised by a
 * refresh from writing back. Text boxes commit when they lose focus; the track bar, number box and
 * check boxes commit on every value change. Init loads the page at once. While the page is active,
 * the GUI updater's Job_Common group reloads it through UpdateData, and refreshes from other
 * threads are posted to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.Dialog;
using QUARORIO.Tools.InvokeCheck;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.JobImageDlg
{
    /// <summary>
    /// The job dialog's settings page: the job's name and comment, its priority (1 to 10) and
    /// number of copies, and whether its images are placed automatically and the job finished
    /// after printing. Changes go to the job at once; an update reloads the page.
    /// </summary>
    public class JobSettings : UserControl, IDialogControlInit<IJobElement>, IControlExtender
    {
        /// <summary>
        /// A new ID for each instance.
        /// </summary>
        private readonly Guid _controlID = Guid.NewGuid();
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        private IDialogController<IJobElement> _dialogController;
        /// <summary>
        /// True only while RefreshControls copies values. The finally block resets it even when a
        /// setter throws.
        /// </summary>
        private bool _refreshing;

        private readonly TableLayoutPanel _table;
        private readonly TextBox _name;
        private readonly TextBox _comment;
        private readonly TrackBar _priority;
        private readonly Label _priorityValue;
        private readonly NumericUpDown _copies;
        private readonly CheckBox _autoPlacement;
        private readonly CheckBox _autoFinish;

        public JobSettings()
        {
            _groupIDList.Add(UpdateGroup.Job_Common);

            // Three columns: caption, control and an optional extra control. Columns one and three
            // have fixed widths of 160 and 40, and the middle one takes the rest.
            _table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 3, AutoSize = true, Padding = new Padding(10) };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));

            _name = new TextBox { Dock = DockStyle.Fill, BackColor = Color.White, ForeColor = Color.Black };
            _comment = new TextBox { Dock = DockStyle.Fill, Multiline = true, Height = 60, BackColor = Color.White, ForeColor = Color.Black };
            // With LargeChange 1, page keys also move one step. The range matches the clamp in
            // RefreshControls.
            _priority = new TrackBar { Minimum = 1, Maximum = 10, LargeChange = 1, Dock = DockStyle.Fill };
            _priorityValue = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            // Stored values outside 1 to 999 are clamped when shown.
            _copies = new NumericUpDown { Minimum = 1, Maximum = 999, Width = 80 };
            _autoPlacement = new CheckBox { Text = Resources.AutoPlacement, AutoSize = true };
            _autoFinish = new CheckBox { Text = "Auto finish", AutoSize = true };

            AddRow(Resources.JobName, _name, null);
            // An empty caption leaves the first column blank for the comment box and the two check
            // boxes.
            AddRow(string.Empty, _comment, null);
            AddRow(Resources.Priority, _priority, _priorityValue);
            AddRow(Resources.Copies, _copies, null);
            AddRow(string.Empty, _autoPlacement, null);
            AddRow(string.Empty, _autoFinish, null);

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Controls.Add(_table);

            // Leave instead of TextChanged writes a text once, when focus moves away, not on every
            // keystroke.
            _name.Leave += ControlValueChanged;
            _comment.Leave += ControlValueChanged;
            _priority.ValueChanged += ControlValueChanged;
            _copies.ValueChanged += ControlValueChanged;
            _autoPlacement.CheckedChanged += ControlValueChanged;
            _autoFinish.CheckedChanged += ControlValueChanged;
        }

        private void AddRow(string caption, Control control, Control extra)
        {
            // RowCount serves as the next free row index. For example, the third call (priority)
            // puts its caption, track bar and value label into row 2 and then raises RowCount to
            // 3.
            _table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, _table.RowCount);
            _table.Controls.Add(control, 1, _table.RowCount);
            if (extra != null)
            {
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
            // UI checking is always off here, and the setter ignores assignments.
            get { return false; }
            set { }
        }

        public void UpdateData(List<Guid> filter)
        {
            // The filter is ignored; every update reloads all controls.
            RefreshControls(this, EventArgs.Empty);
        }

        #endregion

        #region IDialogControlInit

        public void Init(IDialogController<IJobElement> controller)
        {
            _dialogController = controller;
            // The page loads at Init, before it is activated or logged in with the GUI updater.
            RefreshControls(this, EventArgs.Empty);
        }

        public void Activate()
        {
            // Does nothing before Init or when the controller has no GUI updater.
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

        private IJob GetJob()
        {
            // Null without a controller or when the data root isn't a job.
            return _dialogController == null ? null : _dialogController.SelectionProvider.DataRoot as IJob;
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            // The answer is nullable. Only true posts the call; false and null run it on the
            // calling thread.
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                // The same sender and arguments are posted, and the posted call passes the check
                // on the UI thread.
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            IJob job = GetJob();
            if (job == null)
            {
                // Without a job the controls keep their current values.
                return;
            }

            _refreshing = true;
            try
            {
                _name.Text = job.Name;
                _comment.Text = job.Comment;
                // The clamp keeps the track bar from throwing on out-of-range values: a stored
                // priority of 0 shows as 1 and 15 as 10. The job keeps its value until the control
                // is changed.
                _priority.Value = Math.Max(_priority.Minimum, Math.Min(_priority.Maximum, job.Priority));
                // Set explicitly because ValueChanged doesn't fire when the value stays the same.
                // For example, a first load with priority 1 leaves the track bar at its minimum of
                // 1, and the label would stay empty.
                _priorityValue.Text = _priority.Value.ToString();
                // The job's count is converted to decimal and clamped to 1..999, so 0 shows as 1.
                _copies.Value = Math.Max(_copies.Minimum, Math.Min(_copies.Maximum, job.Copies));
                _autoPlacement.Checked = job.AutoPlacement;
                _autoFinish.Checked = job.AutoFinish;
            }
            finally
            {
                _refreshing = false;
            }
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Updated before the _refreshing check, so the label follows the track bar during a
            // refresh too.
            _priorityValue.Text = _priority.Value.ToString();

            IJob job = GetJob();
            if (_refreshing || job == null)
            {
                return;
            }

            // Only the branch for the sending control runs. Text fields are compared first, so
            // leaving a field without editing writes nothing; the other controls always write.
            if (sender == _name && job.Name != _name.Text)
                job.Name = _name.Text;
            else if (sender == _comment && job.Comment != _comment.Text)
                job.Comment = _comment.Text;
            else if (sender == _priority)
                job.Priority = _priority.Value;
            else if (sender == _copies)
                job.Copies = (int)_copies.Value;
            else if (sender == _autoPlacement)
                job.AutoPlacement = _autoPlacement.Checked;
            else if (sender == _autoFinish)
                job.AutoFinish = _autoFinish.Checked;
        }
    }
}
