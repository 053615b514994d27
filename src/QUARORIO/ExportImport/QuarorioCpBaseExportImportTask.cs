/*
 * Narrows a shared export/import task base so CP-specific subclasses see the export/import system
 * and system pools through CP interface types.
 */
using QUARORIO.Shared.Tools.ExportImportTool;

namespace QUARORIO.ExportImport
{
    public abstract class QuarorioCpBaseExportImportTask : QuarorioBaseExportImportTask
    {
        /// <summary>
        /// Hides the base property; the as cast yields null rather than throwing when the base
        /// value is not the CP type.
        /// </summary>
        protected new CPTypes.Interfaces.ExportImport.ICPExportImportSystem ExportImportSystem => base.ExportImportSystem as CPTypes.Interfaces.ExportImport.ICPExportImportSystem;
        protected new CPTypes.System.ICPSystemPools SystemPools => base.SystemPools as CPTypes.System.ICPSystemPools;

        /// <summary>
        /// The system arrives already typed as ICPExportImportSystem and is passed to the base
        /// constructor.
        /// </summary>
        protected QuarorioCpBaseExportImportTask(QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool, CPTypes.Interfaces.ExportImport.ICPExportImportSystem cpSystem, Interfaces.IRemovedEntitiesHandler removedEntitiesHandler)
            : base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
        {
        }
    }
}
