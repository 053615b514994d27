/*
 * Lists the pool process of QUARORIOPoolExe as label and value rows. Load fills the list once
 * before it starts the timer, so the window is not blank during the first interval. Each tick
 * clears and rebuilds every row, and FormClosed stops the timer. Each refresh looks the process up
 * again by the id that _poolExe gives at that moment.
 */
namespace quarorio
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the state of the service pool process (id, running state, memory, threads, processor
    /// time) and refreshes it every second while open.
    /// </summary>
    internal class ServiceMonitor : Form
    {
        private readonly QUARORIOPoolExe _poolExe;
        private readonly ListView _list;
        private readonly Timer _timer;

        public ServiceMonitor(QUARORIOPoolExe poolExe)
        {
            _poolExe = poolExe;

            _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.None };
            // Two headerless columns: a fixed label on the left and its value on the right.
            _list.Columns.Add(string.Empty, 160);
            _list.Columns.Add(string.Empty, 200);

            Text = string.Format(Properties.Resources.App_System_Monitor, Properties.Resources.ApplicationNameForDialogs);
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(380, 160);
            Controls.Add(_list);

            _timer = new Timer { Interval = 1000 };
            _timer.Tick += (s, e) => UpdateState();
            Load += (s, e) => { UpdateState(); _timer.Start(); };
            FormClosed += (s, e) => _timer.Stop();
        }

        private void UpdateState()
        {
            _list.BeginUpdate();
            _list.Items.Clear();
            _list.Items.Add(new ListViewItem(new[] { "Process id", _poolExe.ProcessId.ToString() }));

            string state = Properties.Resources.PropForm_SystemMonitor_ServiceState_Unknown;
            try
            {
                // GetProcessById throws ArgumentException when no process has this id; the using
                // releases the process handle after each refresh.
                using (Process pool = Process.GetProcessById(_poolExe.ProcessId))
                {
                    state = pool.HasExited ? Properties.Resources.PropForm_SystemMonitor_ServiceState_Stopped : Properties.Resources.PropForm_SystemMonitor_ServiceState_Running;
                    if (!pool.HasExited)
                    {
                        // Working set in whole megabytes, rounded down: 157,810,688 bytes /
                        // 1,048,576 gives 150.
                        _list.Items.Add(new ListViewItem(new[] { "Memory (MB)", (pool.WorkingSet64 / (1024 * 1024)).ToString() }));
                        _list.Items.Add(new ListViewItem(new[] { "Threads", pool.Threads.Count.ToString() }));
                        // The hh part shows only the hours within a day, so 25 hours of processor
                        // time reads 01:00:00.
                        _list.Items.Add(new ListViewItem(new[] { "Processor time", pool.TotalProcessorTime.ToString(@"hh\:mm\:ss") }));
                    }
                }
            }
            catch (ArgumentException)
            {
                // no process with this id any more
                state = Properties.Resources.PropForm_SystemMonitor_ServiceState_Stopped;
            }
            catch (InvalidOperationException)
            {
            }

            // State is inserted as the second row, under the process id and above any memory rows,
            // whichever path ran. It keeps the Unknown text when InvalidOperationException was
            // caught.
            _list.Items.Insert(1, new ListViewItem(new[] { "State", state }));
            _list.EndUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
