using System;
using System.Drawing;
using System.Windows.Forms;

namespace DbSetup.Migration.UI
{
    /// <summary>
    /// Small modal window showing the title, the current step text and a progress bar of a
    /// migration. The worker calls the IProgressConsumer members from its own thread; they are
    /// passed to the window's thread. Stop closes the window.
    /// </summary>
    public class ProgressDialog : Form, IProgressConsumer
    {
        private readonly Label _statusLabel = new Label();
        private readonly ProgressBar _progressBar = new ProgressBar();

        public ProgressDialog()
        {
            Text = string.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ShowInTaskbar = true;
            ClientSize = new Size(420, 80);
            _statusLabel.SetBounds(12, 10, 396, 24);
            _progressBar.SetBounds(12, 42, 396, 22);
            _progressBar.Minimum = 0;
            _progressBar.Maximum = 100;
            _progressBar.Step = 1;
            Controls.Add(_statusLabel);
            Controls.Add(_progressBar);
        }

        private void OnWindowThread(Action action)
        {
            if (IsDisposed) return;
            if (InvokeRequired && IsHandleCreated) BeginInvoke(action);
            else action();
        }

        public void SetStatus(string status) => OnWindowThread(() => _statusLabel.Text = status);

        public void SetProgress(int step) => OnWindowThread(() => _progressBar.Value = Math.Max(_progressBar.Minimum, Math.Min(_progressBar.Maximum, step)));

        public void SetMaximum(int num) => OnWindowThread(() => { _progressBar.Maximum = Math.Max(1, num); _progressBar.Value = Math.Min(_progressBar.Value, _progressBar.Maximum); });

        public void SetTitle(string title) => OnWindowThread(() => Text = title);

        public void DoProgress() => OnWindowThread(() => { if (_progressBar.Value < _progressBar.Maximum) _progressBar.PerformStep(); });

        public void Stop() => OnWindowThread(() => { DialogResult = DialogResult.OK; Close(); });
    }
}
