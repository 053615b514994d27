/*
 * Contract for the workflow overview control. It takes add, update and remove calls for printers,
 * hotfolders and workflows, a bulk UpdateUI call and cell selection, and it raises events for
 * hotfolder expansion and selection changes. Add and update calls receive the whole update
 * container alongside the changed item, while removals need only the item's Guid.
 */
using System;
using System.Windows.Forms;

using QUARORIO.Controls.WorkflowView.Enums;
using QUARORIO.Controls.WorkflowView.EventArguments;

namespace QUARORIO.Controls.WorkflowView.Interfaces
{
    public delegate void OnExpandedHotfolderDelegate(Guid hotfolder, bool expanded);

    public interface IWorkflowView
    {
        event OnExpandedHotfolderDelegate OnExpandedHotfolder;
        event EventHandler<WFOverviewSelectionChangedEventArgs> OnSelectionChanged;

        /// <summary>
        /// Only SelectCell returns a value; the interface leaves its meaning to the implementation.
        /// </summary>
        int SelectCell(Guid rowGuid, Guid columnGuid);

        void DeselectCell(Guid rowGuid, Guid columnGuid);

        void UpdateUI(IHfWfUpdateData hfwfUpdateSpanshot);
        
        void AddPrinter(IHfWfUpdateContainer hfWfUpdateContainer, IPrinterContainer newPrinterContainer);
        
        void UpdatePrinter(IHfWfUpdateContainer hfWfUpdateContainer, IPrinterContainer printerContainer);
        
        void RemovePrinter(Guid iPrinterId);

        void AddHotfolder(IHfWfUpdateContainer hfWfUpdateContainer, IHotfolderContainer newHotfolderContainer);
        
        void UpdateHotfolder(IHfWfUpdateContainer hfWfUpdateContainer, IHotfolderContainer hotfolderContainer);
        
        void RemoveHotfolder(Guid iHotFolderId);

        void AddWorkflow(IHfWfUpdateContainer hfWfUpdateContainer, IWorkflowContainer lWorkflowContainer);
        
        void UpdateWorkflow(IHfWfUpdateContainer hfWfUpdateContainer, IWorkflowContainer workflowContainer);
        
        void RemoveWorkflow(Guid iWorkflowId);
    }
}
