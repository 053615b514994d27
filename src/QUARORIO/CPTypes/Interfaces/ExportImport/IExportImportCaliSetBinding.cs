using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Types;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// Represents a printer binded to a Media e.g. CM2:Matte paper:ISO-Coated v2
    /// </summary>
    public interface IExportImportCaliSetBinding : IExportImportTask
    {
        /// <summary>
        /// The printer, media and calibration id
        /// </summary>
        CaliContainer.Binding Binding { get; set; }

    }
}
