/*
 * Polls a directory and its immediate subdirectories on a thread-pool timer and reports new files
 * to NewFileReceived subscribers once those files can be opened. StartService arms the timer. Each
 * tick takes the shared SyncObject lock and runs CheckFolderData, and HoldService or
 * TerminateService disarm the timer. Three lists carry state between ticks: every file already
 * seen, files found but still inaccessible, and files ready to report in the current tick. State
 * changes and folder failures are announced through StateChanged and ErrorOccurred, raised
 * synchronously on the thread that made the change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Security.Permissions;
using QUARORIO.ExportImport.EventArguments;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Under code access security the demand requires every caller to hold unrestricted permission
    /// before this class is used.
    /// </summary>
    [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
    public class QuarorioHotFolderListener : IHotFolderListener, IService, IDisposable
    {
        /// <summary>
        /// Starts as Init and moves through Setup, Running, Hold, Error, ShutDown and Terminated
        /// only through SetState, so every change raises StateChanged.
        /// </summary>
        private ServiceState _state = ServiceState.Init;

        public ServiceState State
        {
            get { return _state; }
        }

        private Timer _timer;
        private DirectoryInfo _folder;
        /// <summary>
        /// Ensures an unbroken run of failing ticks raises ErrorOccurred only once; CheckFolderData
        /// resets it after any tick that succeeds.
        /// </summary>
        private bool _errorAlreadyOccured = false;
        private string _filter = "*";
        /// <summary>
        /// Both the timer callback and the public service methods lock on this object, so it must
        /// be assigned through SyncObject before StartService or any tick, because locking on null
        /// throws.
        /// </summary>
        private object _syncObject;
        
        private DateTime _lastModifiedTime;
        /// <summary>
        /// Every file already recorded, ready or still inaccessible, matched by full path so it is
        /// never reported twice; entries are dropped only when the file no longer exists.
        /// </summary>
        private List<FileInfo> _lastModifiedList;
        /// <summary>
        /// Files ready to report on the current tick; CheckFolderData hands them out as an array
        /// and then clears the list.
        /// </summary>
        private List<FileInfo> _loadedFiles;
        /// <summary>
        /// Files found while still inaccessible; CheckFileCopying retries them on each tick until
        /// they open or disappear.
        /// </summary>
        private List<FileInfo> _filesThatAreInCopying;
        private bool _firstStart;
        private bool _isStarted;

        public object SyncObject
        {
            get { return _syncObject; }
            set { _syncObject = value; }
        }

        public string Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        public DirectoryInfo Folder
        {
            get { return _folder; }
        }

        /// <summary>
        /// The folder is stored as given; whether it exists is first checked in StartService.
        /// </summary>
        public QuarorioHotFolderListener(DirectoryInfo folder)
        {
            _folder = folder;
            InitData();
        }

        #region Private Methods

        private void InitData()
        {
            _isStarted = false;
            // Created with infinite due time and period, so no tick fires until StartService calls
            // Change.
            _timer = new Timer(new TimerCallback(timer_Tick), null, Timeout.Infinite, Timeout.Infinite);
            _loadedFiles = new List<FileInfo>();
            _lastModifiedList = new List<FileInfo>();
            _firstStart = true;
            _filter = "*";
            _filesThatAreInCopying = new List<FileInfo>();
            _errorAlreadyOccured = false;
            SetState(ServiceState.Init);
        }

        #region Methods

        /// <summary>
        /// Runs on a thread-pool thread; the lock keeps a tick from overlapping the service methods
        /// or another tick.
        /// </summary>
        private void timer_Tick(object sender)
        {
            lock (_syncObject)
            {
                CheckFolderData();
            }
        }

        #endregion Methods

        #region StateChangedEventArgs

        public event EventHandler<StateChangedEventArgs> StateChanged;

        private void OnStateChanged(StateChangedEventArgs e)
        {
            if (StateChanged != null)
            {
                StateChanged(this, e);
            }
        }

        private void SetState(ServiceState state)
        {
            _state = state;
            OnStateChanged(new StateChangedEventArgs(_state));
        }

        #endregion StateChangedEventArgs

        #region ErrorOccurredEventArgs

        public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;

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

        #endregion ErrorOccurredEventArgs

        #region NewFileReceivedEventArgs

        public event EventHandler<NewFileReceivedEventArgs> NewFileReceived;

        private void OnNewFileReceivedEventArgs(NewFileReceivedEventArgs e)
        {
            if (NewFileReceived != null)
            {
                NewFileReceived(this, e);
            }
        }

        /// <summary>
        /// Runs on every tick, even when no directory timestamp changed, so a file that finishes
        /// copying is still picked up. A file that is now accessible is moved to the ready list. A
        /// file that has vanished, or whose refresh throws, is dropped. Any other file stays for
        /// the next tick. Dropped files remain in _lastModifiedList until the deletion sweep
        /// removes them.
        /// </summary>
        private void CheckFileCopying()
        {
            if (_filesThatAreInCopying != null && _filesThatAreInCopying.Count != 0)
            {
                List<FileInfo> filesWithoutCopying = new List<FileInfo>();
                List<FileInfo> filesThatAreRemoved = new List<FileInfo>();
                for (int i = 0; i < _filesThatAreInCopying.Count; i++)
                {
                    FileInfo fileInfo = _filesThatAreInCopying[i];
                    if (QuarorioHotFolderConnectorUtility.FileAccessible(fileInfo))
                    {
                        filesWithoutCopying.Add(fileInfo);
                    }
                    else
                    {
                        try
                        {
                            fileInfo.Refresh();
                            if (!fileInfo.Exists)
                            {
                                filesThatAreRemoved.Add(fileInfo);
                            }
                        }
                        catch (IOException)
                        {
                            filesThatAreRemoved.Add(fileInfo);
                        }
                        catch (ArgumentException)
                        {
                            filesThatAreRemoved.Add(fileInfo);
                        }
                    }
                }
                _loadedFiles.AddRange(filesWithoutCopying);
                QuarorioHotFolderConnectorUtility.RemoveOneListFromAnother(filesWithoutCopying, _filesThatAreInCopying);
                QuarorioHotFolderConnectorUtility.RemoveOneListFromAnother(filesThatAreRemoved, _filesThatAreInCopying);
            }
        }
        #endregion NewFileReceivedEventArgs

        #region Check Methods

        /// <summary>
        /// Only files matching Filter in this one directory are listed. Each new path goes to the
        /// ready list if it can be opened, otherwise to the inaccessible list, and in both cases
        /// into _lastModifiedList.
        /// </summary>
        private FileInfo[] CheckFolderForChanges(DirectoryInfo FolderToCheck)
        {
            FileInfo[] files = FolderToCheck.GetFiles(_filter);
            bool isInList;
            foreach (FileInfo file in files)
            {
                isInList = false;
                foreach (FileInfo templatefile in _lastModifiedList)
                {
                    if (file.FullName == templatefile.FullName)
                    {
                        isInList = true;
                        break;
                    }
                }
                if (!isInList)
                {
                    if (QuarorioHotFolderConnectorUtility.FileAccessible(file))
                    {
                        _loadedFiles.Add(file);
                        _lastModifiedList.Add(file);
                    }
                    else
                    {
                        _filesThatAreInCopying.Add(file);
                        _lastModifiedList.Add(file);
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// Does nothing unless started, so a tick already queued when StopScanning ran exits here.
        /// </summary>
        private void CheckFolderData()
        {
            if (_isStarted)
            {
                try
                {
                    CheckFileCopying();

                    DateTime lastModifiedTime;
                    DateTime newestTime = Directory.GetLastWriteTime(_folder.FullName);
                    lastModifiedTime = Directory.GetLastWriteTime(_folder.FullName);
                    // Only one level of subdirectories is read; deeper folders are neither timed
                    // nor scanned.
                    DirectoryInfo[] subs = _folder.GetDirectories();

                    foreach (DirectoryInfo sub in subs)
                    {
                        lastModifiedTime = Directory.GetLastWriteTime(sub.FullName);
                        if (DateTime.Compare(lastModifiedTime, newestTime) > 0)
                        {
                            newestTime = lastModifiedTime;
                        }
                    }

                    // The folder is rescanned only when the newest write time changes. For
                    // example, if the root reads 10:00 and one subfolder 10:05, newest is 10:05,
                    // and while the stored time stays 10:05 no listing happens.
                    if (newestTime != _lastModifiedTime)
                    {
                        _lastModifiedTime = newestTime;
                        CheckFolderForChanges(_folder);
                        foreach (DirectoryInfo sub in subs)
                        {
                            CheckFolderForChanges(sub);
                        }

                        // Remove Files that have been deleted by the user 
                        {
                            // Entries are collected first and removed afterwards because changing
                            // a List while enumerating it throws. Once an entry is dropped, a
                            // later file with the same path counts as new.
                            List<FileInfo> filesCanBeRemoved = new List<FileInfo>();
                            foreach (FileInfo file in _lastModifiedList)
                            {
                                file.Refresh();
                                if (!file.Exists)
                                {
                                    filesCanBeRemoved.Add(file);
                                }
                            }
                            foreach (FileInfo file in filesCanBeRemoved)
                            {
                                _lastModifiedList.Remove(file);
                            }
                        }
                    }

                    if (_loadedFiles.Count > 0)
                    {
                        // Subscribers receive an array copy and run inside the lock on the timer
                        // thread, so the ready list can be cleared right after the call.
                        OnNewFileReceivedEventArgs(new NewFileReceivedEventArgs(_loadedFiles.ToArray()));
                        _loadedFiles.Clear();
                    }
                    // A clean tick re-arms error reporting: if the folder becomes unreachable,
                    // then reachable, then unreachable again, two ErrorOccurred events are raised.
                    _errorAlreadyOccured = false;
                }
                catch (System.Security.SecurityException e)
                {
                    if (!_errorAlreadyOccured)
                    {
                        _errorAlreadyOccured = true;
                        OnErrorOccurred(QuarorioErrorType.FolderNotAvailable, e.Message);
                    }
                }
                catch (UnauthorizedAccessException e)
                {
                    if (!_errorAlreadyOccured)
                    {
                        _errorAlreadyOccured = true;
                        OnErrorOccurred(QuarorioErrorType.FolderNotAvailable, e.Message);
                    }
                }
                catch (IOException e)
                {
                    if (!_errorAlreadyOccured)
                    {
                        _errorAlreadyOccured = true;
                        OnErrorOccurred(QuarorioErrorType.FolderNotAvailable, e.Message);
                    }
                }
            }
        }

        #endregion Check Methods
        #endregion Private Methods

        #region Service Interface

        /// <summary>
        /// Refused while Running, ShutDown or Terminated, and then returns false without raising
        /// any event. On the first successful start from Init the state goes Init to Setup to
        /// Running. Later starts from Hold or Error go straight to Running and keep the seen-file
        /// list and stored timestamp. A missing folder or an IO or argument failure raises
        /// ErrorOccurred with the folder path and sets Error.
        /// </summary>
        public bool StartService()
        {
            bool res = false;
            lock (_syncObject)
            {
                if (_state != ServiceState.Running &&
                    _state != ServiceState.Terminated &&
                    _state != ServiceState.ShutDown)
                {
                    try
                    {
                        _folder.Refresh();
                        if (_folder.Exists)
                        {
                            if (_firstStart)
                            {
                                //only set to Setup on first try, every other time it will be set to Running
                                if (_state == ServiceState.Init)
                                {
                                    SetState(ServiceState.Setup);
                                }
                                
                                //new DateTime to get the lastest file of hot folder 
                                _lastModifiedTime = DateTime.MinValue;
                                _firstStart = false;
                            }

                            _isStarted = true;

                            // The first tick runs at once and the next ones follow every 5000 ms.
                            _timer.Change(0, 5000);
                            SetState(ServiceState.Running);
                            res = true;
                        }
                    }
                    catch (IOException)
                    {
                    }
                    catch (ArgumentException)
                    {
                    }

                    if (!res)
                    {
                        _isStarted = false;
                        OnErrorOccurred(QuarorioErrorType.FolderNotAvailable, _folder.FullName);
                        SetState(ServiceState.Error);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Returns true even when the state is ShutDown or Terminated and nothing happens. Resuming
        /// is done through StartService from Hold.
        /// </summary>
        public bool HoldService()
        {
            lock (_syncObject)
            {
                if (_state != ServiceState.ShutDown &&
                    _state != ServiceState.Terminated)
                {
                    StopScanning();
                    SetState(ServiceState.Hold);
                }
            }
            return true;
        }

        /// <summary>
        /// Stops scanning itself, because HoldService does nothing once the state is ShutDown.
        /// </summary>
        public bool TerminateService()
        {
            lock (_syncObject)
            {
                // Raises two StateChanged events; after Terminated, StartService refuses to run
                // again.
                SetState(ServiceState.ShutDown);
                StopScanning();
                SetState(ServiceState.Terminated);
            }
            return true;
        }

        /// <summary>
        /// Stops the timer; a tick already waiting for the lock then finds _isStarted false and
        /// does not scan.
        /// </summary>
        private void StopScanning()
        {
            _isStarted = false;
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        #endregion Service Interface

        #region IDisposable methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~QuarorioHotFolderListener()
        {
            Dispose(false);
        }

        /// <summary>
        /// Only the explicit Dispose path releases the timer; the finalizer path touches no managed
        /// objects, which may already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_timer != null)
                    _timer.Dispose();
            }
        }
        #endregion IDisposable methods

    }
}
