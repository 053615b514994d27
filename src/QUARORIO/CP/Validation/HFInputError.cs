/*
 * Defines the error for an element whose hotfolder input settings are invalid. It uses the HFInput
 * group, Error rank, priority 1, an empty ID and a localized default description.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;
using System;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    class HFInputError<T> : ErrorBase<T>
        where T : IElement
    {
        public HFInputError(T item)
            : base(item)
        {
            _id = Guid.Empty;
            _groupID = UpdateGroup.HFInput;
            _msgRank = MsgRank.Error;
            _description = QUARORIO.Localized.Resources.Properties.Resources.InvalidHfInputSettings;
            _priority = 1;

            _item = item;
        }
    }
}
