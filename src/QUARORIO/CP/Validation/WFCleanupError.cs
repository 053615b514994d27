/*
 * Defines the error recorded against a workflow whose cleanup backup settings fail a check. It
 * uses the WFCleanup group, high rank, priority 1, an empty ID and a localized default
 * description.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;
using System;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    class WFCleanupError<T> : ErrorBase<T>
        where T : IElement
    {
        public WFCleanupError(T item)
            : base(item)
        {
            _id = Guid.Empty;
            _groupID = UpdateGroup.WFCleanup;
            _msgRank = MsgRank.high;
            _description = QUARORIO.Localized.Resources.Properties.Resources.InvalidWfCleanupBackupSettings;
            _priority = 1;

            _item = item;
        }
    }
}
