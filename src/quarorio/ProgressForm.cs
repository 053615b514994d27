namespace quarorio
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shown while a long database step runs (the database loader shows and refreshes it): a
    /// running progress bar without a percentage.
    /// </summary>
    internal class ProgressForm : Form
    {
        public ProgressForm()
        {
            var progressBar = new ProgressBar
            {
                Style = ProgressBarStyle.Marquee,
                Dock = DockStyle.Fill,
                MarqueeAnimationSpeed = 30
            };

            Text = Properties.Resources.ApplicationNameForDialogs;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 24);
            Padding = new Padding(8);
            Controls.Add(progressBar);
        }
    }
}
