using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.UIErrorUpdater;
using System;

namespace QUARORIO.CP.Validation
{
	/// <summary>
	/// Generates errors if the job contains more frames than allowed 
	/// </summary>
	[Serializable]
	internal class JobFrameError<T> : ErrorBase<T> where T : IElement
	{
		/// <summary>
		/// Used both for a too-high image count and, with rank and description overridden, for
		/// scaled dot proofs.
		/// </summary>
		public JobFrameError(T item)
			: base(item)
		{
			this._groupID = UpdateGroup.MediaAndScreening;
			this._msgRank = MsgRank.MajorWarning;
			this._description = Resources.ImageCountForJobExceeded;
			this._priority = 1;
			this._item = item;
		}
	}
}
