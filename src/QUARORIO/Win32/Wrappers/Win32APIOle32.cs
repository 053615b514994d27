using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Win32.Wrappers
{
	/// <summary>
	/// Functions of ole32.dll that register class factories of a COM server.
	/// </summary>
	public static class Win32APIOle32
	{
		private const string Ole32 = "ole32.dll";

		[DllImport(Ole32)]
		public static extern int CoRegisterClassObject(ref Guid rclsid, [MarshalAs(UnmanagedType.IUnknown)] object pUnk, uint dwClsContext, uint flags, out uint lpdwRegister);

		[DllImport(Ole32)]
		public static extern int CoResumeClassObjects();

		[DllImport(Ole32)]
		public static extern int CoRevokeClassObject(uint dwRegister);

		[DllImport(Ole32)]
		public static extern void CoFreeUnusedLibraries();
	}
}
