/*
 * Contract for a hardware device: it connects to and disconnects from an installed printer,
 * enqueues and dequeues actions within an execution context, allocates job streams and serves as
 * the factory for each kind of hardware job. Every Create method takes an ExecutionContextDual,
 * while DeviceExecutionContext exposes the device's own context. The interface extends
 * IDisposable, so whoever owns the device is responsible for disposing it.
 */
using System;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Api
{
  public interface IHwDevice : IDisposable
  {
    bool IsConnected { get; }

    void Connect(IInstalledPrinter printer);

    void Disconnect();

    IExecutorFactory ExecutorFactory { get; }

    void EnqueueExecution(ExecutionContextDual ctx, IcpAction action);

    void DequeueExecution(ExecutionContextDual ctx, IcpAction action);

    IDualStream AllocJobStream(ExecutionContextDual ctx);

    IHwPrintJob CreateHwPrintJob(ExecutionContextDual ctx, IcpPrintJob job);

    IHwMaintenance CreateHwMaintenance(ExecutionContextDual ctx);

    IHwStatusRequest CreateHwStatusRequest(ExecutionContextDual ctx, IcpStatusRequest job);

    IHwPrinterStatusRequest CreateHwPrinterStatusRequest(ExecutionContextDual ctx);

    IHwControlJob CreateHwControlJob(ExecutionContextDual ctx);

    IHwMeasureJob CreateHwMeasureJob(ExecutionContextDual ctx, IcpPrintJob job);

    IHwLabelJob CreateHwLabelJob(ExecutionContextDual ctx, IcpPrintJob job);

    ExecutionContextDual DeviceExecutionContext { get; }
  }
}
