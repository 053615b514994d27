/*
 * Error entry in the cleanup-params validation group with rank Ok, priority 1 and a fixed default
 * description; the validator overwrites Rank and Description after constructing it.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;
using System;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    internal class CleanupBackupParamsError<T> :ErrorBase<T> where T : IElement
    {
        public CleanupBackupParamsError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.UG_CleanupParamsValidationError;
            _msgRank = MsgRank.Ok;
            _description = "n.n.";
            _priority = 1;
            _item = item;
        }
    }
}
