/*
 * Maps an image's source process definition onto its job properties by overriding three mapping
 * steps of the base visitor: layout, color process and sharpening. Each override first checks
 * whether the image's process definition has the matching section. If the section is missing, the
 * override hands the whole step back to the base mapping. If it is present, the override copies
 * values from that section onto the image's Layout, ColorProcess or SharpeningParameters and skips
 * the base mapping. The class holds no state of its own, so each image is handled independently.
 */
using QUARORIO.CPTypes;
using System.Security.Cryptography;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Classes.JobTicket;

namespace QUARORIO.Types
{
    [System.Runtime.InteropServices.ComVisible(false)]
    class SmartWorkflowToJobPropertiesMappingVisitor : WorkflowToJobPropertiesMappingVisitor
    {
        /// <summary>
        /// Only passes the workflow and strip pool to the base visitor; this subclass adds no
        /// fields.
        /// </summary>
        public SmartWorkflowToJobPropertiesMappingVisitor(IWorkflow workflow, IStripPool stripPool)
            : base(workflow, stripPool)
        {
        }

        #region Overrides
        /// <summary>
        /// Once a crop or scale is present, the base layout mapping is skipped entirely, so any
        /// layout values it would have set are not written for this image.
        /// </summary>
        protected override void MapLayout(ImageDef image)
        {
            if (IsStandardAPILayout(image) == false)
            {
                base.MapLayout(image);
                return;
            }

            // Crop and scale are tested again separately because IsStandardAPILayout passes when
            // only one of them is present.
            if (image.SourceImageDescription.ProcessDefinition.PrintingFunction.Crop != null)
                DoCrop(image, image.SourceImageDescription.ProcessDefinition.PrintingFunction.Crop);

            if (image.SourceImageDescription.ProcessDefinition.PrintingFunction.Scale != null)
                DoScale(image, image.SourceImageDescription.ProcessDefinition.PrintingFunction.Scale);
           
        }

        protected override void MapColorProcess(ImageDef image)
        {
            if (IsStandardAPIColorManagement(image) == false)
            {
                base.MapColorProcess(image);
                return;
            }

            // Only a non-empty name that differs from the current one is written. A null or empty
            // StandardName keeps the image's existing name, and no other ColorManagement value is
            // read.
            if (string.IsNullOrEmpty(image.SourceImageDescription.ProcessDefinition.ColorManagement.StandardName) == false 
                    && image.ColorProcess.StandardName != image.SourceImageDescription.ProcessDefinition.ColorManagement.StandardName)
                image.ColorProcess.StandardName = image.SourceImageDescription.ProcessDefinition.ColorManagement.StandardName;
            
        }

        protected override void MapSharpening(ImageDef image)
        {
            if (IsStandardAPISharpening(image) == false)
            {
                base.MapSharpening(image); 
                return; 
            }

            ReadSharpeningParameters(image);
        }

        #endregion

        #region Private
        /// <summary>
        /// The sharpening method is always copied first, and it then chooses which values follow.
        /// The image's channels choose between the RGB and CMYK value sets. For example, on an RGB
        /// image with Unsharp, UnsharpAmountRGB 50 and UnsharpRadiusRGB -1, the amount becomes 50
        /// and the radius keeps its current value. Any method other than Sharpness or Unsharp
        /// copies no values.
        /// </summary>
        private static void ReadSharpeningParameters(ImageDef image)
        {
            //read current sharpness
            image.SharpeningParameters.CurrentSharpness = image.SourceImageDescription.ProcessDefinition.Sharpening.CurrentSharpness;

            //read other values
            if (ColorspaceFromChannels.GetColorSpace(image.Channels) == ColorSpace.csRGB)
            {
                if (image.SharpeningParameters.CurrentSharpness == SharpnessMethodType.Sharpness)
                {
                    // Only the exact value -1 is skipped, so the image's current value is kept;
                    // any other number, including other negatives, overwrites it.
                    if (image.SourceImageDescription.ProcessDefinition.Sharpening.SharpnessRGB != -1)
                        image.SharpeningParameters.SharpnessRGB = image.SourceImageDescription.ProcessDefinition.Sharpening.SharpnessRGB;
                }
                else if (image.SharpeningParameters.CurrentSharpness == SharpnessMethodType.Unsharp)
                {
                    if (image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpAmountRGB != -1)
                        image.SharpeningParameters.UnsharpAmountRGB = image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpAmountRGB;

                    if (image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpRadiusRGB != -1)
                        image.SharpeningParameters.UnsharpRadiusRGB = image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpRadiusRGB;

                    if (image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpThresholdRGB != -1)
                        image.SharpeningParameters.UnsharpThresholdRGB = image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpThresholdRGB;
                }
            }
            else
            {
                // Every color space other than RGB takes the CMYK fields.
                if (image.SharpeningParameters.CurrentSharpness == SharpnessMethodType.Sharpness)
                {
                    if (image.SourceImageDescription.ProcessDefinition.Sharpening.SharpnessCMYK != -1)
                        image.SharpeningParameters.SharpnessCMYK = image.SourceImageDescription.ProcessDefinition.Sharpening.SharpnessCMYK;
                }
                else if (image.SharpeningParameters.CurrentSharpness == SharpnessMethodType.Unsharp)
                {
                    if (image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpAmountCMYK != -1)
                        image.SharpeningParameters.UnsharpAmountCMYK = image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpAmountCMYK;

                    if (image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpRadiusCMYK != -1)
                        image.SharpeningParameters.UnsharpRadiusCMYK = image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpRadiusCMYK;

                    if (image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpThresholdCMYK != -1)
                        image.SharpeningParameters.UnsharpThresholdCMYK = image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpThresholdCMYK;
                }
            }
        }

        /// <summary>
        /// A sharpening section counts only if it exists and is not empty. Empty here means the
        /// method is None and all eight values are below zero; such a section falls back to the
        /// base mapping. This test treats every negative value as unset, while
        /// ReadSharpeningParameters skips only -1.
        /// </summary>
        private bool IsStandardAPISharpening(ImageDef image)
        {
            bool isStandardAPISharpening =
             image.SourceImageDescription != null 
             && image.SourceImageDescription.ProcessDefinition != null
             && image.SourceImageDescription.ProcessDefinition.Sharpening != null;

            if (isStandardAPISharpening
                && image.SourceImageDescription.ProcessDefinition.Sharpening.CurrentSharpness == SharpnessMethodType.None
                && image.SourceImageDescription.ProcessDefinition.Sharpening.SharpnessCMYK < 0
                && image.SourceImageDescription.ProcessDefinition.Sharpening.SharpnessRGB < 0

                && image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpAmountCMYK < 0
                && image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpAmountRGB < 0

                && image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpRadiusCMYK < 0
                && image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpRadiusRGB < 0

                && image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpThresholdCMYK < 0
                && image.SourceImageDescription.ProcessDefinition.Sharpening.UnsharpThresholdRGB < 0)
            {
                isStandardAPISharpening = false;
            }

            return isStandardAPISharpening;
        }

        /// <summary>
        /// Presence of the ColorManagement section is enough, even when its StandardName is empty;
        /// in that case MapColorProcess changes nothing and the base mapping is not run.
        /// </summary>
        private bool IsStandardAPIColorManagement(ImageDef image)
        {
            bool isStandardAPIColorProcess =
              image.SourceImageDescription != null
              && image.SourceImageDescription.ProcessDefinition != null
              && image.SourceImageDescription.ProcessDefinition.ColorManagement != null;

            return isStandardAPIColorProcess;
        }

        /// <summary>
        /// A PrintingFunction with neither Crop nor Scale counts as absent, so the base layout
        /// mapping still runs for it.
        /// </summary>
        private bool IsStandardAPILayout(ImageDef image)
        {
            bool isStandardAPILayout =
              image.SourceImageDescription != null
              && image.SourceImageDescription.ProcessDefinition != null
              && image.SourceImageDescription.ProcessDefinition.PrintingFunction != null

              && (image.SourceImageDescription.ProcessDefinition.PrintingFunction.Crop != null
              || image.SourceImageDescription.ProcessDefinition.PrintingFunction.Scale != null);

            return isStandardAPILayout;
        }

        /// <summary>
        /// Copies all four edges as they are, overwriting whatever the layout held, with no range
        /// or ordering checks.
        /// </summary>
        private void DoCrop(IImage image, Crop crop)
        {
            image.Layout.Left = crop.Left;
            image.Layout.Right = crop.Right;
            image.Layout.Top = crop.Top;
            image.Layout.Bottom = crop.Bottom;
        }

        /// <summary>
        /// Sets both scale factors together, so a Scale object always replaces both axes even if
        /// only one of them differs.
        /// </summary>
        private void DoScale(IImage image, Scale scale)
        {
            image.Layout.ScaleX = scale.ScaleX;
            image.Layout.ScaleY = scale.ScaleY;
        }

        #endregion
    }
}
