/*
 * Checks the white ink and undercoat settings of one image against the job's printer and its color
 * processing, and records each problem as a warning or error. Validate takes the first image child
 * of the element. If there is none and the element is a job, it calls itself for each frame child
 * of the job. All findings for an image go into one ValidationResult, which is added to the
 * caller's list. The two printer checks run only when RootJob is set and the printer pool finds
 * its printer; the proof type and preprocess checks always run. Each check reports only through
 * valRes.errors and returns success.
 */
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using ColorDefinition = QUARORIO.CPTypes.ColorDefinition;
using CPPrinter = QUARORIO.CP.Printer;
using CPTypes = QUARORIO.CPTypes;
using QuarorioResult = QUARORIO.CPTypes.QuarorioResult;
using CPLogging = BasicTools.Logging;

namespace QUARORIO.CacheStructure.Controllers
{
    internal sealed class WhiteImageChannelContextValidator : IValidator<IJobElement>
    {
        #region Fields

        /// <summary>
        /// the root job to use
        /// </summary>
        private IJob _rootJob;

        /// <summary>
        /// printer pool reference 
        /// </summary>
        private CPTypes.System.IPrinterPool _printerPool;

        /// <summary>
        /// printer pool type reference
        /// </summary>
        private CPTypes.System.IPrinterTypePool _printerTypePool;

        #endregion

        #region Properties


        /// <summary>
        ///  The job coming to this validator - this means the job we are actually validating but
        ///  can also be different from the jobElement
        /// </summary>
        internal IJob RootJob { set { _rootJob = value; } }

        /// <summary>
        /// printer pool for BraraNex proofing
        /// </summary>
        public CPTypes.System.IPrinterPool PrinterPool
        {
            // This must be set whenever RootJob is set, because Validate looks up the job's
            // printer through it.
            set { _printerPool = value; }
        }

        /// <summary>
        /// printer type pool for BraraNex proofing
        /// </summary>
        public CPTypes.System.IPrinterTypePool PrinterTypePool
        {
            // Only the white ink channel support check uses this, and that check runs only when
            // the job's printer is found.
            set { _printerTypePool = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Validate
        /// </summary>
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            // Only direct children are searched. The first IImage found is the one validated, and
            // later images under the same element are not checked by this call.
            IImage firstImage = null;
            // get first child or null
            foreach (IJobElement child in ((IChilds)jobElement).ReadOnlyChildsList)
            {
                if (child is IImage)
                {
                    firstImage = child as IImage;
                    break;
                }
            }

            IQuarorioResult result = null;

            // If there is no image added yet traverse through the childs to get the next image
            if (firstImage == null && (jobElement is IJob))
            {
                result = this.TraverseAndValidate(jobElement, ref valResults);
                return result;
            }

            // No image we have to do nothing
            if (firstImage == null)
            {
                return QuarorioResult.QuarorioResultFactory.GetSuccess();
            }

            // Each validated image gets one result, tagged with GroupWhiteInkContext. The static
            // checks later use its relatedItem and relatedGroup.
            var valRes = new ValidationResult<IJobElement>(firstImage, UpdateGroup.GroupWhiteInkContext);
            valResults.Add(valRes);

            CPPrinter.PrinterBase pbRootJob = null;
            if (_rootJob != null)
            {
                // If no root job is set, or the pool returns no printer, both printer-dependent
                // checks below are skipped.
                pbRootJob = _printerPool.GetPrinter(_rootJob.Printer);
            }

            if (pbRootJob != null)
            {
                result = ValidatePrinterAndImageWhiteContext(firstImage, pbRootJob.Model, valRes);

                if (!result.Succeeded)
                    return result;

                result = ValidateWhiteInkPrinterAndChannelsContext(firstImage, pbRootJob.Model, valRes);

                if (!result.Succeeded)
                    return result;
            }

            // The checks from here on run whether or not a printer was found.
            result = ValidateProofTypeAndImageBackgroundChannelsContext(firstImage,  valRes);

            if (!result.Succeeded)
                return result;

            result = ValidatePreprocessAndImageBackgroundChannelsContext(firstImage,
                valRes);

            if (!result.Succeeded)
                return result;

            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Gets the group
        /// </summary>
        public Validatorgroup Group
        {
            get { return Validatorgroup.WhiteInkColorContext; }
        }

        /// <summary>
        /// Validate Printer and ImageWhiteContext
        /// </summary>
        internal static IQuarorioResult ValidatePrinterAndImageWhiteContext(IImage img,
            CPPrinter.PrinterBase.PrinterModelCapabilities printerModel,
            IValidatorResult<IJobElement> valRes)
        {
            IList<string> wcChannels = new List<string>();
            IList<string> wcChannelsLW = new List<string>();
            // Nothing is reported when the printer's ink domain includes white. All warnings and
            // errors below apply only to printers without white.
            if (!printerModel.InkColorDomain.IsWhiteInInkColorDomain())
            {
                // check all ordinary channels
                foreach (IChannel c in ((IJobElement)img).Channels)
                {
                    // A channel whose definition has white ink gets one warning.
                    if (ColorDefinition.ColorContextTool.HasWhiteInk(c.ColorDefinition))
                    {
                        // channel has white ink definition
                        string message = string.Format(Resources.WarnMsg_ChannelWillNotBePrinted, c.ChannelName);
                        string msgBase = string.Format(Resources.ValidatorMessageComposition,
                            QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationCMButtonTag,
                            QUARORIO.Localized.Resources.Properties.Resources.Dialogs_Image_ChannelsPage_Caption,
                            QUARORIO.Localized.Resources.Properties.Resources.ChannelList_Header_Channel,
                            string.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.WarnMsg_PrinterWithoutWhite, message));
                        wcChannels.Add(c.ChannelName);

                        WhiteChannelError<IJobElement> p = new WhiteChannelError<IJobElement>(img);
                        p.GroupID = UpdateGroup.GroupWhiteInkContext;
                        p.Rank = UIErrorUpdater.MsgRank.Warning;
                        p.Description = msgBase;
                        valRes.errors.Add(p);
                    }

                    // A layered spot channel also gets one Error for each color value that has
                    // white layer ink. A channel with two such values yields two errors, and it
                    // can get the warning above as well.
                    if (c.ColorDefinition.ChannelColor == ChannelType.ccLayeredSpot)
                    {
                        foreach (ColorDefinition.ColorVal val in c.ColorDefinition.ColorVal)
                        {
                            // channel has white ink definition
                            if (ColorDefinition.ColorContextTool.HasWhiteLayerInk(val))
                            {
                                string message = string.Format(Resources.WarnMsg_ChannelWillNotBePrinted,
                                    c.ChannelName);
                                string msgBase = string.Format(Resources.ValidatorMessageComposition,
                                        QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationCMButtonTag,
                                        QUARORIO.Localized.Resources.Properties.Resources.Dialogs_Image_ChannelsPage_Caption,
                                        QUARORIO.Localized.Resources.Properties.Resources.ChannelList_Header_Channel,
                                        string.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.WarnMsg_PrinterWithoutWhite, message));
                                wcChannelsLW.Add(c.ChannelName);

                                WhiteChannelError<IJobElement> p = new WhiteChannelError<IJobElement>(img);
                                p.GroupID = UpdateGroup.GroupWhiteInkContext;
                                p.Rank = UIErrorUpdater.MsgRank.Error;
                                p.Description = msgBase;
                                valRes.errors.Add(p);
                            }
                        }
                    }
                }

                // check underlay channels
                if ((img.BackgroundChannels.BackgroundMode == BackgroundModeType.HideChannels) ||
                    (img.BackgroundChannels.BackgroundMode == BackgroundModeType.UsePublicWhiteChannels))
                {
                    string message = string.Format(Resources.ValidatorMessageComposition,
                        QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationCMButtonTag,
                        QUARORIO.Localized.Resources.Properties.Resources.Dialogs_Image_ChannelsPage_Caption,
                        QUARORIO.Localized.Resources.Properties.Resources.ChannelList_Header_Channel,
                        string.Format("{0} {1} {2}", QUARORIO.Localized.Resources.Properties.Resources.WarnMsg_PrinterWithoutWhite,
                       QUARORIO.Localized.Resources.Properties.Resources.UndercoatCtrl_Header,
                       QUARORIO.Localized.Resources.Properties.Resources.WarnMsg_UndercoatWillNotBePrinted));

                    UndercoatError<IJobElement> p = new UndercoatError<IJobElement>(img);
                    p.GroupID = UpdateGroup.GroupUndercoat;
                    p.Rank = UIErrorUpdater.MsgRank.Warning;
                    p.Description = message;
                    valRes.errors.Add(p);
                }
            }
            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Validate ProofTypeAnd ImageBackgroundChannelsContext
        /// </summary>
        internal static IQuarorioResult ValidateProofTypeAndImageBackgroundChannelsContext(IImage img,
            IValidatorResult<IJobElement> valRes)
        {
            // This is an error only when the image uses public white channels and its color
            // process has ProofType 0.
            if (((img.BackgroundChannels.BackgroundMode == BackgroundModeType.UsePublicWhiteChannels) &&
                 (img.ColorProcess.ProofType == 0)))
            {
                // invalid proof type for undercoat
                string message = string.Format(Resources.ValidatorMessageComposition,
                    QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationCMButtonTag,
                    QUARORIO.Localized.Resources.Properties.Resources.Dialogs_Image_ChannelsPage_Caption,
                    QUARORIO.Localized.Resources.Properties.Resources.ChannelList_Header_Channel,
                    QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_UndercoatModeNonWhiteNotAllowed);

                // The error is attached to the result's related item and group, which Validate set
                // to the first image and GroupWhiteInkContext.
                UndercoatError<IJobElement> p = new UndercoatError<IJobElement>(valRes.relatedItem);
                p.GroupID = valRes.relatedGroup;
                p.Rank = UIErrorUpdater.MsgRank.Error;
                p.Description = message;
                valRes.errors.Add(p);
            }
            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        internal static IQuarorioResult ValidatePreprocessAndImageBackgroundChannelsContext(IImage img,
            IValidatorResult<IJobElement> valRes)
        {
            bool isPreprocessNotSupportedForUndercoat = false;
            // Preprocessing is checked only in the two undercoat modes. Both the normal chain and
            // the LW chain are examined, and any item in use in either one flags the image.
            if (img.BackgroundChannels.BackgroundMode == BackgroundModeType.HideChannels
                || img.BackgroundChannels.BackgroundMode == BackgroundModeType.UsePublicWhiteChannels)
            {
                isPreprocessNotSupportedForUndercoat = IsAnyPreprocessInUse(img.ColorPreprocess)
                    || IsAnyPreprocessInUse(img.ColorPreprocessForLW);
            }

            if (isPreprocessNotSupportedForUndercoat)
            {

                string message = string.Format(Resources.ValidatorMessageComposition,
                    QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationCMButtonTag,
                    QUARORIO.Localized.Resources.Properties.Resources.Dialogs_Image_ChannelsPage_Caption,
                    QUARORIO.Localized.Resources.Properties.Resources.ChannelList_Header_Channel,
                    QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_NoPreprocessingAllowedForUndercoat);

                // Only one error is added, however many preprocess items are in use.
                UndercoatError<IJobElement> p = new UndercoatError<IJobElement>(img);
                p.GroupID = valRes.relatedGroup;
                p.Rank = UIErrorUpdater.MsgRank.Error;
                p.Description = message;
                valRes.errors.Add(p);
            }
            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Walks every item of the chain, including the head and the last one; a null chain has
        /// none in use.
        /// </summary>
        private static bool IsAnyPreprocessInUse(CPTypes.ColorProcessing.IColorPreprocess preprocess)
        {
            // Example: for a chain A (not in use) followed by B (in use), the loop passes A and
            // returns true at B. An empty chain returns false.
            for (; preprocess != null; preprocess = preprocess.nextItem)
            {
                if (preprocess.InUse)
                {
                    return true;
                }
            }
            return false;
        }

        private IQuarorioResult ValidateWhiteInkPrinterAndChannelsContext(IImage image,
            CPPrinter.PrinterBase.PrinterModelCapabilities printerModel, IValidatorResult<IJobElement> valRes)
        {
            //check if printer ink color domain support the white ink
            //check if image have white channel defined 
            if (printerModel.InkColorDomain.IsWhiteInInkColorDomain() && !CPPrinter.PrinterUtil.AreChannelsSupported(
                _printerTypePool,
                _printerPool.GetPrinterTypeID(_rootJob.Printer),
                _rootJob.ColorProcess,
                image.BackgroundChannels.Channels))
            {
                //wrong undercoat mode for printer
                string message = string.Format(Resources.ValidatorMessageComposition,
                    QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationCMButtonTag,
                    QUARORIO.Localized.Resources.Properties.Resources.Dialogs_Image_ChannelsPage_Caption,
                    QUARORIO.Localized.Resources.Properties.Resources.ChannelList_Header_Channel,
                    QUARORIO.Localized.Resources.Properties.Resources.WrongUnderCoatModeForPrinterChoosenInkset);

                UndercoatError<IJobElement> p = new UndercoatError<IJobElement>(image);
                p.GroupID = UpdateGroup.GroupWhiteInkContext;
                p.Rank = UIErrorUpdater.MsgRank.Error;
                p.Priority = 99;
                p.Description = message;
                valRes.errors.Add(p);
            }
            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Traverse through the childs and validate each frame
        /// </summary>
        private IQuarorioResult TraverseAndValidate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            // Only frame children are validated, and all of them share the same result list, so
            // results add up. Other child types are skipped.
            foreach (IJobElement child in ((IChilds)jobElement).ReadOnlyChildsList)
            {
                if (child is IFrame)
                {
                    // A frame with no image child returns success and goes no deeper, so only
                    // images directly under frames that sit directly under the job are reached.
                    IQuarorioResult result = this.Validate(child as IFrame, ref valResults);
                    if (!result.Succeeded)
                    {
                        // A failure is only logged; the loop continues with the remaining frames,
                        // and the method still returns success.
                        CPLogging.Logging.LogMessage("Internal Message: WhiteImageChannelContextValidator failed");
                    }
                }
            }

            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        #endregion
    }
}
