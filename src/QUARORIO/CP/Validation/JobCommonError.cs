/*
 * A job-level error with Error rank, an empty description and priority 1; it is built without an
 * item.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
	[Serializable]
	internal class JobCommonError<T> : ErrorBase<T> where T: IElement
	{
		
		public JobCommonError()
		{
			_groupID = UpdateGroup.Job;
			_msgRank = MsgRank.Error;
			_description = string.Empty;
			_priority = 1;
		}
	}
}
