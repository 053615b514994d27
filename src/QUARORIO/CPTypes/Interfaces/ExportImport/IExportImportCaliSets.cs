using System;
using System.Collections.Generic;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Types;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// Represents a calibration set
    /// </summary>
    public interface IExportImportCaliSets: IExportImportTask
    {
        /// <summary>
        /// The calibration set
        /// </summary>
        CaliContainer CaliContainer { get; set; }

        /// <summary>
        /// temporary preserves the keys of media or printer for the newly imported entities
        /// </summary>
        /// <param name="keys">key list</param>
        void SetPendingImportKeys(List<Guid> keys);

    }
}
