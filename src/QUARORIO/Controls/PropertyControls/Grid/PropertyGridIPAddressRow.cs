/*
 * Defines a grid row for a PrinterIPAddress property that keeps its displayed value as text and
 * edits it with an IpAddressEditingControl built in the constructor at the row's height. Values
 * written to the property are turned into PrinterIPAddress objects before the base row stores
 * them.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    public class PropertyGridIPAddressRow : PropertyGridRow
    {
        private BaseEditControl _editControl;
        private string _value;

        [System.ComponentModel.Browsable(false)]
        public override object Value
        {
            get { return _value; }
            // Null becomes an empty string; any other object is kept as its ToString text.
            set { _value = value == null ? String.Empty : value.ToString(); }
        }

        [System.ComponentModel.Browsable(false)]
        public override BaseEditControl EditControl
        {
            get { return _editControl; }
            set
            {
                if (_editControl != value)
                {
                    _editControl = value;
                }
            }
        }

        public PropertyGridIPAddressRow()
        {
            EditType = typeof(IpAddressEditingControl);
            ValueType = typeof(CPTypes.PropertyEditor.PrinterIPAddress);

            //Initialize edit control
            IpAddressEditingControl ipCtrl = new IpAddressEditingControl(Height);
            _editControl = ipCtrl;
        }

        public PropertyGridIPAddressRow(CPTypes.PropertyEditor.PrinterIPAddress ipAddress)
            : this()
        {
            _value = ipAddress.ToString();
        }

        public override void SetPropertyValue(object value)
        {
            // Only strings are parsed; every other input, null included, becomes a
            // default-constructed PrinterIPAddress.
            if (value != null && value is String)
            {
                value = new CPTypes.PropertyEditor.PrinterIPAddress(value.ToString());
            }
            else
            {
                value = new CPTypes.PropertyEditor.PrinterIPAddress();
            }

            base.SetPropertyValue(value);
        }
    }
}
