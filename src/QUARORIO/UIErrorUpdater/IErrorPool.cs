using System.Collections.Generic;

using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.UIErrorUpdater
{
	/// <summary>
	/// Queries hand their list back through an out parameter and report status in the returned
	/// IQuarorioResult.
	/// </summary>
	public interface IErrorPool<ItemType>
	{
		IQuarorioResult GetAllErrors(out IList<IError<ItemType>> errors);

		IQuarorioResult GetErrorsForItem(ItemType item, out IList<IError<ItemType>> errors);

		IQuarorioResult AddError(IError<ItemType> error);

		/// <summary>
		/// Removes one item's errors for one group only, matched against IError.GroupID.
		/// </summary>
		IQuarorioResult RemoveErrors(ItemType item, UpdateGroup groupID);

		IQuarorioResult RemoveAllErrors();

		IQuarorioResult LogIn(IErrorObserver errorVisualizer);

		IQuarorioResult LogOut(IErrorObserver errorVisualizer);

		void Refresh();
	}
}
