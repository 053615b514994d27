using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ImageLabelControlStrip
{
    /// <summary>
    /// The marker page (paper tint area, image format, cut format and middle line marks) showing
    /// a workflow's default image frame. Its changes are never sent (SendChange stays off), so the
    /// view does not touch the workflow; WFMarker highlights what differs from the stored one.
    /// </summary>
    public class WFMarkerViewControl : MarkerControl
    {
        public WFMarkerViewControl(IWorkflow workflow)
        {
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;

            IFrame frame = workflow.PrerequisiteJobElements.DefaultImageFrame;
            SetUnit(workflow.Unit);
            SetPaperTintArea(frame.PaperTintArea, frame.PaperTintAreaType);
            SetBruttoMarker(frame.BruttoMark);
            SetNettoMarker(frame.NettoMark);
            SetMiddleMarker(frame.MiddleMark);
        }
    }
}
