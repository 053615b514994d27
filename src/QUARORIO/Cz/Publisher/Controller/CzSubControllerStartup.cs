/*
 * Performs the startup exchange and, on success, rebuilds the dispatcher's pending work from the
 * GalvaFen database. Preprocessing sends the serial number and version. Postprocessing resets the
 * tickets timestamp token, registers a frame task for each stored image, and re-derives job-ticket
 * states from the stored file and image records. It then replays stored cancel and delete command
 * tickets and queues a full workflow update, an alive task and downloads for downloadable files.
 * Exceptions during image and ticket registration are logged, so the later steps still run.
 * GetVersion is also used by the pairing controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.BasicTools;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.CPTypes.System;
using QUARORIO.Cz.Network.Data;
using QUARORIO.Cz.Publisher.Dispatcher;
using DTOFile = QUARORIO.CPTypes.GalvaFen.DTO.DTOFile;
using JobTicketState = QUARORIO.CPTypes.GalvaFen.JobTicketState;

namespace QUARORIO.Cz.Publisher.Controller
{
    [ComVisible(false)]
    class CzSubControllerStartup
        : CzSubControllerBase<CzStartupTask>
    {
        private const string VERSION_INFO_STR = "VersionInfo";
        private const string DB_VERSION_STR = "DbVersion";
        private const string LOW_VERSION_STR = "0.0.0.0";

        protected override bool Preprocessing(CzStartupTask task)
        {
            // Any failure while building the data object, such as reading the serial number or the
            // file version, is logged by its message and reported as false.
            try
            {
                _dataObject = new CpStartupDataObject();
                ((CpStartupDataObject)_dataObject).ColorProofSerialNumber = Environment.JCSystem.ProductInfo.SerialNumber;
                ((CpStartupDataObject)_dataObject).ColorProofVersion = GetVersion();
                return true;
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogMessage(ex.Message);
                return false;
            }
        }

        protected override bool Postprocessing(CzStartupTask task, CzResultData result)
        {
            if (result.Result != CzResult.Success)
            {
                return false;
            }
            Environment.VirtualSession.TicketsTimestampToken = 0;
            try
            {
                // Images are registered before tickets, and both run inside one try. An exception
                // during image registration therefore also skips ticket registration, but not the
                // steps after the catch.
                RegisterGalvaFenImages();
                RegisterJobTickets();
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
            CheckForNotExecutedCancelAndDeleteTickets(task);
            Environment.Dispatcher.RegisterFullWorkflowUpdate();
            Environment.Dispatcher.RegisterAliveTask();
            PrepareAllDownloadableGalvaFenFiles(task);
            return true;
        }

        /// <summary>
        /// Replays command tickets still held in the database. For each cancel or delete ticket
        /// whose target job ticket exists, it registers the matching task and passes along the
        /// command ticket's ID. Command tickets whose target is missing are left in place.
        /// </summary>
        void CheckForNotExecutedCancelAndDeleteTickets(CzStartupTask task)
        {
            List<DTOGalvaFenTicket> galvaFenTickets = new List<DTOGalvaFenTicket>();
            Environment.GalvaFenDb.GetGalvaFenCommandTickets(out galvaFenTickets);

            foreach (DTOGalvaFenTicket ticket in galvaFenTickets)
            {
                if (ticket is DTOGalvaFenCancelTicket)
                {
                    DTOGalvaFenCancelTicket galvaFenCancelTicket = (DTOGalvaFenCancelTicket)ticket;
                    DTOGalvaFenTicket jobticket = null;
                    Environment.GalvaFenDb.GetGalvaFenTicket(galvaFenCancelTicket.JobticketId, out jobticket);
                    if (jobticket != null)
                    {
                        Environment.Dispatcher.RegisterJobTicketCancelTask((DTOGalvaFenJobTicket)jobticket, galvaFenCancelTicket.ID);
                    }
                }
                if (ticket is DTOGalvaFenDeleteTicket)
                {
                    DTOGalvaFenDeleteTicket galvaFenDeleteTicket = (DTOGalvaFenDeleteTicket)ticket;
                    DTOGalvaFenTicket jobticket = null;
                    Environment.GalvaFenDb.GetGalvaFenTicket(galvaFenDeleteTicket.JobticketId, out jobticket);
                    if (jobticket != null)
                    {
                        Environment.Dispatcher.RegisterJobTicketDeleteTask((DTOGalvaFenJobTicket)jobticket, galvaFenDeleteTicket.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Registers one frame task per image, each holding a single UpdateItem, rather than one
        /// batched task.
        /// </summary>
        void RegisterGalvaFenImages()
        {
            List<DTOGalvaFenImage> galvaFenImages = null;
            Environment.GalvaFenDb.GetGalvaFenImages(out galvaFenImages);
            if (galvaFenImages != null)
            {
                foreach (DTOGalvaFenImage cdtoImage in galvaFenImages)
                {
                    var taskItems = new List<UpdateItem>();
                    taskItems.Add(new UpdateItem(cdtoImage.ID, 4));
                    Environment.Dispatcher.RegisterFrameTask(taskItems, 0);
                }
            }
        }

        /// <summary>
        /// The casts into the typed list run before the per-ticket try, so an exception there
        /// reaches the catch in Postprocessing instead.
        /// </summary>
        void RegisterJobTickets()
        {
            List<DTOGalvaFenJobTicket> galvaFenJobtickets = new List<DTOGalvaFenJobTicket>();
            List<DTOGalvaFenTicket> galvaFenTickets = new List<DTOGalvaFenTicket>();
            Environment.GalvaFenDb.GetGalvaFenJobTickets(out galvaFenTickets);
            foreach (DTOGalvaFenTicket ticket in galvaFenTickets)
            {
                galvaFenJobtickets.Add((DTOGalvaFenJobTicket)ticket);
            }

            foreach (DTOGalvaFenJobTicket jobticket in galvaFenJobtickets)
            {
                try
                {
                    // A validation error takes precedence: the processing check runs only when no
                    // file has the validation status. An exception for one ticket is logged and
                    // the loop moves on to the next.
                    if (!CheckIsJobticketStateValidationError(jobticket))
                    {
                        CheckIsJobticketStateProcessing(jobticket);
                    }
                }
                catch (Exception ex)
                {
                    Logging.Log(ex);
                }
            }
        }

        /// <summary>
        /// Marks the ticket Processing only when every linked file that resolves to a DTOFile has
        /// status 7, and its images show neither a processing error nor full completion. Files with
        /// an empty FileId or no DTOFile do not block this. For example, statuses 7 and 7 pass,
        /// while 7 and 5 do not.
        /// </summary>
        void CheckIsJobticketStateProcessing(DTOGalvaFenJobTicket jobticket)
        {
            bool jobticketStateHasTobeProcessing = true;
            List<DTOGalvaFenFile> files = new List<DTOGalvaFenFile>();
            Environment.GalvaFenDb.GetGalvaFenFilesForJobticket(jobticket.ID, out files);
            foreach (DTOGalvaFenFile file in files)
            {
                if (file.FileId != Guid.Empty)
                {
                    DTOFile dtoFile = null;
                    Environment.GalvaFenDb.GetFile(file.FileId, out dtoFile);
                    if (dtoFile != null)
                    {
                        bool statusDiffers = dtoFile.Status != 7;
                        if (statusDiffers)
                        {
                            jobticketStateHasTobeProcessing = false;
                            break;
                        }
                    }
                }
            }
            if (jobticketStateHasTobeProcessing)
            {
                if (!CheckIsProcessingErrorState(jobticket) && !CheckIsCompletedState(jobticket))
                {
                    jobticket.State = JobTicketState.Processing;
                    Environment.Dispatcher.RegisterJobStateTask(jobticket);
                }
            }
        }

        /// <summary>
        /// Checks only the images that IsMostAliveGalvaFenImageForSomePage selects. The ticket
        /// counts as completed when all of them are in state Completed, compared by enum name
        /// string. With no images it returns true, which keeps the ticket from being set to
        /// Processing.
        /// </summary>
        bool CheckIsCompletedState(DTOGalvaFenJobTicket jobticket)
        {
            bool isCompletedSate = true;
            List<DTOGalvaFenImage> galvaFenImages = new List<DTOGalvaFenImage>();
            Environment.GalvaFenDb.GetGalvaFenImagesForJobticket(out galvaFenImages, jobticket.ID);
            foreach (var image in galvaFenImages)
            {
                if (CzSubControllerImage.IsMostAliveGalvaFenImageForSomePage(image, galvaFenImages.ToArray(), false))
                {
                    if (image.State != CzImageState.Completed.ToString())
                    {
                        isCompletedSate = false;
                        break;
                    }
                }
            }
            return isCompletedSate;
        }

        /// <summary>
        /// Counterpart of CheckIsCompletedState: returns true as soon as one selected image is in
        /// state ProcessingError, and false when there are no images.
        /// </summary>
        bool CheckIsProcessingErrorState(DTOGalvaFenJobTicket jobticket)
        {
            bool isProcessingErrorSate = false;
            List<DTOGalvaFenImage> galvaFenImages = new List<DTOGalvaFenImage>();
            Environment.GalvaFenDb.GetGalvaFenImagesForJobticket(out galvaFenImages, jobticket.ID);
            foreach (var image in galvaFenImages)
            {
                if (CzSubControllerImage.IsMostAliveGalvaFenImageForSomePage(image, galvaFenImages.ToArray(), false))
                {
                    if (image.State == CzImageState.ProcessingError.ToString())
                    {
                        isProcessingErrorSate = true;
                        break;
                    }
                }
            }
            return isProcessingErrorSate;
        }

        /// <summary>
        /// At the first file whose DTOFile status is 6, sets ValidationFailed, registers a state
        /// task and stops, so at most one task is registered per ticket. Returns whether that
        /// happened.
        /// </summary>
        bool CheckIsJobticketStateValidationError(DTOGalvaFenJobTicket jobticket)
        {
            bool jobticketIsInErrorState = false;
            List<DTOGalvaFenFile> files = new List<DTOGalvaFenFile>();
            Environment.GalvaFenDb.GetGalvaFenFilesForJobticket(jobticket.ID, out files);
            foreach (DTOGalvaFenFile file in files)
            {
                if (file.FileId != Guid.Empty)
                {
                    DTOFile dtoFile = null;
                    Environment.GalvaFenDb.GetFile(file.FileId, out dtoFile);
                    if (dtoFile != null)
                    {
                        if (dtoFile.Status == 6)
                        {
                            jobticketIsInErrorState = true;
                            jobticket.State = CPTypes.GalvaFen.JobTicketState.ValidationFailed;
                            Environment.Dispatcher.RegisterJobStateTask(jobticket);
                            break;
                        }
                    }
                }
            }
            return jobticketIsInErrorState;
        }

        public override string ToString()
        {
            return "Startup";
        }

        /// <summary>
        /// Reads the file version of the executing assembly from its location on disk. The two out
        /// flags are discarded.
        /// </summary>
        public static string GetVersion()
        {
            Assembly assem = Assembly.GetExecutingAssembly();
            bool jobTicketIsArchived = false;
            bool PDF = false;
            return global::BasicTools.NativeOSCalls.GetFileVersionEasy(assem.Location, out jobTicketIsArchived, out PDF);
        }

        void PrepareAllDownloadableGalvaFenFiles(CzStartupTask task)
        {
            List<Guid> galvaFenFiles;
            Environment.GalvaFenDb.GetDownloadableGalvaFenFiles(out galvaFenFiles);
            // The null-conditional call skips registration when the database returns a null list.
            galvaFenFiles?.ForEach(id => Environment.Dispatcher.RegisterDownloadTask(id));
        }
    }
}
