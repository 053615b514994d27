/*
 * Defines the channels view. Init hands it the view controller along with the spot color, product,
 * database, job tree, gamut file and color services it needs. UpdateViewFromModel then fills it
 * from several sources: the channel table rows, the printer's ink color domain, background
 * channels, the job's spot sets, cutting options and standard details. The disableView flag can
 * show all of this disabled.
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
    internal interface IChannelsView
    {
        void Init(IChannelsViewController channelsViewControler, ISpotSetTool spotSetTool, ISpotColorPool spotColorPool, IProductInfo productInfo, ISpotColorCache spotColorCache, IDb3Connector db3Connector, IJobTreeAccessor jobTreeAccessor, string spotColorGamutFile, IOpenColorService openColorService, IRevulytics revulytics);
        void UpdateViewFromModel(bool disableView, IList<IChannelTableItem> channelsViewData, IInkColorDomain printerColorDomain, IList<IBackgroundChannels> bgChannels, IList<ISpotSetItem> availableJobSpotSets, CuttingChannelOptions cuttingChannelOptions, bool showBackgroundControl, StandardDetail stdDetail);
        void InitOpenColorControls(bool isChannelOrderFromXmp, bool isChannelOrderFromPdf2);
        /// <summary>
        /// Selects the given ChannelOrder.Method as the current channel order choice.
        /// </summary>
        void SetChannelOrderSelectedValue(Method initValue);
    }
}
