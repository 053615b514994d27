/*
 * Standard adapter for the QuarorioSets export/import path, built on the Standard export/import
 * base. The constructor passes every dependency straight to the base. The two serialization hooks
 * are overridden with empty bodies, so no resources are marked and no references are written for
 * this entity.
 */
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Shared.Tools.ExportImportTool;

namespace QUARORIO.ExportImport.ExportImportEntities
{
    /// <summary>
    /// QuarorioExportImportStandard.
    /// </summary>
    public class QuarorioExportImportQuarorioSetsStandard : QuarorioExportImportStandard
    {
        #region constructors
        public QuarorioExportImportQuarorioSetsStandard(
            QUARORIO.CPTypes.Interfaces.ExportImport.ICPExportImportSystem cpSystem,
            QuarorioExportImportContainer exportImportContainer,
            IExportImportEntityTool exportImportEntityTool,
            IRemovedEntitiesHandler removedEntitiesHandler)
            : base(cpSystem, exportImportContainer, exportImportEntityTool, removedEntitiesHandler)
        {
        }
        #endregion

        #region override functions

        /// <summary>
        /// The empty body replaces the base implementation, so resource marking is skipped when
        /// standards are serialized.
        /// </summary>
        protected override void SerializationMarkResources()
        {
        }

        protected override void SerializeReference()
        {
            //Export Shared Jobs not to be done.
        }
        #endregion
    }
}
