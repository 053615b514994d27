/*
 * Defines a serializable error raised against one element for a marker cut-format problem, with
 * fixed rank, priority and localized text.
 */
using System;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    class MarkerError<T> : ErrorBase<T> where T : IElement
    {
        public MarkerError(T item)
            : base(item)
        {
            this._groupID = UpdateGroup.MarkerCutFormat;
            // Error rank, where StripError uses Warning for its own group.
            this._msgRank = UIErrorUpdater.MsgRank.Error;
            this._description = QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_Marker_CutFormat;
            this._priority = 1;
            this._item = item;
        }
    }
}
