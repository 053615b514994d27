/*
 * Checks the channels of images in a print job and records what it finds as errors, warnings and
 * infos in validator results, rather than failing the call. Validate accepts a job, a frame or an
 * image. Jobs recurse into their frames and frames into their image children. Each image gets its
 * own result entry, which a fixed chain of checks fills in turn; the chain stops only when a check
 * returns a failed result, such as for a null channel list. The checks compare channels against
 * the selected printer's caliset ink domain, the MX/MxN profile's color list, spot color sets, the
 * spot database and gradation files on disk. The profile reader is shared instance state, so each
 * GetProfileInfo call must be followed by reading OutParams before the next load.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Controls;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
    using Properties = QUARORIO.Localized.Resources.Properties;
    /// <summary>
    /// Works under the CacheFile validator group. Only images produce result entries with findings;
    /// jobs and frames just route into their children.
    /// </summary>
    class ChannelValidator : IValidator<IJobElement>
    {
        private ISpotSetTool _spotSetTool;
        private IDb3Connector _db3Connector;
        private IPrinterTypePool _printerTypePool;
        private IPrinterPool _printerPool;
        private ICPSystemDefaults _systemDefaults;
        private IProductInfo _productInfo;
        /// <summary>
        /// Global spot sets that spot channels are matched against. CheckSpotChannel prepares them
        /// on every spot check and, when the list is null, writes a trace message instead of an
        /// error entry.
        /// </summary>
        List<ISpotSetItem> _spotSetItems;
        /// <summary>
        /// Key into the printer pool for the printer and printer type lookups. Create sets it, and
        /// every ink domain built during validation follows from it.
        /// </summary>
        Guid _printer = Guid.Empty;
        /// <summary>
        /// While true, the paper tint warning in ValidateSpotFromMXFile is never issued.
        /// </summary>
        bool _paperTintSimulation = true;
        IColorProcessCalibration _colorProcessCalibration;
        /// <summary>
        /// Create leaves this null; only the LayerJobsAccessor setter assigns it. It is handed
        /// unchanged to ExtendForLayerCapabilities whenever a caliset ink domain is built.
        /// </summary>
        ILayerJobsAccess _layerJobsAccessor;
        /// <summary>
        /// One profile reader for the whole instance. GetProfileInfo loads a profile and OutParams
        /// then holds that profile's data until the next load, so both calls must stay adjacent.
        /// </summary>
        ProfileCOMInfo _profileInfo;
        IList<IJobElement> _relatedJobElements;

        #region C'TOR

        /// <summary>
        /// Not public. It sets only the spot set inputs and the profile reader, so the printer
        /// pools, calibration, defaults and product info stay null unless Create or the setters
        /// fill them.
        /// </summary>
        ChannelValidator(List<ISpotSetItem> spotSetItems,
            ISpotSetTool spotSetTool,
            IDb3Connector db3Connector)
        {
            _spotSetTool = spotSetTool;
            _db3Connector = db3Connector;
            _spotSetItems = spotSetItems;
            _profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
        }

        /// <summary>
        /// Use this method instead of C'Tor
        /// If you use C'Tor, you will have to set the dependent dlls manually
        /// This method will do this for you automatically
        /// </summary> 
        public static ChannelValidator Create(List<ISpotSetItem> spotSetItems, Guid printer, IColorProcessCalibration colorProcessCalibration, bool paperTintSimulation,
            ISpotSetTool spotSetTool, IDb3Connector db3Connector, IPrinterTypePool printerTypePool, IPrinterPool printerPool, ICPSystemDefaults systemDefaults, IProductInfo productInfo)
        {
            // The object initializer runs after the constructor body, so these assignments
            // overwrite the field defaults, including the true default of the paper tint flag.
            return new ChannelValidator(spotSetItems, spotSetTool, db3Connector)
            {
                _printerTypePool = printerTypePool,
                _printerPool = printerPool,
                _printer = printer,
                _colorProcessCalibration = colorProcessCalibration,
                _systemDefaults = systemDefaults,
                _productInfo = productInfo,
                _paperTintSimulation = paperTintSimulation
            };
        }

        #endregion

        #region Setters

        /// <summary>
        /// The write-only setters let a caller reuse one validator with new inputs. Each replaces
        /// its field at once, so a change takes effect on the next Validate call.
        /// </summary>
        internal IList<IJobElement> RelatedJobElements
        {
            set { _relatedJobElements = value; }
        }

        internal ILayerJobsAccess LayerJobsAccessor
        {
            set { _layerJobsAccessor = value; }
        }

        internal List<ISpotSetItem> SpotSetItems
        {
            set { _spotSetItems = value; }
        }

        /// <summary>
        /// Changing the printer also changes which caliset ink domain later checks build, since
        /// both SpotInkAgainstPrinterInkValidation and ValidateSpotFromMXFile derive it from this
        /// Guid.
        /// </summary>
        internal Guid Printer
        {
            set { _printer = value; }
        }
        internal IColorProcessCalibration ColorProcessCalibration
        {
            set { _colorProcessCalibration = value; }
        }

        /// <summary>
        /// Clearing this allows the paper tint warning for CxF spot channels that are checked under
        /// a contone profile.
        /// </summary>
        internal bool PaperTintSimulation
        {
            set
            {
                _paperTintSimulation = value;
            }
        }

        #endregion

        #region IValidator<IJobElement> Members

        /// <summary>
        /// Entry point for jobs, frames and images. After the internal pass succeeds for a frame
        /// whose first child is an image, it adds a further result for that child in the Channel
        /// update group. This happens only when no Error-ranked entry exists anywhere in
        /// valResults, which includes entries left by elements validated earlier into the same
        /// list.
        /// </summary>
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            IQuarorioResult res = QuarorioResultFactory.GetSuccess();

            res = ValidateIntern(jobElement, ref valResults);

            // Runs only after a successful internal pass and only when the first child of the
            // frame is an image; an empty child list is skipped.
            if (res.Succeeded && jobElement is IFrame && (jobElement as IFrame).ReadOnlyChildsList.Count > 0 && ((jobElement as IFrame).ReadOnlyChildsList[0]) is IImage )
            {
                //if all channels are disabled, show a warning that the image will be rendered in RGB or CMYK according to the document color mode setting
                //but only if there is no other error described
                bool bOtherErrorExist = false;
                // The break leaves only the inner loop and the outer loop keeps scanning. The
                // outcome is unchanged because the flag is never reset.
                foreach (var evt in valResults)
                {
                    foreach (IError<IJobElement> thisError in evt.errors)
                    {
                        if (thisError.Rank == MsgRank.Error)
                        {
                            bOtherErrorExist = true;
                            break;
                        }
                    }
                }
                if (!bOtherErrorExist)
                {
                    // The image already got its own result inside ValidateIntern, so this adds a
                    // second entry for the same child. Nothing is added to its errors here.
                    IValidatorResult<IJobElement> valResult = new ValidationResult<IJobElement>((jobElement as IFrame).ReadOnlyChildsList[0], UpdateGroup.Channel);
                    valResults.Add(valResult);
                }
            }
            return res;
        }

        /// <summary>
        /// Dispatches by element type, and a null element yields an error result. Frames and jobs
        /// hand their children to Validate, so the frame-level step in Validate also runs for every
        /// frame reached through a job. A child of the wrong type is skipped and res keeps its last
        /// value, which is still a success because any failure has already returned.
        /// </summary>
        public IQuarorioResult ValidateIntern(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            if (jobElement == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            IQuarorioResult res = QuarorioResultFactory.GetSuccess();
            if (jobElement is IFrame)
            {
                // Expects every frame to also expose its children through IChilds.
                foreach (IJobElement thisJe in ((IChilds)jobElement).ReadOnlyChildsList)
                {
                    if (thisJe is IImage)
                    {
                        // Recursing through Validate rather than ValidateIntern passes each image
                        // through the frame-only step as well, which adds nothing for an image.
                        res = Validate(thisJe, ref valResults);
                    }
                    if (!res.Succeeded)
                    {
                        return res;
                    }

                }
            }
            // Each image gets one result entry, added to valResults before any check runs. Entries
            // written before an early return therefore stay visible to the caller.
            if (jobElement is IImage)
            {
                IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(jobElement, UpdateGroup.Channel);
                valResults.Add(valRes);
                // The checks run in a fixed order and share valRes. Each one returns success after
                // reporting its findings, so only a failed result (such as a null channel list)
                // stops the chain and skips every check after it.
                res = SpotInkAgainstPrinterInkValidation(jobElement, ref valRes);
                if (!res.Succeeded)
                {
                    return res;
                }

                res = SpotWithNegativeIndiceesValidation(jobElement, ref valRes);
                if (!res.Succeeded)
                {
                    return res;
                }

                res = AllDisabledValidation(jobElement, ref valRes);
                if (!res.Succeeded)
                {
                    return res;
                }

                res = PrintOrderValidation(jobElement, ref valRes);
                if (!res.Succeeded)
                {
                    return res;
                }

                res = DisabledRGBChannelValidation(jobElement, ref valRes);
                if (!res.Succeeded)
                {
                    return res;
                }

                res = CheckGradationFile(jobElement, ref valRes);
                if (!res.Succeeded)
                {
                    return res;
                }

                // Check background channels
                res = ValidateBackgroundChannels(jobElement, ref valRes);
                if (!res.Succeeded)
                {
                    return res;
                }

                // Looks if there is a spot strip which needs Spot Colors in Image
                res = ValidateStripAgainstChannels(jobElement, ref valRes);
                if (!res.Succeeded)
                {
                    return res;
                }

                // Set by ValidateChannels when an enabled spot channel that reaches the full spot
                // checks has a color profile.
                bool hasProfiledSpot = false;
                // This branch only runs for images, so the cast yields the same object.
                // ValidateChannels needs image members such as ColorProcess and Name.
                res = ValidateChannels(jobElement as IImage, ref valRes, out hasProfiledSpot);
                if (!res.Succeeded)
                    return res;

                // report if a spot is icc profiled but the image has dotproof or contone mx profile
                if (hasProfiledSpot)
                {
                    IImage img = jobElement as IImage;
                    // A one-bit source gets an Info entry and an MX or MxN profile gets an Error
                    // entry. Both tests are independent, so one image can receive both.
                    if (img.SourceImageDescription.BitsPerChannel == 1)
                    {
                        ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                        chError.Rank = MsgRank.Info;
                        chError.Description = Properties.Resources.InfoMsg_DPProfiledSpot;
                        valRes.errors.Add(chError);
                    }
                    if (img.ColorProcess.TypeOfProfile == ProfileType.MxProfile
                        || img.ColorProcess.TypeOfProfile == ProfileType.MxnProfile)
                    {
                        ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                        chError.Rank = MsgRank.Error;
                        chError.Description = Properties.Resources.ErrMsg_Image_IccWithFASpot;
                        valRes.errors.Add(chError);
                    }
                }
            }

            // Jobs route only their frames. Images placed directly under a job are not checked by
            // this branch.
            if (jobElement is IJob)
            {
                foreach (IJobElement thisJe in ((IChilds)jobElement).ReadOnlyChildsList)
                {
                    if (thisJe is IFrame)
                    {
                        res = Validate(thisJe, ref valResults);
                    }
                    if (!res.Succeeded)
                    {
                        return res;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Looks if there is a spot strip which needs Spot Colors in Image
        /// </summary>
        private IQuarorioResult ValidateStripAgainstChannels(IJobElement jobElement, ref IValidatorResult<IJobElement> valRes)
        {
            IImage image = jobElement as IImage;
            // Non-images have no strips to compare and pass.
            if (image == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            // Looks if there is a spot strip which needs Spot Colors in Image
            foreach (IStrip strip in CollectRelatedStrips(image))
            {
                // Only enabled spot calibration or spot color strips are checked. The first strip
                // that fails adds one Warning, and the break ends the strip loop, so at most one
                // such warning is added per image.
                if (strip.TypeOfStrip == StripType.SpotCalibrationStrip ||
                    strip.TypeOfStrip == StripType.SpotColorStrip)
                {
                    if (strip.Enable)
                    {
                        bool spotColorFound = false;
                        // A qualifying spot channel must be a spot color, be enabled and be found
                        // in the database.
                        foreach (IChannel thisCh in image.Channels)
                        {
                            if (thisCh.ColorDefinition.ChannelColor == ChannelType.CT_SPOTCOLOR &&
                                thisCh.Enabled && thisCh.ColorDefinition.FoundInDB)
                            {
                                spotColorFound = true;
                                break;
                            }
                        }

                        //if no spot channel, enabled and with data
                        bool isMultiICCAndEnabled = false;
                        bool isMultiICC_NoMX = false;
                        // MxN profiles give two more ways to pass: an enabled multi ICC channel,
                        // or a profile with neither a contone nor a dotproof profile path set.
                        if (image.ColorProcess.TypeOfProfile == ProfileType.MxnProfile)
                        {
                            foreach (var channel in image.Channels)
                            {
                                if (channel.IsMultiICC && channel.Enabled)
                                {
                                    isMultiICCAndEnabled = true;
                                    break;
                                }
                            }

                            // Expects the used profile to be an IMXN whenever the profile type is
                            // MxnProfile.
                            IMXN profile = image.ColorProcess.UsedProfile as IMXN;
                            if (string.IsNullOrEmpty(profile.ContoneProfile) && string.IsNullOrEmpty(profile.DotProofProfile))
                            {
                                isMultiICC_NoMX = true;
                            }
                        }

                        // Warns only when all three ways to pass are absent. For example, an
                        // enabled spot color strip next to an image that holds only CMYK channels
                        // under a non-MxN profile gets the warning.
                        if (spotColorFound == false && isMultiICCAndEnabled == false && isMultiICC_NoMX == false)
                        {
                            StripError<IJobElement> err = new StripError<IJobElement>(strip);
                            err.Rank = MsgRank.Warning;
                            err.Description = string.Format(Properties.Resources.ErrMsg_SpotStrip_Requires_SpotColorsInImage, image.Name);
                            valRes.errors.Add(err);
                            break;
                        }
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        private IList<IStrip> CollectRelatedStrips(IImage img)
        {
            List<IStrip> allStrips = new List<IStrip>();
            return allStrips;
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.CacheFile; }
        }

        /// <summary>
        /// Runs only when the printer model has white ink at all. It warns when the caliset chosen
        /// for the current calibration, extended by layer capabilities, has neither white nor gloss
        /// and lists no unmanaged white. Each enabled channel whose color definition carries white
        /// ink adds its own entry; Rank is not set here, so it keeps ChannelError's default.
        /// </summary>
        private IQuarorioResult SpotInkAgainstPrinterInkValidation(IJobElement jobElement, ref IValidatorResult<IJobElement> valRes)
        {
            PrinterBase printer = _printerPool.GetPrinter(_printer);
            bool printerHasWhite = printer.Model.InkColorDomain.IsWhiteInInkColorDomain();

            // Printers without white ink in their model domain skip the whole check.
            if (printerHasWhite)
            {
                //define the current Caliset in use
                IInkColorDomain inkCDO = PrinterUtil.BuildPrinterCalisetBinding(_printerTypePool, _printerPool.GetPrinterTypeID(_printer), _colorProcessCalibration).CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain;
                // Layer capabilities are added before the test, so white or gloss provided through
                // layers also suppresses the warning.
                inkCDO = InkColorDomainFactory.ExtendForLayerCapabilities(inkCDO, _layerJobsAccessor);

                // if the ICDO is gloss or white all spot colors are allowed without any warning
                // if the customer is using the Gloss or White Unmanaged channel is also ok as this is procduced by the job or lab or the factory, no matter of the values
                if (!inkCDO.IsWhiteInInkColorDomain() && !inkCDO.IsGlossInInkColorDomain() &&
                    !inkCDO.UnmanagedInkColorDomain.Contains("devu::white"))
                {
                    foreach (IChannel chan in jobElement.Channels)
                    {
                        if (chan.Enabled && ColorContextTool.HasWhiteInk(chan.ColorDefinition))
                        {
                            string noteInfo = String.Format(Properties.Resources.WarnMsg_ChannelWillNotBePrinted, chan.ChannelName);
                            // Composes the ValidatorMessageComposition text from the channels page
                            // navigation labels, followed by the general note and the per-channel
                            // note joined by a space.
                            string message = String.Format(Properties.Resources.ValidatorMessageComposition, Properties.Resources.JID_NavigationCMButtonTag, Properties.Resources.Dialogs_Image_ChannelsPage_Caption, Properties.Resources.ChannelList_Header_Channel, String.Format("{0} {1}", Properties.Resources.WarnMsg_CurrentColorModeOfDoesntAllowWhiteSpotColors, noteInfo));
                            ChannelError<IJobElement> spotInkReport = new ChannelError<IJobElement>(jobElement);
                            spotInkReport.Description = message; valRes.errors.Add(spotInkReport);
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Adds at most one Info entry, and only when an enabled channel has a negative print order
        /// and some enabled channel is black, cyan, magenta or yellow. Example: a spot at print
        /// order -1 with an enabled cyan channel gives one entry, while the same spot with only
        /// other spot channels gives none. A null channel list returns an error result, which ends
        /// the check chain in ValidateIntern.
        /// </summary>
        private IQuarorioResult SpotWithNegativeIndiceesValidation(IJobElement jobElement, ref IValidatorResult<IJobElement> valRes)
        {
            if (jobElement.Channels == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            bool multiplyMode = false;
            // Created up front and filled in by the first matching channel. It is added only if
            // both conditions hold.
            ChannelError<IJobElement> spotErr = new ChannelError<IJobElement>(jobElement);
            foreach (IChannel thisCh in jobElement.Channels)
            {
                // Stops at the first such channel, so later negative print orders add nothing
                // further.
                if (thisCh.Enabled && thisCh.ColorDefinition != null && thisCh.ColorDefinition.PrintOrder < 0)
                {
                    spotErr.Rank = MsgRank.Info;
                    string message = String.Format(Properties.Resources.ValidatorMessageComposition, Properties.Resources.JID_NavigationCMButtonTag, Properties.Resources.Dialogs_Image_ChannelsPage_Caption, Properties.Resources.ChannelList_Header_Channel, Properties.Resources.InfoMsg_SpotOverPrintedByProcessAlwaysMultiplyMode);
                    spotErr.Description = string.Format(message);
                    multiplyMode = true;break;
                }
            }
            bool isWithoutColorChannel = false;
            // isWithoutColorChannel becomes true as soon as any enabled black, cyan, magenta or
            // yellow channel exists.
            foreach (IChannel thisCh in jobElement.Channels)
            {
                if (thisCh.Enabled && thisCh.ColorDefinition != null)
                {
                    if (thisCh.ColorDefinition.ChannelColor == ChannelType.CT_BLACK ||
                        thisCh.ColorDefinition.ChannelColor == ChannelType.CT_CYAN ||
                        thisCh.ColorDefinition.ChannelColor == ChannelType.CT_MAGENTA ||
                        thisCh.ColorDefinition.ChannelColor == ChannelType.CT_YELLOW)
                    {
                        isWithoutColorChannel = true;
                        break;
                    }
                }
            }
            if (isWithoutColorChannel && multiplyMode)
            {
                valRes.errors.Add(spotErr);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Adds one error when AllDisabled finds no enabled channel and no enabled cut. An image
        /// with an empty channel list also gets this error. A null channel list returns an error
        /// result.
        /// </summary>
        IQuarorioResult AllDisabledValidation(IJobElement jobElement, ref IValidatorResult<IJobElement> valRes)
        {
            if (jobElement.Channels == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            if (AllDisabled(jobElement.Channels))
            {
                ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                chError.Description = string.Format(Properties.Resources.ErrMsg_Image_AllChannelsDisabled);
                valRes.errors.Add(chError);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Produces at most one entry. Any channel, enabled or not, whose print order equals -1024
        /// ends the scan and reports an inconsistent print order. Otherwise a repeated print order
        /// only sets a flag, and the pairwise pass then reports only pairs of enabled, non multi
        /// ICC spot channels that share an order. Example: cyan and a spot both at order 1 set the
        /// flag but add nothing, while two enabled spots at order 5 add one error. Every channel is
        /// expected to have a ColorDefinition.
        /// </summary>
        IQuarorioResult PrintOrderValidation(IJobElement jobElement, ref IValidatorResult<IJobElement> valRes)
        {
            if (jobElement.Channels == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            bool noPrintOrder = false;
            bool printOrderDuplicate = false;
            // Collects the print orders of all channels scanned, whatever their type or enabled
            // state.
            IList<int> activeSpotPrintOrders = new List<int>();
            IList<IChannel> allChannels = new List<IChannel>();

            foreach (IChannel thisCh in jobElement.Channels)
            {
                // Checked before the duplicate bookkeeping, so a -1024 channel wins even if
                // duplicates were seen earlier in the list.
                if (thisCh.ColorDefinition.PrintOrder == -1024)
                {
                    noPrintOrder = true;
                    break;
                }
                if (!activeSpotPrintOrders.Contains(thisCh.ColorDefinition.PrintOrder))
                {
                    activeSpotPrintOrders.Add(thisCh.ColorDefinition.PrintOrder);
                }
                else
                {
                    printOrderDuplicate = true;
                }
                allChannels.Add(thisCh);
            }
            if (noPrintOrder)
            {
                ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                chError.Description = string.Format(Properties.Resources.ErrMsg_Image_Channels_InconsistentPrintOrder);
                valRes.errors.Add(chError);
                return QuarorioResultFactory.GetSuccess();
            }
            if (printOrderDuplicate)
            {
                // A quadratic pairwise scan. The first qualifying pair returns at once, so only
                // one ambiguity entry is added however many pairs share an order.
                for (int i = 0; i < allChannels.Count; i++)
                {
                    for (int j = i + 1; j < allChannels.Count; j++)
                    {
                        if (allChannels[i].Enabled && allChannels[j].Enabled
                            && allChannels[i].ColorDefinition.PrintOrder == allChannels[j].ColorDefinition.PrintOrder
                            && !allChannels[i].IsMultiICC && !allChannels[j].IsMultiICC
                            && allChannels[i].ColorDefinition.ChannelColor == ChannelType.CT_SPOTCOLOR
                            && allChannels[j].ColorDefinition.ChannelColor == ChannelType.CT_SPOTCOLOR)
                        {
                            ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                            chError.Description = string.Format(Properties.Resources.ErrMsg_Image_Channels_AmbigiousPrintOrderForSpotColorChannels);
                            valRes.errors.Add(chError);
                            return QuarorioResultFactory.GetSuccess();
                        }
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Checks only the image's background channels; a missing image, background set or channel
        /// list leaves nothing to check. A channel without color values adds one error, and the
        /// break skips the remaining background channels, including their profile checks. Every
        /// other channel goes through ValidateSpotFromMXFile with the paper tint warning turned
        /// off.
        /// </summary>
        private IQuarorioResult ValidateBackgroundChannels(IJobElement jobElement, ref IValidatorResult<IJobElement> valRes)
        {
            IImage image = jobElement as IImage;
            if (image == null || image.BackgroundChannels == null || image.BackgroundChannels.Channels == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            foreach (IChannel channel in image.BackgroundChannels.Channels)
            {
                if (channel.ColorDefinition == null || channel.ColorDefinition.ColorVal == null ||
                    channel.ColorDefinition.ColorVal.Count == 0)
                {
                    ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                    chError.Description = string.Format(Properties.Resources.ErrMsg_Image_NoBackgroundChannelColorDefinition);
                    valRes.errors.Add(chError);
                    break;
                }
                ValidateSpotFromMXFile(jobElement as IImage, valRes, channel, false);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Two checks per channel. A set gradation path must open, and its full text must contain
        /// the marker; otherwise one error naming the channel is added. Named spot-type spot
        /// channels are also compared with the first channel seen under the same color name, to
        /// catch differing gradation files for one spot.
        /// </summary>
        IQuarorioResult CheckGradationFile(IJobElement jobElement, ref IValidatorResult<IJobElement> valRes)
        {
            if (jobElement.Channels == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            // Keyed by color name with the default case-sensitive comparer. Only the first channel
            // with each name is stored.
            Dictionary<string, IChannel> spotColorsWithGradationFilePath = new Dictionary<string, IChannel>();

            int x = 0;
            foreach (var channel in jobElement.Channels)
            {
                // A null or empty gradation skips only the file test, not the name comparison
                // further down.
                string gradationFile = channel.ColorDefinition.Gradation;

                if (!string.IsNullOrEmpty(gradationFile))
                {
                    bool isValid = true;
                    try
                    {
                        string ss = "Akima"; //the file needs to have in the header the string 'Akima' otherwise it is probably invalidly saved
                        // File.OpenText reads the path as UTF-8 text, and ReadToEnd loads the
                        // whole file, so the marker may appear anywhere in it. Any exception from
                        // opening or reading, such as a missing file, counts as invalid.
                        using (StreamReader gradationReader = System.IO.File.OpenText(gradationFile))
                        {
                            if (!gradationReader.ReadToEnd().Contains(ss))
                            {
                                isValid = false;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        isValid = false;
                    }
                    if (!isValid)
                    {
                        ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                        chError.Description = string.Format(Properties.Resources.ErrMsg_Chanels_GradationFileInvalid, channel.ChannelName);
                        valRes.errors.Add(chError);
                    }
                }


                //test to check whether two channels with same spotcolorname have different gradation files
                if (!string.IsNullOrEmpty(channel.ColorDefinition.ColorName) &&
                    channel.ColorDefinition.ChannelColor == ChannelType.CT_SPOTCOLOR &&
                    channel.ColorDefinition.ColorType == ColorDefinition.colorType.spot)
                {
                    // Stored channels are keyed by name and the test also requires equal color
                    // names, so only the one stored channel with this name can match. Example:
                    // spot X from one set with gradation A, followed by X from the same set with
                    // no gradation, adds one error naming A. A later X from a different set is
                    // never stored and is only compared with the first X.
                    if (spotColorsWithGradationFilePath.ContainsKey(channel.ColorDefinition.ColorName))
                    {
                        foreach (var existingSpotChannel in spotColorsWithGradationFilePath.Values)
                        {
                            if (channel.ColorDefinition.SpotColorDbPath == existingSpotChannel.ColorDefinition.SpotColorDbPath &&
                                channel.ColorDefinition.SpotColorDbSetName == existingSpotChannel.ColorDefinition.SpotColorDbSetName &&
                                channel.ColorDefinition.SpotColorDbType == existingSpotChannel.ColorDefinition.SpotColorDbType &&
                                channel.ColorDefinition.ColorName == existingSpotChannel.ColorDefinition.ColorName &&
                                channel.ColorDefinition.Gradation != existingSpotChannel.ColorDefinition.Gradation)
                            {
                                ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                                string gradFilePath = channel.ColorDefinition.Gradation; // give the gradationfile path
                                // Falls back to the stored channel's path, so the message names a
                                // file even when the current channel has none.
                                if (string.IsNullOrEmpty(gradFilePath))
                                {
                                    gradFilePath = existingSpotChannel.ColorDefinition.Gradation;
                                }
                                chError.Description = string.Format(Properties.Resources.ErrMsg_IdenticalGrad, gradFilePath);
                                valRes.errors.Add(chError);
                                break;
                            }
                        }
                    }
                    else
                    {
                        //first time so add the channel name and its gradationfilepath into the dictionary
                        spotColorsWithGradationFilePath.Add(channel.ColorDefinition.ColorName, channel);
                    }
                }

                x++;
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Applies only to channel sets that the colorspace helper classes as RGB. The first
        /// disabled red, green or blue channel adds a single error, however many channels are
        /// disabled.
        /// </summary>
        private IQuarorioResult DisabledRGBChannelValidation(IJobElement jobElement, ref IValidatorResult<IJobElement> valRes)
        {
            if (jobElement.Channels == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            if (ColorspaceFromChannels.GetColorSpace(jobElement.Channels) == ColorSpace.csRGB)
            {
                foreach (IChannel thisCh in jobElement.Channels)
                {
                    if (!thisCh.Enabled)
                    {
                        if (thisCh.ColorDefinition.ChannelColor == ChannelType.CT_RED ||
                            thisCh.ColorDefinition.ChannelColor == ChannelType.CT_GREEN ||
                            thisCh.ColorDefinition.ChannelColor == ChannelType.CT_BLUE)
                        {
                            ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                            chError.Description = string.Format(Properties.Resources.ErrMsg_Image_DisabledRGBChannel);
                            valRes.errors.Add(chError);
                            break;
                        }
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Walks all channels and combines several checks. In an image classed as RGB (with the
        /// extra true argument) the first channel that is not red, green or blue adds an Info entry
        /// and ends the method at once. Enabled spot channels branch on their database type, while
        /// every other enabled channel decides whether the image holds only spot channels.
        /// </summary>
        IQuarorioResult ValidateChannels(IImage jobElement, ref IValidatorResult<IJobElement> valRes, out bool hasProfiledSpot)
        {
            hasProfiledSpot = false;
            if (jobElement.Channels == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            bool onlySpotOrPrespot = true;
            List<int> printOrders = new List<int>();
            foreach (IChannel thischannel in jobElement.Channels)
            {
                IColorDefinitionAdmin colDef = thischannel.ColorDefinition;

                // Recomputed for every channel, although it depends only on the channel list, so
                // it gives the same answer on each pass.
                if (ColorspaceFromChannels.GetColorSpace(jobElement.Channels, true) == ColorSpace.csRGB)
                {
                    if (colDef.ChannelColor != ChannelType.CT_RED &&
                        colDef.ChannelColor != ChannelType.CT_GREEN &&
                        colDef.ChannelColor != ChannelType.CT_BLUE)
                    {
                        ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                        chError.Description = string.Format(Properties.Resources.ErrMsg_Channel_AdditionalRGBImageChannelsNotPrintable);
                        chError.Rank = MsgRank.Info;
                        valRes.errors.Add(chError);
                        return QuarorioResultFactory.GetSuccess();
                    }
                }

                if (colDef.ChannelColor == ChannelType.CT_SPOTCOLOR && thischannel.Enabled)
                {
                    // CxF spots are checked against the MX file only under a contone profile, with
                    // the paper tint warning allowed.
                    if (SpotDbType.CxF == colDef.SpotColorDbType)
                    {
                        if (jobElement.ColorProcess.UsedProfile.ProfileType == ProfileType.Contone)
                        {
                            this.ValidateSpotFromMXFile(jobElement, valRes, thischannel, true);
                        }
                    }
                    else if (SpotDbType.Open == colDef.SpotColorDbType)
                    {
                        if (ProfileType.MxnProfile == jobElement.ColorProcess.UsedProfile.ProfileType)
                        {
                            IMXN profile = jobElement.ColorProcess.UsedProfile as IMXN;

                            // ProofType selects the dotproof profile path for DotProof and the
                            // contone path for any other value.
                            string jobProfileUsed = jobElement.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof ? profile.DotProofProfile : profile.ContoneProfile;
                            // If the profile cannot be loaded, the channel is not reported.
                            if (_profileInfo.GetProfileInfo(jobProfileUsed))
                            {
                                ProfileCOMInfo.OutputParams outputParams = _profileInfo.OutParams;

                                List<string> currentProfileChannelList = new List<String>();
                                foreach (var currentProfileChannel in outputParams.ProfileColorsCollection.Values)
                                {
                                    // Builds names in the form that channel names use, upper-cased
                                    // on both sides so the match ignores case. Example: a profile
                                    // color devu::white becomes MULTI ICC: DEVU::WHITE.
                                    currentProfileChannelList.Add("Multi ICC: ".ToUpper() + currentProfileChannel.ToUpper());
                                }

                                // An Open spot channel whose upper-cased name is not among these
                                // profile colors adds an error naming the image and the channel.
                                if (!currentProfileChannelList.Contains(thischannel.ChannelName.ToUpper()))
                                {
                                    ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                                    chError.Description = string.Format(Properties.Resources.ErrMsg_Channel_OpenColorDidNotFoundMatchMyColor, jobElement.Name, thischannel.ChannelName);
                                    valRes.errors.Add(chError);
                                }
                            }
                        }
                    }
                    else
                    {
                        // For other database types, a channel named with the multi ICC prefix only
                        // clears the only-spot flag and skips the spot checks.
                        if (thischannel.ChannelName.StartsWith("Multi ICC: "))
                        {
                            onlySpotOrPrespot = false;
                        }
                        else
                        {
                            // If no channel is enabled the following parts makes no sense.
                            if (ColorspaceFromChannels.GetColorSpace(jobElement.Channels, true) == ColorSpace.csRGB)
                            {
                                return QuarorioResultFactory.GetSuccess();
                            }

                            // Adds its own entries to valRes. The profiled-spot flag and the print
                            // order test below run whatever it reports.
                            CheckSpotChannel(jobElement, colDef, ref valRes);

                            if (colDef.WithColorProfile)
                            {
                                hasProfiledSpot = true;
                            }

                            //test to check whether only a single print order exist
                            //(first check now only active channel a second version the selected spots only is possible)
                            //checks across sets (of multiple documents)
                            if (printOrders.Contains(colDef.PrintOrder))
                            {
                                // Only spot channels that reach this branch enter printOrders, so
                                // an order shared with a process channel is not flagged. Every
                                // repeat after the first adds another error.
                                ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                                chError.Description = string.Format(Properties.Resources.ErrMsg_Channel_InvalidPrintOrder);
                                valRes.errors.Add(chError);
                            }
                            else
                            {
                                printOrders.Add(colDef.PrintOrder);
                            }
                        }
                    }
                }
                else
                {
                    // Disabled channels, spot or not, land here without effect. Any enabled
                    // channel that is not a plain spot clears the flag.
                    if (onlySpotOrPrespot && thischannel.Enabled)
                    {
                        if (colDef.ChannelColor != ChannelType.CT_SPOTCOLOR || colDef.IsMultiICC)
                        {
                            onlySpotOrPrespot = false;
                        }
                    }
                }
            }
            // Stays true when no enabled process or multi ICC channel was seen, including an empty
            // list or one with only disabled channels. CxF and Open spot channels never clear it.
            // The ChannelWarning gets no description here.
            if (onlySpotOrPrespot)
            {
                ChannelWarning<IJobElement> chError = new ChannelWarning<IJobElement>(jobElement);
                valRes.errors.Add(chError);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Checks one spot channel against the MX or MxN profile in use and then against the
        /// printer's caliset. ProofType picks the dotproof or contone path; for any other profile
        /// type the path stays empty and is still passed to GetProfileInfo. Nothing is reported if
        /// the profile cannot be loaded.
        /// </summary>
        private void ValidateSpotFromMXFile(IImage jobElement, IValidatorResult<IJobElement> valRes, IChannel channel, bool validatePaperTint)
        {
            if (jobElement == null)
            {
                return;
            }

            string jobProfileUsed = string.Empty;

            IMX mxProfile = jobElement.ColorProcess.UsedProfile as IMX;
            if (mxProfile != null)
            {
                jobProfileUsed = jobElement.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof ? mxProfile.DotProofProfile : mxProfile.ContoneProfile;
            }                        
            else
            {
                IMXN mxnProfile = jobElement.ColorProcess.UsedProfile as IMXN;
                if (mxnProfile != null) 
                {
                    jobProfileUsed = jobElement.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof ? mxnProfile.DotProofProfile : mxnProfile.ContoneProfile;
                }
            }                        

            if (_profileInfo.GetProfileInfo(jobProfileUsed))
            {
                ProfileCOMInfo.OutputParams outputParams = _profileInfo.OutParams;

                string profSpotColorCaliset = string.Empty;
                bool isColorFound;

                // A channel with a database path and the set name devu is looked up under its own
                // caliset name. Any other channel passes if the profile holds any of four fixed
                // colors.
                if (!string.IsNullOrEmpty(channel.ColorDefinition.SpotColorDbPath) && channel.ColorDefinition.SpotColorDbSetName == "devu")
                {
                    profSpotColorCaliset = "devu::" + channel.ColorDefinition.ColorName;
                    isColorFound = outputParams.ProfileColorsCollection.Values.Contains(profSpotColorCaliset);
                }
                else
                {
                    isColorFound = outputParams.ProfileColorsCollection.Values.Contains("devu::silverblended") ||
                                   outputParams.ProfileColorsCollection.Values.Contains("devu::silver") ||
                                   outputParams.ProfileColorsCollection.Values.Contains("devu::white") ||
                                   outputParams.ProfileColorsCollection.Values.Contains("devu::gloss");
                }

                // The condition reduces to a devu channel whose own name was not found. A non-devu
                // channel that found none of the four colors still goes on to the caliset check.
                if (isColorFound != !string.IsNullOrEmpty(profSpotColorCaliset) && !isColorFound)
                {
                    ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                    chError.Description = string.Format(Properties.Resources.ErrMsg_Channel_ColourNotFoundInProfile, jobElement.Name, channel.ChannelName);
                    valRes.errors.Add(chError);
                }
                else
                {
                    //check whether color is found in current caliset 
                    IInkColorDomain inkCDO = PrinterUtil.BuildPrinterCalisetBinding(_printerTypePool, _printerPool.GetPrinterTypeID(_printer), _colorProcessCalibration).CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain;
                    // The caliset is built fresh for each channel from the current printer and
                    // calibration, with layer capabilities added in the same way as in
                    // SpotInkAgainstPrinterInkValidation.
                    inkCDO = InkColorDomainFactory.ExtendForLayerCapabilities(inkCDO, _layerJobsAccessor);
                    bool foundInCali = false;
                    // The channel's own devu name is tried first. The fallback below accepts the
                    // channel if any of the four fixed inks appears in either the managed or the
                    // unmanaged domain.
                    if (!string.IsNullOrEmpty(profSpotColorCaliset))
                    {
                        foundInCali = inkCDO.InkColorDomainMemberCollection.Contains(profSpotColorCaliset);
                    }
                    if (!foundInCali)
                    {
                        //some colors are always accepted
                        foundInCali = inkCDO.InkColorDomainMemberCollection.Contains("devu::silverblended") ||
                                      inkCDO.InkColorDomainMemberCollection.Contains("devu::silver") ||
                                      inkCDO.InkColorDomainMemberCollection.Contains("devu::white") ||
                                      inkCDO.InkColorDomainMemberCollection.Contains("devu::gloss") ||

                                      inkCDO.UnmanagedInkColorDomain.Contains("devu::silverblended") ||
                                      inkCDO.UnmanagedInkColorDomain.Contains("devu::silver") ||
                                      inkCDO.UnmanagedInkColorDomain.Contains("devu::white") ||
                                      inkCDO.UnmanagedInkColorDomain.Contains("devu::gloss");
                    }
                    if (!foundInCali)
                    {
                        ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                        chError.Description = string.Format(Properties.Resources.ErrMsg_Channel_ColourFoundInProfileButNotInCali, jobElement.Name, channel.ChannelName);
                        valRes.errors.Add(chError);
                    }
                    else
                    {
                        //just verify if not the channel for the paper tint plugin
                        if (validatePaperTint && !_paperTintSimulation)
                        {
                            // Only reached for a spot found in the caliset. The text carries the
                            // image name, so the warning is added once per image result even when
                            // several channels reach this point.
                            string noteInfo = string.Format(Properties.Resources.WarnMsg_Channel_RemovePapertintWillBeIgnoredForImage, jobElement.Name);
                            bool bNoteInfoAlreadyExisted = false;

                            foreach (var evt in valRes.errors) // avoid showing one warning message multiple time
                            {
                                if (evt.Description == noteInfo)
                                {
                                    bNoteInfoAlreadyExisted = true;
                                    break;
                                }
                            }

                            if (!bNoteInfoAlreadyExisted)
                            {
                                ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                                chError.Rank = MsgRank.Warning;
                                chError.Description = string.Format(Properties.Resources.WarnMsg_Channel_RemovePapertintWillBeIgnoredForImage, jobElement.Name);
                                valRes.errors.Add(chError);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether the spot passed. White types pass at once, gloss and unknown types fail
        /// without entries, and only the spot type goes on. Each later failure adds one entry and
        /// returns false, except a null spot set list, which only writes a trace message.
        /// </summary>
        bool CheckSpotChannel(IJobElement jobElement, IColorDefinitionAdmin colDef, ref IValidatorResult<IJobElement> valRes)
        {
            switch (colDef.ColorType)
            {
                case QUARORIO.CPTypes.ColorDefinition.ColorDefinition.colorType.white:
                    return true;
                case QUARORIO.CPTypes.ColorDefinition.ColorDefinition.colorType.gloss:
                    return false;
                case QUARORIO.CPTypes.ColorDefinition.ColorDefinition.colorType.spot:
                    break;        //continue validation
                default:
                    return false;
            }

            #region WOD
            //WOD is coming from the image as tiff/psd files, rather than cxf-files, so they need to be separately validated here
            if (_spotSetItems == null)
            {
                // Goes to the trace listeners only; valRes gets no entry for this case.
                System.Diagnostics.Trace.TraceError(
                string.Format("{0}: {1}: {2}", this.GetType().ToString(), "CheckSpotChannel", @"ChannelValidator: JobRoot is null - unable to perform method CheckSpotChannel(..)!"));
                return false;
            }

            // Runs on every call, so for an image with several spot channels the global sets are
            // prepared once per channel.
            _spotSetTool.PrepareSpotSetItems(_spotSetItems);
            #endregion

            #region check if at least one profile type in the list is active
            if (!_spotSetItems.Exists(x => x.Active))
            {
                ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                chError.Description = Properties.Resources.ErrMsg_Channel_AllSpotSetsNotActive;
                valRes.errors.Add(chError);
                return false;
            }
            #endregion

            #region WOD
            //preserved item profiles should holds a higher priority
            List<ISpotSetItem> spotSets = new List<ISpotSetItem>(_spotSetItems);
            if (jobElement is IImage)
            {
                // Currently the image channels are handled once again here but this time from a bit
                // different angle and more thoroughly. The logic should be possibly unified.
                List<ISpotSetItem> preservedElements = _spotSetTool.PrepareSpotSetItemList((jobElement as IImage).SpotSetItems);
                // The global list is copied first, so _spotSetItems itself is not extended.
                // Inserting at index 0 puts the image's own sets ahead of every global set, which
                // lets TryToGetUsedSpotSet meet them first.
                spotSets.InsertRange(0, preservedElements);
            }
            #endregion

            ISpotSetItem currentSpotSetItem = TryToGetUsedSpotSet(jobElement, colDef, spotSets, ref valRes);

            if (currentSpotSetItem == null)
            {
                return false;
            }   // Couldn't get the current SpotSetItem

            // An inactive set is tolerated only when the image carries a process definition with
            // at least one spot set.
            if (currentSpotSetItem != null && !currentSpotSetItem.Active && !IsProofTicketSpotColorSet(jobElement as IImage))
            {
                ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                chError.Description = string.Format(Properties.Resources.ErrMsg_Channel_SetDisabled, colDef.ColorName, colDef.SpotColorDbSetName);
                valRes.errors.Add(chError);
                return false;
            }

            // A temporary set item built from the color definition is what the database lookup
            // receives. A null color and a definition not marked FoundInDB both give the same
            // not-found error.
            SpotSetItem tmpItem = new SpotSetItem(0, true, colDef);
            var tmpCMYKValue = _db3Connector.GetColor(colDef.ColorName, tmpItem, colDef.SpotColorGamut);
            if (tmpCMYKValue == null || !colDef.FoundInDB)
            {
                ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                chError.Description = string.Format(Properties.Resources.ErrMsg_Channel_ColorNotFound, colDef.ColorName, colDef.SpotColorDbSetName, colDef.SpotColorDbPath);
                valRes.errors.Add(chError);
                return false;
            }

            if (colDef.FoundInDB)
            {
                // Db2 and KoalaLib sets can be matched and found but are then refused with a
                // priority 2 error. The message picks one of two resource labels by type.
                if (colDef.SpotColorDbType == SpotDbType.Db2 || colDef.SpotColorDbType == SpotDbType.KoalaLib)
                {
                    ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
                    chError.Priority = 2;
                    chError.Rank = MsgRank.Error;
                    chError.Description = string.Format(Properties.Resources.ErrorMsg_SpotColorTypeNotSupported, colDef.ColorName, (colDef.SpotColorDbType == SpotDbType.KoalaLib ? Properties.Resources.SpotDbTypeSun : Properties.Resources.SpotDbTypeEsko));
                    valRes.errors.Add(chError);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True only when the image's source description has a process definition with at least one
        /// spot set.
        /// </summary>
        private bool IsProofTicketSpotColorSet(IImage image)
        {
            if (image == null)
            {
                return false;
            }

            // Test if image contains a ticket and if the ticket contains spot colors
            if (image.SourceImageDescription.ProcessDefinition == null)
            {
                return false;
            }

            if (image.SourceImageDescription.ProcessDefinition.SpotSets == null
                || image.SourceImageDescription.ProcessDefinition.SpotSets.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the spot set for a channel in list order. A candidate needs the channel's set name
        /// (ignoring case) and database type. KoalaLib and Db2 candidates match on that alone;
        /// other types also need the source path to equal the channel's path, ignoring case. The
        /// last matching candidate is kept unless an active one is met, which ends the search.
        /// Example: an inactive image set followed by an active global set with the same name and
        /// path yields the global one.
        /// </summary>
        private ISpotSetItem TryToGetUsedSpotSet(IJobElement jobElement, IColorDefinitionAdmin colDef, List<ISpotSetItem> spotSets, ref IValidatorResult<IJobElement> valRes)
        {
            #region WOD
            //Find the ChannelType in the spot sets

            ISpotSetItem usedSpotSet = null;
            bool bSameSetNameFound = false;
            bool bSameSetPathFound = false;
            foreach (ISpotSetItem item in spotSets)
            {
                string setName = colDef.SpotColorDbSetName;
                string setPath = colDef.SpotColorDbPath;
                if (String.Compare(item.InternalSetName, setName, true) == 0 &&
                    item.SpotSetType == colDef.SpotColorDbType)
                {
                    bSameSetNameFound = true;

                    if (item.SpotSetType == SpotDbType.KoalaLib
                        || item.SpotSetType == SpotDbType.Db2
                        || (String.Compare(item.SpotDBSource, setPath, true) == 0))
                    {
                        bSameSetPathFound = true;
                        usedSpotSet = item;

                        if (usedSpotSet.Active)
                        {
                            break;
                        }
                    }
                }
            }

            #region WOD: check for the database availability
            // The chosen set must still exist on disk: a directory for KoalaLib and Db2, and a
            // file for every other type except PANTONE_LibreHub, which is not checked. The
            // messages show the channel's path, not the set's source.
            if (usedSpotSet != null)
            {
                if (usedSpotSet.SpotSetType == SpotDbType.KoalaLib || usedSpotSet.SpotSetType == SpotDbType.Db2)
                {
                    if (!Directory.Exists(usedSpotSet.SpotDBSource))
                    {
                        var chError = new ChannelError<IJobElement>(jobElement);
                        chError.Description = string.Format(Properties.Resources.ErrMsg_SpotSet_DBDirectoryNotExist, colDef.SpotColorDbPath);
                        valRes.errors.Add(chError);
                        return null;
                    }
                }
                else if (usedSpotSet.SpotSetType != SpotDbType.PANTONE_LibreHub && !File.Exists(usedSpotSet.SpotDBSource))
                {
                    var chError = new ChannelError<IJobElement>(jobElement);
                    chError.Description = string.Format(Properties.Resources.ErrMsg_Channel_DBNotExist, colDef.SpotColorDbPath);
                    valRes.errors.Add(chError);
                    return null;
                }
            }
            #endregion

            #endregion

            // For images with a non-MxN profile, or with a spot not found in the database, each
            // missing link adds the same not-found error and returns null. A path match implies a
            // name match, so the last test can only fire on an empty set name. In other cases a
            // null can come back with no entry added, and CheckSpotChannel then returns false
            // without one.
            if (jobElement is IImage)
            {
                if ((jobElement as IImage).ColorProcess.TypeOfProfile != ProfileType.MxnProfile ||
                    (colDef.ColorType == ColorDefinition.colorType.spot && !colDef.FoundInDB))
                {
                    if (String.IsNullOrEmpty(colDef.SpotColorDbPath))
                    {
                        valRes.errors.Add(GetChannelNotFoundError(jobElement, colDef));
                        return null;

                    }
                    if (!bSameSetPathFound)
                    {
                        valRes.errors.Add(GetChannelNotFoundError(jobElement, colDef));
                        return null;
                    }
                    if (String.IsNullOrEmpty(colDef.SpotColorDbSetName) || !bSameSetNameFound)
                    {
                        valRes.errors.Add(GetChannelNotFoundError(jobElement, colDef));
                        return null;
                    }
                }
            }

            return usedSpotSet;
        }

        private static bool ContainsProcessWhite(IList<ColorVal> iList)
        {
            if (null == iList)
                return false;

            return ColorContextTool.HasWhiteLayerInk(iList);
        }

        /// <summary>
        /// For images the message is prefixed with the image's file name through
        /// ValueDashValueFormat, while other elements get the bare not-found text. The empty
        /// description set first is replaced in both branches.
        /// </summary>
        ChannelError<IJobElement> GetChannelNotFoundError(IJobElement jobElement, IColorDefinitionAdmin colDef)
        {
            ChannelError<IJobElement> chError = new ChannelError<IJobElement>(jobElement);
            chError.Description = string.Empty;
            if (jobElement is IImage)
            {
                chError.Description = string.Format(Properties.Resources.ValueDashValueFormat,
                                                      Path.GetFileName((jobElement as IImage).FilePathName),
                                                      string.Format(Properties.Resources.ErrMsg_Channel_SpotNotFound, colDef.ColorName));
            }
            else
            {
                chError.Description = string.Format(Properties.Resources.ErrMsg_Channel_SpotNotFound, colDef.ColorName);
            }
            return chError;
        }

        /// <summary>
        /// Returns false at the first channel that is enabled or whose cut definition has cutting
        /// turned on, so a disabled channel with cutting enabled counts as active. An empty
        /// sequence returns true.
        /// </summary>
        public bool AllDisabled(IEnumerable<IChannel> channels)
        {
            foreach (IChannel thisChannel in channels)
            {
                if (thisChannel.ColorDefinition is ICutColorDefinition &&
                    ((thisChannel.ColorDefinition) as ICutColorDefinition).CutEnabled)
                {
                    return false;
                }
                else if (thisChannel.Enabled)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

    }
}
