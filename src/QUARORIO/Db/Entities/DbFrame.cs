/*
 * Reads and writes job frames in the database, converting between stored frame XML and IFrame
 * objects through the job-tree accessor. Each read wraps a FrameDbUtil call in a read-only access
 * opened inside a TransactionRepeater lambda, then, where an IFrame is wanted, builds it from the
 * returned XML with CreateFrame once the access is closed. Each write first turns the frame or job
 * into XML with the job-tree accessor, outside the database work, then opens a modifying access,
 * writes through FrameDbUtil.WriteFrame and commits only when the writes succeeded. The unit
 * helper is passed to the single-frame reads only.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using QUARORIO.Db.Utilities;
using QUARORIO.Db.JobTree;
using QUARORIO.CPTypes.DB;
using QUARORIO.PrnShared;


namespace QUARORIO.Db.Entities
{
    public class DbFrame : DbEntity<DbFrame>, IDbFrame
    {
        /// <summary>
        /// Unit helper handed to FrameDbUtil.ReadFrame on the single-frame reads; the job-wide
        /// reads and all writes don't use it.
        /// </summary>
        private readonly DbUnit _unitHlp;
        /// <summary>
        /// Converts in both directions: CreateFrame turns stored XML into an IFrame on reads,
        /// GetFrameXml and GetFrameXmlsForJob turn frames or a job into XML before writes.
        /// </summary>
        private readonly IJobTreeAccessor _jobTreeAccessor;
        public DbFrame(
            DbAccessFactory factory,
            DbUnit units,
            IJobTreeAccessor jobTreeAccessor
            )
            : base(factory)
        {
            _unitHlp = units;
            _jobTreeAccessor = jobTreeAccessor;
        }

        /// <summary>
        /// Returns only the Succeeded flag of the FrameDbUtil result, so the reason for a failure
        /// is dropped; frameXml is filled through the lambda's own out parameter.
        /// </summary>
        public bool ReadFrame(Guid frameID, out String frameXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out frameXml,
                (out string localFrameXml) =>
                {
                    // The access is opened inside the lambda and disposed by the using block, so
                    // each run of the lambda works with its own read-only access.
                    using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    {

                        return FrameDbUtil.ReadFrame(selector, _unitHlp,
                            frameID,
                            out localFrameXml).Succeeded;
                    }
                }
                );
        }

        /// <summary>
        /// Same read as the overload above, but it also hands back the workflow and job IDs that
        /// FrameDbUtil reports for the frame.
        /// </summary>
        public bool ReadFrame(Guid frameID, out String frameXml, out Guid workflowId, out Guid jobID)
        {
            return TransactionRepeater.Run<bool, string, Guid, Guid>(false, out frameXml, out workflowId, out jobID,
                (out string localFrameXml, out Guid localWorkflowId, out Guid localJobID) =>
                {
                    using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    {

                        return FrameDbUtil.ReadFrame(selector, _unitHlp,
                            frameID,
                            out localFrameXml, out localWorkflowId, out localJobID).Succeeded;
                    }
                }
                );
        }

        /// <summary>
        /// Loads all frame XMLs of the job in one read-only access, then builds an IFrame from each
        /// after the access is closed. If any CreateFrame fails the method returns false at once
        /// and frames keeps what was built before it; with three XMLs and the second failing,
        /// frames holds one entry.
        /// </summary>
        public bool ReadFrames(Guid jobId, out List<IFrame> frames)
        {
            frames = new List<IFrame>();
            List<string> framesXmlList = new List<string>();
            IQuarorioResult result = TransactionRepeater.Run<IQuarorioResult, List<string>>(null, out framesXmlList,
                (out List<string> localFrameXml) =>
                {
                    using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    {
                        return FrameDbUtil.ReadFramesXmlOfJob(selector, jobId, out localFrameXml);
                    }
                });
            if (!result.Succeeded) return false;

            foreach (var frameXml in framesXmlList)
            {
                IFrame localFrame;
                if (!_jobTreeAccessor.CreateFrame(frameXml, out localFrame).Succeeded)
                    return false;
                frames.Add(localFrame);
            }
            return true;
        }

        public bool ReadFramesXml(Guid jobId, out List<string> framesXml)
        {
            framesXml = new List<string>();
            IQuarorioResult result = TransactionRepeater.Run<IQuarorioResult, List<string>>(null, out framesXml,
                (out List<string> localFrameXml) =>
                {
                    using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
					{
						return FrameDbUtil.ReadFramesXmlOfJob(selector, jobId, out localFrameXml);
					}
                });
                return result.Succeeded;
        }

        /// <summary>
        /// Unlike the bool reads, this returns the failing IQuarorioResult itself so callers can
        /// see why it failed; frame stays null unless both the database read and CreateFrame
        /// succeed.
        /// </summary>
        public IQuarorioResult GetFrame(Guid frameID, out IFrame frame, out Guid workflowId, out Guid jobID)
        {
            frame = null;
            string frameXml;
            IQuarorioResult result = TransactionRepeater.Run<IQuarorioResult, string, Guid, Guid>(null, out frameXml, out workflowId, out jobID,
                (out string localFrameXml, out Guid localWorkflowId, out Guid localJobID) =>
                {
                    using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    {
                        return FrameDbUtil.ReadFrame(selector, _unitHlp, frameID, out localFrameXml, out localWorkflowId, out localJobID);
                    }
                }
                );

            if (!result.Succeeded) return result;


            result = _jobTreeAccessor.CreateFrame(frameXml, out frame);
            if (!result.Succeeded) return result;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Serializes with Guid.Empty as the job ID and stores the frame under the given workflow
        /// ID instead, together with the first IImage found in the frame's job tree, or null when
        /// the tree holds none.
        /// </summary>
        public bool WriteFrameForNesting(IFrame frame, Guid workflowID)
        {
            string frameXml;
            if (!_jobTreeAccessor.GetFrameXml(frame, Guid.Empty, out frameXml).Succeeded)
                return false;
            IList<IImage> images = JobTreeFilter<IImage>.FilterJobTree(frame);
            IImage image = null;
            // Only the first image is passed on; any further images in the tree are not used here.
            if (images.Count > 0) image = images[0];
            return TransactionRepeater.Run(false,
                () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginToDo())
                    {
                        IQuarorioResult result = FrameDbUtil.WriteFrame(accessor, frameXml, image, workflowID, false);
                        // Commit is called only on success; otherwise the access is disposed
                        // without Commit being called.
                        if (result.Succeeded)
                            accessor.Commit();
                        return result.Succeeded;
                    }
                });
        }

        /// <summary>
        /// Writes every frame of the job in one modifying access, so they are committed together or
        /// not at all. Returns false before touching the database when serialization fails or
        /// yields a null or empty list.
        /// </summary>
        public bool WriteFrames(IJob job)
        {
            List<string> frameXmlList;
            if (!_jobTreeAccessor.GetFrameXmlsForJob(job, out frameXmlList).Succeeded)
                return false;

            if (frameXmlList == null || frameXmlList.Count == 0)
                return false;

            return TransactionRepeater.Run(false,
                () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginToDo())
                    {
                        IQuarorioResult result = QuarorioResultFactory.GetSuccess();

                        // The loop doesn't stop at a failure: every frame is still written and the
                        // last failing result is kept. With three frames where the second fails,
                        // the third is still written, result holds the second's failure, nothing
                        // is committed and false is returned.
                        for (int i = 0; i < frameXmlList.Count; i++)
                        {
                            // No image and Guid.Empty as workflow ID, unlike the single-frame
                            // writes.
                            IQuarorioResult localResult = FrameDbUtil.WriteFrame(accessor, frameXmlList[i], null, Guid.Empty, false);
                            if (!localResult.Succeeded)
                                result = localResult;
                        }

                        if (result.Succeeded)
                            accessor.Commit();
                        return result.Succeeded;
                    }
                });
        }

        /// <summary>
        /// Like WriteFrameForNesting, but the job ID goes into the serialized XML and Guid.Empty is
        /// passed as the workflow ID.
        /// </summary>
        public bool WriteFrame(IFrame frame, Guid jobID)
        {
            string frameXml;
            if (!_jobTreeAccessor.GetFrameXml(frame, jobID, out frameXml).Succeeded)
                return false;
            IList<IImage> images = JobTreeFilter<IImage>.FilterJobTree(frame);
            IImage image = null;
            if (images.Count > 0) image = images[0];
            return TransactionRepeater.Run(false,
                () =>
                {
                    using (IDbCommitableModify accessor = Factory.BeginToDo())
                    {
                        IQuarorioResult result = FrameDbUtil.WriteFrame(accessor, frameXml, image, Guid.Empty, false);
                        if (result.Succeeded)
                            accessor.Commit();
                        return result.Succeeded;
                    }
                });
        }
    }
}
