/*
 * Read-only set of hotfolders and printers, the type IWorkflowView.UpdateUI takes.
 */
using System.Collections.ObjectModel;

namespace QUARORIO.Controls.WorkflowView.Interfaces
{
    public interface IHfWfUpdateData
    {
        ReadOnlyCollection<IHotfolderContainer> Hotfolders { get; }
        ReadOnlyCollection<IPrinterContainer> Printers { get; }
    }
}
