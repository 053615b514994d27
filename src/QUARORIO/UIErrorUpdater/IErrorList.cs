/*
 * Exposes errors by index: GetNumberOfErrors gives the count the per-index getters are read
 * against, and ErrorListChanged signals changes.
 */
using System;

using QUARORIO.CP.Validation;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.UIErrorUpdater
{
	public interface IErrorList
	{
		void CleanUp();

		string GetErrorDescription(int index);

		MsgRank GetErrorMessageRank(int index);

		UpdateGroup GetErrorGroup(int index);

		Guid GetElementID(int index);

		int GetNumberOfErrors();

		event EventHandler ErrorListChanged;
	}
}
