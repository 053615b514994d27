/*
 * Combines the export/import and workflow system services with system pools, the workflow manager
 * and preview access.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Workflow.Interfaces;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    public interface ICPExportImportSystem : IExportImportSystem, IWorkflowSystem
    {
        ICPSystemPools SystemPools { get; }
        IWorkflowManager WorkflowManager { get; }
        ICPPreview Preview { get; }
    }
}
