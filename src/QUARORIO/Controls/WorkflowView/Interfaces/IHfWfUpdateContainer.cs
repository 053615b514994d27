/*
 * Contract for a disposable, mutable set of hotfolder and printer containers, bundled with
 * comparers that order hotfolders, printers and workflows.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.Controls.WorkflowView.Interfaces
{
    public interface IHfWfUpdateContainer : IDisposable
    {
        List<IHotfolderContainer> Hotfolders { get; }
        List<IPrinterContainer> Printers { get; }

        IComparer<IHotfolderContainer> HotfoldersComparer { get; }
        IComparer<IPrinterContainer> PrinterComparer { get; }

        IComparer<IWorkflowContainer> WorkflowComparer { get; }
    }
}
