/*
 * Records a print status change for a job through the supplied protocol writer, using the same
 * database accessor for both steps. It first stores a success entry that carries the print message
 * and the current local time, then updates operation results for the new print state.
 */
using System;
using QUARORIO.CPTypes;
using QUARORIO.Db;
using QUARORIO.JobProtocol;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.JobProtocoler
{
    class JobProtocolerDBUtil
    {
        public static IQuarorioResult WriteJobProtocol(IDbModify accessor, IJobProtocolIntern jobProtocoler, Guid jobID, PrintStatus printState, string printMessage)
        {
            IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();
            retVal.UserMessage = printMessage;

            IQuarorioResult protocolWritten = jobProtocoler.SetJobProtocolEntry(accessor, jobID, retVal, DateTime.Now);
            if (!protocolWritten.Succeeded)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", "JobProtocolerDBUtil", "WriteJobProtocol", protocolWritten.UserMessage));
            }

            // This step runs even if writing the entry failed. Failures of either step are only
            // traced, and the caller always receives success.
            protocolWritten = jobProtocoler.ChangeOperationResultsForPrintStatusChange(accessor, jobID, printState);
            if (!protocolWritten.Succeeded)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", "JobProtocolerDBUtil", "WriteJobProtocol", protocolWritten.UserMessage));
            }
            // Done
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
