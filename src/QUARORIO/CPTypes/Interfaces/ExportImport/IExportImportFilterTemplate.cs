using QUARORIO.CPTypes.ExportImport;
using QUARORIO.Types;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// Carries one search filter template through export and import.
    /// </summary>
    public interface IExportImportFilterTemplate : IExportImportTask
    {
        /// <summary>
        /// Gets and sets search filter
        /// </summary>
        IFilterTemplate FilterTemplate { get; set; }
    }
}
