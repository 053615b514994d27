/*
 * Holds an Epson printer's maintenance settings and its manual maintenance triggers as properties,
 * which the attributes expose for display and XML serialization. The scheduling values are two
 * nozzle-pattern flags and three job-count frequencies; they are plain stored values, and the
 * frequencies are clamped when set. Four string properties act as buttons. Reading any of them
 * gives an empty string. Writing a non-empty string asks the pool passed to the constructor to set
 * a printer action for the parent's PrinterID, and a false reply becomes
 * InvalidOperationException. The remote access object given at construction can later be replaced
 * through UpdateRemoteAccessObject.
 */
using System;
using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO_PrinterRemote;

namespace QUARORIO.Printers
{
	[QUARORIOXmlSerializable("Maintenance")]
	public class EpsonMaintenanceObject : PrinterMaintenanceBase, ICleanHeadJobCountable, INozzleTestJobCountable, ICheckAndCleanJobCountable
	{
		#region fields
		protected const string NOZZLE_CUT_ON_STR = "NOZZLE_CUT_ON";
		protected const string NOZZLE_TEST_STR = "NOZZLE_TEST";
		protected const string AUTO_CLEAN_STR = "AUTO_CLEAN";
		protected const string POWER_CLEANING_OFF_STR = "POWER_CLEANING_OFF";
		protected const string HEAD_CLEANING_STR = "HEAD_CLEANING";
		protected const string POWER_CLEANING_ON_STR = "POWER_CLEANING_ON";

		/// <summary>
		/// Set by the constructor and replaced wholesale by UpdateRemoteAccessObject.
		/// </summary>
		protected QUARORIO_CPrinterRemote _biDiAccessObj;
		protected bool _nozzlePattern1;
		protected bool _nozzlePattern2;
		/// <summary>
		/// The three frequency fields are written only through their property setters, which keep
		/// them at zero or above.
		/// </summary>
		protected int _NozzleTestFrequency;
		protected int _CleanHeadFrequency;
		protected int _CheckAndCleanFrequency;
		/// <summary>
		/// Receives every manual maintenance request, keyed by the parent printer's PrinterID.
		/// </summary>
		protected IPrinterPool _pool; 
		#endregion

		/// <summary>
		/// The parent goes to PrinterMaintenanceBase, which makes it available as base.Parent; the
		/// action setters later read its PrinterID.
		/// </summary>
		public EpsonMaintenanceObject(PrinterBase parent, IPrinterPool pool, QUARORIO_CPrinterRemote remoteAccessObj)
			: base(parent)
		{
			_biDiAccessObj = remoteAccessObj;
			_pool = pool;
		}

		/// <summary>
		/// A plain flag with no validation; it is serialized as NozzlePattern1.
		/// </summary>
		[QUARORIODisplay("Print Nozzle Pattern in Job, before Images", "Automated Services", "Print nozzle pattern before print job.",
			ResourceType = typeof(Resources), DisplayNameSearchValue = "NozzlePatternBefore", CategoryNameSearchValue = "AutomatedServices", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("ScheduledMaintenance")]
		[QUARORIOXmlSerializeProperty(NodeName = "NozzlePattern1")]
		public virtual bool NozzlePattern1
		{
			get { return _nozzlePattern1; }
			set { _nozzlePattern1 = value; }
		}

		[QUARORIODisplay("Print Nozzle Pattern in Job, after Images", "Automated Services", "Print nozzle pattern after print job.",
			ResourceType = typeof(Resources), DisplayNameSearchValue = "NozzlePatternAfter", CategoryNameSearchValue = "AutomatedServices", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("ScheduledMaintenance")]
		[QUARORIOXmlSerializeProperty(NodeName = "NozzlePattern2")]
		public virtual bool NozzlePattern2
		{
			get { return _nozzlePattern2; }
			set { _nozzlePattern2 = value; }
		}

		[QUARORIODisplay("Print Nozzle Pattern after Number of Jobs", "Automated Services", "Frequency of nozzle tests in jobs.",
			ResourceType = typeof(Resources), DisplayNameSearchValue = "NozzleTestFrequencyInJobs", CategoryNameSearchValue = "AutomatedServices", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("ScheduledMaintenance")]
		[QUARORIOXmlSerializeProperty(NodeName = "NozzleTestFrequency")]
		public int NozzleTestFrequency
		{
			get
			{
				return _NozzleTestFrequency;
			}
			set
			{
				// Negative counts collapse to zero, so setting -3 stores 0; there is no upper
				// bound here, unlike CheckAndCleanFrequency.
				if (value < 0)
				{
					_NozzleTestFrequency = 0;
				}
				else
				{
					_NozzleTestFrequency = value;
				}
			}
		}

		[QUARORIODisplay("Clean Print Heads after Number of Jobs", "Automated Services", "Frequency of clean heads in jobs.", 
			ResourceType = typeof(Resources), DisplayNameSearchValue = "CleanHeadFrequencyInJobs", CategoryNameSearchValue = "AutomatedServices", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("ScheduledMaintenance")]
		[QUARORIOXmlSerializeProperty(NodeName = "CleanHeadFrequency")]
		public int CleanHeadFrequency
		{
			get
			{
				return _CleanHeadFrequency;
			}
			set
			{
				// Same lower clamp as NozzleTestFrequency, for example -1 becomes 0 and 12 stays
				// 12.
				if (value < 0)
				{
					_CleanHeadFrequency = 0;
				}
				else
				{
					_CleanHeadFrequency = value;
				}
			}
		}

		[QUARORIODisplay("Check and Clean Frequency (in Jobs)", "Automated Services", "Frequency of check and clean after n jobs.",
			ResourceType = typeof(Resources), DisplayNameSearchValue = "CheckAndCleanFrequencyInJobs", CategoryNameSearchValue = "AutomatedServices", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("ScheduledMaintenance")]
		[QUARORIOXmlSerializeProperty(NodeName = "CheckAndCleanFrequency")]
		public int CheckAndCleanFrequency
		{
			get
			{
				return _CheckAndCleanFrequency;
			}
			set
			{
				// Clamps to the range 0 to 100, so -5 becomes 0, 250 becomes 100 and 40 stays 40.
				if (value < 0)
				{
					_CheckAndCleanFrequency = 0;
				}
				else if (value > 100)
				{
					_CheckAndCleanFrequency = 100;
				}
				else
				{
					_CheckAndCleanFrequency = value;
				}
			}
		}

		[QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=NozzleTest")]
		[QUARORIODisplay("Nozzle Test", "Utilities", "Test the nozzle pattern.",
			Priority = 4, ResourceType = typeof(Resources), DisplayNameSearchValue = "NozzleTest", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("Maintenance")]
		[Maintenance(MaintenanceFunctions.PrintNozzlePattern)]
		public string NozzleTest
		{
			get
			{
				// The getter never reports a stored value, so the property carries no state
				// between writes.
				return string.Empty;
			}
			set
			{
				// A null or empty write does nothing, so only a non-empty string triggers the
				// action, and its content is never inspected.
				if (string.IsNullOrEmpty(value))
				{
					return;
				}

				// The pool's boolean result is the only feedback; false surfaces as an
				// InvalidOperationException without a message, which callers must catch.
				if (!_pool.SetPrinterAction(base.Parent.PrinterID, PrinterActionType.NozzlePattern, string.Empty))
				{
					throw new InvalidOperationException();
				}
			}
		}

        /// <summary>
        /// Unlike the other three trigger properties, this one is virtual, so a subclass can
        /// replace the check-and-clean behavior.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CheckCleanHeads")]
        [QUARORIODisplay("Check and Clean", "Utilities", "Check and clean the print heads.",
            Priority = 1, ResourceType = typeof(Resources), DisplayNameSearchValue = "CheckAndClean", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup("Maintenance")]
        [Maintenance(MaintenanceFunctions.CheckCleanHeads)]
        public virtual string CheckCleanHeads
        {
            get
            {
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // Same trigger rule as NozzleTest, here with PrinterActionType.CheckCleanHeads.
                if (!_pool.SetPrinterAction(base.Parent.PrinterID, PrinterActionType.CheckCleanHeads, string.Empty))
                {
                    throw new InvalidOperationException();
                }
            }
        }

		[QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeads")]
		[QUARORIODisplay("Clean Heads", "Utilities", "Clean the print heads.",
			Priority = 3, ResourceType = typeof(Resources), DisplayNameSearchValue = "CleanHeads", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("Maintenance")]
		[Maintenance(MaintenanceFunctions.CleanPrintHeads)]
		public string CleanHeads
		{
			get
			{
				return string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					return;
				}

				// Requests PrinterActionType.HeadCleaning, with the same empty-value no-op and
				// false-to-exception rule.
				if (!_pool.SetPrinterAction(base.Parent.PrinterID, PrinterActionType.HeadCleaning, string.Empty))
				{
					throw new InvalidOperationException();
				}
			}
		}

		[QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=PowerCleanHeads")]
		[QUARORIODisplay("Power Clean Heads", "Utilities", "Power print head cleaning.",
			Priority = 2, ResourceType = typeof(Resources), DisplayNameSearchValue = "PowerCleanHeads", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("Maintenance")]
		[Maintenance(MaintenanceFunctions.PowerCleanPrintHeads)]
		public string PowerCleanHeads
		{
			get
			{
				return string.Empty;
			}
			set
			{
				// Same trigger pattern as NozzleTest, queuing PrinterActionType.PowerCleaning.
				if (string.IsNullOrEmpty(value))
				{
					return;
				}

				if (!_pool.SetPrinterAction(base.Parent.PrinterID, PrinterActionType.PowerCleaning, string.Empty))
				{
					throw new InvalidOperationException();
				}
			}
		}

		public override string ToString()
		{
			// Gives the localized MaintenanceServices resource text instead of the type name.
			return Resources.MaintenanceServices;
		}

		/// <summary>
		/// Replaces the stored reference without any check, so a null argument is stored as is.
		/// </summary>
		public void UpdateRemoteAccessObject(QUARORIO_CPrinterRemote biDiObj)
		{
			_biDiAccessObj = biDiObj;
		}
	}
}
