/*
 * Builds the setup window, wires its four buttons to a controller, and switches the button states
 * while an update runs. The controller is created last in the constructor and is asked at once to
 * determine the database provider. It reports back through RefreshOutputLog, ProcessStart and
 * ProcessEnd. RefreshOutputLog and ProcessEnd move themselves onto the UI thread with BeginInvoke,
 * so a worker thread may call them. ProcessStart has no such check and must be called on the UI
 * thread. Closing is refused while the controller reports a running process.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DbSetup
{
    /// <summary>
    /// The window of DbSetup when started without arguments: the run log, and buttons to run the
    /// update on the detected database, cancel a run, load a configuration file and save the log.
    /// The work is done by SetupDialogController.
    /// </summary>
    public class SetupDialog : Form
    {
        private readonly TextBox _outputLog = new TextBox();
        private readonly Button _runButton = new Button();
        private readonly Button _cancelButton = new Button();
        private readonly Button _openConfigButton = new Button();
        private readonly Button _saveLogButton = new Button();
        /// <summary>
        /// Assigned after the button handlers are attached; the lambdas read this field when
        /// clicked, not when created, so they see the assigned controller.
        /// </summary>
        private readonly SetupDialogController _controller;

        public SetupDialog()
        {
            Text = "QUARORIO Db Setup utility";
            ClientSize = new Size(720, 460);
            StartPosition = FormStartPosition.CenterScreen;

            _outputLog.Multiline = true;
            _outputLog.ReadOnly = true;
            _outputLog.ScrollBars = ScrollBars.Both;
            _outputLog.WordWrap = false;
            _outputLog.Font = new Font(FontFamily.GenericMonospace, 8.25f);
            // The log fills the client area except a strip at the bottom for the buttons: it ends
            // at 12 + 392 = 404, and the buttons sit at 416 and end at 446 of 460.
            _outputLog.SetBounds(12, 12, 696, 392);
            _outputLog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            // Buttons are spaced 106 pixels apart (100 wide plus a 6 pixel gap): 12, 118, 224.
            // Because the configuration button is widened to 150 below, Save log starts at 224 +
            // 150 + 6 = 380.
            InitButton(_runButton, "Update", 12, (s, e) => _controller.RunSetup());
            InitButton(_cancelButton, "Cancel", 118, (s, e) => _controller.CancelSetup());
            InitButton(_openConfigButton, "Open configuration...", 224, (s, e) => _controller.OpenConfig());
            InitButton(_saveLogButton, "Save log...", 380, (s, e) => _controller.SaveLog());
            _openConfigButton.Width = 150;
            _cancelButton.Enabled = false;

            Controls.Add(_outputLog);
            // Created only after every control has been added, so everything the controller can
            // reach through the form already exists when DetermineDatabaseProvider runs.
            _controller = new SetupDialogController(this);
            _controller.DetermineDatabaseProvider();
        }

        private void InitButton(Button button, string text, int left, EventHandler click)
        {
            button.Text = text;
            // All buttons share the row at y 416 and stay anchored to the bottom left when the
            // window is resized.
            button.SetBounds(left, 416, 100, 30);
            button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            button.Click += click;
            Controls.Add(button);
        }

        /// <summary>
        /// Shows the whole log; called from the worker thread as well.
        /// </summary>
        public void RefreshOutputLog(string[] lines)
        {
            // On a non-UI thread the call re-posts itself asynchronously and returns at once; the
            // posted call then runs on the UI thread and takes the other branch.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string[]>(RefreshOutputLog), new object[] { lines });
                return;
            }
            // Replaces the whole text each time rather than appending, so callers pass the
            // complete log.
            _outputLog.Lines = lines;
            // Putting the caret at the end and then scrolling to it keeps the newest line in view.
            _outputLog.SelectionStart = _outputLog.TextLength;
            _outputLog.ScrollToCaret();
        }

        public void ProcessStart()
        {
            SetRunning(true);
        }

        public void ProcessEnd()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ProcessEnd));
                return;
            }
            SetRunning(false);
        }

        /// <summary>
        /// Run, Open configuration and Save log are enabled exactly when Cancel is disabled, and
        /// the reverse.
        /// </summary>
        private void SetRunning(bool running)
        {
            _runButton.Enabled = !running;
            _openConfigButton.Enabled = !running;
            _saveLogButton.Enabled = !running;
            _cancelButton.Enabled = running;
            UseWaitCursor = running;
        }

        /// <summary>
        /// A running update is not left half done: closing waits until it has ended.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Setting e.Cancel keeps the form open; the base call comes afterwards so that
            // FormClosing handlers see the cancelled state.
            if (_controller.ProcessRuns())
            {
                MessageBox.Show(this, "The update is still running. Cancel it and wait until it has ended.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }
    }
}
