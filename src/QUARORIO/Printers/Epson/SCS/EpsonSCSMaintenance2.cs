/*
 * Exposes a smaller set of Epson SCS maintenance operations (head cleaning, nozzle test and
 * pre-heating) as string properties whose setters start jobs on the adapter's installed printer.
 * Each setter skips a null or empty value, casts the printer's maintenance capabilities to
 * EpMaintenance, builds a job from one capability, starts it with BeginExecute and traces its
 * state, discarding any exception. Getters return an empty string and RunMaintenance returns
 * false, so nothing reports progress or results back to the caller. Head cleaning here uses the
 * HeadClean9100 capability rather than HeadClean.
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
	///<summary>The <see cref="PrinterMaintenanceBase"/> implementation for Epson SCS printers with 9100 type.</summary>
	internal class EpsonSCSMaintenance2 : PrinterMaintenanceBase
	{
		/// <summary>
		/// Held so every setter reads the installed printer at the time of the set; nothing else is
		/// cached.
		/// </summary>
		private AdapterBase _adapter;
		public EpsonSCSMaintenance2(AdapterBase adapter) : base(adapter)
		{
            _adapter = adapter;
		}

		#region Base Class Overrides
		
		public override string ToString()
		{
			return Resources.MaintenanceServices;
		}
        
		/// <summary>
		/// Returns false for every function and sends nothing to the printer.
		/// </summary>
		public override bool RunMaintenance(MaintenanceFunctions fct)
		{
			return false;
		}

        /// <summary>
        /// Any non-empty value starts a HeadClean9100 job; the string's content is not otherwise
        /// read, and assigning null or an empty string does nothing.
        /// </summary>
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeads")]
        [QUARORIODisplay("Clean Heads", "Utilities", "Clean the print heads.", DisplayNameSearchValue = "CleanHeads", CategoryNameSearchValue = "Utilities",
           ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayDescriptionSearchValue = "", Priority = 4)]
        [QUARORIOEnumGroup("Maintenance")]
        public string CleanHeads
        {
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                // Errors from the printer lookup, the cast, job creation or the start are caught
                // and dropped, so the caller cannot tell whether cleaning began.
                try
				{
					IInstalledPrinter ip = _adapter.InstalledPrinter;
                    ICapAvailableMaintenance miHeadClean9100 = ((EpMaintenance)ip.GetMaintenanceCapabilities()).HeadClean9100;
                    IcpMaintenance maintenance = ip.CreateMaintenanceJob(miHeadClean9100);
					ip.BeginExecute(maintenance);
					// Logs the state read just after BeginExecute returns, not a completed result.
					Trace.WriteLine(string.Format("Reached state '{0}'", maintenance.State));
				}
				catch (Exception)
				{
				}
			}
			get { return string.Empty; }
		}

        /// <summary>
        /// Builds a NozzleCheck job through the same flow; the view name and display values match
        /// the NozzleTest entry of EpsonSCSMaintenance.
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
        /// Builds a PreHeating job through the same flow and with the same attributes as
        /// EpsonSCSMaintenance.PreHeating.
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
