using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.ExportImport;
using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// The spot color list can be replaced as a whole. New keys from an import are held only
    /// temporarily, as with standards and calibration sets.
    /// </summary>
    public interface IExportImportSpot : IExportImportTask
    {
        /// <summary>
        /// Provides the spot colors for import and export
        /// </summary>
        List<SpotColor> SpotColors
        {
            get; set;
        }

        #region methods

        /// <summary>
        /// Temporary preserves the spot keys for the newly imported entities
        /// </summary>
        /// <param name="keys">key list</param>
        void SetPendingImportKeys(List<Guid> keys);

        #endregion

    }
}
