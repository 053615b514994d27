/*
 * Orders workflows by ascending SequenceNumber. Comparing instead of subtracting means values such
 * as int.MinValue and int.MaxValue cannot overflow. Equal numbers return 0, and an unstable sort
 * such as List.Sort may leave those rows in any order.
 */
using System.Collections.Generic;

using QUARORIO.Controls.WorkflowView.Interfaces;

namespace QUARORIO.Controls.WorkflowView.DataModel
{
    public class WorkflowContainerComparer : IComparer<IWorkflowContainer>
    {
        #region Methods

        public int Compare(IWorkflowContainer x, IWorkflowContainer y)
        {
            if (x.SequenceNumber > y.SequenceNumber)
            {
                return 1;
            }
            if (x.SequenceNumber < y.SequenceNumber)
            {
                return -1;
            }
            return 0;
        }

        #endregion Methods
    }
}
