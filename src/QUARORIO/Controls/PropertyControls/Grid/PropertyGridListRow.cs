/*
 * Defines a drop-down grid row whose choices are the standard values of the property's type
 * converter. The constructor builds the combo box and hooks its events, and each time
 * PropertyObject is set the list is refilled for that object. A selection change or the Enter key
 * then passes the chosen item's value to SetPropertyValue, which converts it with the same
 * converter before the base row stores it. The _initializing flag and the control's InsideChange
 * flag each swallow one selection change, so filling the list does not write a value back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using QUARORIO.Controls;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    public class PropertyGridListRow : PropertyGridRow
    {
        private BaseEditControl _editControl;
        private bool _editableLists;
        private object _value;
        /// <summary>
        /// True while a fill is pending; the next selection change clears it without writing a
        /// value.
        /// </summary>
        private bool _initializing;

        #region Ctor

        public PropertyGridListRow(bool editableLists, Image editIcon)
        {
            _editableLists = editableLists;
            InitData(editIcon);
        }

        #endregion // Ctor

        #region Public Properties

        [System.ComponentModel.Browsable(false)]
        public bool EditableLists
        {
            get { return _editableLists; }
        }

        [System.ComponentModel.Browsable(false)]
        public override BaseEditControl EditControl
        {
            get { return _editControl; }
            set { _editControl = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public override object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public override object PropertyObject
        {
            get
            {
                return base.PropertyObject;
            }
            set
            {
                base.PropertyObject = value;
                // Standard values are computed with the owning object in the context, so a new
                // object means a new list.
                InitEditControl();
            }
        }

        #endregion // Public Properties

        // Private methods

        #region InitData

        private void InitData(Image editIcon)
        {
            EditType = typeof(ComboBoxEditingControl);
            ValueType = typeof(string);

            EditorSign = editIcon;

            // Without an icon the row falls back to the default editor sign.
            if (EditorSign == null)
            {
                DefaultEditorSign = true;
            }

            _initializing = true;

            _editControl = new ComboBoxEditControl(_editableLists);
            var c = _editControl as ComboBoxEditControl;

            c.List.KeyPress += List_KeyPress;
            c.List.SelectedIndexChanged += List_SelectedIndexChanged;
        }
        #endregion // InitData

        #region InitEditControl

        private void InitEditControl()
        {
            ComboBoxEditControl c = EditControl as ComboBoxEditControl;
            _initializing = true;

            PropertyGridListRow.FillComboBoxEditControl(c.List, this);
        }

        /*
         * Warning: Due the fact this function is being used in others places do not change the semantics of it
         * specially the passed objects like row and comboBox
         */
        public static void FillComboBoxEditControl(ComboBox comboBox, PropertyGridRow row)
        {
            if (comboBox != null && row != null)
            {
                TypeDescriptorContext context = new TypeDescriptorContext(row.PropertyObject, row.Descriptor);
                QUARORIOTypeConverter converter = row.Descriptor.Converter as QUARORIOTypeConverter;
                List<PropertyEditorListItem> values = new List<PropertyEditorListItem>();
                if (converter != null)
                {
                    // A QUARORIOTypeConverter yields QUARORIOPropertyItem entries with a display
                    // name and a stored value; other converters yield plain values shown with
                    // ToString.
                    foreach (QUARORIOPropertyItem item in converter.GetStandardValues(context))
                    {
                        // An item is drawn bold only when it matches the default value and the row
                        // has ShowBoldFont set.
                        bool isDefaultValue = row.IsDefaultValueSelected(item.DisplayName);
                        bool showDefaultValueFont = row.ShowBoldFont;
                        values.Add(new PropertyEditorListItem(item.DisplayName, item.ItemValue, (isDefaultValue && showDefaultValueFont)));
                    }
                }
                else
                {
                    foreach (object o in row.Descriptor.Converter.GetStandardValues(context))
                    {
                        bool isDefaultValue = row.IsDefaultValueSelected(o);
                        bool showDefaultValueFont = row.ShowBoldFont;
                        values.Add(new PropertyEditorListItem(o.ToString(), o, (isDefaultValue && showDefaultValueFont)));
                    }
                }

                // The member names are set before DataSource so binding uses them at once, and
                // SelectedValue then returns each item's Value. Binding the list can select its
                // first item and raise SelectedIndexChanged, which the _initializing flag absorbs.
                comboBox.ValueMember = "Value";
                comboBox.DisplayMember = "Text";
                comboBox.DataSource = values;
            }
        }

        #endregion // InitEditControl

        #region Event Handling

        private void List_SelectedIndexChanged(object sender, EventArgs e)
        {
            PerformValueUpdate();
        }

        private void PerformValueUpdate()
        {
            ComboBoxEditControl editControl = _editControl as ComboBoxEditControl;
            if (editControl != null)
            {
                // Both flags are cleared after any change, so each swallows exactly one event;
                // later changes write the value.
                if (!_initializing && !editControl.InsideChange)
                {
                    UpdateValue();
                }

                _initializing = false;
                editControl.InsideChange = false;
            }
        }

        private void UpdateValue()
        {
            // With ValueMember set to Value this is the bound item's Value, or null when nothing
            // is selected.
            var selectedvalue = ((ComboBoxEditControl)_editControl).List.SelectedValue;
            if (selectedvalue != null)
            {
                try
                {
                    SetPropertyValue(selectedvalue);
                }
                catch (System.ArgumentException) // if the value in the dropdown is not valid it throws System.Argument exception.
                {
                } 
            }
        }

        private void List_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits the current selection even when the index has not changed, and it does
            // not check the suppressing flags.
            if (e.KeyChar == Convert.ToChar(Keys.Return, NumberFormatInfo.InvariantInfo))
            {
                UpdateValue();
            }
        }

        #endregion // Event Handling

        /// <summary>
        /// List items are compared by their Value; anything else is first parsed from its text by
        /// the property's converter, so the text "3" compares as whatever that converter makes of
        /// "3".
        /// </summary>
        public override bool ComparePropertyValue(object compVal)
        {
            object value = null;
            PropertyEditorListItem item = compVal as PropertyEditorListItem;

            if (item != null)
            {
                value = item.Value;
            }
            else
            {
                TypeDescriptorContext context = new TypeDescriptorContext(PropertyObject, Descriptor);

                value = Descriptor.Converter.ConvertFromString(context, compVal.ToString());
            }

            return base.ComparePropertyValue(value);
        }

        /// <summary>
        /// Null is ignored. The text of every other value is converted by the property's converter,
        /// list items included, so a failing conversion throws even when a list item's own Value is
        /// what gets stored. Example: for an enum-valued selection with an EnumConverter, ToString
        /// gives the member name and ConvertFromString turns it back into the member.
        /// </summary>
        public override void SetPropertyValue(object value)
        {
            if (value != null)
            {
                PropertyEditorListItem item = value as PropertyEditorListItem;
                QUARORIOTypeConverter converter = Descriptor.Converter as QUARORIOTypeConverter;
                TypeDescriptorContext context = new TypeDescriptorContext(PropertyObject, Descriptor);
                object realItemValue;

                if (converter != null)
                {
                    realItemValue = converter.ConvertFromString(context, value.ToString());
                }
                else
                {
                    realItemValue = Descriptor.Converter.ConvertFromString(context, value.ToString());
                }

                if (item != null)
                {
                    base.SetPropertyValue(item.Value);
                }
                else
                {
                    base.SetPropertyValue(realItemValue);
                }
            }
        }
    }
}
