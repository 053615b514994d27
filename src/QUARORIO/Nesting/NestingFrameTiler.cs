/*
 * Nests image frames onto print jobs, re-running the layout, add-on and job-size steps each time a
 * frame is added or removed. TileFrames first strips every image frame from each given job. It
 * then walks the frame-to-candidate-job list, and TryToPlaceFrameOnJobs, TryToPlaceFrameOnJob and
 * PlaceFrameInternal try the frame on one job at a time. When no job accepts a frame, the nesting
 * job pool creates a new job, which is offered to the remaining compatible frames before the same
 * frame is retried. PlaceFrameInternal either applies template rules (rotation, centering, row
 * translation) or runs auto placement, and then TryToAddFrameWithAddons adds the frame, refreshes
 * the printer add-ons and validates the layout. The only instance state that varies is the
 * complete-job counter, which is reset for each frame.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Runtime.InteropServices;

using BasicTools;
using BasicTools.Logging;

using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Packaging;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.JobCreator.Boundaries;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using QUARORIO.Types;

using JobCreator.QUARORIO.Boundaries;

using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.Nesting
{
    [ComVisible(false)]
    [Log("Nesting")]
    internal class NestingFrameTiler : TraceBase<NestingFrameTiler>, INestingFrameTiler
    {
        #region Fields

        /// <summary>
        /// Supplies the pools, workflows, nesting job pool and database access that every placement
        /// step reads or writes. It is set once in the constructor.
        /// </summary>
        private QUARORIO.JobCreator.IJCSystem _jcSystem;
        /// <summary>
        /// A new interop instance is created in the constructor and handed to the layout size
        /// visitors built in TileFrames and PlaceFrameInternal.
        /// </summary>
        private IInterop _interop;
        /// <summary>
        /// Counts the complete jobs met while one frame is being tried. TryToPlaceFrameOnJobs
        /// resets it to zero at its start, so counts never carry over from one frame to the next.
        /// </summary>
        private int _currentFrameBeforExit = 0;
        /// <summary>
        /// Threshold for the counter above. When this many complete jobs are met for one frame (5
        /// as initialised), TryToPlaceFrameOnJobs reports hasCompleteJobs and TileFrames stops
        /// tiling further frames.
        /// </summary>
        private int _exitTilerAfterFrames = 5;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the system and creates the interop. No job or pool is touched until a tiling
        /// or placement method is called.
        /// </summary>
        public NestingFrameTiler(QUARORIO.JobCreator.IJCSystem jcSystem)
        {
            _jcSystem = jcSystem;
            _interop = new CPInterop.Interop();
        }
        #endregion

        #region Methods

        public override string ToString()
        {
            return "Tiler";
        }
        /// <summary>
        /// Re-nests all given frames into the given jobs. Each candidate pairs a frame with the IDs
        /// of the jobs it may go to, and jobInfos grows with every job created here. A null
        /// candidate list gives an error, and an empty one gives success without touching any job.
        /// Problems with single frames are collected as nested results instead of stopping the run.
        /// </summary>
        public IQuarorioResult TileFrames(List<JobNestingInformation> jobInfos, List<KeyValuePair<IFrame, List<Guid>>> nestingCandidates)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            if (nestingCandidates == null)
            {
                // A null candidate list is the only input rejected before any job is modified.
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException());
            }
            if (nestingCandidates.Count == 0)
            {
                // With no candidates the jobs are left untouched, including the frame-stripping
                // pass below.
                return result;
            }

            // A missing unit pool or interop is only recorded as a nested error. Processing
            // carries on, and the visitor is still built from these values.
            Dictionary<LengthUnit, Guid> unitPool = _jcSystem.Pools.Units.GetPoolDic();
            if ((unitPool == null) || (_interop == null))
            {
                result.NestedResults.Add(QuarorioResultFactory.GetErrorFromException(new MissingMemberException()));
            }
            // This visitor uses the system default unit. It recomputes frame sizes when a frame
            // has no size XML and again after a frame has been placed successfully.
            IVisitorLauncher<IJobElement> visitor = VisitorFactory.GetLayoutSizeVisitor(_jcSystem.SystemDefaults.DefaultUnit, unitPool, _interop, _jcSystem.PathTranslator);
            if (visitor == null)
            {
                result.NestedResults.Add(QuarorioResultFactory.GetErrorFromException(new MissingMemberException()));
            }


            // Other code that locks the same list instance waits until the whole tiling pass,
            // including the final bookkeeping loop, is finished.
            lock (nestingCandidates)
            {
                // Nesting restarts from empty jobs: every image frame is removed from every job
                // before any placement. A failed removal is only traced, and that frame stays in
                // its job.
                foreach (JobNestingInformation info in jobInfos)
                {
                    // The foreach variable cannot be passed by ref, so a copy is used for
                    // RemoveFrameWithAddons.
                    JobNestingInformation currentInfo = info;
                    foreach (IJobElement elem in FrameUtil.GetImageFrames(currentInfo.Job))
                    {
                        IFrame frame = elem as IFrame;
                        if (!RemoveFrameWithAddons(frame, ref currentInfo).Succeeded)
                        {
                            currentInfo.Trace(TraceLevels.Error, "RemoveFrameWithAddons: Nesting starts again");
                        }
                    }
                }

                // An index loop is used because the body can step the index back by one to retry
                // the same frame after a new job is created.
                for (int iCount = 0; iCount < nestingCandidates.Count; iCount++)
                {

                    // KeyValuePair is a struct, but its Value is a reference to the list stored in
                    // nestingCandidates. Changes made to that list through this copy are therefore
                    // visible in the original entry.
                    KeyValuePair<IFrame, List<Guid>> candidates = nestingCandidates[iCount];
                    IFrame frame = candidates.Key;
                    // An entry with no frame or no candidate jobs is counted as an error and
                    // skipped. This also happens when a frame is retried after a new job that was
                    // not judged compatible with it.
                    if (candidates.Value == null || candidates.Value.Count == 0 || frame == null)
                    {
                        result.NestedResults.Add(QuarorioResultFactory.GetErrorFromException(new InvalidOperationException()));
                        continue;
                    }

                    Trace(TraceLevels.Info, "Tile Frame " + iCount + " - " + frame.SerialNumber + " of " + nestingCandidates.Count + " into " + candidates.Value.Count + " jobs");
                    // The offsets are reset so that placement starts from the origin and not from
                    // a position the frame had in an earlier job.
                    frame.Layout.OffsetX = 0;
                    frame.Layout.OffsetY = 0;
                    if (string.IsNullOrEmpty(frame.SizeXml))
                    {
                        Trace(TraceLevels.Error, "Frame does not have size xml.");
                        // A frame without size XML is measured by the layout size visitor before
                        // placement is attempted.
                        visitor.Start(frame);
                    }

                    bool hasCompleteJobs = false;
                    // Returns the index, within this frame's candidate list, of the job that took
                    // the frame, or -1 when no job took it.
                    int itemsToExecute = TryToPlaceFrameOnJobs(ref candidates, ref result, out hasCompleteJobs);
                    if (itemsToExecute != -1)
                    {
                        if (visitor != null)
                        {
                            // After a successful placement the frame is measured again, because
                            // placement may have rotated or moved it.
                            visitor.Start(frame);
                        }

                        // Persists the jobs that the placement step marked as dirty. A save
                        // failure is added to the result but does not stop tiling.
                        IQuarorioResult saveResult = _jcSystem.NestingJobPool.SaveDirtyJobsToDb();
                        if (!saveResult.Succeeded)
                        {
                            result.NestedResults.Add(saveResult);
                        }
                    }
                    else
                    {
                        // The frame was not placed and the complete-job threshold was reached, so
                        // tiling stops. Frames not handled by then are dealt with by the
                        // bookkeeping loop below.
                        if (hasCompleteJobs)
                        {
                            break;
                        }
                        JobNestingInformation newInfo = null;
                        // No candidate job accepted the frame, so the pool is asked to create a
                        // job for it. On success newInfo describes that job.
                        var res = _jcSystem.NestingJobPool.CreateJobForNesting(frame, out newInfo);
                        // On failure the frame gets the localized error, its database state is set
                        // to Error with that message, and tiling moves on to the next frame.
                        if (res.IsError || newInfo == null)
                        {
                            Trace(res);
                            res = QuarorioResultFactory.GetErrorFromException(new Exception(Resources.JobErrMsg_FrameCannotAdded));

                            result.NestedResults.Add(res);
                            if (!_jcSystem.DbCommon.SetFrameState(frame.ID, (int)FrameState.Error, res.UserMessage))
                            {
                                result.NestedResults.Add(QuarorioResultFactory.GetErrorFromException(new Exception(string.Format(Resources.UnableToSaveFrameState, frame.GetImageName()))));
                            }
                            continue;
                        }
                        else
                        {
                            // The new job joins jobInfos so that the bookkeeping loop below finds
                            // frames placed on it.
                            jobInfos.Add(newInfo);
                            newInfo.Trace(TraceLevels.Info, "Created new job for frame " + frame.SerialNumber);
                            // The frame's own candidate list is emptied so that the retry below
                            // can only try the new job. The list is refilled with the new job's ID
                            // only if the frame is compatible with it.
                            candidates.Value.Clear();

                            // The new job is offered to this frame and to every later frame, each
                            // one being added only when IsFrameCompatible accepts it. Earlier
                            // frames are not reconsidered.
                            for (int iCount2 = iCount; iCount2 < nestingCandidates.Count; iCount2++)
                            {
                                TryToAddJobInfo(nestingCandidates[iCount2], newInfo, _jcSystem);
                            }
                            // Stepping back means the loop increment revisits the same index. For
                            // example, with iCount at 3 it becomes 2, the loop moves it back to 3,
                            // and frame 3 is tried again on the new job.
                            iCount -= 1;

                            //this must be used to prevent side effects
                            //if multiple jobs using same frame object, due to deserialization it could happen that the ID is changed 
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                }

                // Bookkeeping pass: collects the serial numbers of frames that ended up in none of
                // the jobs, for tracing.
                string debugInfos = string.Empty;
                foreach (KeyValuePair<IFrame, List<Guid>> candidate in nestingCandidates)
                {
                    bool found = false;
                    foreach (JobNestingInformation info in jobInfos)
                    {
                        // A frame counts as placed as soon as any job in jobInfos contains it,
                        // including jobs created during this call.
                        if (FrameUtil.JobContainsFrame(info.Job, candidate.Key))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        if (!string.IsNullOrEmpty(debugInfos))
                        {
                            debugInfos += ", ";
                        }
                        debugInfos += candidate.Key.SerialNumber;
                        // A frame left without a job is written back to the database with an empty
                        // job ID.
                        _jcSystem.DbGUI.WriteFrame(candidate.Key, Guid.Empty);
                    }
                }

                // Traced only when at least one frame was left without a job.
                TraceIf(!string.IsNullOrEmpty(debugInfos), TraceLevels.Info, "Frames without job relation saved: " + debugInfos);
            }

            return result;
        }


        /// <summary>
        /// Adds the job's ID to the candidate's list only when the frame is compatible and the ID
        /// is not already there, so repeated offers never create duplicates. The result returned by
        /// IsFrameCompatible is ignored, and only the out flag decides.
        /// </summary>
        private void TryToAddJobInfo(KeyValuePair<IFrame, List<Guid>> nestingCandidate, JobNestingInformation jobNestingInfo, QUARORIO.JobCreator.IJCSystem jcSystem)
        {
            IFrame frame = nestingCandidate.Key;

            bool isFrameCompatible = false;
            WorkflowNestingHelper.IsFrameCompatible(frame, jobNestingInfo, jcSystem, ref isFrameCompatible);

            if (isFrameCompatible)
            {
                jobNestingInfo.Trace(TraceLevels.Info, "Add to nesting candidate frame " + frame.SerialNumber);
                if (!nestingCandidate.Value.Contains(jobNestingInfo.ID))
                {
                    nestingCandidate.Value.Add(jobNestingInfo.ID);
                }
            }
        }
        /// <summary>
        /// Tries the frame on its candidate jobs in list order and stops at the first job that
        /// accepts it, returning that index, or -1 if none does. Jobs that already carry a
        /// processing error are skipped. After each attempt the job's completion is checked and its
        /// progress updated. For example, with seven complete jobs that all refuse the frame, the
        /// fifth one brings the counter to 5, hasCompleteJobs becomes true and the last two jobs
        /// are never tried.
        /// </summary>
        private int TryToPlaceFrameOnJobs(ref KeyValuePair<IFrame, List<Guid>> item, ref IQuarorioResult result, out bool hasCompleteJobs)
        {
            int executed = -1;
            IFrame frame = item.Key;
            hasCompleteJobs = false;
            _currentFrameBeforExit = 0;

            for (int i = 0; i < item.Value.Count; i++)
            {
                // Expects the pool to return a job for every ID in the candidate list. The result
                // is used without a null check.
                JobNestingInformation jobInfo = _jcSystem.NestingJobPool.GetJobNestingInformation(item.Value[i]);
                // A job with a stored processing error, such as an oversized large image, takes no
                // further frames.
                if (jobInfo.ProcessingError.IsError)
                {
                    jobInfo.Trace(TraceLevels.Info, "Frame " + frame.SerialNumber + " does not fit to LargeImageJob");
                    continue;
                }

                if (TryToPlaceFrameOnJob(frame, jobInfo, ref result))
                {
                    executed = i;
                }

                //check if inspect is complete
                bool complete = false;
                // The completion check runs even when the frame was just placed on this job.
                // Errors from it go to both the overall result and the job's protocol, but the
                // loop continues.
                IQuarorioResult isNestingCompleteResult = jobInfo.IsNestingComplete(out complete);
                if (isNestingCompleteResult.IsError)
                {
                    result.NestedResults.Add(isNestingCompleteResult);
                    jobInfo.AddProtocolEntry(isNestingCompleteResult);
                }

                if (complete)
                {
                    _currentFrameBeforExit++;
                    jobInfo.Trace(TraceLevels.Info, "Job is complete. Waiting: " + (_exitTilerAfterFrames - _currentFrameBeforExit));
                    // Uses >= so the fifth complete job already triggers the stop, before that
                    // job's progress is updated.
                    if (_currentFrameBeforExit >= _exitTilerAfterFrames)
                    {
                        hasCompleteJobs = true;
                        break;
                    }
                }

                // Progress is updated for every job tried, except one that ended the loop through
                // the complete-job threshold.
                isNestingCompleteResult = jobInfo.SetJobProgress();
                if (isNestingCompleteResult.IsError)
                {
                    result.NestedResults.Add(isNestingCompleteResult);
                    jobInfo.AddProtocolEntry(isNestingCompleteResult);
                }

                // Checked only after completion and progress handling, so the accepting job is
                // still brought up to date before the search ends.
                if (executed != -1)
                {
                    break;
                }
            }
            return executed;
        }
        /// <summary>
        /// Runs the placement pipeline for one job: compatibility check, the repeated-failure
        /// shortcut, then the actual placement. It returns true only when PlaceFrameInternal
        /// succeeded, and in that case a success entry naming the image goes into the job's
        /// protocol. Every failure except the shortcut stores this frame and its result as the
        /// job's last failed frame.
        /// </summary>
        private bool TryToPlaceFrameOnJob(IFrame frame, JobNestingInformation info, ref IQuarorioResult result)
        {
            info.Trace(TraceLevels.Info, "TryToPlaceFrame " + frame.SerialNumber + " on Job");
            //Check if frame is compatible to job
            bool isFrameCompatible = false;
            IQuarorioResult res = WorkflowNestingHelper.IsFrameCompatible(frame, info, _jcSystem, ref isFrameCompatible);
            // An error from the compatibility check itself goes into the overall result. A plain
            // incompatibility below is not added there.
            if (res.IsError)
            {
                result.NestedResults.Add(res);
                info.SetLastFrameFailedToPlace(frame, res);
                return false;
            }
            if (!isFrameCompatible)
            {
                QuarorioResultFactory.GetCustomWarning(string.Format(Resources.FrameNotComplatible, frame.GetImageName())).NestedResults.Add(res);
                info.SetLastFrameFailedToPlace(frame, res);
                return false;
            }

            // May return a stored failure instead of success. In that case the placement is
            // skipped and the job's last failed frame stays unchanged.
            res = CheckLastFrameFailed(info, frame);

            if (res.IsError)
            {
                result.NestedResults.Add(res);
                return false;
            }

            res = PlaceFrameInternal(frame, ref info);
            if (res.IsError)
            {
                result.NestedResults.Add(res);
                info.SetLastFrameFailedToPlace(frame, res);
                return false;
            }

            // A result that is not an error but has not succeeded either, such as the boundary
            // warning from PlaceFrameInternal, also counts as not placed. It is remembered on the
            // job but not added to the overall result.
            if (!res.Succeeded)
            {
                info.SetLastFrameFailedToPlace(frame, res);
                return false;
            }

            info.AddProtocolEntry(QuarorioResultFactory.GetSuccess(string.Format(Resources.FramePlacedOnMedia, frame.GetImageName())));
            return true;
        }
        /// <summary>
        /// Skips a placement that must fail again. If the job's last failed frame failed with a
        /// layout error and has exactly the same width and height as this frame, the stored result
        /// is returned. For example, after a 210x297 frame fails, another 210x297 frame gets the
        /// same result at once, while a 297x210 frame is still tried.
        /// </summary>
        private IQuarorioResult CheckLastFrameFailed(JobNestingInformation info, IFrame frame)
        {
            // Null inputs, or a job with no stored failed frame, never block placement.
            if (info == null || frame == null || (info.LastFrameFailedToPlace.Key == null))
            {
                return QuarorioResultFactory.GetSuccess();
            }

            IFrame lastFrame = info.LastFrameFailedToPlace.Key;
            IQuarorioResult lastResult = info.LastFrameFailedToPlace.Value;

            if (HasFrameLayoutError(lastResult) &&
                frame.Layout.Width == lastFrame.Layout.Width &&
                frame.Layout.Height == lastFrame.Layout.Height)
            {
                info.Trace(TraceLevels.Info, "Frame of same size already tried to place: Skip PlaceFrame");
                //return last result again
                return lastResult;
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Places a frame directly on the job with the given ID, without the compatibility and
        /// repeated-failure checks used by TileFrames. A frame layout error is stored as the job's
        /// processing error and turned into success, so placed becomes true for it. placed is true
        /// exactly when the final result succeeded.
        /// </summary>
        public IQuarorioResult PlaceFrame(IFrame frame, ref Guid infoID, out bool placed)
        {
            placed = false;
            JobNestingInformation info = _jcSystem.NestingJobPool.GetJobNestingInformation(infoID);
            IQuarorioResult res = PlaceFrameInternal(frame, ref info);
            if (HasFrameLayoutError(res))
            {
                Trace(res);

                // The stored error later makes TryToPlaceFrameOnJobs skip this job for further
                // frames.
                info.ProcessingError = res;
                //add Protocol entry later from NestingJob
                res = QuarorioResultFactory.GetSuccess();
            }

            if (res.Succeeded)
            {
                placed = true;
            }
            if (!placed)
            {
                Trace(res);
            }

            return res;
        }

        /// <summary>
        /// Returns the candidate job list of the first entry whose frame has the given ID, or null
        /// when no entry matches. The returned list is the one held in the entry, not a copy.
        /// </summary>
        private List<Guid> GetInfos(Guid guid, List<KeyValuePair<IFrame, List<Guid>>> nestingCandidates)
        {
            foreach (KeyValuePair<IFrame, List<Guid>> candidate in nestingCandidates)
            {
                if (candidate.Key.ID == guid)
                {
                    return candidate.Value;
                }
            }
            return null;
        }
        /// <summary>
        /// Positions a frame for one job and adds it together with the job add-ons. Without a
        /// nesting template the single-image path is used. With a template, either the
        /// one-image-per-job rules (rotation, centering, translation) or auto placement are
        /// applied, and auto placement can run a second time over the whole job when frames had to
        /// be removed. Null frame or job gives an error.
        /// </summary>
        private IQuarorioResult PlaceFrameInternal(IFrame frame, ref JobNestingInformation info)
        {
            if (frame == null || info == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException());
            }

            // The rotation before placement is remembered, taken from the image when there is one,
            // so that a rotation made during placement can be logged further down.
            RotationOption frameRotationOption = frame.Layout.Rotate;
            IImage image = FrameUtil.GetImageFromFrame(frame);
            if (image != null)
            {
                frameRotationOption = image.Layout.Rotate;
            }

            RectangleF printableArea = RectangleF.Empty;
            // Printable area of the job's paper. It is also the starting value of usedArea, which
            // may later be clipped.
            IQuarorioResult jobPaperSizeAndAreaResult = info.GetJobPaperSizeAndArea(out printableArea);
            if (jobPaperSizeAndAreaResult.IsError)
            {
                return jobPaperSizeAndAreaResult;
            }

            Dictionary<LengthUnit, Guid> unitPool = _jcSystem.Pools.Units.GetPoolDic();
            // Sizes are computed in the frame's own unit, unlike the system-default visitor in
            // TileFrames.
            IVisitorLauncher<IJobElement> layoutSizeVisitor = VisitorFactory.GetLayoutSizeVisitor(frame.Layout.GetLayoutUnit(unitPool), unitPool, _interop, _jcSystem.PathTranslator);

            IWorkflow wf = _jcSystem.Workflows.Get(frame.WorkflowID);
            List<Guid> measurementDevices = null;
            if (wf != null)
            {
                // One entry per default strip of the frame's workflow. The list stays null when
                // the workflow is not found.
                measurementDevices = ExtractMeasurementDevicesFromWorkflow(wf);
            }
            IVisitor PrinterMeasurementDeviceChangeStripVisitor = VisitorFactory.GetPrinterMeasurementDeviceChangeStripVisitorFrame(info.Job, measurementDevices, _jcSystem.Pools, _jcSystem.SystemDefaults.DefaultUnit, _jcSystem.Interop, _jcSystem.PathTranslator);

            // With a printer installed, the strip visitor runs on the frame once for each strip
            // child that has a non-zero width or height. A frame with two sized strips is
            // therefore visited twice.
            if (info.IsPrinterInstalled)
            {
                foreach (IJobElement jobElement in frame.ReadOnlyChildsList)
                {
                    if (jobElement is IStrip)
                    {
                        //job has size - change pitch
                        IStrip strip = jobElement as IStrip;
                        if (strip.Layout.Height != 0 || strip.Layout.Width != 0)
                        {
                            PrinterMeasurementDeviceChangeStripVisitor.VisitFrame(frame as QUARORIO.Caching.JobElements.Frame);
                        }
                    }
                }
            }

            bool alreadyDone = false;
            bool executeSingleImagePlacementVisitor = false;
            RectangleF usedArea = printableArea;
            // An empty template ID means there is no nesting template, and only the single-image
            // placement below applies.
            if (info.NestingTemplateID != Guid.Empty)
            {
                NestingTemplateInformation nestingInfo = null;
                jobPaperSizeAndAreaResult = info.GetLayoutTransformation(out nestingInfo);

                if (!jobPaperSizeAndAreaResult.Succeeded)
                {
                    return jobPaperSizeAndAreaResult;
                }

                // With template job settings on roll paper, the usable height is limited to the
                // roll's maximum length converted into the job unit.
                if ((nestingInfo.JobSettings) && info.PaperSizeSettings.Roll)
                {
                    LengthUnit unit = QUARORIO.CPTypes.StaticFct.UnitConverter.GetUnitFromID(info.Job.Layout.UnitID, unitPool);
                    ClipPrintableArea(ref usedArea, unit, nestingInfo.RollMaxLength, nestingInfo.RollMaxLengthUnit);
                }

                // One image per job: the frame is rotated, centered or translated here, and the
                // measurable-area placement runs later instead of auto placement.
                if (nestingInfo.IsOneImagePerJob)
                {
                    executeSingleImagePlacementVisitor = true;
                    if (nestingInfo.ImageSettings)
                    {
                        // Rotation is decided by the template's image orientation. The layout size
                        // visitor runs again whenever an image is turned.
                        DoImageRotation(frame, info.Job, nestingInfo.ImgOrientation, layoutSizeVisitor);
                        if (nestingInfo.CenterImage)
                        {
                            info.IsNestingCenterImage = true;
                            // Centers the frame in the usable area, passing whether the job is on
                            // roll paper without fixed length, and then measures the frame again.
                            FrameInfo.DoCenter(frame, usedArea, info.PaperSizeSettings.Roll && !info.Job.PaperSettings.FixedLength);
                            layoutSizeVisitor.Start(frame);
                        }
                    }
                    if (nestingInfo.FrameSettings)
                    {
                        // Puts the frame to the right of the job's last image frame, or at the
                        // start of a new row when it would not fit the usable width.
                        DoFrameTranslation(ref frame, info.Job, nestingInfo.FrameDistance, nestingInfo.FrameDistUnit, usedArea);
                    }
                }
                else
                {
                    // Auto placement positions the frame among the job's frames. alreadyDone
                    // allows a second, whole-job pass when frames are later removed.
                    jobPaperSizeAndAreaResult = CallLayoutAutoPlacementVisitor(ref info, frame, layoutSizeVisitor, false);
                    if (!jobPaperSizeAndAreaResult.Succeeded)
                    {
                        return jobPaperSizeAndAreaResult;
                    }
                    alreadyDone = true;
                }

                if (nestingInfo.ClusterSettings)
                {
                    Assert("ToDo: Requires implementation of Cluster settings");
                }
            }
            else
            {
                executeSingleImagePlacementVisitor = true;
            }

            // Logs a rotation made during placement by comparing it with the value read at the
            // start.
            if (image != null && frameRotationOption != image.Layout.Rotate)
            {
                info.AddProtocolEntry(QuarorioResultFactory.GetSuccess(Resources.LogMsg_ImageRotated));
            }

            WriteDebugPlaceFrameInfo(info, frame);
            // Adds the frame and add-ons to the job, validates the layout and handles layout
            // errors. This may remove frames and then ask for the job size to be recalculated.
            jobPaperSizeAndAreaResult = TryToAddFrameWithAddons(ref frame, ref info, printableArea, usedArea, layoutSizeVisitor);

            // this needs to be added to the job after the layout has been performed otherwise they may overlap
            IVisitorLauncher<IJob> jobAddOnLayoutPositionVisitor = VisitorFactory.GetJobAddOnLayoutPositionVisitor(_jcSystem.Pools.Units,
                _jcSystem.Pools.PaperPool, 
                _jcSystem.Pools.PrinterPool,
                _jcSystem.SystemDefaults.DefaultUnit);

            jobAddOnLayoutPositionVisitor.Start(info.Job);

            // TryToAddFrameWithAddons asks for recalculation after removing frames from a full
            // job. When auto placement was used, the remaining frames are re-placed over the whole
            // job and the job size is recomputed. The boundary warning then tells the caller that
            // this frame was not placed.
            if (((IQuarorioResult)jobPaperSizeAndAreaResult).ResultType == QuarorioResultType.JOB_SIZE_RECALCULATION_REQUIRED && alreadyDone)
            {
                jobPaperSizeAndAreaResult = CallLayoutAutoPlacementVisitor(ref info, frame, layoutSizeVisitor, true);
                if (!jobPaperSizeAndAreaResult.Succeeded)
                {
                    return jobPaperSizeAndAreaResult;
                }

                jobPaperSizeAndAreaResult = CallJobSizeVisitor(_jcSystem, info);
                if (!jobPaperSizeAndAreaResult.Succeeded)
                {
                    return jobPaperSizeAndAreaResult;
                }
                jobPaperSizeAndAreaResult = QuarorioResultFactory.GetWarning(QuarorioResultType.ELEMENT_BOUNDARY_ERROR);

            }
            else if (!jobPaperSizeAndAreaResult.Succeeded)
            {
                return jobPaperSizeAndAreaResult;
            }

            // On the single-image path the measurable-area placement may reposition the frame, so
            // the add-on positions are computed again. That visitor's result becomes the return
            // value.
            if (executeSingleImagePlacementVisitor)
            {
                jobPaperSizeAndAreaResult = CallMeasurableAreaSingleImagePlacementVisitorIfNeeded(ref info, frame);
                if (!jobPaperSizeAndAreaResult.Succeeded)
                {
                    return jobPaperSizeAndAreaResult;
                }

                jobPaperSizeAndAreaResult = jobAddOnLayoutPositionVisitor.Start(info.Job);
            }

            WriteDebugPlaceFrameInfo(info);
            return jobPaperSizeAndAreaResult;
        }
        
        /// <summary>
        /// Recomputes the job size from the printable area of the job's paper and printer type, and
        /// fails with an assert when that area cannot be read.
        /// </summary>
        public static IQuarorioResult CallJobSizeVisitor(QUARORIO.JobCreator.IJCSystem jcSystem, JobNestingInformation jobInfo)
        {
            IJob job = jobInfo.Job;
            PaperSizeSettings paper = jcSystem.PaperSizeSettings.Get(job.PaperSizeID);
            PrinterTypeSettings printer = JCHelper.GetPrinterTypeSettingsforPrinter(job.Printer, jcSystem);

            RectangleF printableArea;
            //job area before multi replication
            IQuarorioResult jobTreeResult = jcSystem.JobTreeAccessor.GetPrintableArea(job, paper, printer, jcSystem.Pools.Units.GetPoolDic(), out printableArea);

            if (!jobTreeResult.Succeeded)
            {
                StaticAssert("NestingFrameTiler: Unable to get printable area!");
                return jobTreeResult;
            }

            return CallJobSizeVisitor(printableArea, paper, jobInfo);
        }
        
        /// <summary>
        /// Runs the job size visitor for the given area and paper. Nested results are only traced,
        /// and the new width and height are logged on success.
        /// </summary>
        private static IQuarorioResult CallJobSizeVisitor(RectangleF printableArea, PaperSizeSettings paperSizeSettings, JobNestingInformation jobInfo)
        {
            IJob job = jobInfo.Job;

            //set jobSize
            IQuarorioResult jobSizeVisitorResult = VisitorFactory.GetJobSizeVisitor(printableArea, paperSizeSettings).Start(job);
            if (!jobSizeVisitorResult.Succeeded)
            {
                jobInfo.Trace(jobSizeVisitorResult);
                return jobSizeVisitorResult;
            }

            foreach (var res in jobSizeVisitorResult.NestedResults)
            {
                jobInfo.Trace(res);
            }

            jobInfo.Trace(TraceLevels.Info, "New JobSize " + job.Layout.Width + "x" + job.Layout.Height);
            return jobSizeVisitorResult;
        }

        /// <summary>
        /// Runs the measurable-area single-image placement only when the job has a measurable-area
        /// constraint, either the configuration flag or the job's own flag is set, and the frame or
        /// job has a strip measured internally. In every other case it returns success without
        /// changes.
        /// </summary>
        private IQuarorioResult CallMeasurableAreaSingleImagePlacementVisitorIfNeeded(ref JobNestingInformation info, IFrame frame)
        {
            bool IsMeasurableAreaUsedForNestingInternalStrips = ReadIsMeasurableAreaUsedForNestingInternalStrips();

            if (info.IsMeasurableAreaConstraintAvailable)
            {
                if (IsMeasurableAreaUsedForNestingInternalStrips || info.IsMeasurableAreaUsedForNestingInternalStrips)
                {
                    if (IsMeasureInternalImageStripUsed(info.Job, frame))
                    {
                        Dictionary<QUARORIO.BasicTypes.Types.LengthUnit, Guid> unitPool = _jcSystem.Pools.Units.GetPoolDic();
                        ImagePlacement imagePlacement = new ImagePlacement(_jcSystem.DbInfoCache);
                        return VisitorFactory.GetMeasurableAreaSingleImagePlacementVisitor(info.Job, imagePlacement, _jcSystem.Pools.PrinterPool, _jcSystem.Pools.PaperPool, _jcSystem.SystemDefaults.DefaultUnit, unitPool).Start(frame);
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Reads the flag from the JobCreator executable's configuration in the suite bin folder.
        /// The default is true when the key is missing, and it also stays true when opening the
        /// file or parsing the value throws, because the exception is only logged.
        /// </summary>
        private static bool ReadIsMeasurableAreaUsedForNestingInternalStrips()
        {
            bool result = true;

            try
            {
                string exeName = SoftwareSuiteEnvironment.SuiteName.JobCreator.ToString() + ".exe";
                System.Configuration.Configuration config =
                    ConfigurationManager.OpenExeConfiguration(System.IO.Path.Combine(SoftwareSuiteEnvironment.GetRootBinPathForSuite(), exeName));

                if (config.AppSettings.Settings["IsMeasurableAreaUsedForNestingInternalStrips"] != null)
                {
                    result = bool.Parse(config.AppSettings.Settings["IsMeasurableAreaUsedForNestingInternalStrips"].Value);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            return result;
        }

        /// <summary>
        /// Runs auto placement with the template's frame distance on both axes and a size comparer
        /// chosen by single-line nesting. Normally only the new frame is placed. With
        /// recalculateJob the whole job is re-placed, and only the job's own strips decide the
        /// measurable-area option. Afterwards every image frame of the job is measured again.
        /// </summary>
        private IQuarorioResult CallLayoutAutoPlacementVisitor(ref JobNestingInformation info, IFrame frame, IVisitorLauncher<IJobElement> layoutSizeVisitor, bool recalculateJob)
        {
            LargeImage largeImageStrategy = FrameInfo.GetLargeImageStrategy(_jcSystem.Workflows.Get(frame.WorkflowID));

            NestingTemplateInformation nestingInfo = null;
            IQuarorioResult autoPlacementResult = info.GetLayoutTransformation(out nestingInfo);
            if (!autoPlacementResult.Succeeded)
            {
                return autoPlacementResult;
            }

            Dictionary<LengthUnit, Guid> unitPool = _jcSystem.Pools.Units.GetPoolDic();
            ImagePlacement imagePlacement = new ImagePlacement(_jcSystem.DbInfoCache);
            imagePlacement.SetDistanceX(nestingInfo.FrameDistance, nestingInfo.FrameDistUnit);
            imagePlacement.SetDistanceY(nestingInfo.FrameDistance, nestingInfo.FrameDistUnit);

            // On recalculation the removed frame is no longer in the job, so it is not checked for
            // measure-internal strips.
            bool hasIsMeasureInternalStrips = false;
            if (recalculateJob)
            {
                hasIsMeasureInternalStrips = IsMeasureInternalImageStripUsed(info.Job, null);
            }
            else
            {
                hasIsMeasureInternalStrips = IsMeasureInternalImageStripUsed(info.Job, frame);
            }
            IVisitor autoPlacementVisitor = VisitorFactory.GetNestingAutoplacementVisitor(info.Job, imagePlacement, 
                _jcSystem.Pools.PrinterPool, 
                _jcSystem.Pools.PaperPool, 
                _jcSystem.SystemDefaults.DefaultUnit, 
                unitPool, 
                nestingInfo.ImgOrientation, 
                largeImageStrategy, 
                GetComparer(nestingInfo.SingleLineNesting), 
                nestingInfo.SingleLineNesting, 
                nestingInfo.SingleLineNestingPaperWidthFillDegree, 
                (nestingInfo.IsMeasurableAreaUsedForNestingInternalStrips && hasIsMeasureInternalStrips && info.IsMeasurableAreaConstraintAvailable));

            if (!recalculateJob)
            {
                autoPlacementResult = autoPlacementVisitor.VisitFrame(frame as QUARORIO.Caching.JobElements.Frame);
            }
            else
            {
                autoPlacementResult = autoPlacementVisitor.VisitJob(info.Job as QUARORIO.Caching.JobElements.Job);
            }

            info.Trace(TraceLevels.Info, "JobSize after AP:  " + info.Job.Layout.Width + "x" + info.Job.Layout.Height);

            // Capacity exceeded on a job that already holds images is logged and returned. On a
            // job without images it falls through, is logged, and the frames are measured as
            // usual.
            if (autoPlacementResult.ResultType == QuarorioResultType.JOB_CAPACITY_EXCEEDED)
            {
                if (info.Job.HasImage())
                {
                    info.AddProtocolEntry(autoPlacementResult);
                    return autoPlacementResult;
                }
            }
            else if (HasFrameLayoutError(autoPlacementResult))
            {
                if (info.Job.HasImage())
                {
                    autoPlacementResult = QuarorioResultFactory.GetWarning(QuarorioResultType.ELEMENT_BOUNDARY_ERROR);
                    autoPlacementResult.UserMessage = string.Format(Resources.FrameNotPlacedOnMedia, frame.GetImageName());
                    return autoPlacementResult;
                }
                else
                {
                    return QuarorioResultFactory.GetSuccess();
                }
            }
            else if (autoPlacementResult.IsError)
            {
                return autoPlacementResult;
            }

            info.AddProtocolEntry(autoPlacementResult);

            foreach (IJobElement jobElement in info.Job.ReadOnlyChildsList)
            {
                if (FrameUtil.IsImageFrame(jobElement))
                {
                    // Auto placement may have moved or rotated any image frame, so each one is
                    // measured again.
                    layoutSizeVisitor.Start(jobElement);
                }
            }

            if (!recalculateJob)
            {
                layoutSizeVisitor.Start(frame);
            }
            return autoPlacementResult;
        }

        /// <summary>
        /// Returns true when any strip of the new frame, if given, or of any frame directly under
        /// the job is measured internally. Every direct child of the job is read as a frame.
        /// </summary>
        private bool IsMeasureInternalImageStripUsed(IJob job, IFrame newframe)
        {
            if (newframe != null)
            {
                foreach (IJobElement element in newframe.ReadOnlyChildsList)
                {
                    if (element is IStrip && (element as IStrip).MeasureInternal)
                    { return true; }
                }
            }

            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                foreach (IJobElement element2 in (element as IFrame).ReadOnlyChildsList)
                {
                    if (element2 is IStrip && (element2 as IStrip).MeasureInternal)
                    { return true; }
                }
            }

            return false;
        }

        /// <summary>
        /// Adds the frame to the job in three stages: add and recompute the job size, refresh the
        /// printer add-ons, validate the layout. Layout errors from the first two stages and
        /// overlaps from validation set hasAddError. Other failures are returned at once. Errors
        /// are then handled differently for a job that had no images (large-image transformation)
        /// and for a job that already had some (frames removed).
        /// </summary>
        private IQuarorioResult TryToAddFrameWithAddons(ref IFrame frame, ref JobNestingInformation info, RectangleF printableArea, RectangleF nestingArea, IVisitorLauncher<IJobElement> layoutSizeVisitor)
        {
            // Decided before the frame is added, so it tells whether the job held no images
            // beforehand.
            bool needToRemainFrame = (!info.Job.HasImage());
            bool hasAddError = false;//either LayoutProblem (c) or size problem (SizerProblem)
            bool hasOverlappingErrors;
            List<Guid> ids = new List<Guid>();

            #region nesting frame

            IQuarorioResult rRes = _jcSystem.JobTreeAccessor.AddFrameToJobAndCalculateJobSize(info.Job, frame, info.PaperSizeSettings, nestingArea);
            if (HasFrameLayoutError(rRes))
            {
                info.Trace(rRes);
                hasAddError = true;
                // Keeps the IDs of the elements reported as crossing the boundary, which are
                // removed if the job already had images.
                ids = GetFrameLayourErrorIDs(rRes);
                rRes = QuarorioResultFactory.GetSuccess();
            }
            if (!rRes.Succeeded)
            {
                return rRes;
            }
            #endregion

            #region job addons

            rRes = UpdateJobAddonsFromPrinter(_jcSystem, ref info);
            if (HasFrameLayoutError(rRes))
            {
                info.Trace(rRes);
                hasAddError = true;
                rRes = QuarorioResultFactory.GetSuccess();
            }
            if (!rRes.Succeeded)
            {
                return rRes;
            }

            #endregion

            #region layout validation
            rRes = ValidateLayout(info.Job, frame, out hasOverlappingErrors);
            if (!rRes.Succeeded)
            {
                return rRes;
            }
            if (hasOverlappingErrors)
            {
                info.Trace(TraceLevels.Error, "hasOverlappingErrors");
                hasAddError = true;
            }
            #endregion

            #region handle errors

            if (hasAddError)
            {
                #region add error handling
                // Empty job: the single frame is kept and transformed instead of rejected. The
                // usable area is reduced by the job add-ons, and the large-image transformation
                // works on the frame itself.
                if (needToRemainFrame)
                {
                    info.Trace(TraceLevels.Info, "LayoutProblem on Empty Job");
                    //case 1: empty job
                    //correct values
                    hasAddError = false;
                    rRes = JobUtil.DecreasePrintableAreaByJobAddons(info.Job, _jcSystem.Pools.Units, ref nestingArea);
                    if (!rRes.Succeeded)
                    {
                        return rRes;
                    }
                    //rotate image
                    LargeImageTransformator largeImageTransformator = new LargeImageTransformator(_jcSystem, layoutSizeVisitor);

                    //frame is reference so it needs no update only save to DB
                    rRes = largeImageTransformator.DoLargeImageTransformation(ref frame, nestingArea, printableArea, info.IsNestingCenterImage, info.PaperSizeSettings.Roll);
                    // A layout error that remains after the transformation is stored as the job's
                    // processing error, so the job takes no further frames, and placement
                    // continues.
                    if (HasFrameLayoutError(rRes))
                    {
                        //add Protocol entry later from NestingJob
                        info.ProcessingError = rRes;
                        rRes = QuarorioResultFactory.GetSuccess();
                    }
                    if (!rRes.Succeeded)
                    {
                        return rRes;
                    }

                    // A tile frame with a version 2 trailer label needs the whole job measured
                    // again, with the visitor told which job it is working on.
                    if (MustVisitJob(info.Job))
                    {
                        (layoutSizeVisitor as LayoutSizeVisitor).Job = info.Job;
                        rRes = layoutSizeVisitor.Start(info.Job);
                        if (!rRes.Succeeded)
                        {
                            return rRes;
                        }
                    }

                    // this needs to be added to the job after the layout has been performed otherwise they may overlap
                    rRes = VisitorFactory.GetJobAddOnLayoutPositionVisitor(_jcSystem.WorkflowPools, _jcSystem.SystemDefaults).Start(info.Job);
                    if (!rRes.Succeeded)
                    {
                        Assert("NestingFrameTiler: Unable to update job addon layout for large image!");
                        info.Trace(rRes);
                    }

                    // The job is resized for the transformed frame. A layout error there triggers
                    // one more add-on refresh, and a layout error from that refresh is stored as
                    // the processing error.
                    rRes = CallJobSizeVisitor(printableArea, info.PaperSizeSettings, info);//set size of job
                    if (HasFrameLayoutError(rRes))
                    {
                        rRes = UpdateJobAddonsFromPrinter(_jcSystem, ref info);
                        if (HasFrameLayoutError(rRes))
                        {
                            //add Protocol entry later from NestingJob
                            info.ProcessingError = rRes;
                        }
                        rRes = QuarorioResultFactory.GetSuccess();
                    }
                    // Validated a second time after the transformation. Overlaps now become a
                    // processing error instead of a removal.
                    rRes = ValidateLayout(info.Job, frame, out hasOverlappingErrors);
                    if (!rRes.Succeeded)
                    {
                        return rRes;
                    }
                    if (hasOverlappingErrors)
                    {
                        info.ProcessingError = QuarorioResultFactory.GetError(QuarorioResultType.ELEMENT_BOUNDARY_ERROR);
                    }

                    // A job with a processing error is saved through the dirty list and reported
                    // as success. The frame stays in it, while later frames skip it.
                    if (info.ProcessingError.IsError)
                    {
                        _jcSystem.NestingJobPool.AddJobToDirtyList(info.Job.ID);
                        //skip check for overlapping
                        return QuarorioResultFactory.GetSuccess();
                    }
                }
                else
                {
                    // Job already had images: the frames reported as crossing the boundary are
                    // removed, or the new frame when no IDs were reported.
                    info.Trace(TraceLevels.Info, "LayoutProblem on full Job");
                    // LayoutProblem on current job - remove
                    List<IFrame> removeCandidates = GetImageFramesFromJobWithID(ids, info.Job);
                    if (removeCandidates.Count == 0)
                    {
                        removeCandidates.Add(frame);
                    }

                    bool needToRecalcJobSize = false;
                    // Each pass removes one candidate frame. The loop runs once for each collected
                    // ID, and a single candidate is added when no IDs were found.
                    foreach (IFrame currentFrame in removeCandidates)
                    {
                        rRes = RemoveFrameWithAddons(currentFrame, ref info);
                        if (!rRes.Succeeded)
                        {
                            return rRes;
                        }
                        needToRecalcJobSize = true;
                    }
                    if (needToRecalcJobSize)
                    {
                        // Tells PlaceFrameInternal to re-place the remaining frames when auto
                        // placement was used. The message names the new frame as not placed.
                        rRes = QuarorioResultFactory.GetWarning(QuarorioResultType.JOB_SIZE_RECALCULATION_REQUIRED);
                    }
                    else
                    {
                        rRes = QuarorioResultFactory.GetWarning(QuarorioResultType.ELEMENT_BOUNDARY_ERROR);
                    }
                    rRes.UserMessage = string.Format(Resources.FrameNotPlacedOnMedia, frame.GetImageName());
                    return rRes;
                }
                #endregion
            }

            if (hasOverlappingErrors)
            {
                info.Trace(TraceLevels.Info, "LayoutProblem with Job Addons");
                //case 2: Add ons with same posion as frame
                info.ProcessingError = QuarorioResultFactory.GetError(QuarorioResultType.ELEMENT_BOUNDARY_ERROR);
            }
            else
            {
                // Marks the job for SaveDirtyJobsToDb in TileFrames.
                _jcSystem.NestingJobPool.AddJobToDirtyList(info.Job.ID);
            }
            #endregion
            return rRes;
        }

        /// <summary>
        /// Returns true when some tile frame of the job has a version 2 label positioned as
        /// trailer. Each frame's child list is expected to be a List, since it is cast to one to
        /// search for the label.
        /// </summary>
        private bool MustVisitJob(IJob job)
        {
            if (job != null)
            {
                foreach (IJobElement element in job.ReadOnlyChildsList)
                {
                    if (element is IFrame)
                    {
                        IFrame frame = element as IFrame;
                        if (FrameUtil.GetFrameType(frame) == FrameType.Tile)
                        {
                            ILabel label = (frame.ReadOnlyChildsList as List<IJobElement>).Find(x => x is ILabel) as ILabel;
                            if (label != null && label.DesignVersion == LabelDesignVersion.V2 &&
                                label.Position == LabelStripPosition.Trailer)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// For each ID in the given order, takes the first image frame directly under the job with
        /// that ID. IDs without a match are skipped, and a repeated ID yields the same frame twice.
        /// </summary>
        private List<IFrame> GetImageFramesFromJobWithID(List<Guid> ids, IJob job)
        {
            List<IFrame> result = new List<IFrame>();

            foreach (Guid guid in ids)
            {
                foreach (IJobElement element in job.ReadOnlyChildsList)
                {
                    if (element is IFrame && FrameUtil.GetFrameType(element as IFrame) == FrameType.ImageFrame && element.ID == guid)
                    {
                        result.Add(element as IFrame);
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Single-line nesting orders frames by extended height, while other nesting orders them by
        /// square size, descending.
        /// </summary>
        private IComparer<QUARORIO.Caching.Interfaces.IJobElement> GetComparer(bool isSingleLineNesting)
        {
            if (isSingleLineNesting)
            {
                return new ExtendedFrameHeightComparer();
            }
            else
            {
                return new SquareFrameComparer(SortOrder.Descending);
            }
        }
        /// <summary>
        /// Returns the first image directly under a frame, or null for non-frames and frames
        /// without an image.
        /// </summary>
        private static IImage GetRootImageFromFrame(IJobElement elem)
        {
            if (!(elem is IFrame))
            {
                return null;
            }

            IChilds childs = elem as IChilds;
            if (childs == null)
            {
                return null;
            }

            foreach (IJobElement e in childs.ReadOnlyChildsList)
            {
                IImage image = e as IImage;
                if (image != null)
                {
                    return image;
                }
            }

            return null;
        }

        /// <summary>
        /// Validates the element's layout against the frame. The overlap flag comes from the
        /// collected validator results, separately from the returned result, so a successful
        /// validation can still report overlaps.
        /// </summary>
        private IQuarorioResult ValidateLayout(IJobElement elem, IFrame frame, out bool hasOverlappingErrors)
        {
            IList<IValidatorResult<IJobElement>> valRes = new List<IValidatorResult<IJobElement>>();

            IQuarorioResult layoutErrorResult = JobValidatorFactory.GetLayoutValidator(elem).Validate(frame, ref valRes);
            hasOverlappingErrors = HasOverlapErrors(valRes);

            TraceIf(hasOverlappingErrors, TraceLevels.Error, "ValidateLayout hasOverlappingErrors found: " + hasOverlappingErrors);

            return layoutErrorResult;
        }
        /// <summary>
        /// Removes the frame with its crop marks and recomputes the job size within the printable
        /// area. Layout errors left after removal are only traced, while other errors are returned.
        /// The printer add-ons are then rebuilt, and their result is the return value.
        /// </summary>
        private IQuarorioResult RemoveFrameWithAddons(IFrame frame, ref JobNestingInformation info)
        {
            RectangleF printableArea = RectangleF.Empty;
            IQuarorioResult jobPaperSizeAndAreaResult = info.GetJobPaperSizeAndArea(out printableArea);
            if (jobPaperSizeAndAreaResult.IsError)
            {
                return jobPaperSizeAndAreaResult;
            }

            //Remove cropmarks and modify Job
            IQuarorioResult rRes = _jcSystem.JobTreeAccessor.RemoveFrameFromJobAndCalculateJobSize(info.Job, frame, info.PaperSizeSettings, printableArea);
            if (HasFrameLayoutError(rRes))
            {
                info.Trace(TraceLevels.Error, "Frame " + frame.SerialNumber + " has still layout errors.");
                rRes = QuarorioResultFactory.GetSuccess();
            }
            else if (rRes.IsError)
            {
                return rRes;
            }

            #region job addons

            rRes = UpdateJobAddonsFromPrinter(_jcSystem, ref info);
            if (!rRes.Succeeded)
            {
                return rRes;
            }

            #endregion

            info.Trace(TraceLevels.Info, "Frame " + frame.SerialNumber + " removed");
            return rRes;
        }
        /// <summary>
        /// Removes the frame from the first candidate job that contains it and logs either the
        /// removal or the failure in that job's protocol. Later candidates are not checked, and
        /// success is returned when no job contains the frame.
        /// </summary>
        private IQuarorioResult RemoveFrameFromJobs(IFrame frame, IList<Guid> candidates)
        {
            for (int i = 0; i < candidates.Count; i++)
            {
                JobNestingInformation info = _jcSystem.NestingJobPool.GetJobNestingInformation(candidates[i]);
                if (FrameUtil.JobContainsFrame(info.Job, frame))
                {
                    IQuarorioResult removeRes = RemoveFrameWithAddons(frame, ref info);
                    if (!removeRes.Succeeded)
                    {
                        info.AddProtocolEntry(removeRes);
                    }
                    else
                    {
                        info.AddProtocolEntry(QuarorioResultFactory.GetCustomWarning(string.Format(Resources.RemoveFrameFromJob, frame.GetImageName())));
                    }
                    return removeRes;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }
        /// <summary>
        /// Turns each image of the frame left when its shape matches the orientation rule:
        /// landscape rotates images wider than tall, portrait rotates images taller than wide. For
        /// example, a 300x200 image under landscape is rotated, while 200x300 is not. Square
        /// images, auto and no-rotate are never turned. The frame is measured again after each
        /// rotation.
        /// </summary>
        private IQuarorioResult DoImageRotation(IFrame frame, IJob job, ImageOrientation imgOrientation, IVisitorLauncher<IJobElement> layoutSizeVisitor)
        {
            foreach (IJobElement elem in frame.ReadOnlyChildsList)
            {
                if (elem is IImage)
                {
                    ILayout layout = (elem as IImage).Layout;
                    double width = layout.Width;
                    double height = layout.Height;
                    bool needRotation = false;

                    switch (imgOrientation)
                    {
                        case ImageOrientation.ioLandscape:
                            if (width > height)
                            {
                                needRotation = true;
                            }
                            break;
                        case ImageOrientation.ioPortrait:
                            if (height > width)
                            {
                                needRotation = true;
                            }
                            break;
                        case ImageOrientation.ioNoRotate:
                        case ImageOrientation.ioAuto:
                            break;
                    }

                    if (needRotation)
                    {
                        Trace(TraceLevels.Info, "DoImageRotation: RotateLeft");
                        layout.RotateLeft();
                        IQuarorioResult res = layoutSizeVisitor.Start(frame);
                        if (!res.Succeeded)
                        {
                            return res;
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }
        /// <summary>
        /// Puts the frame after the last image frame in job child order, at that frame's right edge
        /// plus the distance and at its top. When that would pass the usable width, it starts a new
        /// row at the lowest bottom edge plus distance. For example, with distance 5 and a last
        /// frame at (0,0) sized 100x150 in a width of 250, a 120-wide frame goes to (105,0) and a
        /// 160-wide frame goes to (0,155).
        /// </summary>
        private void DoFrameTranslation(ref IFrame frame, IJob job, double frameDistance, LengthUnit frameDistUnit, RectangleF printableArea)
        {
            double maxheight = 0.0;
            double x = 0.0;
            double y = 0.0;

            //Frame dist in frame unit
            LengthUnit frameDistanceUnit = frameDistUnit;
            Dictionary<LengthUnit, Guid> unitPool = _jcSystem.Pools.Units.GetPoolDic();
            LengthUnit frameUnit = QUARORIO.CPTypes.StaticFct.UnitConverter.GetUnitFromID(frame.Layout.UnitID, unitPool);
            if (frameDistanceUnit != frameUnit)
            {
                // The distance is converted into the frame's unit, because the offsets of the
                // other frames are compared in that unit.
                frameDistance = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(frameDistance, frameDistanceUnit, frameUnit);
            }

            for (int index = 0; index < job.ReadOnlyChildsList.Count; index++)
            {
                IJobElement element = job.ReadOnlyChildsList[index];

                if (element is IFrame)
                {
                    IFrame imgFrame = element as IFrame;
                    ILayout frameLayout = imgFrame.Layout;

                    // Only a frame whose first child is an image counts as a previous image frame.
                    // With none, the frame goes to (0,0) when it fits.
                    if (imgFrame.ReadOnlyChildsList[0] is IImage)
                    {
                        x = frameLayout.OffsetX + frameLayout.Width + frameDistance;
                        y = frameLayout.OffsetY;
                        if (maxheight < frameLayout.OffsetY + frameLayout.Height + frameDistance)
                        {
                            maxheight = frameLayout.OffsetY + frameLayout.Height + frameDistance;
                        }
                    }
                }
            }

            ILayout thisFrameLayout = frame.Layout;

            if (x + thisFrameLayout.Width > printableArea.Width)
            {
                Trace(TraceLevels.Info, "DoFrameTranslation: Set offset new line " + maxheight);
                thisFrameLayout.OffsetX = 0.0;
                thisFrameLayout.OffsetY = maxheight;
            }
            else
            {
                Trace(TraceLevels.Info, "DoFrameTranslation: Set offset " + x + " " + y);
                thisFrameLayout.OffsetX = x;
                thisFrameLayout.OffsetY = y;
            }
        }
        /// <summary>
        /// Limits the height to the roll's maximum length in the destination unit and never
        /// enlarges it. For example, a height of 1000 with a maximum of 800 becomes 800, while a
        /// maximum of 1200 leaves it at 1000.
        /// </summary>
        private void ClipPrintableArea(ref RectangleF printableArea, LengthUnit destinationUnit, double rollMaxLength, LengthUnit rollMaxLengthUnit)
        {
            if (rollMaxLengthUnit != destinationUnit)
            {
                rollMaxLength = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(rollMaxLength, rollMaxLengthUnit, destinationUnit);
            }
            if (rollMaxLength < printableArea.Height)
            {
                printableArea.Height = (float)rollMaxLength;
            }
        }

        /// <summary>
        /// Rebuilds the job add-ons from the printer. Its label and strip XML replace the job
        /// section of the default job element XML. If the job has images, new job strips are
        /// created and completed. Then the layout size, the add-on positions and the job size are
        /// recomputed in that order, and the first failure is returned.
        /// </summary>
        public static IQuarorioResult UpdateJobAddonsFromPrinter(QUARORIO.JobCreator.IJCSystem jcSystem, ref JobNestingInformation info)
        {
            IJob job = info.Job;

            #region set new job addons

            string labelXml = string.Empty;
            string stripXml = string.Empty;
            // Without the printer's add-on XML nothing is changed and an error is returned.
            if (!jcSystem.DbGUI.GetPrinterJobAddons(job.Printer, ref labelXml, ref stripXml))
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.PRINTER_JOB_ADDONS_READ_ERROR);
            }

            string defJobElements = jcSystem.Pools.JobTemplatePool.GetJobElementDefaults(JobTemplateIDs.DefaultJobTID);

            IQuarorioResult replaceres = ReplaceWFJobAddons(labelXml, stripXml, ref defJobElements);
            if (!replaceres.Succeeded)
            {
                return replaceres;
            }

            IVisitorLauncher<IJobElement> visitor = VisitorFactory.GetLayoutSizeVisitor(jcSystem.Pools.Units.GetLengthUnit(job.Layout.UnitID), jcSystem.Pools.Units.GetPoolDic(), jcSystem.Interop, jcSystem.PathTranslator);
            (visitor as LayoutSizeVisitor).Job = job;

            if (job.HasImage())
            {
                replaceres = VisitorFactory.GetNewJobStripsCreationVisitor(job, jcSystem.Pools, defJobElements, jcSystem.SystemDefaults.ScaleType).Start(job);
                if (!replaceres.Succeeded)
                {
                    StaticAssert("NestingFrameTiler: Unable to add job strip!");
                    return replaceres;
                }

                //Setting AddOnPositionType.Free
                replaceres = VisitorFactory.GetNewJobStripsCompletionVisitor(job, jcSystem.Pools).Start(job);
                if (!replaceres.Succeeded)
                {
                    StaticAssert("NestingFrameTiler: Unable to complete job strip!");
                    return replaceres;
                }
            }

            // The visitor was told the job beforehand, and it now measures the whole job including
            // any new strips.
            replaceres = visitor.Start(job);
            if (!replaceres.Succeeded)
            {
                StaticAssert("NestingFrameTiler: Unable to adjust layout size!");
                return replaceres;
            }

            //It has to occulate all job's layout position after populating new job strips blocks
            replaceres = VisitorFactory.GetJobAddOnLayoutPositionVisitor(jcSystem.WorkflowPools, jcSystem.SystemDefaults).Start(job);
            if (!replaceres.Succeeded)
            {
                StaticAssert("NestingFrameTiler: Unable to complete job addon layout!");
                return replaceres;
            }

            //modify job size
            replaceres = CallJobSizeVisitor(jcSystem, info);
            if (!replaceres.Succeeded)
            {
                return replaceres;
            }

            #endregion

            return QuarorioResultFactory.GetSuccess();
        }
        /// <summary>
        /// Builds new default job element XML: every top-level child except Job is copied
        /// unchanged, and the Job element is rewritten to hold the printer's job strips and its
        /// label. The content of the original Job element is dropped. The result starts as an error
        /// and becomes success only after the XML has been written, so empty inputs or XML and
        /// null-reference failures leave the input string unchanged.
        /// </summary>
        private static IQuarorioResult ReplaceWFJobAddons(string labelXml, string stripXml, ref string sDefJobElementsXml)
        {
            IQuarorioResult result = QuarorioResultFactory.GetCustomError(Resources.FailedToSubstituteJobAddons);

            if (string.IsNullOrEmpty(labelXml) || string.IsNullOrEmpty(stripXml) || string.IsNullOrEmpty(sDefJobElementsXml))
            {
                if (!result.Succeeded)
                {
                    //ignore failing of this method
                    StaticAssert("Internal Message: no wf job add ons during wf job creation");
                }
                return result;
            }

            try
            {
                XmlTextWriterString writer = new XmlTextWriterString();
                writer.WriteStartDocument();
                writer.WriteStartElement("JobElementDefaults");

                //  Get the job element defaults
                System.Xml.XmlDocument xDocJobElDefs = new System.Xml.XmlDocument();
                // Without an XmlResolver, external DTDs and entities are not fetched while
                // loading.
                xDocJobElDefs.XmlResolver = null;
                xDocJobElDefs.LoadXml(sDefJobElementsXml);

                //  write into the new xml
                for (System.Xml.XmlNode xNode = xDocJobElDefs.DocumentElement.FirstChild; xNode != null; xNode = xNode.NextSibling)
                {
                    if (xNode.Name != "Job")
                    {
                        writer.WriteRaw(xNode.OuterXml);
                    }

                    if (xNode.Name == "Job")
                    {
                        writer.WriteStartElement("Job");

                        //Write strips if any
                        System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                        xml.XmlResolver = null;
                        xml.LoadXml(stripXml);
                        // The first job strip is located by path, and its following siblings are
                        // copied with it.
                        System.Xml.XmlNode strip = xml.DocumentElement.GetXmlNode("DefaultJobStripList|JobStrip");
                        while (strip != null)
                        {
                            writer.WriteRaw(strip.OuterXml);
                            strip = strip.NextSibling;
                        }
                        //end of Write strips 

                        //Write label if any
                        System.Xml.XmlDocument xmllabel = new System.Xml.XmlDocument();
                        xmllabel.XmlResolver = null;
                        xmllabel.LoadXml(labelXml);
                        // Only the first label found is copied, and a missing label leaves the Job
                        // element with strips only.
                        System.Xml.XmlNode label = xmllabel.DocumentElement.GetXmlNode("Label");
                        if (label != null)
                        {
                            writer.WriteRaw(label.OuterXml);
                        }
                        //end of Write label

                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                // The input string is replaced only here, after the whole document has been
                // written.
                sDefJobElementsXml = writer.GetXml();
                result = QuarorioResultFactory.GetSuccess();
            }
            catch (System.Xml.XmlException ex)
            {
                result.NestedResults.Add(QuarorioResultFactory.GetErrorFromException(ex));
            }
            catch (System.NullReferenceException ex)
            {
                result.NestedResults.Add(QuarorioResultFactory.GetErrorFromException(ex));
            }

            return result;
        }

        /// <summary>
        /// True as soon as any validator result lists at least one error. A null list means no
        /// overlaps.
        /// </summary>
        private bool HasOverlapErrors(IList<IValidatorResult<IJobElement>> valRes)
        {
            if (valRes == null)
            {
                return false;
            }

            foreach (IValidatorResult<IJobElement> result in valRes)
            {
                if (result.errors.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }
        private bool HasFrameLayoutError(IQuarorioResult res)
        {
            return JCHelper.HasFrameLayoutError(res);
        }
        /// <summary>
        /// Collects the Guid tags of boundary errors from the result itself and from its direct
        /// nested results only. Tags of other types are ignored, and deeper nesting is not
        /// searched.
        /// </summary>
        private List<Guid> GetFrameLayourErrorIDs(IQuarorioResult result)
        {
            List<Guid> ids = new List<Guid>();

            if (result.ResultType == QuarorioResultType.ELEMENT_BOUNDARY_ERROR && result.Tag != null && result.Tag is Guid)
            {
                ids.Add((Guid)result.Tag);
            }

            if (result.NestedResults != null)
            {
                foreach (IQuarorioResult res in result.NestedResults)
                {
                    if (res.ResultType == QuarorioResultType.ELEMENT_BOUNDARY_ERROR && res.Tag != null && res.Tag is Guid)
                    {
                        ids.Add((Guid)res.Tag);
                    }
                }
            }

            return ids;
        }
        /// <summary>
        /// Only at verbose trace level: logs the serial numbers of the image frames now in the job.
        /// </summary>
        private void WriteDebugPlaceFrameInfo(JobNestingInformation jobInfo)
        {
            if (TraceLevel == System.Diagnostics.TraceLevel.Verbose)
            {
                string imageFrames = string.Empty;
                foreach (IJobElement iJobElement in jobInfo.Job.ReadOnlyChildsList)
                {
                    if (FrameUtil.IsImageFrame(iJobElement))
                    {
                        IFrame iFrame = iJobElement as IFrame;
                        if (!string.IsNullOrEmpty(imageFrames))
                        {
                            imageFrames += ", ";
                        }
                        imageFrames += iFrame.SerialNumber;
                    }
                }

                jobInfo.Trace(TraceLevels.Info, "Current Frames: " + imageFrames);
            }
        }
        /// <summary>
        /// Only at verbose trace level: logs the frame being added with its image name, page and
        /// size.
        /// </summary>
        private void WriteDebugPlaceFrameInfo(JobNestingInformation jobInfo, IFrame frame)
        {
            if (TraceLevel == System.Diagnostics.TraceLevel.Verbose)
            {
                jobInfo.Trace(TraceLevels.Info, "Add Frame: " + frame.SerialNumber + " (" +
                    frame.GetImageName() + " page: " + frame.GetImagePageNo() + ") " +
                    frame.Layout.Width + "x" + frame.Layout.Height);
            }
        }
        
        /// <summary>
        /// Returns one entry per default strip of the workflow, in strip order. A disabled strip
        /// gives an empty Guid, so the positions in the list still match the strip list.
        /// </summary>
        private List<Guid> ExtractMeasurementDevicesFromWorkflow(IWorkflow wf)
        {
            List<Guid> measurementDevices = new List<Guid>();

            foreach (IStrip strip in wf.PrerequisiteJobElements.DefaultStripList)
            {
                if (strip.Enable)
                {
                    measurementDevices.Add(strip.MeasurementDevice);
                }
                else
                {
                    measurementDevices.Add(Guid.Empty);
                }
            }

            return measurementDevices;
        }
        #endregion
    }
}
