using System;
using QUARORIO.ColorProof.JobGridView;

namespace QUARORIO.CP.GUIElements.JobGridView
{
    /// <summary>
    /// A job row of the job grid was updated; PrioritySortingCriteriaChanged tells whether the
    /// update changed what the grid is sorted by (so it must be sorted again), Item names the
    /// changed sub-row where one did.
    /// </summary>
    public class JobGridViewEventArgs : EventArgs
    {
        public JobGridViewEventArgs(bool prioritySortingCriteriaChanged)
            : this(prioritySortingCriteriaChanged, null)
        {
        }

        public JobGridViewEventArgs(bool prioritySortingCriteriaChanged, IJobItem item)
        {
            PrioritySortingCriteriaChanged = prioritySortingCriteriaChanged;
            Item = item;
        }

        public bool PrioritySortingCriteriaChanged { get; private set; }

        public IJobItem Item { get; private set; }
    }
}
