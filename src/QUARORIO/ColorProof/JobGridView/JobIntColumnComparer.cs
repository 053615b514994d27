/*
 * Orders job entries by an integer property read by name from each job's header item, with
 * descending order reversing the operands. The comparison returns 0, treating the entries as
 * equal, when either entry has an empty key, a null job, null items, no header item or a null
 * value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUARORIO.ColorProof.JobGridView
{
    public class JobIntColumnComparer : IJobComparer<KeyValuePair<Guid, IJob>>
    {
        readonly string _columnName;
        readonly SortOrder _sortOrder;

        public JobIntColumnComparer(string columnName, SortOrder sortOrder) 
        {
            _columnName = columnName;
            _sortOrder = sortOrder;
        }

        public int Compare(KeyValuePair<Guid, IJob> x, KeyValuePair<Guid, IJob> y)
        {
            int result = 0;

            if (x.Key != Guid.Empty && x.Value != null && y.Key != Guid.Empty && y.Value != null)
            {
                if (x.Value.JobItems != null && y.Value.JobItems != null)
                {
                    IJobItem xSource = x.Value.JobItems.Find(ji => ji.ItemType == JobItemType.Header);
                    IJobItem ySource = y.Value.JobItems.Find(ji => ji.ItemType == JobItemType.Header);

                    if (xSource != null && ySource != null)
                    {
                        object xValue = xSource.GetPropertyValueByName(_columnName);
                        object yValue = ySource.GetPropertyValueByName(_columnName);

                        if (xValue != null && yValue != null)
                        {
                            // The property value must be a boxed int; unboxing any other type
                            // throws InvalidCastException.
                            var xInt = (int) xValue;
                            var yInt = (int) yValue;

                            if (_sortOrder == SortOrder.Ascending)
                            {
                                result = xInt.CompareTo(yInt);
                            }
                            else
                            {
                                result = yInt.CompareTo(xInt);
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
