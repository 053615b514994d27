/*
 * HP device contract shaped like the Epson one, but using LFP measurement streams. It adds
 * GetInstalledHpName, which takes a name and a machine width limit in inches by ref, so the call
 * can change the caller's limit.
 */
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.HP
{
    public interface IHpDevice
    {
        string GetInstalledPrinterType();
        string GetInstalledHpName(string quarorioName, ref int machineWidthLimitInches);
        QUARORIO.PrnService.Driver.HP.LFP.MeasurementStream AllocJobStream(ExecutionContextDual ctx, bool measurementRequested, bool labelRequested);
        void DepositJobStreamForReuse(QUARORIO.PrnService.Driver.HP.LFP.MeasurementStream s);
        QUARORIO.PrnService.Driver.HP.LFP.MeasurementStream ReuseJobStream();
        IDualStream AllocMaintenanceJobStream(ExecutionContextDual ctx);
        QUARORIO.PrnService.Driver.HP.Status.IHpStatusServer GetStatusServer(ExecutionContextDual ctx);
    }
}
