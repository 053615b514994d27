using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Edit box for a floating point value. The value typed in is taken over when Enter is pressed
    /// or the box is left; it is kept within <see cref="MinVal"/> and <see cref="MaxVal"/>. The
    /// up/down keys and the mouse wheel change it by <see cref="Increment"/>. Every change that
    /// is taken over raises <see cref="DoubleChanged"/>.
    /// </summary>
    public class DoubleEdit : UserControl
    {
        #region Delegates and events

        /// <summary>
        /// Handler of <see cref="DoubleChanged"/>.
        /// </summary>
        public delegate void ValueChanged(object sender, EventArgsDoubleValue e);

        /// <summary>
        /// Raised when a new value was entered by the user.
        /// </summary>
        public event ValueChanged DoubleChanged;

        #endregion Delegates and events

        #region Fields

        /// <summary>
        /// The inner edit box.
        /// </summary>
        protected TextBox mTextBox;

        private double mValue;
        private double mMinVal = double.MinValue;
        private double mMaxVal = double.MaxValue;
        private int mDecimalPlaces = 2;
        private double mIncrement = 1;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleEdit"/> class.
        /// </summary>
        public DoubleEdit()
        {
            mTextBox = new TextBox();
            mTextBox.Dock = DockStyle.Fill;
            mTextBox.KeyDown += new KeyEventHandler(TextBoxKeyDown);
            mTextBox.KeyPress += new KeyPressEventHandler(TextBoxKeyPress);
            mTextBox.Leave += new EventHandler(TextBoxLeave);
            mTextBox.MouseWheel += new MouseEventHandler(TextBoxMouseWheel);
            this.Controls.Add(mTextBox);
            this.Size = new Size(100, mTextBox.PreferredHeight);
            ShowValue(false);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the value. Setting it shows the value without raising
        /// <see cref="DoubleChanged"/>.
        /// </summary>
        public double Value
        {
            get { return mValue; }
            set
            {
                mValue = value;
                mTextBox.Text = FormatValue(mValue);
            }
        }

        /// <summary>
        /// Gets or sets the smallest value the user can enter.
        /// </summary>
        public double MinVal
        {
            get { return mMinVal; }
            set { mMinVal = value; }
        }

        /// <summary>
        /// Gets or sets the largest value the user can enter.
        /// </summary>
        public double MaxVal
        {
            get { return mMaxVal; }
            set { mMaxVal = value; }
        }

        /// <summary>
        /// Gets or sets the number of decimal places shown.
        /// </summary>
        [DefaultValue(2)]
        public int DecimalPlaces
        {
            get { return mDecimalPlaces; }
            set
            {
                mDecimalPlaces = Math.Max(0, value);
                mTextBox.Text = FormatValue(mValue);
            }
        }

        /// <summary>
        /// Gets or sets the step of the up/down keys and the mouse wheel.
        /// </summary>
        [DefaultValue(1.0)]
        public double Increment
        {
            get { return mIncrement; }
            set { mIncrement = value; }
        }

        /// <summary>
        /// Gets or sets whether the value can be changed by the user.
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return mTextBox.ReadOnly; }
            set { mTextBox.ReadOnly = value; }
        }

        /// <summary>
        /// Gets or sets the alignment of the text in the edit box.
        /// </summary>
        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlign
        {
            get { return mTextBox.TextAlign; }
            set { mTextBox.TextAlign = value; }
        }

        /// <summary>
        /// Gets or sets the back colour of the inner edit box.
        /// </summary>
        public Color InnerBackColor
        {
            get { return mTextBox.BackColor; }
            set { mTextBox.BackColor = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Selects the whole text of the edit box.
        /// </summary>
        public void SelectAll()
        {
            mTextBox.SelectAll();
        }

        /// <summary>
        /// Takes over the text typed in (within <see cref="MinVal"/> and <see cref="MaxVal"/>) and
        /// shows the value again; a text that is no number brings back the last value.
        /// </summary>
        /// <param name="raiseEvent">Whether <see cref="DoubleChanged"/> is raised when the value
        /// changed.</param>
        public void ShowValue(bool raiseEvent)
        {
            double parsed;
            if (TryParseText(mTextBox.Text, out parsed))
            {
                parsed = Limit(Math.Round(parsed, mDecimalPlaces));
                bool changed = parsed != mValue;
                mValue = parsed;
                mTextBox.Text = FormatValue(mValue);
                if (changed && raiseEvent)
                    OnDoubleChanged(new EventArgsDoubleValue(mValue, true));
            }
            else
            {
                mTextBox.Text = FormatValue(mValue);
            }
        }

        /// <summary>
        /// Text shown for a value.
        /// </summary>
        protected virtual string FormatValue(double value)
        {
            return value.ToString("F" + mDecimalPlaces, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Text that follows the number in the edit box (a unit), empty for a plain number.
        /// </summary>
        protected virtual string UnitText
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Raises <see cref="DoubleChanged"/>.
        /// </summary>
        protected virtual void OnDoubleChanged(EventArgsDoubleValue e)
        {
            if (DoubleChanged != null)
                DoubleChanged(this, e);
        }

        /// <summary>
        /// Reads a number from the text, with or without the unit; both '.' and ',' are taken as
        /// the decimal separator.
        /// </summary>
        private bool TryParseText(string text, out double value)
        {
            string number = (text ?? string.Empty).Trim();
            string unit = UnitText;
            if (!string.IsNullOrEmpty(unit) && number.EndsWith(unit, StringComparison.OrdinalIgnoreCase))
                number = number.Substring(0, number.Length - unit.Length).Trim();

            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            number = number.Replace(",", separator).Replace(".", separator);
            return double.TryParse(number, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        }

        /// <summary>
        /// Keeps a value within <see cref="MinVal"/> and <see cref="MaxVal"/>.
        /// </summary>
        private double Limit(double value)
        {
            if (value < mMinVal)
                value = mMinVal;
            if (value > mMaxVal)
                value = mMaxVal;
            return value;
        }

        /// <summary>
        /// Changes the value by the given number of increments and reports it.
        /// </summary>
        private void Spin(int steps)
        {
            if (mTextBox.ReadOnly)
                return;

            ShowValue(true);
            double newValue = Limit(Math.Round(mValue + steps * mIncrement, mDecimalPlaces));
            if (newValue != mValue)
            {
                mValue = newValue;
                mTextBox.Text = FormatValue(mValue);
                mTextBox.SelectAll();
                OnDoubleChanged(new EventArgsDoubleValue(mValue, true));
            }
        }

        #endregion Methods

        #region Event handlers

        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    ShowValue(true);
                    mTextBox.SelectAll();
                    e.Handled = e.SuppressKeyPress = true;
                    break;
                case Keys.Escape:
                    mTextBox.Text = FormatValue(mValue);
                    mTextBox.SelectAll();
                    e.Handled = e.SuppressKeyPress = true;
                    break;
                case Keys.Up:
                    Spin(1);
                    e.Handled = true;
                    break;
                case Keys.Down:
                    Spin(-1);
                    e.Handled = true;
                    break;
            }
        }

        private void TextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits, signs, separators, exponent and editing keys only; letters may still come
            // from the unit, which is kept while typing.
            if (char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || e.KeyChar == '-' || e.KeyChar == '+'
                || e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == 'e' || e.KeyChar == 'E' || e.KeyChar == ' '
                || UnitText.IndexOf(e.KeyChar) >= 0)
                return;
            e.Handled = true;
        }

        private void TextBoxLeave(object sender, EventArgs e)
        {
            ShowValue(true);
        }

        private void TextBoxMouseWheel(object sender, MouseEventArgs e)
        {
            if (mTextBox.Focused && e.Delta != 0)
                Spin(e.Delta > 0 ? 1 : -1);
        }

        #endregion Event handlers
    }
}
