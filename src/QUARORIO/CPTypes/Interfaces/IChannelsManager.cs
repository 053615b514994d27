/*
 * Channel ordering operations on a job, each taking a start IJobElement and returning an
 * IQuarorioResult. Resort reorders by a ChannelOrder.Method across a list of images, while the
 * move, ChangeColor and CreateCutChannels calls act on a given channel list. All of them except
 * CreateCutChannels also take a list of additional UpdateGroup operations.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Image;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IChannelsManager
    {
        IQuarorioResult Resort(IJobElement startNodeJobElement, ChannelOrder.Method sortMethod, IList<IImage> images, List<UpdateGroup> additionalOperationGroups);
        IQuarorioResult MoveChannelsTop(IList<IChannel> channels, IJobElement startNodeJobElement, List<UpdateGroup> additionalOperationGroups);
        IQuarorioResult MoveChannelsBottom(IList<IChannel> channels, IJobElement startNodeJobElement, List<UpdateGroup> additionalOperationGroups);
        IQuarorioResult MoveChannelsUp(IList<IChannel> channels, IJobElement startNodeJobElement, List<UpdateGroup> additionalOperationGroups);
        IQuarorioResult MoveChannelsDown(IList<IChannel> channels, IJobElement startNodeJobElement, List<UpdateGroup> additionalOperationGroups);
        IQuarorioResult ChangeColor(IList<IChannel> channels, IJobElement startNodeJobElement, List<UpdateGroup> additionalOperationGroups);

        IQuarorioResult CreateCutChannels(IList<IChannel> channels, IJobElement startNodeJobElement);
    }
}
