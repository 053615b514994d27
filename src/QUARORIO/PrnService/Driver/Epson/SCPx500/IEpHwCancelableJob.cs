/*
 * Contract for an SCPx500 hardware job that can be cancelled.
 */
namespace QUARORIO.PrnService.Driver.Epson.SCPx500
{
    interface IEpHwCancelableJob
    {
        void Cancel();
    }
}
