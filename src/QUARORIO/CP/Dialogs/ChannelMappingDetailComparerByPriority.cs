/*
 * Comparer by priority in which the same reference, or two nulls, compare equal and a null sorts
 * before any detail.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Orders the details of a rule by their priority, lowest first.
    /// </summary>
    public class ChannelMappingDetailComparerByPriority : IComparer<ChannelMappingRuleDetailsEntity>
    {
        public int Compare(ChannelMappingRuleDetailsEntity x, ChannelMappingRuleDetailsEntity y)
        {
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
            // Equal priorities give 0, so details sharing a priority keep no guaranteed order
            // under List.Sort.
            return x.Priority.CompareTo(y.Priority);
        }
    }
}
