/*
 * Warning about the job's printer state, in the printer ID group with priority 1;
 * JobPrinterValidator overrides its description and rank for rotary mismatches.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
	[Serializable]
	internal class JobPrinterStatusError<T> : ErrorBase<T> where T: IElement
	{
		public JobPrinterStatusError( T item )
			: base(item)
		{
			_groupID = UpdateGroup.JobPrinterID;
			_msgRank = MsgRank.Warning;
			_description = Resources.WarnMsg_JobPrinterStatusError;
			_priority = 1;
			this._item = item;
		}


	}
}
