using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    internal class WorkflowPrinterError<T> : ErrorBase<T> where T : IElement
    {
        #region Constructor

        /// <summary>
        /// Constructor to set the instance of error item and corresponding 
        /// engine properties like Id, description, group Id and etc.
        /// </summary>
        /// <param name="iItem">A workflow instance</param>
        public WorkflowPrinterError(T iItem)
            : base(iItem)
        {
            if (iItem is IWorkflow)
            {
                _id = Guid.Empty;
                // Unlike the layout error, this one carries a ready-made message, so callers may
                // add it without setting a description.
                _description = Resources.InvalidWfPrinterSettings;
                _groupID = UpdateGroup.ucTicket;
                _msgRank = MsgRank.Warning;
                _priority = 1;
                _item = iItem;
            }
        }

        #endregion

    }
}
