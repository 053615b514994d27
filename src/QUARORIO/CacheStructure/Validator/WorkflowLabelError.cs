/*
 * Custom-label validation error. For a workflow item, the constructor sets an empty id, the
 * CUSTOM_LABELS group, warning rank and priority 1, and keeps the item; other items keep the base
 * settings.
 */
using System;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Types;

namespace QUARORIO.CacheStructure.Validator
{
    [Serializable]
    class WorkflowLabelError<T> : ErrorBase<T> where T : IElement
    {
        public WorkflowLabelError(T iItem)
            : base(iItem)
        {
            if (iItem is IWorkflow)
            {
                _id = Guid.Empty;
                _groupID = UpdateGroup.CUSTOM_LABELS;
                _msgRank = MsgRank.Warning;
                _priority = 1;
                _item = iItem;
            }
        }
    }
}
