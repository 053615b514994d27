/*
 * Handles a delete command for a job ticket. It cancels the related jobs and, on success, removes
 * the ticket, its file and image records, and each file's hotfolder directory. Success is passed
 * between the two hooks by setting the ticket state to Error. On failure the state becomes
 * CommandFailed with the cancel-not-possible message, which the base hook packages as a status
 * update. Unlike cancel, Postprocessing does not call the base, so the ticket is not written back
 * before it is deleted. The command ticket is removed only when its ID is non-empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.Cz.Network.Data;
using QUARORIO.Cz.Publisher.Dispatcher;
using QUARORIO.Localized.Resources.Properties;
using System;
using BasicTools.Logging;

namespace QUARORIO.Cz.Publisher.Controller
{
    [ComVisible(false)]
    class CzSubControllerJobTicketDelete
        : CzSubControllerJobState<CzJobTicketDeleteTask>
    {

        protected override bool Preprocessing(CzJobTicketDeleteTask task)
        {
            if (CancelAllRelatedCP05Jobs(task))
            {
                // Error is the success marker that Postprocessing checks, and it is also the state
                // sent in the status update.
                task.Jobticket.State = JobTicketState.Error;
                List<QUARORIO.CPTypes.GalvaFen.DTO.DTOGalvaFenFile> galvaFenFiles = new List<QUARORIO.CPTypes.GalvaFen.DTO.DTOGalvaFenFile>();
                Environment.GalvaFenDb.GetGalvaFenFilesForJobticket(task.Jobticket.ID, out galvaFenFiles);
                foreach (QUARORIO.CPTypes.GalvaFen.DTO.DTOGalvaFenFile file in galvaFenFiles)
                {
                    Environment.DownloadQueue.Stop(file.ID);
                }
            }
            else
            {
                task.JobticketMessage = Resources.CzSubControllerJobTicketCancel_CancelNotPossible;
                task.Jobticket.State = QUARORIO.CPTypes.GalvaFen.JobTicketState.CommandFailed;
            }
            return base.Preprocessing(task);
        }

        protected override bool Postprocessing(CzJobTicketDeleteTask task, CzResultData result)
        {
            // Only a successful cancel leads to deletion. A CommandFailed ticket keeps all of its
            // records and folders.
            if (task.Jobticket.State == QUARORIO.CPTypes.GalvaFen.JobTicketState.Error)
            {
                DeleteGalvaFenFiles(task);
                DeleteGalvaFenImages(task);
                DeleteGalvaFenJobticket(task);
            }
            if (task.CommandTicketId != System.Guid.Empty)
            {
                Environment.GalvaFenDb.RemoveGalvaFenTicket(task.CommandTicketId);
            }
            // Returns true whether or not anything was deleted.
            return true;
        }

        public override string ToString()
        {
            return "Delete JobTicket";
        }

        void DeleteGalvaFenFiles(CzJobTicketDeleteTask task)
        {
            List<QUARORIO.CPTypes.GalvaFen.DTO.DTOGalvaFenFile> galvaFenFiles = new List<QUARORIO.CPTypes.GalvaFen.DTO.DTOGalvaFenFile>();
            Environment.GalvaFenDb.GetGalvaFenFilesForJobticket(task.Jobticket.ID, out galvaFenFiles);
            // The hotfolder root is resolved once. Each file's directory is named after its file
            // ID, for example root/file.ID.
            string galvaFenFolderPath = Path.Combine(QUARORIO.BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(), GalvaFenConstants.GalvaFenHotfolderPath);
            foreach (QUARORIO.CPTypes.GalvaFen.DTO.DTOGalvaFenFile file in galvaFenFiles)
            {
                // The database record is removed before the directory. A failed directory delete
                // is only logged, so one locked folder does not stop the remaining files from
                // being processed.
                Environment.GalvaFenDb.RemoveGalvaFenFile(file.ID);
                string galvaFenDirectoryPath = Path.Combine(galvaFenFolderPath, file.ID.ToString());
                try
                {
                    if (Directory.Exists(galvaFenDirectoryPath))
                    {
                        // The recursive delete also removes the folder's contents; without true, a
                        // non-empty folder would throw.
                        Directory.Delete(galvaFenDirectoryPath, true);
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            }
        }

        void DeleteGalvaFenImages(CzJobTicketDeleteTask task)
        {
            List<QUARORIO.CPTypes.GalvaFen.DTO.DTOGalvaFenImage> galvaFenImages = new List<QUARORIO.CPTypes.GalvaFen.DTO.DTOGalvaFenImage>();
            Environment.GalvaFenDb.GetGalvaFenImagesForJobticket(out galvaFenImages, task.Jobticket.ID);
            foreach (QUARORIO.CPTypes.GalvaFen.DTO.DTOGalvaFenImage image in galvaFenImages)
            {
                Environment.GalvaFenDb.RemoveGalvaFenImage(image.ID);
            }
        }

        void DeleteGalvaFenJobticket(CzJobTicketDeleteTask task)
        {
            Environment.GalvaFenDb.RemoveGalvaFenTicket(task.Jobticket.ID);
        }
    }
}
