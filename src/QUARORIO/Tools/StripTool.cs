using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Tools
{
    /// <summary>
    /// Decides whether proof strips may be printed. Only a root image whose input colour space is
    /// RGB blocks them.
    /// </summary>
    public class StripTool
    {
        /// <summary>
        /// Check if proof strip is allowed
        /// </summary>
        /// <param name="rootImages">The root image.</param>
        /// <param name="proofStrips">The proof strips.</param>
        /// <param name="profileInfo">The profile information.</param>
        /// <returns><c>true</c> if proof strip is allowed, <c>false</c> otherwise</returns>
        public static bool IsProofStripAllowed(List<IImage> rootImages, List<IJobStrip> proofStrips, ProfileCOMInfo profileInfo)
        {
            // With no strips there is nothing to check, so true is returned without any profile
            // lookup.
            return proofStrips.Count <= 0 || IsProofStripAllowed(rootImages, profileInfo);
        }

        /// <summary>
        /// Check if proof strip is allowed
        /// </summary>
        /// <param name="rootImages">The root image.</param>
        /// <param name="profileInfo">The profile information.</param>
        /// <returns><c>true</c> if proof strip is allowed, <c>false</c> otherwise</returns>
        public static bool IsProofStripAllowed(List<IImage> rootImages, ProfileCOMInfo profileInfo)
        {
            if (profileInfo == null)
            {
                // A null profileInfo is replaced by a fresh instance from the factory.
                profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            }

            // An empty image list allows strips, and one RGB image is enough to forbid them.
            foreach (IImage image in rootImages)
            {
                if (!IsProofStripAllowed(image.ColorProcess, profileInfo))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Check if proof strip is allowed
        /// </summary>
        /// <param name="colorProcessStandard">The color process standard.</param>
        /// <param name="profileInfo">The profile information.</param>
        /// <returns><c>true</c> if proof strip is allowed, <c>false</c> otherwise</returns>
        public static bool IsProofStripAllowed(IColorProcessStandard colorProcessStandard, ProfileCOMInfo profileInfo)
        {
            if (profileInfo == null)
            {
                profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            }

            // Stays csUnknown when the lookup fails or the profile type is not handled, and
            // csUnknown allows strips.
            ColorSpace rootImageColorSpace = ColorSpace.csUnknown;

            switch (colorProcessStandard.TypeOfProfile)
            {
                case ProfileType.MxProfile:
                    IMX mxProfile = colorProcessStandard.UsedProfile as IMX;

                    string profileName = mxProfile.DotProofProfile;
                    // Unlike FrameTool.GetUsedProfile, the contone profile wins whenever it is
                    // set, whatever the proof type.
                    if (!string.IsNullOrEmpty(mxProfile.ContoneProfile))
                    {
                        profileName = mxProfile.ContoneProfile;
                    }

                    // Mx profiles report their input space through MxInfo, while Mxn and ICC
                    // report it through IccInfo.
                    if (profileInfo.GetProfileInfo(profileName) && profileInfo.OutParams.IsValid &&
                            profileInfo.OutParams.MxInfo != null)
                    {
                        rootImageColorSpace = profileInfo.OutParams.MxInfo.InputCS;
                    }
                    break;
                case ProfileType.MxnProfile:
                    IMXN mxnProfile = colorProcessStandard.UsedProfile as IMXN;

                    string profileNameMxn = mxnProfile.DotProofProfile;
                    if (!string.IsNullOrEmpty(mxnProfile.ContoneProfile))
                    {
                        profileNameMxn = mxnProfile.ContoneProfile;
                    }

                    if (profileInfo.GetProfileInfo(profileNameMxn) && profileInfo.OutParams.IsValid &&
                            profileInfo.OutParams.IccInfo != null)
                    {
                        rootImageColorSpace = profileInfo.OutParams.IccInfo.CS;
                    }
                    break;
                case ProfileType.ICCProfile:
                    IICC inputProfile = colorProcessStandard.UsedProfile as IICC;

                    if (profileInfo.GetProfileInfo(inputProfile.InputProfile) && profileInfo.OutParams.IsValid &&
                            profileInfo.OutParams.IccInfo != null)
                    {
                        rootImageColorSpace = profileInfo.OutParams.IccInfo.CS;
                    }
                    break;
            }

            //if it is RGB, we do not have proof strip
            if (rootImageColorSpace == ColorSpace.csRGB)
            {
                return false;
            }
            return true;
        }
    }
}
