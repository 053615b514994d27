/*
 * Serializable error record for workflow color-process validation. The constructor fills the base
 * fields with an empty ID, the color-process update group, fatal rank, a generic invalid-settings
 * description and priority 1, and keeps the element the error refers to.
 */
using QUARORIO.UIErrorUpdater;
using System;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.Db;

namespace QUARORIO.Types
{
    /// <summary>
    /// WorkflowColorprocess error specific class
    /// </summary>
    [Serializable()]
    internal class WorkflowColorProcessError<T> : ErrorBase<T> where T : IElement
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public WorkflowColorProcessError(T item)
            : base(item)
        {
            _id = Guid.Empty;
            _groupID = UpdateGroup.WF_COLOR_PROCCESS;
            _msgRank = MsgRank.FATAL;
            // This is generic text; callers can replace it through the inherited Description
            // property, as NestingTemplateValidator does for its own error type.
            _description = Resources.InvalidWfColorProcSettings;
            _priority = 1;
            _item = item;
        }

        #endregion
    }
}
