/*
 * Defines the major-warning entry, filed under the Images update group with priority 1, that
 * reports an element lying outside the job area. Its text is the localized message, prefixed with
 * the context frame's image name when that name is known.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.UIErrorUpdater;
using System;

namespace QUARORIO.CP.Validation
{
	/// <summary>
	/// Generates Errors if an image overlaps the job rect
	/// </summary>
	[Serializable]
	internal class FrameOutsideJob<T> : ErrorBase<T> where T : IElement
	{
		public FrameOutsideJob(T item, IFrame context)
			: base(item)
		{
			this._groupID = UpdateGroup.Images;
			this._msgRank = MsgRank.MajorWarning;
			string imageName = FrameUtil.GetImageName(context);

			if (!String.IsNullOrEmpty(imageName))
			{
				this._description = String.Format("{0}: {1}", imageName, Resources.ImagesOutsidePaperArea);
			}
			else
			{
				this._description = Resources.ImagesOutsidePaperArea;
			}
			this._priority = 1;
			this._item = item;
		}
	}
}
