/*
 * Observer passed to IErrorPool LogIn and LogOut; ErrorPoolChanged takes no arguments.
 */
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.UIErrorUpdater
{
	public interface IErrorObserver
	{
		void ErrorPoolChanged();
	}
}
