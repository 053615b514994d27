/*
 * Defines the error for workflow background channel (undercoat) problems. It uses the
 * WorkflowBackgroundChannel group, high rank, priority 1 and a fixed literal description; unlike
 * the other error types here, it is public.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;
using System;

namespace QUARORIO.CP.Validation
{
    [Serializable]
    public class WorkflowUndercoatError<T> : ErrorBase<T>
        where T : IElement
    {
        public WorkflowUndercoatError(T item)
            : base(item)
        {
            _groupID = UpdateGroup.WorkflowBackgroundChannel;
            _msgRank = MsgRank.high;
            _description = "internal message: to define bg err text";
            _priority = 1;

            _item = item;
        }
    }
}
