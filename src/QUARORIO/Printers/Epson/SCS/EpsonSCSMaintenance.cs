/*
 * Exposes maintenance operations for Epson SCS printers as string properties, and setting a
 * property starts a job on the adapter's installed printer. Every setter follows the same path: it
 * ignores a null or empty value, reads the installed printer from the adapter, casts its
 * maintenance capabilities to EpMaintenance, picks one capability, builds a maintenance job from
 * it, starts the job with BeginExecute and traces the job's state. Getters always return an empty
 * string, so reading a property never reports progress or a result. The only state shared between
 * calls is the adapter reference. The printer and its capabilities are fetched again on each set.
 * RunMaintenance does not dispatch to any of these operations and returns false.
 */
using System;
using System.Diagnostics;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.Tools.Attributes;
using QUARORIO.Printers.Adapter;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Epson.SCS.Capabilities;

namespace QUARORIO.Printers.Epson.SCS
{
	///<summary>The <see cref="PrinterMaintenanceBase"/> implementation for Epson SCS printers.</summary>
	internal class EpsonSCSMaintenance : PrinterMaintenanceBase
	{
		/// <summary>
		/// Kept from the constructor so each setter can reach the adapter's current
		/// InstalledPrinter; the same adapter is also handed to the base class.
		/// </summary>
		private AdapterBase _adapter;
		public EpsonSCSMaintenance(AdapterBase adapter) : base(adapter)
		{
            _adapter = adapter;
		}

		#region Base Class Overrides
		
		/// <summary>
		/// The text shown for this object comes from the localized resources rather than from the
		/// type name.
		/// </summary>
		public override string ToString()
		{
			return Resources.MaintenanceServices;
		}
        
		/// <summary>
		/// Returns false for every MaintenanceFunctions value without contacting the printer; the
		/// operations in this class start only through their property setters.
		/// </summary>
		public override bool RunMaintenance(MaintenanceFunctions fct)
		{
			return false;
		}

        /// <summary>
        /// Setting any non-empty string starts a job for the HeadClean capability; the text itself
        /// is otherwise unused, so "x" and "run" behave the same.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeadsNormal")]
        [QUARORIODisplay("Clean Heads", "Utilities", "Clean the print heads.", DisplayNameSearchValue = "CleanHeadsNormal", CategoryNameSearchValue = "Utilities",
           ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayDescriptionSearchValue = "", Priority = 4)]
        [QUARORIOEnumGroup("Maintenance")]
        public string CleanHeads
        {
            set
            {
                // A null or empty value is a no-op, so writing back the getter's empty string
                // never starts a job.
                if (string.IsNullOrEmpty(value)) return;
                // Any exception from reading the printer, the cast, job creation or BeginExecute
                // is caught and discarded, so the setter always returns normally and the caller
                // gets no sign of failure.
                try
				{
					// Read on each set rather than stored, so each job targets whatever printer
					// the adapter reports at that moment.
					IInstalledPrinter ip = _adapter.InstalledPrinter;
                    // The cast assumes the capabilities object is EpMaintenance; any other type
                    // throws InvalidCastException, which lands in the empty catch and starts no
                    // job.
                    ICapAvailableMaintenance miCapCleanHeads = ((EpMaintenance)ip.GetMaintenanceCapabilities()).HeadClean;
					// The job is built from the chosen capability alone; nothing from the setter
					// argument is passed to it.
					IcpMaintenance maintenance = ip.CreateMaintenanceJob(miCapCleanHeads);
					// The setter does not wait on the job after this call.
					ip.BeginExecute(maintenance);
					// State is read right after BeginExecute returns, so the trace shows the job
					// at that moment, not necessarily its final outcome.
					Trace.WriteLine(string.Format("Reached state '{0}'", maintenance.State));
				}
				catch (Exception)
				{
				}
			}
			// Always empty, so the property serves as a write-only trigger with nothing to
			// display.
			get { return string.Empty; }
		}

        /// <summary>
        /// Same flow as CleanHeads, but the job is built from the HeadCleanMedium capability.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeadsMedium")]
        [QUARORIODisplay("Clean Heads (Medium)", "Utilities", "Clean the print heads.", DisplayNameSearchValue = "CleanHeadsMedium", CategoryNameSearchValue = "Utilities",
           ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayDescriptionSearchValue = "", Priority = 4)]
        [QUARORIOEnumGroup("Maintenance")]
        public string CleanHeadsMedium
        {
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                try
                {
                    IInstalledPrinter ip = _adapter.InstalledPrinter;
                    ICapAvailableMaintenance miCapCleanHeads = ((EpMaintenance)ip.GetMaintenanceCapabilities()).HeadCleanMedium;
                    IcpMaintenance maintenance = ip.CreateMaintenanceJob(miCapCleanHeads);
                    ip.BeginExecute(maintenance);
                    Trace.WriteLine(string.Format("Reached state '{0}'", maintenance.State));
                }
                catch (Exception)
                {
                }
            }
            get { return string.Empty; }
        }

        /// <summary>
        /// Same flow again, with the HeadCleanStrong capability.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeadsStrong")]
        [QUARORIODisplayAttribute("Clean Heads (Heavy)", "Utilities", "Clean the print heads.", DisplayNameSearchValue = "CleanHeadsStrong", CategoryNameSearchValue = "Utilities",
           ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayDescriptionSearchValue = "", Priority = 4)]
        [QUARORIOEnumGroup("Maintenance")]
        public string CleanHeadsStrong
        {
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                try
				{
					IInstalledPrinter ip = _adapter.InstalledPrinter;
                    ICapAvailableMaintenance miHeadCleanStrong = ((EpMaintenance)ip.GetMaintenanceCapabilities()).HeadCleanStrong;
                    IcpMaintenance maintenance = ip.CreateMaintenanceJob(miHeadCleanStrong);
					ip.BeginExecute(maintenance);
					Trace.WriteLine(string.Format("Reached state '{0}'", maintenance.State));
				}
				catch (Exception)
				{
				}
			}
			get { return string.Empty; }
		}

        /// <summary>
        /// Starts the InkCirculation capability through the same null check, cast, job creation and
        /// BeginExecute sequence.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=InkCirculation")]
        [QUARORIODisplayAttribute("Execute Ink Circulation", "Utilities", "Clean the print heads.", DisplayNameSearchValue = "InkCirculation", CategoryNameSearchValue = "Utilities",
           ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayDescriptionSearchValue = "", Priority = 4)]
        [QUARORIOEnumGroup("Maintenance")]
        public string InkCirculation
        {
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                try
                {
                    IInstalledPrinter ip = _adapter.InstalledPrinter;
                    ICapAvailableMaintenance miInkCirculation = ((EpMaintenance)ip.GetMaintenanceCapabilities()).InkCirculation;
                    IcpMaintenance maintenance = ip.CreateMaintenanceJob(miInkCirculation);
                    ip.BeginExecute(maintenance);
                    Trace.WriteLine(string.Format("Reached state '{0}'", maintenance.State));
                }
                catch (Exception)
                {
                }
            }
            get { return string.Empty; }
        }

        /// <summary>
        /// Starts the NozzleCheck capability job with the same guard and the same discarded
        /// exceptions as the other setters.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=NozzleTest")]
        [QUARORIODisplayAttribute("Nozzle Test", "Utilities", "Test the nozzle pattern.", DisplayNameSearchValue = "NozzleTest", CategoryNameSearchValue = "Utilities",
           ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayDescriptionSearchValue = "", Priority = 5)]
        [QUARORIOEnumGroup("Maintenance")]
        public string NozzleTest
        {
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                try
                {
                    IInstalledPrinter ip = _adapter.InstalledPrinter;
                    ICapAvailableMaintenance miPapersource = ((EpMaintenance)ip.GetMaintenanceCapabilities()).NozzleCheck;
                    IcpMaintenance maintenance = ip.CreateMaintenanceJob(miPapersource);
                    ip.BeginExecute(maintenance);
                    Trace.WriteLine(string.Format("Reached state '{0}'", maintenance.State));
                }
                catch (Exception)
                {
                }
            }
            get { return string.Empty; }
        }

        /// <summary>
        /// This is the only property here that also carries a Maintenance attribute. It names
        /// MaintenanceFunctions.AutoNozzleCheck, matching the capability its setter starts, while
        /// RunMaintenance still returns false for that value.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CheckCleanHeads")]
        [QUARORIODisplayAttribute("Automatic Nozzle Clean", "Utilities", "Automatically check and clean the print heads.", DisplayNameSearchValue = "AutoNozzleClean", CategoryNameSearchValue = "Utilities",
           ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayDescriptionSearchValue = "", Priority = 5)]
        [QUARORIOEnumGroup("Maintenance")]
        [Maintenance(MaintenanceFunctions.AutoNozzleCheck)]
        public string CheckCleanHeads
        {
            // Reading returns nothing, as with the other triggers.
            get
            {
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                try
                {
                    IInstalledPrinter ip = _adapter.InstalledPrinter;
                    // AutoNozzleCheck is taken from the same EpMaintenance cast as the other
                    // setters; if that capability is not usable, the failure is absorbed by the
                    // catch below.
                    ICapAvailableMaintenance miCapAutoCheckClean = ((EpMaintenance)ip.GetMaintenanceCapabilities()).AutoNozzleCheck;
                    IcpMaintenance maintenance = ip.CreateMaintenanceJob(miCapAutoCheckClean);
                    ip.BeginExecute(maintenance);
                    Trace.WriteLine(string.Format("Reached state '{0}'", maintenance.State));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Starts the MediaFeedAmountAdjustment capability; its display search value is
        /// PaperFeedAdjustment, which differs from the property and view names.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=MediaFeedAmountAdjustment")]
        [QUARORIODisplay("Media Feed Amount Adjustment", "Utilities", "Media Feed Amount Adjustment", DisplayNameSearchValue = "PaperFeedAdjustment", CategoryNameSearchValue = "Utilities",
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayDescriptionSearchValue = "", Priority = 6)]
        [QUARORIOEnumGroup("Maintenance")]
        public string MediaFeedAmountAdjustment{
            // Empty on read; only the setter has an effect.
            get{return string.Empty;}
            set{
                if (string.IsNullOrEmpty(value)) return;
                try
                {
                    IInstalledPrinter ip = _adapter.InstalledPrinter;
                    ICapAvailableMaintenance miCapMediaFeedAmountAdjustment = ((EpMaintenance)ip.GetMaintenanceCapabilities()).MediaFeedAmountAdjustment;
                    IcpMaintenance maintenance = ip.CreateMaintenanceJob(miCapMediaFeedAmountAdjustment);
                    ip.BeginExecute(maintenance);
                    Trace.WriteLine(string.Format("Reached state '{0}'", maintenance.State));
                }
                catch (Exception){}
            }
        }

        /// <summary>
        /// Starts the PreHeating capability; the setter returns as soon as the job has been started
        /// and its state traced.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=PreHeating")]
        [QUARORIODisplay("Start Pre-Heating", "Utilities", "Start Pre-Heating", DisplayNameSearchValue = "PreHeating", CategoryNameSearchValue = "Utilities",
           ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayDescriptionSearchValue = "", Priority = 7)]
        [QUARORIOEnumGroup("Maintenance")]
        public string PreHeating
        {
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                try
                {
					IInstalledPrinter ip = _adapter.InstalledPrinter;
                    ICapAvailableMaintenance miCapPreHeating = ((EpMaintenance)ip.GetMaintenanceCapabilities()).PreHeating;
					IcpMaintenance maintenance = ip.CreateMaintenanceJob(miCapPreHeating);
					ip.BeginExecute(maintenance);
					Trace.WriteLine(string.Format("Reached state '{0}'", maintenance.State));
				}
				catch (Exception)
				{
				}
			}
			get { return string.Empty; }
		}

		#endregion
	}
}
