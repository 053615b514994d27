/*
 * Proof-control entry tied to a printing standard by Guid and reference, carrying filter, backing
 * and proof-control strings and an optional priority.
 */
using System;

namespace DBBraraNex5_0_0
{
    /// <summary>
    /// Interface of entity class DBStandardProofControl.
    /// </summary>
    public interface IDBStandardProofControl : IGetID
    {
        Guid StandardGuid { get; set; }
        IDBStandard Standard { get; set; }
        string Filter { get; set; }
        string Backing { get; set; }
        string ProofControlStandard { get; set; }

        int? Priority { get; set; }
    }
}
