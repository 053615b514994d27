/*
 * Sets up the network device for this printer family. It creates the print, measure, label,
 * maintenance and control job objects, and passes every queued or dequeued action both to the base
 * class and to the measurement queue. One printer-status request object is created on first use
 * and shared by both status factories. Measurement is set up from the printer's TCP address and
 * its installed printer type.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;
using CpAction = QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Epson.SCPx500;
internal class EpHwDevice : QUARORIO.PrnService.Driver.Epson.EpHwDevice, IEpDevice
{
	private IHwPrinterStatusRequest _hwPrinterStatusRequest;

	public override void EnqueueExecution(ExecutionContextDual ctx, CpAction.IcpAction action)
	{
		base.EnqueueExecution(ctx, action);
		// The base class handles the action first, and the measurement queue then mirrors it.
		// Dequeue keeps the same order, so both queues hold the same actions.
		_measurementQueue.EnqueueExecution(ctx, action);
	}

	public override void DequeueExecution(ExecutionContextDual ctx, CpAction.IcpAction action)
	{
		base.DequeueExecution(ctx, action);
		_measurementQueue.DequeueExecution(ctx, action);
	}

	protected override IExecutorFactory CreateExecutorFactory()
	{
		return new EpExecutorFactory();
	}

    protected override IHwPrintJob DoCreateHwPrintJob()
    {
        return new EpHwPrintJob();
    }

    protected override IHwMeasureJob DoCreateHwMeasureJob()
    {
        return new EpHwMeasureJob();
    }

    protected override IHwLabelJob DoCreateHwLabelJob()
    {
        return new EpHwLabelJob();
    }

    protected override IHwMaintenance DoCreateHwMaintenance()
    {
        return new EpHwMaintenanceJob();
    }

    protected override IHwControlJob DoCreateHwControlJob()
    {
        return (new EpHwControlJob());
    }

    protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
    {
        // This object is created on first use and shared with DoCreateHwStatusRequest, so both
        // paths hand out the same instance.
        if (_hwPrinterStatusRequest == null)
        {
            _hwPrinterStatusRequest = new EpHwPrinterStatusRequest();
        }
        return _hwPrinterStatusRequest;
    }

    protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
    {
        // Only a PrinterRequestStatus job gets a handler. Any other status request returns null.
        if (job is PrinterRequestStatus)
        {
            if (_hwPrinterStatusRequest == null)
            {
                _hwPrinterStatusRequest = new EpHwPrinterStatusRequest();
            }
            return _hwPrinterStatusRequest;
        }
        else
        {
            return null;
        }
    }

	protected override EpsonMeasurementManaged CreateMeasurement()
	{
		// The extender creates this device only for TCP connections, so the settings are read as
		// TCP settings to get the IP address.
		var settings = _printer.ConnectionSettings as QUARORIO.PrnShared.Common.TcpConnectionSettings;

        return new EpsonMeasurementManaged(settings.IP.ToString(), GetInstalledPrinterType());
	}
}
