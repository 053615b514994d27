/*
 * Orders ProofControlStandardHelper items by ProofStandardFileName with the string's own
 * CompareTo, placing null items before any non-null item and counting two nulls as equal.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.Dialogs
{
    internal class CompareProofStandardsByNames : IComparer<ProofControlStandardHelper>
    {
        public int Compare(ProofControlStandardHelper x, ProofControlStandardHelper y)
        {
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
         
            return x.ProofStandardFileName.CompareTo(y.ProofStandardFileName);
        } 
    }

}
