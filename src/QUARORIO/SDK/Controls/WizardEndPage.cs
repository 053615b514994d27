using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.SDK.Controls
{
    /// <summary>
    /// Wizard page that ends a run (completed, cancelled, failed): a coloured side panel with the
    /// wizard picture at the left; the page's own texts go to its right.
    /// </summary>
    public class WizardEndPage : WizardBasePage
    {
        protected GradientPanel _leftSidePanel;
        protected Label _pictureLabel;

        public WizardEndPage()
        {
            CreateSidePanel();
        }

        private void CreateSidePanel()
        {
            _leftSidePanel = new GradientPanel();
            _pictureLabel = new Label();
            _leftSidePanel.SuspendLayout();
            SuspendLayout();

            _pictureLabel.ImageAlign = ContentAlignment.MiddleCenter;
            _pictureLabel.Location = new Point(16, 16);
            _pictureLabel.Name = "_pictureLabel";
            _pictureLabel.Size = new Size(130, 130);
            _pictureLabel.TabIndex = 0;

            _leftSidePanel.Controls.Add(_pictureLabel);
            _leftSidePanel.Dock = DockStyle.Left;
            _leftSidePanel.Name = "_leftSidePanel";
            _leftSidePanel.Size = new Size(164, 380);
            _leftSidePanel.TabIndex = 0;

            Controls.Add(_leftSidePanel);
            Name = "WizardEndPage";
            Size = new Size(530, 380);
            _leftSidePanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
