/*
 * Contract for a disposable printer entry that holds its id, image, name and workflow state.
 */
using System;

namespace QUARORIO.Controls.WorkflowView.Interfaces
{
    public interface IPrinterContainer : IDisposable
    {
        Guid PrinterID { get; set; }
        System.Drawing.Image PrinterImage { get; set; }
        string PrinterName { get; set; }
        QuarorioControlConstants.OverviewWorkFlowState State { get; set; }
    }
}
