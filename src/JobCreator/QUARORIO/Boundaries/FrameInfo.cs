/*
 * Static helpers used during nesting on a single frame. They centre the frame's layout in the
 * printable area, choose how to treat images larger than the paper, detect internal measurement
 * strips, and read or clear remote-site export flags. The three export/print helpers share one
 * lookup: they fetch the frame's image through FrameUtil and walk from image to source description
 * to process definition to remote site. When that whole chain is present they use the remote
 * site's value, otherwise the workflow's. No state is kept between calls; only static tracing is
 * used.
 */
using System.Drawing;
using System.Linq;
using BasicTools.Logging;
using BasicTools;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Types;

namespace JobCreator.QUARORIO.Boundaries
{
    [Log("Nesting")]
    class FrameInfo : TraceBase<FrameInfo>
    {
        //Static
        public static void DoCenter(IFrame frame, System.Drawing.RectangleF printableArea, bool isRollPaper)
        {
            ILayout layout = frame.Layout;
            // Centres horizontally by giving half the free width to each side. Example: printable
            // width 100 and layout width 60 give OffsetX 20. A layout wider than the area gets a
            // negative offset.
            layout.OffsetX = printableArea.Width / 2 - layout.Width / 2;
            // For roll paper only the horizontal offset is set, and OffsetY keeps whatever value
            // the layout already had.
            if (!isRollPaper)
            {
                layout.OffsetY = printableArea.Height / 2 - layout.Height / 2;
            }
            StaticTrace(TraceLevels.Info, "DoImage Center: " + layout.OffsetX + " " + layout.OffsetY);
        }

        public static LargeImage GetLargeImageStrategy(IWorkflow workflow)
        {
            //previous default calue for workflow.ImageProcessSettings is null and the default strategy is ShrikToPrintingArea
            LargeImage value = LargeImage.lImgScale;
            // A missing workflow and missing settings both fall back to scaling. Otherwise the
            // workflow's LargerThanPaper choice is returned unchanged.
            if (workflow == null || workflow.ImageProcessSettings == null)
                return value;

            return workflow.ImageProcessSettings.LargerThanPaper;
        }

        public static bool FrameContainsInternalStrips(IFrame frame)
        {
            // True as soon as any child in the frame's list is an enabled strip with
            // MeasureInternal set. Children of those children are not searched.
            if (frame.ReadOnlyChildsList.Any(x => x is IStrip && x as IStrip != null && (x as IStrip).Enable && (x as IStrip).MeasureInternal))
                return true;

            return false;
        }

        public static bool IsPrintOnLocalPrinterBeforeExporting(IFrame frame, IWorkflow relatedWorkflow)
        {
            IImage frameImage = global::QUARORIO.CacheStructure.Utilities.FrameUtil.GetImageFromFrame(frame);
            // The remote site's setting takes precedence. The workflow is consulted only when the
            // chain is incomplete, so relatedWorkflow must be non-null in that case.
            if (frameImage != null && frameImage.SourceImageDescription != null && frameImage.SourceImageDescription.ProcessDefinition != null && frameImage.SourceImageDescription.ProcessDefinition.RemoteSite != null)
                return frameImage.SourceImageDescription.ProcessDefinition.RemoteSite.PrintOnLocalPrinterBeforeExporting;
            else
                return relatedWorkflow.PrintOnLocalPrinterBeforeExporting;
        }

        public static bool IsExportJobForRemoteProofing(IFrame frame, IWorkflow relatedWorkflow)
        {
            IImage frameImage = global::QUARORIO.CacheStructure.Utilities.FrameUtil.GetImageFromFrame(frame);
            if (frameImage != null && frameImage.SourceImageDescription != null && frameImage.SourceImageDescription.ProcessDefinition != null && frameImage.SourceImageDescription.ProcessDefinition.RemoteSite != null)
                return frameImage.SourceImageDescription.ProcessDefinition.RemoteSite.ExportJobForRemoteProofing;
            else
                return relatedWorkflow.ExportJobForRemoteProofing;
        }

        public static void ClearExportJobForRemoteProofingFromFrame(IFrame frame)
        {
            IImage frameImage = global::QUARORIO.CacheStructure.Utilities.FrameUtil.GetImageFromFrame(frame);
            // Only the remote site's flag is cleared, so afterwards IsExportJobForRemoteProofing
            // returns false for this frame. Without a remote site nothing changes and the
            // workflow's flag stays in effect.
            if (frameImage != null && frameImage.SourceImageDescription != null && frameImage.SourceImageDescription.ProcessDefinition != null && frameImage.SourceImageDescription.ProcessDefinition.RemoteSite != null)
                frameImage.SourceImageDescription.ProcessDefinition.RemoteSite.ExportJobForRemoteProofing = false;
        }
    }
}
