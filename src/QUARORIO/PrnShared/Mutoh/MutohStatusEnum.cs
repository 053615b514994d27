/*
 * Sets the bits of a 32-bit Mutoh status word. Each named member except Unknown holds one distinct
 * bit, and each carries a StatusMap that pairs it with a PrinterStatusEnum and, for some, a
 * PrinterErrorStatus. The layout matches RlStatusEnum bit for bit: 0x80000000 is 1u << 31 and
 * 0x800 is 1 << 11.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mutoh
{
	public enum MutohStatusEnum : uint
	{
		/// <summary>
		/// The top bit maps to Offline with a Hardware error, while NotReady maps to Error with an
		/// Offline error.
		/// </summary>
		[StatusMap(PrinterStatusEnum.Offline, PrinterErrorStatus.Hardware)]
		SecondaryPowerOff = 0x80000000,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Offline)]
		NotReady = 0x40000000,
		[StatusMap(PrinterStatusEnum.Ready)]
		Ready = 0x20000000,
		[StatusMap(PrinterStatusEnum.Printing)]
		Printing = 0x10000000,
		[StatusMap(PrinterStatusEnum.Cutting)]
		Cutting = 0x8000000,
		[StatusMap(PrinterStatusEnum.Drying)]
		Drying = 0x4000000,
		/// <summary>
		/// Pause is paired with Error and a Mechanical cause, not with a waiting state.
		/// </summary>
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Mechanical)]
		Pause = 0x2000000,
		[StatusMap(PrinterStatusEnum.CancelingPrint)]
		Cancelling = 0x1000000,
		[StatusMap(PrinterStatusEnum.Restoring)]
		Menu = 0x800000,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Consumables)]
		StopByNoCartrige = 0x400000,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Consumables)]
		StopByInkEmpty = 0x200000,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Mechanical)]
		StopByHeadHeight = 0x100000,
		[StatusMap(PrinterStatusEnum.Sleeping)]
		Sleeping = 0x80000,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Electrical)]
		EmergencyStop = 0x40000,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Consumables)]
		InkNotReady = 0x20000,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.LimitsExceeded)]
		EndOfMedia = 0x10000,
		[StatusMap(PrinterStatusEnum.Ready)]
		HeaterReady = 0x8000,
		[StatusMap(PrinterStatusEnum.Maintenance)]
		Cleaning = 0x4000,
		[StatusMap(PrinterStatusEnum.Waiting, PrinterErrorStatus.InternalMediaJam)]
		StopByPrintNotReady = 0x2000,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Unknown)]
		StopByWarning = 0x1000,
		[StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.Unknown)]
		StopByError = 0x800,
		/// <summary>
		/// Bits 0x2 through 0x400 have no member; Reserved, HeaterReady and Ready all map to Ready.
		/// </summary>
		[StatusMap(PrinterStatusEnum.Ready)]
		Reserved = 0x1,
		/// <summary>
		/// Zero means no bit is set and also maps to Ready.
		/// </summary>
		[StatusMap(PrinterStatusEnum.Ready)]
		Unknown = 0x0
	}
}
