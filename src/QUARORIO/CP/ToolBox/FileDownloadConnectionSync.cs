using CPTools.Updates;
namespace QUARORIO.CP.ToolBox
{
    #region Using Directives
    using System;
    using System.IO;
    using System.Collections.Generic;

    using QUARORIO.CPTypes.FileLoadService;
    using QUARORIO.CPTypes.Interfaces.FileLoadService;
    using QUARORIO.CPTypes.Types;
    using QUARORIO.CP.ConsistencyCheck;

    #endregion


    /// <summary>
    /// This class contains possibility to download files.
    /// First you call the Add function with files that you want to update.
    /// With the function StartDownload the updates are obtained.
    /// How much files to update? You can see this with the IsNecessary flag.
    /// Global or local path? How to use it: Define SystemRoot
    /// </summary>
    public class FileDownloadConnectionSync : IFileDownloadConnection
    {
        /// <summary>
        /// Same flow as FileDownloadConnection, but without a worker thread and without a cancel.
        /// </summary>
        private const string DownloadProduct = "ColorProof";
        private const string ErrorMessageStr = "Update of {0} failed: {1}";

        private readonly IFileLoadServiceEnv _fileLoadServiceEnv;
        private readonly List<string> _fileList = new List<string>();
        private FilePathMode _modeOfStrings = FilePathMode.Absolute;
        private string _systemRoot = string.Empty;



        /// <summary>
        /// Ctor of the class
        /// </summary>
        public FileDownloadConnectionSync(IFileLoadServiceEnv fileLoadServiceEnv)
        {
            if (fileLoadServiceEnv == null)
            {
                throw new ArgumentNullException("fileLoadServiceEnv");
            }

            _fileLoadServiceEnv = fileLoadServiceEnv;
            Reset();
        }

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
                // Stays true after an update, because StartDownload does not clear the list.
                return _fileList.Count > 0;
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
                // Unlike the threaded variant, this one does not refuse adds while an update runs
                // on another thread.
                if (String.IsNullOrEmpty(filepathname))
                {
                    return false;
                }

                // Absolute paths must start with SystemRoot and are stored without it. Example:
                // root "C:\CP\" and "C:\CP\Data\a.icc" gives "Data\a.icc". The match is
                // case-sensitive.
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

                // A duplicate is ignored but still returns true.
                if (!_fileList.Contains(filepathname))
                {
                    lock (_fileList)
                    {
                        _fileList.Add(filepathname);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Download the files
        /// </summary>
        public void StartDownload()
        {
            // Runs on the caller's thread and blocks it until the update returns. All events fire
            // synchronously on that thread.
            try
            {

                // Held for the whole pass, so Reset and Add from other threads wait until it ends.
                lock (_fileList) //lock during Updater updates
                {
                    IPortal updaterPortal = global::CPTools.Updates.Portal.Instance;
                    ProductContext prodContext = new ProductContext();
                    prodContext.Name = DownloadProduct;
                    prodContext.Version = new global::BasicTools.Version.VersionReader().ProductVersion;

                    // The server is contacted even when no path is queued. The empty case is only
                    // reported after initialization.
                    WellKnownInitializationError initResult =
                        updaterPortal.Initialize(prodContext, _fileLoadServiceEnv, _systemRoot);
                    OnUIMessage(this, new MessageEventArgs
                        (InitResultToString(initResult)));

                    // If initialization fails, no file is requested but DownloadFinished is still
                    // raised.
                    if (initResult == WellKnownInitializationError.Ok)
                    {
                        // Create list of temporary objects
                        List<global::CPTools.Updates.FileRequest> fileModels =
                            _fileList.ConvertAll(
                                x => new global::CPTools.Updates.FileRequest(x, ""));

                        if (fileModels == null || fileModels.Count == 0)
                        {
                            OnUIMessage(this, new MessageEventArgs
                                            ("No item for auto repair"));
                        }
                        else
                        {
                            IEnumerable<KeyValuePair<global::CPTools.Updates.FileRequest, WellKnownUpdateError>> result =
                                updaterPortal.Update(fileModels, ProgressUpdate);

                            // Each entry returned is a failure. Null means all succeeded. An empty
                            // non-null result produces no message.
                            if (result != null)
                            {
                                foreach (var fileResult in result)
                                {
                                    FileRequest request = fileResult.Key;
                                    string fileName = Path.Combine(request.RelativePath, request.Name);
                                    OnUIMessage(this, new MessageEventArgs(string.Format(ErrorMessageStr, fileName,
                                                                                         PatchErrorToString(
                                                                                             fileResult.Value)), true));
                                }
                            }
                            else
                            {
                                OnUIMessage(this, new MessageEventArgs
                                                ("Update succeeded"));
                            }
                        }
                    }
                }

                // Not raised when an exception escapes the pass.
                if (DownloadFinished != null)
                {
                    DownloadFinished(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                // Logged, then shown without the error flag.
                OnUIMessage(this, new MessageEventArgs(ex.Message));
            }
        }

        /// <summary>
        /// Is there a change to update
        /// </summary>
        public event EventHandler<QUARORIO.CP.ConsistencyCheck.ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// Event raised when downloading is finished
        /// </summary>
        public event EventHandler DownloadFinished;

        /// <summary>
        /// Event for informating UI about update issues
        /// </summary>
        public event EventHandler<MessageEventArgs> UIMessage;

        /// <summary>
        /// Stop updates and reset all internal data
        /// </summary>
        private void Reset()
        {
            // Called from the constructor, before any handler can subscribe, so the progress event
            // has no listener there.
            lock (_fileList)
            {
                _fileList.Clear();
            }

            if (ProgressChanged != null)
            {
                ProgressChanged(this, new QUARORIO.CP.ConsistencyCheck.ProgressChangedEventArgs(0));
            }
        }

        /// <summary>Raises the <see cref="UIMessage" /> event.</summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">A <see cref="MessageEventArgs"/> that contains the event data.</param>
        protected virtual void OnUIMessage(object sender, MessageEventArgs e)
        {
            UIMessage?.Invoke(this, e);
        }

        protected virtual void ProgressUpdate(object sender, global::CPTools.Updates.ProgressChangedEventArgs e)
        {
            ProgressChanged?.Invoke(this, new QUARORIO.CP.ConsistencyCheck.ProgressChangedEventArgs(e.TotalProgressPercent));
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
                // Unknown codes get the general error text.
                default:
                    return "General patch error";
            }
        }
    }
}
