/*
 * Lets rule details be sorted by Priority through any IComparer consumer such as List.Sort, with
 * null entries placed before all others.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Orders the details of a rule by their priority, lowest first.
    /// </summary>
    public class SmartHotfolderRuleDetailsComparerByPriority : IComparer<SmartHotfolderRuleDetailsEntity>
    {
        public int Compare(SmartHotfolderRuleDetailsEntity x, SmartHotfolderRuleDetailsEntity y)
        {
            // The same reference, including two nulls, compares equal, so the checks below see at
            // most one null.
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            return x.Priority.CompareTo(y.Priority);
        }
    }
}
