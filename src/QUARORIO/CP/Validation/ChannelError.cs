/*
 * Defines an error-ranked channel message: the constructor sets the proof connection group,
 * priority 1 and a fixed English description that is not taken from the resource strings.
 */
using System;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    class ChannelError<T> : ErrorBase<T>
        where T : IElement
    {
        public ChannelError(T item) : base(item)
        {
            _groupID = UpdateGroup.ProofConnectionErrors;
            _msgRank = MsgRank.Error;
            _description = ("invalid color channel");
            _priority = 1;
            _item = item;
        }
    }
}
