/*
 * Orders two job rows by a DateTime value that each job's header item exposes under the stored
 * column name, ascending or descending as set at construction. Compare finds the Header-type item
 * in each job's item list, fetches the value with GetPropertyValueByName and casts both results to
 * DateTime. A Guid.Empty key, a missing job, item list or header item, or a null value makes the
 * pair compare as equal.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUARORIO.ColorProof.JobGridView
{
    public class JobDateTimeColumnComparer : IJobComparer<KeyValuePair<Guid, IJob>>
    {
        #region Fields

        private readonly string _columnName;
        private readonly SortOrder _sortOrder;

        #endregion

        #region Constructor

        public JobDateTimeColumnComparer(string columnName, SortOrder sortOrder)
        {
            _columnName = columnName;
            _sortOrder = sortOrder;
        }

        #endregion

        #region Methods

        public int Compare(KeyValuePair<Guid, IJob> x, KeyValuePair<Guid, IJob> y)
        {
            int result = 0;

            if (x.Key != Guid.Empty && x.Value != null &&
                y.Key != Guid.Empty && y.Value != null &&
                x.Value.JobItems != null && y.Value.JobItems != null)
            {
                IJobItem headerItemX = x.Value.JobItems.Find(ji => ji.ItemType == JobItemType.Header);
                IJobItem headerItemY = y.Value.JobItems.Find(ji => ji.ItemType == JobItemType.Header);

                if (headerItemX != null && headerItemY != null)
                {
                    var valueX = headerItemX.GetPropertyValueByName(_columnName);
                    var valueY = headerItemY.GetPropertyValueByName(_columnName);
                    // Both values must be boxed DateTime; a value of any other type makes the cast
                    // below throw InvalidCastException.
                    if (valueX != null && valueY != null)
                    {
                        //get DateTime objects
                        DateTime dateTimeX = (DateTime)valueX;
                        DateTime dateTimeY = (DateTime)valueY;

                        // Descending swaps the operands: 09:00 against 10:00 returns a negative
                        // result ascending and a positive one descending.
                        if (_sortOrder == SortOrder.Ascending)
                        {
                            //compare DateTime objects
                            result = dateTimeX.CompareTo(dateTimeY);
                        }
                        else
                        {
                            //compare DateTime objects
                            result = dateTimeY.CompareTo(dateTimeX);
                        }
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
