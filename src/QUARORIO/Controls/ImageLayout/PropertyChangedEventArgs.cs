/*
 * Event data carrying a property name with its old and new values; all three are fixed by the
 * constructor and exposed only through read-only properties, so handlers can inspect them but not
 * change them.
 */
using System;

namespace QUARORIO.Controls.ImageLayout
{
    public class PropertyChangedEventArgs : EventArgs
    {
        #region Private members
        private string _propertyName;
        private object _oldValue;
        private object _newValue;
        #endregion

        #region Public properties

        public string PropertyName
        {
            get { return _propertyName; }
        }

        public object OldValue
        {
            get { return _oldValue; }
        }

        public object NewValue
        {
            get { return _newValue; }
        }

        #endregion

        /// <summary>
        /// Values are stored exactly as given, with no check for null or for old and new values
        /// being equal.
        /// </summary>
        public PropertyChangedEventArgs(string propertyName, object oldValue, object newValue)
        {
            _propertyName = propertyName;
            _oldValue = oldValue;
            _newValue = newValue;
        }
    }

}
