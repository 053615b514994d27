/*
 * Shows a workflow's general settings in a table and writes each edit back to the workflow that
 * the dialog controller's selection provider holds as its data root. Init stores the controller
 * and loads the controls. Activate and DeActivate log the page in and out of the controller's GUI
 * updater, and while logged in every UpdateData call reloads the whole page. The five controls
 * share one change handler, which works out the property to write from the sender. The _refreshing
 * flag keeps the handler from writing values back while the page itself is loading them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.Dialog;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// The workflow dialog's general input page: the workflow's name, which pages of a document it
    /// takes, its priority (1 to 10), the number of copies and whether nesting uses the job's
    /// copies. Changes go to the workflow at once; a workflow update reloads the page.
    /// </summary>
    public class GeneralInputSettingsWFCtrl : UserControl, IDialogControlInit<IWorkflowElement>, IControlExtender
    {
        /// <summary>
        /// A new ID for each instance, handed out through ControlID.
        /// </summary>
        private readonly Guid _controlID = Guid.NewGuid();
        /// <summary>
        /// The update groups this page answers to. The constructor adds Workflow_Common, and the
        /// GroupIDList setter can replace the whole list.
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        private IDialogController<IWorkflowElement> _dialogController;
        /// <summary>
        /// True only while RefreshControls assigns values. Those assignments raise the change
        /// events, and without this flag the handler would write the same values straight back into
        /// the workflow.
        /// </summary>
        private bool _refreshing;

        private readonly TableLayoutPanel _table;
        private readonly TextBox _name;
        private readonly ComboBox _subset;
        private readonly TrackBar _priority;
        private readonly Label _priorityValue;
        private readonly NumericUpDown _copies;
        private readonly CheckBox _jobCopiesForNesting;

        public GeneralInputSettingsWFCtrl()
        {
            _groupIDList.Add(UpdateGroup.Workflow_Common);

            // The first column holds the captions, the middle one fills the remaining width, and
            // the narrow third column holds the priority's value label.
            _table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 3, AutoSize = true, Padding = new Padding(10) };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));

            _name = new TextBox { Dock = DockStyle.Fill, BackColor = Color.White, ForeColor = Color.Black };
            _subset = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
            // The order of these items must follow the Subset enum's numbering. The refresh uses
            // (int)workflow.Subset as the list index, and the handler casts the index back to
            // Subset.
            _subset.Items.Add(Resources.Dialog_PageSelection_Subset_AllPages);
            _subset.Items.Add(Resources.Dialog_PageSelection_Subset_EvenPagesOnly);
            _subset.Items.Add(Resources.Dialog_PageSelection_Subset_OddPagesOnly);
            // LargeChange is 1, so page keys and clicks on the bar move the priority one step at a
            // time.
            _priority = new TrackBar { Minimum = 1, Maximum = 10, LargeChange = 1, Dock = DockStyle.Fill };
            _priorityValue = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            // Copies run from 1 to 999, and the refresh clamps workflow values outside that range.
            _copies = new NumericUpDown { Minimum = 1, Maximum = 999, Width = 80 };
            _jobCopiesForNesting = new CheckBox { Text = Resources.Copies, AutoSize = true };

            AddRow(Resources.Name, _name, null);
            AddRow(string.Empty, _subset, null);
            AddRow(Resources.Priority, _priority, _priorityValue);
            AddRow(Resources.Copies, _copies, null);
            AddRow(string.Empty, _jobCopiesForNesting, null);

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Controls.Add(_table);

            // The name is written when the text box loses focus, not on each keystroke, so the
            // workflow gets one update per edit.
            _name.Leave += ControlValueChanged;
            _subset.SelectedIndexChanged += ControlValueChanged;
            _priority.ValueChanged += ControlValueChanged;
            _copies.ValueChanged += ControlValueChanged;
            _jobCopiesForNesting.CheckedChanged += ControlValueChanged;
        }

        /// <summary>
        /// Puts the caption in column 0, the control in column 1 and the optional extra in column
        /// 2, all on row RowCount. It then moves to the next row, so rows appear in the order of
        /// the calls.
        /// </summary>
        private void AddRow(string caption, Control control, Control extra)
        {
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

        /// <summary>
        /// Always reports false, and assignments are ignored.
        /// </summary>
        public bool UICheckerEnable
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// The filter is not read, so any update reloads every control.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, EventArgs.Empty);
        }

        #endregion

        #region IDialogControlInit

        /// <summary>
        /// Until this runs, GetWorkflow returns null and both RefreshControls and the change
        /// handler do nothing.
        /// </summary>
        public void Init(IDialogController<IWorkflowElement> controller)
        {
            _dialogController = controller;
            RefreshControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// Logging in makes the GUI updater deliver UpdateData calls; DeActivate undoes this. Both
        /// do nothing if Init has not supplied a controller with an updater.
        /// </summary>
        public void Activate()
        {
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

        /// <summary>
        /// Returns null when there is no controller or when the data root is not an IWorkflow.
        /// Callers then skip their work.
        /// </summary>
        private IWorkflow GetWorkflow()
        {
            return _dialogController == null ? null : _dialogController.SelectionProvider.DataRoot as IWorkflow;
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            // When called from a thread other than the control's, the method posts itself to the
            // UI thread with BeginInvoke and returns. Only a result of true is posted; false or
            // null carry on here.
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            IWorkflow workflow = GetWorkflow();
            if (workflow == null)
            {
                return;
            }

            _refreshing = true;
            try
            {
                _name.Text = workflow.Name;
                _subset.SelectedIndex = (int)workflow.Subset;
                // The clamp only affects the display. For example, a stored priority of 15 shows
                // as 10 and 0 shows as 1. The workflow keeps its value, because _refreshing blocks
                // the write-back.
                _priority.Value = Math.Max(_priority.Minimum, Math.Min(_priority.Maximum, workflow.Priority));
                _priorityValue.Text = _priority.Value.ToString();
                // For example, a stored copy count of 0 shows as 1 without changing the workflow.
                _copies.Value = Math.Max(_copies.Minimum, Math.Min(_copies.Maximum, workflow.Copies));
                _jobCopiesForNesting.Checked = workflow.JobCopiesForNesting;
            }
            finally
            {
                _refreshing = false;
            }

            // Outside administrator mode the page shows the settings but can't change them.
            _table.Enabled = _dialogController.CPSystem.AdminMode;
        }

        /// <summary>
        /// The value label is updated before the guard, so it follows the track bar even during a
        /// refresh or when there is no workflow.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            _priorityValue.Text = _priority.Value.ToString();

            IWorkflow workflow = GetWorkflow();
            if (_refreshing || workflow == null)
            {
                return;
            }

            // Only the sender's property is written. The name check skips a write when focus
            // leaves without an edit. The subset check skips index -1, which means nothing is
            // selected.
            if (sender == _name && workflow.Name != _name.Text)
                workflow.Name = _name.Text;
            else if (sender == _subset && _subset.SelectedIndex >= 0)
                workflow.Subset = (Subset)_subset.SelectedIndex;
            else if (sender == _priority)
                workflow.Priority = _priority.Value;
            else if (sender == _copies)
                workflow.Copies = (int)_copies.Value;
            else if (sender == _jobCopiesForNesting)
                workflow.JobCopiesForNesting = _jobCopiesForNesting.Checked;
        }
    }
}
