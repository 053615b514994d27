/*
 * Describes an error in a workflow's input settings. For a workflow item, the constructor sets an
 * empty ID, the invalid-input text, the WORKFLOW_INPUT group, error rank and priority 1; other
 * items keep the base values.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;
using System;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    class WorkflowInputError<T> : ErrorBase<T> where T : QUARORIO.Caching.Interfaces.IElement
    {
        public WorkflowInputError(T iItem)
            : base(iItem)
        {
            if (iItem is IWorkflow)
            {
                _id = Guid.Empty;
                _description = Resources.InvalidWfInputSettings;
                _groupID = UpdateGroup.WORKFLOW_INPUT;
                _msgRank = QUARORIO.UIErrorUpdater.MsgRank.Error;
                _priority = 1;
                _item = iItem;
            }
        }
    }
}
