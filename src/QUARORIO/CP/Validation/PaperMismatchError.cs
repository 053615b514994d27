/*
 * Paper mismatch finding in the paper size group, Warning rank by default, with an empty
 * description that callers fill in.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
	[Serializable]
	internal class PaperMismatchError<T> : ErrorBase<T> where T: IElement
	{
		public PaperMismatchError(T item )
			: base(item)
		{
			_groupID = UpdateGroup.PaperSize;
			_msgRank = MsgRank.Warning;
			_description = string.Empty;
			_priority = 1;
			this._item = item;
		}
	}
}
