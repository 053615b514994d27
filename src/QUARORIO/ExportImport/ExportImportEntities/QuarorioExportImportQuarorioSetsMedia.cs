/*
 * Media adapter for the QuarorioSets export/import path, built on the Media export/import base.
 * Only SerializeReference is overridden, with an empty body, so reference serialization is
 * skipped. SerializationMarkResources is not overridden and keeps the base behaviour.
 */
namespace QUARORIO.ExportImport.ExportImportEntities
{
    /// <summary>
    /// QuarorioExportImportMedia
    /// 
    /// </summary>
    public class QuarorioExportImportQuarorioSetsMedia: QuarorioExportImportMedia
    {
        #region constructors
        public QuarorioExportImportQuarorioSetsMedia(
            QUARORIO.CPTypes.Interfaces.ExportImport.ICPExportImportSystem cpSystem,
            QuarorioExportImportContainer exportImportContainer,
            QUARORIO.Shared.Tools.ExportImportTool.IExportImportEntityTool exportImportEntityTool,
            QUARORIO.ExportImport.Interfaces.IRemovedEntitiesHandler removedEntitiesHandler)
            : base(cpSystem, exportImportContainer, exportImportEntityTool, removedEntitiesHandler)
        {
        }
        #endregion

        #region override functions

        /// <summary>
        /// The empty override stops the base class from serializing references for media on this
        /// path.
        /// </summary>
        protected override void SerializeReference()
        {
            //Export Shared Jobs not to be done.
        }
        #endregion

    }
}
