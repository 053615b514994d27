using System;
using System.Runtime.InteropServices;
using System.Text;

namespace QUARORIO.Win32.Wrappers
{
	/// <summary>
	/// Network functions of mpr.dll.
	/// </summary>
	public static class Win32APINetworking
	{
		private const string Mpr = "mpr.dll";

		[DllImport(Mpr, CharSet = CharSet.Auto)]
		public static extern ErrorCodes WNetAddConnection3(IntPtr hwndOwner, NETRESOURCE lpNetResource, string lpPassword, string lpUserName, ConnectionType dwFlags);

		[DllImport(Mpr, CharSet = CharSet.Auto)]
		public static extern ErrorCodes WNetOpenEnum(ResourceScope dwScope, ResourceType dwType, ResourceUsage dwUsage, NETRESOURCE lpNetResource, out IntPtr lphEnum);

		[DllImport(Mpr, CharSet = CharSet.Auto)]
		public static extern ErrorCodes WNetEnumResource(IntPtr hEnum, ref uint lpcCount, IntPtr lpBuffer, ref uint lpBufferSize);

		[DllImport(Mpr)]
		public static extern ErrorCodes WNetCloseEnum(IntPtr hEnum);

		[DllImport(Mpr, CharSet = CharSet.Auto, EntryPoint = "WNetGetUniversalName")]
		private static extern ErrorCodes WNetGetUniversalNameNative(string lpLocalPath, InfoLevel dwInfoLevel, IntPtr lpBuffer, ref uint lpBufferSize);

		/// <summary>
		/// the universal (UNC) name of a local path; ERROR_NOT_SUPPORTED where the system has no mpr.dll
		/// (Mono outside Windows), so that callers keep the path as given
		/// </summary>
		public static ErrorCodes WNetGetUniversalName(string lpLocalPath, InfoLevel dwInfoLevel, IntPtr lpBuffer, ref uint lpBufferSize)
		{
			try
			{
				return WNetGetUniversalNameNative(lpLocalPath, dwInfoLevel, lpBuffer, ref lpBufferSize);
			}
			catch (DllNotFoundException)
			{
				return ErrorCodes.ERROR_NOT_SUPPORTED;
			}
		}

		[DllImport(Mpr, CharSet = CharSet.Auto, EntryPoint = "WNetGetLastError")]
		private static extern ErrorCodes WNetGetLastErrorNative(ref uint lpError, StringBuilder lpErrorBuf, uint nErrorBufSize, StringBuilder lpNameBuf, uint nNameBufSize);

		/// <summary>
		/// the extended error of the last WNet call: its code, its text and the name of the network
		/// provider that raised it
		/// </summary>
		public static ErrorCodes WNetGetLastError(ref uint lpError, ref string errorText, uint nErrorBufSize, ref string providerName, uint nNameBufSize)
		{
			StringBuilder errorBuf = new StringBuilder((int)nErrorBufSize);
			StringBuilder nameBuf = new StringBuilder((int)nNameBufSize);
			ErrorCodes result = WNetGetLastErrorNative(ref lpError, errorBuf, nErrorBufSize, nameBuf, nNameBufSize);
			errorText = errorBuf.ToString();
			providerName = nameBuf.ToString();
			return result;
		}
	}
}
