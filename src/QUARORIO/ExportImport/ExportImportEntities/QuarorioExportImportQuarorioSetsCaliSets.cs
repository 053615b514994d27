/*
 * Entity adapter for the QuarorioSets export/import path that reuses the CaliSets export/import
 * base unchanged except for two serialization hooks. Both hooks are overridden with empty bodies,
 * so resources are not marked and references are not serialized for this entity.
 */
namespace QUARORIO.ExportImport.ExportImportEntities
{
    /// <summary>
    /// QuarorioExportImportCaliSets
    /// 
    /// </summary>
    public class QuarorioExportImportQuarorioSetsCaliSets: QuarorioExportImportCaliSets
    {
        #region constructors
        public QuarorioExportImportQuarorioSetsCaliSets(
             QUARORIO.CPTypes.Interfaces.ExportImport.ICPExportImportSystem cpSystem,
            QuarorioExportImportContainer exportImportContainer,
            QUARORIO.Shared.Tools.ExportImportTool.IExportImportEntityTool exportImportEntityTool,
            ExportImport.Interfaces.IRemovedEntitiesHandler removedEntitiesHandler)
            : base(cpSystem, exportImportContainer, exportImportEntityTool, removedEntitiesHandler)
        {
        }
        #endregion

        #region override functions

        /// <summary>
        /// The empty body replaces the base implementation, so no resources are marked when this
        /// entity is serialized.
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
