using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ExportImport;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// Moves a list of channel mapping rule entities in one task.
    /// </summary>
    public interface IExportImportMappingRule : IExportImportTask
    {
        /// <summary>
        /// The collection of cannel mapping rule entities
        /// </summary>
        List<ChannelMappingRuleEntity> ChannelMappingRules { get; set; }
    }
}
