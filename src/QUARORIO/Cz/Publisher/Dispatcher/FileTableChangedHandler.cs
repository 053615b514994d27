using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.Db;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// This Class handles the file updates and sets the state of the
    /// jobtickets whose files are processed or failed.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    class FileTableChangedHandler
    {
        private const int FileStatusProcessError = 6;
        private const int FileStatusProcessed = 7;

        private IDbGalvaFen _db;

        private UpdateItem[] _updateItems;

        private List<DTOGalvaFenJobTicket> _updatedJobtickets;        
        
        /// <summary>
        /// Constructor of class
        /// </summary>
        /// <param name="fileItems"></param>
        /// <param name="db"></param>
        internal FileTableChangedHandler(UpdateItem[] fileItems, IDbGalvaFen db)
        {
            _updateItems = fileItems;
            _db = db;
            _updatedJobtickets = new List<DTOGalvaFenJobTicket>();
        }

        public List<DTOGalvaFenJobTicket> UpdatedJobtickets
        {
            get { return _updatedJobtickets; }
            set { _updatedJobtickets = value; }
        }

        /// <summary>
        /// Each item is handled on its own, so one ticket can be added to UpdatedJobtickets several
        /// times, once per changed file.
        /// </summary>
        public void ProcessUpdateItems()
        {
            foreach (UpdateItem item in _updateItems)
            {
                ProcesFileUpdate(item.ID);
            }
        }

        private void ProcesFileUpdate(Guid fileId)
        {
            // get the jobticket which contains this file
            DTOGalvaFenTicket ticket = _db.GetGalvaFenTicketForFile(fileId);

            if (ticket == null)
            {
                return;
            }

            // This cast throws if the ticket stored for the file is not a job ticket.
            DTOGalvaFenJobTicket jobticket = (DTOGalvaFenJobTicket)ticket;

            // check if files are uploading
            if (jobticket.State != JobTicketState.FilesUploading)
            {
                return;
	        }

            // get the files of this jobticket
            List<DTOGalvaFenFile> files = new List<DTOGalvaFenFile>();
            _db.GetGalvaFenFilesForJobticket(jobticket.ID, out files);

            if (files.Count <= 0)
            {
                // jobticket has no files
                return;
            }

            bool isReady = true;
            bool hasError = false;
            // get all the files by id
            foreach (DTOGalvaFenFile galvaFenFile in files)
            {
                DTOFile file = null;
                _db.GetFile(galvaFenFile.FileId, out file);
                
                // check the files
                if (file == null || file.Status != FileStatusProcessed)
                {
                    isReady = false;
                }

                if (file != null && file.Status == FileStatusProcessError)
                {
                    hasError = true;
                }
            }

            // Both flags can be false, leaving the ticket unchanged. A processed status and an
            // error status never both hold for one file, so the two branches stay exclusive here.
            if (isReady)
            {
                jobticket.State = JobTicketState.FilesUploaded;
                
                this._updatedJobtickets.Add(jobticket);
            }

            if (hasError)
            {
                jobticket.State = JobTicketState.FilesError;
                
                this._updatedJobtickets.Add(jobticket);
            }
        }
    }
}
