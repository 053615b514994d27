/*
 * Print job states numbered from 0 in declaration order, so inserting a member shifts every later
 * value.
 */
namespace QUARORIO.PrnShared.Common.CpAction
{
    public enum Cp05StylePrintJobStatus
    {
        None,
        LoadFailed,
        Processing,
        Drying,
        Measuring,
        Error,
        ProcessingLabels,
        Cancelled,
        Done,
        Hold,
        Queued,
        CanceledWrongPaper,
        TransferringHWToMyTRAFFIClient
    }
}
