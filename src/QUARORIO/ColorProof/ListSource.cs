/*
 * Provides the data sources behind the list views. ListSourceBase keeps the sort column and sort
 * direction in the current user's registry, under the window section of its persistence ID, and
 * hands out small job status icons. JobSource and HistorySource add fetching of the job or history
 * list from the database GUI layer, passing the sort column and direction straight through. Their
 * "JobListView" and "HistoryListView" IDs match those of the column providers, so a view's sort
 * settings sit in the same section as its column widths, visibility and order. StandardSource
 * fulfils the same list-source contract for standards, with fixed sort settings that are never
 * stored.
 */
using System;
using System.Diagnostics;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Standard;

namespace QUARORIO.ColorProof
{
    public class ListSourceBase
    {
        /// <summary>
        /// Selects the registry window section that holds the sort keys; it is set once, in the
        /// constructor.
        /// </summary>
        protected readonly string m_PersistanceID;

        protected ICPDatabase _db;

        protected StatusIconPool _icons;

        public ListSourceBase(String persistanceID, ICPDatabase Db, StatusIconPool Icons)
        {
            m_PersistanceID = persistanceID;
            _db = Db;
            _icons = Icons;
        }
        public String Column4Sort
        {
            get
            {
                return GetColumn4Sort();
            }
            set
            {
                SetColumn4Sort(value);
            }
        }

        public bool AscendingSort
        {
            get
            {

                return GetAscendingSort();
            }
            set
            {
                SetAscendingSort(value);
            }
        }

        /// <summary>
        /// Throws a plain Exception when built without an icon pool; otherwise the pool maps the
        /// status code to its small icon.
        /// </summary>
        public System.Drawing.Image GetStatusIcon(int status)
        {
            if (_icons == null)
            {
                throw new Exception();
            }

            return _icons.GetJobStatusIconSmall(status);
        }

        /// <summary>
        /// Null is stored as the marker "(null)" and GetColumn4Sort turns it back into null.
        /// </summary>
        public void SetColumn4Sort(String tag)
        {
            if (tag == null)
            {
                tag = "(null)";
            }

            QUARORIO.Tools.Registry.RegTool.WriteRegistryStringCurrentUser(
                Tools.Registry.RegistryStructure.GetWindowSection(m_PersistanceID), "Column4Sort", tag);
        }

        public String GetColumn4Sort()
        {
            String v = QUARORIO.Tools.Registry.RegTool.ReadRegistryStringCurrentUser(
                Tools.Registry.RegistryStructure.GetWindowSection(m_PersistanceID), "Column4Sort", null);

            // An empty value and the "(null)" marker both read back as null, meaning no sort
            // column.
            if (v == string.Empty)
            {
                return null;
            }

            if (v == "(null)")
            {
                return null;
            }

            return v;
        }

        /// <summary>
        /// bool.ToString() writes "True" or "False", which GetAscendingSort compares against.
        /// </summary>
        public void SetAscendingSort(bool v)
        {
            Tools.Registry.RegTool.WriteRegistryStringCurrentUser(
                Tools.Registry.RegistryStructure.GetWindowSection(m_PersistanceID), "SortAscending", v.ToString());
        }

        public bool GetAscendingSort()
        {
            string v = QUARORIO.Tools.Registry.RegTool.ReadRegistryStringCurrentUser(
                Tools.Registry.RegistryStructure.GetWindowSection(m_PersistanceID), "SortAscending", false.ToString());
            // The check is exact, case included: only "True" gives ascending. The default "False",
            // or any other text, gives descending.
            return v == "True";
        }
    }

    public class JobSource : ListSourceBase, CPTypes.Interfaces.IListSource
    {
        public JobSource(ICPDatabase Db, StatusIconPool Icons)
            : base("JobListView", Db, Icons)
        {

        }

        /// <summary>
        /// Passes the caller's sort column and direction straight to the database job query; a
        /// missing database throws before any query runs.
        /// </summary>
        public bool GetJobListViewMainItems(string sortedCol, bool sortAscending, ref string items)
        {
            if (_db == null)
            {
                throw new Exception();
            }
            return _db.DBGUI.GetJobList(sortedCol, sortAscending, ref items);

        }
    }

    public class HistorySource : ListSourceBase, CPTypes.Interfaces.IListSource
    {
        public HistorySource(ICPDatabase Db, StatusIconPool Icons)
            : base("HistoryListView", Db, Icons)
        {

        }

        /// <summary>
        /// Works like JobSource but uses the history query and its own "HistoryListView" registry
        /// section.
        /// </summary>
        public bool GetJobListViewMainItems(string sortedCol, bool sortAscending, ref string items)
        {
            if (_db == null)
            {
                throw new Exception();
            }
            return _db.DBGUI.GetHistoryList(sortedCol, sortAscending, ref items);

        }
    }

    public class StandardSource : CPTypes.Interfaces.IListSource
    {
        private IStandardPool _standardPool;

        public StandardSource(IStandardPool standardPool)
        {
            this._standardPool = standardPool;
        }
        public bool GetJobListViewMainItems(string sortedCol, bool sortAscending, ref string items)
        {
            return GetStandardItems(ref items);
        }

        /// <summary>
        /// Sort settings are fixed: reads return an empty column and descending, and writes are
        /// dropped.
        /// </summary>
        public string Column4Sort
        {
            get { return string.Empty; }
            set
            {
                return;
            }
        }

        public bool AscendingSort
        {
            get { return false; }
            set { return; }
        }

        public System.Drawing.Image GetStatusIcon(int status)
        {
            return null;
        }

        public bool GetStandardItems(ref string items)
        {
            // The result only says whether a pool was supplied. Each standard's XML, fetched with
            // Guid.Empty, is written to trace output, and items is left as it was passed in.
            bool bSuccess = (_standardPool != null);

            if (bSuccess)
            {
                Standard[] standards = _standardPool.GetStandards(Guid.Empty);

                foreach (Standard standard in standards)
                {
                    Trace.WriteLine(standard.GetXML(Guid.Empty));
                }
            }

            return bSuccess;
        }
    }
}
