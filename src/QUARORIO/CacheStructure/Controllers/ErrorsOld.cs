using System;
using QUARORIO.CP.Validation;
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;

//since this class is similar to ErrorBase class we disable the warning given by Sonar
#pragma warning disable 693

namespace QUARORIO.CacheStructure.Controllers
{
    /// <summary>
    /// An undercoat error like empty grp_Channels
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class UndercoatError<T> : ErrorBase<T> 
        where T : IElement
    {
        /// <summary>
        /// The fields are set here and not passed to the base, so they override whatever ErrorBase
        /// assigns. All three error types use the same group, the red rank and priority 1.
        /// </summary>
        public UndercoatError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.CacheStructureOldErrors;
            _msgRank = MsgRank.Red;

            _description = "internal message: to define bg err text";
            _priority = 1;

            _item = item;
        }
    }
    /// <summary>
    /// An undercoat error because the orders of the undercoat is differenf from the regular channels
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class ChannelOrderError<T> : ErrorBase<T>
        where T : IElement
    {
        public ChannelOrderError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.CacheStructureOldErrors;
            _msgRank = MsgRank.Red;

            _description = "internal message: to define bg err text ChannelOrderError";
            _priority = 1;

            _item = item;
        }
    }
    /// <summary>
    /// An undercoat error like there's no regular white while the background contain a white
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class WhiteChannelError<T> : ErrorBase<T> 
        where T : IElement
    {
        public WhiteChannelError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.CacheStructureOldErrors;
            _msgRank = MsgRank.Red;

            // This description is the same as ChannelOrderError's, so the two cannot be told apart
            // by description alone.
            _description = "internal message: to define bg err text ChannelOrderError";
            _priority = 1;

            _item = item;
        }
    }
}
