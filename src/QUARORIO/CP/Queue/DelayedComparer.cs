/*
 * Delays sorting of a shared job list with a WinForms timer. StartSorting stores the comparer and
 * the list, picks an interval from the list size and starts the timer. The first tick stops the
 * timer, sorts the list in place on the UI thread and raises SortingFinished.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Queue
{
    public class DelayedComparer : Timer
    {
        #region fields

        private List<JobSortItem> _list;
        private JobSortItemComparer _comparer;

        #endregion

        #region ctor
        public DelayedComparer(int interval)
            : this(new Dictionary<int, int> { { 0, interval } })
        {
        }

        public DelayedComparer(Dictionary<int,int> dynamicInterval)
        {
            _dynamicInterval = dynamicInterval;
            Enabled = false;
            this.Tick += Sort;
        }
        #endregion

        #region public
        public void StartSorting(JobSortItemComparer comparer, List<JobSortItem> list)
        {
            _comparer = comparer;
            _list = list;
            var newInterval = 0;
            // Takes the first entry, in dictionary enumeration order, whose key is at most the
            // list count; if none matches, the last entry's value stays. With {100:2000, 0:500},
            // 150 items give 2000 ms and 50 items give 500 ms.
            foreach(int count in _dynamicInterval.Keys)
            {
                newInterval = _dynamicInterval[count];
                if(list.Count >= count)
                {
                    break;
                }
            }
            this.Interval = newInterval;
            this.Start();
        }
        #endregion

        #region Event Handler
        public void Sort(object sender, EventArgs e)
        {
            this.Stop();
            _list.Sort(_comparer);
            this.SortingFinished(this, new EventArgs());
        }
        #endregion

        #region events
        public EventHandler SortingFinished;
        #endregion

        #region property

        private Dictionary<int,int> _dynamicInterval;
        #endregion
    }
}
