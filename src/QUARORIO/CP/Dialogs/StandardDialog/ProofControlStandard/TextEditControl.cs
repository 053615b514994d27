using System;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs.StandardDialog.Args;

namespace QUARORIO.CP.Dialogs.StandardDialog.ProofControlStandard
{
    /// <summary>
    /// Text field of the standard dialog. A text typed by the user is taken over when the field is
    /// left; ValueChanged then tells the text it held before. DefaultText is the text the dialog
    /// resets the field to.
    /// </summary>
    public class TextEditControl : UserControl
    {
        private readonly TextBox _textBox = new TextBox();
        private string _controlText = string.Empty;

        public event EventHandler<TextEditControlValueChangedEventArgs> ValueChanged;

        public TextEditControl()
        {
            _textBox.Dock = DockStyle.Fill;
            _textBox.Leave += TextBox_Leave;
            Controls.Add(_textBox);
            Height = _textBox.PreferredHeight;
        }

        public string ControlText
        {
            get { return _controlText; }
            set
            {
                _controlText = value ?? string.Empty;
                _textBox.Text = _controlText;
            }
        }

        public string DefaultText { get; set; }

        public int MaxLength
        {
            get { return _textBox.MaxLength; }
            set { _textBox.MaxLength = value; }
        }

        private void TextBox_Leave(object sender, EventArgs e)
        {
            if (_textBox.Text == _controlText)
            {
                return;
            }
            string oldValue = _controlText;
            _controlText = _textBox.Text;
            if (ValueChanged != null)
            {
                ValueChanged(this, new TextEditControlValueChangedEventArgs(oldValue));
            }
        }
    }
}
