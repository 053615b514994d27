/*
 * A grid row for picking days of the week. It keeps the selection as a string and hit-tests mouse
 * positions in the value cell against seven fixed checkbox rectangles. On a left click it toggles
 * the day through SelectedDaysInWeek and writes the result back through Value. The Value setter
 * pushes every assignment to the property as a SelectedDaysInWeek. SetInitialValue stores a
 * starting string without pushing it, which makes it suitable for the first load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using QUARORIO.Controls;
using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    public class PropertyGridSelectDaysRow : PropertyGridRow
    {
        #region Variables

        private string _value = string.Empty;
        /// <summary>
        /// None means the pointer is not over any day box.
        /// </summary>
        private Days _mouseOverDay = Days.None;
        private BaseEditControl _editControl = null;

        #endregion

        #region Properties

        public Days MouseOverDay
        {
            get { return _mouseOverDay; }
            set { _mouseOverDay = value; }
        }
        
        [Browsable(false)]
        public override object Value
        {
            get { return _value; }
            set
            {
                if (value != null)
                {
                    _value = value.ToString();
                }
                else
                {
                    _value = string.Empty;
                }
                // Every assignment goes straight to the property; SetInitialValue stores without
                // this step.
                SetPropertyValue(_value);
            }
        }

        [Browsable(false)]
        public override BaseEditControl EditControl
        {
            get { return _editControl; }
            set { _editControl = value; }

        }
        #endregion

        #region Public Methods

        public PropertyGridSelectDaysRow()
        {
            
        }

        /// <summary>
        /// It is used to set value the very first time when it is loading when it has any value already.
        /// </summary>
        /// <param name="value"></param>
        public void SetInitialValue(object value)
        {
            if (value != null)
            {
                _value = value.ToString();
            }
            else
            {
                _value = string.Empty;
            }
        }
        
        /// <summary>
        /// A non-null string is parsed into a SelectedDaysInWeek. Anything else, including null or
        /// a SelectedDaysInWeek object, is replaced by a new SelectedDaysInWeek().
        /// </summary>
        public override void SetPropertyValue(Object value)
        {
            if (value != null && (value is string))
            {
                value = new SelectedDaysInWeek(value.ToString());
            }
            else
            {
                value = new SelectedDaysInWeek();
            }
            base.SetPropertyValue(value);    
        }
        
        public Days IsMouseOverACheckBox(DataGridViewCellMouseEventArgs e)
        {
            Days day = Days.None;
            // While the inactive checkbox is shown and unchecked, the row is treated as disabled
            // and no box is hit.
            if (this.ShowCheckBoxInactiveProperty && !this.CheckBoxInactivePropertyChecked)
            {
                return Days.None;
            }
            // Only the value column holds the day boxes.
            if (e.ColumnIndex != (int)Columns.Value)
            {
                return Days.None;
            }
            // Boxes are 13x13 pixels, 50 pixels apart from x=10, y=3 in cell coordinates: Monday
            // at 10, Tuesday at 60, up to Sunday at 310. These must match where the boxes are
            // drawn.
            int x = 10;
            int y = 3;
            int w = 13;
            int h = 13;

            //Checkbox rectangular areas
            Rectangle rMon = new Rectangle(x, y, w, h);
            Rectangle rTue = new Rectangle(x + 50, y, w, h);
            Rectangle rWed = new Rectangle(x + 100, y, w, h);
            Rectangle rThu = new Rectangle(x + 150, y, w, h);
            Rectangle rFri = new Rectangle(x + 200, y, w, h);
            Rectangle rSat = new Rectangle(x + 250, y, w, h);
            Rectangle rSun = new Rectangle(x + 300, y, w, h);

            
            // The boxes are 13 wide and 50 apart, so they never overlap and at most one test
            // matches. For example, location (65, 8) lies in rTue, which spans x 60 to 72 and y 3
            // to 15, so the result is Tuesday.
            if (rSun.Contains(e.Location))
            {
                day = Days.Sunday;
            }
            if (rMon.Contains(e.Location))
            {
                day = Days.Monday;
            }
            if (rTue.Contains(e.Location))
            {
                day = Days.Tuesday;
            }
              if (rWed.Contains(e.Location))
            {
                day = Days.Wednesday;
            }
            
            if (rThu.Contains(e.Location))
            {
                day = Days.Thursday;
            }
              if (rFri.Contains(e.Location))
            {
                day = Days.Friday;
            }
              if (rSat.Contains(e.Location))
            {
                day = Days.Saturday;
            }
            
            return day;
        }


        public void SelectDayIfCheckBoxClick(DataGridViewCellMouseEventArgs e)
        {
            bool isleftclick = false;
            if (e.Button == MouseButtons.Left)
            {
                isleftclick = true;
            }
            Days day = IsMouseOverACheckBox(e);
            // Right clicks, and clicks outside the boxes, leave the value unchanged.
            if (isleftclick && day != Days.None)
            {
                // The stored string is parsed, one day is toggled, and the result is assigned to
                // Value. The setter keeps its ToString text and pushes it back through
                // SetPropertyValue.
                SelectedDaysInWeek selectedDaysInWeek = new SelectedDaysInWeek(_value.ToString());
                selectedDaysInWeek.ChangeDayInWeek(day);
                this.Value = selectedDaysInWeek;
            }
        }
       
        #endregion
    }
}
