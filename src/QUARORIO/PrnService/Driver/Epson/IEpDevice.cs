/*
 * Epson device contract. It reports the installed printer type, allocates job and maintenance
 * streams, lets a job stream be deposited and later reused, and hands out a status server for an
 * execution context.
 */
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Epson
{
    public interface IEpDevice
    {
        string GetInstalledPrinterType();
        MeasurementStream AllocJobStream(ExecutionContextDual ctx, bool measurementRequested, bool labelRequested);
        void DepositJobStreamForReuse(MeasurementStream s);
        MeasurementStream ReuseJobStream();
        IDualStream AllocMaintenanceJobStream(ExecutionContextDual ctx);
        QUARORIO.PrnService.Driver.Epson.Status.IEpStatusServer GetStatusServer(ExecutionContextDual ctx);
    }
}
