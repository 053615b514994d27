namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Groups the enums of the import checks that the user sees.
    /// </summary>
    public class IExportImportConstantsEnums
    {
        /// <summary>
        /// What the import check found for an entity: it can be imported as new, or it can
        /// overwrite the entity of the system.
        /// </summary>
        public enum QuarorioImportUserCheckStatus
        {
            ImportPossible,
            ImportPossibleWithOverwrite
        }
    }
}
