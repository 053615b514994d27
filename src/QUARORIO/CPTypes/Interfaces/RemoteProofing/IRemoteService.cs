/*
 * Tells whether a job is remote and checks remote proofing. The check can change the print status
 * by ref and may return null.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Nesting;
using QUARORIO.Types;

namespace QUARORIO.CPTypes.Interfaces.RemoteProofing;

public interface IRemoteService
{
    bool IsRemoteJob(IJob job, IImage img, IWorkflow frameWf);
    IQuarorioResult? CheckRemoteProofing(IJob Job, IImage img, IWorkflow frameWf, INestingTemplate template, ref PrintStatus jobState);
}
