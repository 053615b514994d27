/*
 * Fetches queue rows for a list view by forwarding to the database's GUI layer; the sort and
 * status-icon members return fixed values instead.
 */
using System;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using System.Drawing;

namespace QUARORIO.ColorProof
{
    public class QueueSource : IListSource
    {
        protected ICPDatabase _db;

        public QueueSource(ICPDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// Ignores both sort arguments and requests items with Guid.Empty as the printer ID. The
        /// result is whatever the database call reports.
        /// </summary>
        public bool GetJobListViewMainItems(string sortedCol, bool sortAscending, ref string items)
        {
            return GetQueueItems(Guid.Empty, ref items);
        }

        public string Column4Sort
        {
            get { return string.Empty; }
            set { }
        }

        public bool AscendingSort
        {
            get { return false; }
            set {}
        }

        public Image GetStatusIcon(int status)
        {
            return null;
        }

        /// <summary>
        /// Throws a plain Exception when built with a null database; otherwise fills items through
        /// the ref argument.
        /// </summary>
        public bool GetQueueItems(Guid printerID, ref string items)
        {
            if (_db == null)
            {
                throw new System.Exception();
            }
            return _db.DBGUI.GetQueueItems(printerID, ref items);
        }
    }
}
