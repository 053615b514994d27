/*
 * Extends the export/import task contract with the workflow or workflows to move and a hotfolder
 * ID for import.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Types;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    public interface IExportImportWorkflow : IExportImportTask
    {
        IWorkflow Workflow { get; set; }
        List<IWorkflow> Workflows { get; set; }
        Guid RelatedHotfolderIDForImport { get; set; }
    }
}
