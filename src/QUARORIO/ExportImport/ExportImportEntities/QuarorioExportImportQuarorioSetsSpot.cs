/*
 * Spot adapter for the QuarorioSets export/import path, built on the Spot export/import base. Both
 * serialization hooks are overridden with empty bodies, so marking resources and serializing
 * references are skipped for this entity.
 */
namespace QUARORIO.ExportImport.ExportImportEntities
{
    public class QuarorioExportImportQuarorioSetsSpot: QuarorioExportImportSpot
    {
        #region constructors
        public QuarorioExportImportQuarorioSetsSpot(
            QUARORIO.CPTypes.Interfaces.ExportImport.IExportImportSystem cpSystem,
            QuarorioExportImportContainer exportImportContainer,
            QUARORIO.Shared.Tools.ExportImportTool.IExportImportEntityTool exportImportEntityTool,
            QUARORIO.ExportImport.Interfaces.IRemovedEntitiesHandler removedEntitiesHandler)
            : base(cpSystem, exportImportContainer, exportImportEntityTool, removedEntitiesHandler)
        {
        }
        #endregion

        #region override functions
        
        /// <summary>
        /// The empty body replaces the base implementation, so no resources are marked for spots on
        /// this path.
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
