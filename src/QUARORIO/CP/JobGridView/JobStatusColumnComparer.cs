/*
 * Orders two job rows for a grid column by the status of each job's header item, using header
 * progress to break ties, in the direction fixed at construction. Compare finds the Header-type
 * item in each job's item list and reads HeaderStatus and HeaderProgress from that item's
 * ParentJob. If a key is Guid.Empty, or a job, item list, header item or parent job is missing,
 * the pair compares as equal.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUARORIO.CP.JobGridView
{
    public class JobStatusColumnComparer : ColorProof.JobGridView.IJobComparer<KeyValuePair<Guid, ColorProof.JobGridView.IJob>>
   {
      #region Fields

      private readonly string _columnName;
      private readonly SortOrder _sortOrder;

      #endregion Fields

      #region Constructors

      public JobStatusColumnComparer(string columnName, SortOrder sortOrder)
      {
         _columnName = columnName;
         _sortOrder = sortOrder;
      }

      #endregion Constructors

      #region Methods

      public int Compare(KeyValuePair<Guid, ColorProof.JobGridView.IJob> x, KeyValuePair<Guid, ColorProof.JobGridView.IJob> y)
      {
         var result = 0;

         if (x.Key != Guid.Empty && x.Value != null &&
             y.Key != Guid.Empty && y.Value != null &&
             x.Value.JobItems != null && y.Value.JobItems != null)
         {
            var headerItemX = x.Value.JobItems.Find(ji => ji.ItemType == ColorProof.JobGridView.JobItemType.Header);
            var headerItemY = y.Value.JobItems.Find(ji => ji.ItemType == ColorProof.JobGridView.JobItemType.Header);

            if (headerItemX != null && headerItemY != null
               && headerItemX.ParentJob != null && headerItemY.ParentJob != null)
            {
               //get values
               int valueX = headerItemX.ParentJob.HeaderStatus;
               int valueY = headerItemY.ParentJob.HeaderStatus;
               // Descending swaps the operands rather than negating the result: statuses 2 and 3
               // give a negative result ascending and a positive one descending.
               if (_sortOrder == SortOrder.Ascending)
               {
                  //compare values
                  result = valueX.CompareTo(valueY);
                  if (result == 0)
                  {
                     // Progress is consulted only when statuses are equal, so two jobs both at
                     // status 1 with progress 40 and 70 put the 40 one first in ascending order.
                     result = headerItemX.ParentJob.HeaderProgress.CompareTo(headerItemY.ParentJob.HeaderProgress);
                  }
               }
               else
               {
                  //compare values
                  result = valueY.CompareTo(valueX);
                  if (result == 0)
                  {
                     result = headerItemY.ParentJob.HeaderProgress.CompareTo(headerItemX.ParentJob.HeaderProgress);
                  }
               }
            }
         }
         return result;
      }

      #endregion Methods

   }
}
