/*
 * Shared controller for job-ticket state tasks. The preprocessing hook turns the task's ticket
 * into one CpJobticketStatusUpdate inside a new CpProcessingDataObject and stores it in the
 * inherited _dataObject field. The postprocessing hook writes the ticket back to the GalvaFen
 * database. The generic parameter lets the cancel, create and delete controllers reuse both hooks
 * by calling base after adjusting task.Jobticket, so the state and message they set are what get
 * packaged. CancelAllRelatedCP05Jobs is a helper for those subclasses: it maps a ticket's images
 * to distinct job IDs and cancels each one.
 */
using System;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.Cz.Network.Data;
using QUARORIO.Cz.Publisher.Dispatcher;
using QUARORIO.Localized.Resources.Properties;
using System.Collections.Generic;

namespace QUARORIO.Cz.Publisher.Controller
{
    [ComVisible(false)]
    class CzSubControllerJobState<T> : CzSubControllerBase<T> where T : CzJobStateTask
    {

        /// <summary>
        /// Always returns true. The data object is built unconditionally, so task.Jobticket must be
        /// non-null here, or the property reads in PrepareDifferentDataForSending throw.
        /// </summary>
        protected override bool Preprocessing(T task)
        {
            PrepareDifferentDataForSending(task);
            return true;
        }

        /// <summary>
        /// Ignores the result argument and stores the ticket whatever it holds. It still returns
        /// true when task.Jobticket is null, in which case nothing is written.
        /// </summary>
        protected override bool Postprocessing(T task, CzResultData result)
        {
            SetGalvaFenJobticketState(task);
            return true;
        }

        public override string ToString()
        {
            return "Job State";
        }

        /// <summary>
        /// Replaces any earlier _dataObject, so each call packages exactly one status update, for
        /// this task's ticket.
        /// </summary>
        void PrepareDifferentDataForSending(CzJobStateTask task)
        {
            CpJobticketStatusUpdate jobticketStatusUpdate = new CpJobticketStatusUpdate();
            jobticketStatusUpdate.CzJobticketId = task.Jobticket.ID;
            jobticketStatusUpdate.NewStatus = GetCzJobticketState(task.Jobticket.State);
            jobticketStatusUpdate.Message = task.JobticketMessage;
            _dataObject = new CpProcessingDataObject();
            ((CpProcessingDataObject)_dataObject).JobticketStatusUpdates.Add(jobticketStatusUpdate);
        }

        /// <summary>
        /// Translates the local JobTicketState into the network enum one case at a time. The names
        /// match except ValidationFailed, which becomes ValidationError. A state not listed here
        /// falls through and returns the enum's zero value, because prepToSend starts at 0.
        /// </summary>
        CzJobTicketState GetCzJobticketState(JobTicketState jobTicketState)
        {
            CzJobTicketState prepToSend = 0;
            switch (jobTicketState)
            {
                case JobTicketState.Incoming:
                    prepToSend = CzJobTicketState.Incoming;
                    break;
                case JobTicketState.IncomingSleep:
                    prepToSend = CzJobTicketState.IncomingSleep;
                    break;
                case JobTicketState.Processing:
                    prepToSend = CzJobTicketState.Processing;
                    break;
                case JobTicketState.Processed:
                    prepToSend = CzJobTicketState.Processed;
                    break;
                case JobTicketState.Archived:
                    prepToSend = CzJobTicketState.Archived;
                    break;
                case JobTicketState.Error:
                    prepToSend = CzJobTicketState.Error;
                    break;
                case JobTicketState.WaitForApproval:
                    prepToSend = CzJobTicketState.WaitForApproval;
                    break;
                case JobTicketState.DownloadErrors:
                    prepToSend = CzJobTicketState.DownloadErrors;
                    break;
                case JobTicketState.ValidationFailed:
                    prepToSend = CzJobTicketState.ValidationError;
                    break;
                case JobTicketState.ProcessingError:
                    prepToSend = CzJobTicketState.ProcessingError;
                    break;
                case JobTicketState.CommandFailed:
                    prepToSend = CzJobTicketState.CommandFailed;
                    break;
            }
            return prepToSend;
        }

        /// <summary>
        /// AddOrUpdate lets the same call insert a ticket seen for the first time and overwrite the
        /// stored state of one that already exists.
        /// </summary>
        void SetGalvaFenJobticketState(CzJobStateTask task)
        {
            if (task.Jobticket != null)
            {
                Environment.GalvaFenDb.AddOrUpdateGalvaFenTicket(task.Jobticket);
            }
        }

        /// <summary>
        /// Collects the distinct job IDs first and cancels them afterwards, so a job shared by
        /// several frames is cancelled only once. Returns false if any single cancel fails, but it
        /// still tries the remaining jobs. With no images it returns true without cancelling
        /// anything.
        /// </summary>
        internal bool CancelAllRelatedCP05Jobs(CzJobStateTask task)
        {
            bool cancelSuccessfully = true;
            List<DTOGalvaFenImage> galvaFenImages = new List<DTOGalvaFenImage>();
            Environment.GalvaFenDb.GetGalvaFenImagesForJobticket(out galvaFenImages, task.Jobticket.ID);
            List<Guid> jobsForCancel = new List<Guid>();
            foreach (DTOGalvaFenImage galvaFenImage in galvaFenImages)
            {
                Guid jobId = Guid.Empty;
                Environment.JCSystem.Db.DBGUI.GetJobIdFromFrame(galvaFenImage.FrameId, out jobId);

                // Guid.Empty means no job was found for the frame. Contains keeps the list free of
                // duplicates; for example, three images on frames of job A yield one entry.
                if (jobId != Guid.Empty && !jobsForCancel.Contains(jobId))
                {
                    jobsForCancel.Add(jobId);
                }
            }
            foreach (var job in jobsForCancel)
            {
                if (!Environment.JCSystem.Db.DBGUI.CancelJob(job))
                {
                    cancelSuccessfully = false;
                }
            }
            return cancelSuccessfully;
        }
    }
}
