using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace QUARORIO.CP.Printer
{
	/// <summary>
	/// Colour profiles that Windows' colour management (mscms) has associated with a printer.
	/// Where that colour management is not there (not Windows), a printer has no profiles.
	/// </summary>
	public static class Win32Gdi
	{
		private const uint ENUM_TYPE_VERSION = 0x0300;
		private const uint ET_DEVICENAME = 0x00000001;
		private const uint ET_DEVICECLASS = 0x00800000;
		private const uint CLASS_PRINTER = 0x70727472; // 'prtr'

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct ENUMTYPE
		{
			public uint dwSize;
			public uint dwVersion;
			public uint dwFields;
			public string pDeviceName;
			public uint dwMediaType;
			public uint dwDitheringMode;
			public uint dwResolution0;
			public uint dwResolution1;
			public uint dwCMMType;
			public uint dwClass;
			public uint dwDataColorSpace;
			public uint dwConnectionSpace;
			public uint dwSignature;
			public uint dwPlatform;
			public uint dwProfileFlags;
			public uint dwManufacturer;
			public uint dwModel;
			public uint dwAttributes0;
			public uint dwAttributes1;
			public uint dwRenderingIntent;
			public uint dwCreator;
			public uint dwDeviceClass;
		}

		[DllImport("mscms.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "EnumColorProfilesW")]
		private static extern bool EnumColorProfiles(string pMachineName, ref ENUMTYPE pEnumRecord, byte[] pEnumerationBuffer, ref uint pdwSizeOfEnumerationBuffer, out uint pnProfiles);

		[DllImport("mscms.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetColorDirectoryW")]
		private static extern bool GetColorDirectory(string pMachineName, StringBuilder pBuffer, ref uint pdwSize);

		/// <summary>
		/// Full paths of the profiles associated with the printer, the printer's default first.
		/// </summary>
		public static List<string> GetProfilesForPrinter(string printerName)
		{
			List<string> profiles = new List<string>();
			if (string.IsNullOrEmpty(printerName))
				return profiles;

			try
			{
				ENUMTYPE enumType = new ENUMTYPE();
				enumType.dwSize = (uint)Marshal.SizeOf(typeof(ENUMTYPE));
				enumType.dwVersion = ENUM_TYPE_VERSION;
				enumType.dwFields = ET_DEVICENAME | ET_DEVICECLASS;
				enumType.pDeviceName = printerName;
				enumType.dwDeviceClass = CLASS_PRINTER;

				uint size = 0;
				uint count;
				// The first call only asks for the buffer size.
				EnumColorProfiles(null, ref enumType, null, ref size, out count);
				if (size == 0)
					return profiles;

				byte[] buffer = new byte[size];
				if (!EnumColorProfiles(null, ref enumType, buffer, ref size, out count))
					return profiles;

				uint dirSize = 260 * 2;
				StringBuilder dir = new StringBuilder((int)dirSize);
				string colorDirectory = GetColorDirectory(null, dir, ref dirSize) ? dir.ToString() : string.Empty;

				// The buffer holds the profile file names one after the other, each ended by a 0.
				foreach (string name in Encoding.Unicode.GetString(buffer).Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries))
				{
					profiles.Add(Path.Combine(colorDirectory, name));
				}
			}
			catch (DllNotFoundException)
			{
			}
			catch (EntryPointNotFoundException)
			{
			}
			return profiles;
		}
	}
}
