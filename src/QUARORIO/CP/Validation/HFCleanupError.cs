/*
 * Defines the error recorded against an element whose hotfolder cleanup backup settings fail a
 * check. It uses the HFCleanup group, high rank, priority 1, an empty ID and a localized default
 * description.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;
using System;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    class HFCleanupError<T> : ErrorBase<T>
        where T : IElement
    {
        public HFCleanupError(T item)
            : base(item)
        {
            _id = Guid.Empty;
            _groupID = UpdateGroup.HFCleanup;
            _msgRank = MsgRank.high;
            // Validators replace this default through the Description property with a more
            // specific message.
            _description = QUARORIO.Localized.Resources.Properties.Resources.InvalidHfCleanupBackupSettings;
            _priority = 1;

            _item = item;
        }
    }
}
