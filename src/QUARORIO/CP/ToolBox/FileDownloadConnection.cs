using CPTools.Updates;
namespace QUARORIO.CP.ToolBox
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Threading;
    using QUARORIO.CPTypes.FileLoadService;
    using QUARORIO.CPTypes.Interfaces.FileLoadService;
    using QUARORIO.CPTypes.Types;

    using System.IO;

    #endregion




    /// <summary>
    /// This class contains possibility to download files async.
    /// First you call the Add function with files that you want to update.
    /// With the function StartDownload an update thread start to obtain the updates.
    /// How much files to update? You can see this with the IsNecessary flag.
    /// Global or local path? How to use it: Define SystemRoot
    /// </summary>
    public class FileDownloadConnection : IFileDownloadConnection
    {
        /// <summary>
        /// Thread name so the worker can be told apart in a debugger or thread list.
        /// </summary>
        private const string _threadName = "FTP Repair Download Thread";
        private const string _downloadProduct = "ColorProof";
        private const string _errorMessageStr = "Update of {0} failed: {1}";

        private Thread _workerThread;
        /// <summary>
        /// Checked once, when the worker starts. Setting it while an update is running does not
        /// stop that update.
        /// </summary>
        private bool _cancel;
        private IFileLoadServiceEnv _fileLoadServiceEnv;
        private List<string> _fileList = new List<string>();
        private FilePathMode _modeOfStrings = FilePathMode.Absolute;
        private string _systemRoot = string.Empty;



        /// <summary>
        /// Ctor of the class
        /// </summary>
        public FileDownloadConnection(IFileLoadServiceEnv fileLoadServiceEnv)
        {
            if (fileLoadServiceEnv == null)
            {
                throw new ArgumentNullException("fileLoadServiceEnv");
            }

            _fileLoadServiceEnv = fileLoadServiceEnv;
            Reset();
        }

        
        /// <summary>
        /// Is there a change to update
        /// </summary>
        public event EventHandler<QUARORIO.CP.ConsistencyCheck.ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// Event for informating UI about update issues
        /// </summary>
        public event EventHandler<MessageEventArgs> UIMessage;

        public event EventHandler DownloadFinished;

        /// <summary>
        /// Gets or sets the mode of strings for paths, use always FilePathMode.Relative if possible!!!
        /// </summary>
        public FilePathMode ModeOfStrings
        {
            get
            {
                return _modeOfStrings;
            }

            set
            {
                // Paths already added were stored in the form the old mode gave them, so changing
                // the mode drops them. Setting the same value keeps the list.
                if (_modeOfStrings != value)
                {
                    Reset();
                    _modeOfStrings = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the system root of the db. It's only for absolute path names.
        /// </summary>
        public string SystemRoot
        {
            get
            {
                return _systemRoot;
            }

            set
            {
                // Does not clear the list. Paths already added stay stripped against the root that
                // was set when they were added.
                _systemRoot = value;
            }
        }

        /// <summary>
        /// Some updates are neccessary?
        /// </summary>
        public bool IsNeccessary
        {
            get
            {
                if (_fileList.Count > 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Stop updates and reset all internal data
        /// </summary>
        public void Reset()
        {
            // Clears a pending cancel as well as the queued paths, then reports progress 0. Takes
            // the same lock as the worker, so it waits while an update pass holds the list.
            _cancel = false;

            lock (_fileList)
            {
                _fileList.Clear();
            }

            if (ProgressChanged != null)
            {
                ProgressChanged(this, new QUARORIO.CP.ConsistencyCheck.ProgressChangedEventArgs(0));
            }
        }

        /// <summary>
        /// Function to add a new file path if any then the registered files are get updated.
        /// </summary>
        /// <param name="filepathname">Filepath to the file</param>
        /// <returns>Adding result</returns>
        public bool Add(string filepathname)
        {
            try
            {
                // Refused while the worker runs, so the list cannot change under an update in
                // progress.
                if (_workerThread != null && _workerThread.IsAlive)
                {
                    return false;
                }

                if (String.IsNullOrEmpty(filepathname))
                {
                    return false;
                }

                // In absolute mode the path must start with SystemRoot and is stored without that
                // prefix. Example: root "C:\CP\" and "C:\CP\Data\a.icc" gives "Data\a.icc". With
                // root "C:\CP" the result is "\Data\a.icc". The comparison is case-sensitive, so
                // "c:\cp\..." is rejected against "C:\CP\".
                if (_modeOfStrings == FilePathMode.Absolute)
                {
                    if (string.IsNullOrEmpty(_systemRoot))
                    {
                        return false;
                    }

                    if (filepathname.StartsWith(_systemRoot))
                    {
                        filepathname = filepathname.Remove(0, _systemRoot.Length);
                    }
                    else
                    {
                        return false;
                    }
                }

                // A duplicate is not stored twice but still counts as success.
                if (!_fileList.Contains(filepathname))
                {
                    lock (_fileList)
                    {
                        _fileList.Add(filepathname);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Start downloading files
        /// </summary>
        public void StartDownload()
        {
            // Does nothing while a worker is alive or when no path is queued.
            if ((_workerThread != null && _workerThread.IsAlive) || _fileList.Count <= 0)
            {
                return;
            }

            _workerThread = new Thread(DownloadFiles);
            // The worker takes the caller's cultures, so its messages and formatting match the UI
            // that started it.
            _workerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            _workerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            _workerThread.Name = _threadName;
            _workerThread.Start();
        }

        /// <summary>
        /// Cancel the fetching of the updates
        /// </summary>
        public void Cancel()
        {
            _cancel = true;
        }

        /// <summary>
        /// Download the files in background process
        /// </summary>
        private void DownloadFiles()
        {
            // A cancel set before the worker starts is consumed here. No update runs and
            // DownloadFinished is not raised.
            if (_cancel)
            {
                _cancel = false;
                return;
            }

            try
            {
                // Held for the whole initialize-and-update pass. Reset and Add from other threads
                // wait until it ends.
                lock (_fileList) //lock during Updater updates
                {
                    IPortal updaterPortal = global::CPTools.Updates.Portal.Instance;
                    ProductContext prodContext = new ProductContext();
                    prodContext.Name = _downloadProduct;
                    prodContext.Version = new global::BasicTools.Version.VersionReader().ProductVersion;

                    WellKnownInitializationError initResult =
                        updaterPortal.Initialize(prodContext, _fileLoadServiceEnv, _systemRoot);
                    // The init result is always reported, including success.
                    OnUIMessage(this, new MessageEventArgs
                                          (InitResultToString(initResult)));

                    // If initialization fails, no file is requested but DownloadFinished is still
                    // raised.
                    if (initResult == WellKnownInitializationError.Ok)
                    {
                        // Create list of temporary objects
                        List<global::CPTools.Updates.FileRequest> fileModels =
                            _fileList.ConvertAll<global::CPTools.Updates.FileRequest>(
                                x => new global::CPTools.Updates.FileRequest(x, ""));

                        IEnumerable<KeyValuePair<global::CPTools.Updates.FileRequest, WellKnownUpdateError>> result =
                            updaterPortal.Update(fileModels, new global::CPTools.Updates.ProgressChangedDelegate(ProgressUpdate));

                        // Every entry returned is reported as an error. Null means success. An
                        // empty non-null result produces no message at all.
                        if (result != null)
                        {
                            foreach (var fileResult in result)
                            {
                                FileRequest request = fileResult.Key;
                                string fileName = Path.Combine(request.RelativePath, request.Name);
                                OnUIMessage(this, new MessageEventArgs(string.Format(_errorMessageStr, fileName,
                                                                                     PatchErrorToString(fileResult.Value)), true));
                            }
                        }
                        else
                        {
                            OnUIMessage(this, new MessageEventArgs
                                           ("Update succeeded"));
                        }
                    }
                }

                // Raised on the worker thread. Handlers that touch controls must marshal to the UI
                // thread. The list is not cleared, so a later StartDownload requests the same
                // files again.
                if (DownloadFinished != null)
                {
                    DownloadFinished(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                // Not flagged as an error, and DownloadFinished is skipped on this path.
                OnUIMessage(this, new MessageEventArgs(ex.Message));
            }
        }

        /// <summary>Raises the <see cref="UIMessage" /> event.</summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">A <see cref="MessageEventArgs"/> that contains the event data.</param>
        protected virtual void OnUIMessage(object sender, MessageEventArgs e)
        {
            // Called from the worker thread in this class.
            if (UIMessage != null)
            {
                UIMessage(this, e);
            }
        }

        protected virtual void ProgressUpdate(object sender, global::CPTools.Updates.ProgressChangedEventArgs e)
        {
            if(ProgressChanged != null)
            {
                ProgressChanged(this, new QUARORIO.CP.ConsistencyCheck.ProgressChangedEventArgs(e.TotalProgressPercent));
            }
        }


        /// <summary>
        /// Conver the initialization result code to string
        /// </summary>
        /// <param name="initResult">The result from FLS Service initialization</param>
        /// <returns>The string explanation</returns>
        private string InitResultToString(WellKnownInitializationError initResult)
        {
            switch (initResult)
            {
                case WellKnownInitializationError.Ok:
                    return "Connection succeeded";
                case WellKnownInitializationError.CantConnectRepository:
                    return "Can't connect to update server";
                case WellKnownInitializationError.CantInteractRepository:
                    return "Can't interpret update rules";
                // Unknown codes get the general error text.
                default:
                case WellKnownInitializationError.GeneralInitializationError:
                    return "General initialization error";
            }
        }

        /// <summary>
        /// Conver the patch result code to string
        /// </summary>
        /// <param name="patchError">The result from FLS Service patch</param>
        /// <returns>The string explanation</returns>
        private string PatchErrorToString(WellKnownUpdateError patchError)
        {
            switch (patchError)
            {
                case WellKnownUpdateError.Ok:
                    return "Patch succeeded";
                case WellKnownUpdateError.DownloadFailed:
                    return "Download failed";
                case WellKnownUpdateError.FileNotFound:
                    return "Requested file isn't available";
                case WellKnownUpdateError.FileOperationFailed:
                    return "Target file can't be created";
                default:
                    return "General patch error";
            }
        }
    }
}
