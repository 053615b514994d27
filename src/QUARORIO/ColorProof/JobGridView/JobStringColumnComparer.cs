/*
 * Orders jobs for JobList.Sort by a named property read from each job's header item. Null values
 * sort after non-null values in ascending order and before them in descending order. Two non-empty
 * strings are compared case-insensitively, and descending order is obtained by swapping the
 * operands. Pairs missing a job, an item list or a header, and empty string values, compare as
 * equal (0).
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUARORIO.ColorProof.JobGridView
{
    public class JobStringColumnComparer : IJobComparer<KeyValuePair<Guid, IJob>>
    {
        /// <summary>
        /// The name passed to GetPropertyValueByName on each header item.
        /// </summary>
        private readonly string _columnName;
        private readonly SortOrder _order;
      
        public JobStringColumnComparer(string columnName, SortOrder sortOrder)
        {
            _columnName = columnName;
            _order = sortOrder;
        }

        /// <summary>
        /// Example: ascending, "apple" against "Banana" gives a negative result despite the case
        /// difference; descending makes it positive.
        /// </summary>
        public int Compare(KeyValuePair<Guid, IJob> x, KeyValuePair<Guid, IJob> y)
        {
            int result = 0;

            if (x.Key != Guid.Empty && x.Value != null && y.Key != Guid.Empty && y.Value != null && x.Value.JobItems != null && y.Value.JobItems != null)
            {
                IJobItem headerX = x.Value.JobItems.Find(ji => ji.ItemType == JobItemType.Header);
                IJobItem headerY = y.Value.JobItems.Find(ji => ji.ItemType == JobItemType.Header);
              
                if (headerX != null && headerY != null)
                {
                    var val1 = headerX.GetPropertyValueByName(_columnName);
                    var val2 = headerY.GetPropertyValueByName(_columnName);

                    if (val1 == null && val2 == null)
                    {
                        return 0;
                    }
                    else if (val1 == null && val2 != null)
                    {
                        return _order == SortOrder.Ascending ? 1 : -1;
                    }
                    else if (val1 != null && val2 == null)
                    {
                        return _order == SortOrder.Ascending ? -1 : 1;
                    }

                    string val = val1.ToString();
                    string val0 = val2.ToString();

                    if (_order == SortOrder.Ascending)
                    {
                        if (!String.IsNullOrEmpty(val) && !String.IsNullOrEmpty(val0))
                        {
                            result = String.Compare(val, val0, true);
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(val) && !String.IsNullOrEmpty(val0))
                        {
                            result = String.Compare(val0, val, true);
                        }
                    }
                }
            }
            return result;
        }
    }
}
