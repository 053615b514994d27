/*
 * Contract for a hotfolder's data in the workflow view: name, type, status, path, file counts,
 * collapsed state, its workflows and per-column cell text keyed by Guid. Its ID has no setter,
 * unlike IWorkflowContainer.ID.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Types;

namespace QUARORIO.Controls.WorkflowView.Interfaces
{
    public interface IHotfolderContainer
    {
        Guid ID { get; }
        string Name { get; set; }
        HotfolderType HotfolderType { get; set; }
        QuarorioControlConstants.OverviewWorkFlowState Status { get; set; }
        string Path { get; set; }

        int RecognizedFiles { get; set; }
        int UnrecognizedFiles { get; set; }
        int OverallTotal { get; set; }
        int Total { get; set; }
        bool IsCollapsed { get; set; }

        List<IWorkflowContainer> Workflows { get; }
        Dictionary<Guid, string> CellValues { get; set; }
    }
}
