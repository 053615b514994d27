/*
 * Sets the gradation path of each layered spot channel in an image from the image's process
 * definition, in two passes. The first pass matches the channel's spot color database set name
 * against each spot set name, using exact, case-sensitive equality. The second pass runs
 * afterwards and looks the channel's color name up in the color gradation mapping, ignoring case.
 * When both passes match a channel, the mapping's path is the one that stays. The method returns
 * success in every case.
 */
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.QuarorioResult;
using System;
using System.Linq;

namespace QUARORIO.CacheStructure.Controllers.Helper
{
    public static class ColorGradationMappingHelper
    {
        #region  Public Method

        public static IQuarorioResult VisitImage4ColorGradationMapping(ImageDef image)
        {
            //Chec and Update Spot Color Gradation 
            if (image.SourceImageDescription != null && 
                image.SourceImageDescription.ProcessDefinition != null &&
                image.SourceImageDescription.ProcessDefinition.SpotSets != null &&
                image.SourceImageDescription.ProcessDefinition.SpotSets.Count > 0)
            {
                foreach (var channel in image.Channels)
                {
                    if (channel.ColorDefinition.ChannelColor == BasicTypes.Types.ChannelType.ccLayeredSpot)
                    {
                        foreach (var spotSet in image.SourceImageDescription.ProcessDefinition.SpotSets)
                        {
                            // Every spot set is checked with no break, so when several sets share
                            // the name, the last one with a non-blank path wins. Blank and
                            // whitespace-only paths are skipped.
                            if (channel.ColorDefinition.SpotColorDbSetName == spotSet.Name
                                && !String.IsNullOrWhiteSpace(spotSet.GradationPath))
                            {
                                channel.ColorDefinition.Gradation = spotSet.GradationPath;
                            }
                        }
                    }
                }
            }

            //Check and Update Channel Gradation
            if (image.SourceImageDescription != null && 
                image.SourceImageDescription.ProcessDefinition != null &&
                image.SourceImageDescription.ProcessDefinition.ColorGradationMapping != null &&
                image.SourceImageDescription.ProcessDefinition.ColorGradationMapping.Count > 0)
            {
                foreach(var channel in image.Channels)
                {
                    if (channel.ColorDefinition.ChannelColor == BasicTypes.Types.ChannelType.ccLayeredSpot)
                    {
                        // Only the first mapping entry whose name matches is used. Entries with an
                        // empty color name never match.
                        ColorGradationMappingDetail gradationItem =
                            image.SourceImageDescription.ProcessDefinition.ColorGradationMapping.FirstOrDefault(
                                x =>
                                    !String.IsNullOrEmpty(x.ColorName) &&
                                    x.ColorName.Equals(channel.ColorDefinition.ColorName,
                                        StringComparison.InvariantCultureIgnoreCase));

                        // This test uses IsNullOrEmpty, not IsNullOrWhiteSpace, so a path made
                        // only of spaces is still assigned here.
                        if (gradationItem != null && !String.IsNullOrEmpty(gradationItem.GradationPath))
                        {
                            channel.ColorDefinition.Gradation = gradationItem.GradationPath;
                        }
                    }
                }
            }
            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();

        }
        #endregion
    }
}
