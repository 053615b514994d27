/*
 * Checks whether the channels of a frame's 1-bit image can be descreened, and records what it
 * finds as errors and warnings on a validation result. Validate takes the frame's first image
 * child and adds a result entry for it to the caller's list. For 1-bit images only, it then hands
 * that entry to ScreeningChannelValidation, which appends its findings to it. Validate also
 * replaces _profileInfo with profile info extracted from the image's color process, and the
 * dot-proof checks read that value later. Missing or unsuitable channel screens end the check
 * after one error, while spacing, resolution and ink mismatches only add warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
    internal class ChannelDescreeningValidator : ValidatorBase<ChannelDescreeningValidator>, IValidator<IJobElement>
    {
        /// <summary>
        /// Profile info for the image being checked. The instance made in the constructor is
        /// replaced in every Validate call that reaches an image, and the dot-proof checks read the
        /// replaced value.
        /// </summary>
        ProfileCOMInfo _profileInfo;
        public ChannelDescreeningValidator(IValidationSystem cpSystem) : base(cpSystem)
        {
            _profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
        }

        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            IFrame element = jobElement as IFrame;
            // Non-frame elements pass without adding any result entry.
            if (element == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            IImage image = null;
            IJobElement jobElementImage = null;

            // Only the first image child is checked, and any later image children are ignored.
            foreach (IJobElement child in element.ReadOnlyChildsList)
            {
                image = child as IImage;
                if (image != null)
                {
                    jobElementImage = child;
                    break;
                }
            }

            if (image == null || jobElementImage == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }


            _profileInfo = ImageTool.ExtractProfileInfo(image.ColorProcess);

            // The entry is added before the bit-depth check, so every frame with an image gets
            // one, and a non-1-bit image leaves it without errors.
            IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(image, UpdateGroup.DeviceErrors);
            valResults.Add(valRes);

            //Validation only for 1-bit images
            if (image.SourceImageDescription.BitsPerChannel != 1)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            // Findings are appended to valRes.errors rather than reported through the returned
            // result.
            IQuarorioResult result = ScreeningChannelValidation(image,ref valRes );
            if (!result.Succeeded)
            {
                return result;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.file; }
        }

        private IQuarorioResult ScreeningChannelValidation(IImage image, ref IValidatorResult<IJobElement> valRes)
        {
            //all channels have to be defined, otherwise descreening is impossible
            foreach (IChannel channel in image.Channels)
            {
                // This pass must come first because the later loops dereference ScreenInfo for
                // every channel; the first channel without one adds a single error and ends the
                // check.
                if (channel.ScreenInfo == null)
                {
                    ChannelDescreeningError<IJobElement> error = new ChannelDescreeningError<IJobElement>(image);

                    error.Rank = MsgRank.Error;
                    error.GroupID = UpdateGroup.DeviceErrors;
                    error.Description = string.Format(Resources.ErrorMsg_Descreening_InvalidChannels);

                    valRes.errors.Add(error);
                    return QuarorioResultFactory.GetSuccess();
                }
            }

            //there should be no undefined screen and no spot/pantone/bridge/cmyk channel without FM screening
            foreach (IChannel channel in image.Channels)
            {
                // The first offending channel adds one error and returns, which also skips all the
                // warning checks below.
                if (channel.ScreenInfo.ScreenType == ScreenState.ScreenUndef || IsProcessingNonScreen(channel.ColorDefinition.ChannelColor, channel.ScreenInfo.ScreenType ))
                {
                    ChannelDescreeningError<IJobElement> error = new ChannelDescreeningError<IJobElement>(image);

                    error.Rank = MsgRank.Error;
                    error.GroupID = UpdateGroup.DeviceErrors;
                    error.Description = string.Format(Resources.ErrorMsg_Descreening_InvalidChannels);

                    valRes.errors.Add(error);
                    return QuarorioResultFactory.GetSuccess();
                }
            }

            List<double> minAngleTolerance = new List<double>();
            List<double> maxAngleTolerance = new List<double>();

            List<double> minSizeTolerance = new List<double>();
            List<double> maxSizeTolerance = new List<double>();

            //set defined tolerance for screen types
            //tolerance is max +-10.0° angle and +-15% screen size
            foreach (IChannel channel in image.Channels)
            {
                // The lists are filled in channel enumeration order, so index j in the comparison
                // loop below refers to the j-th channel.
                minAngleTolerance.Add(channel.ScreenInfo.ScreenAngle - 10);
                maxAngleTolerance.Add(channel.ScreenInfo.ScreenAngle + 10);
                double freq = channel.ScreenInfo.ScreenFreq;
                if (channel.ScreenInfo.FreqUnit == ScreenSizeUnit.lpi)
                {
                    // Converts lines per inch to lines per cm, and other units are used unchanged;
                    // for example, 150 lpi becomes about 59.06, giving a size band of about 50.20
                    // to 67.91.
                    freq = freq / 2.54;
                }
                minSizeTolerance.Add(freq - (freq * .15));
                maxSizeTolerance.Add(freq + (freq * .15));
            }

            // i tracks the outer channel's position so that a channel is never compared with its
            // own band; this relies on Channels enumerating in the same order on each pass.
            int i = 0;

            bool minMaxAngleIsNotCorrect = false;
            bool minMaxScreenSizeIsNotCorrect = false;

            foreach (IChannel channel in image.Channels)
            {
                for (int j = 0; j < minAngleTolerance.Count; j++)
                {
                    if (i != j)
                    {
                        // Flags channels whose angles lie within 10 degrees of each other; for
                        // example, 15 degrees falls inside the 10 to 30 band of a 20-degree
                        // channel.
                        if (channel.ScreenInfo.ScreenAngle >= minAngleTolerance[j] && channel.ScreenInfo.ScreenAngle <= maxAngleTolerance[j])
                        {
                            minMaxAngleIsNotCorrect = true;
                        }

                        double freq = channel.ScreenInfo.ScreenFreq;
                        if (channel.ScreenInfo.FreqUnit == ScreenSizeUnit.lpi)
                        {
                            freq = freq / 2.54;
                        }
                        // Flags a channel whose frequency lies outside another channel's ±15%
                        // band; for example, 175 lpi (about 68.90) exceeds the upper limit of
                        // about 67.91 for 150 lpi.
                        if (freq < minSizeTolerance[j] || freq > maxSizeTolerance[j])
                        {
                            minMaxScreenSizeIsNotCorrect = true;
                        }
                    }
                }
                i++;
            }

            // Each flag yields at most one warning, however many channel pairs set it.
            if (minMaxAngleIsNotCorrect)
            {
                ChannelDescreeningError<IJobElement> error = new ChannelDescreeningError<IJobElement>(image);

                error.Rank = MsgRank.Warning;
                error.GroupID = UpdateGroup.DeviceErrors;
                error.Description = string.Format(Resources.WarnMsg_Descreening_Angle);

                valRes.errors.Add(error);
            }

            if (minMaxScreenSizeIsNotCorrect)
            {
                ChannelDescreeningError<IJobElement> error = new ChannelDescreeningError<IJobElement>(image);

                error.Rank = MsgRank.Warning;
                error.GroupID = UpdateGroup.DeviceErrors;
                error.Description = string.Format(Resources.WarnMsg_Descreening_ScreenSize);

                valRes.errors.Add(error);
            }



            //check if screen resolution is correct
            if (image.ColorProcess.TypeOfProfile == ProfileType.OUT && image.ColorProcess.ProofType == (int)OneBitProofType.DotProof)
            {
                // Read from the profile info that Validate set from this image's color process.
                var profileInfo = _profileInfo.OutParams;

                // A resolution of 0 skips this comparison; otherwise the image's X resolution,
                // converted to dpi, must equal it exactly.
                if (profileInfo.ImageSetterResolution != 0)
                {
                    if (UnitConverter.Convert(image.SourceImageDescription.ResolutionX, image.SourceImageDescription.ResolutionUnitX, ResolutionUnit.dpi) != profileInfo.ImageSetterResolution)
                    {
                        var error = new ChannelDescreeningError<IJobElement>(image)
                        {
                            Rank = MsgRank.Warning,
                            GroupID = UpdateGroup.DeviceErrors,
                            Description = string.Format(Resources.MJMValidationWarningMessage_ScreenResolutionDoesNotMatch, UnitConverter.Convert(image.SourceImageDescription.ResolutionX, image.SourceImageDescription.ResolutionUnitX, ResolutionUnit.dpi), profileInfo.ImageSetterResolution),
                        };

                        valRes.errors.Add(error);
                    }
                }

                foreach (var channel in image.Channels)
                {
                    // Inks are matched to channels by MultiICCName, ignoring case, and channels
                    // with no matching ink get none of the checks below.
                    var sourceInk = profileInfo.SourceInks.FirstOrDefault(x => x.InkName.Equals(channel.ColorDefinition.MultiICCName, StringComparison.InvariantCultureIgnoreCase));

                    if (sourceInk != null)
                    {
                        // Angles may differ by at most 0.5 degrees.
                        if (Math.Abs(channel.ScreenInfo.ScreenAngle - sourceInk.ScreenAngle) > 0.5)
                        {
                            var error = new ChannelDescreeningError<IJobElement>(image)
                            {
                                Rank = MsgRank.Warning,
                                GroupID = UpdateGroup.DeviceErrors,
                                Description = string.Format(Resources.MJMValidationWarningMessage_ScreenAngleDoesNotMatch, channel.ColorDefinition.ColorName),
                            };

                            valRes.errors.Add(error);
                        }

                        double screenRuling = UnitConverter.Convert(channel.ScreenInfo.ScreenFreq, channel.ScreenInfo.FreqUnit, ScreenSizeUnit.lpi);

                        // The allowed difference is 10% of the channel's ruling in lpi; for
                        // example, 150 lpi against an ink ruling of 133 differs by 17, which is
                        // above 15, so a warning is added.
                        if (Math.Abs(screenRuling - sourceInk.ScreenRuling) > 0.1 * screenRuling)
                        {
                            var error = new ChannelDescreeningError<IJobElement>(image)
                            {
                                Rank = MsgRank.Warning,
                                GroupID = UpdateGroup.DeviceErrors,
                                Description = string.Format(Resources.MJMValidationWarningMessage_ScreenRulingDoesNotMatch, channel.ColorDefinition.ColorName),
                            };

                            valRes.errors.Add(error);
                        }

                        // The channel's screen type must equal the ink's usage value.
                        if (channel.ScreenInfo.ScreenType != sourceInk.InkUsage)
                        {
                            var error = new ChannelDescreeningError<IJobElement>(image)
                            {
                                Rank = MsgRank.Warning,
                                GroupID = UpdateGroup.DeviceErrors,
                                Description = string.Format(Resources.MJMValidationWarningMessage_InkDoesNotMatch, channel.ColorDefinition.ColorName),
                            };

                            valRes.errors.Add(error);
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns true for Pantone, Spot, Bridge and CMYK channels that are not FM-screened; every
        /// other channel type returns false whatever its screen.
        /// </summary>
        private bool IsProcessingNonScreen(ChannelType channelType, ScreenState screenState)
        {
            if ((channelType == ChannelType.Pantone || channelType == ChannelType.Spot || channelType == ChannelType.Bridge
                || channelType == ChannelType.CMYK) && screenState != ScreenState.ScreenFM)
            {
                return true;
            }

            return false;
        }
    }
}
