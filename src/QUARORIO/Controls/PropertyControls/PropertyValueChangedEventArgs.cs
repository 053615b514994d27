/*
 * Event data for a property value change, holding the property's name, new value and old value;
 * all three stay settable after construction, so a handler can replace them.
 */
using System;

namespace QUARORIO.Controls.PropertyControls
{
    public class PropertyValueChangedEventArgs:EventArgs
    {
        #region Private members

        private string _propertyName;
        private object _newValue;
        private object _oldValue;

        #endregion

        #region Public properties

        public object OldValue
        {
            get { return _oldValue; }
            set { _oldValue = value; }
        }
        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }

        public object NewValue
        {
            get { return _newValue; }
            set { _newValue = value; }
        }
        #endregion

        /// <summary>
        /// Takes the new value before the old one, the reverse of
        /// ImageLayout.PropertyChangedEventArgs; swapping the arguments silently swaps the two
        /// values.
        /// </summary>
        public PropertyValueChangedEventArgs(string propertyName, object newValue, object oldValue)
        {
            this._propertyName = propertyName;
            this._newValue = newValue;
            this._oldValue = oldValue;
        }
    }
}
