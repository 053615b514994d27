/*
 * Watches printer updates and printer-calibration updates and turns them into two kinds of
 * follow-up. The first is a restart of the print job through the database GUI layer when the media
 * or calibration of a busy printer changes. The second is upkeep of automatic calibration and
 * automatic check-and-clean tasks inside one shared timer rule. Both update handlers first reduce
 * each update's action bits to a DataBaseUpdateAction, then call TryToReprint and the two
 * Check...Scheduler methods. A per-printer PreprintCache remembers the last seen paper type, paper
 * size and roll state, plus a pending calibration flag, so a restart is requested only when a
 * value actually changes.
 */
using System;
using System.Collections.Generic;

using BasicTools;

using QUARORIO.BasicTypes.Types;
using QUARORIO.BasicTypes.States;

using QUARORIO.CPTools.Scheduler;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SchedulerTasks;

namespace QUARORIO.CP
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class UserActionScheduler
	{ 
		/// <summary>
		/// Result of GetDataBaseUpdateAction for one update; No means none of the recognized bits
		/// was set and no full refresh was flagged.
		/// </summary>
		public enum DataBaseUpdateAction
		{
			No,
			Insert,
			Delete,
			Parameters,
			State,
			Full
		}
		/// <summary>
		/// Holds the last media state seen for one printer, which TryToReprint uses to detect
		/// changes. The IsNotEqualAndRefresh methods compare and overwrite in one step, so each
		/// change is reported once: with a cached paper size A, passing B returns true and stores
		/// B, and passing B again returns false.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		internal class PreprintCache
		{ 
			private Guid _paperSize;
			private Guid _paperType;
			private bool _caliReprint;

			public bool _roll;
		
			public PreprintCache(Guid paperType,Guid paperSize,bool caliReprint,bool roll)
			{ 
				_paperType=paperType;
				_paperSize=paperSize;
				_caliReprint=caliReprint;
				_roll = roll;
			}
			public Guid PaperSize
			{
				get
				{
					return _paperSize;
				}
				set
				{
					_paperSize=value;
				}
			}
			public Guid PaperType
			{
				get
				{
					return _paperType;
				}
				set
				{
					_paperType=value;
				}
			}
			public bool Reprint4Cali
			{
				get
				{
					return _caliReprint;
				}
				set
				{
					_caliReprint=value;
				}
			}

			public bool Roll
			{ 
				get
				{ 
					return _roll;
				}
				set
				{ 
					_roll=value;
				}
			}

			public bool IsNotEqualAndRefreshPaperType(Guid paperType)
			{ 
				bool ret=paperType!=this._paperType;
				this._paperType=paperType;

				return ret;
			}

			public bool IsNotEqualAndRefreshPaperSize(Guid paperSize)
			{ 
				bool ret=paperSize!=this._paperSize;
				this._paperSize=paperSize;

				return ret;
			}

			/// <summary>
			/// Reads and clears the pending calibration flag: it returns true once after
			/// Reprint4Cali was set, then false until the flag is set again.
			/// </summary>
			public bool IsPrinterCaliChangedToTrue()
			{ 
				bool retVal=this._caliReprint;
				this._caliReprint=false;

				return retVal;
			}

			public bool IsNotEqualAndRefreshRoll(bool roll)
			{ 
				bool retVal=roll!=this._roll;
				this._roll=roll;

				return retVal;
			}
		}

		private QUARORIO.CPTypes.System.ICPSystem _system;
		/// <summary>
		/// Keyed by printer ID and filled in the constructor and, when an entry is missing, in
		/// TryToReprint; entries are never removed here.
		/// </summary>
		private Dictionary<Guid, PreprintCache> _reprintCache;
		/// <summary>
		/// One timer rule shared by both scheduler checks, holding the calibration and
		/// check-and-clean tasks of all printers; it stays null until some printer first needs an
		/// active task and is then registered once with AutoActionScheduler.
		/// </summary>
		private TimerTableRule				   _timerRule;
		/// <summary>
		/// When false, both update handlers drop incoming updates; dropped updates are not replayed
		/// after re-enabling.
		/// </summary>
		private bool						   _enable;

		public UserActionScheduler(QUARORIO.CPTypes.System.ICPSystem system)
		{
			_system = system;
			// The handlers are attached before the cache is filled, but _enable stays false until
			// the end of the constructor, so updates arriving in the meantime are ignored.
			_system.UpdatesCollector.UpdatesPrinterEvent+=new UpdatesDelegate(_updatesCollector_UpdatesPrinterEvent);
			_system.UpdatesCollector.UpdatesPrinterCaliEvent += new UpdatesDelegate(_updatesCollector_UpdatesPrinterCaliEvent);

			this._reprintCache=new Dictionary<Guid, PreprintCache>();
			PrinterBase[] printerArray =	_system.SystemPools.PrinterPool.GetAllPrinters();

			// Seeds each printer with its current media and no pending calibration, so the first
			// parameter update after start compares against real values instead of counting as a
			// full change; the printer's timer tasks are also created or updated.
			foreach (PrinterBase printer in printerArray)
			{if(!this._reprintCache.ContainsKey(printer.PrinterID))
				{
					this._reprintCache.Add(printer.PrinterID,new PreprintCache(printer.Media.PaperType,printer.Media.PaperSize,false,printer.Media.IsPaperSizeRoll()));
				}

				this.CheckAutoCalibrationScheduler(printer.PrinterID, 0);
				this.CheckAutoCheckAndCleanScheduler(printer.PrinterID, 0);
			}

			_enable = true;
		}

		public bool Enable 
		{ 
			get
			{ 
				return _enable;
			}
			set
			{ 
				_enable = value;
			}
		}

		/// <summary>
		/// Handles printer table updates. State changes and full refreshes do nothing. A parameter
		/// change may restart a running job and re-checks both timer tasks. An inserted or deleted
		/// printer only re-checks the timer tasks, whose removal path applies once the printer is
		/// gone from the pool.
		/// </summary>
		private void _updatesCollector_UpdatesPrinterEvent(UpdateItem[] updateIDs, bool fullRefresh)
		{ 
			if(!_enable)
			{ 
				return;
			}
			foreach(UpdateItem update in updateIDs)
			{ 
				// State is tested first, so an update carrying both the state bit 8 and the
				// parameter bit 4 (value 12) counts as State and triggers nothing here.
				switch (GetDataBaseUpdateAction( update.Action, fullRefresh))
				{
					case DataBaseUpdateAction.State:
					{    
						break;
					}
					case DataBaseUpdateAction.Full:
                        break;
					case DataBaseUpdateAction.Parameters:
					{
						TryToReprint(update.ID, 2048u); //2048 = Update Printer Parameter
						this.CheckAutoCalibrationScheduler(update.ID, 2048u); // 2048 = Update Printer Parameter
						this.CheckAutoCheckAndCleanScheduler(update.ID, 2048u); // 2048 = Update Printer Parameter
                        break;
					}
                    case DataBaseUpdateAction.Insert:
                    case DataBaseUpdateAction.Delete:
					{
                        this.CheckAutoCalibrationScheduler(update.ID, 2048u); // 2048 = Update Printer Parameter
						this.CheckAutoCheckAndCleanScheduler(update.ID, 2048u); // 2048 = Update Printer Parameter
                        break;
					}
					default:
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Handles calibration table updates: the changed calibration is mapped back to its printer
		/// and a calibration restart is flagged; updates whose printer cannot be resolved are
		/// skipped, and full refreshes and state updates do nothing.
		/// </summary>
		void _updatesCollector_UpdatesPrinterCaliEvent(UpdateItem[] updateIDs, bool fullRefresh)
		{ 
			if(!_enable)
			{ 
				return;
			}
			foreach(UpdateItem update in updateIDs)
			{ 
				switch (GetDataBaseUpdateAction( update.Action, fullRefresh))
				{
					case DataBaseUpdateAction.Insert:
					case DataBaseUpdateAction.Delete:
					case DataBaseUpdateAction.Parameters:
					{
                        System.Guid printerID= GetPrinterFromPrinterCali(update.ID);
                        if (printerID != Guid.Empty)
                            TryToReprint(printerID, 1048576u);  //1048576 = Update Printer Calil
						
                        break;
					}
					default:
					{    
						break;
					}
				}
			}
		}

		/// <summary>
		/// Resolves a calibration or custom-calibration ID to the ID of its printer, or Guid.Empty
		/// when the pool yields no record.
		/// </summary>
		private Guid GetPrinterFromPrinterCali(Guid guid)
		{
			PrinterCali printerCali;
			_system.SystemPools.PrinterCalibrationPool.GetPrinterCaliOrCustom(guid, out printerCali);
			if (printerCali!= null)
				return printerCali.Printer;
			return Guid.Empty;
		}

        /// <summary>
        /// Keeps the shared timer rule in line with one printer's auto-calibration setting. With no
        /// setting and the printer gone from the pool, its task is removed; with an empty AutoCali,
        /// an existing task is removed. Otherwise an existing task is updated from the printer or a
        /// new one is added.
        /// </summary>
        private void CheckAutoCalibrationScheduler(Guid printerID, uint upCollector)
        {
            PrinterBase printer = _system.SystemPools.PrinterPool.GetPrinter(printerID);
            IAutoCaliTimerable autoCali = PrinterAutoCaliTask.getAutoCaliTimerFromPrinter(printer, _system.SystemPools);
            if (autoCali == null)
            {
                if (printer == null && _timerRule != null)
                {
                    try
                    {
                        foreach (ITask task in _timerRule.getTasks())
                        {
                            if (task is PrinterAutoCaliTask)
                            {
                                PrinterAutoCaliTask autoCaliTask = (PrinterAutoCaliTask)task;
                                if (autoCaliTask.PrinterId == printerID)
                                {
                                    _timerRule.RemoveTask(autoCaliTask);
                                    if (_timerRule.getTasks().Count <= 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors during removal are only logged, so a failed cleanup does not
                        // abort the update handler.
                        global::BasicTools.Logging.Logging.LogMessage(ex.Message);
                    }
                }
                return;
            }
            if (_timerRule == null)
            {
                // No rule exists yet and nothing needs scheduling, so no empty rule is registered.
                if (autoCali.AutoCali == Guid.Empty)
                {
                    return;
                }
                _timerRule = new TimerTableRule();
                AutoActionScheduler.Instance.AddRule(_timerRule);
            }
            // Tasks are added only when none matches the printer, so at most one match is found
            // here; it is updated or removed and the method returns.
            foreach (ITask task in _timerRule.getTasks())
            {
                if (task is PrinterAutoCaliTask)
                {
                    PrinterAutoCaliTask autoCaliTask = (PrinterAutoCaliTask)task;
                    if (autoCaliTask.PrinterId == printer.PrinterID)
                    {
                        if (autoCali.AutoCali == Guid.Empty)
                        {
                            _timerRule.RemoveTask(autoCaliTask);
                            return;
                        }
                        autoCaliTask.UpdateTask(printer);
                        return;
                    }
                }
            }
            if (autoCali.AutoCali != Guid.Empty)
            {
                PrinterAutoCaliTask autoCaliTask2 = new PrinterAutoCaliTask(printer, _system);
                if (autoCaliTask2 != null)
                {
                    _timerRule.AddTask(autoCaliTask2);
                }
            }
        }

        /// <summary>
        /// Follows the same flow as CheckAutoCalibrationScheduler for check-and-clean tasks, with
        /// AutoCheckAndCleanInUse in place of a non-empty AutoCali; both add into the same
        /// _timerRule, so whichever first meets an active printer creates and registers it.
        /// </summary>
        private void CheckAutoCheckAndCleanScheduler(Guid printerID, uint upCollector)
        {
            PrinterBase printer = _system.SystemPools.PrinterPool.GetPrinter(printerID);
            IAutoCheckAndClean autocheckandclean = PrinterAutoCheckAndCleanTask.GetAutoCheckAndCleanTimerFromPrinter( printer, _system.SystemPools);
            if (autocheckandclean == null)
            {
                if (printer == null && _timerRule != null)
                {
                    try
                    {
                        foreach (ITask task in _timerRule.getTasks())
                        {
                            if (task is PrinterAutoCheckAndCleanTask)
                            {
                                PrinterAutoCheckAndCleanTask autoCheckAndCleanTask = (PrinterAutoCheckAndCleanTask)task;
                                if (autoCheckAndCleanTask.PrinterId == printerID)
                                {
                                    _timerRule.RemoveTask(autoCheckAndCleanTask);
                                    if (_timerRule.getTasks().Count <= 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        global::BasicTools.Logging.Logging.LogMessage(ex.Message);
                    }
                }
                return;
            }
            if (_timerRule == null)
            {
                if (!autocheckandclean.AutoCheckAndCleanInUse)
                {
                    return;
                }
                _timerRule = new TimerTableRule();
                AutoActionScheduler.Instance.AddRule(_timerRule);
            }
            foreach (ITask task in _timerRule.getTasks())
            {
                if (task is PrinterAutoCheckAndCleanTask)
                {
                    PrinterAutoCheckAndCleanTask autoCheckAndCleanTask = (PrinterAutoCheckAndCleanTask)task;
                    if (autoCheckAndCleanTask.PrinterId == printer.PrinterID)
                    {
                        if (!autocheckandclean.AutoCheckAndCleanInUse)
                        {
                            _timerRule.RemoveTask(autoCheckAndCleanTask);
                            return;
                        }
                        autoCheckAndCleanTask.UpdateTask(printer);
                        return;
                    }
                }
            }
            if (autocheckandclean.AutoCheckAndCleanInUse)
            {
                PrinterAutoCheckAndCleanTask autoCheckAndCleanTask2 = new PrinterAutoCheckAndCleanTask(printer, _system.SystemPools, _system.ProductInfo, _system.SystemDB);
                if (autoCheckAndCleanTask2 != null)
                {
                    _timerRule.AddTask(autoCheckAndCleanTask2);
                }
            }
        }

		/// <summary>
		/// Decides which restarts a change calls for and requests them through DBGUI.TryToRestart.
		/// Only a printer in Printing or Scheduling state is compared against its cache. A
		/// calibration update still records a pending flag when the printer is idle, and a later
		/// update arriving while the printer is busy consumes it. Media changes made while idle
		/// stay uncached and are reported by the first parameter update that arrives while it is
		/// busy.
		/// </summary>
		private void TryToReprint(Guid printerID, uint upCollector)
		{ 
			bool reprint1=false;
			bool reprint2=false;
			bool reprint3=false;
			bool roll=false;

			PrinterBase printer=_system.SystemPools.PrinterPool.GetPrinter(printerID);

			if(printer!=null)
			{ 
				if(upCollector==1048576u) //=Update Printer Cali
				{
					if(!this._reprintCache.ContainsKey(printerID))
					{ 
						this._reprintCache.Add(printerID,new PreprintCache(printer.Media.PaperType,printer.Media.PaperSize,true,printer.Media.IsPaperSizeRoll()));
					}
					else
					{
						this._reprintCache[printerID].Reprint4Cali=true;
					}
				}

				if (printer.PrinterStatus == QueueStatus.Printing || printer.PrinterStatus == QueueStatus.Scheduling)
				{ 
					if(upCollector==2048u) //=Update Printer Parameter
					{ 
						if(!this._reprintCache.ContainsKey(printerID))
						{
							// A busy printer with no cache entry counts as changed in every
							// respect, so restarts with both 2 and 3 are requested.
							reprint1=true;
							reprint2=true;
							roll=true;

							this._reprintCache.Add(printerID,new PreprintCache(printer.Media.PaperType,printer.Media.PaperSize,false,printer.Media.IsPaperSizeRoll()));
						}
						else
						{
							// Each call also stores the new value, so repeating an update with the
							// same media requests nothing. Example: cached size A and type T, new
							// size B and type T give reprint1 true, reprint2 false and a single
							// restart with 2.
							reprint2=this._reprintCache[printerID].IsNotEqualAndRefreshPaperType(printer.Media.PaperType);
							reprint1=this._reprintCache[printerID].IsNotEqualAndRefreshPaperSize(printer.Media.PaperSize);
							roll=this._reprintCache[printerID].IsNotEqualAndRefreshRoll(printer.Media.IsPaperSizeRoll());
						}
					}
				
					// The entry is present here for both codes the handlers pass, since each
					// branch above adds it when missing.
					reprint3=this._reprintCache[printerID].IsPrinterCaliChangedToTrue();
				}
			}
			if(reprint1)
			{ 
				IQuarorioResult result=_system.SystemDB.DBGUI.TryToRestart(printerID,2);

				if(result.Succeeded==false)
				{ 
					//DO NOT LOG ANYTHING BECAUSE THERE IS PROBABLY NO JOB IS PRINTING!
				}
			}

			// A paper type change and a roll change share one restart, which is requested once
			// even when both changed.
			if(reprint2 || roll)
			{ 
				IQuarorioResult result=_system.SystemDB.DBGUI.TryToRestart(printerID,3);
				if(result.Succeeded==false)
				{ 
					//DO NOT LOG ANYTHING BECAUSE THERE IS PROBABLY NO JOB IS PRINTING!
				}
			}
			if(reprint3)
			{ 
				IQuarorioResult result=_system.SystemDB.DBGUI.TryToRestart(printerID,4);
				if(result.Succeeded==false)
				{ 
					//DO NOT LOG ANYTHING BECAUSE THERE IS PROBABLY NO JOB IS PRINTING!
				}
			}
		}

		/// <summary>
		/// Examines UpdateAction value and removes non-value bits
		/// </summary>
		/// <param name="upAction"> bitwise anded value of UpdateAction and all bits that should be ignored</param>
		public static DataBaseUpdateAction GetDataBaseUpdateAction(uint upAction, bool fullRefresh)
		{
			// Bits are tested in a fixed order, full refresh then 8, 1, 2 and 4, so each update
			// yields one action. Example: upAction 5 (bits 1 and 4) yields Insert and hides the
			// parameter bit, while upAction 16 yields No.
			if (fullRefresh)
				return DataBaseUpdateAction.Full;
			if ((8u & upAction) != 0)
				return DataBaseUpdateAction.State;
			if ((1u & upAction) != 0)
				return DataBaseUpdateAction.Insert;
            if ((2u & upAction) != 0)
				return DataBaseUpdateAction.Delete;
			if ((4u & upAction) != 0)
				return DataBaseUpdateAction.Parameters;
			return DataBaseUpdateAction.No;
		}
	}
}
