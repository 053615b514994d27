using System;
using System.Collections.Generic;

namespace QUARORIO.CP.ConsistencyCheck
{
    /// <summary>
    /// This class is a cnotainer class that holds the number of items 
    /// where the inconsistence is uncovered in current consistency check
    /// This class is used when notifying the listeners about the check result.
    /// </summary>
    public class InconsistentChangedEventArgs : EventArgs
    {
        #region Privates
        private int _numberOfInconsistentItems;

        private List<ConsistencyInfoItem> _items = new List<ConsistencyInfoItem>();
        #endregion

        #region Constructors
        /// <summary>
        /// The count is stored as given and never checked against the items. The list is copied, so
        /// later changes to the caller's list do not show here. The items themselves are shared,
        /// and null gives an empty list.
        /// </summary>
        public InconsistentChangedEventArgs(int numberOfInconsistentItems, List<ConsistencyInfoItem> items)
        {
            _numberOfInconsistentItems = numberOfInconsistentItems;

            ConsistencyInfoItemCopyToList(items, _items);
        }
        #endregion

        #region Properties
        public int NumberOfInconsistentItems
        {
            get { return _numberOfInconsistentItems; }
        }

        public List<ConsistencyInfoItem> InfoItems
        {
            get { return _items; }
        }

        #endregion

        #region Private functions
        private void StringCopyToList(List<string> source, List<string> target)
        {
            if (source != null)
            {
                foreach (string msg in source)
                {
                    target.Add(msg);
                }
            }
        }

        private void ConsistencyInfoItemCopyToList(List<ConsistencyInfoItem> source, List<ConsistencyInfoItem> target)
        {
            if (source != null)
            {
                foreach (ConsistencyInfoItem msg in source)
                {
                    target.Add(msg);
                }
            }
        }
        #endregion
    }
}
