using System.Diagnostics;
using System.IO;

namespace QUARORIO.Win32.Wrappers
{
	/// <summary>
	/// The version resource of a file.
	/// </summary>
	public static class Win32APIVersion
	{
		/// <summary>
		/// the file version ("1.2.3.4"), and whether the file is marked as pre-release or debug
		/// build; an empty string if the file has none
		/// </summary>
		public static string GetFileVersionEasy(string sFileName, out bool bIsBeta, out bool bIsDebug)
		{
			bIsBeta = false;
			bIsDebug = false;
			if (string.IsNullOrEmpty(sFileName) || !File.Exists(sFileName))
				return string.Empty;
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(sFileName);
			bIsBeta = info.IsPreRelease;
			bIsDebug = info.IsDebug;
			return string.Format("{0}.{1}.{2}.{3}", info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
		}
	}
}
