/*
 * Contract for one workflow's data in the workflow view: the ID and HFID Guids, name and standard
 * name, total, sequence number, status, inactive output ids and per-column cell text keyed by
 * Guid, all settable.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.Controls.WorkflowView.Interfaces
{
    public interface IWorkflowContainer
    {
        Guid ID { get; set; }
        Guid HFID { get; set; }
        string Name { get; set; }
        string StandardName { get; set; }

        int Total { get; set; }
        int SequenceNumber { get; set; }

        QuarorioControlConstants.OverviewWorkFlowState Status { get; set; }
        List<Guid> InactiveOutputIDs { get; set; }
        Dictionary<Guid, string> CellValues { get; set; }
    }
}
