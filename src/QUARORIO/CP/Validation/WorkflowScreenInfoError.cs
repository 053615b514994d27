using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;

using QUARORIO.Localized.Resources;
using QUARORIO.Types;


namespace QUARORIO.CP.Validation
{
  /// <summary>
  /// This class defines a workflow screen info error.
  /// </summary>
  [Serializable]
  class WorkflowScreenInfoError<T> : ErrorBase<T> where T : IElement
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WorkflowScreenInfoError" /> class.
    /// </summary>
    /// <param name="iItem">The i item.</param>
    public WorkflowScreenInfoError(T iItem)
      : base(iItem)
    {
      // Defaults are set only for workflow items; other element types keep what the base
      // constructor set.
      if (iItem is IWorkflow)
      {
        _id = Guid.Empty;
        _description = Localized.Resources.Properties.Resources.TwoInputScreenChannelsUsingSameAngle;
        _groupID = UpdateGroup.MsgScreenInfo;
        // Info rank; the screen info validator adds it without changing the rank.
        _msgRank = MsgRank.Info;
        _priority = 2;
        _item = iItem;
      }
    }
    #endregion
  }
}
