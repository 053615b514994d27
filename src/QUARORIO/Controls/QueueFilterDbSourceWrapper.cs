/*
 * Adapts a filter service to the IListSource interface: item requests go to the service under the
 * caller ID given at construction, while sorting settings are fixed and no status icons are
 * supplied.
 */
using System;
using QUARORIO.CPTypes.Interfaces;
using System.Drawing;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Summary description for QueueFilterDbSourceWrapper.
    /// </summary>
    class QueueFilterDbSourceWrapper : IListSource
    {
        #region Constructor

        public QueueFilterDbSourceWrapper(FilterEngine.IFilterService filterService, Guid callerID)
            : base()
        {
            _filterService = filterService;
            _callerID      = callerID;
        }

        #endregion

        #region IListSource Members

        public bool GetJobListViewMainItems(string sortedCol, bool sortAscending, ref string items)
        {
            // Only the Succeeded flag of the service result is returned; the list text comes back
            // through items.
            return _filterService.GetItems(_callerID, sortedCol, sortAscending, ref items).Succeeded;
        }

        public string Column4Sort
        {
            // Setters ignore their values, so the sort column stays empty and the order stays
            // ascending.
            get { return string.Empty; }
            set {}
        }

        public bool AscendingSort
        {
            get { return true; }
            set {}
        }

        public Image GetStatusIcon(int status)
        {
            return null;
        }

        #endregion

        #region Fields

        private FilterEngine.IFilterService _filterService;
        private Guid _callerID = Guid.Empty;

        #endregion
    }
}
