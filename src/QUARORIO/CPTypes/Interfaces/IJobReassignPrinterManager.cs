using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Interfaces
{
    /// <summary>
    /// Defines the service to reassign jobs to a printer.
    /// </summary>
    public interface IJobReassignPrinterManager
    {
        /// <summary>
        /// Returns void although named Async; the outcome arrives through
        /// ReassignJobsToPrinterCompleted, not a return value.
        /// </summary>
        void ReassignJobsToPrinterAsync(ICollection<Guid> jobIds, Guid printerId, bool isManualReassign);

        void PrintFirstAsync(Guid guid);

        event EventHandler<ReassignJobsToPrinterResult> ReassignJobsToPrinterCompleted;

        bool HasActiveJobReassigning { get; }
    }
}
