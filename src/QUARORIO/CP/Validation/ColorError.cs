/*
 * Error entry for color handling. The one-argument constructor sets the color validation group,
 * Error rank, priority 1 and a fixed message. The four-argument constructor runs that first, then
 * replaces group, rank and message with the caller's values.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;
using System;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    internal class ColorError<T> : ErrorBase<T> where T : IElement
    {
        public ColorError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.UG_DL_ColoValidationErrors_2_New;
            _msgRank = MsgRank.Error;
            _description = "Wrong Color Handling!";
            _priority = 1;
            _item = item;
        }

        public ColorError(T item, UpdateGroup group, MsgRank rank, string msg)
            : this(item)
        {
            _groupID = group;
            _description = msg;
            _msgRank = rank;
        }
    }
}
