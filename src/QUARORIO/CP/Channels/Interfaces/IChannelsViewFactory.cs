/*
 * Declares how the channel table's view and its rows are built. One call yields the view, taking
 * the same services that IChannelsView.Init receives. Two further calls yield table rows, one for
 * job channels and one for background channels; both share the colour and gradation combo lists
 * and the profile flags.
 */
using System.Collections.Generic;
using QUARORIO.Controls;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.Cut;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Image;
using static QUARORIO.CPTypes.Image.ChannelOrder;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Revulytics;

namespace QUARORIO.CP.Channels.Interfaces
{
    /// <summary>
    /// Builds the view and its table rows; IsUsedForOpenColorStandardJob should be set before the
    /// view is created.
    /// </summary>
    internal interface IChannelsViewFactory
    {
        /// <summary>
        /// Both readable and settable, so the same factory can switch between open colour standard
        /// jobs and other jobs.
        /// </summary>
        bool IsUsedForOpenColorStandardJob { get; set; }
        /// <summary>
        /// Takes the same ten arguments as IChannelsView.Init, in the same order; factory and
        /// service here match jobTreeAccessor and openColorService there.
        /// </summary>
        IChannelsView CreateChannelViewFromChannelModel(IChannelsViewController channelsViewControler, ISpotSetTool spotSetTool, ISpotColorPool spotColorPool, IProductInfo productInfo, ISpotColorCache spotColorCache, IDb3Connector db3Connector, IJobTreeAccessor factory, string spotColorGamutFile, IOpenColorService service, IRevulytics revulytics);
        /// <summary>
        /// isMapped and cuttingChannelOptions only apply to job channel rows; background rows take
        /// neither.
        /// </summary>
        IChannelTableItem CreateChannelViewItem(IChannel channel, IList<ColorComboItemModel> colorComboBoxItems, IList<GradationComboItemModel> gradationComboBoxItems, bool showGradationCombo, CuttingChannelOptions cuttingChannelOptions, bool isMxnProfile, bool isMxdProfile, bool isMapped);
        /// <summary>
        /// isMxnProfile and isMxdProfile are separate flags, passed unchanged alongside the shared
        /// combo lists.
        /// </summary>
        IChannelTableItem CreateBackgroundChannelViewItem(IChannel channel, IList<ColorComboItemModel> colorComboBoxItems, IList<GradationComboItemModel> gradationComboBoxItems, bool showGradationCombo, bool isMxnProfile, bool isMxdProfile);
    }
}
