/*
 * Sets the bits of a 32-bit Roland status word as shift expressions, one distinct bit per member
 * except Unknown. Each member has a StatusMap that pairs it with a PrinterStatusEnum and, for
 * errors, a cause. StopByWarning and StopByError both map to Error with an Unknown cause.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Roland
{
	public enum RlStatusEnum : uint
	{
		/// <summary>
		/// The value has to be 1u because 1 &lt;&lt; 31 is a negative int constant, which a uint
		/// enum cannot hold.
		/// </summary>
		[StatusMap(PrinterStatusEnum.Offline, PrinterErrorStatus.Hardware)]
		SecondaryPowerOff = 1u << 31,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Offline)]
		NotReady = 1 << 30,
		[StatusMap(PrinterStatusEnum.Ready)]
		Ready = 1 << 29,
		[StatusMap(PrinterStatusEnum.Printing)]
		Printing = 1 << 28,
		[StatusMap(PrinterStatusEnum.Cutting)]
		Cutting = 1 << 27,
		[StatusMap(PrinterStatusEnum.Drying)]
		Drying = 1 << 26,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Mechanical)]
		Pause = 1 << 25,
		[StatusMap(PrinterStatusEnum.CancelingPrint)]
		Cancelling = 1 << 24,
		[StatusMap(PrinterStatusEnum.Restoring)]
		Menu = 1 << 23,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Consumables)]
		StopByNoCartrige = 1 << 22,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Consumables)]
		StopByInkEmpty = 1 << 21,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Mechanical)]
		StopByHeadHeight = 1 << 20,
		[StatusMap(PrinterStatusEnum.Sleeping)]
		Sleeping = 1 << 19,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Electrical)]
		EmergencyStop = 1 << 18,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Consumables)]
		InkNotReady = 1 << 17,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.LimitsExceeded)]
		EndOfMedia = 1 << 16,
		/// <summary>
		/// HeaterReady maps to Ready, as Ready, Reserved and Unknown do.
		/// </summary>
		[StatusMap(PrinterStatusEnum.Ready)]
		HeaterReady = 1 << 15,
		[StatusMap(PrinterStatusEnum.Maintenance)]
		Cleaning = 1 << 14,
		[StatusMap(PrinterStatusEnum.Waiting, PrinterErrorStatus.InternalMediaJam)]
		StopByPrintNotReady = 1 << 13,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Unknown)]
		StopByWarning = 1 << 12,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Unknown)]
		StopByError = 1 << 11,
		[StatusMap(PrinterStatusEnum.Ready)]
		Reserved = 1 << 0,
		/// <summary>
		/// Zero, meaning no status bits are set, also maps to Ready.
		/// </summary>
		[StatusMap(PrinterStatusEnum.Ready)]
		Unknown = 0
	}
}
