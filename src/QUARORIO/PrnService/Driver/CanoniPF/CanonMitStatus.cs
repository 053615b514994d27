/*
 * Result codes for media integration steps. Both 0 and 1 count as success, and every code from 100
 * upward names a failure.
 */
namespace QUARORIO.PrnService.Driver.CanoniPF
{
    public enum CanonMitStatus : int
    {
        Success = 0,
        MediaUpdateSuccess = 1,
        InitializationError = 100,
        PrinterOpenError = 101,
        ReadMediaError = 102,
        OutOfMemoryError = 103,
        MediaUpdateError = 104,
        MctInstallationError = 105,
        // Results under the names the media integration request uses.
        kNoConnection = 106,
        kPrinterOffline = 107,
        kNotSync = 108
    }
}
