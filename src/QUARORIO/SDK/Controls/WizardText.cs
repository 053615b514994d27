using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.SDK.Controls
{
    /// <summary>
    /// A wizard page's message: an image (information, warning, error) at the left of a text.
    /// With AutoEllipsisText the text is cut with an ellipsis where it does not fit.
    /// </summary>
    public class WizardText : UserControl
    {
        private readonly PictureBox _imageBox = new PictureBox();
        private readonly Label _textLabel = new Label();

        public WizardText()
        {
            SuspendLayout();
            _imageBox.Dock = DockStyle.Left;
            _imageBox.Size = new Size(24, 24);
            _imageBox.SizeMode = PictureBoxSizeMode.CenterImage;
            _textLabel.Dock = DockStyle.Fill;
            _textLabel.TextAlign = ContentAlignment.MiddleLeft;
            Controls.Add(_textLabel);
            Controls.Add(_imageBox);
            Size = new Size(300, 40);
            ResumeLayout(false);
        }

        public Image Image
        {
            get { return _imageBox.Image; }
            set
            {
                _imageBox.Image = value;
                _imageBox.Visible = value != null;
                if (value != null)
                {
                    _imageBox.Width = value.Width + 8;
                }
            }
        }

        public string DisplayText
        {
            get { return _textLabel.Text; }
            set { _textLabel.Text = value; }
        }

        public bool AutoEllipsisText
        {
            get { return _textLabel.AutoEllipsis; }
            set { _textLabel.AutoEllipsis = value; }
        }
    }
}
