/*
 * Imports the standard COM IClassFactory by its IID; the method order must follow the COM vtable,
 * so the members cannot be rearranged.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.ServiceTools.Com
{
  [ComImport, ComVisible(false), Guid("00000001-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  interface IClassFactory
  {
    void CreateInstance(IntPtr inUnkOuter, ref Guid inRequestedInterfaceID, out IntPtr outObject);
    void LockServer([In, MarshalAs(UnmanagedType.Bool)] bool inLock);
  }
}
