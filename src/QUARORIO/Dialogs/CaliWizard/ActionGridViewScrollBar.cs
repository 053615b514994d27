using System;
using System.Windows.Forms;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// The vertical scroll bar the ActionGridView places beside its rows. A value set outside
    /// Minimum..Maximum is kept inside the range, and every change is reported with the new position.
    /// </summary>
    public class ActionGridViewScrollBar : VScrollBar
    {
        public new event EventHandler<ValueChangedEventArgs> ValueChanged;

        public new int Value
        {
            get { return base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            if (ValueChanged != null)
            {
                ValueChanged(this, new ValueChangedEventArgs(base.Value));
            }
        }
    }
}
