/*
 * Contract for an SCPx300 hardware job that can be cancelled.
 */
namespace QUARORIO.PrnService.Driver.Epson.SCPx300
{
    interface IEpHwCancelableJob
    {
        void Cancel();
    }
}
