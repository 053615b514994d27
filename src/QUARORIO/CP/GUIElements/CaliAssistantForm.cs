using System;
using System.Drawing;
using System.Windows.Forms;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Small window of the output tab with tips on calibrating a printer. It is opened from the
    /// info button beside the calibration list and hides again when it loses the focus.
    /// </summary>
    public class CaliAssistantForm : Form
    {
        private Label mTitleLabel;
        private Label mTipsLabel;

        public CaliAssistantForm()
        {
            InitializeComponent();
            mTitleLabel.Text = Resources.CaliAssistantForm_Title;
            mTipsLabel.Text = string.Join(Environment.NewLine + Environment.NewLine, new string[]
            {
                Resources.CalibrationAssistantTip1,
                Resources.CalibrationAssistantTip2,
                Resources.CalibrationAssistantTip3,
                Resources.CalibrationAssistantTip4
            });
        }

        /// <summary>
        /// The window is kept for the next click: closing only hides it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Hide();
        }

        private void InitializeComponent()
        {
            mTitleLabel = new Label();
            mTipsLabel = new Label();
            SuspendLayout();

            mTitleLabel.Dock = DockStyle.Top;
            mTitleLabel.Height = 24;
            mTitleLabel.Font = new Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
            mTitleLabel.ForeColor = Color.FromArgb(0, 70, 185);
            mTitleLabel.Name = "mTitleLabel";

            mTipsLabel.Dock = DockStyle.Fill;
            mTipsLabel.Font = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            mTipsLabel.Name = "mTipsLabel";

            BackColor = Color.White;
            ClientSize = new Size(320, 260);
            Controls.Add(mTipsLabel);
            Controls.Add(mTitleLabel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Padding = new Padding(8);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Name = "CaliAssistantForm";
            ResumeLayout(false);
        }
    }
}
