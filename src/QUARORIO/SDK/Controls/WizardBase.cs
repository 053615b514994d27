/*
 * Lays out a wizard dialog in code. A content panel fills the client area, with a 3-pixel divider
 * and a 47-pixel button bar docked along the bottom holding Back, Next and Cancel. Nothing here
 * handles clicks or switches pages.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.SDK.Controls
{
    /// <summary>
    /// Wizard form: the content panel that shows the current page, a divider line and the button
    /// bar with Back, Next and Cancel. The wizard forms wire the buttons to their WizardController
    /// and place the pages in _contentPanel. The buttons grow to fit a larger font's text.
    /// </summary>
    public class WizardBase : Form
    {
        protected Button _previousButton;
        protected Button _nextButton;
        protected Button _cancelButton;
        protected Panel _contentPanel;
        protected GradientPanel _dividerPanel;
        private Panel _buttonPanel;

        public WizardBase()
        {
            CreateWizardLayout();
        }

        private void CreateWizardLayout()
        {
            _previousButton = new Button();
            _nextButton = new Button();
            _cancelButton = new Button();
            _contentPanel = new Panel();
            _dividerPanel = new GradientPanel();
            _buttonPanel = new Panel();
            _buttonPanel.SuspendLayout();
            // Layout is suspended on the bar and the form while the children are configured, then
            // resumed without forcing a pass.
            SuspendLayout();

            // Top-right anchors keep all three buttons at the right edge when the form is resized.
            _previousButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _previousButton.AutoSize = true;
            // The buttons are 90 pixels wide at x 260, 356 and 462. That leaves 6 pixels between
            // Back and Next and 16 before Cancel, and Cancel ends at 552, 12 pixels from the 564
            // edge.
            _previousButton.Location = new Point(260, 12);
            _previousButton.Name = "_previousButton";
            _previousButton.Size = new Size(90, 24);
            // TabIndex runs Back, Next, Cancel from left to right.
            _previousButton.TabIndex = 0;
            _previousButton.Text = "< Back";
            _previousButton.UseVisualStyleBackColor = true;

            _nextButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _nextButton.AutoSize = true;
            _nextButton.Location = new Point(356, 12);
            _nextButton.Name = "_nextButton";
            _nextButton.Size = new Size(90, 24);
            _nextButton.TabIndex = 1;
            _nextButton.Text = "Next >";
            _nextButton.UseVisualStyleBackColor = true;

            _cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _cancelButton.AutoSize = true;
            _cancelButton.Location = new Point(462, 12);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(90, 24);
            _cancelButton.TabIndex = 2;
            _cancelButton.Text = "Cancel";
            _cancelButton.UseVisualStyleBackColor = true;

            _buttonPanel.Controls.Add(_previousButton);
            _buttonPanel.Controls.Add(_nextButton);
            _buttonPanel.Controls.Add(_cancelButton);
            _buttonPanel.Dock = DockStyle.Bottom;
            _buttonPanel.Name = "_buttonPanel";
            _buttonPanel.Size = new Size(564, 47);
            _buttonPanel.TabIndex = 2;

            _dividerPanel.Dock = DockStyle.Bottom;
            _dividerPanel.Name = "_dividerPanel";
            _dividerPanel.Size = new Size(564, 3);
            _dividerPanel.TabIndex = 1;

            // The content height of 400 is 450 minus the bar's 47 and the divider's 3. As the Fill
            // control it takes whatever space the two bottom docks leave.
            _contentPanel.Dock = DockStyle.Fill;
            _contentPanel.Name = "_contentPanel";
            _contentPanel.Size = new Size(564, 400);
            _contentPanel.TabIndex = 0;

            ClientSize = new Size(564, 450);
            // Docking is resolved from the last added control backwards. The button bar therefore
            // docks at the very bottom, the divider sits above it, and the content fills the rest.
            // Changing this order moves the divider.
            Controls.Add(_contentPanel);
            Controls.Add(_dividerPanel);
            Controls.Add(_buttonPanel);
            // The maximise box is off, and CenterParent centres the form on its owner when shown
            // as a dialog.
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            _buttonPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
