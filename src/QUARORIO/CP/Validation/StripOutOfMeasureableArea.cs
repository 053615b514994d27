/*
 * Defines a major-warning entry, filed under MediaAndScreening with priority 1, for strips the
 * printer cannot measure. LayoutValidator replaces its localized default text with a version
 * prefixed by the image name.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.UIErrorUpdater;
using System;

namespace QUARORIO.CP.Validation
{
	/// <summary>
	/// Generates errors if the strips are outside measureable area
	/// </summary>
	[Serializable]
	internal class StripOutOfMeasureableArea<T> : ErrorBase<T> where T : IElement
	{
		public StripOutOfMeasureableArea(T item)
			: base(item)
		{
			this._groupID = UpdateGroup.MediaAndScreening;
			this._msgRank = MsgRank.MajorWarning;
			this._description = Resources.JobProtocolValidationMediaWedgeCouldNotMeasured;
			this._priority = 1;
			this._item = item;
		}
	}
}
