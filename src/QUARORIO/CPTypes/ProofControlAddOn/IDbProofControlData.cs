/*
 * Reads stored proof control results for a job, and the measurement XML for one frame and strip.
 */
using System;

namespace QUARORIO.CPTypes.ProofControlAddOn
{
    public interface IDbProofControlData
    {
        ProofControlResult[] GetForJob(Guid jobId);

        string GetMeasurementDataXml(Guid frameId, Guid stripId);
    }
}
