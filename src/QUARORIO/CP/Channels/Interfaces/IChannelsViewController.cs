/*
 * Takes user actions from the channels view back to the model: edited regular and mxn table rows,
 * position-button channel moves and the chosen channel order method.
 */
using System.Collections.Generic;
using QUARORIO.Controls;
using QUARORIO.CP.Channels.View;
using static QUARORIO.CPTypes.Image.ChannelOrder;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Channels.Interfaces
{
    internal interface IChannelsViewController
    {
        void UpdateModelFromView(IList<IChannelTableItem> channelTableItems, IList<IChannelTableItem> mxnChannelTableItems);
        void MoveChannel(QUARORIOCustomTablePosButtonEventArgs posButton, List<IChannel> channels);
        void SetChannelOrderEnum(Method chanelOrderEnum);
    }
}
