/*
 * Keeps one process-wide list of job items, guarded by a lock, together with a done flag. Every
 * add clears the flag, and a removal that empties the list sets it. NumberOfQueueStripLists is a
 * public counter that nothing here changes.
 */
using System.Collections.Generic;

using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Queue
{
    /// <summary>
    /// static class containing the startup items for all QueueStriInstances
    /// </summary>
    static public class StaticQueueItemHolder
    {
        public static int NumberOfQueueStripLists = 0;

        static object _readWriteStartupItemsLockObject = new object();
        static List<JobSortItem> _startupJobItemsForAllInstances = new List<JobSortItem>();

        static bool _laterStartupDone = false;

        /// <summary>
        /// Monitor locks are re-entrant, so calling AddStartupItem while holding the same lock does
        /// not block.
        /// </summary>
        public static void AddStartupItems(List<JobSortItem> jobItems)
        {
            lock (_readWriteStartupItemsLockObject)
            {
                foreach (JobSortItem jobItem in jobItems)
                {
                    AddStartupItem(jobItem);
                }

                _laterStartupDone = false;
            }
        }

        public static void AddStartupItem(JobSortItem cur)
        {
            lock (_readWriteStartupItemsLockObject)
            {
                // Stores a fresh item carrying only the JobID, not the caller's instance.
                JobSortItem jobItem = new JobSortItem(cur.JobID);
                _startupJobItemsForAllInstances.Add(jobItem);

                _laterStartupDone = false;
            }
        }

        public static void RemoveStartupItem(JobSortItem jobItem)
        {
            lock (_readWriteStartupItemsLockObject)
            {
                // Removes only the first item with a matching JobID; duplicates stay, and an
                // unknown ID changes nothing.
                int i = -1;
                bool found = false;
                foreach (JobSortItem cur in _startupJobItemsForAllInstances)
                {
                    i++;
                    if(cur.JobID == jobItem.JobID)
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                    _startupJobItemsForAllInstances.RemoveAt(i);
            }
        }

        /// <summary>
        /// Removal and count happen under one lock, so remainingItems matches the list right after
        /// this removal. Returns true when the list is now empty, or when the flag was already set,
        /// e.g. through StartUpItemsDone, even with items left.
        /// </summary>
        public static bool NoItemsAfterRemoveStartupItem(JobSortItem jobItem, ref int remainingItems)
        {
            bool ret;
            lock (_readWriteStartupItemsLockObject)
            {
                RemoveStartupItem(jobItem);
                remainingItems = _startupJobItemsForAllInstances.Count;
               
                if (_startupJobItemsForAllInstances.Count == 0)
                    _laterStartupDone = true;

                ret = _laterStartupDone;
            }

            return ret;
        }

        public static bool StartUpItemsDone
        {
            get
            {
                return _laterStartupDone;
            }

            set
            {
                _laterStartupDone = value;
            }
        }

        public static int ItemsLeft
        {
            get
            {
                return _startupJobItemsForAllInstances.Count;
            }
        }
    }
}
