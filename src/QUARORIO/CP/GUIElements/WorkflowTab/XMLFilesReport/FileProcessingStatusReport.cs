/*
 * Builds a sorted report of a hotfolder's input files by querying the database once per processing
 * state and collecting the entries it returns. The order of the state table matters: Create drops
 * its last two entries, Recognized and Unrecognized, when those aren't wanted, and can narrow
 * further to Unrecognized alone. Entries are kept in a SortedList ordered by creation date, then
 * file name, then status, so results of several Create calls accumulate without duplicates.
 */
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Workflow;
using System;
using System.Collections.Generic;
using QUARORIO.Db;

namespace QUARORIO.CP.GUIElements.WorkflowTab.XMLFilesReport
{
    /// <summary>
    /// Collects all input files of a listed hotfolder by the specific status
    /// </summary>
    public class FileProcessingStatusReport
    {
        private readonly IDbGUI _dbgui;
        /// <summary>
        /// The last two states must stay Recognized and Unrecognized, because Create drops them by
        /// shortening the loop by two.
        /// </summary>
        private FileProcessState[] _states = new FileProcessState[]
        {
            FileProcessState.Processed, 
            FileProcessState.Processing, 
            FileProcessState.Waiting, 
            FileProcessState.Recognized, 
            FileProcessState.Unrecognized
        };

        private SortedList<FileReportEntry, FileReportEntry> _resultList = new SortedList<FileReportEntry, FileReportEntry>(new FileReportEntryComparer());

        internal SortedList<FileReportEntry, FileReportEntry> ResultList
        {
            get
            {
                return _resultList;
            }
        }

        public FileProcessingStatusReport(IDbGUI dbgui)
        {
            _dbgui = dbgui;
        }


        #region Api

        public void Create(Guid hotfolderID, bool withUnrecognizedAndFoundFiles, bool onlyUnrecognized)
        {
            int lStateLen = _states.Length;
            if (!withUnrecognizedAndFoundFiles)
                lStateLen -= 2;
            for (int i = 0; i < lStateLen; i++)
            {
                // With onlyUnrecognized true but withUnrecognizedAndFoundFiles false, the loop
                // covers only the first three states, never reaches Unrecognized, and adds
                // nothing.
                if( onlyUnrecognized && _states[i] != FileProcessState.Unrecognized )
                    continue;
                List<QUARORIO.CPTypes.DB.FileReportEntryBase> lResultList = _dbgui.GetHotfolderFileByStatus(hotfolderID, _states[i]);

                if (lResultList != null && lResultList.Count > 0)
                {
                    foreach (QUARORIO.CPTypes.DB.FileReportEntryBase lResultFile in lResultList)
                    {
                        FileReportEntry lNewEntry = new FileReportEntry(lResultFile.FilePathName,
                            _states[i], lResultFile.CreatedDate);
                        // Keys.Contains goes through the comparer, so an entry equal in date, name
                        // and status is added once; SortedList.Add would throw on such a duplicate
                        // key.
                        if (!_resultList.Keys.Contains(lNewEntry))
                            _resultList.Add(lNewEntry, lNewEntry);
                    }
                }
            }
        }

        #endregion Api

        private static String[] _statesAsString = new String[5] 
        { 
            FileProcessState.Processed.ToString(), 
            FileProcessState.Processing.ToString(),
            FileProcessState.Waiting.ToString(),
            FileProcessState.Recognized.ToString(),
            FileProcessState.Unrecognized.ToString()
        };
    }

    class FileReportEntryComparer : IComparer<FileReportEntry>
    {
        #region IComparer<FileReportEntry> Members

        public int Compare(FileReportEntry x, FileReportEntry y)
        {
            // Creation date is compared first, so the list runs from oldest to newest.
            if (x.CreatedDate < y.CreatedDate)
                return -1;
            else if (x.CreatedDate > y.CreatedDate)
                return 1;

            int lCompare = x.FileName.CompareTo(y.FileName);
            if (lCompare != 0)
                return lCompare;

            // Status is the last tie-breaker, so a file returned under two states with the same
            // date and name gives two separate entries.
            if (x.Status < y.Status)
                return -1;
            else if (x.Status > y.Status)
                return 1;

            return 0;
        }

        #endregion
    }
}
