/*
 * Defines the error for an element that failed for a technical reason. It uses the Workflow group,
 * high rank and a localized description referring to the technical log. Its priority is
 * int.MaxValue, and it sets no ID.
 */
using QUARORIO.UIErrorUpdater;
using System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    class TechnicalError<T> : ErrorBase<T> where T : IElement
    {
        public TechnicalError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.Workflow;
            _msgRank = MsgRank.high;
            _description = Resources.ErrMsg_TechnicalErrorWithRelatedTechnicalLog;
            _priority = int.MaxValue;
            
            _item = item;
        }
    }
}
