/*
 * Lists the action kinds. Each kind has an explicit number, so its value stays fixed.
 */
namespace QUARORIO.CP.Amazon.Interfaces
{
    public enum ActionType
    {
        PrintJob = 0,
        HoldJob = 1,
        DeleteJob = 2,
        StartPrinter = 3,
        PausePrinter = 4,
        CalibratePrinter = 5,
        ChangePrinterPaper = 6,
        PrintOrder = 7,
        ChannelMapping = 8,
        CancelCalibration = 9
    }
}
