/*
 * Describes how UpdateGroup values relate. GetDependencies maps a group to the groups that depend
 * on it, and the other methods return fixed sets of groups. The dependency sequences are static
 * arrays shared by all callers, and GetAllGroups and GetFrameGroups build a new list on each call.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Validation
{
    public class UpdateGroupHelper
    {
        /// <summary>
        /// These sequences are single static arrays, so each call for a given group returns the
        /// same instance.
        /// </summary>
        private static readonly IEnumerable<UpdateGroup> s_dependencies_Job_Printer                    = new UpdateGroup[]{ UpdateGroup.Job_ColorProcessCalibration, UpdateGroup.Job_PaperSize };
        private static readonly IEnumerable<UpdateGroup> s_dependencies_Job_ColorProcessCalibration    = new UpdateGroup[]{ UpdateGroup.Image_ColorProcessStandard };
        private static readonly IEnumerable<UpdateGroup> s_dependencies_JobAndImage_OpenColorProfile   = new UpdateGroup[]{ UpdateGroup.Image_ColorProcessStandard };
        private static readonly IEnumerable<UpdateGroup> s_dependencies_None                           = new UpdateGroup[]{};

        public static IEnumerable<UpdateGroup> GetDependencies(UpdateGroup group)
        {
            switch (group)
            {
                case UpdateGroup.Job_Printer:
                    return s_dependencies_Job_Printer;

                case UpdateGroup.Job_ColorProcessCalibration:
                    return s_dependencies_Job_ColorProcessCalibration;

                // Job_OpenColor and Image_OpenColor share one dependency sequence,
                // Image_ColorProcessStandard.
                case UpdateGroup.Job_OpenColor:
                case UpdateGroup.Image_OpenColor:
                    return s_dependencies_JobAndImage_OpenColorProfile;

                default:
                    // Any group not listed gets an empty sequence, never null, so callers can
                    // enumerate the result without a check.
                    return s_dependencies_None;
            }
        }

        public static IList<UpdateGroup> GetAllGroups()
        {
            IList<UpdateGroup> retList = new List<UpdateGroup>();

            // Each boxed enum value is cast to int, which requires UpdateGroup's underlying type
            // to be int. Enum.GetValues returns the values sorted by their unsigned magnitude.
            foreach (int enumValue in Enum.GetValues(typeof(UpdateGroup)))
            {
                retList.Add((UpdateGroup)enumValue);
            }

            return retList;
        }


        /// <summary>
        /// Returns all frame update groups
        /// </summary>
        /// <returns></returns>
        public static IList<UpdateGroup> GetFrameGroups()
        {
            // A fresh list is built on each call, so callers may change it freely. Besides the
            // Frame_ groups, it also includes Image_ and Strip_ groups.
            List<UpdateGroup> lstFrameGroups = new List<UpdateGroup>();
            lstFrameGroups.Add(UpdateGroup.Frame_Layout);
            lstFrameGroups.Add(UpdateGroup.Frame_AddJobElement);
            lstFrameGroups.Add(UpdateGroup.Frame_RemoveJobElement);
            lstFrameGroups.Add(UpdateGroup.Image_Channel);
            lstFrameGroups.Add(UpdateGroup.Image_ColorProcessStandard);
            lstFrameGroups.Add(UpdateGroup.Image_Common);
            lstFrameGroups.Add(UpdateGroup.Image_Layout);
            lstFrameGroups.Add(UpdateGroup.Image_ScreenInfo);
            lstFrameGroups.Add(UpdateGroup.Strip_Common);
            lstFrameGroups.Add(UpdateGroup.Strip_Layout);
            lstFrameGroups.Add(UpdateGroup.Strip_Channels);
            lstFrameGroups.Add(UpdateGroup.Image_RIP);
            lstFrameGroups.Add(UpdateGroup.Image_CleanupBackup);

            return lstFrameGroups;
        }
    }
}
