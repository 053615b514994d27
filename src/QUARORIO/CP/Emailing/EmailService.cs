/*
 * Sends job-status notification emails when print jobs reach selected states. Both services
 * subscribe to the system's job and history-job update events. CheckJobsForEmail filters each
 * update and starts a JobFromCache fetch; its OnJobReady handler clones the job and its frames and
 * queues ProcessCacheJob on the thread pool, as OnCacheItemUpdate does for cache updates.
 * ProcessCacheJob applies the alert rules and records the job's status in _printedJobs, so a
 * repeated status sends no second mail. It then builds an SMTP client from the shared email
 * settings and starts a sender, which stays tracked until its ProcessingFinished event disposes
 * it.
 */
namespace QUARORIO.CP.Emailing
{
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.Linq;
    using QUARORIO.Shared.Tools.Net.Email;
    using QUARORIO.BasicTypes.States;
    using QUARORIO.CP.CacheTools;
    using QUARORIO.Cache.Interface;
    using QUARORIO.Caching.Controller.Preview;
    using QUARORIO.Caching.Interfaces;
    using QUARORIO.CacheStructure.Job;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.QuarorioResult;
    using QUARORIO.CPTypes.System;
    using QUARORIO.CPTypes.ProofControlAddOn;
    using QUARORIO.Tools.XML;
    using global::BasicTools.Logging;
    using global::BasicTools.Version;

    /// <summary>
    /// Sends status mails for regular jobs according to the system alert flags: error, printer not
    /// calibrated, media mismatch, and proof verification passed or failed. It receives work from
    /// both update-collector events and from the cache client callback.
    /// </summary>
    public class CPJobsEmailService : ICacheClient<ICachedJob>, IDisposable
    {
        /// <summary>
        /// Source of the job and image collections that each JobFromCache reads from, and the cache
        /// handed to preview requestors.
        /// </summary>
        private IMainCache _mainCache;
        /// <summary>
        /// Gives access to the alert flags, SMTP settings, databases and job accessor that every
        /// step reads.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Senders that have been started and not yet finished; guarded by _syncObject and emptied
        /// by Dispose.
        /// </summary>
        private List<CPJobsEmailSender> _statusEmailSenders = new List<CPJobsEmailSender>();
        /// <summary>
        /// Last status per job ID for which ProcessCacheJob ran its mail step; CheckJobsForEmail
        /// reads it to skip updates that repeat that status.
        /// </summary>
        private Dictionary<Guid, PrintStatus> _printedJobs;
        /// <summary>
        /// Guards both _printedJobs and _statusEmailSenders, which thread-pool work items and event
        /// handlers touch concurrently.
        /// </summary>
        private object _syncObject = new object();
        private readonly object _jfcListLock = new object();
        /// <summary>
        /// One pending JobFromCache per job ID, so a burst of updates for the same job starts only
        /// one fetch until OnJobReady removes the entry.
        /// </summary>
        private Dictionary<Guid, JobFromCache> _jfcList = new Dictionary<Guid, JobFromCache>();

        /// <summary>
        /// Both arguments are required and are checked before any event subscription, so a failed
        /// construction leaves no handler attached.
        /// </summary>
        public CPJobsEmailService(IMainCache mainCache, ICPSystem cpSystem)
        {
            if (mainCache == null)
            {
                throw new ArgumentNullException("mainCache");
            }

            if (cpSystem == null)
            {
                throw new ArgumentNullException("cpSystem");
            }

            _mainCache = mainCache;
            _cpSystem = cpSystem;
            // The same handler serves live and history job updates; its fullRefresh argument is
            // not used.
            _cpSystem.UpdatesCollector.UpdatesJobsEvent += UpdatesCollector_UpdatesJobsEvent;
            _cpSystem.UpdatesCollector.UpdatesHistoryJobsEvent += UpdatesCollector_UpdatesJobsEvent;
            _printedJobs = new Dictionary<Guid, PrintStatus>();
        }

        ~CPJobsEmailService()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches and disposes every sender still running, so none can call back into this
        /// instance after disposal. The same steps run whether or not disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_statusEmailSenders.Count > 0)
            {
                foreach (CPJobsEmailSender newEmailSender in _statusEmailSenders)
                {
                    newEmailSender.ProcessingFinished -= newStatusEmailSender_ProcessingFinished;
                    newEmailSender.Dispose();
                }
                _statusEmailSenders.Clear();
            }
        }

        /// <summary>
        /// Does nothing unless the email settings are valid, and logs any exception so a failure
        /// never propagates back into the updates collector.
        /// </summary>
        private void UpdatesCollector_UpdatesJobsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                if (_cpSystem.CP05EmailSettings.IsValidEmailSettings)
                {
                    CheckJobsForEmail(updateIDs);
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Completion callback for each sender; cleanup is shared with FinishAnEmailProcessing.
        /// </summary>
        private void newStatusEmailSender_ProcessingFinished(object sender, EventArgs e)
        {
            FinishAnEmailProcessing(sender);
        }

        /// <summary>
        /// The cached job is cloned before queuing, so the pool thread works on its own copy rather
        /// than the cache's instance. A job that does not implement ICloneable causes an
        /// InvalidCastException, which is logged, and nothing is queued.
        /// </summary>
        public void OnCacheItemUpdate(ICachedJob item)
        {
            try
            {
                IJob job = (IJob)((ICloneable)item.Job).Clone();
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ProcessCacheJob), job);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Called when a JobFromCache fetch finishes. The job and each frame are cloned, and the
        /// frame copies are attached to the job copy through the job accessor, so ProcessCacheJob
        /// sees a complete job independent of cache objects. The pending entry is removed only
        /// after queuing; updates for this job that arrive before then are dropped by
        /// CheckJobsForEmail, and later ones start a new fetch.
        /// </summary>
        private void jfc_OnJobReady(object sender, IJob job, List<IFrame> frames, object args)
        {
            try
            {
                IJob j = (IJob)((ICloneable)job).Clone();

                List<IFrame> l = new List<IFrame>();

                foreach (IFrame frame in frames)
                {
                    IFrame f = (IFrame)((ICloneable)frame).Clone();
                    l.Add(f);
                }

                _cpSystem.JobAccessor.AddFramesToJob(j, l);
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ProcessCacheJob), j);
                lock (_jfcListLock)
                {
                    // Removal uses the ID of the job as delivered, which is the same ID the fetch
                    // was started with.
                    _jfcList.Remove(job.ID);
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Decides per update item whether the job must be loaded. A status update counts only for
        /// the trigger states and only if the status differs from the one recorded in _printedJobs.
        /// An insert always counts. Because of the else-if, an item with both action bits is judged
        /// by its status alone; for example, an insert combined with a status of CLOSED starts no
        /// fetch.
        /// </summary>
        private void CheckJobsForEmail(UpdateItem[] updateIDs)
        {
            foreach (UpdateItem u in updateIDs)
            {
                bool addFlag = false;

                if ((u.Action & UpdatesCollectorConsts.cUpdateStatus) != 0)
                {
                    UpdateJobStatusItem jobStatus = u as UpdateJobStatusItem;

                    if ((jobStatus != null) &&
                        ((jobStatus.JobStatus == PrintStatus.Error) ||
                        (jobStatus.JobStatus == PrintStatus.PRINTED) ||
                        (jobStatus.JobStatus == PrintStatus.PRINTER_CALIBRATING)))
                    {
                        lock (_syncObject)
                        {
                            PrintStatus pastStatus;

                            // Either the job has no recorded status yet, or its recorded status
                            // differs; for example, a recorded Error followed by PRINTED passes,
                            // while PRINTED again does not.
                            if (!_printedJobs.TryGetValue(jobStatus.ID, out pastStatus) || pastStatus != jobStatus.JobStatus)
                            {
                                addFlag = true;
                            }
                        }
                    }
                }
                else if ((u.Action & UpdatesCollectorConsts.cInsert) != 0)
                {
                    addFlag = true;
                }

                if (addFlag == true)
                {
                    bool found = false;

                    // The lookup and the later insertion take the lock separately, and the fetch
                    // itself runs outside any lock.
                    lock (_jfcListLock)
                    {
                        found = _jfcList.ContainsKey(u.ID);
                    }

                    if (!found)
                    {
                        // A new fetcher is created for each job. Its handler is attached and it is
                        // registered before the request, so a completion raised during
                        // GetCompleteJobTreeFromCache finds both in place.
                        JobFromCache jfc = new JobFromCache(_mainCache.Jobs, _mainCache.Images, null);
                        jfc.OnJobReady += jfc_OnJobReady;

                        lock (_jfcListLock)
                        {
                            _jfcList[u.ID] = jfc;
                        }

                        jfc.GetCompleteJobTreeFromCache(u.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread for each cloned job. SetThreadLanguage runs before the try
        /// block, so an exception from it is not caught here. Every other failure is logged, and
        /// send failures also become a warning entry in the job protocol.
        /// </summary>
        private void ProcessCacheJob(object jobObject)
        {
            LanguageUtil.SetThreadLanguage();
            try
            {
                IJob job = jobObject as IJob;
                
                bool includeProofControlResult = false;
                ProofControlResult[] proofControlResult = null;

                // Proof-control results are loaded only for printed jobs and only when a proof
                // alert flag is set; otherwise proofControlResult stays null and is passed to the
                // sender as null.
                if (_cpSystem.SystemAlertEmail.ProofVerificationFailed || _cpSystem.SystemAlertEmail.ProofVerificationPassed)
                {
                    if (job.State == PrintStatus.PRINTED)
                    {
                        proofControlResult = _cpSystem.SystemDB.Entities.ProofControlData.GetForJob(job.ID);
                        // For a failed alert, one result with an explicit Passed == false is
                        // enough. For example, results with Passed values true and false set
                        // includeProofControlResult. A null Passed does not count as a failure
                        // here.
                        if (_cpSystem.SystemAlertEmail.ProofVerificationFailed && proofControlResult.Length != 0)
                        {
                            foreach (ProofControlResult result in proofControlResult)
                            {
                                if (result.Passed.HasValue && !result.Passed.Value)
                                {
                                    includeProofControlResult = true;
                                    break;
                                }  
                            }
                        }

                        // For a passed alert, every result must have Passed == true; a single null
                        // or false value blocks it. For example, true and null give false here
                        // and, with no explicit false, also fail the previous check, so no proof
                        // mail is sent. An empty result array triggers neither check.
                        if (_cpSystem.SystemAlertEmail.ProofVerificationPassed && proofControlResult.Length != 0)
                        {
                            bool status = true;
                            foreach (ProofControlResult result in proofControlResult)
                            {
                                if (!result.Passed.HasValue || !result.Passed.Value)
                                {
                                    status = false;
                                    break;
                                }
                            }

                            if (status)
                                includeProofControlResult = true;
                        }
                    }
                }

                // Only regular-purpose jobs get mail. This check comes after the proof lookup, so
                // the database is still queried for other printed jobs when a proof flag is set.
                if (job.Purpose != PrintJobPurpose.Regular)
                {
                    return;
                }

                // Each status alert needs its flag and the matching state; the two
                // PRINTER_CALIBRATING cases are told apart by WaitForUserActionState. A matching
                // proof result alone also qualifies, whatever the status flags say.
                if ((_cpSystem.SystemAlertEmail.JobInStatusError && job.State == PrintStatus.Error)
                    || (_cpSystem.SystemAlertEmail.JobInStatusPrinterNotCalibrated && job.State == PrintStatus.PRINTER_CALIBRATING && job.WaitForUserActionState == WaitForUserActionUseCase.PrinterNotCalibrated)
                    || (_cpSystem.SystemAlertEmail.MediaMismatchBetweenPrinterAndJob && job.State == PrintStatus.PRINTER_CALIBRATING && job.WaitForUserActionState == WaitForUserActionUseCase.MediaMismatchBetweenPrinterAndJob)
                    || (includeProofControlResult))
                {
                    // this status of the job should be registered in the job and an mail should be sent to the people which are on the 
                    // job notification user list
                    // find out if the status is already reached
                    bool statusNotInList = true;
                    PrintStatus comparedJobStatus = PrintStatus.CLOSED;

                    lock (_syncObject)
                    {
                        // If the recorded status equals the current state, this state was already
                        // handled and no second mail is sent.
                        if (_printedJobs.TryGetValue(job.ID, out comparedJobStatus))
                        {
                            if (comparedJobStatus == job.State)
                            {
                                statusNotInList = false;
                            }
                        }

                        // Overwrite even the status is is only refreshed
                        _printedJobs[job.ID] = job.State;
                    }

                    if (statusNotInList == false)
                    {
                        return;
                    }

                    CPJobsEmailSender newEmailSender = null;
                    try
                    {
                        //--- Send the Job Status Email to the notification users ---
                        // get the smtp settings
                        String host = _cpSystem.CP05EmailSettings.SmtpServer;
                        int port = _cpSystem.CP05EmailSettings.SmtpPort;
                        String username = _cpSystem.CP05EmailSettings.UserName;
                        String password = _cpSystem.CP05EmailSettings.Password;
                        bool useSSL = _cpSystem.CP05EmailSettings.UseSSL;

                        IEmailClient emailClient = null;

                        // A non-positive port throws into the catch below, which logs it and
                        // writes a warning entry into the job protocol instead of sending.
                        if (port <= 0)
                        {
                            throw new Exception("Smtp and port information not correct");
                        }

                        // If either credential is missing, the client is built without a user name
                        // or password; the oAuth setting is passed in both cases.
                        if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                        {
                            emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, host, port, useSSL);
                        }
                        else
                        {
                            emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, host, port, username, password, useSSL);
                        }

                        // The sender receives the proof results and the include flag, together
                        // with the product version string read at this point.
                        newEmailSender = new CPJobsEmailSender(_cpSystem, job, emailClient, _cpSystem.ProofControlEvaluationObject, proofControlResult, includeProofControlResult, new VersionReader().ProductVersionStr);

                        // A preview requestor is created only when proof results are included, and
                        // Init runs before StartProcessing so the requestor is in place when
                        // processing begins.
                        if (includeProofControlResult)
                        {
                            // the proof control mail needs a preview requestor for its thumbnails and large preview
                            IPreviewRequestor requestor = _cpSystem.SystemCreatorPreviewRequestor(
                                _cpSystem,
                                newEmailSender.OnPreview,
                                _mainCache,
                                "CPEmailService",
                                true);
                            newEmailSender.Init(requestor);
                        }

                        // The completion handler is attached and the sender is listed before
                        // StartProcessing, so a finish raised from within StartProcessing still
                        // finds the sender for removal and disposal.
                        newEmailSender.ProcessingFinished += newStatusEmailSender_ProcessingFinished;

                        lock (_syncObject)
                        {
                            _statusEmailSenders.Add(newEmailSender);
                        }

                        newEmailSender.StartProcessing();

                        // This success entry is written once StartProcessing returns, not when
                        // ProcessingFinished fires.
                        IQuarorioResult result = QuarorioResultFactory.GetSuccess("Job Status Email Notification was sent.");
                        _cpSystem.SystemDB.DBGUI.SetJobProtocolEntry(job.ID, result, DateTime.Now);
                    }
                    catch (Exception e)
                    {
                        Logging.LogException(e);
                        IQuarorioResult result = QuarorioResultFactory.GetCustomWarning("Job Status EMail Warning: " + e.Message);
                        _cpSystem.SystemDB.DBGUI.SetJobProtocolEntry(job.ID, result, DateTime.Now);

                        // Undoes whatever part of the setup ran before the failure: detaches the
                        // handler, delists the sender and disposes it. Exceptions raised during
                        // this cleanup are swallowed.
                        if (newEmailSender != null)
                        {
                            try
                            {
                                newEmailSender.ProcessingFinished -= newStatusEmailSender_ProcessingFinished;

                                lock (_syncObject)
                                {
                                    if (_statusEmailSenders.Contains(newEmailSender))
                                    {
                                        _statusEmailSenders.Remove(newEmailSender);
                                    }
                                }
                                newEmailSender.Dispose();
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Shared cleanup for a finished sender: detach the handler, remove the sender from the
        /// tracked list under the lock, then dispose it outside the lock. A sender of another type
        /// is ignored.
        /// </summary>
        private void FinishAnEmailProcessing(object sender)
        {
            CPJobsEmailSender senderObject = sender as CPJobsEmailSender;

            if (senderObject != null)
            {
                senderObject.ProcessingFinished -= newStatusEmailSender_ProcessingFinished;
                lock (_syncObject)
                {
                    if (_statusEmailSenders.Contains(senderObject))
                    {
                        _statusEmailSenders.Remove(senderObject);
                    }
                }

                senderObject.Dispose();
            }
        }
    }

    
    /// <summary>
    /// Sends status mails for imported regular jobs that end in Error or PRINTED. Recipients are
    /// taken from the job's own email settings XML rather than from system alert flags. The event
    /// wiring, the deduplication of fetches and statuses, and the sender lifetime follow the same
    /// pattern as CPJobsEmailService.
    /// </summary>
    public class CPImportedJobsEmailService : ICacheClient<ICachedJob>, IDisposable
    {
        private IMainCache _mainCache;
        private ICPSystem _cpSystem;
        /// <summary>
        /// Running CPStatusEmailSender instances; guarded by _syncObject and removed on finish, on
        /// failure or by Dispose.
        /// </summary>
        private List<CPStatusEmailSender> _statusEmailSenders = new List<CPStatusEmailSender>();
        /// <summary>
        /// Last handled status per job ID, read by CheckJobsForEmail and written by ProcessCacheJob
        /// under _syncObject.
        /// </summary>
        private Dictionary<Guid, PrintStatus> _printedJobs;
        private object _syncObject = new object();
        private readonly object _jfcListLock = new object();
        /// <summary>
        /// Pending fetch per job ID, guarded by _jfcListLock, so repeated updates do not start
        /// parallel loads of the same job.
        /// </summary>
        private Dictionary<Guid, JobFromCache> _jfcList = new Dictionary<Guid, JobFromCache>();

        public CPImportedJobsEmailService(IMainCache mainCache, ICPSystem cpSystem)
        {
            if (mainCache == null)
            {
                throw new ArgumentNullException("mainCache");
            }

            if (cpSystem == null)
            {
                throw new ArgumentNullException("cpSystem");
            }

            _mainCache = mainCache;
            _cpSystem = cpSystem;
            _cpSystem.UpdatesCollector.UpdatesJobsEvent += UpdatesCollector_UpdatesJobsEvent;
            _cpSystem.UpdatesCollector.UpdatesHistoryJobsEvent += UpdatesCollector_UpdatesJobsEvent;
            _printedJobs = new Dictionary<Guid, PrintStatus>();
        }

        ~CPImportedJobsEmailService()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches and disposes each sender still tracked, then clears the list; the disposing
        /// flag does not change the steps.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_statusEmailSenders.Count > 0)
            {
                foreach (CPStatusEmailSender newEmailSender in _statusEmailSenders)
                {
                    newEmailSender.ProcessingFinished -= newStatusEmailSender_ProcessingFinished;
                    newEmailSender.Dispose();
                }
                _statusEmailSenders.Clear();
            }
        }

        private void UpdatesCollector_UpdatesJobsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                if (_cpSystem.CP05EmailSettings.IsValidEmailSettings)
                {
                    CheckJobsForEmail(updateIDs);
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        private void newStatusEmailSender_ProcessingFinished(object sender, EventArgs e)
        {
            FinishAnEmailProcessing(sender);
        }

        /// <summary>
        /// Clones the cached job and queues ProcessCacheJob for it; any cast or clone failure is
        /// logged and nothing is queued.
        /// </summary>
        public void OnCacheItemUpdate(ICachedJob item)
        {
            try
            {
                IJob job = (IJob)((ICloneable)item.Job).Clone();
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ProcessCacheJob), job);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Builds an independent copy of the fetched job with cloned frames, queues it for
        /// processing, then frees the job ID so later updates can start a new fetch.
        /// </summary>
        private void jfc_OnJobReady(object sender, IJob job, List<IFrame> frames, object args)
        {
            try
            {
                IJob j = (IJob)((ICloneable)job).Clone();

                List<IFrame> l = new List<IFrame>();

                foreach (IFrame frame in frames)
                {
                    IFrame f = (IFrame)((ICloneable)frame).Clone();
                    l.Add(f);
                }

                _cpSystem.JobAccessor.AddFramesToJob(j, l);
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ProcessCacheJob), j);
                lock (_jfcListLock)
                {
                    _jfcList.Remove(job.ID);
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Only Error and PRINTED status updates count here, and only when they differ from the
        /// recorded status; an insert always counts. Because of the else-if, an item carrying both
        /// action bits is judged by its status alone.
        /// </summary>
        private void CheckJobsForEmail(UpdateItem[] updateIDs)
        {
            foreach (UpdateItem u in updateIDs)
            {
                bool addFlag = false;

                if ((u.Action & UpdatesCollectorConsts.cUpdateStatus) != 0)
                {
                    UpdateJobStatusItem jobStatus = u as UpdateJobStatusItem;

                    if ((jobStatus != null) &&
                        ((jobStatus.JobStatus == PrintStatus.Error) ||
                        (jobStatus.JobStatus == PrintStatus.PRINTED)))
                    {
                        lock (_syncObject)
                        {
                            PrintStatus pastStatus;

                            if (!_printedJobs.TryGetValue(jobStatus.ID, out pastStatus) || pastStatus != jobStatus.JobStatus)
                            {
                                addFlag = true;
                            }
                        }
                    }
                }
                else if ((u.Action & UpdatesCollectorConsts.cInsert) != 0)
                {
                    addFlag = true;
                }

                if (addFlag == true)
                {
                    bool found = false;

                    lock (_jfcListLock)
                    {
                        found = _jfcList.ContainsKey(u.ID);
                    }

                    // A new fetcher is registered before its request starts, so a second update
                    // for the same ID is skipped while the load is pending.
                    if (!found)
                    {
                        JobFromCache jfc = new JobFromCache(_mainCache.Jobs, _mainCache.Images, null);
                        jfc.OnJobReady += jfc_OnJobReady;

                        lock (_jfcListLock)
                        {
                            _jfcList[u.ID] = jfc;
                        }

                        jfc.GetCompleteJobTreeFromCache(u.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It returns early for a null or non-imported job, for a
        /// non-regular purpose, or for a state other than Error or PRINTED, in that order, before
        /// it touches _printedJobs.
        /// </summary>
        private void ProcessCacheJob(object jobObject)
        {
            LanguageUtil.SetThreadLanguage();
            try
            {
                IJob job = jobObject as IJob;

                if (job == null || !job.IsImported)
                {
                    // not an imported job, exit here
                    return;
                }

                if (job.Purpose != PrintJobPurpose.Regular)
                {
                    return;
                }

                if (job.State != PrintStatus.Error
                    && job.State != PrintStatus.PRINTED)
                {
                    return;
                }

                // this status of the job should be registered in the job and an mail should be sent to the people which are on the 
                // job notification user list
                // find out if the status is already reached
                bool statusNotInList = true;
                PrintStatus comparedJobStatus = PrintStatus.CLOSED;

                lock (_syncObject)
                {
                    // A repeat of the recorded status ends processing; a new or changed status is
                    // recorded before any mail is tried, so a later failure does not cause a retry
                    // for the same status.
                    if (_printedJobs.TryGetValue(job.ID, out comparedJobStatus))
                    {
                        if (comparedJobStatus == job.State)
                        {
                            statusNotInList = false;
                        }
                    }

                    // Overwrite even the status is is only refreshed
                    _printedJobs[job.ID] = job.State;
                }

                if (statusNotInList == false)
                {
                    return;
                }

                string emailToValues = null;
                string emailCcValues = null;
                string emailBccValues = null;
                string emailFromValues = null;
                                
                // Without settings XML there are no recipients, so nothing is sent, although the
                // status is already recorded.
                if (string.IsNullOrEmpty(job.JobStatusEmailSettingsXml))
                    return;

                FastXMLReader xmlReader = new FastXMLReader(job.JobStatusEmailSettingsXml);
                // Reads the first value found under each path in the job's settings XML.
                emailToValues = xmlReader.GetFirstNodeValue("JobStatusEmailSettingsXmlNode|EmailTo");
                emailCcValues = xmlReader.GetFirstNodeValue("JobStatusEmailSettingsXmlNode|EmailCc");
                emailBccValues = xmlReader.GetFirstNodeValue("JobStatusEmailSettingsXmlNode|EmailBcc");
                emailFromValues = xmlReader.GetFirstNodeValue("JobStatusEmailSettingsXmlNode|EmailFrom");

                // Mail is skipped only when all four values are null or empty; for example, a From
                // address alone is enough to continue.
                if (String.IsNullOrEmpty(emailToValues) && String.IsNullOrEmpty(emailCcValues) && String.IsNullOrEmpty(emailBccValues) && String.IsNullOrEmpty(emailFromValues))
                {
                    return;
                }

                // Unlike CPJobsEmailService, the sender and its preview requestor are always
                // created, and this happens before the try block, so a failure here reaches the
                // outer handler and writes no protocol entry.
                CPStatusEmailSender newEmailSender = new CPStatusEmailSender();

                // the status mail needs a preview requestor for its thumbnails and large preview
                IPreviewRequestor requestor = _cpSystem.SystemCreatorPreviewRequestor(
                    _cpSystem,
                    newEmailSender.OnPreview,
                    _mainCache,
                    "CPEmailService",
                    true);

                try
                {
                    //--- Send the Job Status Email to the notification users ---
                    // get the smtp settings
                    String host = _cpSystem.CP05EmailSettings.SmtpServer;
                    int port = _cpSystem.CP05EmailSettings.SmtpPort;
                    String username = _cpSystem.CP05EmailSettings.UserName;
                    String password = _cpSystem.CP05EmailSettings.Password;
                    bool useSSL = _cpSystem.CP05EmailSettings.UseSSL;
                    IEmailClient emailClient = null;

                    // we could be here if the mail is imported to the job and no mail setting exist
                    if (port <= 0)
                    {
                        Trace.TraceWarning("Smtp and port information not correct");
                        return;
                    }

                    // Missing credentials select the constructor without a user name or password;
                    // the oAuth setting is passed either way.
                    if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                    {
                        emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, host, port, useSSL);
                    }
                    else
                    {
                        emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, host, port, username, password, useSSL);
                    }

                    // Init receives the requestor, the job, the SMTP client and the pools and
                    // database parts the sender needs; it must run before StartProcessing.
                    newEmailSender.Init(
                        requestor,
                        job,
                        _cpSystem.ProofControlEvaluationObject,
                        _cpSystem.SystemDB.DBCommon,
                        _cpSystem.CP05EmailSettings,
                        _cpSystem.ProductInfo,
                        _cpSystem.SystemPools.PaperPool,
                        _cpSystem.SystemPools.PrinterPool,
                        _cpSystem.SystemDB.Entities.ProofControlData,
                        _cpSystem.SystemDB.DBGUI,
                        _cpSystem.SystemPools.PrinterCalibrationPool,
                        _cpSystem.SystemPools.StdPool,
                        emailClient);

                    // The handler and the list entry are in place before StartProcessing, so a
                    // finish during that call is still cleaned up.
                    newEmailSender.ProcessingFinished += newStatusEmailSender_ProcessingFinished;

                    lock (_syncObject)
                    {
                        _statusEmailSenders.Add(newEmailSender);
                    }

                    newEmailSender.StartProcessing();

                    // Written once StartProcessing returns, not when ProcessingFinished fires.
                    IQuarorioResult result = QuarorioResultFactory.GetSuccess("Job Status Email Notification was sent.");
                    _cpSystem.SystemDB.DBGUI.SetJobProtocolEntry(job.ID, result, DateTime.Now);
                }
                catch (Exception e)
                {
                    Logging.LogException(e);
                    IQuarorioResult result = QuarorioResultFactory.GetCustomWarning("Job Status EMail Warning: " + e.Message);
                    _cpSystem.SystemDB.DBGUI.SetJobProtocolEntry(job.ID, result, DateTime.Now);

                    // Reverses the setup for the failed sender; unlike CPJobsEmailService, an
                    // exception during this cleanup is logged rather than swallowed.
                    if (newEmailSender != null)
                    {
                        try
                        {
                            newEmailSender.ProcessingFinished -= newStatusEmailSender_ProcessingFinished;

                            lock (_syncObject)
                            {
                                if (_statusEmailSenders.Contains(newEmailSender))
                                {
                                    _statusEmailSenders.Remove(newEmailSender);
                                }
                            }
                            newEmailSender.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Finish callback target: detach the handler, delist the sender under the lock, then
        /// dispose it. A sender of another type is ignored.
        /// </summary>
        private void FinishAnEmailProcessing(object sender)
        {
            CPStatusEmailSender senderObject = sender as CPStatusEmailSender;

            if (senderObject != null)
            {
                senderObject.ProcessingFinished -= newStatusEmailSender_ProcessingFinished;

                lock (_syncObject)
                {
                    if (_statusEmailSenders.Contains(senderObject))
                    {
                        _statusEmailSenders.Remove(senderObject);
                    }
                }
                
                senderObject.Dispose();
            }
        }
    }
}
