/*
 * Polls an FTP directory on a timer and copies new ".job" files into a local hot folder. Each
 * download is recorded in the database by name, modification time and size, so the same file is
 * not fetched twice. StartService, HoldService and TerminateService run a state machine under a
 * lock, and the timer and FTP client are switched on and off to match. Each timer tick runs
 * CheckFTPData on a thread-pool thread, which lists the remote files and filters them. It drops
 * files already recorded, checks that each name resolves inside the hot folder and waits for the
 * modification time to settle before downloading. After a download it can optionally delete the
 * remote file. Service calls and the polling loop share state through the _isStarted, _isBusy and
 * _isInLoop flags rather than the lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.ExportImport.EventArguments;

namespace QUARORIO.ExportImport.FTP
{
    class QuarorioFtpDownloadEngine : IFtpDownloadEngine
    {
        #region fields...

        /// <summary>
        /// 300000 ms is 5 minutes. StartService calls Change(0, TimerTickPeriod), so the first poll
        /// runs at once and then every 5 minutes.
        /// </summary>
        private const int TimerTickPeriod = 300000;
        ServiceState _state;
        Timer _timer;
        private readonly DirectoryInfo _ftpDownloadHotFolderPath;
        /// <summary>
        /// Set by the first exception in a polling pass and not cleared by any method here. As a
        /// result, ErrorOccurred fires for the first failing pass only, while later exceptions are
        /// only logged.
        /// </summary>
        private bool _errorAlreadyOccured;
        private string _filter;
        /// <summary>
        /// Lets the first successful StartService move Init to Setup before Running. Later starts
        /// go straight to Running.
        /// </summary>
        private bool _firstStart;
        private object _syncObject = new object();
        private bool _isStarted;
        /// <summary>
        /// Exposed as HasActiveDownloads. It is true only while the file loop in CheckFTPData runs.
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// Guards against overlapping polls. Thread-pool timer callbacks can run concurrently when
        /// a pass lasts longer than the 5 minute period, and a tick that sees this flag set does
        /// nothing.
        /// </summary>
        private bool _isInLoop;
        #region from cpContext
        private string _ftpDownloadServerUrl;
        private int _ftpDownloadPort;
        private string _ftpDownloadTargetDir;
        private string _ftpDownloadUserName;
        private string _ftpDownloadPassword;
        private bool _deleteJobAfterDownload;
        #endregion

        private QUARORIO.Db.IDbCommon _dbCommon;
        private global::BasicTools.Ftp.IFtpClient _ftpClient;
        #endregion

        #region construction...
        /// <summary>
        /// Each setting is read from the settings object once here, and the engine then works from
        /// these fields. InitData must run last because it builds the FTP client from the host,
        /// port and credentials copied above.
        /// </summary>
        public QuarorioFtpDownloadEngine(
            QUARORIO.CPTypes.Interfaces.RemoteProofing.ICP05ReceivingProofJobsSettings CP05ReceivingProofJobsSettings, 
            QUARORIO.Db.IDbCommon dbCommon)
        {
            _ftpDownloadServerUrl = CP05ReceivingProofJobsSettings.FtpDownloadServerUrl;
            _ftpDownloadPort = CP05ReceivingProofJobsSettings.FtpDownloadPort;
            _ftpDownloadTargetDir = CP05ReceivingProofJobsSettings.FtpDownloadTargetDir;
            _ftpDownloadUserName = CP05ReceivingProofJobsSettings.FtpDownloadUserName;
            _ftpDownloadPassword = CP05ReceivingProofJobsSettings.FtpDownloadPassword;
            _ftpDownloadHotFolderPath = CP05ReceivingProofJobsSettings.FtpDownloadHotFolderPath;
            _deleteJobAfterDownload = CP05ReceivingProofJobsSettings.FtpDeleteJobAfterDownload;

            _dbCommon = dbCommon;

            InitData();
        }
        #endregion

        #region IFtpDownloadEngine methods and properties...

        /// <summary>
        /// Matched in CheckFTPData after removing every "*". For example, "*abc*" becomes "abc" and
        /// a file is taken only if its name contains "abc", while the exact value "*" accepts every
        /// job.
        /// </summary>
        public string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
            }
        }

        /// <summary>
        /// Reflects _isBusy only. It stays false between ticks and while the listing and duplicate
        /// checks run.
        /// </summary>
        public bool HasActiveDownloads
        {
            get { return _isBusy; }
        }
        #endregion

        #region IService methods and properties...

        public ServiceState State
        {
            get
            {
                return _state;
            }
        }

        /// <summary>
        /// Returns true only when the hot folder exists and the timer was started. A call while
        /// Running, ShutDown or Terminated changes nothing and returns false. A start from Error or
        /// Hold is retried.
        /// </summary>
        public bool StartService()
        {
            bool success = false;

            lock (_syncObject)
            {
                if ((_state != ServiceState.Running) && (_state != ServiceState.Terminated) && (_state != ServiceState.ShutDown))
                {
                    try
                    {
                        // Refresh is needed because DirectoryInfo caches Exists, so a folder
                        // created or removed after construction would otherwise be reported
                        // wrongly.
                        _ftpDownloadHotFolderPath.Refresh();
                        if (_ftpDownloadHotFolderPath.Exists)
                        {
                            if (_firstStart)
                            {
                                if (_state == ServiceState.Init)
                                {
                                    SetState(ServiceState.Setup);
                                }

                                _firstStart = false;
                            }
                            _isStarted = true;

                            // Due time 0 fires the first poll immediately, and later polls follow
                            // every TimerTickPeriod.
                            _timer.Change(0, TimerTickPeriod);

                            SetState(ServiceState.Running);

                            success = true;
                        }
                    }
                    catch (IOException)
                    {
                    }
                    catch (ArgumentException)
                    {
                    }

                    // Reached when the folder is missing or an IOException or ArgumentException
                    // was caught. The service reports FolderNotAvailable with the hot folder path
                    // and enters Error, so a later StartService can retry.
                    if (!success)
                    {
                        _isStarted = false;
                        OnErrorOccurred(QuarorioErrorType.FolderNotAvailable, _ftpDownloadHotFolderPath.FullName);
                        SetState(ServiceState.Error);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Always returns true. From any state except ShutDown and Terminated it stops the timer,
        /// cancels a running download and enters Hold, from which StartService can resume.
        /// </summary>
        public bool HoldService()
        {
            lock (_syncObject)
            {
                if ((_state != ServiceState.ShutDown) && (_state != ServiceState.Terminated))
                {
                    StopDownloading();
                    SetState(ServiceState.Hold);
                }
            }
            return true;
        }

        /// <summary>
        /// Stops downloading itself, because HoldService does nothing once the state is ShutDown.
        /// </summary>
        public bool TerminateService()
        {
            lock (_syncObject)
            {
                SetState(ServiceState.ShutDown);
                StopDownloading();

                SetState(ServiceState.Terminated);
            }
            return true;
        }

        /// <summary>
        /// Clearing _isStarted first makes a running CheckFTPData pass skip its remaining files.
        /// Change(-1, -1) then prevents new ticks, and CancelDownload interrupts the current
        /// transfer.
        /// </summary>
        private void StopDownloading()
        {
            _isStarted = false;
            _timer.Change(-1, -1);
            _ftpClient.CancelDownload();
        }
        #endregion

        #region private methods...

        /// <summary>
        /// Creates the timer disabled, with due time and period -1, so polling begins only after
        /// StartService. The default filter "*" accepts every job, and the state ends as Init with
        /// one StateChanged event.
        /// </summary>
        private void InitData()
        {
            _isStarted = false;
            _timer = new Timer(timer_Tick);
            _timer.Change(-1, -1);
            _firstStart = true;
            _filter = @"*";
            _errorAlreadyOccured = false;

            _ftpClient = new global::BasicTools.Ftp.QuarorioFtpClient();
            _ftpClient.Host = _ftpDownloadServerUrl;
            _ftpClient.Port = _ftpDownloadPort;
            _ftpClient.UserName = _ftpDownloadUserName;
            _ftpClient.Password = _ftpDownloadPassword;

            SetState(ServiceState.Init);
        }

        /// <summary>
        /// Raises StateChanged synchronously. When called from the service methods this happens
        /// while _syncObject is held, so handlers run inside the lock.
        /// </summary>
        private void SetState(ServiceState state)
        {
            _state = state;
            OnStateChanged(new StateChangedEventArgs(_state));
        }

        private void timer_Tick(object sender)
        {
            CheckFTPData();
        }

        private void CheckFTPData()
        {
            // Runs only while started and when no earlier pass is still active. Otherwise the tick
            // returns immediately.
            if (_isStarted && !_isInLoop)
            {
                _isInLoop = true;

                try
                {
                    string[] filesOnFtp;
                    string message;
                    // _isStarted is checked again because HoldService or TerminateService may have
                    // run during the listing. A failed listing only logs the message returned by
                    // the client.
                    if (_ftpClient.GetFileList(_ftpDownloadTargetDir, out filesOnFtp, out message) && _isStarted)
                    {
                        if (filesOnFtp != null)
                        {
                            List<string> files = new List<string>(filesOnFtp);

                            // The download list is narrowed in two steps, first to ".job" names
                            // and then by removing files already recorded in the database.
                            FilterOnlyJobsInList(files);

                            CheckIsSomeListedFileAlreadyProcessed(files);

                            _isBusy = true;

                            
                            foreach (string file in files)
                            {
                                // This is checked per file, so a hold or terminate stops the loop
                                // at the next file rather than after the whole list.
                                if (_isStarted)
                                {
                                    // IsInsideHotFolder skips names such as "..\x.job" whose
                                    // combined path would resolve outside the hot folder.
                                    if ((_filter.Equals(@"*") || file.Contains(_filter.Replace(@"*", string.Empty))) && IsInsideHotFolder(file))
                                    {
                                        // FileModificationsExist sleeps 10 seconds per file. A
                                        // pass over 6 matching jobs therefore takes at least a
                                        // minute before any transfers, and a file whose timestamp
                                        // changed in that window waits for the next tick.
                                        if (!FileModificationsExist(file, _ftpDownloadTargetDir) && _isStarted)
                                        {
                                            // With an empty target directory the listed name is
                                            // used as is. Otherwise the two parts are joined with
                                            // Path.Combine, for example "jobs" and "a.job" become
                                            // "jobs" plus separator plus "a.job".
                                            string sourcePath = string.IsNullOrEmpty(_ftpDownloadTargetDir) ? file : Path.Combine(_ftpDownloadTargetDir, file);
                                            string destinationPath = Path.Combine(_ftpDownloadHotFolderPath.FullName, file);

                                            if (_ftpClient.Download(sourcePath, destinationPath, out message, true))
                                            {
                                                // The record is saved before the optional delete,
                                                // because it reads the file's time and size from the
                                                // server.
                                                SaveFileInformationToNotDownloadTwice(file);

                                                if (_deleteJobAfterDownload)
                                                {
                                                    _ftpClient.DeleteFile(sourcePath, _ftpDownloadTargetDir, out message);
                                                }
                                            }
                                            else
                                            {
                                                // The first attempt's failure message is logged
                                                // before the second attempt. A failed second attempt
                                                // records nothing, so the file is tried again on a
                                                // later tick.
                                                global::BasicTools.Logging.Logging.LogMessage(message);
                                                // try to download the file with the overwrite argument false.
                                                if (_ftpClient.Download(sourcePath, destinationPath, out message, false))
                                                {
                                                    SaveFileInformationToNotDownloadTwice(file);

                                                    if (_deleteJobAfterDownload)
                                                    {
                                                        _ftpClient.DeleteFile(sourcePath, _ftpDownloadTargetDir, out message);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            _isBusy = false;
                        }
                    }
                    else
                    {
                        global::BasicTools.Logging.Logging.LogMessage(message);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception ends the whole pass, and the files left in the list are not
                    // downloaded until the next tick.
                    global::BasicTools.Logging.Logging.LogException(ex);

                    if (!_errorAlreadyOccured)
                    {
                        _errorAlreadyOccured = true;

                        OnErrorOccurred(QuarorioErrorType.FolderNotAvailable, ex.Message);
                    }
                }
                finally
                {
                    // Both flags are reset even after an exception, so the next tick can poll
                    // again and HasActiveDownloads does not stay true.
                    _isBusy = false;
                    _isInLoop = false;
                }
            }
        }

        /// <summary>
        /// Both paths are normalised with GetFullPath and the base is given exactly one trailing
        /// separator. Without that separator, a sibling folder named "hot2" would pass a prefix
        /// test against "hot". The comparison ignores case.
        /// </summary>
        private bool IsInsideHotFolder(string file)
        {
            string baseDir = Path.GetFullPath(_ftpDownloadHotFolderPath.FullName)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, file));
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The loop runs over a copy so that items can be removed from the original list while
        /// enumerating. The extension test is case-sensitive, so "A.JOB" is dropped.
        /// </summary>
        private void FilterOnlyJobsInList(List<string> filesOnFtp)
        {
            foreach (string line in new List<string>(filesOnFtp))
            {
                if (!Path.GetExtension(line).Equals(".job"))
                {
                    filesOnFtp.Remove(line);
                }
            }
        }

        /// <summary>
        /// For each stored record, if a listed file has the same name, modification time and size,
        /// that name is removed from the download list. If not, the record is deleted from the
        /// database, so a file changed or re-uploaded under the same name is downloaded again. Any
        /// exception is swallowed and leaves the list partly or wholly unfiltered.
        /// </summary>
        private void CheckIsSomeListedFileAlreadyProcessed(List<string> filesOnFtp)
        {
            try
            {
                List<QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder> filesOnFTPFolder = GetJobInFtpFolderEntities(filesOnFtp);
                var processedFilesFromFTP = GetProcessedFilesFromFtp();
                
                foreach (QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder processedFile in processedFilesFromFTP)
                {
                    if (IsFileStillInFolder(processedFile, filesOnFTPFolder))
                    {
                        RemoveFileFromListedfiles(filesOnFtp, processedFile.FileName);                        
                    }
                    else
                    {
                        // This also fires for files whose time or size query failed, because
                        // GetJobInFtpFolderEntities leaves those out of its result.
                        RemoveFileFromListOfProcessed(processedFile.ID);
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }

        private void RemoveFileFromListOfProcessed(Guid id)
        {
            _dbCommon.RemoveJobInFTPHotfolder(id);
        }

        /// <summary>
        /// List.Remove removes only the first matching name.
        /// </summary>
        private void RemoveFileFromListedfiles(List<string> filesOnFtp, string fileName)
        {
          filesOnFtp.Remove(fileName);
        }

        /// <summary>
        /// All three fields must be equal. For example, a record for "a.job" at 10:00 with 500
        /// bytes does not match a listing of "a.job" at 10:00 with 600 bytes.
        /// </summary>
        private bool IsFileStillInFolder(QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder processedFile, List<QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder> filesOnFtpFolder)
        {
            bool result = false;
            foreach (var fileOnFTP in filesOnFtpFolder)
            {
                if (fileOnFTP.FileName == processedFile.FileName 
                    && fileOnFTP.LastModified == processedFile.LastModified 
                    && fileOnFTP.Size == processedFile.Size)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an empty list when the database returns no XML. Otherwise every
        /// JobInFTPHotfolder element anywhere in the document, selected by the "//" XPath, becomes
        /// one entity via SetXml.
        /// </summary>
        private List<QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder> GetProcessedFilesFromFtp()
        {
            var jobInFTPHostFolderEntities = new List<QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder>();
            string xml = string.Empty;
            _dbCommon.GetJobsInFTPHotfolder(ref xml);
            if (!string.IsNullOrEmpty(xml))
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(xml);
                foreach (System.Xml.XmlNode xmlNode in doc.SelectNodes("//JobInFTPHotfolder"))
                {
                    var jobInFTPHostFolderEntitie = new QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder();
                   
                    jobInFTPHostFolderEntitie.SetXml(xmlNode.OuterXml);
                    jobInFTPHostFolderEntities.Add(jobInFTPHostFolderEntitie);
                    
                }
            }
           return jobInFTPHostFolderEntities;
        }

        /// <summary>
        /// Two server queries are made per file. A file is included only when both report no
        /// message, and each entry gets a new Guid because it is compared only by name, time and
        /// size.
        /// </summary>
        private List<QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder> GetJobInFtpFolderEntities(List<string> filesOnFtp)
        {
            var filesInFTPHotfolder = new List<QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder>();
            foreach (var fileOnFTPFolder in filesOnFtp)
            {
                string  message1 = string.Empty;
                string  message2 = string.Empty;

                DateTime fileModificationTime;
                _ftpClient.GetFileModificationTime(fileOnFTPFolder, _ftpDownloadTargetDir, out fileModificationTime, out message1);

                Int64 fileSize;
                _ftpClient.GetFileSize(fileOnFTPFolder, _ftpDownloadTargetDir, out fileSize, out message2);

                if (String.IsNullOrEmpty(message1) && String.IsNullOrEmpty(message2))
                {
                    //all good, create object and push it to the list
                    var fileEntity = new QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder(Guid.NewGuid(), fileOnFTPFolder, fileModificationTime, fileSize);
                    filesInFTPHotfolder.Add(fileEntity);
                }
            }

            return filesInFTPHotfolder;
        }

        /// <summary>
        /// Saved with the values re-read from the server after the download. If either query
        /// reports a message, or anything throws, no record is stored.
        /// </summary>
        private void SaveFileInformationToNotDownloadTwice(string fileName)
        {
            try
            {
                string message1 = string.Empty;
                string message2 = string.Empty;
                DateTime fileModificationTime = DateTime.MinValue;
                _ftpClient.GetFileModificationTime(fileName, _ftpDownloadTargetDir, out fileModificationTime, out message1);
                Int64 fileSize = 0;
                _ftpClient.GetFileSize(fileName, _ftpDownloadTargetDir, out fileSize, out message2);

                if (String.IsNullOrEmpty(message1) && String.IsNullOrEmpty(message2))
                {
                    //all good, create object and push it to the list
                    var fileEntity = new QUARORIO.CPTypes.RemoteProofing.JobInFTPHotfolder(Guid.NewGuid(), fileName, fileModificationTime, fileSize);
                    _dbCommon.UpdateJobInFTPHotfolder(fileEntity.GetXml(), false);
                }
            }
            catch
            {
                // nothing needs to be done, the file will be downloaded again if nothing was saved into db!!   
            }
        }

        /// <summary>
        /// Returns true when two modification-time reads taken 10 seconds apart differ, which the
        /// caller treats as a file still being written. The sleep blocks the timer thread for the
        /// whole pass.
        /// </summary>
        private bool FileModificationsExist(string file, string remoteDirectory)
        {
            try
            {
                DateTime fileModificationTime1, fileModificationTime2;
                string message;
                _ftpClient.GetFileModificationTime(file, remoteDirectory, out fileModificationTime1, out message);
                Thread.Sleep(10000); // wait 10 sec.
                _ftpClient.GetFileModificationTime(file, remoteDirectory, out fileModificationTime2, out message);

                return fileModificationTime1 != fileModificationTime2;
            }
            catch
            {
                // don't download file
                return false;
            }
        }

        #endregion

        #region event handling...

        public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;
        /// <summary>
        /// The event field is read twice, so a handler removed by another thread between the check
        /// and the call is still invoked or can be null.
        /// </summary>
        private void OnErrorOccurred(ErrorOccurredEventArgs e)
        {
            if (ErrorOccurred != null)
            {
                ErrorOccurred(this, e);
            }
        }

        private void OnErrorOccurred(QuarorioErrorType errorType, string errorMessage)
        {
            OnErrorOccurred(new ErrorOccurredEventArgs(errorType, errorMessage));
        }

        public event EventHandler<StateChangedEventArgs> StateChanged;
        /// <summary>
        /// Called from SetState, so subscribers see every transition, including both ShutDown and
        /// Terminated during TerminateService.
        /// </summary>
        private void OnStateChanged(StateChangedEventArgs e)
        {
            if (StateChanged != null)
            {
                StateChanged(this, e);
            }
        }
        #endregion

        #region IDisposable methods...

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~QuarorioFtpDownloadEngine()
        {
            Dispose(false);
        }

        /// <summary>
        /// The timer and FTP client are disposed only on an explicit Dispose. The finalizer path,
        /// called with false, releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                }

                if (_ftpClient != null)
                {
                    ((IDisposable)_ftpClient).Dispose();
                }
            }
        }
        #endregion
    }
}
