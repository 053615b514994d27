using System;
using System.Runtime.Serialization.Formatters;

using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;

using QUARORIO.Localized.Resources;
using QUARORIO.Types;

namespace QUARORIO.CP.Validation
{
  /// <summary>
  /// This class defines a workflow RIP error.
  /// </summary>
  [Serializable]
  class WorkflowRipError<T> : ErrorBase<T> where T : IElement
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="WorkflowRipError"/> class.
    /// </summary>
    /// <param name="iItem">The b item.</param>
    public WorkflowRipError(T iItem)
      : base(iItem)
    {
      // Defaults apply only when the item is a workflow; for any other element type the fields
      // keep whatever the base constructor set.
      if (iItem is IWorkflow)
      {
        _id = Guid.Empty;
        _description = Localized.Resources.Properties.Resources.WorkFlowRipErrorDescription;
        _groupID = UpdateGroup.MsgRenderingAllocation;
        // Starts at Info rank; the validator raises it to Error or Warning after construction
        // where the check calls for it.
        _msgRank = MsgRank.Info;
        _priority = 2;
        _item = iItem;
      }
    }
  }
}
