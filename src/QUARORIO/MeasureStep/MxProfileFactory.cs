/*
 * Maps a profile file name to a profile kind by its extension and builds the matching profile
 * object for measurement. Create calls GetProfileType first. It then passes the path, the path's
 * folder and the measurement thresholds to the MX3, MX4 or MXC builder, and hands that builder's
 * result and profile back to the caller. A name with any other extension raises a measure-step
 * exception.
 */
using System;
using System.IO;
using QUARORIO.Shared.Measurement;
using QUARORIO.ColorManagement.Profile;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.MeasureStep
{
    public class MxProfileFactory
    {
        /// <summary>
        /// The result starts as success, but each branch that returns replaces it with its
        /// builder's result, so builder failures reach the caller; profile is assigned by whichever
        /// builder runs.
        /// </summary>
        public static QUARORIO.CPTypes.QuarorioResult.IQuarorioResult Create(string inputProfile, IMeasureCondition thresholds, 
                                                              out IProfile profile)
        {
            IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();

            ProfileType profileType = GetProfileType(inputProfile);
            
            switch (profileType)
            {
                case ProfileType.Mx3Profile:
                    retVal = MXBase<MX3>.Create(inputProfile, Path.GetDirectoryName(inputProfile), thresholds, out profile);
                    if (retVal.Succeeded)
                    {
                        // Only MX3 profiles are opened here, and only after a successful build;
                        // MX4 and MXC profiles are returned as their builders left them.
                        profile.Open();
                    }
                    break;
                case ProfileType.Mx4Profile:
                    retVal = MXBase<MX4>.Create(inputProfile, Path.GetDirectoryName(inputProfile), thresholds, out profile);
                    break;
                case ProfileType.MxcProfile:
                    retVal = MXC.Create(inputProfile, thresholds, out profile);
                    break;
                default:
                    // Unknown covers every extension not listed in GetProfileType, including a
                    // name with no extension, so such a name never reaches a builder.
                    throw new QUARORIOMeasureStepException(
                        string.Format(QUARORIO.Dialogs.CaliWizard.Resources.Strings.ERROR_UnknownProfileType, inputProfile));
            }
            return retVal;
        }

        public static ProfileType GetProfileType(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            // The extension keeps its leading dot and is compared case-insensitively under the
            // invariant culture, so "a.MX4X" yields ".MX4X" and maps to Mx4Profile.
            if (extension.Equals(".mx3", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProfileType.Mx3Profile;
            }
            else if (extension.Equals(".mx3x", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProfileType.Mx3Profile;
            }
            else if (extension.Equals(".mx4", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProfileType.Mx4Profile;
            }
            else if(extension.Equals(".mx4x", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProfileType.Mx4Profile;
            }
            else if (extension.Equals(".mxc", StringComparison.InvariantCultureIgnoreCase))
            {
                return ProfileType.MxcProfile;
            }

            return ProfileType.UnknownProfile;
        }
    }
}
