/*
 * Declares the contracts for a configured printer, for starting actions and for the executor of a
 * running action, plus a two-value phase enum. The BeginExecute overload is chosen by job type:
 * maintenance, print job or status request. The returned executor is also an IAsyncResult and
 * exposes its action.
 */
using System;
using System.Collections.Generic;


using CpTypes = QUARORIO.PrnShared.Common.CpAction;
using Capabilities = QUARORIO.PrnShared.Api.Capabilities;
using PrnTypes = QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Common;
using System.Collections.Concurrent;
using QUARORIO.PrnShared.Api.CpAction;



namespace QUARORIO.PrnShared.Api
{
    /// <summary>
    /// Enumeration for the progress phases of a hardware print job
    /// </summary>
    public enum HwPrintJobProgressPhases
    {
        Idle,
        PageProcessing
    }

    public interface IConfiguredPrinter
    {
        Capabilities.IPrinterModel PrinterType { get; }
        IEnumerable<Capabilities.ICapOption> Options { get; }

        // Capabilities - accessor only for access capabilities of the installed printer
        Capabilities.ICapPrinting GetPrintingCapabilities();
        Capabilities.ICapMaintenance GetMaintenanceCapabilities();
        Capabilities.ICapMeasurement GetMeasurementCapabilities();
        Capabilities.ICapStatusRequest GetStatusRequestCapabilities();
    }

    public interface IExecutorFactory
    {
        IActionExecutor BeginExecute(IcpMaintenance maintenanceJob);
        IActionExecutor BeginExecute(IcpPrintJob job);
        IActionExecutor BeginExecute(IcpStatusRequest job);
    }

    public interface IActionExecutor : IAsyncResult
    {
        void Start();
        IcpAction Action { get; }
        /// <summary>
        /// The property is set-only, so callers hand over the state object that the executor
        /// updates and cannot read it back through this interface.
        /// </summary>
        CpTypes.ChangeableState<CpActionState> StateToUpdate { set; }
    }

}
