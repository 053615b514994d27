/*
 * A user control with two date-time pickers that both start unchecked, one at the start of today
 * and one at the last instant of today. Any change to either picker raises FromToChanged with both
 * values and, for each side, whether its bound is left open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Picks a time range: a "from" and a "to" date; an unchecked picker stands for no lower
    /// (earliest) or no upper (latest) bound.
    /// </summary>
    public class DateTimeFromTo : UserControl
    {
        public delegate void FromToChangedEventHandler(object sender, DateTimeFromToEventArgs data);

        public event FromToChangedEventHandler FromToChanged;

        private readonly DateTimePicker _from;
        private readonly DateTimePicker _to;

        public DateTimeFromTo()
        {
            _from = CreatePicker(new Point(0, 3), DateTime.Today);
            // Today plus one day minus one tick is the last instant of today, for example
            // 23:59:59.9999999, so the default range covers the whole day.
            _to = CreatePicker(new Point(180, 3), DateTime.Today.AddDays(1).AddTicks(-1));
            Controls.Add(_from);
            Controls.Add(_to);
        }

        private DateTimePicker CreatePicker(Point location, DateTime value)
        {
            DateTimePicker picker = new DateTimePicker();
            picker.Format = DateTimePickerFormat.Custom;
            picker.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            picker.ShowCheckBox = true;
            // Both pickers start unchecked, so a new control reports an open range on both sides.
            picker.Checked = false;
            picker.Value = value;
            picker.Location = location;
            picker.Width = 170;
            picker.ValueChanged += Picker_ValueChanged;
            return picker;
        }

        private void Picker_ValueChanged(object sender, EventArgs e)
        {
            // The check states are negated, so a true flag in the event args marks a side with no
            // bound.
            if (FromToChanged != null)
                FromToChanged(this, new DateTimeFromToEventArgs(_from.Value, _to.Value, !_from.Checked, !_to.Checked));
        }
    }
}
