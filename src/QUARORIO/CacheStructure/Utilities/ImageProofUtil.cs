/*
 * Checks whether the channels of an image match the colour channels of the proof profile that its
 * colour process uses. MCIccChannelsFoundInMXN picks the dot-proof or contone profile, loads its
 * data through the shared profile-info wrapper, and builds the profile's channel list through the
 * job tree accessor. It then compares image channels against the profile by print order and by
 * name. It returns true when every counted image channel has a name match in the profile channel
 * list, and reports name mismatches, missing print orders and disabled matched channels through
 * out parameters.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;

namespace QUARORIO.CacheStructure.Utilities
{
    internal class ImageProofUtil
    {
        /// <summary>
        /// Stateful wrapper: GetProfileInfo fills OutParams, so OutParams must be read only after
        /// that call, and it holds the last profile queried by this instance.
        /// </summary>
        private ProfileCOMInfo _proofProfileInfo;
        private IJobTreeAccessor _jobAccessor;

        #region Constructors
        public ImageProofUtil()
        {
            _proofProfileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            _jobAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
        }
        #endregion

        #region Public methods
        public bool MCIccChannelsFoundInMXN(IImage image, bool isCreateProfileOnlyForMultiICCChannels, out int micMatchDisableCount, 
                                               out List<String> colorsNameMismatchInProfileAtCurrentPO,
                                               out List<String> colorsNotFoundInProfileAtCurrentPO)
        {
            bool isMCIccFound = false;

            colorsNameMismatchInProfileAtCurrentPO = new List<string>();
            colorsNotFoundInProfileAtCurrentPO = new List<string>();

            IMXN muxableColorProcess = image.ColorProcess.UsedProfile as IMXN;
            string profile;
            // Dot proofs are checked against the dot-proof profile, and any other proof type
            // against the contone profile.
            if (image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
            {
                profile = muxableColorProcess.DotProofProfile;
            }
            else
            {
                profile = muxableColorProcess.ContoneProfile;
            }

            int nrOfMCICCChannels = 0;
            int nrOfMCICCInMxn = 0;
            micMatchDisableCount = 0;

            // If the profile can't be read or its data is invalid, no channel is counted, both
            // counters stay zero and the method returns true with empty lists.
            if (_proofProfileInfo.GetProfileInfo(profile) && _proofProfileInfo.OutParams != null && _proofProfileInfo.OutParams.IsValid)
            {
                IList<IChannel> channelCollection;
                _jobAccessor.CreateProofProfileChannelCollection(_proofProfileInfo.OutParams, out channelCollection);

                IDictionary<int, string> profileColorsCollection = _proofProfileInfo.OutParams.ProfileColorsCollection;

                if (channelCollection != null)
                {
                    List<string> matchedNameProfileChannelNames = new List<string>();
                    foreach (IChannel imageChannel in image.Channels)
                    {
                        // With the flag set, only Multi ICC channels are considered; with it
                        // cleared, every image channel is counted.
                        if (!isCreateProfileOnlyForMultiICCChannels || imageChannel.ColorDefinition.IsMultiICC)
                        {
                            nrOfMCICCChannels++;

                            // The profile's colour table is keyed by print order, so the image
                            // name at that print order is compared case-insensitively after
                            // stripping the Multi ICC prefix; reported names are upper-cased.
                            string imageMCICC = imageChannel.ColorDefinition.ColorName.Replace("Multi ICC: ", string.Empty).Trim();
                            string profileMCICC = "";
                            if (profileColorsCollection.TryGetValue(imageChannel.ColorDefinition.PrintOrder, out profileMCICC))
                            {
                                if(imageMCICC.ToUpper() != profileMCICC.ToUpper())
                                { 
                                    colorsNameMismatchInProfileAtCurrentPO.Add(imageMCICC.ToUpper());
                                }
                            }
                            else
                            {
                                colorsNotFoundInProfileAtCurrentPO.Add(imageMCICC.ToUpper());
                            }

                            foreach (IChannel profileIccColor in channelCollection)
                            {
                                // This match uses the full colour name, prefix included, and stops
                                // at the first matching profile channel, so each image channel
                                // counts at most once. Example: three counted channels with two
                                // matches give 3 != 2 and a false result.
                                if (profileIccColor.ChannelName.ToUpper() == imageChannel.ColorDefinition.ColorName.ToUpper())
                                {
                                    matchedNameProfileChannelNames.Add(profileIccColor.ChannelName);
                                    nrOfMCICCInMxn++;

                                    if (!imageChannel.Enabled)
                                    {
                                        micMatchDisableCount = micMatchDisableCount + 1;
                                    }
                                    
                                    break;
                                }
                            }
                        }
                    }                    
                }
            }
            if (nrOfMCICCChannels == nrOfMCICCInMxn)
            {
                isMCIccFound = true;
            }
            return isMCIccFound;
        }
        #endregion
    }
}
