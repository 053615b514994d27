/*
 * Declares the contract for building combo box item lists for channel colors, background colors
 * and gradations, and for writing view choices back into channels.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.Cut;
using QUARORIO.CP.Validation;

namespace QUARORIO.CP.Channels.Controllers
{
    internal interface IChannelColorViewController
    {
        /// <summary>
        /// Builds items from the cutting options and the profile's channels; the two flags pass the
        /// profile kind.
        /// </summary>
        List<ColorComboItemModel> CreateColorComboBoxItems(CuttingChannelOptions cuttingChannelOptions,
                                                           IList<IChannel> profileChannelCollection,
                                                           bool isMxnProfile, bool isMxdProfile);
        
        /// <summary>
        /// Returns nothing, so its effect shows only in the channels and update groups passed in.
        /// </summary>
        void UpdateColorModelFromView(List<IChannel> channelsToUpdate, List<UpdateGroup> additionalOperationGroups);
        List<GradationComboItemModel> CreateGradationComboBoxItems(IList<IChannel> channels);
        List<ColorComboItemModel> CreateBackgroundColorComboBoxItems(IChannel channel,
                                                                     IList<IChannel> profileChannelCollection,
                                                                     bool isMxdProfile);
    }
}
