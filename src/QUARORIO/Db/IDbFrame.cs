/*
 * Reads a frame as XML or as an IFrame, optionally with its workflow and job IDs, or reads all of
 * a job's frames. It also writes a job's frames, a single frame under a job ID, or a nesting frame
 * under a workflow ID.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Db
{
    public interface IDbFrame
    {
        #region LOADING FUNCTIONS

        bool ReadFrame(Guid frameID, out string frameXml);

        bool ReadFrame(Guid frameID, out string frameXml, out Guid workflowId, out Guid jobID);

        IQuarorioResult GetFrame(Guid frameId, out IFrame frame, out Guid workflowId, out Guid jobID);

        bool ReadFrames(Guid jobId, out List<IFrame> frames);

        bool ReadFramesXml(Guid jobId, out List<string> framesXml);

        #endregion

        #region SAVING FUNCTIONS

        bool WriteFrames(IJob job);

        bool WriteFrame(IFrame frame, Guid jobID);

        bool WriteFrameForNesting(IFrame frame, Guid workflowID);

        #endregion
    }
}
