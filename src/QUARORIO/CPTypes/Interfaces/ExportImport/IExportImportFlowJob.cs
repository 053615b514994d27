using QUARORIO.CPTypes.ExportImport;
using System;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// A job task that also names its workflow and the order of its files.
    /// </summary>
    public interface IExportImportFlowJob : IExportImportJob, IExportImportTask
    {
        /// <summary>
        /// Gets and sets the flow workflow id
        /// </summary>
        Guid WorkflowID { get; set; }

        /// <summary>
        /// Gets and sets job files order
        /// </summary>
        String Order { get; set; }
    }
}
