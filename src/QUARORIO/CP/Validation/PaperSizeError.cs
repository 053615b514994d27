/*
 * Paper size finding with Error rank by default and an empty description; callers set the text and
 * may lower the rank.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
	[Serializable]
	internal class PaperSizeError<T> : ErrorBase<T> where T: IElement
	{
		public PaperSizeError( T item )
			: base(item)
		{
			_groupID = UpdateGroup.PaperSize;
			_msgRank = MsgRank.Error;
			_description = string.Empty;
			_priority = 1;
			this._item = item;
		}
	}
}
