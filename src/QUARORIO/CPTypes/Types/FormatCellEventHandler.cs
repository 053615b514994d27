using System.Windows.Forms;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// eventhande for formatting a datagridview cell
	/// </summary>
	public delegate void FormatCellEventHandler(object sender, DataGridFormatCellEventArgs e);
}
