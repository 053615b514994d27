/*
 * Describes a warning on a workflow's image add-ons. For a workflow item, the constructor sets an
 * empty ID, the paper-tint marker text, the ImageAddOns group, warning rank and priority 1.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;
using System;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    class WorkflowImageAddOnsError<T> : ErrorBase<T> where T : QUARORIO.Caching.Interfaces.IElement
    {
        /// <summary>
        /// An item that is not a workflow keeps whatever values the base constructor set.
        /// </summary>
        public WorkflowImageAddOnsError(T item)
            : base(item)
        {
            if (item is IWorkflow)
            {
                _id = Guid.Empty;
                _description = Resources.WarnMsg_Marker_PaperTint;
                _groupID = UpdateGroup.ImageAddOns;
                _msgRank = QUARORIO.UIErrorUpdater.MsgRank.Warning;
                _priority = 1;
                _item = item;
            }
        }
    }
}
