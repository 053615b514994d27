using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Xml;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using BasicTools.Logging;

namespace QUARORIO.Caching.Managers
{
    /// <summary>
    /// The manager for reassigning jobs from an offline printer to another online printer.
    /// </summary>
    public class AutoJobReassignPrinterManager : IAutoJobReassignPrinterManager
    {
        #region Private Fields

        private ICPSystem _cpSystem;
        private PrinterFamilies _printerFamilies = new PrinterFamilies();
        private IDictionary<Guid, double> _printerAreaRelation = new Dictionary<Guid, double>();
        private ManualResetEvent _reassignWaitEvent = new ManualResetEvent(false);
        #endregion

        #region Public Methods

        /// <summary>
        /// The constructor which receives as parameter the system.
        /// </summary>
        /// <param name="system">ICPSystem type object.</param>
        public AutoJobReassignPrinterManager(ICPSystem system)
        {
            _cpSystem = system;
            // Printer families are loaded once from the embedded resource and reused for every
            // compatibility lookup.
            _printerFamilies.InitializePrinterFamiliesStructure(QUARORIO.CPTypes.Properties.Resources.PrinterFamilies);            
        }

        /// <summary>
        /// Used for instantiating the Reassign printer manager object.
        /// </summary>
        /// <param name="cpSystem">Proof control system object.</param>
        /// <returns>An interface instance of JobReassignPrinterManager.</returns>
        public static IAutoJobReassignPrinterManager CreateAutoJobReassignPrinterManager(ICPSystem cpSystem)
        {
            // A null system is only traced. The manager is still created, and its first use will
            // fail on the null.
            if (cpSystem == null)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", nameof(AutoJobReassignPrinterManager), nameof(CreateAutoJobReassignPrinterManager), "Parameter cpSystem is null."));
            }

            return new AutoJobReassignPrinterManager(cpSystem);

        }

        /// <summary>
        /// Reassigns the jobs to another printer automatically if possible.
        /// </summary>
        /// <param name="printerId">The id of the printer to check for jobs which can be reassigned.</param>
        /// <returns>The result so it can give feedback to calling methods why reassign didn't work.</returns>
        public ReassignResult DoAutomaticJobsReassignIfPossible(Guid printerId)
        {
            // 1. Check if there are jobs for printer specified which can be auto reassigned

            var jobId = GetHighestPriorityJobForPrinter(printerId);
            // No eligible job means nothing is tried and no handler is subscribed.
            if (jobId == Guid.Empty)
            {
                return ReassignResult.NoReassignment;
            }

            var retVal = ReassignResult.Fail;
            var alternatePrinters = new List<Guid>();
            GetCompatiblePrintersSortedByArea(printerId, alternatePrinters);

            // Sets retVal when the job is in the successful list. The finally always sets the wait
            // event, even if the handler throws, so the waiting loop is released.
            EventHandler<ReassignJobsToPrinterResult> objReassignFinishedDelegate = delegate (object sender, ReassignJobsToPrinterResult result)
            {
                try
                {
                    if (result.SuccessfulyReassigned.Contains(jobId))
                    {
                        retVal = ReassignResult.Success;
                    }
                }
                catch (Exception exp)
                {
                    Logging.LogException(exp);
                }
                finally
                {
                    // signal that reassign work finished
                    _reassignWaitEvent.Set();
                }
            };
            // Subscribed before any async call so no completion is missed, and removed after the
            // loop so later reassignments do not hit this handler.
            _cpSystem.JobReassignPrinterManager.ReassignJobsToPrinterCompleted += objReassignFinishedDelegate;

            // when calling reassign method we only have a param with a list of jobs, so create a list with one job id
            ICollection<Guid> jobIds = new List<Guid>();
            jobIds.Add(jobId);
            
            var printerStatusProperties = _cpSystem.SystemDB.DBGUI.GetPrinterStatus(); ;

            foreach (var printerFromSortedList in alternatePrinters)
            {

                // Reset before every attempt so the WaitOne below blocks until the completion
                // event of this attempt, not one signalled earlier.
                _reassignWaitEvent.Reset();

                // Printers missing from the status snapshot are logged and skipped.
                var currentPrinter = Array.Find(printerStatusProperties, p => p.id == printerFromSortedList);
                if (currentPrinter != null)
                {
                    // A printer in Error, ReGrip or Off state is never given the job.
                    var isPrinterAvailableForReassigning = currentPrinter.status != QueueStatus.Error && currentPrinter.status != QueueStatus.ReGrip && currentPrinter.status != QueueStatus.Off;
                    if (isPrinterAvailableForReassigning)
                    {
                        // Checked at the top of each pass so the loop stops after the first
                        // printer that accepted the job; a failed attempt leaves retVal as
                        // Fail and the next printer is tried.
                        if (retVal == ReassignResult.Success)
                        {
                            break;
                        }
                        // Passes the one-job list. The WaitOne after it makes the attempts run one
                        // at a time, in area order.
                        _cpSystem.JobReassignPrinterManager.ReassignJobsToPrinterAsync(jobIds, printerFromSortedList, false);
                        //wait until reassign work is finished
                        _reassignWaitEvent.WaitOne();
                    }
                }
                else
                {
                    Logging.LogMessage("GetPrinterCurrentStatusFromDB method failed");
                }
            }
            _cpSystem.JobReassignPrinterManager.ReassignJobsToPrinterCompleted -= objReassignFinishedDelegate;
            return retVal;
        }

        #endregion

        #region internal methods

        /// <summary>
        /// I have to use this method because if I directly subscribe to event in OfflinePrintersMonitor it will not be correctly unsubscribed and this is causing
        /// memory leaks.
        /// For this reason I added handle methods here and the OffLinePrintersMonitor uses the handle methods in AutoJobReassignPrinterManager for instance
        /// </summary>
        /// <param name="printerId">The id of the printer to handle area changed event for.</param>
        /// <param name="jobsCoverageSquareMeter">The area to add for that printer</param>
        public void HandlePrinterAreaChanged(Guid printerId, Double jobsCoverageSquareMeter)
        {
            // Locked because the area map is also read and filled while candidates are gathered
            // and sorted.
            lock (_printerAreaRelation)
            {
                // Replaces the stored value rather than adding to it, so each call sets the
                // printer's current total area.
                if (_printerAreaRelation.ContainsKey(printerId))
                {
                    _printerAreaRelation[printerId] = jobsCoverageSquareMeter;
                }
                else
                {
                    _printerAreaRelation.Add(printerId, jobsCoverageSquareMeter);
                }
            }
        }

        #endregion
        #region private methods
        /// <summary>
        /// Returns next job with highest priority selected
        /// </summary>
        /// <param name="printerId">Printer ID for required queue to </param>
        private Guid GetHighestPriorityJobForPrinter(Guid printerId)
        {
            var doc = new XmlDocument();
            string jobsString = string.Empty;
            string Id = string.Empty;
            Guid jobId = Guid.Empty;
            // The queue is returned as XML through the ref string. LoadXml throws if it is not
            // well-formed.
            _cpSystem.SystemDB.DBGUI.GetQueueItems(printerId, ref jobsString);
            doc.LoadXml(jobsString);

            var jobs = doc.SelectNodes("Jobs/Job");
            // Despite the name, this ends up as the highest priority among jobs in an eligible
            // state. It starts at 0, so if every eligible job has priority 0 or below it stays 0
            // and only priority-0 jobs are picked in the second pass.
            int minPriority = 0;
            foreach (XmlNode ni in jobs)
            {
                var priority = int.Parse(ni.SelectSingleNode("Priority").InnerText);
                var jobState = ni.SelectSingleNode("State").InnerText;
                PrintStatus jobStatus = (PrintStatus)Enum.Parse(typeof(PrintStatus), jobState);

                if (priority > minPriority && CheckIsJobStateOk(jobStatus))
                {
                    minPriority = priority;
                }
            }
            var maxDate = DateTime.MinValue;
            foreach (XmlNode ni in jobs)
            {
                // The state is checked again here because an ineligible job can share the top
                // priority value.
                if (minPriority == int.Parse(ni.SelectSingleNode("Priority").InnerText))
                {
                    var created = DateTime.Parse(ni.SelectSingleNode("Created").InnerText);
                    var jobState = ni.SelectSingleNode("State").InnerText;
                    PrintStatus jobStatus = (PrintStatus)Enum.Parse(typeof(PrintStatus), jobState);

                    // Keeps the oldest creation time, so among jobs of equal top priority the
                    // earliest created wins. For example, jobs created at 10:00 and 09:00 with
                    // priority 5 give the 09:00 job.
                    if (created < maxDate || maxDate == DateTime.MinValue)
                    {
                        if (CheckIsJobStateOk(jobStatus))
                        {
                            maxDate = created;
                            Id = ni.SelectSingleNode("ID").InnerText;
                        }
                    }

                }
            }
            // Returns Guid.Empty when no job qualified; the caller treats that as NoReassignment.
            if (!string.IsNullOrEmpty(Id))
                jobId = new Guid(Id);
            return jobId;
        }

        /// <summary>
        /// Check job state is ok
        /// </summary>
        /// <param name="jobState">Job state</param>
        private bool CheckIsJobStateOk(PrintStatus jobState)
        {
            // Only these states count as waiting jobs that can be moved.
            return jobState == PrintStatus.Available ||
                jobState == PrintStatus.Waiting ||
                jobState == PrintStatus.Rejected ||
                jobState == PrintStatus.NotReadyByCP6;
        }

       

        /// <summary>
        /// 1. Retrieves the printer type of the printer which didn't have substrate else printer type and create a list to store alternate printers or printer in the same printer family.
        /// 2. Iterate trough printer pool and check each printer if is in the alternate printers list if so add to the printerIds list
        /// 3. Order the printerIds list by printer area
        /// </summary>
        private void GetCompatiblePrintersSortedByArea(Guid printerUsedForJobId, List<Guid> compatiblePrintersSortedByArea)
        {
            var printers = ((IPrinterPaperPools)_cpSystem.SystemPools).PrinterPool.GetAllPrinters();
            // Stays Empty if the offline printer is not in the pool. Then only printers whose type
            // id equals Empty, or that match a family found for Empty, are added.
            Guid printerTypeIdUsedForJob = Guid.Empty;
            foreach (var printer in printers)
            {
                lock (_printerAreaRelation)
                {
                    if (!_printerAreaRelation.ContainsKey(printer.PrinterID))
                    {
                        // A printer with no reported area counts as 0, so it sorts before printers
                        // with queued area.
                        _printerAreaRelation.Add(printer.PrinterID, 0);
                    }
                }
                if (printer.PrinterID == printerUsedForJobId)
                {
                    printerTypeIdUsedForJob = printer.PrinterTypeID;
                }
            }
            foreach (var printer in printers)
            {
                if (printer.PrinterID != printerUsedForJobId)
                {
                    //Only printers of the same printer type or of a printer type from the same printer family are compatible.
                    if (printerTypeIdUsedForJob == printer.PrinterTypeID)
                    {
                        compatiblePrintersSortedByArea.Add(printer.PrinterID);
                    }
                    else
                    {
                        // Without a family for the job's printer type, only printers of exactly
                        // the same type are compatible.
                        PrinterFamily printerFamily = _printerFamilies.SearchForPrinterFamilyByPrinterTypeId(printerTypeIdUsedForJob);
                        if (printerFamily != null)
                        {
                            foreach (PrinterType printerType in printerFamily.PrinterTypes)
                            {
                                if (printer.PrinterTypeID == printerType.PrinterTypeId)
                                {
                                    compatiblePrintersSortedByArea.Add(printer.PrinterID);
                                    // Break so a printer is added once even if its type appears
                                    // more than once in the family.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Sorts in ascending order of queued area, least loaded first. Missing keys compare as
            // equal. List.Sort is not stable, so the order among printers with equal area is not
            // fixed.
            compatiblePrintersSortedByArea.Sort((x, y) =>
           {
               lock (_printerAreaRelation)
               {
                   if (!_printerAreaRelation.ContainsKey(x) || !_printerAreaRelation.ContainsKey(y))
                   {
                       return 0;
                   }
                   return _printerAreaRelation[x].CompareTo(_printerAreaRelation[y]);
               }
           });
        }

        #endregion  
    }

}
