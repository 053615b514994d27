/*
 * Lets a property grid edit a semicolon-separated string of enum names through a drop-down of
 * checkboxes. EditValue splits the incoming string, lists every name of EnumT with a checkbox
 * ticked when that name appears in the string, and blocks in DropDownControl until the drop-down
 * closes. It then joins the checked entries back into a string with ";". OnMouseDown and
 * ValueChanged close the drop-down once the list loses focus after the user has clicked inside it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace QUARORIO.Dialog
{
    /// <see cref="http://www.codeproject.com/KB/cs/enumuitypeeditor.aspx"/>
    public class EnumTypeEditor<EnumT> : UITypeEditor
    {
        private IWindowsFormsEditorService _edSvc;
        private CheckedListBox _checkedListBox;
        private bool handleLostfocus = false;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            // When there is no editing context, no service provider or no drop-down service, the
            // value passes back unchanged, so the grid keeps the old string.
            if (context == null || context.Instance == null || provider == null)
            {
                return value;
            }

            // Only strings are edited, because the value is split on ";" below; any other type is
            // returned untouched.
            if (!(value is string))
            {
                return value;
            }
           
            _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (_edSvc == null)
            {
                return value;
            }

            _checkedListBox = new CheckedListBox();
            _checkedListBox.BorderStyle = BorderStyle.None;
            _checkedListBox.CheckOnClick = true;
            _checkedListBox.MouseDown += OnMouseDown;

            //fill all items in the CheckedListBox
            string[] items = ((string)value).Split(new string[] {";"}, StringSplitOptions.RemoveEmptyEntries);

            // Items come from EnumT and not from the input, so a name in the string that is not a
            // member of EnumT is dropped from the result. With an empty string nothing is checked.
            String[] names = Enum.GetNames(typeof(EnumT));

            foreach (string name in names)
            {
                EnumT enumValue = (EnumT)Enum.Parse(typeof(EnumT), name);
                // IsInList compares with ordinal, case-sensitive string equality, so "a" does not
                // tick member "A".
                bool isChecked = IsInList(items, name);

                ListItem li = new ListItem(name, enumValue);
                _checkedListBox.Items.Add(li, isChecked);
            }

            // Invoke the CheckedListBox
            _edSvc.DropDownControl(_checkedListBox);

            // CheckedItems follow list order, which is the order of Enum.GetNames. For members A,
            // B and C, the input "B;A" comes back unchanged as "A;B".
            StringBuilder builder = new StringBuilder();
            //fill the new list

            foreach (ListItem li in _checkedListBox.CheckedItems)
            {
                // The separator goes only between entries. If nothing is checked, the result is an
                // empty string.
                if (builder.Length > 0)
                    builder.Append(";");

                //append the selected value to the Stringbuilder
                builder.Append(li.Value);
            }

            //return the new value
            return builder.ToString();
        }

        private bool IsInList(string[] names, string name)
        {
            if (names == null)
                return false;

            foreach (object cmpName in names)
            {
                if (cmpName.ToString() == name)
                {
                    return true;
                }
            }

            return false;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // The flag makes sure the LostFocus handler is attached only once for this editor, so
            // repeated clicks do not add more handlers.
            if (!handleLostfocus)
            {
                // Only a click inside the list's client area arms the close-on-lost-focus
                // behaviour.
                if (_checkedListBox.ClientRectangle.Contains(_checkedListBox.PointToClient(new Point(e.X, e.Y))))
                {
                    _checkedListBox.LostFocus += ValueChanged;
                    handleLostfocus = true;
                }
            }
        }

        private void ValueChanged(object sender, EventArgs e)
        {
            if (_edSvc != null)
            {
                _edSvc.CloseDropDown();
            }
        }

        internal class ListItem
        {
            private string _itemName;
            private EnumT _itemValue;

            public ListItem(string itemName, EnumT itemValue)
            {
                _itemName = itemName;
                _itemValue = itemValue;
            }

            public EnumT Value => _itemValue;

            /// <summary>
            /// Get the text to display in CkeckedListBox  
            /// </summary>
            public override string ToString()
            {
                return _itemName;
            }
        }
    }
}
