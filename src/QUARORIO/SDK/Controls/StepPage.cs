/*
 * Builds the header of a wizard step page in code: a white panel, 72 pixels high and docked at the
 * top, holding a bold title, an indented description and a 64 by 64 picture label. The page itself
 * is 530 by 380. Title and description text that is too long for its width ends in an ellipsis.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.SDK.Controls
{
    /// <summary>
    /// Wizard page of an ordinary step: a header with the step's title, its description and a
    /// picture at the right; the page's own controls go below it.
    /// </summary>
    public class StepPage : WizardBasePage
    {
        protected GradientPanel _headerPanel;
        protected Label _titleLabel;
        protected Label _descriptionLabel;
        protected Label _pictureLabel;

        public StepPage()
        {
            CreateHeader();
        }

        /// <summary>
        /// Layout is suspended while the children are configured and resumed without forcing a
        /// pass, so the page is laid out once, later.
        /// </summary>
        private void CreateHeader()
        {
            _headerPanel = new GradientPanel();
            _titleLabel = new Label();
            _descriptionLabel = new Label();
            _pictureLabel = new Label();
            _headerPanel.SuspendLayout();
            SuspendLayout();

            _titleLabel.AutoEllipsis = true;
            // This is a bold copy of the page font as it stands at construction time; changing the
            // page font afterwards does not update it.
            _titleLabel.Font = new Font(Font, FontStyle.Bold);
            _titleLabel.Location = new Point(12, 10);
            _titleLabel.Name = "_titleLabel";
            // The title ends at x 452 (12 + 440), and the description also ends at 452 (24 + 428).
            // Both stop short of the picture, which starts at x 460.
            _titleLabel.Size = new Size(440, 20);
            _titleLabel.TabIndex = 0;
            // Left and right anchors make the title stretch as the page widens, keeping its gap to
            // the picture.
            _titleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            _descriptionLabel.AutoEllipsis = true;
            _descriptionLabel.Location = new Point(24, 32);
            _descriptionLabel.Name = "_descriptionLabel";
            _descriptionLabel.Size = new Size(428, 32);
            _descriptionLabel.TabIndex = 1;
            _descriptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            // Anchored top-right, the picture follows the right edge. 460 + 64 = 524 leaves 6
            // pixels inside the 530 width.
            _pictureLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _pictureLabel.ImageAlign = ContentAlignment.MiddleCenter;
            _pictureLabel.Location = new Point(460, 4);
            _pictureLabel.Name = "_pictureLabel";
            _pictureLabel.Size = new Size(64, 64);
            _pictureLabel.TabIndex = 2;

            // The description lies over the title, whose pages make it taller than its text.
            _headerPanel.Controls.Add(_descriptionLabel);
            _headerPanel.Controls.Add(_titleLabel);
            _headerPanel.Controls.Add(_pictureLabel);
            _headerPanel.BackColor = Color.White;
            _headerPanel.Dock = DockStyle.Top;
            _headerPanel.Name = "_headerPanel";
            _headerPanel.Size = new Size(530, 72);
            _headerPanel.TabIndex = 0;

            Controls.Add(_headerPanel);
            Name = "StepPage";
            Size = new Size(530, 380);
            _headerPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
