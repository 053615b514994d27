using System.Windows.Forms;

namespace QUARORIO.Dialogs
{
	/// <summary>
	/// Base of the program's settings controls that stand on the persistent forms
	/// (<see cref="QuarorioPersistentForm"/>).
	/// </summary>
	public class QuarorioPersistentUserControl : UserControl
	{
	}
}
