/*
 * Common base for Roland network devices. It supplies the Roland executor factory and the
 * maintenance and control jobs, and caches one hardware status request per kind so repeated
 * requests reuse the same object. Those status requests read the printer through a status server
 * obtained here. A local status server is used whenever the printer is not reachable over a
 * network connection. Maintenance actions additionally queue and dequeue on the output stream.
 */
using System.Net;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Roland.Status;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnService.Driver.Roland
{
  abstract class RlHwDeviceBase : HwServerDeviceBase
  {
    public override void Disconnect()
    {
      base.Disconnect();
    }

    /// <summary>
    /// Maintenance jobs (head cleaning) get a plain job stream.
    /// </summary>
    public IDualStream AllocMaintenanceJobStream(ExecutionContextDual ctx)
    {
      return AllocJobStream(ctx);
    }

    /// <summary>
    /// Protected so the VG3 device can place its own ink-set request in this same cache.
    /// </summary>
    protected IHwStatusRequest _hwInkSetStatusRequest;
    IHwPrinterStatusRequest _hwPrinterStatusRequest;
    IHwStatusRequest _hwPaperStatusRequest;

    /// <summary>
    /// Held around each public status-server lookup, so lookups and connection setup run one at a
    /// time.
    /// </summary>
    object _statusServerCreationLock = new object();

    public override void EnqueueExecution(ExecutionContextDual ctx, IcpAction action)
    {
      base.EnqueueExecution(ctx, action);
      // Only maintenance actions are also queued on the output stream. DequeueExecution mirrors
      // this with the same test.
      if (action is IcpMaintenance)
      {
        GetOutputStream().EnqueueExecution(ctx);
      }
    }
    public override void DequeueExecution(ExecutionContextDual ctx, IcpAction action)
    {
      base.DequeueExecution(ctx, action);
      if (action is IcpMaintenance)
      {
        GetOutputStream().DequeueExecution(ctx);
      }
    }

    public IRlStatusServer GetStatusServer(ExecutionContextDual ctx)
    {
      lock (_statusServerCreationLock)
      {
        return GetStatusServer(_printer.ConnectionSettings as TcpConnectionSettings, ctx);
      }
    }
    protected override IExecutorFactory CreateExecutorFactory()
    {
      return new RlExecutorFactory();
    }

    protected override IHwMaintenance DoCreateHwMaintenance()
    {
      return new RlHwMaintenanceJob();
    }

    protected override IHwControlJob DoCreateHwControlJob()
    {
      return new RlHwControlJob();
    }

    protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
    {
      // Created lazily and shared with DoCreateHwStatusRequest, so both paths return the same
      // instance.
      if (_hwPrinterStatusRequest == null)
      {
        _hwPrinterStatusRequest = new RlHwPrinterStatusRequest();
      }
      return _hwPrinterStatusRequest;
    }

    /// <summary>
    /// Uses the same type dispatch as RlExecutorFactory. Each request kind is created once and then
    /// reused, and an unknown request type gets null.
    /// </summary>
    protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
    {
      if (job is QUARORIO.PrnShared.Printer.PrinterRequestStatus)
      {
        if (_hwPrinterStatusRequest == null)
        {
          _hwPrinterStatusRequest = new RlHwPrinterStatusRequest();
        }
        return _hwPrinterStatusRequest;
      }

      if (job is QUARORIO.PrnShared.Printer.PrinterRequestInkSet)
      {
        if (_hwInkSetStatusRequest == null)
        {
          _hwInkSetStatusRequest = new RlHwInkSetStatusRequest();
        }
        return _hwInkSetStatusRequest;
      }

      if (job is QUARORIO.PrnShared.Printer.PrinterRequestPaper)
      {
        if (_hwPaperStatusRequest == null)
        {
          _hwPaperStatusRequest = new RlHwPaperStatusRequest();
        }
        return _hwPaperStatusRequest;
      }
      return null;
    }

    protected IRlStatusServer GetStatusServer(TcpConnectionSettings tcpSettings, ExecutionContextDual ctx)
    {
      // In each of these cases the local status server is returned without opening a connection: a
      // cancelled context, settings that are not TCP (the as-cast yields null), a disconnected
      // device, or a loopback IP.
      if (ctx.IsCancelled() || tcpSettings == null || !IsConnected || IPAddress.IsLoopback(tcpSettings.IP))
      {
        return RlStatusServerFactory.GetStatusServer(typeof(RlStatusServerLocal));
      }

      // Otherwise the factory's network status server connects to the printer's IP before it is
      // returned.
      IRlStatusServer statusServer = RlStatusServerFactory.GetStatusServer(typeof(RlStatusServer));
      statusServer.EstablishStatusRequestConnection(tcpSettings.IP.ToString(), ctx);
      return statusServer;
    }
  }
}
