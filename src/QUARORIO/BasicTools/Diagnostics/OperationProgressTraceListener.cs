/*
 * Filters trace output down to lines that start with the progress prefix and shows the rest of the
 * line as progress text. If the listener has a status strip and label, the text goes into that
 * label; otherwise it is written to the log. A call from a thread other than the strip's UI thread
 * is queued onto that thread with BeginInvoke. The message is dropped if the strip is already
 * disposed or has no window handle yet.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace QUARORIO.BasicTools.Diagnostics
{
    /// <summary>
    /// Shows the progress of long operations: trace lines starting with "OperationProgress" carry
    /// the progress text after that prefix. With a status strip the text goes into its label (from
    /// any thread); without one (start-up, before the main window exists) it goes into the log.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class OperationProgressTraceListener : TraceListener
    {
        #region Fields

        /// <summary>
        /// Also used as the listener's name when it is built with a status strip.
        /// </summary>
        public const string OPERATION_PROGRESS_PREFIX = "OperationProgress";

        private readonly StatusStrip _statusStrip;

        private readonly ToolStripStatusLabel _statusLabel;

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// With this constructor both UI fields stay null, so every progress line is logged.
        /// </summary>
        public OperationProgressTraceListener(string name) : base(name)
        {
        }

        public OperationProgressTraceListener(StatusStrip statusStrip, ToolStripStatusLabel statusLabel)
            : base(OPERATION_PROGRESS_PREFIX)
        {
            _statusStrip = statusStrip;
            _statusLabel = statusLabel;
        }

        #endregion

        #region Methods

        public override void Write(string message)
        {
            // Each fragment is checked on its own, so a prefix split across several Write calls is
            // not recognised.
            WriteLine(message);
        }

        public override void WriteLine(string message)
        {
            if (message == null || !message.StartsWith(OPERATION_PROGRESS_PREFIX, StringComparison.Ordinal))
            {
                return;
            }

            // The prefix is cut but no separator is removed: "OperationProgress Loading" gives "
            // Loading".
            string progressText = message.Substring(OPERATION_PROGRESS_PREFIX.Length);
            if (_statusStrip == null || _statusLabel == null)
            {
                global::BasicTools.Logging.Logging.LogMessage(OPERATION_PROGRESS_PREFIX + ": " + progressText);
                return;
            }

            if (_statusStrip.IsDisposed)
            {
                return;
            }

            if (_statusStrip.InvokeRequired)
            {
                // BeginInvoke needs a window handle, so without one the message is discarded
                // rather than queued.
                if (_statusStrip.IsHandleCreated)
                {
                    _statusStrip.BeginInvoke(new Action<string>(ShowProgress), progressText);
                }
                return;
            }

            ShowProgress(progressText);
        }

        private void ShowProgress(string progressText)
        {
            // Checked again because the strip can be disposed between queuing the call and running
            // it.
            if (_statusStrip.IsDisposed)
            {
                return;
            }
            _statusLabel.Text = progressText;
            // Repaints at once, so the text shows before control returns to the message loop.
            _statusStrip.Refresh();
        }

        #endregion
    }
}
