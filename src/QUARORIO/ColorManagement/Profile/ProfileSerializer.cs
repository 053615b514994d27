// The file format of the MXC colour engine is not part of this program, so this is a plain
// stand-in: no file can be read (ReadProfile gives null, which the callers take as an unreadable
// file and exchange the whole file instead), and saving reports that the format is not supported.
using System;

namespace QUARORIO.ColorManagement.Profile
{
	/// <summary>
	/// Reads and writes MXC calibration profiles (.mxc files) of the MXC colour engine.
	/// </summary>
	public class ProfileSerializer
	{
		public Profile ReadProfile(string fileName)
		{
			return null;
		}

		public void SaveProfile(string fileName, Profile profile)
		{
			throw new NotSupportedException("The MXC profile format is not available: " + fileName);
		}
	}
}
