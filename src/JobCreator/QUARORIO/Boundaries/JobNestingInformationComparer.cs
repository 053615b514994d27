/*
 * Orders nesting entries by the creation time of their jobs, oldest first. An entry that is null,
 * or that has no job, compares equal to any other entry.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Nesting;

namespace JobCreator.QUARORIO.Boundaries
{
    class JobNestingInformationComparer : IComparer<JobNestingInformation>
    {
        #region Constructor

        public JobNestingInformationComparer()
        {
        }

        public int Compare(JobNestingInformation item1, JobNestingInformation item2)
        {
            if (item1 == null || item2 == null) return 0;

            if (item1.Job == null || item2.Job == null) return 0;

            DateTime tmpObjectCreationTime = item1.Job.Created;
            return tmpObjectCreationTime.CompareTo(item2.Job.Created);
        }
        #endregion // Constructor
    }
}
