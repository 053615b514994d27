using System;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Controls
{
    /// <summary>
    /// <see cref="DoubleEdit"/> for a screen ruling, shown with its unit (lpi or lpcm). A new
    /// value raises <see cref="ScreenSizeChanged"/> besides <see cref="DoubleEdit.DoubleChanged"/>.
    /// </summary>
    public class ScreenEdit : DoubleEdit
    {
        /// <summary>
        /// Event data of <see cref="ScreenSizeChanged"/>: the ruling and its unit.
        /// </summary>
        public class EventArgsScreenSizeValue : EventArgs
        {
            /// <summary>
            /// The ruling.
            /// </summary>
            public double val;

            /// <summary>
            /// The unit of <see cref="val"/>.
            /// </summary>
            public ScreenSizeUnit unit;

            /// <summary>
            /// Initializes a new instance of the <see cref="EventArgsScreenSizeValue"/> class.
            /// </summary>
            public EventArgsScreenSizeValue(double val, ScreenSizeUnit unit)
            {
                this.val = val;
                this.unit = unit;
            }
        }

        /// <summary>
        /// Handler of <see cref="ScreenSizeChanged"/>.
        /// </summary>
        public delegate void ScreenSizeValueChanged(object sender, EventArgsScreenSizeValue e);

        /// <summary>
        /// Raised when a new ruling was entered by the user.
        /// </summary>
        public event ScreenSizeValueChanged ScreenSizeChanged;

        private ScreenSizeUnit mDisplayUnit = ScreenSizeUnit.lpi;

        /// <summary>
        /// Gets or sets the unit the value is given and shown in.
        /// </summary>
        public ScreenSizeUnit DisplayUnit
        {
            get { return mDisplayUnit; }
            set
            {
                mDisplayUnit = value;
                mTextBox.Text = FormatValue(Value);
            }
        }

        /// <summary>
        /// The value followed by its unit.
        /// </summary>
        protected override string FormatValue(double value)
        {
            return base.FormatValue(value) + " " + UnitText;
        }

        /// <summary>
        /// The name of <see cref="DisplayUnit"/>.
        /// </summary>
        protected override string UnitText
        {
            get { return mDisplayUnit.ToString(); }
        }

        /// <summary>
        /// Raises <see cref="DoubleEdit.DoubleChanged"/> and <see cref="ScreenSizeChanged"/>.
        /// </summary>
        protected override void OnDoubleChanged(EventArgsDoubleValue e)
        {
            base.OnDoubleChanged(e);
            if (ScreenSizeChanged != null)
                ScreenSizeChanged(this, new EventArgsScreenSizeValue(e.val, mDisplayUnit));
        }
    }
}
