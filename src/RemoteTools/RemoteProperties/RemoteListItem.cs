/*
 * A key and display-name pair used as one entry of a property's value list, passed by reference
 * across remoting. Its lease never expires, because InitializeLifetimeService returns null.
 */
using System;

namespace RemoteTools.RemoteProperties
{
    public class RemoteListItem : MarshalByRefObject
    {
        #region Members

        private object _key;
        private string _display = string.Empty;

        #endregion Members

        #region Constructors

        public RemoteListItem(object key, string displayName)
        {
            _key = key;
            // A null or empty name keeps the empty-string default, so DisplayName and ToString
            // never return null.
            if (!string.IsNullOrEmpty(displayName))
            {
                _display = displayName;
            }
        }

        #endregion Constructors

        #region Properties

        public object Key
        {
            get { return _key; }
        }

        public string DisplayName
        {
            get { return _display; }
        }

        #endregion Properties

        #region Overrides

        public override string ToString()
        {
            return DisplayName;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        #endregion Overrides
    }
}
