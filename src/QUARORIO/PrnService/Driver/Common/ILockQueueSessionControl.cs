using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Common
{
    /// <summary>
    /// Sessions of an execution context that holds its turn in a lock queue: the turn is kept from
    /// opening the session until the session is closed.
    /// </summary>
    interface ILockQueueSessionControl
    {
        void OpenSession(ExecutionContextDual ctx);

        void CloseSession(ExecutionContextDual ctx);
    }
}
