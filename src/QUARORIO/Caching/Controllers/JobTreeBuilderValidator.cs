using System;
using System.Diagnostics;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.Types;

namespace QUARORIO.Caching.Controllers
{
    public class JobTreeBuilderValidator
    {
        private readonly ProccessingParamsIDs _jobProccessingParameters;
        private readonly IWorkflowPools _iPools;
        private readonly CPInterop.IInterop _interop;

        public JobTreeBuilderValidator(ProccessingParamsIDs jobProccessingParameters, IWorkflowPools iPools, 
            CPInterop.IInterop interop)
        {
            _jobProccessingParameters = jobProccessingParameters;
            _iPools = iPools;
            _interop = interop;
        }

        /// <summary>
        /// Detects color space mismatches and errors in the job or strip stream
        /// </summary>
        /// <remarks>
        /// The actual implementation of the detection algorithms are encapsulated in:
        /// HasColorSpaceMismatchWithColorPreprocess
        /// HasColorSpaceMismatchWithStandard
        /// HasColorSpaceMismatchWithImage
        /// </remarks>
        /// <param name="strip"></param>
        /// <param name="image"></param>
        /// <param name="workflow"></param>
        /// <returns>true if error found, false otherwise</returns>
        public bool HasColorSpaceMismatch(IStrip strip, IImage image, IWorkflow workflow)
        {
            // Use first Color Preprocess setting available in search order
            if ((image.ColorPreprocess != null) && image.ColorPreprocess.InUse)
            {
                // Stops at first found color preprocess color space mismatch
                return HasColorSpaceMismatchWithColorPreprocess(strip, image.ColorPreprocess);
            }
            else if (workflow != null)
            {
                // The workflow check runs only when no colour preprocess is in use, so an active
                // prepress setting always takes priority over the workflow print condition.
                return HasColorSpaceMismatchWithWorkflow(strip, workflow, _interop);
            }
            //Standard, defined in "image element" only by XMP
            else if (image.ColorProcess.TypeOfProfile == CPTypes.ColorProcessing.ProfileType.OpenColor)
            {
                // An OpenColor image profile returns here, so the standard and plain image checks
                // below never run for it.
                return HasColorSpaceMismatchWithImageMxn(strip, image);
            }

            // Use the first Standard setting available in search order
            if (HasColorSpaceMismatchWithStandard(strip, _jobProccessingParameters.StandardDetailID, _iPools))
            {
                return true;
            }

            // Check image element
            if (HasColorSpaceMismatchWithImage(strip, image) == true)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Check the colorspace of standard against colorspace of strip
        /// </summary>
        /// <param name="strip"></param>
        /// <param name="standardDetailID"></param>
        /// <param name="iPools"></param>
        /// <returns>true if mismatch, false otherwise</returns>
        public bool HasColorSpaceMismatchWithStandard(IStrip strip, Guid standardDetailID, IWorkflowPools iPools)
        {
            // Device link strips are never compared with the standard and never count as a
            // mismatch here.
            if (strip.TypeOfStrip == CPTypes.Types.StripType.DeviceLink)
            {
                return false;
            }

            CPTypes.Types.ColorSpace standardColorspace = CPTypes.Types.ColorSpace.NO_COLOR;
            // The colour space starts as NO_COLOR, so if the lookup finds nothing the method
            // reports no mismatch instead of comparing with an unset value.
            iPools.StdPool.GetColorSpaceOfStandard(standardDetailID, out standardColorspace);

            // No color space information available
            if (standardColorspace == CPTypes.Types.ColorSpace.NO_COLOR)
            {
                return false;
            }

            if (strip.StripColorspace != standardColorspace)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check the colorspace of the color preprocess settings against the colorspace of the strip
        /// </summary>
        /// <param name="strip"></param>
        /// <param name="colorPreprocess"></param>
        /// <returns>true if mismatch, false otherwise</returns>
        public bool HasColorSpaceMismatchWithColorPreprocess(IStrip strip, CPTypes.ColorProcessing.IColorPreprocess colorPreprocess)
        {
            // Profile info is read through the shared factory, unlike the workflow check, which
            // builds its own factory on the interop tools.
            CPTypes.ColorProcessing.ProfileCOMInfo profileCOMInfo = CPTypes.WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // MX profiles are judged by their input profile's output colour space; every other
            // type is judged by the ICC output profile.
            if (colorPreprocess.TypeOfProfile == CPTypes.ColorProcessing.ProfileType.MxProfile)
            {
                if (false == profileCOMInfo.GetProfileInfo(colorPreprocess.InputProfileMX) ||
                    profileCOMInfo.OutParams == null ||
                    profileCOMInfo.OutParams.IsValid == false ||
                    profileCOMInfo.OutParams.MxInfo == null)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}",
                        this.GetType().ToString(),
                        "HasColorSpaceMismatchWithColorPreprocess",
                        string.Format("Internal Error: Cannot get profile info for {0}.",
                            colorPreprocess.InputProfileMX)));
                    // A profile that cannot be read is logged and treated as no mismatch, so an
                    // unreadable profile never blocks the job.
                    return false;
                }

                // In case of mismatch return true
                if (profileCOMInfo.OutParams.MxInfo.OutputCS != strip.StripColorspace)
                {
                    return true;
                }
            }
            else
            {
                if (false == profileCOMInfo.GetProfileInfo(colorPreprocess.OutputProfileICC) ||
                    profileCOMInfo.OutParams == null ||
                    profileCOMInfo.OutParams.IsValid == false ||
                    profileCOMInfo.OutParams.IccInfo == null)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}",
                        this.GetType().ToString(),
                        "HasColorSpaceMismatchWithColorPreprocess",
                        string.Format("Internal Error: Cannot get profile info for {0}.",
                            colorPreprocess.OutputProfileICC)));
                    return false;
                }

                // In case of mismatch return true
                if (profileCOMInfo.OutParams.IccInfo.CS != strip.StripColorspace)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check the colorspace using the active print condition of xml-workflow against the colorspace of the strip
        /// </summary>
        /// <param name="strip"></param>
        /// <param name="workflow"></param>
        /// <param name="interop"></param>
        /// <returns>true if mismatch, false otherwise</returns>
        public bool HasColorSpaceMismatchWithWorkflow(IStrip strip, IWorkflow workflow, CPInterop.IInterop interop)
        {
            string workflowProfilePath = workflow.ColorManagementSettings.CTPreprocessSet.PrintConditionICCFileName;

            // With no print condition profile set, the workflow cannot disagree with the strip.
            if (string.IsNullOrEmpty(workflowProfilePath))
            {
                return false;
            }

            if(interop == null)
            {
                throw new NullReferenceException();
            }

            if (interop.HFTools == null)
            {
                throw new NullReferenceException();
            }

            CPTypes.ColorProcessing.ProfileCOMInfo profileCOMInfo =
                CPTypes.WrapperFactorySingleton.CreateFactory(
                    CPTypes.WrapperFactoryInstance.CreateFactory((CPTypes.ProductInfo.IProductInfo)null, 
                    interop.HFTools)).CreateProfileCOMInfo();

            // The return value is checked here as in the preprocess check; a profile that cannot be
            // read is logged and treated as no mismatch.
            if (false == profileCOMInfo.GetProfileInfo(workflowProfilePath) ||
                profileCOMInfo.OutParams == null ||
                (profileCOMInfo.OutParams.TypeOfProfile == CPTypes.ColorProcessing.ProfileType.MxProfile &&
                    profileCOMInfo.OutParams.MxInfo == null) ||
                ((profileCOMInfo.OutParams.TypeOfProfile == CPTypes.ColorProcessing.ProfileType.CMYKProfile ||
                    profileCOMInfo.OutParams.TypeOfProfile == CPTypes.ColorProcessing.ProfileType.OpenColor) &&
                    profileCOMInfo.OutParams.IccInfo == null))
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}",
                    this.GetType().ToString(),
                    "HasColorSpaceMismatchWithWorkflow",
                    string.Format("Internal Error: Cannot get profile info for {0}.",
                        workflowProfilePath)));
                return false;
            }
            CPTypes.Types.ColorSpace profileColorspace = CPTypes.Types.ColorSpace.NO_COLOR;

            // Profile types outside these three leave the colour space at NO_COLOR, which then
            // differs from any real strip colour space and counts as a mismatch.
            switch (profileCOMInfo.OutParams.TypeOfProfile)
            {
                case CPTypes.ColorProcessing.ProfileType.MxProfile:
                    profileColorspace = profileCOMInfo.OutParams.MxInfo.OutputCS;
                    break;

                case CPTypes.ColorProcessing.ProfileType.CMYKProfile:
                    profileColorspace = profileCOMInfo.OutParams.IccInfo.CS;
                    break;

                case CPTypes.ColorProcessing.ProfileType.OpenColor:
                    profileColorspace = profileCOMInfo.OutParams.IccInfo.CS;
                    break;
            }

            // An NChannel strip against a CMYK profile is accepted; every other difference is a
            // mismatch.
            if (strip.StripColorspace != profileColorspace)
            {
                // if colorspace NChannel is used and colorspace of the profile is CMYK = don't sign it as mismatch
                if (!(strip.StripColorspace == CPTypes.Types.ColorSpace.csMulti && profileColorspace == CPTypes.Types.ColorSpace.csCMYK))
                {
                    // In case of mismatch return true
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Check the colorspace of the image element against the colorspace of the strip
        /// </summary>
        /// <param name="strip"></param>
        /// <param name="image"></param>
        /// <returns>true if mismatch, false otherwise</returns>
        public bool HasColorSpaceMismatchWithImage(IStrip strip, IImage image)
        {
            // A disabled strip is never reported as a mismatch.
            if (strip.Enable == false)
            {
                return false;
            }

            // A strip with no channels mismatches an image that has channels, and the other way
            // round; if both are null there is nothing to compare.
            if (strip.Channels == null &&
                image.Channels == null)
            {
                return false;
            }

            if (strip.Channels == null ||
                image.Channels == null)
            {
                return true;
            }

            int channelCtr = 0; // number of channels in image
            int channelCtrSep = 0; // and color space separation
            bool[] sepDefined = new bool[4]; // [0]=C, [1]=M, [2]=Y, [3]=K
            bool[] foundSep = new bool[4]; // [0]=C, [1]=M, [2]=Y, [3]=K

            // channelCtrSep counts every strip channel, not only process colours; channelCtr
            // counts strip channels whose colour also appears in the image, at most once each
            // because of the break.
            foreach (IChannel stripChannel in strip.Channels)
            {
                channelCtrSep++;
                BasicTypes.Types.ChannelType curChannelColor = stripChannel.ColorDefinition.ChannelColor;
                switch (curChannelColor)
                {
                    case BasicTypes.Types.ChannelType.CIT_Cyan:
                        sepDefined[0] = true;
                        break;

                    case BasicTypes.Types.ChannelType.CIT_Magenta:
                        sepDefined[1] = true;
                        break;

                    case BasicTypes.Types.ChannelType.CIT_Yellow:
                        sepDefined[2] = true;
                        break;

                    case BasicTypes.Types.ChannelType.CIT_Black:
                        sepDefined[3] = true;
                        break;
                }

                foreach (IChannel imageChannel in image.Channels)
                {
                    if (imageChannel.ColorDefinition.ChannelColor == stripChannel.ColorDefinition.ChannelColor)
                    {
                        curChannelColor = imageChannel.ColorDefinition.ChannelColor;

                        switch (curChannelColor)
                        {
                            case BasicTypes.Types.ChannelType.CIT_Cyan:
                                foundSep[0] = true;
                                break;

                            case BasicTypes.Types.ChannelType.CIT_Magenta:
                                foundSep[1] = true;
                                break;

                            case BasicTypes.Types.ChannelType.CIT_Yellow:
                                foundSep[2] = true;
                                break;

                            case BasicTypes.Types.ChannelType.CIT_Black:
                                foundSep[3] = true;
                                break;
                        }

                        channelCtr++;
                        break;
                    }
                }
            }

            // Processcolors defined in the strip, but not in the image (for devices)
            if (strip.TypeOfStrip == CPTypes.Types.StripType.DeviceLink && HasMissingProcessSeparation(sepDefined, foundSep))
            {
                return true;
            }

            // Example: strip C, M, Y, K and spot, image C, M, Y, K gives 5 against 4; with all
            // four process inks defined and at least one found this is still accepted.
            if (channelCtrSep != channelCtr)
            {
                if (sepDefined[0] == true &&
                    sepDefined[1] == true &&
                    sepDefined[2] == true &&
                    sepDefined[3] == true)
                {
                    if (foundSep[0] == true ||
                        foundSep[1] == true ||
                        foundSep[2] == true ||
                        foundSep[3] == true)
                    {
                        // At least one process color separation found in image channels. 
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Check the colorspace of the KMXN image element against the colorspace of the strip
        /// </summary>
        /// <param name="strip"></param>
        /// <param name="image"></param>
        /// <returns>true if mismatch, false otherwise</returns>
        public bool HasColorSpaceMismatchWithImageMxn(IStrip strip, IImage image)
        {
            if (strip.Enable == false)
            {
                return false;
            }

            if (strip.Channels == null &&
                image.Channels == null)
            {
                return false;
            }

            if (strip.Channels == null ||
                image.Channels == null)
            {
                return true;
            }

            int channelCtr = 0; // number of channels in image
            int channelCtrSep = 0; // and color space separation
            bool[] sepDefined = new bool[4]; // [0]=C, [1]=M, [2]=Y, [3]=K
            bool[] foundSep = new bool[4]; // [0]=C, [1]=M, [2]=Y, [3]=K

            // Unlike the plain image check, only the four process inks are counted here, so spot
            // channels in the strip never cause a count difference.
            foreach (IChannel stripChannel in strip.Channels)
            {
                switch (stripChannel.ColorDefinition.ChannelColor)
                {
                    case BasicTypes.Types.ChannelType.CIT_Cyan:
                        sepDefined[0] = true;
                        channelCtrSep++;
                        break;

                    case BasicTypes.Types.ChannelType.CIT_Magenta:
                        sepDefined[1] = true;
                        channelCtrSep++;
                        break;

                    case BasicTypes.Types.ChannelType.CIT_Yellow:
                        sepDefined[2] = true;
                        channelCtrSep++;
                        break;

                    case BasicTypes.Types.ChannelType.CIT_Black:
                        sepDefined[3] = true;
                        channelCtrSep++;
                        break;
                }
           
            }
            foreach (IChannel imageChannel in image.Channels)
            {
                // Image channels are matched by their MultiICC name, case-insensitive, and count
                // only if the strip defines that process ink.
                switch (imageChannel.ColorDefinition.MultiICCName.ToLower())
                {
                    case "cyan":
                        if (sepDefined[0])
                        {
                            foundSep[0] = true;
                            channelCtr++;
                        }
                        break;

                    case "magenta":
                        if (sepDefined[1])
                        {
                            foundSep[1] = true;
                            channelCtr++;
                        }
                        break;

                    case "yellow":
                        if (sepDefined[2])
                        {
                            foundSep[2] = true;
                            channelCtr++;
                        }
                        break;

                    case "black":
                        if (sepDefined[3])
                        {
                            foundSep[3] = true;
                            channelCtr++;
                        }
                        break;
                }
            }
            // Processcolors defined in the strip, but not in the image (for devices)
            if (strip.TypeOfStrip == CPTypes.Types.StripType.DeviceLink && HasMissingProcessSeparation(sepDefined, foundSep))
            {
                return true;
            }

            if (channelCtrSep != channelCtr)
            {
                if (sepDefined[0] == true &&
                    sepDefined[1] == true &&
                    sepDefined[2] == true &&
                    sepDefined[3] == true)
                {
                    if (foundSep[0] == true ||
                        foundSep[1] == true ||
                        foundSep[2] == true ||
                        foundSep[3] == true)
                    {
                        // At least one process color separation found in image channels. 
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Detects the any type of proof type errors in the job or strip stream
        /// </summary>
        /// <param name="strip"></param>
        /// <param name="image"></param>
        /// <param name="workflow"></param>
        /// <returns>true if error found, false otherwise</returns>
        public bool HasProofTypeMismatch(IStrip strip, IImage image, IWorkflow workflow)
        {
            // Proof is the default; the workflow setting, when present, takes priority over the
            // image colour process.
            CPTypes.Types.OneBitProofType expectedProofType = CPTypes.Types.OneBitProofType.Proof;

            if (workflow != null)
            {
                expectedProofType = (CPTypes.Types.OneBitProofType) workflow.ColorManagementSettings.ColorProcess.ProofType;
            }
            else
            {
                expectedProofType = (CPTypes.Types.OneBitProofType) image.ColorProcess.ProofType;
            }

            // A contone proof expected with a one-bit strip, or one-bit expected with a contone
            // strip, is a mismatch in either direction.
            if (expectedProofType == CPTypes.Types.OneBitProofType.Proof && strip.IsOneBit)
            {
                return true;
            }

            if (expectedProofType == CPTypes.Types.OneBitProofType.OneBit && strip.IsOneBit == false)
            {
                return true;
            }

            return false;
        }

        private static bool HasMissingProcessSeparation(bool[] sepDefined, bool[] foundSep)
        {
            for (int i = 0; i < sepDefined.Length; i++)
            {
                if (sepDefined[i] && !foundSep[i])
                {
                    return true;
                }
            }

            return false;
        }
    }
}
