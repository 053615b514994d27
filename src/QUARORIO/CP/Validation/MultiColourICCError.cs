/*
 * Error for image channel problems with multi-colour ICC profiles. ImageChannelValidator replaces
 * the fixed internal description with a resource message for each finding.
 */
using System;
using BasicTools.Logging;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using BasicTools.Logging;

namespace QUARORIO.CP.Validation
{
	[Serializable]
	internal class MultiColourICCError<T> : ErrorBase<T> where T: IElement
	{
		public MultiColourICCError(T item)
			: base(item)
		{
			_groupID = UpdateGroup.ImageChannels;
			_msgRank = UIErrorUpdater.MsgRank.Error;
			_description = "Internal Message: Wrong Multicolour icc colour Handling!";
			_priority = 1;
			this._item = item;
		}
	}
}
