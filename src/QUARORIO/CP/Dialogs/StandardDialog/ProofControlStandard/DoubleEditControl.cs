using System;
using System.Globalization;
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs.StandardDialog.ProofControlStandard
{
    /// <summary>
    /// Edit field for an optional number between Minimum and Maximum, shown in ControlFormat. The
    /// typed text is taken over when the field is left or Enter is pressed: an empty field gives
    /// DefaultValue, a number outside the range is clamped to it, and text that is no number puts
    /// the last value back. Every change of Value, also one made in code, raises ValueChanged.
    /// </summary>
    public class DoubleEditControl : UserControl
    {
        private readonly TextBox _textBox = new TextBox();
        private double? _value;
        private string _controlFormat = "0.00";
        private double _minimum = double.MinValue;
        private double _maximum = double.MaxValue;

        public event EventHandler ValueChanged;

        public DoubleEditControl()
        {
            _textBox.Dock = DockStyle.Fill;
            _textBox.TextAlign = HorizontalAlignment.Right;
            _textBox.Leave += (sender, e) => TakeOverText();
            _textBox.KeyDown += TextBox_KeyDown;
            Controls.Add(_textBox);
            Height = _textBox.PreferredHeight;
        }

        public string ControlFormat
        {
            get { return _controlFormat; }
            set
            {
                _controlFormat = value;
                ShowValue();
            }
        }

        public double? DefaultValue { get; set; }

        public double Minimum
        {
            get { return _minimum; }
            set { _minimum = value; }
        }

        public double Maximum
        {
            get { return _maximum; }
            set { _maximum = value; }
        }

        public double? Value
        {
            get { return _value; }
            set
            {
                double? newValue = value.HasValue ? Math.Min(Math.Max(value.Value, _minimum), _maximum) : (double?)null;
                bool changed = newValue != _value;
                _value = newValue;
                ShowValue();
                if (changed && ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                TakeOverText();
                e.SuppressKeyPress = true;
            }
        }

        private void TakeOverText()
        {
            string text = _textBox.Text.Trim();
            double parsed;
            if (text.Length == 0)
            {
                Value = DefaultValue;
            }
            else if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed))
            {
                Value = parsed;
            }
            else
            {
                ShowValue();
            }
        }

        private void ShowValue()
        {
            _textBox.Text = _value.HasValue ? _value.Value.ToString(_controlFormat, CultureInfo.CurrentCulture) : string.Empty;
        }
    }
}
