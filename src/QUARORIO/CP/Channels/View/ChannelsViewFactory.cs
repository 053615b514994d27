/*
 * Builds the channel table's view container and picks one row class per channel.
 * CreateChannelViewItem tests the channel's colour definition in a fixed order, and the first
 * match wins. Cut rows return at once. Every other row gets its calibrated flag from isMapped
 * before it is returned. Background rows always use one row class, whatever the channel.
 */
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Channels.Interfaces;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.Cut;
using QUARORIO.CP.Revulytics;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Channels.View
{
    /// <summary>
    /// Creates the channel table view and its rows. The row type follows the channel: cut
    /// channels, Esko spot colours, other spot colours, channels of an MX/MxN proof and channels
    /// of an ICC proof. A row whose channel has a counterpart in the proof profile (isMapped) is
    /// shown as calibrated, one without as not calibrated.
    /// </summary>
    internal class ChannelsViewFactory : IChannelsViewFactory
    {
        public bool IsUsedForOpenColorStandardJob { get; set; }

        public IChannelsView CreateChannelViewFromChannelModel(IChannelsViewController channelsViewControler, ISpotSetTool spotSetTool, ISpotColorPool spotColorPool, IProductInfo productInfo, ISpotColorCache spotColorCache, IDb3Connector db3Connector, IJobTreeAccessor factory, string spotColorGamutFile, IOpenColorService service, IRevulytics revulytics)
        {
            ChannelViewContainer view = new ChannelViewContainer();
            // The services reach the container only through Init, so the container is returned
            // only after Init has run.
            view.Init(channelsViewControler, spotSetTool, spotColorPool, productInfo, spotColorCache, db3Connector, factory, spotColorGamutFile, service, revulytics);
            return view;
        }

        public IChannelTableItem CreateChannelViewItem(IChannel channel, IList<ColorComboItemModel> colorComboBoxItems, IList<GradationComboItemModel> gradationComboBoxItems, bool showGradationCombo, CuttingChannelOptions cuttingChannelOptions, bool isMxnProfile, bool isMxdProfile, bool isMapped)
        {
            // Both tests must hold. A Cut channel whose definition is not ICutColorDefinition
            // falls through to the spot and proof tests below. Cut rows alone take
            // cuttingChannelOptions and never get IsCalibrated set.
            if (channel.ColorDefinition.ChannelColor == ChannelType.Cut && channel.ColorDefinition is ICutColorDefinition)
            {
                return new ChannelTableItemCut(channel, colorComboBoxItems, gradationComboBoxItems, showGradationCombo, cuttingChannelOptions);
            }

            ChannelTableItemBase item;
            SpotDbType spotDbType = channel.ColorDefinition.SpotColorDbType;
            // The spot database type is tested before ChannelColor, so a colour from any of these
            // three Esko sources becomes an Esko row even when its channel type is not Spot.
            if (spotDbType == SpotDbType.EskoSmartColour || spotDbType == SpotDbType.Eskoartwork || spotDbType == SpotDbType.Esko_SpotFolder)
            {
                item = new ChannelTableItemEskoSpot(channel, colorComboBoxItems, gradationComboBoxItems, showGradationCombo);
            }
            else if (channel.ColorDefinition.ChannelColor == ChannelType.Spot || channel.ColorDefinition.ChannelColor == ChannelType.TransparentSpot)
            {
                item = new ChannelTableItemSpot(channel, colorComboBoxItems, gradationComboBoxItems, showGradationCombo);
            }
            else if (isMxnProfile || isMxdProfile)
            {
                item = new ChannelTableItemMxProof(channel, colorComboBoxItems, gradationComboBoxItems, showGradationCombo);
            }
            else
            {
                item = new ChannelTableItemICCProof(channel, colorComboBoxItems, gradationComboBoxItems, showGradationCombo);
            }
            // Every row class except the cut row gets this flag, because cut rows returned
            // earlier.
            item.IsCalibrated = isMapped;
            return item;
        }

        public IChannelTableItem CreateBackgroundChannelViewItem(IChannel channel, IList<ColorComboItemModel> colorComboBoxItems, IList<GradationComboItemModel> gradationComboBoxItems, bool showGradationCombo, bool isMxnProfile, bool isMxdProfile)
        {
            // Only isMxdProfile changes the row. With showGradationCombo true and isMxdProfile
            // true, the gradation combo is hidden.
            return new ChannelTableItemWithoutImageRelation(channel, colorComboBoxItems, gradationComboBoxItems, showGradationCombo && !isMxdProfile);
        }
    }
}
