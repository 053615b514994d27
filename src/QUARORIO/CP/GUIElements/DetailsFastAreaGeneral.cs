using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;
using ProductPalette = global::CPTools.ProductInfo.Boundaries.ProductPalette;
using ProductColors = QUARORIO.CPTypes.ProductInfo.ProductColors;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Common layout of the general pages of the detail views (media, spot colours, strips): the
    /// item name on top, then one collapsible group per property, stacked from top to bottom.
    /// </summary>
    public class DetailsFastAreaGeneral : UserControl
    {
        private const int GROUP_HEIGHT = 60;
        private const int LINE_HEIGHT = 16;

        private readonly Label _nameLabel;
        private readonly FlowLayoutPanel _groupPanel;

        public DetailsFastAreaGeneral()
        {
            SuspendLayout();
            AutoScroll = true;
            BackColor = Color.White;
            Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Pixel);

            _groupPanel = new FlowLayoutPanel();
            _groupPanel.Dock = DockStyle.Top;
            _groupPanel.AutoSize = true;
            _groupPanel.FlowDirection = FlowDirection.TopDown;
            _groupPanel.WrapContents = false;
            _groupPanel.Name = "_groupPanel";

            Panel linePanel = new Panel();
            linePanel.Dock = DockStyle.Top;
            linePanel.Height = 1;
            linePanel.BackColor = ProductPalette.Current.GetColor(ProductColors.ListLineColor);
            linePanel.Name = "_linePanel";

            _nameLabel = new Label();
            _nameLabel.Dock = DockStyle.Top;
            _nameLabel.Height = 30;
            _nameLabel.AutoEllipsis = true;
            _nameLabel.Font = new Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
            _nameLabel.TextAlign = ContentAlignment.MiddleLeft;
            _nameLabel.Name = "_nameLabel";

            // Docked controls are laid out in reverse order of adding.
            Controls.Add(_groupPanel);
            Controls.Add(linePanel);
            Controls.Add(_nameLabel);
            ResumeLayout(false);
        }

        /// <summary>
        /// The name shown on top of the page.
        /// </summary>
        protected string ItemName
        {
            get { return _nameLabel.Text; }
            set { _nameLabel.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Adds a group with the given title and returns the label that shows its value.
        /// </summary>
        protected Label AddGroup(string title)
        {
            QUARORIOGroupBox group = new QUARORIOGroupBox();
            group.Title = title;
            group.TitleColor = Color.FromArgb(0, 70, 185);
            group.LineColor = ProductPalette.Current.GetColor(ProductColors.ListLineColor);
            group.FullHeight = GROUP_HEIGHT;
            group.Size = new Size(245, GROUP_HEIGHT);
            group.Margin = new Padding(8, 0, 3, 0);
            group.Open = true;

            Label value = new Label();
            value.AutoEllipsis = true;
            value.Location = new Point(20, 28);
            value.Size = new Size(group.Width - 28, LINE_HEIGHT);
            value.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            group.Controls.Add(value);

            AddControl(group);
            return value;
        }

        /// <summary>
        /// Adds a ready-made group below the others.
        /// </summary>
        protected void AddControl(Control group)
        {
            _groupPanel.Controls.Add(group);
        }

        /// <summary>
        /// Shows the text in the group's label and makes the group tall enough for all its lines.
        /// </summary>
        protected static void SetValue(Label label, string text)
        {
            label.Text = text ?? string.Empty;
            int lines = 1;
            foreach (char c in label.Text)
            {
                if (c == '\n')
                {
                    lines++;
                }
            }
            label.Height = lines * LINE_HEIGHT;

            QUARORIOGroupBox group = label.Parent as QUARORIOGroupBox;
            if (group != null)
            {
                group.FullHeight = GROUP_HEIGHT + (lines - 1) * LINE_HEIGHT;
                group.Open = group.Open;
            }
        }

        protected override Point ScrollToControl(Control activeControl)
        {
            // Keeps the page from scrolling to the active control when it regains the focus.
            return DisplayRectangle.Location;
        }
    }
}
