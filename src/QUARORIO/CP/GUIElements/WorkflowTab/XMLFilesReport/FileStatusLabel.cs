using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.GUIElements.WorkflowTab.XMLFilesReport
{
    /// <summary>
    /// One line of a file report: the status image, then the file name (cut with an ellipsis
    /// when it is too long).
    /// </summary>
    public class FileStatusLabel : UserControl
    {
        private readonly Label _imageLabel = new Label();
        private readonly Label _fileNameLabel = new Label();

        public FileStatusLabel()
        {
            _imageLabel.Dock = DockStyle.Left;
            _imageLabel.Width = 18;
            _imageLabel.ImageAlign = ContentAlignment.MiddleCenter;
            _fileNameLabel.Dock = DockStyle.Fill;
            _fileNameLabel.AutoEllipsis = true;
            _fileNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            Controls.Add(_fileNameLabel);
            Controls.Add(_imageLabel);
        }

        public Label ImageLabel
        {
            get { return _imageLabel; }
        }

        public Label FileNameLabel
        {
            get { return _fileNameLabel; }
        }
    }
}
