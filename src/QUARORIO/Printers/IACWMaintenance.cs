using System.Runtime.InteropServices;

namespace QUARORIO.Printers
{
	/// <summary>
	/// ACW: Automatic Colourimetric Workflow the olf name of this functionality
	/// QUARORIO Colorprof: is the current name of this functionality, maybe there
	/// will be other automatism
	/// </summary>
	[Guid("15B96614-E8DB-41d0-9060-F1A2085F17DA")]
	public enum MaintenanceFunctions
	{
		/// <summary>
		/// No is pinned to 0, so a default MaintenanceFunctions means no function. The rest follow
		/// by position, PrintNozzlePattern = 1 through SmartNozzleClean = 10, so inserting a member
		/// shifts every later value.
		/// </summary>
		No = 0,
		PrintNozzlePattern,
		CleanPrintHeads,
		PowerCleanPrintHeads,
		AutomaticNozzleClean,
		AlignPrintHeads,
		ColorCalibration,
		CalibratePaperFeed,
		MediaSync,
		CalibratePrintHeads,
		SmartNozzleClean,
		NoMaintenanceFunctionsAvailable,
		QM_Controlstripes,
		SmartMaintenance,
		SAIL_MAINTENANCE_NONE,
		CleanPrintHeadWhenCheckFail,
		CheckCleanHeads,
		AutoNozzleCheck,
		EpsonAutoNozzleCleanBeforePrint,
		ClnInkAllFull,
		CheckClean,
		CheckClean1,
		AutomaticNozzleCleaning1,
		CaliSetButtonPressed,
		F305_HPColorCaliProc,
		F330_HPColorCali,
		F331_PostScanRLOptCali
	}

	/// <summary>
	/// Maintenance functions not to be confused with printer specific maintenance functions
	/// used to be able to execute uniform maintenance commands
	/// </summary>
	public interface IACWMaintenance
	{
		MaintenanceFunctions MaintenanceFct { get; set; }
	}
}
