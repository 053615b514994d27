/*
 * Export/import task carrying the paper size settings of one media size.
 */
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    public interface IExportImportMediaSizes : IExportImportTask
    {
        PaperSizeSettings MediaSize { get; set; }
    }
}
