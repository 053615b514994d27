/*
 * Defines a warning-ranked channel message: the constructor sets the proof connection group,
 * priority 5 and a description read from the localized resources, unlike ChannelError's fixed
 * text.
 */
using System;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    class ChannelWarning<T> : ErrorBase<T>
        where T : IElement
    {
        public ChannelWarning(T item)
            : base(item)
        {
            _groupID = UpdateGroup.ProofConnectionErrors;
            _msgRank = MsgRank.Warning;
            _description = Resources.WrnMsg_Channel_AllChannelsDefinedAsSpot;
            _priority = 5;
            _item = item;
        }
    }
}
