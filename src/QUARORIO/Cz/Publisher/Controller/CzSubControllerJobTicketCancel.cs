/*
 * Handles a cancel command for a job ticket. It cancels the related jobs, then reports the ticket
 * either as Archived with its downloads stopped, or as CommandFailed with an explanatory message,
 * reusing the base job-state packaging and persistence. The stored command ticket is removed in
 * every case. File records are marked Cancelled only when the ticket ended up Archived.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.Cz.Network.Data;
using QUARORIO.Cz.Publisher.Dispatcher;
using QUARORIO.Localized.Resources.Properties;
using System.Collections.Generic;

namespace QUARORIO.Cz.Publisher.Controller
{
    [ComVisible(false)]
    class CzSubControllerJobTicketCancel
        : CzSubControllerJobState<CzJobTicketCancelTask>
    {
        protected override bool Preprocessing(CzJobTicketCancelTask task)
        {
            // The state is set before base.Preprocessing is called, because the base copies
            // task.Jobticket.State into the outgoing status update.
            if (CancelAllRelatedCP05Jobs(task))
            {
                task.Jobticket.State = JobTicketState.Archived;
                List<DTOGalvaFenFile> galvaFenFiles = new List<DTOGalvaFenFile>();
                Environment.GalvaFenDb.GetGalvaFenFilesForJobticket(task.Jobticket.ID, out galvaFenFiles);
                foreach (DTOGalvaFenFile file in galvaFenFiles)
                {
                    Environment.DownloadQueue.Stop(file.ID);
                }
            }
            else
            {
                task.JobticketMessage = Resources.CzSubControllerJobTicketCancel_CancelNotPossible;
                task.Jobticket.State = JobTicketState.CommandFailed;
            }
            return base.Preprocessing(task);
        }

       protected override bool Postprocessing(CzJobTicketCancelTask task, CzResultData result)
        {
            // Archived serves as the marker that cancellation succeeded in Preprocessing. When the
            // state is CommandFailed, the file records are left as they are.
            if (task.Jobticket.State == JobTicketState.Archived)
            {
                SetGalvaFenFilesState(task);
            }
            Environment.GalvaFenDb.RemoveGalvaFenTicket(task.CommandTicketId);
            return base.Postprocessing(task, result);
        }

        public override string ToString()
        {
            return "Cancel JobTicket";
        }

        /// <summary>
        /// Reloads the ticket's file records and writes each one back with the Cancelled transfer
        /// state.
        /// </summary>
        void SetGalvaFenFilesState(CzJobTicketCancelTask task)
        {
            List<DTOGalvaFenFile> files = new List<DTOGalvaFenFile>();
            Environment.GalvaFenDb.GetGalvaFenFilesForJobticket(task.Jobticket.ID, out files);
            foreach (DTOGalvaFenFile file in files)
            {
                file.State = TransferState.Cancelled;
                Environment.GalvaFenDb.AddOrUpdateGalvaFenFile(file);
            }
        }
    }
}
