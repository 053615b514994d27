using System;

namespace QUARORIO.CP.ConsistencyCheck
{
    /// <summary>
    /// This class is a cnotainer class that holds the number of DB entries getting checked.
    /// This class is used when notifying the listeners about the obtained DB enties.
    /// </summary>
    public class DBEntriesSetEventArgs : EventArgs
    {
        #region Privates
        private int _numberOfDBEntries;
        #endregion

        #region Constructors
        /// <summary>
        /// The count is stored unchecked, so zero or negative values reach listeners as they are.
        /// </summary>
        public DBEntriesSetEventArgs(int numberOfDBEntries)
        {
            _numberOfDBEntries = numberOfDBEntries;
        }
        #endregion

        #region Properties
        public int NumberOfDBEntries
        {
            get { return _numberOfDBEntries; }
            set { _numberOfDBEntries = value; }
        }
        #endregion
    }
}
