using System;
using System.Collections.Generic;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Profile;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// CaliContainerNames is read-only and keyed by guid, and imports use the names to relink
    /// standards to their calibration containers. Pending keys are set as with spot colors.
    /// </summary>
    public interface IExportImportStandard : IExportImportTask
    {
        /// <summary>
        /// Provides the standard for import and export
        /// </summary>
        List<Standard> Standards { get; set; }

        /// <summary>
        /// Standards' calibration container names (needed to reestablish their link on imports)
        /// </summary>
        Dictionary<Guid, string> CaliContainerNames { get; }

        #region methods

        /// <summary>
        /// Temporary preserves the keys for the newly imported entities
        /// </summary>
        /// <param name="keys">key list</param>
        void SetPendingImportKeys(List<Guid> keys);

        #endregion       
    }
}
