/*
 * Presents a database list source whose main items come from a filter service instead. The list is
 * requested from the service under the caller ID given at construction. Sort column, sort
 * direction and status icons are read from and written to the wrapped source.
 */
using System;
using System.Drawing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.FilterEngine;
using QUARORIO.Interfaces.QuarorioResult;


namespace QUARORIO.CP.Cache
{
    class FilterDbSourceWrapper : IListSource
    {
        IListSource _dbSource;
        IFilterService _filterService;
        Guid _callerID;

        public FilterDbSourceWrapper(IListSource dbSource, IFilterService filterService, Guid callerID)
        {
            _dbSource = dbSource;
            _filterService = filterService;
            _callerID = callerID;
        }
        #region IListSource Members

        public bool GetJobListViewMainItems(string sortedCol, bool sortAscending, ref string items)
        {
            // Only the success flag reaches the caller; the list text comes back through items.
            return _filterService.GetItems(_callerID, sortedCol, sortAscending, ref items).Succeeded;
        }

        public string Column4Sort
        {
            get
            {
                return _dbSource.Column4Sort;
            }
            set
            {
                _dbSource.Column4Sort = value;
            }
        }

        public bool AscendingSort
        {
            get
            {
                return _dbSource.AscendingSort;
            }
            set
            {
                _dbSource.AscendingSort = value;
            }
        }

        public Image GetStatusIcon(int status)
        {
            return _dbSource.GetStatusIcon(status);
        }

        #endregion
    }
}
