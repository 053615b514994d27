/*
 * Reads a job's print status from the system database and reprints a job copy, reaching every
 * database table, job manager and preview tool through the ICPSystem given to the internal
 * constructor. GetPrintStatus wraps a database call that uses ref parameters. It turns a failed
 * call or a negative status into PrintStatus.Unknown and false. ReprintJob runs a fixed sequence:
 * a cleanup/backup check, new IDs, protocol entries, state reset, writing frames and then the job,
 * an optional print request, and finally copying or rebuilding a preview for every image. The
 * first failing step returns its result at once, and database writes already made by earlier steps
 * stay in place.
 */
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Asynchronous;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Job
{
    /// <summary>
    /// Tool component class for jobs.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [Log("Job")]
    public class JobAccess : global::BasicTools.TraceBase<JobAccess>
    {
        /// <summary>
        /// Assigned once in the constructor; every database, job manager and defaults call in this
        /// class goes through it.
        /// </summary>
        private ICPSystem _cpSystem;

        /// <summary>
        /// Internal, so only code in the same assembly can create this tool.
        /// </summary>
        internal JobAccess(ICPSystem system)
        {
            _cpSystem = system;
        }

        /// <summary>
        /// Gets printing state occurence.
        /// </summary>
        public bool GetPrintStatus(Guid jobID, out PrintStatus printStatus, out string message)
        {
            // -1 works as a sentinel: if the database call succeeds but leaves the value negative,
            // the method still reports failure (e.g. call returns true, tprintStatus stays -1, so
            // the result is Unknown and false).
            int tprintStatus = -1;
            string tmessage = string.Empty; // Note: If you don't initialize this, the call will fail!!
            // Two separate failure paths, the call returning false or a negative status, lead to
            // the same outcome: empty message, Unknown state, an error trace and false.
            if (!_cpSystem.SystemDB.DBCommon.GetPrintStatus(jobID, ref tprintStatus, ref tmessage)
                || tprintStatus < 0)
            {
                message = string.Empty;
                printStatus = PrintStatus.Unknown;

                Trace(TraceLevels.Error, "GetPrintStatus: check failed");
                return false;
            }

            // The non-negative database value is cast straight to the enum, so the stored numbers
            // must follow PrintStatus numbering.
            printStatus = (PrintStatus)tprintStatus;
            message = tmessage;
            return true;
        }

        /// <summary>
        /// Reprints the given job copy and transfers or rebuilds the previews of its images.
        /// </summary>
        public IQuarorioResult ReprintJob(IJob copy, List<IFrame> frames, bool isDuplicateJobUseCase)
        {
            // Nothing is changed until this check succeeds; its result object is handed back to
            // the caller unchanged.
            var result = _cpSystem.JobManager.CheckJobImageFileCleanupBackup(copy);
            if (!result.Succeeded)
            {
                return result;
            }

            // Only an error result stops here; unlike the check above, a result that is neither an
            // error nor a success lets the reprint continue.
            result = _cpSystem.JobAccessor.ChangeJobIDs(copy);
            if (result.IsError)
            {
                return result;
            }

            _cpSystem.SystemDB.DBGUI.SetJobProtocolEntry(copy.ID, QuarorioResultFactory.GetSuccess(Resources.JobProtocoll_Reprint), DateTime.Now);

            // Filled by ChangeJobIDs above. The duplicate branch below searches its values for a
            // frame ID and takes the matching key as the source frame.
            IDictionary<Guid, Guid> jobReplaceIDs = _cpSystem.JobAccessor.ReplacedIDs;

            // With hold-on-duplicate active, a duplicated job is left NotPrinted with a cleared
            // message and is not sent to print further down; every other case becomes InReprint.
            if (isDuplicateJobUseCase && _cpSystem.SystemDefaults.IsHoldOnDuplicateOn)
            {
                copy.State = PrintStatus.NotPrinted;
                copy.Message = string.Empty;
            }
            else
            {
                copy.State = PrintStatus.InReprint;
            }

            copy.WaitForUserActionState = WaitForUserActionUseCase.none;

            // A null child list ends the reprint after the IDs have already changed and the first
            // protocol entry has been written.
            IList<IJobElement> childs = copy.ReadOnlyChildsList;
            if (childs == null)
            {
                return QuarorioResultFactory.GetCustomError("jfc_OnJobReadyForHistoryPrintResult: No childs copy available.");
            }

            // jfc_OnJobReadyForHistoryPrintResult set all frames to printed => enforce to GetPathsToBePreparedForPrint
            foreach (IJobElement child in childs)
            {
                if (child is IFrame)
                {
                    ((child as IFrame)).State = FrameState.Ready; // set the frame to ready, otherwise JobController will not use this frame for printing.
                }
            }

            // save old job name
            string oldJobName = copy.Name;
            // if job has no new correct name (format Job_xyz GUID format)...
            if (oldJobName.Contains("_") && oldJobName.Contains("Job_") && oldJobName.Length == 8)
            {
                // clear the name => preserve length limitations
                copy.Name = string.Empty;
            }

            // Frames are stored before the job row, and both writes report the same error text on
            // failure.
            if (!_cpSystem.SystemDB.DBGUI.WriteFrames(copy))
            {
                return QuarorioResultFactory.GetCustomError("Failed to store copy in DB!");
            }
            if (!_cpSystem.SystemDB.DBGUI.WriteJob(copy))
            {
                return QuarorioResultFactory.GetCustomError("Failed to store copy in DB!");
            }

            // For Duplicates with HOD we are not print the job right away
            if (!isDuplicateJobUseCase || (isDuplicateJobUseCase && !_cpSystem.SystemDefaults.IsHoldOnDuplicateOn))
            {
                // The condition equals "not (duplicate and hold-on-duplicate)", mirroring the
                // state choice made earlier.
                if (!_cpSystem.SystemDB.DBGUI.PrintJob(copy.ID))
                {
                    return QuarorioResultFactory.GetCustomError("Failed to print job copy!");
                }
            }

            // oldJobName was captured before the name could be cleared, so the protocol records
            // the name the copy had on entry.
            string emails = string.Format(Resources.JobProtocoll_ReprintFrom, oldJobName);
            _cpSystem.SystemDB.DBGUI.SetJobProtocolEntry(copy.ID, QuarorioResultFactory.GetSuccess(emails), DateTime.Now);

            // frameIndex counts only IFrame children of the copy and pairs them with frames by
            // position. For example, copy children [Frame, X, Frame] use frames[0] and frames[1],
            // so frames must list the source frames in the same order.
            int frameIndex = 0;
            for (int i = 0; i < copy.ReadOnlyChildsList.Count; i++)
            {
                if (copy.ReadOnlyChildsList[i] is IFrame)
                {
                    IFrame frame = frames[frameIndex];
                    ++frameIndex;
                    IFrame copyFrame = (IFrame)copy.ReadOnlyChildsList[i];
                    // j walks the source frame's children and is reused on the copy frame's
                    // children below, so both frames need the same child order.
                    for (int j = 0; j < frame.ReadOnlyChildsList.Count; j++)
                    {
                        if (frame.ReadOnlyChildsList[j] is IImage)
                        {
                            byte[] rawPreview = null;
                            int resultCode = 0;
                            if (isDuplicateJobUseCase)
                            {
                                // Linear search over the replaced-ID map for the entry whose value
                                // is this frame's ID; a miss leaves Guid.Empty and ends in an
                                // error.
                                Guid originalFrameId = Guid.Empty;
                                // copy version case: the source image's id is the key in 'ReplacedIDs' so we may not use a reverses search
                                foreach (KeyValuePair<Guid, Guid> replacedID in jobReplaceIDs)
                                {
                                    if(replacedID.Value.Equals(frame.ID))
                                    {
                                        originalFrameId = replacedID.Key;
                                        break;
                                    }
                                }
                                if (originalFrameId != Guid.Empty)
                                {
                                    if (!_cpSystem.SystemDB.DBCommon.GetPreview(originalFrameId, out rawPreview, out resultCode))
                                    {
                                        return QuarorioResultFactory.GetCustomError("Failed to get preview of the job!");
                                    }   
                                }
                                else
                                {
                                    return QuarorioResultFactory.GetCustomError("Failed to get source frame for preview of the job!");
                                }
                            }
                            else
                            {
                                // Without duplication the preview is read directly under the
                                // source frame's ID.
                                if (!_cpSystem.SystemDB.DBCommon.GetPreview(frame.ID, out rawPreview, out resultCode))
                                {
                                    return QuarorioResultFactory.GetCustomError("Failed to make preview of the job copy!");
                                }
                            }

                            if (resultCode == 0) // no preview available => create a new one
                            {
                                var rawImage = copyFrame.ReadOnlyChildsList[j] as IImage;
                                if (rawImage == null)
                                {
                                    return QuarorioResultFactory.GetCustomError("Image is null");
                                }

                                string imageTreeXml;
                                result = _cpSystem.JobAccessor.GetImageTreeXml(rawImage, out imageTreeXml);
                                if (!result.Succeeded)
                                {
                                    return result;
                                }
                                // A new pair of database accessors is created; the common one is
                                // handed to the preview maker below.
                                IDbGUI sqlGUI = null;
                                IDbCommon sqlCommon = null;
                                _cpSystem.SystemCreatorNewDB(ref sqlGUI, ref sqlCommon);

                                // The preview is built from the copy image's ID, its image tree
                                // XML and its page number; a failed run returns its result.
                                RawPreviewMaker rpm = new RawPreviewMaker(_cpSystem, rawImage.ID, imageTreeXml, rawImage.PageNumber);
                                result = rpm.Run(_cpSystem.SyncManager, sqlCommon);
                                if (!result.Succeeded)
                                {
                                    return result;
                                }
                            }
                            else
                            {
                                // The existing preview is stored under the copy frame's ID with
                                // the same result code. A frame holding several images therefore
                                // sets it once per image.
                                if (!_cpSystem.SystemDB.DBCommon.SetPreview(copyFrame.ID, rawPreview, resultCode))
                                {
                                    return QuarorioResultFactory.GetCustomError("Set preview failed");
                                }
                            }
                        }
                    }
                }
            }

            // Reached only after every frame and image has been handled without an early return.
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
