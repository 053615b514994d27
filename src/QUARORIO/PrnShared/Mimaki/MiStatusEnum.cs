/*
 * Status codes mapped by StatusMap to general printer states; the local modes also carry an info
 * level.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki
{
    public enum MiStatusEnum : uint
    {
        [StatusMap(PrinterStatusEnum.Error)]
        ErrorStatus = 4294901760,
        [StatusMap(PrinterStatusEnum.Active)]
        RemoteWait = 34,
        [StatusMap(PrinterStatusEnum.Active)]
        RemoteActive = 33,
        [StatusMap(PrinterStatusEnum.Idle)]
        RemoteIdle = 32,
        [StatusMap(PrinterStatusEnum.Active, PrinterErrorStatus.Info)]
        LocalActive = 17,
        [StatusMap(PrinterStatusEnum.Idle, PrinterErrorStatus.Info)]
        LocalIdle = 16,
        /// <summary>
        /// Unlike the JV33 table, RemoteWait maps to Active here and LeverUp maps to a door-open
        /// error.
        /// </summary>
        [StatusMap(PrinterStatusEnum.Error, PrinterErrorStatus.DoorOpen)]
        LeverUp = 1,
        [StatusMap(PrinterStatusEnum.NotReady)]  
        NotReady = 0,
    }
}
