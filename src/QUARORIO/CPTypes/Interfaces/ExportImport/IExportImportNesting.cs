/*
 * Export/import task that carries a single nesting template, read and replaced through one
 * property.
 */
using QUARORIO.Nesting;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    public interface IExportImportNesting : IExportImportTask
    {
        /// <summary>
        /// Exporting nestign object.
        /// </summary>
        INestingTemplate Nesting { get; set; }
    }
}
