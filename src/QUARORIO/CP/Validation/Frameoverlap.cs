/*
 * Defines the major-warning entry, filed under the Images update group with priority 1, that
 * reports overlapping elements. Callers may replace its default localized text with a more
 * specific one.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.UIErrorUpdater;
using System;

namespace QUARORIO.CP.Validation
{
	/// <summary>
	/// Generates Errors if an image overlaps another image
	/// </summary>
	[Serializable]
	internal class FrameOverlap<T> : ErrorBase<T> where T : IElement
	{
		public FrameOverlap(T item)
			: base(item)
		{
			this._groupID = UpdateGroup.Images;
			this._msgRank = MsgRank.MajorWarning;
			this._description = Resources.ImagesOverlapping;
			this._priority = 1;
			this._item = item;
		}
	}
}
