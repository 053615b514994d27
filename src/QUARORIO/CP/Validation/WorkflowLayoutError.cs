/*
 * Represents a warning-rank validation error about a workflow's layout settings, routed to the
 * inspector tree display. The description starts empty, so the code that creates it must assign
 * one.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    internal class WorkflowLayoutError<T> : ErrorBase<T> where T : IElement
    {
        #region Constructor

        /// <summary>
        /// Constructor set the properties for a workflow layout error
        /// </summary>
        /// <param name="iItem">A workflow object</param>
        public WorkflowLayoutError(T iItem)
            : base(iItem)
        {
            // The defaults are applied only to IWorkflow items; for any other element the values
            // set by the base constructor remain.
            if (iItem is IWorkflow)
            {
                _id = Guid.Empty;
                _description = string.Empty;
                _groupID = UpdateGroup.ucInSpectorTree;
                _msgRank = MsgRank.Warning;
                _priority = 1;
                _item = iItem;
            }
        }

        #endregion

    }
}
