/*
 * Creates print jobs on a background item, either from a set of files with a chosen pattern,
 * standard detail, printer and calibration container, or from one already imported job. Run hands
 * the item to the async manager, DoWork builds the jobs through StartJobProcessing, and
 * EndProcessing passes the result to EndJobProcessing. Depending on PostAction, the jobs are then
 * either validated, written to the database and queued or held, or the first job is given to a
 * dialog. The database must be set through Run or Db before completion. In the dialog case,
 * completion waits on a reset event that SetDialogController or FinishWaiting signals from
 * elsewhere.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Controllers;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Printer;
using System.ComponentModel;
using QUARORIO.CPInterop;
using QUARORIO.CP.Boundaries;
using BasicTools.Logging;

namespace QUARORIO.CP.Asynchronous
{
    public class NewJobsStarter : IAsyncItem, IAsyncItemStarter
    {
        #region fields
        private ICPSystem _cpSystem = null;
        private IInterop _interop;
        /// <summary>
        /// Maps each file name to its page selection and is passed unchanged to JobManager.NewJobs
        /// on the file path.
        /// </summary>
        private Dictionary<string, IPageSelectionInfo> _fileNames = null;
        private Guid _patternID;
        private Guid _standardDetailID;
        private Guid _printerID;
        private Guid _caliContainerID;
        private IDbGUI _db = null;
        /// <summary>
        /// Filled through the out parameter of NewJobs only when there is no imported job; on the
        /// imported path it stays null.
        /// </summary>
        private List<IJobRoot> _jobRootList = null;
        /// <summary>
        /// Chooses both the saveToDB flag given to NewJobs and which finishing branch
        /// EndJobProcessing runs.
        /// </summary>
        private readonly PostAction _postAction;
        private IDialogController<IJobElement> _dialogController = null;
        /// <summary>
        /// Starts unsignaled so EndJobSetJobToDialog blocks until a controller arrives; being
        /// manual-reset, it stays signaled once set.
        /// </summary>
        private readonly System.Threading.ManualResetEvent _dialogControllerSet = new System.Threading.ManualResetEvent(false);
        private int _itemID;
        /// <summary>
        /// When non-null, every step takes the imported-job branch instead of the file-based one.
        /// </summary>
        private IJob _importedJob = null;
        private string _proofProfile;
        private bool _overrideLabelVersion;

        #endregion

        #region constructor

        public NewJobsStarter(ICPSystem cpSystem, IInterop interop, Dictionary<string, IPageSelectionInfo> fileNames, Guid patternID,
            Guid standardDetailID, Guid printerID, Guid caliContainerID, IJob importedJob, PostAction postAction, string proofProfile, bool overrideLabelVersion)
        {
            _cpSystem = cpSystem;
            _interop = interop;
            _fileNames = fileNames;
            _patternID = patternID;
            _standardDetailID = standardDetailID;
            _printerID = printerID;
            _caliContainerID = caliContainerID;
            _postAction = postAction;
            _importedJob = importedJob;
            _proofProfile = proofProfile;
            _overrideLabelVersion = overrideLabelVersion;
        }
        #endregion

        #region Routing Methods
        #region property
        /// <summary>
        /// Write-only; Run overwrites this with its own argument, and the `as` cast there gives
        /// null when that object is not an IDbGUI.
        /// </summary>
        public IDbGUI Db
        {
            set { _db = value; }
        }

        public void SetDialogController(IDialogController<IJobElement> dialogController)
        {
            // The controller is stored before the event is signaled, so the waiting thread sees it
            // once WaitOne returns.
            _dialogController = dialogController;
            _dialogControllerSet.Set();
        }
        public void FinishWaiting()
        {
            // Releases the wait without a controller; EndJobSetJobToDialog then finds the
            // controller null and only writes a trace.
            _dialogControllerSet.Set();
        }
        #endregion property

        /// <summary>
        /// Runs on a database connection of its own, as the background item needs, and shows a
        /// start that failed.
        /// </summary>
        public void RunOnNewConnection()
        {
            IDbGUI dbGUI = null;
            IDbCommon db = null;
            _cpSystem.SystemCreatorNewDB(ref dbGUI, ref db);
            // The GUI half of the new connection pair is the one passed, so the `as IDbGUI` in Run
            // keeps a usable GUI interface. The result only covers handing the item to the
            // manager; job errors are reported later by EndJobProcessing.
            IQuarorioResult res = Run(_cpSystem.AsyncManager, (IDbCommon)dbGUI);
            if (!res.Succeeded)
                System.Windows.Forms.MessageBox.Show(res.UserMessage, _cpSystem.ProductInfo.ProductCaption);
        }

        #region IAsyncItemController Members

        /// <summary>
        /// A null connection gives an error result instead of an exception. Otherwise the item is
        /// queued and the manager assigns the item id that ItemID later returns.
        /// </summary>
        public IQuarorioResult Run(ISyncAsyncManager asyncManager, IDbCommon db)
        {
            if (db == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Async starting parameters"));
            }
            _db = db as IDbGUI;

            return asyncManager.ExecuteItem(this, out _itemID);
        }

        #endregion

        #region Start Utilities
        public IInterop Interop
        {
            get { return _interop; }
            set { _interop = value; }
        }

        public bool CanSerialize
        {
            get { return false; }
        }
        #endregion

        #region do and user interface update
        public void DoWork(object sender, DoWorkEventArgs e)
        {
            // DoWork runs on the worker thread, so the UI language has to be applied there before
            // localized messages are built.
            LanguageUtil.SetThreadLanguage();
            e.Cancel = false;

            e.Result = true;    // If nothing gets set the item is proccessed
            // The first assignment is overwritten at once; the result the completion handler sees
            // is always the IQuarorioResult from StartJobProcessing, which EndProcessing casts
            // back.
            e.Result = StartJobProcessing();

            // Cancellation is only checked after all jobs are built, so it never interrupts
            // NewJobs. It only makes EndProcessing skip the post action.
            if (((BackgroundWorker)sender).CancellationPending)
                e.Cancel = true;
        }

        public void EndProcessing(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker throws when Result is read on a cancelled run, so the early return
            // also avoids touching e.Result.
            if (e.Cancelled)
            {
                return;
            }
            EndJobProcessing((IQuarorioResult)e.Result);

        }

        #endregion
        #endregion

        #region Utilities
        public IQuarorioResult StartJobProcessing()
        {
            IQuarorioResult res = null;
            bool saveToDB = false;
            // An unknown PostAction throws here, before any job is created, so the default branch
            // in EndJobProcessing is not reached through this path.
            switch (_postAction)
            {
                case PostAction.SaveInDB:
                    saveToDB = true;
                    break;
                case PostAction.SetJobToDialog:
                    saveToDB = false;
                    break;
                default:
                    throw new Exception("PostAction state missing implementation!");
            }

            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(_printerID);
            // A fresh RipProperties object is constructed from the system defaults for the new
            // jobs.
            IRipProperties rip = new RipProperties(_cpSystem.SystemDefaults.RipProperties);
            
            if (_importedJob == null)
            {
                // With saveToDB set, NewJobs persists the jobs itself; either way the roots come
                // back in _jobRootList for the finishing step.
                res = _cpSystem.JobManager.NewJobs(_fileNames, _patternID,
                    _standardDetailID, _caliContainerID, out _jobRootList, QUARORIO.CPTypes.JobTemplate.JobTemplateIDs.DefaultJobTID, string.Empty, saveToDB, rip, printer, _proofProfile, _overrideLabelVersion);
            }
            else
            {
                // The imported job ignores the printer, RIP, pattern and profile settings, and it
                // yields no job roots.
                res = _cpSystem.JobManager.NewJobs(_importedJob as IJob, QUARORIO.CPTypes.JobTemplate.JobTemplateIDs.DefaultJobTID, string.Empty);
            }
            // Logs only when job creation failed; a successful result goes on without a trace.
            global::BasicTools.TraceBase<GenericTrace>.StaticLogIf(!res.Succeeded, res);

            return res;
        }
        public void EndJobProcessing(IQuarorioResult res)
        {
            // For file-based jobs a failure ends processing after the message. An imported job
            // goes on to the warning check and the post action even after a failure, so it is
            // still validated and written.
            if (!res.Succeeded)
            {
                Logging.Log(res);

                if (_importedJob == null)
                {
                    System.Windows.Forms.MessageBox.Show(res.UserMessage, _cpSystem.ProductInfo.ProductCaption);
                    return;
                }                
            }
            if (res.NestedResults.Count > 0)
            {
                string warningString = string.Empty;
                // Only warning-ranked nested results are collected, and they are joined without
                // separators: the warnings "A." and "B." show as "A.B.".
                foreach (IQuarorioResult nestedResult in res.NestedResults)
                {
                    if (nestedResult.IsWarning)
                        warningString += nestedResult.UserMessage;
                }
                if (!string.IsNullOrEmpty(warningString))
                {
                    System.Windows.Forms.MessageBox.Show(warningString, _cpSystem.ProductInfo.ProductCaption);
                }
            }

            // Finishing runs after the warning box is closed, since MessageBox.Show blocks until
            // then.
            switch (_postAction)
            {
                case PostAction.SaveInDB:
                    EndJobSaveInDb();
                    break;
                case PostAction.SetJobToDialog:
                    EndJobSetJobToDialog();
                    break;
                default:
                    Logging.Trace("Job", TraceLevels.Verbose, "Unknown Postaction");
                    break;
            }
        }

        private void EndJobSetJobToDialog()
        {
            if (_postAction == PostAction.SetJobToDialog)
            {
                // Waits with no timeout until SetDialogController or FinishWaiting is called.
                _dialogControllerSet.WaitOne();
            }
            if (_dialogController != null && _jobRootList != null && _jobRootList.Count > 0)
            {//There is just one root
                IJobElement iJobRoot = _jobRootList[0];
                // A failure to fill defaults is reported but does not stop the job from reaching
                // the dialog.
                IQuarorioResult res = _cpSystem.JobManager.CompleteManualJobFromDefaults(iJobRoot);
                if (!res.Succeeded)
                {
                    Logging.LogResult(res);
                    System.Windows.Forms.MessageBox.Show(res.UserMessage);
                }
                if (iJobRoot != null)
                {
                    // Steps down from the root to its first child, which is the element that gets
                    // synced into the dialog.
                    iJobRoot = ((IChilds)iJobRoot).ReadOnlyChildsList[0];
                }
                try
                {
                    _dialogController.IsStartedFromNew = true;
                    // Exceptions from the sync are logged and swallowed. IsStartedFromNew may then
                    // already be true while DataRoot keeps its earlier value.
                    _dialogController.SelectionProvider.DataRoot =
                        SyncReflector.StartSync<IJobElement>(iJobRoot, _dialogController.Bundler);
                }
                catch (Exception ex)
                {
                    Logging.Log(ex);
                }
            }
            else
            {
                Logging.Trace("Job", TraceLevels.Verbose, "_dialogController == null || _jobRootList == null || _jobRootList.Count == 0");
            }
        }
        /// <summary>
        /// Success is silent; only a failure is logged and shown to the user.
        /// </summary>
        private void EndJobSaveInDb()
        {
            IQuarorioResult res = null;
            if (_importedJob == null)
            {
                res = SaveJobsToDb();
            }
            else
            {
                res = SaveImportedJobToDb();
            }

            if (res.Succeeded)
            {
                return;
            }

            Logging.Log(res);
            System.Windows.Forms.MessageBox.Show(res.UserMessage, _cpSystem.ProductInfo.ProductCaption);
        }
        private IJob GetJobFromJobRoot(IJobRoot iJobRoot)
        {
            // A root must hold exactly one child; with none or several, no job is returned. A
            // single child that is not an IJob also gives null.
            if (iJobRoot.ReadOnlyChildsList.Count != 1)
            {
                return null;
            }
            return iJobRoot.ReadOnlyChildsList[0] as IJob;
        }

        /// <summary>
        /// Validates the imported job, marks it as an error if needed, writes it with its frames,
        /// records the protocol entry and then runs the finisher. The returned result comes from
        /// the write or the finisher.
        /// </summary>
        private IQuarorioResult SaveImportedJobToDb()
        {
            IQuarorioResult res = QuarorioResultFactory.GetSuccess();

            if (_importedJob != null)
            {
                bool hasError = false;
                // Placeholders for CompleteValidation, which fills them through ref.
                IList<IValidatorResult<IJobElement>> results = new List<IValidatorResult<IJobElement>>();
                IQuarorioResult additionalInfo = QuarorioResultFactory.GetSuccess();

                res = _cpSystem.JobManager.CompleteValidation(_importedJob as IJob, false, ref hasError, ref results, ref additionalInfo);
                if (res.Succeeded)
                {
                    if (hasError)
                    {
                        // Only error-ranked entries outside the JobImportErrors group count.
                        // Import errors alone leave the job's state unchanged.
                        bool cumulateErrors = false;
                        foreach (IValidatorResult<IJobElement> result in results)
                        {
                            foreach (IError<IJobElement> error in result.errors)
                            {
                                if (error.Rank == MsgRank.Error &&
                                    error.GroupID != QUARORIO.CP.Validation.UpdateGroup.JobImportErrors)
                                {
                                    cumulateErrors = true;
                                    break;
                                }
                            }

                            if (cumulateErrors)
                            {
                                ((IJob)_importedJob).State = PrintStatus.Error;
                                // Every error-ranked nested result overwrites the message, so the
                                // last one wins. For nested results Error "X", Warning, Error "Y"
                                // the message becomes "Y".
                                for (int i = 0; i < additionalInfo.NestedResults.Count; i++)
                                {
                                    if (additionalInfo.NestedResults[i].IsError)
                                    {
                                        ((IJob)_importedJob).Message = additionalInfo.NestedResults[i].UserMessage;
                                    }
                                }
                                // One qualifying validator result is enough, so the remaining
                                // results are not examined.
                                break;
                            }
                        }
                    }
                }

                // The layout check runs only for a job not already in error. Any non-empty string
                // returned marks the job as an error and becomes its message.
                if (_importedJob.State != PrintStatus.Error)
                {
                    string validateLayoutError = _cpSystem.JobAccessor.ValidateJobLayout((IJob)_importedJob, _cpSystem);
                    if (validateLayoutError != string.Empty)
                    {
                        _importedJob.Message = validateLayoutError;
                        _importedJob.State = PrintStatus.Error;
                    }
                }

                // The job is written even in the Error state, so it still appears in the database
                // with its message.
                if (!_db.WriteJobAndFrames((IJob)_importedJob))
                {
                    return QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.NewJobStarter_WriteJobXmlToDBFailed);
                }
                _db.SetJobProtocolEntry(_importedJob.ID, additionalInfo, DateTime.Now);
                res = StartJobFinisher(_importedJob as IJob);
            }

            return res;
        }

        /// <summary>
        /// Validates, holds or writes each created job in turn and runs the finisher on it. The
        /// first failed write or finisher returns at once, and jobs written before it stay in the
        /// database.
        /// </summary>
        private IQuarorioResult SaveJobsToDb()
        {
            if (_jobRootList == null || _jobRootList.Count == 0)
            {
                return QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.NewJobsStarter_NoJobsFromFiles);
            }

            foreach (IJobRoot iJobRoot in _jobRootList)
            {
                IJob job = GetJobFromJobRoot(iJobRoot);
                bool hasError = false;
                IList<IValidatorResult<IJobElement>> results = new List<IValidatorResult<IJobElement>>();
                IQuarorioResult additionalInfo = QuarorioResultFactory.GetSuccess();
                IQuarorioResult res = _cpSystem.JobManager.CompleteValidation(job, false, ref hasError, ref results, ref additionalInfo);

                if (res.Succeeded)
                {
                    if (hasError)
                    {
                        bool cumulateErrors = false;
                        string errorString = string.Empty;
                        foreach (IValidatorResult<IJobElement> result in results)
                        {
                            foreach (IError<IJobElement> error in result.errors)
                            {
                                if (error.Rank == MsgRank.Error &&
                                    error.GroupID != QUARORIO.CP.Validation.UpdateGroup.JobImportErrors)
                                {
                                    cumulateErrors = true;
                                    // The description of the first qualifying error becomes the
                                    // job's message, unlike the imported path, which uses
                                    // additionalInfo.
                                    errorString = error.Description;
                                    break;
                                }
                            }

                            if (cumulateErrors)
                            {
                                job.State = PrintStatus.Error;
                                job.Message = errorString;
                                break;
                            }
                        }
                    }
                }

                // Uses the printer stored in the job rather than _printerID.
                PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);

                if (printer != null)
                {
                    CPTypes.Printer.IPaperMismatchSetting printerPaperMismatchSetting = printer as CPTypes.Printer.IPaperMismatchSetting;

                    if (printerPaperMismatchSetting != null)
                    {
                        string paperTypeName = string.Empty;

                        // If the lookup fails, paperTypeName stays empty, and any non-empty
                        // printer medium then counts as a mismatch.
                        if (_cpSystem.SystemDB.DBGUI.GetPaperTypeNameByID(job.ColorProcess.PaperTypeID, out paperTypeName))
                        {
                            if (!String.IsNullOrEmpty(paperTypeName))
                            {
                                paperTypeName = paperTypeName.ToLower();
                            }
                        }
                        // Both sides are compared in lower case: medium "Glossy" and paper type
                        // "glossy" match, so the job is not held. The hold applies only when the
                        // printer's mismatch action is Hold.
                        if (printerPaperMismatchSetting.PaperMismatchAction == PaperMismatchEnum.Hold && printer.PrinterMedium.ToLower() != paperTypeName)
                        {
                            job.State = PrintStatus.Held;
                        }
                    }
                }

                if (!_db.WriteJobAndFrames(job))
                {
                    return QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.NewJobStarter_WriteJobXmlToDBFailed);
                }

                // The protocol entry records the validation details that CompleteValidation
                // gathered in additionalInfo.
                _db.SetJobProtocolEntry(job.ID, additionalInfo, DateTime.Now);

                res = StartJobFinisher(job);
                if (!res.Succeeded)  // If the check failed, then return directly
                {
                    return res;
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Walks each frame's images, fetching the image tree XML for each. 1-bit images of
        /// file-created jobs get a screen calculation, and every image gets a raw preview, each on
        /// its own new connection. Afterwards the job's state picks hold, configuration hold or
        /// print. The first failure returns at once, before any state change.
        /// </summary>
        private IQuarorioResult StartJobFinisher(IJob job)
        {
            IQuarorioResult res = QuarorioResultFactory.GetSuccess();

            // A job without a child list is treated as finished, with no state change in the
            // database.
            if (job.ReadOnlyChildsList == null)
            {
                return res;
            }

            // Shared by every screen calculation of this job, so they can collect related item ids
            // across frames.
            List<int> relatedItems = new List<int>();
            foreach (IJobElement frame in job.ReadOnlyChildsList)
            {
                IFrame fr = frame as IFrame;
                if (fr == null) // Skip other elements like labels
                {
                    continue;
                }
                foreach (IJobElement image in fr.ReadOnlyChildsList)
                {
                    IImage rs = image as IImage;
                    if (rs == null)
                    {
                        continue;
                    }

                    string xmlInformation; // The image tree info
                    res = _cpSystem.JobAccessor.GetImageTreeXml(rs, out xmlInformation);
                    if (!res.Succeeded)
                    {
                        return res;
                    }
                    
                    IJobElement imageElement = rs;
                    if (imageElement == null)
                    {
                        return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Image element"));
                    }

                    // A reference check: the imported job never gets a screen calculation, only
                    // raw previews.
                    if (rs.SourceImageDescription.BitsPerChannel == 1 && job != _importedJob)
                    {
                        ScreenInfoCalculator screenCalculator = new ScreenInfoCalculator(_cpSystem, imageElement.ID, rs, job as IJob, xmlInformation);
                        screenCalculator.SaveToDB = true;  // Saving to Database
                        screenCalculator.Frame = fr;
                        screenCalculator.RelatedItems = relatedItems;
                        IDbCommon db = null;
                        IDbGUI dbGUI = null;

                        _cpSystem.SystemCreatorNewDB(ref dbGUI, ref db);

                        // Runs through the async manager on a new connection of its own.
                        res = screenCalculator.Run(_cpSystem.AsyncManager, db);
                        if (!res.Succeeded)  // If the check failed, then return directly
                        {
                            return res;
                        }
                    }

                    RawPreviewMaker rawPreviewMaker = new RawPreviewMaker(_cpSystem, imageElement.ID, xmlInformation, rs.PageNumber);
                    IDbCommon dbRaw = null;
                    IDbGUI dbGUIRaw = null;

                    _cpSystem.SystemCreatorNewDB(ref dbGUIRaw, ref dbRaw);
                    // Runs through the sync manager, unlike the screen calculation above.
                    res = rawPreviewMaker.Run(_cpSystem.SyncManager, dbRaw);

                    if (!res.Succeeded)  // If the check failed, then return directly
                    {
                        return res;
                    }
                }
            }

            // Held and ConfigurationHold use their own hold calls. Every other state except Error
            // is sent to print, so a job in error stays written but is not queued.
            if (job.State == PrintStatus.Held)
            {
                if (!_db.HoldJob(job.ID))
                {
                    return QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.NewJobStarter_WriteJobXmlToDBFailed);
                }
            }
            else if (job.State == PrintStatus.ConfigurationHold)
            {
                if (!_db.HoldJobForConfig(job.ID))
                {
                    return QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.NewJobStarter_WriteJobXmlToDBFailed);
                }
            }
            else if (job.State != PrintStatus.Error)
            {
                if (!_db.PrintJob(job.ID))
                {    // Set job to print  
                    return QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.NewJobStarter_WriteJobXmlToDBFailed);
                }
            }

            return res;
        }
        public void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ReportsProgress returns false, and this handler throws if it is invoked anyway.
            throw new InvalidOperationException();
        }

        public bool ReportsProgress { get { return false; } }
        /// <summary>
        /// Cancellation is accepted, but DoWork checks for it only once StartJobProcessing has
        /// returned.
        /// </summary>
        public bool SupportsCancellation { get { return true; } }
        public int ItemID { get { return _itemID; } }

        public enum PostAction { SaveInDB, SetJobToDialog };
        #endregion
    }


}
