/*
 * Defines a serializable warning raised against one element in the image-strips update group, with
 * priority 1 and localized text.
 */
using System;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ImageTypes;

namespace QUARORIO.CP.Validation
{
    /// <summary>
    /// strips have been altered due to overlap
    /// </summary>
    [Serializable]
    public class StripError<T> : ErrorBase<T> where T : IElement
    {
        public StripError(T item)
            : base(item)
        {
            this._groupID = UpdateGroup.ImageStrips;
            // Every field is fixed here, so two instances differ only in the element they wrap.
            this._msgRank = UIErrorUpdater.MsgRank.Warning;
            this._description = QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ImageStrips;
            this._priority = 1;
            this._item = item;
        }
    }
}
