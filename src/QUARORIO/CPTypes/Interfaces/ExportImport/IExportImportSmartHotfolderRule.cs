using System.Collections.Generic;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ExportImport;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// Moves a list of smart hotfolder rule entities in one task.
    /// </summary>
    public interface IExportImportSmartHotfolderRule : IExportImportTask
    {
        /// <summary>
        /// The collection of smart hotfolder rule entities
        /// </summary>
        List<SmartHotfolderRuleEntity> SmartHotfolderRules { get; set; }
    }
}
