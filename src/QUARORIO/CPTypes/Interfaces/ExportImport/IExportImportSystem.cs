/*
 * Gathers the services an export/import run reaches through one object: job manager and job tree
 * access, system defaults, entity update and conversion, interop, remote sites and service,
 * printer calibration, charts, workflows, validation, and the CP05 proof job and email settings.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    public interface IExportImportSystem : IWorkflowSystem
    {
        IJobManagerBase JobManager { get; }
        ICPSystemDefaults SystemDefaults { get; }
        IJobTreeAccessor JobAccessor { get; }
        CP.IEntityUpdate EntityUpdate { get; }
        IEntityConversionPool EntityConversionPool { get; }
        IInterop Interop { get; }
        IRemoteSitePool RemoteSitePool { get; }
        ICP05ReceivingProofJobsSettings CP05ReceivingProofJobsSettings { get; }
        /// <summary>
        /// Exposes the engine as IExportImportEngineWf, so only the workflow-level members are
        /// reachable through it.
        /// </summary>
        IExportImportEngineWf ExportImportEngine { get; }
        IPrinterCalibrationPool PrinterCalibrationPool { get; }
        IChartsRepository ChartsRepository { get; }
        ICP05SendingProofJobsSettings CP05SendingProofJobsSettings { get; }
        QUARORIO.Workflow.Interfaces.IWorkflowAccessor WorkflowAccessor { get; }
        IWorkflowPool WorkflowPool { get; }
        ICP05EmailSettings CP05EmailSettings { get; }
        IRemoteService RemoteService { get; }
        IValidationSystem ValidationSystem { get; }
    }
}
