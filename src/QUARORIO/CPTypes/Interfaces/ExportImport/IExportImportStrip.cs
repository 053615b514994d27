using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Types;
using System;
using System.Linq;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// The strip description travels as XML text, and StripCache is read-only.
    /// </summary>
    public interface IExportImportStrip : IExportImportTask
    {
        /// <summary>
        /// Xml description for stripe
        /// </summary>
        String StripXmlDesc { get; set; }

        /// <summary>
        /// Gets or sets stip info from db
        /// </summary>
        StripCacheItem StripCache { get; }
    }
}
