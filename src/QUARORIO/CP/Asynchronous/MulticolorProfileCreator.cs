/*
 * Produces profile files through McpProfileTask objects for groups of images of one job and writes
 * the new profile back into the job tree, as a background item run by an async manager.
 * ImageMcpProfileTaskList groups images with their frames by profile task. DoWork walks those
 * groups, calling ExecuteTasks to have the task produce a profile file and then VisitJob to point
 * each image's MXN profile at that file, rename channels and save the frame. Status messages and
 * cancellation go through the job state in the database, since SetStatus flags a cancel when the
 * job is in Error or Canceled state. Run captures the item ID around handing the creator to the
 * async manager, and EndProcessing raises ProcessingFinishedSuccessfully only when neither an
 * error nor a cancel was flagged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.McpProxy;
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.Db;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CP.Dialogs;
using QUARORIO.CacheStructure;
using QUARORIO.CP.Channels;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CP.Strip;
using QUARORIO.CPTypes.System;
using QUARORIO.CPInterop;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;

namespace QUARORIO.CP.Asynchronous
{
    [Log("PostProcessing")]
    public class MulticolorProfileCreator : TraceBase<MulticolorProfileCreator>, IAsyncItem, IAsyncItemStarter
    {
        #region Constants

        /// <summary>
        /// GetAndPrepareProfileFileName builds names as prefix + hash code + suffix, using the
        /// preview pair when the task is for preview and the other pair otherwise.
        /// </summary>
        public const string FullProfileNamePrefixConstStr = "mcp";
        public const string FullProfileNameSuffixConstStr = ".mxn";
        public const string TempProfileNamePrefixConstStr = "mcppreview";
        public const string TempProfileNameSuffixConstStr = "preview.mxn";

        #endregion

        #region Inner Classes

        /// <summary>
        /// Holds one profile task with the images it covers. Images, Frames and HasChannelMapping
        /// are parallel lists, so index i in each refers to the same added image, and channel
        /// mapping providers are looked up by image ID.
        /// </summary>
        public class ImageMcpProfileTask
        {
            /// <summary>
            /// Owning list; JobID and Job are read through it, so every task reports the job of the
            /// list that created it.
            /// </summary>
            private ImageMcpProfileTaskList _listref;
            private McpProfileTask _task;
            private List<IImage> _images;
            private List<IFrame> _frames;
            private List<bool> _hasChannelMapping;
            private Dictionary<Guid, IChannelMappingProvider> _channelMappingProvider;
            /// <summary>
            /// Root folder under which a subfolder named after the job ID receives the profile
            /// file.
            /// </summary>
            private string _jobTempFolderRoot = String.Empty;

            public ImageMcpProfileTask(ImageMcpProfileTaskList listref, McpProfileTask task, string jobTempFolderRoot)
            {
                _listref = listref;
                _task = task;
                _images = new List<IImage>();
                _frames = new List<IFrame>();
                _hasChannelMapping = new List<bool>();
                _jobTempFolderRoot = jobTempFolderRoot;
                _channelMappingProvider = new Dictionary<Guid,IChannelMappingProvider>();
            }

            public Guid JobID
            {
                get
                {
                    return _listref.JobID;
                }
            }

            public IJob Job
            {
                get
                {
                    return _listref.Job;
                }
            }

            public McpProfileTask Task
            {
                get
                {
                    return _task;
                }
            }

            public List<IImage> Images
            {
                get
                {
                    return _images;
                }
            }

            public IList<IFrame> Frames
            {
                get
                {
                    return _frames;
                }
            }

            public IList<bool> HasChannelMapping
            {
                get
                {
                    return _hasChannelMapping;
                }
            }

            /// <summary>
            /// Returns the provider stored for the image at that index, which is null for images
            /// added through the AddTask overload taking a bool; an index outside Images throws.
            /// </summary>
            public IChannelMappingProvider GetChannelMappingProvider(int imageIndex)
            {
                return _channelMappingProvider[Images[imageIndex].ID];
            }

            /// <summary>
            /// Adds to all four collections or to none, which keeps the parallel lists aligned; a
            /// null image or frame is dropped silently. An image ID already present makes the
            /// dictionary Add throw ArgumentException.
            /// </summary>
            public void AddImageWithFrame(IImage image, IFrame frame, IChannelMappingProvider channelMapping, bool hasChannelMapping)
            {

                if (image == null || _images == null)
                {
                    return;
                }

                if (frame == null || _frames == null)
                {
                    return;
                }

                if (_hasChannelMapping == null)
                {
                    return;
                }

                _images.Add(image);
                _frames.Add(frame);
                _hasChannelMapping.Add(hasChannelMapping);
                _channelMappingProvider.Add(image.ID, channelMapping);
            }

            /// <summary>
            /// Creates &lt;root&gt;/&lt;JobID&gt; if it is missing and returns a file path inside
            /// it. The number in the name is this object's GetHashCode, not the task's; with hash
            /// 4711 a preview task gets mcppreview4711preview.mxn and a full one mcp4711.mxn.
            /// </summary>
            public string GetAndPrepareProfileFileName()
            {

                string destFolder = Path.Combine(_jobTempFolderRoot, JobID.ToString());

                if (!Directory.Exists(destFolder))
                {
                    Directory.CreateDirectory(destFolder);
                }

                string fileName = String.Empty;

                if (Task.ForPreview)
                {
                    fileName = TempProfileNamePrefixConstStr + GetHashCode().ToString() + TempProfileNameSuffixConstStr;
                }
                else
                {
                    fileName = FullProfileNamePrefixConstStr + GetHashCode() + FullProfileNameSuffixConstStr;
                }

                return Path.Combine(destFolder, fileName);

            }

            /// <summary>
            /// Undoes the profile assignment made by VisitJob for the images the job tree filter
            /// yields for each task image: the profile type is set to MxnProfile and ContoneProfile
            /// is emptied. Channel names and colors changed by VisitJob are not restored here.
            /// </summary>
            public void ResetProfile()
            {
                for (int i = 0; i < Images.Count; i++)
                {
                    IList<IImage> jtf = JobTreeFilter<IImage>.FilterJobTree(Images[i]);

                    foreach (IImage img in jtf)
                    {
                        img.ColorProcess.TypeOfProfile = ProfileType.MxnProfile;
                        IMXN mxn = img.ColorProcess.UsedProfile as IMXN;
                        mxn.ContoneProfile = String.Empty;
                    }
                }
            }

        }

        /// <summary>
        /// Groups images by profile task, keyed by the task's GetHashCode, so images added with the
        /// same task share one ImageMcpProfileTask and thus one profile file.
        /// </summary>
        public class ImageMcpProfileTaskList: Dictionary<int, ImageMcpProfileTask>
        {
            private IJob _job;
            private bool _putOnHold;
            
            public IJob Job
            {
                get
                {
                    return _job;
                }
            }

            public Guid JobID
            {
                get
                {
                    return _job.ID;
                }
            }

            /// <summary>
            /// Built fresh on each call from those entries of the job's ReadOnlyChildsList that are
            /// frames.
            /// </summary>
            public List<Guid> FrameIDs
            {
                get
                {
                    return new List<IJobElement>(_job.ReadOnlyChildsList).FindAll(e=>e is IFrame).ConvertAll(f => f.ID);
                }
            }

            public bool PutOnHold
            {
                get
                {
                    return _putOnHold;
                }
            }

            public ImageMcpProfileTaskList(IJob job, bool putOnHold = false)
            {
                _putOnHold = putOnHold;
                _job = job;
            }

            /// <summary>
            /// Overload used when a channel mapping provider is known. The image is recorded with
            /// the flag false, so VisitJob consults the provider channel by channel; a null task
            /// drops the image.
            /// </summary>
            public void AddTask(McpProfileTask previewTask, IImage image, IFrame frame, IChannelMappingProvider cmp, string jobTempFolderRoot)
            {
                if (previewTask == null)
                {
                    return;
                }

                int hash = previewTask.GetHashCode();

                if (!ContainsKey(hash))
                {
                    ImageMcpProfileTask imcpt = new ImageMcpProfileTask(this, previewTask, jobTempFolderRoot);

                    Add(hash, imcpt);
                }

                this[hash].AddImageWithFrame(image, frame, cmp, false);
            }

            /// <summary>
            /// Overload without a provider: null is stored as provider, and the flag alone decides
            /// whether VisitJob leaves this image's channels unchanged.
            /// </summary>
            public void AddTask(McpProfileTask previewTask, IImage image, IFrame frame, bool hasChannelMap, string jobTempFolderRoot)
            {
                if (previewTask == null)
                {
                    return;
                }

                int hash = previewTask.GetHashCode();

                if (!ContainsKey(hash))
                {
                    ImageMcpProfileTask imcpt = new ImageMcpProfileTask(this, previewTask, jobTempFolderRoot);

                    Add(hash, imcpt);
                }

                this[hash].AddImageWithFrame(image, frame, null, hasChannelMap);
            }
        }

        #endregion

        #region Class Variables

        private IDbCommon _dbCommon;
        private IDbGUI _dbGui;
        private IJobTreeAccessor _jobTreeAccessor;
        private IWorkflowPools _pools;

        /// <summary>
        /// Stays 0 until the async manager announces the hash ID for this item during Run.
        /// </summary>
        private int _itemID;
        private ImageMcpProfileTaskList _tasks;
        /// <summary>
        /// _hasError is set when a step fails and _shouldCancel when the job is found in Error or
        /// Canceled state; both are reset at the start of DoWork and read by EndProcessing.
        /// </summary>
        private bool _hasError;
        private bool _shouldCancel;

        #endregion

        #region Events

        /// <summary>
        /// Raised from EndProcessing with the task list when the run ended without error or
        /// cancellation.
        /// </summary>
        public event MulticolorProfilesCompletedSuccessfullyDelegate ProcessingFinishedSuccessfully;

        #endregion

        #region Constructor

        public MulticolorProfileCreator(IDbCommon dbCommon, IDbGUI dbGui, IJobTreeAccessor jobTreeAccessor, ImageMcpProfileTaskList tasks, IWorkflowPools pools)
        {
            _dbCommon = dbCommon;
            _dbGui = dbGui;
            _jobTreeAccessor = jobTreeAccessor;
            _itemID = 0;
            _tasks = tasks;
            _pools = pools;
        }

        #endregion

        #region Public Methods

        public IInterop Interop { get { return null; } set{}}

        /// <summary>
        /// Processes the task groups one by one, stopping at the first failure, after writing it to
        /// the job state, or once cancellation has been flagged. e.Result holds the result of the
        /// last step; it starts as an UnmanagedException error, which stays the result when no
        /// group has any image.
        /// </summary>
        public void DoWork(object sender, DoWorkEventArgs e)
        {
            e.Cancel = false;
            e.Result = QuarorioResultFactory.GetError(QuarorioResultType.UnmanagedException);

            _hasError = false;
            _shouldCancel = false;

            // The total counts every group, while the current counter advances only for groups
            // with images; with three groups, one of them empty, status messages read 1/3 and then
            // 2/3.
            int totalActiveJobCounter = _tasks.Count();
            int currentActiveJobCounter = 0;

            foreach (ImageMcpProfileTask t in _tasks.Values)
            {
                if (t == null || t.Images == null || t.Images.Count <= 0)
                {
                    continue;
                }

                currentActiveJobCounter++;

                string newProfile = String.Empty;

                e.Result = ExecuteTasks(t, totalActiveJobCounter, currentActiveJobCounter, out newProfile);
                if (!((IQuarorioResult)(e.Result as IQuarorioResult)).Succeeded)
                {
                    SetStatus(t, false, ((IQuarorioResult)(e.Result as IQuarorioResult)).UserMessage);
                    break;
                }

                // ExecuteTasks returns success when cancelled, so the cancel flag must be checked
                // here before VisitJob applies a possibly empty file name.
                if (ShouldCancel())
                {
                    break;
                }

                e.Result = VisitJob(t, newProfile);
                if (!((IQuarorioResult)(e.Result as IQuarorioResult)).Succeeded)
                {
                    SetStatus(t, false, ((IQuarorioResult)(e.Result as IQuarorioResult)).UserMessage);
                    break;
                }

                if (ShouldCancel())
                {
                    break;
                }
            }

        }

        /// <summary>
        /// Passes image IDs and names to the profile task. It then either builds a preview profile
        /// in one call or starts a full creation and polls it. Finally the task writes the profile
        /// to the prepared path returned in filename. A failing call yields an error carrying the
        /// task's LastMessage when it has one, else a generic resource message; a cancel yields
        /// success.
        /// </summary>
        private IQuarorioResult ExecuteTasks(ImageMcpProfileTask task, int total, int current, out string filename)
        {
            filename = string.Empty;
            StaticTrace(TraceLevels.Verbose, "ExecuteTasks" + task.Task.Id + " " + task.Task.Name);

            if (task.Task == null || task.Images.Exists(i => i == null || i.ColorProcess == null))
            {
                return QuarorioResultFactory.GetCustomError(Resources.ErrMsg_McpCreate_WrongParams);
            }

            if (ShouldCancel())
            {
                return QuarorioResultFactory.GetSuccess();
            }

            foreach (IImage image in task.Images)
            {
                task.Task.Images.Add(image.ID, image.Name);
            }

            if (task.Task.ForPreview)
            {
                if (!task.Task.CreatePreviewProfile())
                {
                    if (string.IsNullOrEmpty(task.Task.LastMessage))
                    {
                        return QuarorioResultFactory.GetCustomError(Resources.ErrMsg_McpCreate_StartError);
                    }

                    return QuarorioResultFactory.GetCustomError(string.Format(Resources.MCP_ServiceMessage, task.Task.LastMessage));
                }
            }
            else
            {
                if (!task.Task.StartProfileCreation())
                {
                    if (string.IsNullOrEmpty(task.Task.LastMessage))
                    {
                        return QuarorioResultFactory.GetCustomError(Resources.ErrMsg_McpCreate_StartError);
                    }

                    return QuarorioResultFactory.GetCustomError(string.Format(Resources.MCP_ServiceMessage, task.Task.LastMessage));
                }

                // Polls once a second until the task reports finished. Each non-empty status goes
                // through SetStatus, which is also where a job in Error or Canceled state sets the
                // cancel flag that ends this loop.
                while (true)
                {
                    string status = string.Empty;
                    bool finished = false;

                    bool result = task.Task.GetProfileCreationStatus(ref status, ref finished);

                    if (ShouldCancel())
                    {
                        return QuarorioResultFactory.GetSuccess();
                    }

                    if (!result)
                    {
                        if (string.IsNullOrEmpty(task.Task.LastMessage))
                        {
                            return QuarorioResultFactory.GetCustomError(Resources.ErrMsg_McpCreate_StartError);
                        }

                        return QuarorioResultFactory.GetCustomError(string.Format(Resources.MCP_ServiceMessage, task.Task.LastMessage));
                    }

                    if (finished)
                    {
                        break;
                    }

                    if (!string.IsNullOrEmpty(status))
                    {
                        SetStatus(task, true, string.Format(Resources.MCP_ServiceStatus, current, total, status));
                        status = string.Empty;
                    }

                    System.Threading.Thread.Sleep(1000);
                }
            }

            // Also creates the job subfolder, so the task can write the file there.
            filename = task.GetAndPrepareProfileFileName();
            if (string.IsNullOrEmpty(filename))
            {
                return QuarorioResultFactory.GetCustomError(Resources.ErrMsg_McpCreate_WrongParams);
            }

            if (ShouldCancel())
            {
                return QuarorioResultFactory.GetSuccess();
            }

            if (!task.Task.FinishProfileCreation(filename))
            {
                if (string.IsNullOrEmpty(task.Task.LastMessage))
                {
                    return QuarorioResultFactory.GetCustomError(Resources.ErrMsg_McpCreate_FinishError);
                }

                return QuarorioResultFactory.GetCustomError(string.Format(Resources.MCP_ServiceMessage, task.Task.LastMessage));
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Applies the new profile file to the task's images and saves their frames. For each image
        /// index i it updates every image the job tree filter yields and converts qualifying
        /// channels. It then resyncs print order and strip channels of all task frames and writes
        /// frame i to the database; the first failure is returned.
        /// </summary>
        private IQuarorioResult VisitJob(ImageMcpProfileTask task, string fileName)
        {
            //set the new profile for all image channels
            for (int i = 0; i < task.Images.Count; i++)
            {
                IList<IImage> jtf = JobTreeFilter<IImage>.FilterJobTree(task.Images[i]);

                foreach (IImage img in jtf)
                {
                    img.ColorProcess.TypeOfProfile = ProfileType.MxnProfile;
                    IMXN mxn = img.ColorProcess.UsedProfile as IMXN;

                    // A preview never replaces a contone profile that is already set, while a full
                    // run always overwrites it.
                    if (!String.IsNullOrEmpty(mxn.ContoneProfile) && task.Task.ForPreview)
                    {
                        continue;
                    }

                    mxn.ContoneProfile = fileName;
                    mxn.LastChangeDate = OpenColorProject.GetProjectDate(task.Task.GetProjectLastUpdate());

                    // Images flagged with a channel mapping keep their channels unchanged; with
                    // the provider overload the flag is false, so channels are processed and
                    // filtered by the provider.
                    if (task.HasChannelMapping[i])
                    {
                        continue;
                    }

                    IChannelMappingProvider cmp = task.GetChannelMappingProvider(i);

                    foreach (IChannel chan in img.Channels)
                    {
                        if((cmp != null) && cmp.PreventSearchingOnOpenColorServer(chan.ChannelName))
                        {
                            continue;
                        }

                        // For this task type only channels whose color name matches one of
                        // ColorNames, ignoring case and with or without the prefix, are converted;
                        // ColorNames ["Orange"] matches both Orange and MULTI ICC: ORANGE.
                        if (task.Task is CPMcpProfileTask)
                        {
                            List<String> colorNames = (task.Task as CPMcpProfileTask).ColorNames;
                            
                            if (!colorNames.Exists(c => c.ToUpper() == chan.ColorDefinition.ColorName.ToUpper() ||
                                                        ("Multi ICC: " + c).ToUpper() == chan.ColorDefinition.ColorName.ToUpper()))
                            {
                                continue;
                            }
                        }

                        // The Contains checks keep the prefix from being added twice when a
                        // channel is visited again, such as by a later full run after a preview.
                        if(!chan.ColorDefinition.ColorName.Contains("Multi ICC: "))
                        {
                            chan.ColorDefinition.ColorName = "Multi ICC: " + chan.ColorDefinition.ColorName;
                        }

                        if (!chan.ChannelName.Contains("Multi ICC: "))
                        {
                            chan.ChannelName = "Multi ICC: " + chan.ChannelName;
                        }


                        chan.ColorDefinition.ChannelColor = ChannelType.MulticolorICC;
                    }
                }

                // These syncs run on all task frames in every image iteration, after that image's
                // channels have changed.
                IQuarorioResult quarorioResult = _jobTreeAccessor.SyncPrintOrderForMxnChannels(task.Frames);

                if (!quarorioResult.Succeeded)
                {
                    return quarorioResult;
                }

                quarorioResult = _jobTreeAccessor.SyncStripChannels(task.Frames, _pools.StripPool);


                if (!quarorioResult.Succeeded)
                {
                    return quarorioResult;
                }

                // Preview runs skip the printer's preferred software filter.
                if (!task.Task.ForPreview)
                {
                    PrinterBase printer = _pools.PrinterPool.GetPrinter(task.Job.Printer);
                    _jobTreeAccessor.StartPreferedSoftwareFilterVisitor(task.Frames[i], printer, _pools.StripPool, _pools.StdPool);
                }

                if (!_dbGui.WriteFrame(task.Frames[i], task.JobID))
                {
                    return QuarorioResultFactory.GetCustomError(Resources.ErrMsg_McpCreate_JobUpdateError);
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Calls ResetProfile on each task group; nothing is written to the database here.
        /// </summary>
        public void ResetProfile()
        {
            foreach (ImageMcpProfileTask t in _tasks.Values)
            {
                t.ResetProfile();
            }
        }

        #endregion

        #region IAsyncItem Methods

        /// <summary>
        /// ReportsProgress is always false here, so this returns at once; the throw is reached only
        /// if that property changes.
        /// </summary>
        public void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (!ReportsProgress)
            {
                return;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Called by the async manager after DoWork. It first sets each frame returned by FrameIDs
        /// to the Error print state, then raises the success event only if neither flag was set and
        /// a handler is attached.
        /// </summary>
        public void EndProcessing(object sender, RunWorkerCompletedEventArgs e)
        {
            _tasks.FrameIDs.ForEach(delegate(Guid id)
            {
                _dbCommon.SetFrameState(id, (int)PrintStatus.Error, string.Empty);
            });

            if (!_hasError && !_shouldCancel && ProcessingFinishedSuccessfully != null)
            {
                ProcessingFinishedSuccessfully(this, _tasks);
            }
        }

        public bool SupportsCancellation
        {
            get { return true; }
        }

        public bool ReportsProgress
        {
            get { return false; }
        }

        public bool CanSerialize
        {
            get { return false; }
        }

        public int ItemID
        {
            get
            {
                return _itemID;
            }
        }

        #endregion

        #region IAsyncItemStarter

        /// <summary>
        /// Subscribes to OnHashIDCreated only around ExecuteItem, so _itemID receives the ID the
        /// manager assigns to this item; the returned asyncItemID is not stored.
        /// </summary>
        public IQuarorioResult Run(ISyncAsyncManager asyncManager, IDbCommon db)
        {
            Trace(TraceLevels.Verbose, "Run");

            asyncManager.OnHashIDCreated += asyncManager_OnHashIDCreated;
            int asyncItemID;
            IQuarorioResult quarorioResult = asyncManager.ExecuteItem(this, out asyncItemID);
            asyncManager.OnHashIDCreated -= asyncManager_OnHashIDCreated;

            return quarorioResult;
        }

        #endregion

        #region Private Methods

        private bool ShouldCancel()
        {
            return _shouldCancel;
        }

        /// <summary>
        /// The manager's event may announce IDs for other items, so only the one for this instance
        /// is kept.
        /// </summary>
        void asyncManager_OnHashIDCreated(int HashID, IAsyncItem creatorItem)
        {
            if (creatorItem == this)
            {
                _itemID = HashID;
            }
        }

        /// <summary>
        /// With success true, the message is written only when the job is Opened or FileJobNew,
        /// keeping that state; a job already in Error or Canceled state flags cancellation instead,
        /// and any other state changes nothing. With success false the job is set to Error with the
        /// message, and the error flag suppresses the success event.
        /// </summary>
        private void SetStatus(ImageMcpProfileTask task, bool success, string message)
        {
            if (success)
            {
                PrintStatus status = PrintStatus.Unknown;
                string message1 = string.Empty;
                _dbCommon.GetJobState(task.JobID, ref status, ref message1);
                if (status == PrintStatus.Opened || status == PrintStatus.FileJobNew)
                {
                    _dbCommon.SetJobState(task.JobID, (int) status, message);
                }
                else if (status == PrintStatus.Error || status == PrintStatus.Canceled)
                {
                    _shouldCancel = true;
                }
            }
            else
            {
                _dbCommon.SetJobState(task.JobID, (int) PrintStatus.Error, message);
                _hasError = true;
            }
        }

        #endregion
    }
}
