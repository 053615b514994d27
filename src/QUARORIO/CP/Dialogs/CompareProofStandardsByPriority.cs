/*
 * Orders ProofControlStandardHelper items by ascending Priority, placing null items first and
 * treating two nulls as equal.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.Dialogs
{
    class CompareProofStandardsByPriority : IComparer<ProofControlStandardHelper>
    {
        public int Compare(ProofControlStandardHelper x, ProofControlStandardHelper y)
        {
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            return x.Priority.CompareTo(y.Priority);
        } 
    }
}
