using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;

namespace QUARORIO.JobProtocol
{
    /// <summary>
    /// The Guid attribute fixes this enum's COM identity, so changing it breaks COM clients that
    /// resolve the type by it.
    /// </summary>
    [Guid("B8FB3F4E-A8B9-4897-AA6C-14F299A47A7B")]
    public enum JobProtocolFilter
    {
        whole,                  // Reserved for future use = everything
        currentStateWithOperationResults,   // Used currently: only the current (last) step with the operation results
        currentStateWithErrors,
        None,
        ProtocolOnly,  // Used currently: only the current (last) step and only if there was an error
    }

	public interface IJobProtocol
	{
        /// <summary>
        /// Writes through the caller's accessor, inside its transaction. The variant below takes no
        /// accessor, so the caller's transaction does not cover it.
        /// </summary>
        IQuarorioResult SetJobProtocolEntry(IDbModify accessor, Guid jobID, IQuarorioResult operationResult, DateTime time);
        IQuarorioResult SetJobProtocolEntryAsSeparateTransaction(Guid jobID, IQuarorioResult operationResult, DateTime time);

        //
        // All IDs are dealing with database IDs
        //
        IQuarorioResult GetJobProtocol(IDbReadonly selector, Guid jobID, JobProtocolFilter filter, out string jobProtocolXML);
        IQuarorioResult DeleteJobProtocol(IDbModify accessor, Guid jobID);

        IQuarorioResult GetJobProtocolEntriesForJob(IDbReadonly selector, Guid jobID, out IList<Guid> entryCollection);

        bool IsJobProtocolDisabled();
	}
}
