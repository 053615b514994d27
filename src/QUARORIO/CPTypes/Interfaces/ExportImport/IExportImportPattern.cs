using QUARORIO.CPTypes.ExportImport;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Types;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// Carries one pattern through export and import.
    /// </summary>
    public interface IExportImportPattern : IExportImportTask
    {
        /// <summary>
        /// Gets and sets the pattern
        /// </summary>
        Pattern Pattern { get; set; }
    }
}
