/*
 * Provides maintenance commands for iPF x400 printers as string properties that behave like
 * buttons. The getter returns an empty string, and setting any non-empty value starts one job.
 * Each setter takes the installed printer through _adapter, reads its maintenance capabilities and
 * picks a capability. It then creates a maintenance job, begins execution and logs the job state.
 * Exceptions in these steps are logged and not rethrown. Two inherited head-align commands are
 * hidden, and two methods supply repeat-interval bounds in weeks.
 */
using System;
using System.Diagnostics;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;	
using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;
using QUARORIO.Printers.Adapter;

namespace QUARORIO.Printers.CanoniPF
{
	[QUARORIOXmlSerializable("Maintenance")]
	internal class CanoniPFx400Maintenance : Canon.CanonMaintenanceBase
	{
		#region constructors

		/// <summary>
		/// Passes the adapter to the base; the setters below use _adapter to reach the installed
		/// printer.
		/// </summary>
		public CanoniPFx400Maintenance(AdapterBase adapter)
			: base(adapter)
		{
		}

		#endregion

		#region Cleaning and Calibration
		/// <summary>
		/// Begin an internal calibration (immediate). This process takes time.
		/// </summary>
		[QUARORIOViewAttribute("QuarorioButtonViewControl", true, 20, "Name=CalibrationInternal") ]
		[QUARORIODisplayAttribute("Internal Calibration", "Utilities", "Performs internal calibration.", Priority = 3
			, ResourceType = typeof(Resources)
			, DisplayNameSearchValue = "InternalCalibration"
			, CategoryNameSearchValue = "Utilities")]
		[QUARORIOEnumGroup("Maintenance")]
		public string CalibrationInternal
		{
			get { return string.Empty; }
			set
			{
				// A null or empty value does nothing, so writing back the getter's own empty
				// result starts no job.
				if (string.IsNullOrEmpty(value))
					return;

				try
				{
					IInstalledPrinter iprinter = _adapter.InstalledPrinter;

					// The as cast yields null if the capabilities are another type; the next
					// member access then throws, and the catch logs it.
					CanoniPFx400MaintenanceCapabilities printerCapabilities = ((IConfiguredPrinter)iprinter).GetMaintenanceCapabilities() as CanoniPFx400MaintenanceCapabilities;
					ICapAvailableMaintenance capability = printerCapabilities.Calibration;

					IcpMaintenance job = iprinter.CreateMaintenanceJob(capability);
					// The state is logged right after BeginExecute returns, so it shows the job's
					// state at that moment, not its final result.
					iprinter.BeginExecute(job);
					Logger.LogMessage("CanoniPFx400Maintenance: Reached state '{0}'", job.State);
				}
				catch (Exception ex)
				{
					Logger.LogException(ex, "CanoniPFx400Maintenance.CleanHeads");
				}
			}
		}

		/// <summary>
		/// Head Align - Simple
		/// </summary>
		[QUARORIOViewAttribute("QuarorioButtonViewControl", true, 20, "Name=HeadAlignSimple") ]
		[QUARORIODisplayAttribute("Align Heads - Simple", "Utilities", "Align pring heads - Simple.", Priority = 3,
			ResourceType = typeof(Resources),
			 DisplayNameSearchValue = "HeadAlignSimpleName",
			 CategoryNameSearchValue = "Utilities",
			 DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("Maintenance")]
		public string HeadAlignSimple
		{
			get { return string.Empty; }
			set
			{
				if (string.IsNullOrEmpty(value))
					return;

				try
				{

					IInstalledPrinter iprinter = _adapter.InstalledPrinter;

					// Head alignment reads HeadAlign from the capabilities cast to the 6000S type.
					// Any exception here is logged by the catch below.
					CanoniPF6000SMaintenanceCapabilities printerCapabilities = ((IConfiguredPrinter)iprinter).GetMaintenanceCapabilities() as CanoniPF6000SMaintenanceCapabilities;
					ICapAvailableMaintenance capability = printerCapabilities.HeadAlign;

					// The job is cast to CnMaintenanceHeadAlign so Mode can be set; Mode is
					// assigned before BeginExecute, which selects the simple alignment for this
					// run.
					CnMaintenanceHeadAlign job = iprinter.CreateMaintenanceJob(capability) as CnMaintenanceHeadAlign;
					job.Mode = HeadAlignType.Simple;
					iprinter.BeginExecute(job);
					Trace.WriteLine(string.Format("Reached state '{0}'", job.State));
				}
				catch (Exception ex)
				{
					Logger.LogException(ex, "CanoniPFx400Maintenance.HeadAlignSimple");
				}
			}
		}

		/// <summary>
		/// Head Align - Standard
		/// </summary>
		[QUARORIOViewAttribute("QuarorioButtonViewControl", true, 20, "Name=HeadAlignStandard") ]
		[QUARORIODisplayAttribute("Align Heads - Standard", "Utilities", "Align pring heads - Standard.", Priority = 3,
			ResourceType = typeof(Resources),
			DisplayNameSearchValue = "HeadAlignStandardName",
			CategoryNameSearchValue = "Utilities",
			DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("Maintenance")]
		public string HeadAlignStandard
		{
			get { return string.Empty; }
			set
			{
				if (string.IsNullOrEmpty(value))
					return;

				try
				{

					IInstalledPrinter iprinter = _adapter.InstalledPrinter;

					CanoniPF6000SMaintenanceCapabilities printerCapabilities = ((IConfiguredPrinter)iprinter).GetMaintenanceCapabilities() as CanoniPF6000SMaintenanceCapabilities;
					ICapAvailableMaintenance capability = printerCapabilities.HeadAlign;

					CnMaintenanceHeadAlign job = iprinter.CreateMaintenanceJob(capability) as CnMaintenanceHeadAlign;
					// Same sequence as HeadAlignSimple; only the Mode differs, here Standard.
					job.Mode = HeadAlignType.Standard;
					iprinter.BeginExecute(job);
					Trace.WriteLine(string.Format("Reached state '{0}'", job.State));
				}
				catch (Exception ex)
				{
					Logger.LogException(ex, "CanoniPFx400Maintenance.HeadAlignStandard");
				}
			}
		}

		/// <summary>
		/// Head Align - Initial
		/// </summary>
		[QUARORIOViewAttribute("QuarorioButtonViewControl", true, 20, "Name=HeadAlignInitial") ]
		[QUARORIODisplayAttribute("Align Heads - Standard", "Utilities", "Align pring heads - Standard.", Priority = 3,
			ResourceType = typeof(Resources),
			DisplayNameSearchValue = "HeadAlignInitialName",
			CategoryNameSearchValue = "Utilities",
			DisplayDescriptionSearchValue = "")]
		[QUARORIOEnumGroup("Maintenance")]
		public string HeadAlignIntial
		{
			get { return string.Empty; }
			set
			{
				if (string.IsNullOrEmpty(value))
					return;

				try
				{

					IInstalledPrinter iprinter = _adapter.InstalledPrinter;

					CanoniPF6000SMaintenanceCapabilities printerCapabilities = ((IConfiguredPrinter)iprinter).GetMaintenanceCapabilities() as CanoniPF6000SMaintenanceCapabilities;
					ICapAvailableMaintenance capability = printerCapabilities.HeadAlign;

					CnMaintenanceHeadAlign job = iprinter.CreateMaintenanceJob(capability) as CnMaintenanceHeadAlign;
					// Only the Mode differs from the other alignments, here InitialAdjustment; the
					// property keeps the spelling HeadAlignIntial.
					job.Mode = HeadAlignType.InitialAdjustment;
					iprinter.BeginExecute(job);
					Trace.WriteLine(string.Format("Reached state '{0}'", job.State));
				}
				catch (Exception ex)
				{
					Logger.LogException(ex, "CanoniPFx400Maintenance.HeadAlignIntial");
				}
			}
		}

		/// <summary>
		/// Head Align - Advanced
		/// </summary>
		[Obsolete("Don't use this. Hiding from inherited class.", true)]
		public new string HeadAlignAdvanced { get; set; }

		/// <summary>
		/// Head Align - Expansion
		/// </summary>
		[Obsolete("Don't use this. Hiding from inherited class.", true)]
		public new string HeadAlignExpansion { get; set; }
		#endregion

		#region Implementation IMaintenance

		/// <summary>
		/// Interval bounds are kept as strings, like the drying-time bounds of the advanced paper:
		/// 1 to 52 weeks, returned by MinIntervalInWeeks and MaxIntervalInWeeks.
		/// </summary>
		private const string MIN_REPEAT_INTERVAL_IN_WEEKS = "1";
		private const string MAX_REPEAT_INTERVAL_IN_WEEKS = "52";

		public string MinIntervalInWeeks()
		{
			return MIN_REPEAT_INTERVAL_IN_WEEKS;
		}

		public string MaxIntervalInWeeks()
		{
			return MAX_REPEAT_INTERVAL_IN_WEEKS;
		}

		#endregion
}
}
