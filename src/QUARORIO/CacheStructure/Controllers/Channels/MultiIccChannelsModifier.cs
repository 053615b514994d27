/*
 * Picks an input profile file name from an image's color process and marks the image channels that
 * match colors of a multi-colorant or mxn profile. Each of the three ModifyImageChannels overloads
 * chooses a profile name and standard type in its own way. Apart from the Standard branch and the
 * early exits of the second overload, they end in ModifyImageChannelsForMultiICCColorProof. That
 * method reads the profile through a ProfileCOMInfo built from the interop.
 * MapImageChannelsToICCProfileChannels then builds two lookups indexed by channel position.
 * ModifyJobElementsChannelsForMultiChannelICCProfileLUT applies them as a "Multi ICC: " prefix,
 * the CH_MultiICC type and a print order. Both lookups use the enumeration order of the channel
 * collection, so that order must not change between the two calls.
 */
namespace QUARORIO.CacheStructure.Controllers.Channels
{
    using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using QUARORIO.BasicTypes.Types;
    using QUARORIO.Caching.Interfaces;
    using QUARORIO.Caching.JobElements;
    using QUARORIO.CP.Channels;
    using QUARORIO.CP.Channels.Model;
    using QUARORIO.CPInterop;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.Classes;
    using QUARORIO.CPTypes.ColorProcessing;
    using QUARORIO.CPTypes.Interfaces;
    using QUARORIO.CPTypes.StaticFct;
    using QUARORIO.CPTypes.System;
    using QUARORIO.CPTypes.Types;
    using QUARORIO.Localized.Resources.Properties;
    using QUARORIO.CacheStructure.Utilities;

    #endregion

    /// <summary>
    /// Modify channels according to info from icc profile
    /// </summary>
    internal static class MultiIccChannelsModifier
    {
        #region mxn

        /// <summary>
        /// Modify image channels
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="channelMapping">The channel mapping.</param>
        /// <param name="interop">The interop.</param>
        internal static void ModifyImageChannels(IImage image, IChannelMappingProvider channelMapping, IInterop interop)
        {
            // When this stays empty, as it does for Standard and unknown profile types, the final
            // call only removes existing "Multi ICC: " prefixes.
            string iccProfileFileName = string.Empty;
            // Starts from the image's own standard definition; only the mxn branch overrides it.
            var standardType = image.ColorProcess.TypeOfStandardDefinition;

            switch (image.ColorProcess.TypeOfProfile)
            {
                case ProfileType.ICCProfile:
                    var icc = image.ColorProcess.UsedProfile as IICC;
                    iccProfileFileName = icc.InputProfile;
                    break;

                case ProfileType.MxnProfile:
                    var mxn = image.ColorProcess.UsedProfile as IMXN;

                    // preference is dot proof if proof
                    if (!string.IsNullOrEmpty(mxn.DotProofProfile) && image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
                    {
                        // The dot-proof profile wins only when it is set and the image's proof
                        // type is DotProof.
                        iccProfileFileName = mxn.DotProofProfile;
                    }
                    else
                    {
                        // Otherwise the contone profile is used, falling back to the dot-proof
                        // profile when contone is empty. Example: contone "", dot proof "d.icc",
                        // proof type not DotProof gives "d.icc".
                        iccProfileFileName = mxn.ContoneProfile;
                        if (string.IsNullOrEmpty(iccProfileFileName))
                        {
                            if (!string.IsNullOrEmpty(mxn.DotProofProfile))
                            {
                                iccProfileFileName = mxn.DotProofProfile;
                            }
                        }
                    }

                    // Forcing ISO12647 matters later: under this standard the channel mapping
                    // provider can exclude channels from being marked.
                    standardType = StandardType.ISO12647;
                    break;

                case ProfileType.Standard:
                    break;

                default:
                    break;
            }

            // Runs for every profile type, so prefixes are cleared even when no profile was
            // chosen.
            ModifyImageChannelsForMultiICCColorProof(
                iccProfileFileName,
                image.Channels,
                interop,
                channelMapping,
                standardType);
        }

        /// <summary>
        /// Modify image channels
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="interop">The interop.</param>
        internal static void ModifyImageChannels(IImage image, IInterop interop)
        {
            // Unlike the first overload, this one creates its own mapping provider instead of
            // receiving one.
            var channelMapping = QUARORIO.CacheStructure.Image.Channel.ChannelMappingProvider.Create();

            switch (image.ColorProcess.TypeOfProfile)
            {
                    // proof with device default
                case ProfileType.Standard:

                    // Standard profiles never reach the profile lookup, so any existing "Multi
                    // ICC: " prefixes are left in place on this path.
                    var cs = ColorspaceFromChannels.GetColorSpace(image.Channels, true);
                    if (cs == ColorSpace.CS_DeviceN)
                    {
                        // uncheck all draw boxes
                        foreach (var channel in image.Channels)
                        {
                            // For a DeviceN image every channel other than cyan, magenta and
                            // yellow is disabled, black included. Example: C, M, Y, K, Orange
                            // leaves only C, M, Y enabled. No channel is re-enabled here.
                            if (channel.ColorDefinition.ChannelColor != ChannelType.CH_CMYK_cyan &&
                                channel.ColorDefinition.ChannelColor != ChannelType.CH_CMYK_magenta &&
                                channel.ColorDefinition.ChannelColor != ChannelType.CH_CMYK_yellow)
                            {
                                channel.Enabled = false;
                            }
                        }
                    }

                    break;

                    // Monitor or device proofing with ICC profile
                case ProfileType.ICCProfile:
                    var icc = image.ColorProcess.UsedProfile as IICC;
                    // An ICC profile without an input profile falls through to break and changes
                    // nothing, not even the prefixes, unlike the first overload.
                    if (!string.IsNullOrEmpty(icc.InputProfile))
                    {
                        ModifyImageChannelsForMultiICCColorProof(
                        icc.InputProfile,
                        image.Channels,
                        interop,
                        channelMapping,
                        StandardType.ICC);

                        // Ends the method; a break here would have the same effect.
                        return;
                    }
                    break;

                    // Device proofing with ICM-Set
                case ProfileType.MxnProfile:
                    var mxn = image.ColorProcess.UsedProfile as IMXN;
                    // The dot-proof name is used whenever the proof type is DotProof or contone is
                    // empty, even if the dot-proof name itself is empty. In that case only prefix
                    // removal happens. The first overload would fall back to contone in this case.
                    if (image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof || string.IsNullOrEmpty(mxn.ContoneProfile))
                    {
                        ModifyImageChannelsForMultiICCColorProof(
                        mxn.DotProofProfile,
                        image.Channels,
                        interop,
                        channelMapping,
                        StandardType.ISO12647);
                    }
                    else
                    {
                        ModifyImageChannelsForMultiICCColorProof(
                        mxn.ContoneProfile,
                        image.Channels,
                        interop,
                        channelMapping,
                        StandardType.ISO12647);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Modify image channels
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="channelMapping">The channel mapping.</param>
        /// <param name="interop">The interop.</param>
        /// <param name="printerICC">printer icc file name</param>
        /// <returns>icc file name</returns>
        internal static string ModifyImageChannels(IImage image, IChannelMappingProvider channelMapping, IInterop interop, string printerICC)
        {
            // Also writes printerICC into the profile's OutputProfile as a side effect, and
            // returns the chosen input profile name (empty if none).
            string iccProfileFileName = string.Empty;
            var standardType = image.ColorProcess.TypeOfStandardDefinition;
            // The try covers only profile selection. An exception is logged and processing
            // continues with whatever name had been set by then.
            try
            {
                switch (image.ColorProcess.TypeOfProfile)
                {
                    case ProfileType.ICCProfile:
                        var icc = image.ColorProcess.UsedProfile as IICC;
                        // OutputProfile is assigned before the input profile is checked, so it is
                        // set even when InputProfile is empty.
                        icc.OutputProfile = printerICC;
                        if (!string.IsNullOrEmpty(icc.InputProfile))
                        {
                            iccProfileFileName = icc.InputProfile;
                        }
                        break;

                    case ProfileType.MxnProfile:
                        var mxn = image.ColorProcess.UsedProfile as IMXN;
                        mxn.OutputProfile = printerICC;

                        // preference is dot proof
                        if (!string.IsNullOrEmpty(mxn.DotProofProfile))
                        {
                            iccProfileFileName = mxn.DotProofProfile;
                        }
                        else
                        {
                            iccProfileFileName = mxn.ContoneProfile;
                        }

                        standardType = StandardType.ISO12647;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }

            // Runs even after a logged exception, possibly with an empty name, which only clears
            // prefixes.
            ModifyImageChannelsForMultiICCColorProof(iccProfileFileName, image.Channels, interop, channelMapping, standardType);
            return iccProfileFileName;
        }

        /// <summary>
        /// Shared end point of the overloads. It clears old prefixes and re-marks channels only
        /// when the named profile is multi-colorant or mxn.
        /// </summary>
        private static void ModifyImageChannelsForMultiICCColorProof(string iccProfileFileName, IEnumerable<IChannel> jobElementsChannelCollection, IInterop interop, IChannelMappingProvider channelMapping, StandardType standardType)
        {
            // No profile means no channel can be marked, so old marks are removed and nothing else
            // is done.
            if (string.IsNullOrEmpty(iccProfileFileName))
            {
                RemoveMultiICCFlagString(ref jobElementsChannelCollection);
                return;
            }

            // Throws NullReferenceException when the interop, its HFTools or a wrapper factory is
            // null.
            var profileContext = ProfileComInfoContext(interop);

            // get profile info
            if (!profileContext.GetProfileInfo(iccProfileFileName) || profileContext.OutParams == null || !profileContext.OutParams.IsValid || profileContext.OutParams.IccInfo == null)
            {
                // When the profile info can't be read, channels keep their current names, types
                // and print orders, including any old prefixes.
                return;
            }

            // Prefixes are removed before the type check. A profile that turns out not to be
            // multi-colorant therefore leaves all channels unmarked.
            RemoveMultiICCFlagString(ref jobElementsChannelCollection);

            // Continues only for an mxn profile, or for a non-Standard profile whose color space
            // is csMulti.
            if ((profileContext.OutParams.TypeOfProfile == ProfileType.Standard ||
                profileContext.OutParams.IccInfo == null || profileContext.OutParams.IccInfo.CS != ColorSpace.csMulti) &&
                !profileContext.OutParams.IccInfo.IsMxn)
            {
                return;
            }

            IDictionary<int, IList<int>> imageToIccChannelMapping;
            List<string> imageChannelsToIccChannelsLUT;

            // The bool result is ignored. If mapping stops early, the name list ends at the
            // failing channel, and the modifier's count check skips every later channel.
            MapImageChannelsToICCProfileChannels(jobElementsChannelCollection, profileContext.OutParams.IccInfo.ICCInputColorsCollection, out imageToIccChannelMapping, out imageChannelsToIccChannelsLUT);

            ModifyJobElementsChannelsForMultiChannelICCProfileLUT(
                                                                imageChannelsToIccChannelsLUT,
                                                                imageToIccChannelMapping,
                                                                jobElementsChannelCollection,
                                                                channelMapping,
                                                                standardType);
        }

        /// <summary>
        /// The ref parameter is never reassigned; the channels are changed in place.
        /// </summary>
        private static void RemoveMultiICCFlagString(ref IEnumerable<IChannel> jobElementsChannels)
        {
            // Matching is case-sensitive here. Replace removes every occurrence, not only the
            // leading one. Example: "Multi ICC: Orange" becomes "Orange".
            string multiIccStringFlag = "Multi ICC: ";
            foreach (var channel in jobElementsChannels)
            {
                if (channel.ChannelName.StartsWith(multiIccStringFlag))
                {
                    channel.ChannelName = channel.ChannelName.Replace(multiIccStringFlag, string.Empty);
                }

                if (channel.ColorDefinition.ColorName.StartsWith(multiIccStringFlag))
                {
                    channel.ColorDefinition.ColorName = channel.ColorDefinition.ColorName.Replace(multiIccStringFlag, string.Empty);
                }
            }
        }

        /// <summary>
        /// Retrieve the profile COM info
        /// </summary>
        private static ProfileCOMInfo ProfileComInfoContext(IInterop _interop)
        {
            if (_interop == null)
            {
                throw new NullReferenceException();
            }

            if (_interop.HFTools == null)
            {
                throw new NullReferenceException();
            }

            // interopWrapperFactory
            IInteropWrapperFactory interopWrapperFactory = QUARORIO.CPTypes.WrapperFactoryInstance.CreateFactory(null, _interop.HFTools);
            if (interopWrapperFactory == null)
            {
                throw new NullReferenceException();
            }

            //// wrapperFactorySingleton
            QUARORIO.CPTypes.IWrapperFactory wrapperFactorySingleton = QUARORIO.CPTypes.WrapperFactorySingleton.CreateFactory(interopWrapperFactory);
            if (wrapperFactorySingleton == null)
            {
                throw new NullReferenceException();
            }

            //// profileComInfo
            ProfileCOMInfo profileComInfo = wrapperFactorySingleton.CreateProfileCOMInfo();
            // A null result from the factory is replaced by a ProfileCOMInfo built with null, so
            // the caller always gets an object to call GetProfileInfo on.
            if (profileComInfo == null)
            {
                profileComInfo = new ProfileCOMInfo(null);
            }

            return profileComInfo;
        }

        /// <summary>
        /// Modify job elements channels
        /// </summary>
        /// <param name="jobElementsChannelsToICCChannelsLUT">list of channel names of jobElementsChannels</param>
        /// <param name="imageChannelsToICCChannelsLUT">Mapping</param>
        /// <param name="jobElementsChannels">The job elements channels.</param>
        /// <param name="channelMapping">The channel mapping.</param>
        /// <param name="standardType">standardType</param>
        private static void ModifyJobElementsChannelsForMultiChannelICCProfileLUT(
            List<string> jobElementsChannelsToICCChannelsLUT,
            IDictionary<int, IList<int>> imageChannelsToICCChannelsLUT,
            IEnumerable<IChannel> jobElementsChannels,
            IChannelMappingProvider channelMapping,
            StandardType standardType)
        {
            string multiIccStringFlag = "Multi ICC: ";

            // Starts at -1 and is incremented first, so it equals the zero-based position used as
            // index by MapImageChannelsToICCProfileChannels.
            int channelNr = -1;

            foreach (IChannel channel in jobElementsChannels)
            {
                channelNr++;

                // Channels with no matched profile color, or beyond the mapped range, are left as
                // they are.
                if (channelNr >= jobElementsChannelsToICCChannelsLUT.Count || string.IsNullOrEmpty(jobElementsChannelsToICCChannelsLUT[channelNr]))
                {
                    continue;
                }

                // Under ISO12647, channels for which the mapping provider returns true from
                // PreventSearchingOnOpenColorServer are not marked. Under other standards every
                // matched channel is.
                if (!(standardType == StandardType.ISO12647 && channelMapping.PreventSearchingOnOpenColorServer(channel.ChannelName)))
                {
                    // The case-insensitive check keeps the prefix from being added twice.
                    if (!channel.ChannelName.ToLower().StartsWith(multiIccStringFlag.ToLower()))
                    {
                        channel.ChannelName = multiIccStringFlag + channel.ChannelName;
                    }
                    
                    var desiredColorName = string.Empty;
                    var channelRedefinition = false;
                    // A color name without the prefix means the channel is being marked for the
                    // first time (channelRedefinition). An already marked name has its prefix
                    // stripped, case-sensitively, to recover the plain color name.
                    if (!channel.ColorDefinition.ColorName.ToLower().StartsWith(multiIccStringFlag.ToLower()))
                    {
                        desiredColorName = channel.ColorDefinition.ColorName;
                        channelRedefinition = true;
                    }
                    else
                    {
                        desiredColorName = channel.ColorDefinition.ColorName.Replace(multiIccStringFlag, string.Empty);
                    }

                    // The type is derived from the plain color name, defaulting to CH_MultiICC
                    // when the name is not recognized.
                    ChannelType channelType = ChannelDefinitionHelper.GetChannelType(desiredColorName, ChannelType.CH_MultiICC);

                    // Don`t support CheckDefinitionCmyk, Just make the channel to have the same type as the Plate name
                    if (channelType == ChannelType.CH_CMYK_yellow || channelType == ChannelType.CH_CMYK_magenta || channelType == ChannelType.CH_CMYK_cyan)
                    {
                        // Cyan, magenta and yellow become CH_MultiICC; black and all other
                        // detected types are kept.
                        channelType = ChannelType.CH_MultiICC;
                    }

                    // For channels that were already marked, this is the final type.
                    channel.ColorDefinition.ChannelColor = channelType;
                    if (channelRedefinition)
                    {
                        // Newly marked channels take the matched profile color name, in the
                        // profile's own casing, and are forced to CH_MultiICC, overriding the type
                        // set above. Example: ColorName "orange" matched to "Orange" gives "Multi
                        // ICC: Orange". Their CxF definition is cleared.
                        channel.ColorDefinition.ColorName = multiIccStringFlag + jobElementsChannelsToICCChannelsLUT[channelNr];
                        channel.ColorDefinition.ChannelColor = ChannelType.CH_MultiICC;
                        channel.CxFColorDefinition = null;
                        try
                        {
                            // The indexer throws KeyNotFoundException if the position is missing;
                            // that is caught and logged below, leaving the print order unchanged.
                            var printOrders = imageChannelsToICCChannelsLUT[channelNr];
                            if (printOrders.Count > 0)
                            {
                                // The print order is the first profile key collected for this
                                // channel, in the enumeration order of the profile dictionary.
                                channel.ColorDefinition.PrintOrder = printOrders[0];
                            }
                        }
                        catch (Exception ex)
                        {
                            global::BasicTools.Logging.Logging.LogMessage("Inernal Message: Print Order of mxn/mxd cannot be set");
                            global::BasicTools.Logging.Logging.LogException(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// mapping channel 
        /// </summary>
        /// <param name="imageChannels">The image channels.</param>
        /// <param name="iccProfileChannels">The icc profile channels.</param>
        /// <param name="imageChannelsToICCChannelsLUT">The image channels TO ICC channels LUT.</param>
        /// <param name="imageChannelToIccMap">icc channels for image channels</param>
        /// <returns>bool</returns>
        internal static bool MapImageChannelsToICCProfileChannels(IEnumerable<IChannel> imageChannels, IDictionary<int, string> iccProfileChannels, out IDictionary<int, IList<int>> imageChannelsToICCChannelsLUT, out List<string> imageChannelToIccMap)
        {
            // For each image channel position, fills two outputs. imageChannelsToICCChannelsLUT
            // gets every matching profile key. imageChannelToIccMap gets the chosen profile color
            // name, or an empty string when nothing matched.
            imageChannelsToICCChannelsLUT = new Dictionary<int, IList<int>>();
            imageChannelToIccMap = new List<string>();
            string multiIccStringFlag = "Multi ICC: ".ToLower();
            int jobElementsChannelsNr = 0;

            foreach (IChannel jobChannel in imageChannels)
            {
                // The placeholder is added before any early return, so the list index always
                // equals the channel position.
                imageChannelToIccMap.Add(string.Empty);
                string channelType = jobChannel.ColorDefinition.ChannelTypeString;
                string redefriniedColorName = string.Empty;
                if (jobChannel.ColorDefinition != null && !string.IsNullOrEmpty(jobChannel.ColorDefinition.ColorName))
                {
                    redefriniedColorName = jobChannel.ColorDefinition.ColorName;
                }

                // The color name is preferred; the channel type string is used only when the color
                // name is empty.
                string JobChannelName = string.IsNullOrEmpty(redefriniedColorName) ? channelType : redefriniedColorName;
                // Returns false when a channel has neither a color name nor a type string. The
                // outputs then cover only the channels before it, plus an empty name entry for
                // this one.
                if (string.IsNullOrEmpty(JobChannelName))
                {
                    return false;
                }

                // Comparisons below are case-insensitive because both sides are lower-cased.
                JobChannelName = JobChannelName.ToLower();
                List<int> existingKeyForImageValue = new List<int>();

             
                foreach (KeyValuePair<int, string> iccChannel in iccProfileChannels)
                {
                    // Strips a lower-cased prefix so that "multi icc: orange" compares as
                    // "orange". Only the first iteration can change the name.
                    if (JobChannelName.StartsWith(multiIccStringFlag))
                    {
                        JobChannelName = JobChannelName.Replace(multiIccStringFlag, string.Empty);
                    }

                    string profileChannelName = iccChannel.Value.ToLower();

                    // Check DefineCMYK
                    if (jobChannel.ColorDefinition.ChannelColor == ChannelType.CH_MultiICC)
                    {
                        // Channels already typed CH_MultiICC need an exact match, a match after
                        // FormKD compatibility normalization, or a prefix or suffix alias match.
                        // Every match adds its key, and the last match sets the name.
                        if (profileChannelName == JobChannelName ||
                            profileChannelName.Normalize(NormalizationForm.FormKD) == JobChannelName.Normalize(NormalizationForm.FormKD) ||
                            ColorspaceFromChannels.TryToPreferSuffixContext(JobChannelName.ToLower(), profileChannelName) ||
                            ColorspaceFromChannels.SearchColorPrefixAlias(JobChannelName.ToLower(), profileChannelName) ||
                            ColorspaceFromChannels.SearchColorSuffixAlias(JobChannelName.ToLower(), profileChannelName))
                        {
                            existingKeyForImageValue.Add(iccChannel.Key);
                            imageChannelToIccMap[jobElementsChannelsNr] = iccChannel.Value;
                        }
                    }
                    else
                    {
                        // Other channels match by containment, e.g. job "cyan" is found in profile
                        // "process cyan". Each containing color adds its key.
                        if (profileChannelName.Contains(JobChannelName) ||
                            profileChannelName.Normalize(NormalizationForm.FormKD).Contains(
                                JobChannelName.Normalize(NormalizationForm.FormKD)))
                        {
                            existingKeyForImageValue.Add(iccChannel.Key);
                            // The name is taken from the first containing color, but any later
                            // exact or normalized-equal color replaces it.
                            if (profileChannelName == JobChannelName ||
                                profileChannelName.Normalize(NormalizationForm.FormKD) ==
                                JobChannelName.Normalize(NormalizationForm.FormKD) ||
                                string.IsNullOrEmpty(imageChannelToIccMap[jobElementsChannelsNr]))
                            {
                                imageChannelToIccMap[jobElementsChannelsNr] = iccChannel.Value;
                            }
                        }
                        else
                        {
                            // If the profile color equals the localized cyan, magenta, yellow or
                            // black resource text, it is replaced by the same resource read under
                            // the "en" culture. Containment is then tested again below.
                            if (profileChannelName == Resources.ChannelType_ch_cyan.ToLower())
                            {
                                var cultureInfo = Resources.Culture;
                                // Resources.Culture is shared static state; it is restored right
                                // after each read.
                                Resources.Culture = new System.Globalization.CultureInfo("en");
                                profileChannelName = Resources.ChannelType_ch_cyan.ToLower();
                                Resources.Culture = cultureInfo;
                            }
                            else
                            {
                                if (profileChannelName == Resources.ChannelType_ch_magenta.ToLower())
                                {
                                    var cultureInfo = Resources.Culture;
                                    Resources.Culture = new System.Globalization.CultureInfo("en");
                                    profileChannelName = Resources.ChannelType_ch_magenta.ToLower();
                                    Resources.Culture = cultureInfo;
                                }
                                else
                                {
                                    if (profileChannelName == Resources.ChannelType_ch_yellow.ToLower())
                                    {
                                        var cultureInfo = Resources.Culture;
                                        Resources.Culture = new System.Globalization.CultureInfo("en");
                                        profileChannelName = Resources.ChannelType_ch_yellow.ToLower();
                                        Resources.Culture = cultureInfo;
                                    }
                                    else
                                    {
                                        if (profileChannelName == Resources.ChannelType_ch_black.ToLower())
                                        {
                                            var cultureInfo = Resources.Culture;
                                            Resources.Culture = new System.Globalization.CultureInfo("en");
                                            profileChannelName = Resources.ChannelType_ch_black.ToLower();
                                            Resources.Culture = cultureInfo;
                                        }
                                    }
                                }
                            }
                            // Same containment and name rules as above, applied to the possibly
                            // replaced profile name.
                            if (profileChannelName.Contains(JobChannelName) ||
                            profileChannelName.Normalize(NormalizationForm.FormKD).Contains(JobChannelName.Normalize(NormalizationForm.FormKD)))
                            {
                                existingKeyForImageValue.Add(iccChannel.Key);
								if (profileChannelName == JobChannelName ||
                                profileChannelName.Normalize(NormalizationForm.FormKD) == JobChannelName.Normalize(NormalizationForm.FormKD) ||
                                string.IsNullOrEmpty(imageChannelToIccMap[jobElementsChannelsNr]))
                                {
                                    imageChannelToIccMap[jobElementsChannelsNr] = iccChannel.Value;
                                }
                            }
                        }
                    }
                }

                // Every processed position gets an entry, possibly an empty key list; positions
                // are unique, so Add can't hit a duplicate key.
                imageChannelsToICCChannelsLUT.Add(jobElementsChannelsNr, existingKeyForImageValue);

                jobElementsChannelsNr++;
            }

            // True only when every channel had a name to compare.
            return true;
        }
        #endregion
    }
}
