/*
 * Counts jobs per printer and triggers a head cleaning when a printer reaches its clean-head
 * frequency. For each update item, Execute resolves the job's printer, finds its clean-head
 * settings among the maintenance entries, and counts the job only when the frequency is non-zero.
 * Reaching the frequency writes an application event, assigns CleanHeads on the settings object
 * and resets the count. Counts are kept in memory per instance.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers;
using QUARORIO.Db;

namespace QUARORIO.CP.SchedulerTasks
{
	internal class PrinterCleanHeadJobCountTask : ITask
	{
        #region Private members
        
        private const string ANY_STRING = "AnyString";

		private ICPSystem _CpSystem;
        /// <summary>
        /// Jobs per printer ID counted since the last cleaning.
        /// </summary>
        private Dictionary<Guid,int> _JobCountsPerPrinter;

		#endregion

		#region Constructor(s)

		public PrinterCleanHeadJobCountTask(ICPSystem iCpSystem)
		{
			_CpSystem = iCpSystem;
            _JobCountsPerPrinter = new Dictionary<Guid,int>();
        }
		#endregion
		#region ITask

        #region ITask Members

		public IQuarorioResult Execute(ISchedulerEventArgs ea)
		{
			if (ea != null)
			{
				// executed before the job creation
				if (ea.UpdateItems != null)
				{
					foreach (UpdateItem lUp in ea.UpdateItems)
					{
                        // Job Properties UpdateItem
                        // .ID Job ID

                        Guid iJobId = lUp.ID;

                        Guid iPrinterId;
                        // Items whose job has no printer, or whose printer ID is empty, are
                        // skipped.
                        bool hasPrinter = _CpSystem.SystemDB.DBGUI.GetPrinterForJob(iJobId, out iPrinterId);
                        if (hasPrinter == true)
                        {
                            if (Guid.Empty != iPrinterId)
                            {
                                ICleanHeadJobCountable iCleanHeadJobCountSettings = GetCleanHeadJobCountSettings(iPrinterId);
                                if (iCleanHeadJobCountSettings != null)
                                {
                                    // A frequency of 0 turns counting off, so such printers get no
                                    // entry here.
                                    if (iCleanHeadJobCountSettings.CleanHeadFrequency != 0)
                                    {
                                        if (_JobCountsPerPrinter.ContainsKey(iPrinterId))
                                        {
                                            _JobCountsPerPrinter[iPrinterId]++;
                                        }
                                        else
                                        {
                                            _JobCountsPerPrinter.Add(iPrinterId, 1);
                                        }

                                        if (_JobCountsPerPrinter[iPrinterId] >= iCleanHeadJobCountSettings.CleanHeadFrequency)
                                        {
                                            _CpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Task, Resources.ApplicationEvent_PrinterCleaningHeadsStarted);

                                            // The cleaning is requested by assigning CleanHeads on
                                            // the settings object, after the started event is
                                            // logged.
                                            iCleanHeadJobCountSettings.CleanHeads = ANY_STRING;

                                            // Reset to 0, so cleaning repeats every
                                            // CleanHeadFrequency jobs: with a frequency of 5 it
                                            // fires on jobs 5, 10 and 15.
                                            _JobCountsPerPrinter[iPrinterId] = 0;
                                        }
                                    }
                                }
                            }
                        }
					}
				}
			}

			return QuarorioResultFactory.GetSuccess();
		}
        #endregion

        /// <summary>
        /// Returns the last maintenance entry implementing ICleanHeadJobCountable, since the loop
        /// keeps overwriting the result; null for a null printer, no maintenance support or no
        /// match.
        /// </summary>
        public static ICleanHeadJobCountable GetCleanHeadJobCountSettings(PrinterBase iPrinter)
        {
            ICleanHeadJobCountable ret = null;
            if (iPrinter != null && iPrinter.IsMaintenanceSupported())
            {
                PrinterMaintenanceBase[] prArr = iPrinter.MaintenanceList.ToArray();
                foreach (PrinterMaintenanceBase iMaintenance in prArr)
                {
                    if (iMaintenance is ICleanHeadJobCountable)
                    {
                        ret = (ICleanHeadJobCountable)iMaintenance;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Resolves the ID through the printer pool; an unknown printer gives null, which Execute
        /// treats as nothing to count.
        /// </summary>
        private ICleanHeadJobCountable GetCleanHeadJobCountSettings(Guid iPrinterId)
        {
            ICleanHeadJobCountable ret = null;
            PrinterBase iPrinter = _CpSystem.SystemPools.PrinterPool.GetPrinter(iPrinterId);
            if (iPrinter != null)
            {
                ret = GetCleanHeadJobCountSettings(iPrinter);
            }
            return ret;
        }
        #endregion

    }
}
