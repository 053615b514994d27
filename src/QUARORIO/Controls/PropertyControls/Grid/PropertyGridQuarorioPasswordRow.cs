/*
 * Defines a grid row that shows a password property as asterisks while keeping the real value in
 * _hiddenValue. The Value setter, SetPropertyValue and CreatePasswordCells all mask through
 * MaskPassword, and each of them writes the masked text to the shown value.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    public class PropertyGridQuarorioPasswordRow : PropertyGridDefaultRow
    {
        private object _hiddenValue;

        [System.ComponentModel.Browsable(false)]
        public object Value
        {
            get { return _hiddenValue; }
            set
            {
                _hiddenValue = value;
                base.Value = MaskPassword(value);
            }
        }

        public PropertyGridQuarorioPasswordRow(Type valueType)
            : base(valueType, false)
        {
            ValueType = valueType;
            InitData();
        }

        private void InitData()
        {

        }

        public override void SetPropertyValue(object value)
        {
            // DBNull is swapped for a blank char or an empty string before masking.
            if (Descriptor.PropertyType == typeof(char) && value == DBNull.Value)
            {
                value = ' ';
            }
            else if (Descriptor.PropertyType == typeof(string) && value == DBNull.Value)
            {
                value = string.Empty;
            }

            if (value == DBNull.Value)
            {
                // Any other property type gets zero as converted by the property's converter.
                value = Descriptor.Converter.ConvertTo(0, Descriptor.PropertyType);
            }

            // The third cell holds the shown value; it is masked before the base row stores the
            // real value.
            Cells[2].Value = MaskPassword(value);
            base.SetPropertyValue(value);
            _hiddenValue = value;
        }

        private string MaskPassword(object inputObject)
        {
            string passwordMask = string.Empty;
            // Non-string values are masked by the length of their text form.
            string passWord = Convert.ToString(inputObject);

            // One asterisk per character of the text form: 1234 gives "****", while null or an
            // empty string gives an empty mask.
            if (!String.IsNullOrEmpty(passWord))
            {
                for (int i = 0; i < passWord.Length; i++)
                {
                    passwordMask = passwordMask + "*";
                }
            }

            return passwordMask;
        }

        public void CreatePasswordCells(DataGridView dataGridView, string temp, object name, object value)
        {
            // Setting Value first stores the real value before the cells are built.
            Value = value;
            CreateCells(dataGridView, new[] { temp, name, MaskPassword(value) });
        }
    }
}
