/*
 * Orders spot set UI items by their Referred entry: null items sort first, then items go by
 * ascending Priority, and ascending Index breaks ties.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.GUIElements;

namespace QUARORIO.CP.Workflow
{
    public class SpotColorUIPriorityComparer : IComparer<SpotSetUiItem>
    {
        #region IComparer<SpotSetUiItem> Members

        /// <summary>
        /// Example: an item with Priority 1 and Index 5 sorts before one with Priority 2 and Index
        /// 0, because Priority is compared first. Only items with equal Priority and equal Index
        /// compare as 0.
        /// </summary>
        public int Compare(SpotSetUiItem x, SpotSetUiItem y)
        {
            int result = 0;
            if (x == null && y == null)
            {
                result = 0;
            }
            else if (x == null)
            {
                result = -1;
            }
            else if (y == null)
            {
                result = 1;
            }
            else
            {
                // Both items are non-null at this point, but Referred is read without a null
                // check.
                if (x.Referred.Priority < y.Referred.Priority)
                {
                    result = -1;
                }
                else
                    if (x.Referred.Priority > y.Referred.Priority)
                    {
                        result = 1;
                    }
                    else
                        if (x.Referred.Index < y.Referred.Index)
                        {
                            result = -1;
                        }
                        else
                            if (x.Referred.Index > y.Referred.Index)
                            {
                                result = 1;
                            }
                            else
                            {
                                result = 0;
                            }
            }
            return result;
        }

        #endregion
    }
}
