/*
 * Reports workflow overview selection changes through two events and exposes the current cell's
 * selection info.
 */
using System;
using QUARORIO.Controls.WorkflowView.EventArguments;

namespace QUARORIO.CP.GUIElements
{
    public interface IWorkflowOverViewSelection
    {
        event EventHandler<WFOverviewSelectionChangedEventArgs> OverviewSelectionChanged;

        event EventHandler SelectedChangedUpdateUI;

        WFOverviewSelectionChangedEventArgs CurrentCellInfo
        {
            get;
        }
    }
}
