using System.ComponentModel;

namespace QUARORIO.Controls
{
    /// <summary>
    /// <see cref="DoubleEdit"/> that shows a text (a unit such as "mm") after the value.
    /// </summary>
    public class StringEdit : DoubleEdit
    {
        private string mDisplayString = string.Empty;

        /// <summary>
        /// Gets or sets the text shown after the value.
        /// </summary>
        [DefaultValue("")]
        public string DisplayString
        {
            get { return mDisplayString; }
            set
            {
                mDisplayString = value ?? string.Empty;
                mTextBox.Text = FormatValue(Value);
            }
        }

        /// <summary>
        /// The value followed by <see cref="DisplayString"/>.
        /// </summary>
        protected override string FormatValue(double value)
        {
            string text = base.FormatValue(value);
            return mDisplayString.Length == 0 ? text : text + " " + mDisplayString;
        }

        /// <summary>
        /// The <see cref="DisplayString"/>.
        /// </summary>
        protected override string UnitText
        {
            get { return mDisplayString; }
        }
    }
}
