using System;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Tells the OpenColor profile an image uses apart: the profile made for the preview (name
    /// ending in "preview.mxn" or "preview.mxd") and the completed one (".mxn" or ".mxd").
    /// </summary>
    public static class QuarorioExportImportOpenColorCheckUtilities
    {
        /// <summary>
        /// The MXN profile the image uses: the dot proof profile for a dot proof, else the contone
        /// profile. Empty where the image uses no MXN profile.
        /// </summary>
        public static string GetUsedProfileName(Caching.Interfaces.IImage image)
        {
            IMXN mxn = image.ColorProcess.UsedProfile as IMXN;
            if (mxn == null)
            {
                return string.Empty;
            }

            string profile = image.ColorProcess.ProofType == (int)CPTypes.Types.OneBitProofType.DotProof ? mxn.DotProofProfile : mxn.ContoneProfile;
            return profile ?? string.Empty;
        }

        public static bool IsPreviewProfile(string profileName)
        {
            return !string.IsNullOrEmpty(profileName) &&
                   (profileName.EndsWith(MxnProfileResult.TempProfileNameSuffixConstStr, StringComparison.OrdinalIgnoreCase) ||
                    profileName.EndsWith(MxnProfileResult.TempProfileNameMxdSuffixConstStr, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsCompletedProfile(string profileName)
        {
            return !string.IsNullOrEmpty(profileName) && !IsPreviewProfile(profileName) &&
                   (profileName.EndsWith(MxnProfileResult.FullProfileNameSuffixConstStr, StringComparison.OrdinalIgnoreCase) ||
                    profileName.EndsWith(MxnProfileResult.FullProfileNameMxdSuffixConstStr, StringComparison.OrdinalIgnoreCase));
        }
    }
}
