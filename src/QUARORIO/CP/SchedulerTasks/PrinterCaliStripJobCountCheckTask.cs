/*
 * Counts jobs per printer and starts a calibration strip verification once a printer reaches its
 * configured job count. For each update item, Execute looks up the job's printer and its strip
 * checker settings, and counts the job only when the checker is in use, scheduler enabled and the
 * job-count rule active. Counts live only in this instance's dictionary.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Printer;
using QUARORIO.CP.CaliContainers;
using static QUARORIO.CP.AppForm;

namespace QUARORIO.CP.SchedulerTasks
{
    class PrinterCaliStripJobCountCheckTask : ITask
    {
        private ICPSystem _cpSystem = null;
        #region Private Members

        /// <summary>
        /// Job count per printer ID since the last verification; it starts empty with each new
        /// instance.
        /// </summary>
        private Dictionary<Guid, int> _jobCountsPerPrinter;
        #endregion

        #region Constructor(s)

        public PrinterCaliStripJobCountCheckTask(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;

            _jobCountsPerPrinter = new Dictionary<Guid, int>();
        }
        #endregion

        #region ITask Members

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            if (ea != null)
            {
                // executed before the job creation

                // Job Properties UpdateItem
                // .ID Job ID

                foreach (var lIUp in ea.UpdateItems)
                {
                    bool isPrinterForJob = false;

                    Guid pId;

                    // The same flag is reused for the settings lookup below.
                    isPrinterForJob = _cpSystem.SystemDB.DBGUI.GetPrinterForJob(lIUp.ID, out pId);

                    if (isPrinterForJob && Guid.Empty != pId)
                    {
                        CaliCheckSettings temp = null;

                        isPrinterForJob = _cpSystem.SystemDB.DBGUI.GetCaliStripCheckerSettings(pId, out temp);

                        if (isPrinterForJob && temp != null && temp.InUse && temp.SchedulerEnabled && temp.NumberOfJobsBeforeNextCaliCheckInUse)
                        {
                            if (_jobCountsPerPrinter.ContainsKey(pId))
                            {
                                _jobCountsPerPrinter[pId]++;
                            }
                            else
                            {
                                _jobCountsPerPrinter.Add(pId, 1);
                            }

                            if (_jobCountsPerPrinter[pId] >= temp.NumberOfJobsBeforeNextCaliCheck)
                            {
                                QUARORIO.CP.AppForm.Controller.GetCaliVerificationContoller().VerifyCalibration(temp);

                                // Resetting to -1 instead of 0 means the next verification needs
                                // one job more than the threshold: with a threshold of 3 it fires
                                // on the 3rd job, then after 4 more.
                                _jobCountsPerPrinter[pId] = -1;
                            }
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

    }
}
