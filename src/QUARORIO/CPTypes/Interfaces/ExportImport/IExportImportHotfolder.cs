using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.Types;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// Holds a single hotfolder or a list. The map gives the workflow ids assigned to each imported
    /// hotfolder and is read-only.
    /// </summary>
    public interface IExportImportHotfolder : IExportImportTask
    {
        /// <summary>
        /// Gets or sets an Hotfolder used for export and import
        /// </summary>
        IHotfolder Hotfolder { get; set; }

        /// <summary>
        /// Gets or sets a List of Hotfolders used for export and import
        /// </summary>
        List<IHotfolder> Hotfolders { get; set; }
        
        /// <summary>
        /// Contains the assigned workflows for each imported hotfolder
        /// </summary>
        Dictionary<Guid, List<Guid>> HotfolderWorkflowsIDsDictionary { get; }
    }
}
