/*
 * Pairs display text with a value of any type and a boolean flag, all set by the constructor and
 * changeable later through the properties.
 */
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls
{
    public class PropertyEditorListItem
    {

        #region Fields
        private string _text;
        private object _value;
        /// <summary>
        /// This is a bool flag kept apart from Value, not a default of the same type as Value.
        /// </summary>
        private bool _defaultValue;
        #endregion
  
        #region Properties
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public bool DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Arguments are stored as given, with no checks, so null text or a null value is kept.
        /// </summary>
        public PropertyEditorListItem(string text, object value, bool defaultValue)
        {
            _text = text;
            _value = value;
            _defaultValue = defaultValue;
        }
        #endregion
    }
}
