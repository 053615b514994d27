/*
 * Contract for an HP LFP hardware job that can be cancelled.
 */
namespace QUARORIO.PrnService.Driver.HP.LFP
{
    interface IHpHwCancelableJob
    {
        void Cancel();
    }
}
