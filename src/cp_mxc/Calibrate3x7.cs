/*
 * A standalone client under another name, hidden from COM.
 */
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace cp_mxc
{
	[ComVisible(false)]
	public class Calibrate3x7 : CaliNxNClient
	{
		public Calibrate3x7()
		{

		}

	}
}
