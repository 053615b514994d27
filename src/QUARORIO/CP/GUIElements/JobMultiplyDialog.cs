/*
 * A modal dialog whose spin box limits the copy count to 1 through 1000, starting at 1. Enter
 * accepts, Escape cancels, and the caller reads NumberOfCopies afterwards.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Asks how many copies of the selected job to make.
    /// </summary>
    public class JobMultiplyDialog : Form
    {
        private Label _copiesLabel;
        private NumericUpDown _copiesUpDown;
        private Button _okButton;
        private Button _cancelButton;

        public JobMultiplyDialog()
        {
            InitializeComponent();
        }

        public int NumberOfCopies
        {
            // The spin box holds whole numbers from 1 to 1000, so the cast to int loses nothing.
            get { return (int)_copiesUpDown.Value; }
        }

        private void InitializeComponent()
        {
            _copiesLabel = new Label();
            _copiesUpDown = new NumericUpDown();
            _okButton = new Button();
            _cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)_copiesUpDown).BeginInit();
            SuspendLayout();

            _copiesLabel.Text = "Copies";
            _copiesLabel.Location = new Point(12, 15);
            _copiesLabel.Size = new Size(80, 20);
            _copiesLabel.Name = "_copiesLabel";

            _copiesUpDown.Location = new Point(100, 12);
            _copiesUpDown.Size = new Size(80, 20);
            _copiesUpDown.Minimum = 1;
            _copiesUpDown.Maximum = 1000;
            _copiesUpDown.Value = 1;
            _copiesUpDown.Name = "_copiesUpDown";

            _okButton.Text = "OK";
            _okButton.DialogResult = DialogResult.OK;
            _okButton.Location = new Point(24, 48);
            _okButton.Size = new Size(75, 23);
            _okButton.Name = "_okButton";

            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(105, 48);
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.Name = "_cancelButton";

            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new Size(194, 84);
            Controls.Add(_copiesLabel);
            Controls.Add(_copiesUpDown);
            Controls.Add(_okButton);
            Controls.Add(_cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "JobMultiplyDialog";
            ((System.ComponentModel.ISupportInitialize)_copiesUpDown).EndInit();
            ResumeLayout(false);
        }
    }
}
