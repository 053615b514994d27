/*
 * Downloads single files from the GalvaFen server by overriding hooks of the Download base class.
 * The base class receives the database, the session and a retry limit read from the
 * CzDownloadRetry setting, with 0 as the default. When a file finishes, it is added to the
 * database as a downloaded file and linked to its GalvaFen file entry. When all files of a ticket
 * finish, processing of the files starts and the job ticket goes to READY, or to an error state if
 * its workflow no longer exists. A failed ticket transfer removes the file entries and marks the
 * job ticket as an error. Retries are queued as new download tasks, and state changes are sent as
 * CzJobStateTask items on the dispatcher.
 */
using QUARORIO.Cz.Network;
using System;
using System.Collections.Generic;
using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.Cz.Publisher.Dispatcher;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.JobCreator.Common;
using BasicTools.Logging;
namespace QUARORIO.Cz.Publisher.Controller
{
    [LogAttribute("GalvaFen")]
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class CzSubControllerDownload : Download
    {

		#region Fields

        IControllerEnvironment _env;

        /// <summary>
        /// Holds the last progress value passed to FileTransferProcess and is read through
        /// ProcessCount.
        /// </summary>
        int _process;

        #endregion

        #region Properties

        public int ProcessCount { get { return _process ; } }
        #endregion

        #region Cons
		
        public CzSubControllerDownload(IControllerEnvironment env):base(env.GalvaFenDb, env.VirtualSession, ConfigReader.ReadIntFromConfig("CzDownloadRetry", 0))
        {
            _env = env;
        }
		#endregion
		
		#region Methods

        protected override string GetCheckSum(Network.Data.CzResultData data, DTOGalvaFenFile galvaFenFile)
        {
            // The expected checksum comes from the stored file entry; the response data is not
            // consulted.
            return galvaFenFile.Checksum;
        }

        protected override void RetryTransfer()
        {
            // A retry is a new task for the same FileId, with its count one higher than the
            // current one.
            CzDownloadTask task = new CzDownloadTask(_env, FileId);
            task.RetryCount = RetryCount + 1;
            _env.Dispatcher.RegisterTask(task);
        }

        protected override void TicketFilesTransferFailed(Guid galvaFenTicketId, List<DTOGalvaFenFile> relatedGalvaFenFiles)
        {            
            DTOGalvaFenTicket ticket;
            _env.GalvaFenDb.GetGalvaFenTicket(galvaFenTicketId, out ticket);
            
            foreach (DTOGalvaFenFile file in relatedGalvaFenFiles)
            {
                // File entries are removed before the ticket is examined, so they are deleted even
                // if no ticket is found.
                _env.GalvaFenDb.RemoveFileEntryFromDatabase(file.FileId);
            }

            if (ticket != null)
            {
                DTOGalvaFenJobTicket jt = ticket as DTOGalvaFenJobTicket;

                if (jt != null)
                {
                    // The error state is set on the ticket object and then reported through a job
                    // state task.
                    jt.State = JobTicketState.STATE_ERROR_CREATED;
                    CzJobStateTask jobTask = new CzJobStateTask(_env);
                    jobTask.Jobticket = jt;
                    _env.Dispatcher.RegisterTask(jobTask);
                }

            }
        }

       protected override void TicketFilesTransferFinished(Guid galvaFenTicketId, List<DTOGalvaFenFile> relatedGalvaFenFiles)
        {          
            // Mark file download as finished in the database
            DTOGalvaFenTicket ticket;
            _env.GalvaFenDb.GetGalvaFenTicket(galvaFenTicketId, out ticket);

            if (ticket != null)
            {
                DTOGalvaFenJobTicket jt = ticket as DTOGalvaFenJobTicket;
                
                if (jt != null)
                {
                    DTOGalvaFenItem item = null;
                    // The job ticket's workflow must still exist before its files are handed on
                    // for processing.
                    _env.GalvaFenDb.GetGalvaFenWorkflowByWorkflowID(jt.WorkflowId, out item);

                    if (item != null)
                    {
                        foreach (DTOGalvaFenFile file in relatedGalvaFenFiles)
                        {
                            _env.GalvaFenDb.StartProcessingDownloadedFile(file.FileId);
                        }

                        jt.State = JobTicketState.STATE_READY;
                        CzJobStateTask task = new CzJobStateTask(_env);
                        task.Jobticket = jt;
                        _env.Dispatcher.RegisterTask(task);
                    }
                    else
                    {
                        // With the workflow gone, the files are never started and the job ticket
                        // is reported as an error with a localized message.
                        jt.State = JobTicketState.STATE_ERROR_CREATED;
                        CzJobStateTask task = new CzJobStateTask(_env);
                        task.Jobticket = jt;
                        task.JobticketMessage = Localized.Resources.Properties.Resources.CzSubControllerDownload_WorkflowDeleted;
                        _env.Dispatcher.RegisterTask(task);
                    }
                }

            }
        }

        protected override bool FileTransferFinished()
        {
            string filePath = GetLocalFilePath(_galvaFenFile.ID, _galvaFenFile.FileName);
            DTOFile file = new DTOFile()
            {
                ID = Guid.NewGuid(),
                FilePathName = filePath,
                Created = DateTime.Now,
                LastModified = DateTime.Now,
                Status = 0,
                Url = filePath
            };

            // If the database insert fails, false is returned and the GalvaFen file entry keeps
            // its previous FileId.
            if (!_env.GalvaFenDb.AddDownloadedGalvaFenFileToDataBase(file))
            {
                return false;
            }
            // The GalvaFen file entry is linked to the new local file ID before it is saved.
            _galvaFenFile.FileId = file.ID;
            _env.GalvaFenDb.AddOrUpdateGalvaFenFile(_galvaFenFile);

            return true;
        }
       
        protected override void FileTransferProcess(int process)
        {
            _process = process;
        }

        /// <summary>
        /// A connection failure for a ticket needs no handling here.
        /// </summary>
        protected override void TicketConnectionFailed(Guid galvaFenTicketId)
        {
        }
		
		#endregion
    }
}
