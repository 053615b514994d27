using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Api
{
  /// <summary>
  /// A configured printer with connection, options, scheduler and hardware device; the entry point
  /// for creating and running actions.
  /// </summary>
  public interface IInstalledPrinter : IConfiguredPrinter, IDisposable
  {
    /// <summary>
    /// Settings produced by the chosen ICapConnection for this printer.
    /// </summary>
    IConnectionSettings ConnectionSettings { get; set; }

    /// <summary>
    /// Meet the instance of IInstalledPrinterPersistentState to reinitialize
    /// </summary>
    IInstalledPrinterPersistentState MeetPersistentState(IInstalledPrinterPersistentState state);

    /// <summary>
    /// Options which were installed by the user of this API
    /// </summary>
    IEnumerable<ICapOption> Options { get; set; }

    /// <summary>
    /// Initialize PrinterClient before use
    /// </summary>
    void Init();

    /// <summary>
    /// Meet the unique ID of this instance.
    /// </summary>
    Guid PrinterID { get; set; }
	
    /// <summary>
    /// Interface to the hw device. May not be initialized.
    /// </summary>
    IHwDevice ConnectedTo { get; }

    /// <summary>
    /// This instance provides the scheduling services for ICpAction.
    /// </summary>
    IPrinterScheduler Scheduler { get; }

    /// <summary>
    /// Weight this instance supplies for printjob scheduling creator driven
    /// </summary>
    int SchedulerPrintJobWeight { get; }

    /// <summary>
    /// State that can be handed back through MeetPersistentState to rebuild this instance.
    /// </summary>
    IInstalledPrinterPersistentState PersistentState { get; }

    /// <summary>
    /// Meet the ICpAction which can be executed by the defined capabilities.
    /// </summary>
    IcpMaintenance CreateMaintenanceJob(ICapAvailableMaintenance availableMaintenance);

    /// <summary>
    /// Meet the ICpAction which can be executed by the defined capabilities.
    /// </summary>
    IcpPrintJob CreatePrintJob();

    /// <summary>
    /// Meet the ICpAction which can be executed by the defined capabilities.
    /// </summary>
    IcpStatusRequest CreateStatusRequest(ICapAvailableStatusRequest availableStatusRequest);


    /// <summary>
    /// Execute the maintenance job.
    /// </summary>
    IActionExecutor BeginExecute(IcpMaintenance maintenanceJob);

    /// <summary>
    /// Execute the print job.
    /// </summary>
    IActionExecutor BeginExecute(IcpPrintJob job);

    /// <summary>
    /// Execute the status job
    /// </summary>
    IActionExecutor BeginExecute(IcpStatusRequest statusRequest);

  }
}
