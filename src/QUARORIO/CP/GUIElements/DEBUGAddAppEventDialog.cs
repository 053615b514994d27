/*
 * Modal form that collects an event source, a message text and a copy count. OK and Cancel close
 * it through their DialogResult values, and the caller reads Source, Message and NumberOfCopies
 * afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Debug dialog of the event history: asks for the source and text of an application event
    /// and how many copies of it to write.
    /// </summary>
    public class DEBUGAddAppEventDialog : Form
    {
        private TextBox _sourceTextBox;
        private TextBox _messageTextBox;
        private NumericUpDown _copiesUpDown;
        private Button _okButton;
        private Button _cancelButton;

        public DEBUGAddAppEventDialog()
        {
            InitializeComponent();
        }

        public string Source
        {
            get { return _sourceTextBox.Text; }
        }

        public string Message
        {
            get { return _messageTextBox.Text; }
        }

        public int NumberOfCopies
        {
            // The up-down is limited to 1 through 10000, so the cast always yields a value in that
            // range.
            get { return (int)_copiesUpDown.Value; }
        }

        private void InitializeComponent()
        {
            Label sourceLabel = new Label();
            Label messageLabel = new Label();
            Label copiesLabel = new Label();
            _sourceTextBox = new TextBox();
            _messageTextBox = new TextBox();
            _copiesUpDown = new NumericUpDown();
            _okButton = new Button();
            _cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)_copiesUpDown).BeginInit();
            SuspendLayout();

            sourceLabel.Text = "Source";
            sourceLabel.Location = new Point(12, 15);
            sourceLabel.Size = new Size(80, 20);

            _sourceTextBox.Location = new Point(100, 12);
            _sourceTextBox.Size = new Size(260, 20);
            _sourceTextBox.Name = "_sourceTextBox";

            messageLabel.Text = "Message";
            messageLabel.Location = new Point(12, 45);
            messageLabel.Size = new Size(80, 20);

            _messageTextBox.Location = new Point(100, 42);
            _messageTextBox.Size = new Size(260, 60);
            _messageTextBox.Multiline = true;
            _messageTextBox.Name = "_messageTextBox";

            copiesLabel.Text = "Copies";
            copiesLabel.Location = new Point(12, 115);
            copiesLabel.Size = new Size(80, 20);

            _copiesUpDown.Location = new Point(100, 112);
            _copiesUpDown.Size = new Size(80, 20);
            _copiesUpDown.Minimum = 1;
            _copiesUpDown.Maximum = 10000;
            _copiesUpDown.Value = 1;
            _copiesUpDown.Name = "_copiesUpDown";

            _okButton.Text = "OK";
            _okButton.DialogResult = DialogResult.OK;
            _okButton.Location = new Point(204, 145);
            _okButton.Size = new Size(75, 23);
            _okButton.Name = "_okButton";

            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(285, 145);
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.Name = "_cancelButton";

            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new Size(374, 180);
            Controls.Add(sourceLabel);
            Controls.Add(_sourceTextBox);
            Controls.Add(messageLabel);
            Controls.Add(_messageTextBox);
            Controls.Add(copiesLabel);
            Controls.Add(_copiesUpDown);
            Controls.Add(_okButton);
            Controls.Add(_cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "DEBUGAddAppEventDialog";
            Text = "DEBUG - Add app event";
            ((System.ComponentModel.ISupportInitialize)_copiesUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
