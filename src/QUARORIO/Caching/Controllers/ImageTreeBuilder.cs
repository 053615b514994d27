/*
 * Picks a print-order visitor for an image and runs it over the image's channels with
 * VisitImageChannels. The choice depends on where a print order is defined: a PDF 2 output intent,
 * XMP metadata, or channels named with a multi-ICC prefix. Workflow color management settings can
 * also drive the choice. The chosen ordering method is recorded in and read back from
 * image.LastChannelOrderCreationMethod. UpdateWorkflowPrintOrder sets that property through
 * UpdateChannelPrintOrderFromWorkflow before choosing a visitor, and PostUpdateOpenColorPrintOrder
 * reads it later to decide whether OpenColor images need a further MXN or XMP pass.
 */
namespace QUARORIO.Caching.Controllers
{
    using ColorProcessing = QUARORIO.CPTypes.ColorProcessing;
    using BasicTools;
    using global::BasicTools.Logging;
    using CPTypes;
    using CPTypes.Image;
    using CPTypes.StaticFct;
    using QUARORIO.Caching.Controllers.PrintOrder;
    using QUARORIO.Caching.Interfaces;
    using QUARORIO.CacheStructure.Controllers.Helper;
    using QUARORIO.Interfaces.QuarorioResult;
    using QUARORIO.Types;
    using System;
    using System.Collections.Generic;

    [Log("Image")]
    public static class ImageTreeBuilder
    {
        #region Methods (5)

        #region Internal Methods (4)

        /// <summary>
        /// Tries the PDF 2 output intent order first and stops if that visitor reports success.
        /// Otherwise one visitor is picked in turn: dynamic MXN from XMP, profile XMP, or plain MX
        /// as the fallback. A "Multi ICC: " channel replaces whichever of these was picked.
        /// </summary>
        internal static void UpdatePrintOrder(IImage image, bool allowNegativeIndex)
        {
            try
            {
                PrintOrderVisitorBase visitor = null;
                if (OutputIntentPrintOrderVisitor.IsImageWithPrintOrderInPdf2(image))
                {
                    // The output intent visitor is skipped only when the last method was Plain and
                    // the color process is Standardized, so that combination goes straight to the
                    // XMP/MX choice below.
                    if (image.LastChannelOrderCreationMethod != ChannelOrder.Method.Plain ||
                        image.ColorProcess.TypeOfStandardDefinition != ColorProcessing.StandardType.Standardized)
                    {
                        visitor = new OutputIntentPrintOrderVisitor();
                        visitor.VisitImageChannels(image);
                        // On an unsuccessful output intent visit, control falls through and a
                        // second visitor is run over the same image.
                        if ((visitor as OutputIntentPrintOrderVisitor).IsSuccessfullOrdered)
                        {
                            return;
                        }
                    }
                }

                if (DynamicMXNPrintOrderFromXMPVisitor.IsOpenColorXmpPrintOrderStrategy(image))
                {
                    visitor = new DynamicMXNPrintOrderFromXMPVisitor();
                }
                else if (MXPrintOrderFromXMPVisitor.IsProfileXmpPrintOrder(image))
                {
                    visitor = new MXPrintOrderFromXMPVisitor();
                }
                else
                {
                    visitor = new MXPrintOrderVisitor(allowNegativeIndex);
                }

                // The copy is used only for the name check; the visitor still works on the image
                // itself.
                List<IChannel> channels = new List<IChannel>(image.Channels);
                // The prefix match ignores case, so both "Multi ICC: Cyan" and "multi icc: Cyan"
                // select a multi-channel visitor. OpenColor profiles get the MXN visitor and all
                // other profiles the multi-ICC one.
                if (channels.Exists((IChannel c) => c.ChannelName.StartsWith("Multi ICC: ", StringComparison.InvariantCultureIgnoreCase)))
                {
                    if (image.ColorProcess.TypeOfProfile == ColorProcessing.ProfileType.OpenColor)
                    {
                        visitor = new MXNPrintOrderVisitor(allowNegativeIndex);
                    }
                    else
                    {
                        visitor = new MultiICCPrintOrderVisitor(allowNegativeIndex);
                    }
                }

                visitor.VisitImageChannels(image);
            }
            catch (Exception ex)
            {
                // The error is traced under this method's name, and the bare throw then rethrows
                // it with its original stack trace.
                global::BasicTools.TraceBase<ImageTreeBuilderObject>.StaticTrace(ex, "ImageTreeBuilder.UpdatePrintOrder");
                throw;
            }
        }

        /// <summary>
        /// Returns false only when the workflow path is taken, UpdateChannelPrintOrderFromWorkflow
        /// returns false, and a full (non-preview) result is required. Every other path returns
        /// true, even when no visitor runs.
        /// </summary>
        public static bool UpdateWorkflowPrintOrder(IImage image, IWorkflow wf, bool isOnlyPreviewRequired)
        {
            if (wf != null && image.ColorProcess.TypeOfStandardDefinition == ColorProcessing.StandardType.Standardized &&
                wf.ColorManagementSettings.UsedPrintOrderMethod == ChannelOrder.Method.SeparationToCmykDefinition)
            {
                // Standardized processes with a SeparationToCmykDefinition workflow take the
                // method straight from the settings, bypassing the XMP/PDF 2 detection in
                // UpdateChannelPrintOrderFromWorkflow.
                image.LastChannelOrderCreationMethod = wf.ColorManagementSettings.UsedPrintOrderMethod;
            }
            else if (!UpdateChannelPrintOrderFromWorkflow(image, wf) && !isOnlyPreviewRequired)
            {
                return false;
            }
            PrintOrderVisitorBase visitor = null;

            // The visitor choice here matches UpdatePrintOrder(image, sortMethod), but it is
            // driven by the property stored on the image. Methods other than these two leave the
            // channel order untouched.
            if (image.LastChannelOrderCreationMethod == ChannelOrder.Method.FromXMPIgnoreMXN)
            {
                visitor = new IgnoreMxnPrefixPrintOrderFromXmpVisitor();
            }
            else if (image.LastChannelOrderCreationMethod == ChannelOrder.Method.SeparationToCmykDefinition)
            {
                visitor = new OutputIntentPrintOrderVisitor();
            }

            if (visitor != null)
            {
                visitor.VisitImageChannels(image);
            }

            return true;
        }

        /// <summary>
        /// Applies only to images whose used profile is OpenColor.
        /// </summary>
        internal static void PostUpdateOpenColorPrintOrder(IImage image)
        {
            if (ColorProcessing.ProfileType.OpenColor != image.ColorProcess.UsedProfile.ProfileType)
            {
                return;
            }

            // The MXN visitor runs without negative indices unless the last method is
            // FromXMPStrict, FromXMPIgnoreMXN or SeparationToCmykDefinition.
            if (image.LastChannelOrderCreationMethod == ChannelOrder.Method.Plain ||
                  (image.LastChannelOrderCreationMethod != ChannelOrder.Method.FromXMPStrict &&
                  image.LastChannelOrderCreationMethod != ChannelOrder.Method.FromXMPIgnoreMXN &&
                  image.LastChannelOrderCreationMethod != ChannelOrder.Method.SeparationToCmykDefinition
                ))
            {
                MXNPrintOrderVisitor visitor = new MXNPrintOrderVisitor(false);

                visitor.VisitImageChannels(image);
            }
            else
            {
                // For those three methods, only XMP-described sources go on. FromXMPStrict stops
                // here and keeps its order.
                if (image.SourceImageDescription is IXMPSourceImageDescription)
                {
                    if (ChannelOrder.Method.FromXMPIgnoreMXN == image.LastChannelOrderCreationMethod ||
                    ChannelOrder.Method.SeparationToCmykDefinition == image.LastChannelOrderCreationMethod)
                    {
                        // If the XMP color definition cannot be read, the current order is kept.
                        // Its metadata file path is needed for the vendor checks below.
                        if (!ImageXMP.GetXmpColorDefinition(image, out IDictionary<ImageXMPUtilities.XMPVendor,  
                    IDictionary<string, string>> xmpColorDefinition, out string metadataFilePath).Succeeded)
                        {
                            return;
                        }

                        // A print order defined under either the ENFOCUS or the DEFAULT vendor is
                        // enough to rerun dynamic MXN ordering from XMP.
                        if (ImageXMP.IsPrintOrderDefinedByXmp(ImageXMPUtilities.XMPVendor.ENFOCUS, metadataFilePath) ||
                            ImageXMP.IsPrintOrderDefinedByXmp(ImageXMPUtilities.XMPVendor.DEFAULT, metadataFilePath))
                        {
                            PrintOrderVisitorBase visitor = new DynamicMXNPrintOrderFromXMPVisitor();
                            visitor.VisitImageChannels(image);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps an explicit sort method to a visitor. Any method other than FromXMPIgnoreMXN or
        /// SeparationToCmykDefinition does nothing.
        /// </summary>
        internal static void UpdatePrintOrder(IImage image, ChannelOrder.Method sortMethod)
        {
            PrintOrderVisitorBase visitor = null;
            if (sortMethod == ChannelOrder.Method.FromXMPIgnoreMXN)
            {
                visitor = new IgnoreMxnPrefixPrintOrderFromXmpVisitor();
            }
            else if (sortMethod == ChannelOrder.Method.SeparationToCmykDefinition)
            {
                visitor = new OutputIntentPrintOrderVisitor();
            }
            if (visitor != null)
            {
                visitor.VisitImageChannels(image);
            }
        }

        #endregion Internal Methods

        #region Private Methods (1)

        /// <summary>
        /// Sets LastChannelOrderCreationMethod from the detected print order source and the
        /// workflow's requested method. The property changes only when the workflow uses a print
        /// order method and XMP or PDF 2 order is found.
        /// </summary>
        private static bool UpdateChannelPrintOrderFromWorkflow(IImage image, IWorkflow wf)
        {
            bool updatePrintOrderIfNeeded = true;

            if (wf.ColorManagementSettings.IsPrintOrderMethodUsed)
            {
                // XMP order takes precedence over PDF 2 order when an image has both.
                if (XMPPrintOrderVisitorBase.IsImageWithPrintOrderInXmp(image))
                {
                    var method = wf.ColorManagementSettings.UsedPrintOrderMethod;
                    // Autodetect, FromXMPIgnoreMXN and SeparationToCmykDefinition all become
                    // FromXMPIgnoreMXN here, because the order actually found is in XMP. Any other
                    // requested method falls back to Plain.
                    if (method == ChannelOrder.Method.FromXMPIgnoreMXN ||
                        method == ChannelOrder.Method.SeparationToCmykDefinition ||
                        method == ChannelOrder.Method.Autodetect)
                    {
                        image.LastChannelOrderCreationMethod = ChannelOrder.Method.FromXMPIgnoreMXN;
                    }
                    else
                    {
                        image.LastChannelOrderCreationMethod = ChannelOrder.Method.Plain;
                    }
                }
                else if (OutputIntentPrintOrderVisitor.IsImageWithPrintOrderInPdf2(image))
                {
                    ChannelOrder.Method method = wf.ColorManagementSettings.UsedPrintOrderMethod;
                    // By the same rule, a workflow asking for FromXMPIgnoreMXN on an image with
                    // only a PDF 2 order gets SeparationToCmykDefinition.
                    if (method == ChannelOrder.Method.FromXMPIgnoreMXN ||
                        method == ChannelOrder.Method.SeparationToCmykDefinition ||
                        method == ChannelOrder.Method.Autodetect)
                    {
                        image.LastChannelOrderCreationMethod = ChannelOrder.Method.SeparationToCmykDefinition;
                    }
                    else
                    {
                        image.LastChannelOrderCreationMethod = ChannelOrder.Method.Plain;
                    }
                }
                else if (wf.ColorManagementSettings.UsedPrintOrderMethod == ChannelOrder.Method.FromXMPIgnoreMXN || wf.ColorManagementSettings.UsedPrintOrderMethod == ChannelOrder.Method.SeparationToCmykDefinition)
                {
                    // The requested source is absent from the image, so the result is false and
                    // the caller can refuse the update.
                    updatePrintOrderIfNeeded = false;
                }
            }

            return updatePrintOrderIfNeeded;
        }

        #endregion Private Methods
        #endregion Methods
    }
}
