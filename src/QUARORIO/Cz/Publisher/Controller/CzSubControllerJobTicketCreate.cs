/*
 * Turns an incoming job-ticket creation command into a stored ticket and its file records, then
 * queues a download for each file. Preprocessing builds a DTOGalvaFenJobTicket only when no ticket
 * with that ID exists and the named workflow is found, and only in that case does it go through
 * the base hook that packages an Incoming status. Postprocessing checks whether task.Jobticket is
 * set to decide whether to save the files and register their downloads.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.Cz.Network.Data;
using QUARORIO.Cz.Publisher.Dispatcher;

namespace QUARORIO.Cz.Publisher.Controller
{
    [ComVisible(false)]
    class CzSubControllerJobTicketCreate
        : CzSubControllerJobState<CzJobTicketCreateTask>
    {
        protected override bool Preprocessing(CzJobTicketCreateTask task)
        {
            CzJobTicketCreateTask cz_Task = task;
            // A null task is the only case that is reported as a failure.
            if (cz_Task == null)
            {
                return false;
            }

            DTOGalvaFenTicket jobticket = null;
            Environment.GalvaFenDb.GetGalvaFenTicket(cz_Task.CzJobticket.JobticketId, out jobticket);
            // An existing ticket with this ID is neither rebuilt nor packaged; the method just
            // returns true.
            if (jobticket == null)
            {
                DTOGalvaFenJobTicket dtoGalvaFenJobticket = new DTOGalvaFenJobTicket();
                dtoGalvaFenJobticket.ID = cz_Task.CzJobticket.JobticketId;

                DTOGalvaFenItem workFlow = null;
                Environment.GalvaFenDb.GetGalvaFenWorkflowByName(cz_Task.CzJobticket.WorkflowName, out workFlow);
                // If the workflow name is not found, the method still returns true, without
                // assigning task.Jobticket or a data object.
                if (workFlow != null)
                {
                    dtoGalvaFenJobticket.WorkflowId = ((DTOGalvaFenWorkflow)workFlow).WorkflowId;
                    dtoGalvaFenJobticket.WorkflowName = cz_Task.CzJobticket.WorkflowName;
                    dtoGalvaFenJobticket.Backlink = cz_Task.CzJobticket.BacklinkUrl;
                    dtoGalvaFenJobticket.GalvaFenUserName = cz_Task.CzJobticket.GalvaFenUserName;
                    dtoGalvaFenJobticket.GalvaFenLabelInfo = cz_Task.CzJobticket.GalvaFenLabelInfo;
                    dtoGalvaFenJobticket.Created = DateTime.Now;
                    // The state is set to Incoming after the assignment so that the base hook
                    // sends that state.
                    cz_Task.Jobticket = dtoGalvaFenJobticket;
                    cz_Task.Jobticket.State = JobTicketState.Incoming;

                    return base.Preprocessing(task);
                }
                return true;

            }

            return true;

        }

        protected override bool Postprocessing(CzJobTicketCreateTask task, CzResultData result)
        {
            // The base call runs first, so the ticket is stored before the file records that carry
            // its ID. Its return value is ignored, and this method always returns true.
            base.Postprocessing(task, result);
            if (task.Jobticket != null)
            {
                foreach (CzFile cz_File in task.CzJobticket.Files)
                {
                    SaveGalvaFenFileToDB(cz_File, task.CzJobticket.JobticketId);
                    Environment.Dispatcher.RegisterDownloadTask(cz_File.ImageId);
                }
            }
            return true;
        }

        public override string ToString()
        {
            return "Create JobTicket";
        }

        /// <summary>
        /// Each file starts as NotDownloaded, with its checksum, size and name taken from the
        /// command. A null Pages list leaves Context.Pages untouched.
        /// </summary>
        void SaveGalvaFenFileToDB(CzFile cz_File, Guid galvaFenTicketId)
        {
            DTOGalvaFenFile file = new DTOGalvaFenFile();
            file.GalvaFenTicketId = galvaFenTicketId;
            file.ID = cz_File.ImageId;
            file.State = TransferState.NotDownloaded;
            file.Checksum = cz_File.CheckSum;
            file.TotalSize = cz_File.TotalSize;
            file.FileName = cz_File.FileName;
            if (cz_File.Pages != null)
            {
                file.Context.Pages.AddRange(cz_File.Pages);
            }
            Environment.GalvaFenDb.AddOrUpdateGalvaFenFile(file);
        }
    }
}
