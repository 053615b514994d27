using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;
using System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ExportImport;
using static QUARORIO.CPTypes.ExportImport.QuarorioExportImportConstantsEnums;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Represents a class that can check if some import and export tasks are allowed or not.
    /// </summary>
    public class ExportImportCapabilities
    {
        #region Fields

        private IList<string> _importCheckWarningMessages = new List<string>();

        #endregion

        #region Methods
        /// <summary>
        /// Only workflows and jobs are checked; other elements pass silently. A failed result is
        /// reported before a disallowed type.
        /// </summary>
        internal void CheckImportCapabilties(IExportImportSystem cpSystem, IElement cpElement)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();
            var typeIsAllowed = true;
            // Starts with the generic reason, and each rejection appends its own sentence to it
            // through SentenceFormat.
            var notAllowedReason = Resources.ExportImportProgressDialog_CheckExportImportCapabilities_GenericNotAllowed;

            if (cpElement is IWorkflow)
            {
                var workflow = cpElement as IWorkflow;
                quarorioResult = IsWorkflowAllowedForImport(cpSystem.WorkflowPools.PrinterTypePool, workflow, ref typeIsAllowed, ref notAllowedReason);
            }
            else if (cpElement is IJob)
            {
                var job = cpElement as IJob;
                quarorioResult = IsJobAllowedForImport(cpSystem, job, ref typeIsAllowed, ref notAllowedReason);
            }
            else
            {
                return;
            }

            if (!quarorioResult.Succeeded)
            {
                throw new QuarorioExportImportException(QuarorioExportImportError.GeneralException,String.Format(QuarorioExportImportResource.QuarorioExportImport_Import_NotFinishedSuccessfuly, quarorioResult.UserMessage));
            }

            if (!typeIsAllowed)
            {
                throw new QuarorioExportImportException(QuarorioExportImportError.GeneralException,notAllowedReason);
            }
        }

        /// <summary>
        /// Warning messages which can come during the import capability check. These warning messages should be added to the JobElementCheckResult.
        /// </summary>
        internal IList<string> ImportCheckWarningMessages
        {
            get { return _importCheckWarningMessages; }
            // Warnings build up across calls until the caller replaces or clears the list.
            set { _importCheckWarningMessages = value; }
        }

        // checks if WFPrinter Background Channels are allowed for import
        private IQuarorioResult IsWorkflowAllowedForImport(IPrinterTypePool printerTypePool, IWorkflow workflow, ref bool allowed, ref string notAllowedReason)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

            // A workflow without printer settings is always allowed.
            if (workflow.WFPrinterSettings != null && workflow.WFPrinterSettings.Count > 0)
            {
                foreach (KeyValuePair<Guid, IWFPrinterProperties> pair in workflow.WFPrinterSettings)
                {
                    var backgroundChannels = pair.Value.BackgroundChannels;
                    if (backgroundChannels != null)
                    {
                        IsBackgroundChannelAllowedForImport(printerTypePool,backgroundChannels,ref allowed, ref notAllowedReason);

                        // Stops at the first printer whose background channels are rejected; the
                        // result itself stays a success.
                        if (!allowed)
                        {
                            return quarorioResult;
                        }
                    }
                }
            }

            return quarorioResult;
        }

        // checks if the element with id contains a product channel or a background channel
        // if not the element and all childs will be checked recursively
        private IQuarorioResult IsJobAllowedForImport(IExportImportSystem cpSystem, IJob job, ref bool allowed, ref string notAllowedReason)
        {
            return IsJobElementAllowedForImport(cpSystem, job, ref allowed, ref notAllowedReason);
        }

        // checks if the element with id contains a product channel or a background channel
        // if not the element and all childs will be checked recursively
        private IQuarorioResult IsJobElementAllowedForImport(IExportImportSystem cpSystem, IJobElement jobElement, ref bool allowed, ref string notAllowedReason)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

            if (jobElement is Caching.Interfaces.IImage)
            {
                var image = jobElement as Caching.Interfaces.IImage;

                quarorioResult = IsImageAllowedForImport(cpSystem, image, ref allowed, ref notAllowedReason);
                if (!quarorioResult.Succeeded)
                {
                    return quarorioResult;
                }

                // A rejected image ends the recursion; a parent further up sees allowed as false
                // and stops its loop too.
                if (!allowed)
                {
                    return quarorioResult;
                }
            }

            if (jobElement is IChilds)
            {
                // Children are visited depth first; allowed is shared by ref, so one rejection
                // anywhere rejects the job.
                foreach (var child in ((IChilds) jobElement).ReadOnlyChildsList)
                {
                    quarorioResult = IsJobElementAllowedForImport(cpSystem, child, ref allowed, ref notAllowedReason);

                    if (!quarorioResult.Succeeded)
                    {
                        return quarorioResult;
                    }

                    if (!allowed)
                    {
                        break;
                    }
                }
            }

            return quarorioResult;
        }

        // checks if the job contains background channels or a product channel
        private IQuarorioResult IsImageAllowedForImport(IExportImportSystem cpSystem, Caching.Interfaces.IImage image, ref bool allowed, ref string notAllowedReason)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

            if (image == null)
            {
                return quarorioResult;
            }
            
            // check if image contains channelless or channel product printing(white layer)
            // -- channelless logic is still the same as in previous solution
            // -- channel product logic was changed to assume that if the whitelayer is contained in WORKFLOW we have to check if additional printers with channel product printing(white layer) functionality exist
            //    to decide if the job can be imported or not, this was done because it increases the level of supported hardware. Additional advantage includes in new assumption that it doesn not require color wizard change in case of white layer not being used on production and having channel product printing functionality is enough to print job properly
            // -- because now we don't know how to produce license content json string(for now in current release), which will be used to check channel product printing, we use majorDevice and channel product licenses to check if we are allowed to import job with image containing white layer
            var image2 = image;
            // Channels are checked in order, and the first rejection or cut warning ends the whole
            // image check.
            if (image2.Channels != null)
            {
                foreach (Caching.Interfaces.IChannel channel in image2.Channels)
                {
                    if (channel.ColorDefinition != null && channel.ColorDefinition.ColorVal != null)
                    {
                        if (ContainsOnlyWhiteLayer(channel.ColorDefinition.ColorVal))
                        {
                            var allowedPrintWhiteInkWorkflow = cpSystem.WorkflowPools.PrinterTypePool.SomeWhiteInkPrinterLicenseWithWhiteChainLicenseAvailable();
                            var allowedPrintWhiteInkLicense = cpSystem.ProductInfo.IsLicenseAvailable(Licenses.MultilayerColorRepresentation);
                            // Either a white-ink printer with a white chain licence or the
                            // multilayer licence is enough to allow white layers.
                            if (!(allowedPrintWhiteInkWorkflow || allowedPrintWhiteInkLicense))
                            {
                                allowed = false;
                                notAllowedReason = String.Format(Resources.SentenceFormat, notAllowedReason, Resources.ExportImportProgressDialog_CheckExportImportCapabilities_ImportNotAllowedReason_ProcessWhite);
                                return quarorioResult;
                            }
                        }

                        // A cut channel without the licence gives only a warning, but returning
                        // here also skips the layer and background checks for this image.
                        if (IsCutChannel(channel) && !cpSystem.ProductInfo.IsLicenseAvailable(Licenses.ManualPrintWorkflow))
                        {
                            _importCheckWarningMessages.Add(Resources.ExportImportProgressDialog_CheckExportImportCapabilities_ImportWarning_CutChannel);
                            // Because of this early return, later channels and background channels
                            // of this image are never checked.
                            return quarorioResult;
                        }

                        if (ContainsOnlyNonWhiteLayers(channel.ColorDefinition.ColorVal))
                        {
                            if (!cpSystem.ProductInfo.IsLicenseAvailable(Licenses.MultilayerColorRepresentation))
                            {
                                allowed = false;
                                notAllowedReason = String.Format(Resources.SentenceFormat, notAllowedReason, Resources.ExportImportProgressDialog_CheckExportImportCapabilities_ImportNotAllowedReason_Layer);
                                return quarorioResult;
                            }
                        }
                    }
                }
            }

            // -- background channels logic was changed to assume that if whitelayer is contained in WORKFLOW we have to check if additional printers with channel product printing(white layer) functionality exist
            //    to decide if the job can be imported or not, this was done because it increases the level of supported hardware. Additional advantage includes in new assumption that it doesn not require color wizard change in case of white layer not being used on production and having channel product printing functionality is enough to print job properly
            // -- because now we don't know how to produce license content json string(for now in current release), which will be used to check channel product printing, we use majorDevice and channel product licenses to check if we are allowed to import job with image containing white layer
            if (image.BackgroundChannels != null)
            {
                // Background channels are checked only after every channel has passed.
                IsBackgroundChannelAllowedForImport(cpSystem.WorkflowPools.PrinterTypePool, image.BackgroundChannels, ref allowed, ref notAllowedReason);
                return quarorioResult;
            }
            return quarorioResult;
        }

        /// <summary>
        /// True only when white ink is present and no layer value lacks white ink; values that are
        /// not layers are ignored.
        /// </summary>
        private bool ContainsOnlyWhiteLayer(IList<ColorVal> iList)
        {
            var hasWhiteLayers = ColorContextTool.HasWhiteLayerInk(iList);
            var hasNormalLayers = false;
            foreach (ColorVal colorVal in iList)
            {
                if (colorVal is ColorValForLayer)
                {
                    // A layer value without white ink counts as a normal layer.
                    if (!ColorContextTool.HasWhiteLayerInk(colorVal))
                    {
                        hasNormalLayers = true;
                        break;
                    }
                }
            }

            return hasWhiteLayers && !hasNormalLayers;
        }

        /// <summary>
        /// Mirror of ContainsOnlyWhiteLayer: true only when there are normal layers and no white
        /// ink anywhere; a mix of both matches neither check.
        /// </summary>
        private bool ContainsOnlyNonWhiteLayers(IList<ColorVal> iList)
        {
            var hasWhiteLayers = ColorContextTool.HasWhiteLayerInk(iList);
            var hasNormalLayers = false;
            foreach (ColorVal colorVal in iList)
            {
                if (colorVal is ColorValForLayer)
                {
                    if (!ColorContextTool.HasWhiteLayerInk(colorVal))
                    {
                        hasNormalLayers = true;
                        break;
                    }
                }
            }

            return !hasWhiteLayers && hasNormalLayers;
        }

        private bool IsCutChannel(Caching.Interfaces.IChannel channel)
        {
            if (channel.ColorDefinition != null && channel.ColorDefinition.ChannelColor == ChannelType.Cut)
            {
                return true;
            }
            return false;
        }

        private void IsBackgroundChannelAllowedForImport(IPrinterTypePool printerTypePool, IBackgroundChannels backgroundChannels, ref bool allowed, ref string notAllowedReason)
        {
            // Only the print-channel and calculate-white modes need white-ink hardware; every
            // other mode is allowed.
            if (backgroundChannels.BackgroundMode == BackgroundModeType.PrintChannel || backgroundChannels.BackgroundMode == BackgroundModeType.CalculateWhiteOrFirstChannel)
            {
                var allowedPrintWhiteInkWorkflow = printerTypePool.SomeWhiteInkPrinterLicenseWithWhiteChainLicenseAvailable(); 
                if (!allowedPrintWhiteInkWorkflow)
                {
                    allowed = false;
                    notAllowedReason = String.Format(Resources.SentenceFormat, notAllowedReason, Resources.ExportImportProgressDialog_CheckExportImportCapabilities_ImportNotAllowedReason_BackgroundChannel);
                    return;
                }
            }
        }
#endregion
    }
}
