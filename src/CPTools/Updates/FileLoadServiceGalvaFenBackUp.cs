/*
 * Snapshots the GalvaFen container tickets, their content files and the pending GalvaFen ticket
 * update items, together with copies of the files those items reference, so they can be written
 * back later. MakeBackup fills the three list fields from the container server database and the
 * update item pool, and mirrors the referenced files into a Temp folder under the GalvaFen
 * download folder. RecoverTickets later replays those lists into the pool and the database and
 * moves Temp job folders back. Both methods share the list fields and the Temp folder, so
 * RecoverTickets restores only what the last MakeBackup captured.
 */
using System;
using System.Collections.Generic;
using System.IO;

using QUARORIO.BasicTools;

using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.FileLoadService;

namespace CPTools.Updates
{
    public class FileLoadServiceGalvaFenBackUp
    {
        #region Fields

        private QUARORIO.CPTypes.FileLoadService.ICzContainerServerDownload _iCzContainerServerSystem = null;
        private IFileLoadServiceEnv _env = null;

        /// <summary>
        /// Snapshots taken by MakeBackup and written back by RecoverTickets; each MakeBackup call
        /// replaces all three.
        /// </summary>
        private List<DTOGalvaFenTicket> _backupTicketList = new List<DTOGalvaFenTicket>();
        private List<DTOGalvaFenFile> _backupFileList = new List<DTOGalvaFenFile>();
        private List<SelectUpdatesDialogItem> _backupItems = new List<SelectUpdatesDialogItem>();

        private string _galvaFenDownloadFolder = string.Empty;
        private string _galvaFenDownloadTempFolder = string.Empty;


        #endregion

        #region Constructors

        public FileLoadServiceGalvaFenBackUp(IFileLoadServiceEnv env)
        {
            // The cast throws InvalidCastException unless env also implements
            // IFileLoadServiceGalvaFenEnv.
            _iCzContainerServerSystem = ((IFileLoadServiceGalvaFenEnv)env).ContainerServerCommunication;
            _env = env;
            _galvaFenDownloadFolder = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), QUARORIO.CPTypes.GalvaFen.GalvaFenConstants.GalvaFenHotfolderPath);
            // Temp sits inside the download folder, so the job folders and their backup copies
            // share one root.
            _galvaFenDownloadTempFolder = Path.Combine(_galvaFenDownloadFolder, "Temp");
        }

        #endregion

        #region Public methods
        public void MakeBackup()
        {
            _backupTicketList.Clear();
            // The out argument replaces the list reference, so the Clear above only empties the
            // previous instance; the null check below covers a null result.
            _iCzContainerServerSystem.Db.GetGalvaFenContainerTickets(out _backupTicketList);
            _backupFileList.Clear();
            

            if (_backupTicketList != null)
            {
                _backupFileList = new List<DTOGalvaFenFile>();
                foreach (DTOGalvaFenTicket ticket in _backupTicketList)
                {
                    // Every ticket is cast to the container type; any other ticket type throws
                    // InvalidCastException here.
                    var czContainerTicket = (DTOGalvaFenContainerTicket)ticket;
                    // Tickets without a content file id add no file to the backup.
                    if (!czContainerTicket.ContentFileId.Equals(Guid.Empty))
                    {
                        DTOGalvaFenFile czFile = null;
                        _iCzContainerServerSystem.Db.GetGalvaFenFile(czContainerTicket.ContentFileId, out czFile);
                        if (czFile != null)
                        {
                            _backupFileList.Add(czFile);
                        }
                    }
                   
                }
                
            }

            _backupItems.Clear();
            // The pool result replaces the cleared list, and only GalvaFen ticket items are kept.
            _backupItems = _env.EntityUpdateItemPool.GetPendingEntityUpdateItems(true);
            //Select only GalvaFen Ticket out 
            _backupItems = _backupItems.FindAll(e => e.Source.Equals(UpdateDataType.GalvaFenTicket));


            if (_backupItems.Count > 0)
            {
                if (Directory.Exists(_galvaFenDownloadTempFolder))
                {
                    // A missing job folder is remembered so that every later file of that folder
                    // is also restored, even though the folder exists once its first file has been
                    // copied back.
                    var restoredJobFolders = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var item in _backupItems)
                    {
                        if (item.ReferencedFiles != null && item.ReferencedFiles.Count > 0)
                        {
                            foreach (var filePath in item.ReferencedFiles)
                            {
                                FileInfo fileInfo = new FileInfo(filePath);
                                // The job folder is the name of the file's parent directory, e.g.
                                // a referenced file ...\Job7\a.pdf gives Job7.
                                var jobFolder = fileInfo.Directory.Name;

                                if (restoredJobFolders.Contains(jobFolder) || !Directory.Exists(Path.Combine(_galvaFenDownloadFolder, jobFolder)))
                                {
                                    Directory.CreateDirectory(Path.Combine(_galvaFenDownloadFolder, jobFolder));
                                    restoredJobFolders.Add(jobFolder);
                                    // Copies the previous backup copy from Temp\Job7\a.pdf back to
                                    // the download folder's Job7\a.pdf, overwriting any file of
                                    // that name.
                                    File.Copy(Path.Combine(Path.Combine(_galvaFenDownloadTempFolder, jobFolder), fileInfo.Name),   Path.Combine(Path.Combine(_galvaFenDownloadFolder, jobFolder), fileInfo.Name), true);
                                }
                            }
                        }
                    }
                    // The old backup is deleted only after the restore loop, and Temp is recreated
                    // empty below so it holds only the current snapshot.
                    Directory.Delete(_galvaFenDownloadTempFolder, true);
                }
                Directory.CreateDirectory(_galvaFenDownloadTempFolder);
                foreach (var item in _backupItems)
                {
                    // Unlike the restore loop above, items with an empty GalvaFenTicketId are
                    // skipped here, so their files get no copy in Temp.
                    if (!item.GalvaFenTicketId.Equals(Guid.Empty) && item.ReferencedFiles != null && item.ReferencedFiles.Count > 0)
                    {
                        foreach (var filePath in item.ReferencedFiles)
                        {
                            FileInfo fileInfo = new FileInfo(filePath);
                            var jobFolder = fileInfo.Directory.Name;
                            if (!Directory.Exists(Path.Combine(_galvaFenDownloadTempFolder, jobFolder)))
                            {
                                Directory.CreateDirectory(Path.Combine(_galvaFenDownloadTempFolder, jobFolder));
                            }
                            // For ...\Job7\a.pdf this writes Temp\Job7\a.pdf, overwriting a copy
                            // of the same name from another item.
                            File.Copy(filePath, Path.Combine(Path.Combine(_galvaFenDownloadTempFolder, jobFolder), fileInfo.Name), true);
                        }
                    }
                }
            }
        }

   
        public void RecoverTickets()
        {
            if (_backupItems != null && _backupItems.Count > 0)
            {
                foreach (var backupItem in _backupItems)
                {
                    // Each backed-up item is pushed back into the pool one at a time.
                    _env.EntityUpdateItemPool.UpdateEntityUpdateItemPool(backupItem);
                }
            }
            if (_backupTicketList != null && _backupTicketList.Count > 0)
            {
                // All tickets go back in one call, while the content files follow one by one
                // below.
                _iCzContainerServerSystem.Db.AddOrUpdateGalvaFenTickets(_backupTicketList);
            }
            if (_backupFileList != null && _backupFileList.Count > 0)
            {
                foreach (var galvafenFile in _backupFileList)
                {
                    _iCzContainerServerSystem.Db.AddOrUpdateGalvaFenFile(galvafenFile);
                }
            }

            if (Directory.Exists(_galvaFenDownloadTempFolder))
            {
                string[] tempsubFolders = Directory.GetDirectories(_galvaFenDownloadTempFolder);
                if (tempsubFolders != null && tempsubFolders.Length > 0)
                {
                    foreach (var subFolder in tempsubFolders)
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo(subFolder);
                        // A job folder that already exists in the download folder stays in Temp
                        // untouched; the others are moved, not copied.
                        if (!Directory.Exists(Path.Combine(_galvaFenDownloadFolder, directoryInfo.Name)))
                        {
                            Directory.Move(subFolder, Path.Combine(_galvaFenDownloadFolder, directoryInfo.Name));
                        }
                    }
                }
            }


        }

        #endregion
    }
}
