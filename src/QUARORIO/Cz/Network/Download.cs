using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.Cz.Network.Data;
using QUARORIO.Db;

namespace QUARORIO.Cz.Network
{
    /// <summary>
    /// Downloads one GalvaFen file of a ticket into the GalvaFen download folder and checks its
    /// checksum. A failed download is retried (RetryTransfer) until the retry limit is reached;
    /// then the file is marked failed and the ticket's files are reported (TicketFilesTransferFailed).
    /// When the last file of a ticket is complete, TicketFilesTransferFinished gets them all.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class Download
    {
        private readonly IDbGalvaFen _db;
        private readonly ICommunicationSession _session;
        private readonly int _maxRetry;
        private volatile bool _cancelled;

        /// <summary>The file entry being downloaded; set by Execute.</summary>
        protected DTOGalvaFenFile _galvaFenFile;

        protected Download(IDbGalvaFen db, ICommunicationSession session, int maxRetry)
        {
            _db = db;
            _session = session;
            _maxRetry = maxRetry;
        }

        /// <summary>Id of the GalvaFen file entry to download.</summary>
        public Guid FileId { get; set; }

        /// <summary>How often the download of this file has been tried again.</summary>
        public int RetryCount { get; set; }

        public void Cancel()
        {
            _cancelled = true;
        }

        /// <summary>
        /// Where the downloaded file is kept: its own folder (named after the file entry) below the
        /// GalvaFen download folder.
        /// </summary>
        protected string GetLocalFilePath(Guid galvaFenFileId, string fileName)
        {
            return Path.Combine(QUARORIO.BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(),
                GalvaFenConstants.GalvaFenHotfolderPath, galvaFenFileId.ToString(), Path.GetFileName(fileName));
        }

        public void Execute()
        {
            if (!_db.GetGalvaFenFile(FileId, out _galvaFenFile) || _galvaFenFile == null)
                return;

            Guid ticketId = _galvaFenFile.GalvaFenTicketId;
            string localPath = GetLocalFilePath(_galvaFenFile.ID, _galvaFenFile.FileName);
            Directory.CreateDirectory(Path.GetDirectoryName(localPath));

            _galvaFenFile.State = TransferState.InProgress;
            _db.AddOrUpdateGalvaFenFile(_galvaFenFile);

            CzResultData result = _session.Download(FileId, localPath, FileTransferProcess, () => _cancelled);
            if (_cancelled)
                return;

            if (result.Result == CzResult.ERROR || result.Result == CzResult.OFFLINE)
            {
                _galvaFenFile.State = TransferState.NotDownloaded;
                _db.AddOrUpdateGalvaFenFile(_galvaFenFile);
                TicketConnectionFailed(ticketId);
                RetryOrFail(ticketId);
                return;
            }

            string expected = GetCheckSum(result, _galvaFenFile);
            if (result.Result != CzResult.Success || !File.Exists(localPath) ||
                (!string.IsNullOrEmpty(expected) && !string.Equals(expected, Utility.Checksum.GetChecksumForFile(localPath), StringComparison.OrdinalIgnoreCase)))
            {
                RetryOrFail(ticketId);
                return;
            }

            _galvaFenFile.State = TransferState.DownloadComplete;
            _db.AddOrUpdateGalvaFenFile(_galvaFenFile);
            if (!FileTransferFinished())
            {
                RetryOrFail(ticketId);
                return;
            }

            List<DTOGalvaFenFile> ticketFiles;
            _db.GetGalvaFenFilesForJobticket(ticketId, out ticketFiles);
            if (ticketFiles != null && ticketFiles.All(f => f.State == TransferState.DownloadComplete))
            {
                TicketFilesTransferFinished(ticketId, ticketFiles);
            }
        }

        private void RetryOrFail(Guid ticketId)
        {
            if (RetryCount < _maxRetry)
            {
                _galvaFenFile.State = TransferState.NotDownloaded;
                _db.AddOrUpdateGalvaFenFile(_galvaFenFile);
                RetryTransfer();
                return;
            }

            _galvaFenFile.State = TransferState.DownloadFailed;
            _db.AddOrUpdateGalvaFenFile(_galvaFenFile);
            List<DTOGalvaFenFile> ticketFiles;
            _db.GetGalvaFenFilesForJobticket(ticketId, out ticketFiles);
            TicketFilesTransferFailed(ticketId, ticketFiles ?? new List<DTOGalvaFenFile> { _galvaFenFile });
        }

        /// <summary>The checksum the downloaded file must have; empty skips the check.</summary>
        protected abstract string GetCheckSum(CzResultData data, DTOGalvaFenFile galvaFenFile);

        protected abstract void RetryTransfer();

        protected abstract void TicketFilesTransferFailed(Guid galvaFenTicketId, List<DTOGalvaFenFile> relatedGalvaFenFiles);

        protected abstract void TicketFilesTransferFinished(Guid galvaFenTicketId, List<DTOGalvaFenFile> relatedGalvaFenFiles);

        /// <summary>Called with the downloaded file complete; false counts as a failed download.</summary>
        protected abstract bool FileTransferFinished();

        /// <summary>Progress of the running download in percent.</summary>
        protected abstract void FileTransferProcess(int process);

        protected abstract void TicketConnectionFailed(Guid galvaFenTicketId);
    }
}
