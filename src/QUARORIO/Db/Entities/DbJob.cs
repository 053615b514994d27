/*
 * Stores a job and its frames in the database as XML, and deletes jobs together with their
 * protocol and context data. The public WriteJobAndFrames builds XML for every frame child and for
 * the job through the job tree accessor. It then hands that XML to the private overload, which
 * writes the job, prunes frames no longer present, writes each frame, and may delete the job when
 * no frame counted. DeleteJobComplete removes rows tied to the job's context in dependency order
 * and ends in DeleteJobWithProtocol, the same deletion step the write path uses. Every database
 * call goes through the caller's IDbModify accessor, and nothing here commits.
 */
using BasicTools;
using BasicTools.Logging;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db.Entities;
using QUARORIO.Db.JobTree;
using QUARORIO.Db.Utilities;
using QUARORIO.JobProtocol;
using QUARORIO.Util.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System;
using QUARORIO.Cache;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.Db.Entities
{
    /// <summary>
    /// Summary description for DbJob.
    /// </summary>
    public class DbJob : DbEntity<Job>
    {
        #region JobDb

        /// <summary>
        /// Unit helper passed to FrameDbUtil.RemoveUnusedFrames when frames are pruned.
        /// </summary>
        private readonly DbUnit _unitHlp;
        /// <summary>
        /// Produces the job and frame XML that the write path stores.
        /// </summary>
        private readonly IJobTreeAccessor _jobTreeAccessor;
        /// <summary>
        /// Deletes a job's protocol alongside the job in DeleteJobWithProtocol.
        /// </summary>
        private readonly IJobProtocol _jobProtocoler;
        /// <summary>
        /// Handed to ChartDataXML.DeleteStrips when a job's strips are removed.
        /// </summary>
        private readonly IPathTranslate _pathTranslator;

        public DbJob(DbAccessFactory factory, IJobProtocol jobProtocoler, IJobTreeAccessor jobTreeAccessor, DbUnit unitHlp, IPathTranslate pathTranslator)
            : base(factory)
        {
            _unitHlp = unitHlp;
            _jobTreeAccessor = jobTreeAccessor;
            _jobProtocoler = jobProtocoler;
            _pathTranslator = pathTranslator;
        }
       
        /// <summary>
        /// writes job+frames (also removing unused frames)
        /// </summary>
        /// <returns>false in case of error</returns>
        public bool WriteJobAndFrames(IDbModify accessor, IJob job, bool updateFramesOnly)
        {
            // All XML is built before anything is written, so a serialization failure for any
            // frame or for the job returns false before this call touches the database.
            var frames = new List<(string, IFrame)>();

            foreach (var jobElement in job.ReadOnlyChildsList)
            {
                // Children that are not frames are skipped; only frames are collected for writing.
                var frame = jobElement as IFrame;
                if (frame != null)
                {
                    var frameResult = _jobTreeAccessor.GetFrameXml(frame, job.ID, out var resultString);

                    if (!frameResult.Succeeded)
                    {
                        return false;
                    }

                    frames.Add((resultString, frame));
                }
            }

            var jobResult = _jobTreeAccessor.GetJobXml(job, out var jobXml);

            if (!jobResult.Succeeded)
            {
                return false;
            }

            return WriteJobAndFrames(accessor, jobXml, job, frames, updateFramesOnly);
        }

        /// <summary>
        /// Writes the job first, then the frames, all through the caller's accessor; any failing
        /// step returns false at once, and earlier writes made through the accessor are not undone
        /// here.
        /// </summary>
        private bool WriteJobAndFrames(IDbModify accessor, string jobXml, IJob job, List<(string frameXml, IFrame frame)> frames, bool updateFramesOnly)
        {
            var result = JobDbUtilExtension.WriteJob(accessor, jobXml, job, out var jobReWritten);

            if (!result.Succeeded)
            {
                return false;
            }

            // Frames whose IDs are not in the current list are removed only when WriteJob reports
            // that the job was not rewritten.
            if (!jobReWritten)
            {
                var framesIDs = frames.Select(x => x.frame.ID).ToList();
                result = FrameDbUtil.RemoveUnusedFrames(accessor, _unitHlp, job.ID, job.State, framesIDs);
                if (!result.Succeeded)
                {
                    return false;
                }
            }

            int frameCount = 0;

            foreach (var frameXmlAndItem in frames)
            {
                var frameXml = frameXmlAndItem.frameXml;
                var frame = frameXmlAndItem.frame;

                // The first image found in the frame's tree is stored with the frame; a frame
                // without one passes null.
                var images = JobTreeFilter<IImage>.FilterJobTree(frame);

                var image = images.FirstOrDefault();

                // updateFramesOnly is honoured only for frames that carry an image; otherwise
                // WriteFrame receives false.
                var updateFramesOnlyForImage = 
                    updateFramesOnly && image != null;

                result = FrameDbUtil.WriteFrame(accessor, frameXml, image, frame.WorkflowID, updateFramesOnlyForImage);

                // Warnings do not stop the loop; only an error aborts the write.
                if (result.IsError)
                {
                    return false;
                }

                // Counts only frames that were written without a warning and carry an image; e.g.
                // three frames where one has no image and one returns a warning give frameCount 1.
                if (!result.IsWarning && image != null)
                {
                    frameCount++;
                }
            }

            // A job in ROOTFILES_LOCATED with no counted frame is deleted, with its protocol,
            // right after being written.
            if (job.State == PrintStatus.ROOTFILES_LOCATED && frameCount == 0)
            {
                result = DeleteJobWithProtocol(accessor, job.ID);
                if (!result.Succeeded)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes the job, then its protocol whether or not the job delete succeeded; both
        /// failures are traced, but only the job result is returned, so a protocol failure does not
        /// reach the caller.
        /// </summary>
        public IQuarorioResult DeleteJobWithProtocol(IDbModify accessor, Guid jobID)
        {
            var jobResult = JobDbUtil.DeleteJob(accessor, jobID);
            StaticTraceIf(!jobResult.Succeeded, TraceLevels.Error, "DeleteJobComplete" + jobID + "Delete job failed.");

            var protocolResult = _jobProtocoler.DeleteJobProtocol(accessor, jobID);
            StaticTraceIf(!protocolResult.Succeeded, TraceLevels.Error, "DeleteJobComplete" + jobID + "Delete job protocol failed.");

            return jobResult;
        }

        /// <summary>
        /// Deletes complete job. JobtreeInfo in cache must be invalidated outside!
        /// </summary>
        public IQuarorioResult DeleteJobComplete(IDbModify accessor, Guid jobID)
        {
            // Cast helper used to convert the selected column values to Guid.
            var cast = accessor.Adaption.FieldCast.Item1;

            // get context id

            var dt = accessor.Select((@"SELECT ContextID FROM Job WHERE ID = @jobID",
                new[]{
                    accessor.Adaption.CreateParameter("jobID", jobID),
                }));

            // A missing job row or a null ContextID leaves contextID as Guid.Empty, which skips
            // all context cleanup below so that only the job and its protocol are deleted.
            var contextID = Guid.Empty;
            var rntVal = (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
                     ? cast.Cast<Guid?>(dt.Tables[0].Rows[0]["ContextID"])
                     : (Guid?)null;
            contextID = rntVal.HasValue ? rntVal.Value : Guid.Empty;
            // Builds a fresh parameter array for each statement instead of reusing one parameter
            // instance across commands.
            DbParameter[] MakeParameter()
            {
                return new[]
                {
                    accessor.Adaption.CreateParameter("contextID", contextID)
                };
            }

            if (contextID != Guid.Empty)
            {
                var dt2 = accessor.Select((@"SELECT ID FROM Strip WHERE ContextID = @contextID", MakeParameter()));
                if (dt2 != null && dt2.Tables.Count > 0 && dt2.Tables[0].Rows.Count > 0)
                {
                    // Strip IDs are read before the Strip rows are deleted so that
                    // ChartDataXML.DeleteStrips can still receive them.
                    var stripIDs = new List<Guid>();
                    foreach (DataRow row in dt2.Tables[0].Rows)
                    {
                        stripIDs.Add(cast.Cast<Guid>(row["ID"]));
                    }

                    var chartData = new ChartDataXML();
                    chartData.DeleteStrips(stripIDs,_pathTranslator);

                }

                // delete strips
                var deleteStrip = accessor.Delete((@"DELETE FROM Strip WHERE ContextID = @contextID", MakeParameter()));
                // Counts are traced only when rows were actually removed; no delete count affects
                // the returned result.
                TraceIf(deleteStrip > 0, TraceLevels.Verbose, "Deleted job context " + deleteStrip + " strips for " +
                        jobID);

                //delete label template
                deleteStrip = accessor.Delete((@"DELETE FROM LabelTemplate WHERE ContextID = @contextID",
                    MakeParameter()));
                TraceIf(deleteStrip > 0, TraceLevels.Verbose,
                    "Deleted job context " + deleteStrip + " LabelTemplate for " + jobID);

                // delete device measurement settings

                deleteStrip =
                    accessor.Delete(
                        (@"DELETE FROM StandardDetailsCaliContainers WHERE StandardDetail IN (SELECT StandardDetails.ID FROM StandardDetails, Standard WHERE StandardDetails.Standard = Standard.ID AND  Standard.ContextID = @contextID)",
                            MakeParameter()));
                TraceIf(deleteStrip > 0, TraceLevels.Verbose,
                    "Deleted job context " + deleteStrip + " StandardDetailsCaliContainers for " + jobID);
                
                // StandardDetails is deleted before Standard, and the calibration containers
                // before both, because each subquery finds its rows by joining through
                // StandardDetails and Standard on ContextID; deleting a parent first would leave
                // the child subqueries matching nothing.
                deleteStrip =
                    accessor.Delete(
                        (@"DELETE FROM StandardDetails WHERE ID IN (SELECT StandardDetails.ID FROM StandardDetails, Standard WHERE StandardDetails.Standard = Standard.ID AND  Standard.ContextID = @contextID)",
                            MakeParameter()));
                TraceIf(deleteStrip > 0, TraceLevels.Verbose,
                    "Deleted job context " + deleteStrip + " StandardDetails for " + jobID);

                deleteStrip = accessor.Delete((@"DELETE FROM Standard WHERE ContextID = @contextID",
                    MakeParameter()));
                TraceIf(deleteStrip > 0, TraceLevels.Verbose,
                    "Deleted job context " + deleteStrip + " Standard for " + jobID);

                // The spot color tables follow the same child-before-parent order as the standard
                // tables, for the same join reason.
                deleteStrip =
                    accessor.Delete(
                        (@"DELETE FROM SpotColorDetailsCaliContainer WHERE SpotColorDetail IN (SELECT SpotColorDetails.ID FROM SpotColorDetails, SpotColor WHERE SpotColorDetails.SpotColor = SpotColor.ID AND  SpotColor.ContextID = @contextID)",
                            MakeParameter()));
                TraceIf(deleteStrip > 0, TraceLevels.Verbose,
                    "Deleted job context " + deleteStrip + " SpotColorDetailsCaliContainer for " + jobID);


                deleteStrip =
                    accessor.Delete(
                        (@"DELETE FROM SpotColorDetails WHERE ID IN (SELECT SpotColorDetails.ID FROM SpotColorDetails, SpotColor WHERE SpotColorDetails.SpotColor = SpotColor.ID AND  SpotColor.ContextID = @contextID)",
                            MakeParameter()));
                TraceIf(deleteStrip > 0, TraceLevels.Verbose,
                    "Deleted job context " + deleteStrip + " SpotColorDetails for " + jobID);

                deleteStrip = accessor.Delete((@"DELETE FROM SpotColor WHERE ContextID = @contextID",
                    MakeParameter()));
                TraceIf(deleteStrip > 0, TraceLevels.Verbose,
                    "Deleted job context " + deleteStrip + " SpotColor for " + jobID);
            }

            // The job and its protocol are deleted whether or not a context was found; the result
            // reflects only the job delete.
            var all = DeleteJobWithProtocol(accessor, jobID);
            return all;
        }
        #endregion
    }
}
