/*
 * Error for an invalid spot colour resource, in the job spot colour group, with a fixed English
 * description and priority 1.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
	[Serializable]
	internal class JobSpotColorDBError<T> : ErrorBase<T> where T: IElement
	{
		public JobSpotColorDBError( T item )
			: base(item)
		{
			_groupID = UpdateGroup.JobSpotColor;
			_msgRank = MsgRank.Error;
			_description = "Invalid spot color resource!";
			_priority = 1;
			this._item = item;
		}
	}
}
