/*
 * Error for a job whose printer is missing from the database: Error rank, a resource message, and
 * priority 0, where the other errors here use 1.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
	[Serializable]
	internal class JobPrinterIDError<T> : ErrorBase<T> where T : IElement
	{
		public JobPrinterIDError(T item)
			: base(item)
		{
			_groupID = UpdateGroup.JobPrinterID;
			_msgRank = MsgRank.Error;
			_description = Resources.ErrMsg_JobPrinterIDError;
			_priority = 0;
			this._item = item;
		}
	}
}
