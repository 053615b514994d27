/*
 * Turns job status updates into job accounting records. Register subscribes to job updates; when a
 * job reaches PrintStatus.OutputOff and its printer supports job accounting, a JobAccountingThread
 * starts and is kept in _jobs2Threads under the job id. WriteJobAccounting2DB later writes the
 * results of finished threads to the database and drops them, leaving running ones for a later
 * call. Unregister does the same write, but first aborts and drops every unfinished thread, then
 * unsubscribes.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.JobAccounting;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.QuarorioResult;


namespace QUARORIO.CP.Tools
{
    class JobStateObjserver4JobAccounting : IJobAccountingObserver
    {
        IUpdatesCollector _updatesCollector;
        ICPDatabase _cpDatabase;
        IPrinterPool _cpIPrinterPool;
        ICPSystemDefaults _cpICPSystemDefaults;
        JobAccountingDataAvailableDelegate _JobAccountingAvailableDelegate;
        /// <summary>
        /// Holds one entry per job with a started accounting thread. An entry leaves only when its
        /// result has been written or its thread aborted. Additions and removals are made under a
        /// lock on the dictionary itself.
        /// </summary>
        Dictionary<Guid, JobAccountingThread> _jobs2Threads = new Dictionary<Guid, JobAccountingThread>();
        private const string NUMBER_UNIT_FORMAT_STR = "{0:F2}";

        public JobStateObjserver4JobAccounting(
            IUpdatesCollector updatesCollector,
            ICPDatabase cpDatabase,
            IPrinterPool cpIPrinterPool,
            ICPSystemDefaults cpICPSystemDefaults,
            JobAccountingDataAvailableDelegate aJobAccountingAvailableDelegate
            )
        {
            _updatesCollector = updatesCollector;
            _cpDatabase = cpDatabase;
            _cpIPrinterPool = cpIPrinterPool;
            _cpICPSystemDefaults = cpICPSystemDefaults;
            // This stores a delegate that forwards to the given one through its Invoke method. It
            // is attached to every accounting thread started later.
            _JobAccountingAvailableDelegate = aJobAccountingAvailableDelegate.Invoke;
        }

        public void Register()
        {
            // Without an update collector nothing is subscribed, so no accounting thread is ever
            // started.
            if (_updatesCollector == null)
                return;
            _updatesCollector.UpdatesJobsEvent += this.OnUpdatesJobsEvent;
        }

        public void Unregister()
        {
            //in some cases there is no possibility to get deleted-notification from smartview/hotfoldermonitor
            //that is the reason for writing DB-JobAccounting data directly before unregistering
            WriteJobAccountingData2DB(true);
            if (_updatesCollector == null)
                return;
            _updatesCollector.UpdatesJobsEvent -= this.OnUpdatesJobsEvent;  
        }

        public void WriteJobAccounting2DB()
        {
            WriteJobAccountingData2DB(false);
        }

        private void OnUpdatesJobsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            if (updateIDs == null)
                return;
            // Any exception ends the loop silently, so items after the failing one in the same
            // batch are not handled.
            try
            {
                foreach (UpdateItem item in updateIDs)
                {
                    // Action is a bit mask: an item counts when the status bit is set, whatever
                    // other bits come with it. Items that are not UpdateJobStatusItem are skipped.
                    if ((item.Action & UpdatesCollectorConsts.cUpdateStatus) == UpdatesCollectorConsts.cUpdateStatus)
                    {
                        UpdateJobStatusItem status = item as UpdateJobStatusItem;
                        if (status != null)
                        {
                            HandleStatusChange(status.ID, status.JobStatus);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void WriteJobAccountingData2DB(bool AbortAllThreads)
        {
            lock (_jobs2Threads)
            {
                //to allow remove inside the loop
                foreach (KeyValuePair<Guid, JobAccountingThread> keyVal in (new Dictionary<Guid, JobAccountingThread>(this._jobs2Threads)))
                {
                    JobAccountingThread threadObj = keyVal.Value;
                    if (threadObj == null)
                        continue;
                    if (threadObj.WorkDone)
                    {
                        if (threadObj.QuarorioResult.Succeeded)
                        {
                            // The database gets the raw values in square metres and millilitres;
                            // only the protocol text is converted to the default area unit.
                            _cpDatabase.DBGUI.SetJobAccountingData(keyVal.Key, threadObj.MediaUsage_SqrM, threadObj.TotalInkUsage_ml);

                            double mediaUsageCPDefaultUnit = UnitConverter.Convert(threadObj.MediaUsage_SqrM, AreaUnit.MeterSq, _cpICPSystemDefaults.DefaultAreaUnit);
                            // Any default unit other than MeterSq gets the square-foot label.
                            string areaUnitText = _cpICPSystemDefaults.DefaultAreaUnit == AreaUnit.MeterSq ? QUARORIO.Localized.Resources.Properties.Resources.sqrm : QUARORIO.Localized.Resources.Properties.Resources.sqrft;
                            string jobProtocolText = QUARORIO.Localized.Resources.Properties.Resources.JobAccountingInformationFormat(mediaUsageCPDefaultUnit, areaUnitText, threadObj.TotalInkUsage_ml);
                            _cpDatabase.DBGUI.SetJobProtocolEntry(keyVal.Key, QuarorioResultFactory.GetSuccess(jobProtocolText), DateTime.Now);
                        }
                        else
                            _cpDatabase.DBGUI.SetJobProtocolEntry(keyVal.Key, threadObj.QuarorioResult, DateTime.Now);                   
                        // Finished entries are removed whether they succeeded or failed, so each
                        // result is written once.
                        this._jobs2Threads.Remove(keyVal.Key);

                    }
                    else
                    {
                        // Unfinished threads are aborted only when the flag is set, as from
                        // Unregister, and nothing is written for them. Without the flag they stay
                        // for the next call.
                        if (AbortAllThreads == true)
                        {
                            threadObj.Abort();
                            this._jobs2Threads.Remove(keyVal.Key);
                        }
                        else
                        {
                            //nothing to do because the thead is still i work;
                        }
                    }
                }
            }
        }

        private void HandleStatusChange(Guid jobID, PrintStatus jobState)
        {
            // OutputOff = 7 so is not intented with enum class PrintStatus 
            // beacause other hotfolders (e.g. Adapterportal) will use it.
            if (jobState == PrintStatus.OutputOff)
                // on this point the PrinterSensor Values are already deleted then set
                Try2ReceiveJobAccountingData(jobID);
        }

        private void Try2ReceiveJobAccountingData(Guid aJobGuid)
        {
            Guid printer;
            printer = new Guid();
            // No thread is started for a job without a printer in the database, a printer the pool
            // returns as null, or a printer without job accounting support.
            if(_cpDatabase.DBGUI.GetPrinterForJob(aJobGuid, out printer))
            {
                IPrinterJobAccounting printerObj = _cpIPrinterPool.GetPrinter(printer);
                if (printerObj != null && printerObj.IsJobAccountingSupported() == true)
                {
                    if (_jobs2Threads.ContainsKey(aJobGuid)) //report is not loaded from previous status
                        return;
                    // The thread gets the UI culture of the thread that delivered the status
                    // update.
                    JobAccountingThread newThreadObj = new JobAccountingThread(aJobGuid, printerObj, System.Threading.Thread.CurrentThread.CurrentUICulture);
                    newThreadObj._JobAccountingDataAvailable += this._JobAccountingAvailableDelegate;
                    lock (_jobs2Threads)
                    {
                        this._jobs2Threads.Add(aJobGuid, newThreadObj);
                    }
                    newThreadObj.Start();
                }
            }
        }
    }
}
