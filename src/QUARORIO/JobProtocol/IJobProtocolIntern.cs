/*
 * Adds internal job protocol operations to IJobProtocol: updating operation results when the print
 * status changes, within the caller's accessor, and setting entries from COM.
 */
using System;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;

namespace QUARORIO.JobProtocol
{
    public interface IJobProtocolIntern : IJobProtocol
    {
        IQuarorioResult ChangeOperationResultsForPrintStatusChange(IDbModify accessor, Guid jobID, PrintStatus newState);
        bool SetJobProtocolEntryForCOM(Guid jobID, string operationResult, Int64 time);
    }
}
