using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// The paper type travels together with its advanced paper settings, which are keyed by guid.
    /// </summary>
    public interface IExportImportMedia : IExportImportTask
    {
        /// <summary>
        /// Gets and sets paper type saved in database
        /// </summary>
        PaperTypeClass Media { get; set; }

        /// <summary>
        /// Gets and sets advance paper reslution saved in database
        /// </summary>
        Dictionary<Guid, IAdvancedPaper> AdvancesPaperBase { get; set; }
    }
}
