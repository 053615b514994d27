/*
 * Exposes three printer maintenance actions (head cleaning, nozzle test, automatic nozzle check)
 * as string properties that button views bind to. Setting a non-empty value starts the matching
 * job. Each setter reads the adapter's installed printer, casts its maintenance capabilities to
 * EpMaintenance and picks one capability. It then creates a maintenance job from that capability,
 * begins executing it and traces the job state. Every getter returns an empty string, and
 * RunMaintenance returns false, so these actions start only through the property setters.
 */
using System;
using System.Diagnostics;

using QUARORIO.Printers.Adapter;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.SCP20500.Capabilities;
using QUARORIO.Tools.Attributes;

using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CP.Printer;

namespace QUARORIO.Printers.Epson.P20500
{
	internal class EpsonP20500Maintenance : PrinterMaintenanceBase
	{
		/// <summary>
		/// Kept so each setter can read InstalledPrinter at the moment it runs, rather than caching
		/// a printer at construction.
		/// </summary>
		private AdapterBase _adapter;

		public EpsonP20500Maintenance(AdapterBase adapter) : base(adapter)
		{
			this._adapter = adapter;
		}

		public override string ToString()
		{
			return Resources.MaintenanceServices;
		}

		/// <summary>
		/// Returns false for every MaintenanceFunctions value, including the one tagged on
		/// CheckCleanHeads.
		/// </summary>
		public override bool RunMaintenance(MaintenanceFunctions fct)
		{
			return false;
		}

		[QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeadsNormal")]
		[QUARORIODisplay("Clean Heads", "Utilities", "Clean the print heads.", Priority = 4, ResourceType = typeof (Resources), DisplayNameSearchValue = "CleanHeadsNormal", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("Maintenance")]
		public string CleanHeads
		{
			get
			{
				// The property works only as a trigger through its setter, so there is no value to
				// read back.
				return string.Empty;
			}
			set
			{
				// Null or empty input is ignored, so clearing the property never starts a job.
				if (string.IsNullOrEmpty(value))
				{
					return;
				}
				try
				{
					IInstalledPrinter installedPrinter = this._adapter.InstalledPrinter;
					// If the capabilities are not an EpMaintenance, the as cast gives null and the
					// member access throws; like every other failure here, that exception is
					// swallowed by the empty catch.
					ICapAvailableMaintenance iCapAvailableMaintenance = (installedPrinter.GetMaintenanceCapabilities() as EpMaintenance).HeadClean;
					IcpMaintenance icpMaintenance = installedPrinter.CreateMaintenanceJob(iCapAvailableMaintenance);
					// The state traced next is read right after BeginExecute returns, so it shows
					// the job's state at that point rather than a confirmed final result.
					installedPrinter.BeginExecute(icpMaintenance);
					Trace.WriteLine(string.Format("Reached state '{0}'", icpMaintenance.State));
				}
				catch (Exception)
				{
				}
			}
		}

		[QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=NozzleTest")]
		[QUARORIODisplay("Nozzle Test", "Utilities", "Test the nozzle pattern.", Priority = 5, ResourceType = typeof (Resources), DisplayNameSearchValue = "NozzleTest", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("Maintenance")]
		public string NozzleTest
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
				try
				{
					IInstalledPrinter installedPrinter = this._adapter.InstalledPrinter;
					// Same sequence as CleanHeads, but with the NozzleCheck capability.
					ICapAvailableMaintenance iCapAvailableMaintenance = (installedPrinter.GetMaintenanceCapabilities() as EpMaintenance).NozzleCheck;
					IcpMaintenance icpMaintenance = installedPrinter.CreateMaintenanceJob(iCapAvailableMaintenance);
					installedPrinter.BeginExecute(icpMaintenance);
					Trace.WriteLine(string.Format("Reached state '{0}'", icpMaintenance.State));
				}
				catch (Exception)
				{
				}
			}
		}

		[QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CheckCleanHeads")]
		[QUARORIODisplay("Automatic Nozzle Clean", "Utilities", "Automatically check and clean the print heads.", Priority = 5, ResourceType = typeof (Resources), DisplayNameSearchValue = "AutoNozzleClean", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
		[Maintenance(MaintenanceFunctions.CleanPrintHeadWhenCheckFail)]
		[QUARORIOEnumGroup("Maintenance")]
		public string CheckCleanHeads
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
				try
				{
					IInstalledPrinter installedPrinter = this._adapter.InstalledPrinter;
					// Same sequence as CleanHeads, but with the AutoNozzleCheck capability.
					ICapAvailableMaintenance iCapAvailableMaintenance = (installedPrinter.GetMaintenanceCapabilities() as EpMaintenance).AutoNozzleCheck;
					IcpMaintenance icpMaintenance = installedPrinter.CreateMaintenanceJob(iCapAvailableMaintenance);
					installedPrinter.BeginExecute(icpMaintenance);
					Trace.WriteLine(string.Format("Reached state '{0}'", icpMaintenance.State));
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
