/*
 * Two comparers order StandardProofControl items for List.Sort, one by FilePathName and one by
 * Priority. Both place a null item before any non-null item and treat two nulls as equal.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Standard
{
    /// <summary>
    /// Compare two Standard objects by their Name property
    /// </summary>
    internal class CompareProofStandardsByNames : IComparer<StandardProofControl>
    {
        public int Compare(StandardProofControl x, StandardProofControl y)
        {
            if (x == null && y == null)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return  1;
            // Orders by the file path string with the culture-sensitive string.CompareTo, not by
            // any other name.
            return x.FilePathName.CompareTo(y.FilePathName);
        }
    }

    /// <summary>
    /// Compare two Standard objects by their Priority property
    /// </summary>
    internal class CompareProofStandardsByPriority : IComparer<StandardProofControl>
    {
        public int Compare(StandardProofControl x, StandardProofControl y)
        {
            if (x == null && y == null)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            return x.Priority.CompareTo(y.Priority);
        }
    }
}
