/*
 * Mimaki status codes, each mapped by StatusMap to a general printer status and, for some, an
 * error kind.
 */
using QUARORIO.PrnShared.Printer;
using QUARORIO.CP.Printer;

namespace QUARORIO.PrnShared.Mimaki.JV33.CpAction
{
    public enum MiStatusEnum : uint
    {
        /// <summary>
        /// ErrorStatus is 0xFFFF0000, so it sets only the upper 16 bits, while the other codes fit
        /// in the low byte.
        /// </summary>
        [StatusMap(PrinterStatusEnum.Error)]
        ErrorStatus = 4294901760,
        [StatusMap(PrinterStatusEnum.Offline)]
        RemoteWait = 34,
        [StatusMap(PrinterStatusEnum.Active)]
        RemoteActive = 33,
        [StatusMap(PrinterStatusEnum.Idle)]
        RemoteIdle = 32,
        [StatusMap(PrinterStatusEnum.Warning) ]
        LocalActive = 17,
        [StatusMap(PrinterStatusEnum.Warning)]   
        LocalIdle = 16,
        [StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.DoorOpen)]   
        CoverOpen = 4,
        /// <summary>
        /// NoPaper and LeverUp both map to a media-out error.
        /// </summary>
        [StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.MediaOut)]   
        NoPaper = 2,
        [StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.MediaOut)]
        LeverUp = 1,
        [StatusMap(PrinterStatusEnum.Offline)]
        NotReady = 0
    }
}
