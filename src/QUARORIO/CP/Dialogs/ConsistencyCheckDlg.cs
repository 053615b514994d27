/*
 * Dialog that runs a fixed series of consistency checks one at a time, with one list row per
 * check. The checks raise events from their own threads. OnUI marshals each event to the UI thread
 * and finds the row by the check's index in _checks. Start launches only the first check.
 * CheckFinished starts each following one, using _current as the shared cursor. Closing the form
 * stops the running check and ends the chain.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.ConsistencyCheck;
using QUARORIO.CPTypes.System;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Runs the consistency checks one after another and shows, per data type, the database
    /// entries, the inconsistencies and the progress, with the messages of the items found.
    /// </summary>
    public class ConsistencyCheckDlg : Form
    {
        /// <summary>
        /// The array order is both the run order and the row order of _checkItems.
        /// </summary>
        private readonly IConsistencyCheck[] _checks;
        private readonly ListView _checkItems = new ListView { Name = "_checkItems", View = View.Details, FullRowSelect = true, Dock = DockStyle.Top, Height = 230 };
        private readonly ListBox _errorLog = new ListBox { Name = "_errorLog", Dock = DockStyle.Fill, HorizontalScrollbar = true };
        private readonly Label _info = new Label { Name = "_info", Dock = DockStyle.Bottom, Height = 24 };
        private readonly Button _start = new Button { Name = "_start", Text = Resources.ConsistencyCheck_ButtonStart, AutoSize = true };
        private readonly Button _close = new Button { Name = "_close", Text = Resources.ConsistencyCheck_AbortAndClose, AutoSize = true };
        /// <summary>
        /// Index of the running check, or -1 when no run is active or the form is closing.
        /// </summary>
        private int _current = -1;

        public ConsistencyCheckDlg(ICPSystem cpSystem)
        {
            IConsistencyCheckEnvironment env = new ConsistencyCheckEnvironment(cpSystem);
            _checks = new IConsistencyCheck[] { new DatabaseCheck(env), new StandardCheck(env), new SpotcolorCheck(env), new CalibrationSetCheck(env),
                new PrinterCalibrationsCheck(env), new ControlStripCheck(env), new CombinedChartCheck(env), new HotfolderWorkflowCheck(env), new LabelTemplatesCheck(env) };
            // Must have the same length and order as _checks, because row i is labelled names[i]
            // and updated for check i.
            string[] names = { Resources.ConsistencyCheck_CheckItemsListView_Database, Resources.ConsistencyCheck_CheckItemsListView_Standards,
                Resources.ConsistencyCheck_CheckItemsListView_SpotcolorDatabase, Resources.ConsistencyCheck_CheckItemsListView_Calibrations,
                Resources.ConsistencyCheck_CheckItemsListView_PrinterCalibration, Resources.ConsistencyCheck_CheckItemsListView_Strips,
                Resources.ConsistencyCheck_CheckItemsListView_TestChart, Resources.ConsistencyCheck_CheckItemsListView_HotfolderWorkflow,
                Resources.ConsistencyCheck_CheckItemsListView_LabelTemplates };

            Text = Resources.ConsistencyCheck_DialogTitle;
            Size = new Size(760, 560);
            StartPosition = FormStartPosition.CenterParent;
            _checkItems.Columns.Add(Resources.ConsistencyCheck_CheckItemsListView_DataType, 240);
            _checkItems.Columns.Add(Resources.ConsistencyCheck_CheckItemsListView_DBEntries, 140);
            _checkItems.Columns.Add(Resources.ConsistencyCheck_CheckItemsListView_Inconsistencies, 160);
            _checkItems.Columns.Add(Resources.ConsistencyCheck_CheckItemsListView_Progress, 160);
            for (int i = 0; i < _checks.Length; i++)
            {
                _checkItems.Items.Add(new ListViewItem(new[] { names[i], "", "", "" }));
                // The row's subitems are 1 for DB entries, 2 for inconsistencies and 3 for
                // progress; 0 is the name.
                _checks[i].DBEntriesSet += (s, e) => OnUI(s, row => row.SubItems[1].Text = e.NumberOfDBEntries.ToString());
                _checks[i].ProgressChanged += (s, e) => OnUI(s, row => row.SubItems[3].Text = e.Percent + " %");
                // The check clears its item list after the event, so the messages are taken here.
                _checks[i].InconsistentChanged += (s, e) =>
                {
                    // The count and the messages are copied now, because the queued UI update runs
                    // later.
                    int count = e.NumberOfInconsistentItems;
                    List<string> messages = e.InfoItems.ConvertAll(item => item.ShortMessage);
                    OnUI(s, row => ShowItems(row, count, messages));
                };
                // The row is not used; CheckFinished works from the sender and _current.
                _checks[i].CheckFinished += (s, e) => OnUI(s, row => CheckFinished(s));
            }

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(_close);
            buttons.Controls.Add(_start);
            Controls.Add(_errorLog);
            Controls.Add(new Label { Text = Resources.ConsistencyCheck_LabelErrorLog, Dock = DockStyle.Top, Height = 22 });
            Controls.Add(_checkItems);
            Controls.Add(_info);
            Controls.Add(buttons);

            _start.Click += (s, e) => Start();
            _close.Click += (s, e) => Close();
            // Resets _current after stopping, so a CheckFinished event that arrives late starts no
            // further check.
            FormClosing += (s, e) => { if (_current >= 0) _checks[_current].StopCheck(); _current = -1; };
        }

        private void Start()
        {
            // Stays disabled until the last check finishes, so a second run cannot overlap the
            // first.
            _start.Enabled = false;
            _errorLog.Items.Clear();
            foreach (ListViewItem row in _checkItems.Items)
                row.SubItems[1].Text = row.SubItems[2].Text = row.SubItems[3].Text = "";
            _info.Text = Resources.ConsistencyCheck_LabelInfo;
            _current = 0;
            // Only the first check is started here; each later one is started from CheckFinished.
            _checks[0].StartCheck();
        }

        // The checks report from their own threads; the row of the reporting check is updated on the UI thread.
        private void OnUI(object sender, Action<ListViewItem> update)
        {
            // Events raised before the window handle exists, or after disposal, are dropped,
            // because BeginInvoke needs a live handle.
            if (IsDisposed || !IsHandleCreated)
                return;
            BeginInvoke((MethodInvoker)delegate
            {
                // The index is looked up on the UI thread. A sender that is not one of the checks
                // is ignored.
                int index = Array.IndexOf(_checks, sender);
                if (index >= 0 && !IsDisposed)
                    update(_checkItems.Items[index]);
            });
        }

        private void ShowItems(ListViewItem row, int count, List<string> messages)
        {
            row.SubItems[2].Text = count.ToString();
            foreach (string message in messages)
                _errorLog.Items.Add(row.Text + ": " + message);
        }

        // The next check starts once the running one has stopped working.
        private void CheckFinished(object sender)
        {
            // Ignores events when no run is active, events from any check other than the current
            // one, and events from a check still reporting IsWorking.
            if (_current < 0 || sender != _checks[_current] || _checks[_current].IsWorking)
                return;
            _checkItems.Items[_current].SubItems[3].Text = "100 %";
            // For example, with nine checks, finishing index 8 makes _current 9. That is not below
            // 9, so the run ends and Start is enabled again.
            if (++_current < _checks.Length)
            {
                _checks[_current].StartCheck();
                return;
            }

            _current = -1;
            _start.Enabled = true;
            _info.Text = Resources.ConsistencyCheck_CheckFinished;
        }
    }
}
