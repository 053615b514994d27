/*
 * Validates the RIP, screening and colour-management settings of the image inside a frame and
 * gathers warnings and errors into validator results. Validate finds the first image child of a
 * frame and adds one result entry for it. It keeps only EPS, PDF and PDF-in-ZIP sources and then
 * runs three checks in a fixed order: screening channels, RIP settings, then black point
 * compensation. Each check appends messages to the same result entry and stops the chain only by
 * returning a failed result. The black point check shares two flag fields with its helper, which
 * walks the preprocess chains. StripsError is a separate error type with fixed text and rank.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.UIErrorUpdater;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using QuarorioResultFactory = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;

namespace QUARORIO.CP.Validation
{
    using Properties = QUARORIO.Localized.Resources.Properties;
    using Types = QUARORIO.CPTypes.Types;
    using BasicTypes = QUARORIO.BasicTypes.Types;
    using ImageTypes = QUARORIO.CPTypes.ImageTypes;
    using ConversionType = QUARORIO.Types.ConversionType;
    using ColorProcessing = QUARORIO.CPTypes.ColorProcessing;
    using Helpers = QUARORIO.CPTypes.Helpers;

    /// <summary>
    /// Validates RIP settings for frame elements and reports under the Separation validator group.
    /// </summary>
    class RipPropertiesValidator : ValidatorBase<RipPropertiesValidator>, IValidator<IJobElement>
    {
        /// <summary>
        /// Stored by the constructor and the RootElement setter; Validate works on the element
        /// passed to it instead.
        /// </summary>
        private IJobElement _rootElement;
        /// <summary>
        /// Set by CheckPreprocessForBlackPointCompensation when an in-use preprocess uses relative
        /// colorimetric with BPC. It is cleared at the start of each CheckBlackPointCompensation
        /// call, so its value only means something within one such call.
        /// </summary>
        private bool _hasBlackPointConversation=false;
        private bool _hasNonBlackPointConversation=false;

        /// <summary>
        /// The base class receives the validation system; the root element is only stored.
        /// </summary>
        public RipPropertiesValidator(IJobElement rootElement, IValidationSystem cpSystem)
            : base(cpSystem)
        {
            _rootElement = rootElement;
        }

        /// <summary>
        /// Write-only, so the root element can be swapped after construction.
        /// </summary>
        internal IJobElement RootElement
        {
            set{ _rootElement = value;}
        }

        #region IValidator<IJobElement> Members

        /// <summary>
        /// Non-frame elements succeed with nothing added. For a frame, the result entry is added to
        /// valResults before the file type is checked, so a skipped image still leaves an entry
        /// with no messages. Messages found by the checks do not make the call fail; only a failed
        /// result from a check is passed back, and that also skips the checks after it.
        /// </summary>
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            //Only validate if it is the whole image validation
            if (jobElement is IFrame oFrame)
            {
                //Looking for the image inside the frame
                IImage image = null;
                // Kept alongside image because the loop breaks on the first IImage child; later
                // image children are never validated.
                IJobElement element = null;

                foreach (IJobElement child in oFrame.ReadOnlyChildsList)
                {
                    image = child as IImage;
                    if (image != null)
                    {
                        element = child;
                        break;
                    }
                }

                // A frame with no image child needs no RIP validation.
                if (image == null ||
                    element == null)
                {
                    //No image was found and no need to validate the job
                    return QuarorioResultFactory.GetSuccess();
                }

                // This single result entry is passed by ref through every check, so all messages
                // for the image collect in one place.
                IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(image,UpdateGroup.ColorPipelinePreparation);
                valResults.Add(valRes);

                // Only sources that go through the RIP are validated; every other file type
                // returns success here.
                switch (image.SourceImageDescription.FileTypeEnum)
                {
                    case ImageTypes.FileType.EPS:
                    case ImageTypes.FileType.iftPhotoshopEPS:
                    {
                        // A Photoshop EPS marked as not to be ripped has no RIP settings that
                        // matter.
                        if (image.RipProperties.DontRipPhotoshopEps)
                        {
                            //No need to validate the rip properties
                            return QuarorioResultFactory.GetSuccess();
                        }
                        break;
                    }
                    case ImageTypes.FileType.iftPDF:
                    case ImageTypes.FileType.PDF13:
                    {
                        break;
                    }
                    case ImageTypes.FileType.ZIP:
                    {
                        // A ZIP is validated only when its first file's original type string
                        // equals the PDF13 enum name.
                        if (image.SourceImageDescription.FileInfoList[0].OrigFileType != ImageTypes.FileType.PDF13.ToString())
                        {
                            //No need to validate the rip properties
                            return QuarorioResultFactory.GetSuccess();
                        }
                        break;
                    }
                    default:
                    {
                        //No need to validate the rip properties
                        return QuarorioResultFactory.GetSuccess();
                    }
                }

                //Validate settings for the Screening Channels
                IQuarorioResult resScreening = ScreeningChannelValidation(image, ref valRes);
                if (!resScreening.Succeeded)
                {
                    return resScreening;
                }
                
                //Validate the RIP settings
                
                IQuarorioResult resRipSettings = RipSettingsValidation(image, ref valRes);
                if (!resRipSettings.Succeeded)
                {
                    return resRipSettings;
                }

                //Validate the black point compensation
                IQuarorioResult resBlackPointCompensation = CheckBlackPointCompensation(image, ref valRes);
                if (!resBlackPointCompensation.Succeeded)
                {
                    return resBlackPointCompensation;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.Separation; }
        }
        #endregion
        #region PrivateMethods
        
        /// <summary>
        /// Warns when any channel's actual screen angle falls within 10 degrees of another
        /// channel's nominal angle. It adds an error when the output mode is Separation with no
        /// screen set, or when the mode is Proof with a dot proof type. In the shown code it
        /// returns success on every path; its findings go only into valRes.
        /// </summary>
        private IQuarorioResult ScreeningChannelValidation(IImage image, ref IValidatorResult<IJobElement> valRes)
        {
            // The two lists run parallel to RipChannels: index i holds channel i's nominal angle
            // minus and plus 10.
            List<double> minValueScreenAngle = new List<double>();
            List<double> maxValueScreenAngle = new List<double>();
            int cnt;
            //First get the range where the screen angle are not valied
            foreach (IScreenSetChannel item in image.RipProperties.RipChannels)
            {       
                // For example, a nominal angle of 15 gives the band 5 to 25, and the bounds at
                // both ends count as inside.
                minValueScreenAngle.Add(item.NominalScreenAngle - 10);
                maxValueScreenAngle.Add(item.NominalScreenAngle + 10);
            }

            // Separation output is checked by an empty screen set Guid. The Proof branch tests
            // only the proof type.
            if ((image.RipProperties.RipOutputMode == Types.RipOutputMode.Separation && image.RipProperties.ScreenSet == System.Guid.Empty) ||
                (image.RipProperties.RipOutputMode == Types.RipOutputMode.Proof && image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof))
            {
                //At least one Screen Set should be selected
                ColorError<IJobElement> error = new ColorError<IJobElement>(image);
                error.Rank = MsgRank.Error;
                error.GroupID = UpdateGroup.ColorPipelinePreparation;
                error.Description = Properties.Resources.DotProofValidator_ScreenSetRequired;
                valRes.errors.Add(error);
            }

            //Then check if one channel is in the range where it's not valied
            cnt = 0;
            // cnt tracks the index of the current channel so the inner loop can skip that
            // channel's own band.
            foreach (IScreenSetChannel item in image.RipProperties.RipChannels)
            {
                for (int i = 0; i < minValueScreenAngle.Count; i++)
                {
                    if (cnt != i)
                    {
                        // For example, nominals 15 and 75 give bands [5,25] and [65,85]. If the
                        // second channel's actual angle is 20, it lands in the first band and
                        // triggers the warning.
                        if (item.ScreenAngle >= minValueScreenAngle[i] && item.ScreenAngle <= maxValueScreenAngle[i])
                        {
                            RipPropertiesError<IJobElement> error = new RipPropertiesError<IJobElement>(image)
                            {
                                Rank = MsgRank.Warning,
                                GroupID = UpdateGroup.ColorPipelinePreparation,
                                Description = String.Format(Properties.Resources.WarnMsg_RipProperties_Channels)
                            };
                            valRes.errors.Add(error);
                            // Only the first clash is reported; the remaining channels are not
                            // checked.
                            return QuarorioResultFactory.GetSuccess();
                        }
                    }
                }
                cnt++;
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Appends an Error-rank RipPropertiesError for the image under the given update group.
        /// </summary>
        private void AddErrorValidationResult(string errorMsg, IImage image, ref IValidatorResult<IJobElement> valRes, UpdateGroup upDateGroup)
        {
            RipPropertiesError<IJobElement> error = new RipPropertiesError<IJobElement>(image)
            {
                Rank = MsgRank.Error, 
                GroupID = upDateGroup, 
                Description = String.Format(errorMsg)
            };
            valRes.errors.Add(error);
        }

        /// <summary>
        /// Same as the overload above, with the group fixed to ColorPipelinePreparation.
        /// </summary>
        private void AddErrorValidationResult(string errorMsg, IImage image, ref IValidatorResult<IJobElement> valRes)
        {
            AddErrorValidationResult(errorMsg, image, ref valRes, UpdateGroup.ColorPipelinePreparation);
        }

        /// <summary>
        /// Fails only on a null image. Otherwise it collects BPC and non-BPC flags from the managed
        /// CT preprocess chain and, when needed, from the LW chain. If both kinds of rendering
        /// intent occur, it adds one error under ColorPreprocessing. The mix itself still returns
        /// success.
        /// </summary>
        private IQuarorioResult CheckBlackPointCompensation(IImage image, ref IValidatorResult<IJobElement> valRes)
        {
            if (image == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new System.ArgumentNullException("image"));
            }

            // The flags are instance state and must be cleared, or the flags from a previous image
            // would leak into this one.
            this._hasBlackPointConversation = false;
            this._hasNonBlackPointConversation = false;

            // The CT chain only counts when CT conversion is Managed.
            if (image.ConversionTypeForCt == ConversionType.Managed)
            {
                CheckPreprocessForBlackPointCompensation(image.ColorPreprocess);
            }
            
            //If the LW and CT preprocess are the same, don't need to validate both
            if(image.ConversionTypeForLw == ConversionType.Managed && !image.UseCTColorPreprocessForLW)
            {
                //Only check the LW if the first check (CT) return that the image doesn't are preprocess
                if (!_hasBlackPointConversation || !_hasNonBlackPointConversation)
                {
                    // The LW chain is walked only when LW conversion is Managed and LW has its own
                    // preprocess. The walk is skipped once both flags are already true, because
                    // the result cannot change.
                    CheckPreprocessForBlackPointCompensation(image.ColorPreprocessForLW);
                }
            }

            //If BPC and non-BPC conversions are mixed, add an error
            if (_hasNonBlackPointConversation && _hasBlackPointConversation)
            {
                //Add the Error message
                AddErrorValidationResult(Properties.Resources.ErrMsg_PreProcessing_BPCFalseCombination,
                            image, ref valRes, UpdateGroup.ColorPreprocessing);
            }
            // For example, CT using BPC and LW using perceptual sets both flags, which adds the
            // combination error before this return.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Walks the linked chain through nextItem until null and only ever sets the flags, never
        /// clears them. Entries that are not in use are ignored. Any in-use intent other than
        /// relative colorimetric with BPC counts as non-BPC.
        /// </summary>
        private void CheckPreprocessForBlackPointCompensation(ColorProcessing.IColorPreprocess preprocess)
        {
            while (preprocess != null)
            {
                if (preprocess.InUse)
                {
                    if (preprocess.RenderingIntent == Types.ICCRenderingIntent.icRelativeColorimetricWithBPC)
                    {
                        this._hasBlackPointConversation = true;
                    }
                    else
                    {
                        this._hasNonBlackPointConversation = true;
                    }
                }
                preprocess = preprocess.nextItem;
            }
        }

        /// <summary>
        /// Fails only when the image or its RipProperties is null. Each other rule adds a message
        /// to valRes and continues, so one call can report several problems.
        /// </summary>
        private IQuarorioResult RipSettingsValidation(IImage image, ref IValidatorResult<IJobElement> valRes)
        {
            if (image == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new System.ArgumentNullException());    
            }

            IRipProperties settings = image.RipProperties;

            if (settings == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new System.ArgumentNullException());    
            }

            //Validate the AntialiasingQuality transform field
            //The Distiller transform can only be between 2 and 8
            if (settings.AntialiasingQuality < 2 ||
                settings.AntialiasingQuality > 8)
            {
                // The accepted range is 2 to 8 inclusive; for example, 1 or 9 is reported.
                AddErrorValidationResult(Properties.Resources.ErrMsg_RipProperties_AntialiasingQuality,
                    image, ref valRes);
            }

            //Validate the AntialiasingFilter transform field
            //The Distiller Antialiasing to value 0, 1 or 2
            switch (settings.AntialiasingFilter)
            {
                // Only these three filter values are accepted; any other enum value is reported.
                case Types.AntialiasFilter.None:
                case Types.AntialiasFilter.Medium:
                case Types.AntialiasFilter.Best:
                    {
                        //Nothing to do
                        break;
                    }
                default:
                {
                    AddErrorValidationResult(Properties.Resources.ErrMsg_RipProperties_AntialiasingFilter,
                        image, ref valRes);
                    break;
                }
            }
            
            //Check image color space
            if (settings.AdvancedRipProperties.OutputColorSpace == BasicTypes.OutputColorSpaceType.Cmyk)
            {
                // Applies when the source is not preseparated, or when it is a Photoshop EPS that
                // will be ripped. In either case spot channels cannot go to CMYK output.
                if (image.SourceImageDescription.IsPreseparated == ImageTypes.PreseparationValue.False || (image.SourceImageDescription.FileTypeEnum == ImageTypes.FileType.iftPhotoshopEPS && !settings.DontRipPhotoshopEps))
                {
                    // file is not preseparated
                    // check for any spot channels
                    foreach (IFileInfo t in image.SourceImageDescription.FileInfoList)
                    {
                        // One spot (Custom) channel is enough; the break keeps the error from
                        // being added once per spot channel.
                        if (t.ChannelType == BasicTypes.ChannelType.Custom)
                        {
                            //file contains spot colors
                            //error. no need to continue
                            AddErrorValidationResult(Properties.Resources.ErrMsg_RipProperties_CMYKoutputImageHaveSpotColor, 
                            image, ref valRes);
                            break;
                        }
                    }
                }
            }

            //No Color Management file can only be ripped to Device Separation Color Space
            if (image.SourceImageDescription.IsPreseparated == ImageTypes.PreseparationValue.False)
            {
                // file is NOT preseparated
                if (settings.AdvancedRipProperties.OutputColorSpace != BasicTypes.OutputColorSpaceType.Separation)
                {
                    // A file whose preseparation value is False must go to Separation output with
                    // no CT conversion, and with no LW conversion unless LW reuses the CT
                    // preprocess. The else-if chain adds at most one of these identical errors.
                    // Any preseparation value other than False takes the branch below.
                    AddErrorValidationResult(Properties.Resources.ErrMsg_RipProperties_NoColorManagementOnPreseparatedFile,
                    image, ref valRes);
                }
                else if (image.ConversionTypeForCt != ConversionType.None)
                {
                    AddErrorValidationResult(Properties.Resources.ErrMsg_RipProperties_NoColorManagementOnPreseparatedFile,
                    image, ref valRes);
                }
                else if (!image.UseCTColorPreprocessForLW && image.ConversionTypeForLw != ConversionType.None)
                {
                    AddErrorValidationResult(Properties.Resources.ErrMsg_RipProperties_NoColorManagementOnPreseparatedFile,
                    image, ref valRes);
                }
            }
            else
            {
                // file is preseparated
                // validations if using "Device Separation Color Space"
                if (settings.AdvancedRipProperties.OutputColorSpace == BasicTypes.OutputColorSpaceType.Separation ||
                    settings.AdvancedRipProperties.OutputColorSpace == BasicTypes.OutputColorSpaceType.DeviceN)
                {
                    // Counts Custom channels among the file infos; it applies only to Separation
                    // or DeviceN output.
                    int nespotColorCounter = 0;
                    // get number of spot colors
                    foreach (IFileInfo t in image.SourceImageDescription.FileInfoList)
                    {
                        if (t.ChannelType == BasicTypes.ChannelType.Custom)
                        {
                            nespotColorCounter++;
                        }
                    }
                    // if number of spot colors greater than 27, then show error
                    if (nespotColorCounter > 27)
                    {
                        // Exactly 27 spot channels passes; 28 or more adds the error.
                        AddErrorValidationResult(Properties.Resources.ErrMsg_RipProperties_NumberOfSpotColorsShouldNotBeLargerThen27,
                                image, ref valRes);
                    }
                }
            }

            // The descreening comparisons run only for a print profile used with a dot proof. The
            // RIP channels are compared against the profile's output parameters, and any mismatch
            // adds only a Warning under the Descreening group.
            if (image.ColorProcess.TypeOfProfile == ColorProcessing.ProfileType.Print  && image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
            {
                ColorProcessing.ProfileCOMInfo oPrintProfileInfo = Helpers.ImageTool.ExtractProfileInfo(image.ColorProcess);

                
                // A zero imagesetter resolution in the profile skips the resolution comparison.
                if (oPrintProfileInfo.OutParams.ImageSetterResolution != 0d)
                {
                    // Only the first RIP channel's resolution is compared against the profile.
                    if (image.RipProperties.RipChannels.Count > 0
                        && Comparer.IsNotEqual(image.RipProperties.RipChannels[0].Resolution, oPrintProfileInfo.OutParams.ImageSetterResolution))
                    {
                        ChannelDescreeningError<IJobElement> descreeningError = new ChannelDescreeningError<IJobElement>(image);
                        descreeningError.Rank = MsgRank.Warning;
                        descreeningError.GroupID = UpdateGroup.Descreening;
                        descreeningError.Description = Properties.Resources.MJMValidationWarningMessage_ScreenResolutionDoesNotMatchRIP;
                        valRes.errors.Add(descreeningError);
                    }
                }

                foreach (IScreenSetChannel channel in image.RipProperties.RipChannels)
                {
                    // Channels are matched to profile inks by name, ignoring case; a channel with
                    // no matching ink is not compared.
                    ColorProcessing.ProfileCOMInfo.OutputParams.SourceInk sourceInk = oPrintProfileInfo.OutParams.SourceInks.FirstOrDefault(x => x.InkName.Equals(channel.ChannelName, StringComparison.InvariantCultureIgnoreCase));
                    if (sourceInk != null)
                    {
                        // The tolerance is 0.5 degrees; for example, 45 against 45.4 passes and 45
                        // against 46 warns.
                        if (Math.Abs(channel.ScreenAngle - sourceInk.ScreenAngle) > 0.5)
                        {
                            ChannelDescreeningError<IJobElement> descreeningError = new ChannelDescreeningError<IJobElement>(image);
                            descreeningError.Rank = MsgRank.Warning;
                            descreeningError.GroupID = UpdateGroup.Descreening;
                            descreeningError.Description = Properties.Resources.MJMValidationWarningMessage_ScreenAngleDoesNotMatchRIP;
                            valRes.errors.Add(descreeningError);
                        }

                        // The ruling is converted to lpi first, so the comparison works for any
                        // screen frequency unit.
                        double channelRulingLPI = UnitConverter.Convert(channel.ScreenFrequency, channel.Unit, BasicTypes.ScreenSizeUnit.lpi);
                        // The tolerance is 10 percent of the channel ruling; for example, 150 lpi
                        // allows a difference of up to 15, so 170 warns and 160 does not.
                        if (Math.Abs(channelRulingLPI - sourceInk.ScreenRuling) > 0.1 * channelRulingLPI)
                        {
                            ChannelDescreeningError<IJobElement> descreeningError = new ChannelDescreeningError<IJobElement>(image);
                            descreeningError.Rank = MsgRank.Warning;
                            descreeningError.GroupID = UpdateGroup.Descreening;
                            descreeningError.Description = Properties.Resources.MJMValidationWarningMessage_ScreenRulingDoesNotMatchRIP;
                            valRes.errors.Add(descreeningError);
                        }
                    }
                }
            }

            // Success is returned even when messages were added; callers read the findings from
            // valRes.
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion
    }
    #region Private validator errors
    /// <summary>
    /// Holds information about a strips error
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable()]
    class StripsError<T> : ErrorBase<T> where T : QUARORIO.Caching.Interfaces.IElement
    {
        /// <summary>
        /// Every instance gets the StripsDefinition group, Error rank, priority 1 and the same
        /// fixed description, whatever the item.
        /// </summary>
        public StripsError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.StripsDefinition;
            _msgRank = MsgRank.Error;
            _description = "Please check strips!";
            _priority = 1;
            _item = item;
        }
    }
    #endregion
}
