/*
 * Exposes native measurement-device functions to managed code as static methods, in two groups:
 * imports from the i1Pro and i1iO DLL pairs, and a thin adapter over FD75DeviceInterface. Each
 * native entry point is imported twice, once from the 32-bit DLL and once from the 64-bit DLL, and
 * a public wrapper picks the import that matches the process bitness held in Is64, so only the DLL
 * that fits the process is ever called. Device-level calls all take an IntPtr device handle, which
 * the wrappers pass through untouched. The FD-75 methods call FD75DeviceInterface directly and
 * cast its int result codes to KonicaMinoltaFD75ErrorCodes. The callback delegates and the
 * I1_Point struct define the shapes that cross the native boundary.
 */
using QUARORIO.Shared.Measurement.Devices.EyeOne;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace QUARORIO.Shared.Measurement.Devices
{
    /// <summary>
    /// Holds only static members, so every caller shares the single Is64 value and the same set of
    /// imports.
    /// </summary>
    internal class NativeMethods
    {
        /// <summary>
        /// Private, so the class cannot be instantiated and all access goes through the static
        /// members.
        /// </summary>
        private NativeMethods()
        {
        }

        /// <summary>
        /// Reads a per-device option as text by handing I1_GetOption a fixed 256-character buffer,
        /// so the choice between 32-bit and 64-bit DLLs is made by that wrapper.
        /// </summary>
        public static string GetOption(IntPtr deviceHandle, string key)
        {
            // Capacity 256 sets the size of the buffer the marshaller hands to native code for the
            // value.
            StringBuilder sb = new StringBuilder(256);
            // Set equal to the buffer capacity so native code is told how many characters it may
            // write; it is passed by ref and the call may change it, but the new value is not read
            // here.
            uint size = 256;
            // The returned I1_ResultType is not kept; the method's result comes only from what the
            // buffer holds after the call.
            I1_GetOption(deviceHandle, key, sb, ref size);

            // Converts the ANSI text that native code wrote into the buffer into the returned
            // managed string.
            return sb.ToString();
        }

        /// <summary>
        /// Signature of a device event callback. The Cdecl attribute makes any function pointer
        /// built from this delegate use the same calling convention as the imports, and context is
        /// an opaque pointer carried alongside each event.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void I1_EventHandler(IntPtr deviceHandle, QUARORIODeviceConstants.I1_DeviceEvent eventType, IntPtr context);

        /// <summary>
        /// Row callback for I1_ScanChart, called with the row number; its I1_ResultType return goes
        /// back to native code. The delegate has to be turned into a function pointer and kept
        /// referenced for as long as native code may call it, or the garbage collector can reclaim
        /// it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate QUARORIODeviceConstants.I1_ResultType I1_ScanRowBeginCallback(IntPtr deviceHandle, uint row, IntPtr context);

        /// <summary>
        /// Row-end counterpart of I1_ScanRowBeginCallback, with the same shape and calling
        /// convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate QUARORIODeviceConstants.I1_ResultType I1_ScanRowEndCallback(IntPtr deviceHandle, uint row, IntPtr context);

        /// <summary>
        /// Two-float position used by the table calls. As a struct with default sequential layout,
        /// its fields are laid out x then y, so reordering them changes what native code receives.
        /// </summary>
        public struct I1_Point
        {
            public float x;
            public float y;
        }

        /// <summary>
        /// Evaluated once when the type initializes. IntPtr is 8 bytes in a 64-bit process and 4 in
        /// a 32-bit one, so this fixes the 64-bit or 32-bit DLL choice for the rest of the process
        /// lifetime.
        /// </summary>
        private static readonly bool Is64 = IntPtr.Size == 8;

        /// <summary>
        /// The imports with _32 and _64 suffixes back the EyeOnePro wrappers below. They bind the
        /// same native entry points as the x86_ and x64_ imports further down, only under other
        /// managed names. devices goes by ref so native code can set the pointer, and count is
        /// filled through out.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetDevices", CallingConvention = CallingConvention.Cdecl)]
        internal static extern QUARORIODeviceConstants.I1_ResultType EyeOneProGetDevices_32(ref IntPtr devices, out uint count);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetDevices", CallingConvention = CallingConvention.Cdecl)]
        internal static extern QUARORIODeviceConstants.I1_ResultType EyeOneProGetDevices_64(ref IntPtr devices, out uint count);

        /// <summary>
        /// The handle is passed by value, so native code cannot replace the caller's handle.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_OpenDevice", CallingConvention = CallingConvention.Cdecl)]
        internal static extern QUARORIODeviceConstants.I1_ResultType EyeOneProOpenDevice_32(IntPtr deviceHandle);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_OpenDevice", CallingConvention = CallingConvention.Cdecl)]
        internal static extern QUARORIODeviceConstants.I1_ResultType EyeOneProOpenDevice_64(IntPtr deviceHandle);

        /// <summary>
        /// Takes the same handle as the open import and reports the outcome as an I1_ResultType.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_CloseDevice", CallingConvention = CallingConvention.Cdecl)]
        internal static extern QUARORIODeviceConstants.I1_ResultType EyeOneProCloseDevice_32(IntPtr deviceHandle);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_CloseDevice", CallingConvention = CallingConvention.Cdecl)]
        internal static extern QUARORIODeviceConstants.I1_ResultType EyeOneProCloseDevice_64(IntPtr deviceHandle);

        /// <summary>
        /// SetLastError makes the runtime save the thread's last native error right after the call,
        /// so Marshal.GetLastWin32Error can read it. The native return is a function pointer that
        /// the marshaller wraps in an I1_EventHandler delegate, while eventHandler is a raw pointer
        /// that the caller must produce from its own delegate.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_RegisterDeviceEventHandler", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        internal static extern I1_EventHandler EyeOneProRegisterEventHandler_32(IntPtr eventHandler, IntPtr context);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_RegisterDeviceEventHandler", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        internal static extern I1_EventHandler EyeOneProRegisterEventHandler_64(IntPtr eventHandler, IntPtr context);

        /// <summary>
        /// Uses the 64-bit import when Is64 is true and the 32-bit one otherwise. If the chosen DLL
        /// is absent, the first call throws DllNotFoundException, and the other DLL is never
        /// loaded.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType EyeOneProGetDevices(ref IntPtr devices, out uint count)
        {
            if (Is64)
            {
                return EyeOneProGetDevices_64(ref devices, out count);
            }
            else
            {
                return EyeOneProGetDevices_32(ref devices, out count);
            }
        }

        /// <summary>
        /// Same dispatch as EyeOneProGetDevices; forwards the handle unchanged and returns the
        /// native result code as it is.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType EyeOneProOpenDevice(IntPtr deviceHandle)
        {
            if (Is64)
            {
                return EyeOneProOpenDevice_64(deviceHandle);
            }
            else
            {
                return EyeOneProOpenDevice_32(deviceHandle);
            }
        }

        /// <summary>
        /// Dispatches on Is64 like the other EyeOnePro wrappers and returns the result code without
        /// checking it.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType EyeOneProCloseDevice(IntPtr deviceHandle)
        {
            if (Is64)
            {
                return EyeOneProCloseDevice_64(deviceHandle);
            }
            else
            {
                return EyeOneProCloseDevice_32(deviceHandle);
            }
        }

        /// <summary>
        /// Returns the delegate built from the native return pointer. Because both imports set
        /// SetLastError, a caller can read Marshal.GetLastWin32Error right after this returns.
        /// </summary>
        public static I1_EventHandler EyeOneProRegisterEventHandler(IntPtr eventHandler, IntPtr context)
        {
            if (Is64)
            {
                return EyeOneProRegisterEventHandler_64(eventHandler, context);
            }
            else
            {
                return EyeOneProRegisterEventHandler_32(eventHandler, context);
            }
        }

        /// <summary>
        /// Second import set, named x86_ and x64_, backing the I1_ wrappers; the two imports in
        /// each pair differ only in the DLL name.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetDevices", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_GetDevices(ref IntPtr devices, out uint count);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetDevices", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_GetDevices(ref IntPtr devices, out uint count);

        [DllImport("i1Pro.dll", EntryPoint = "I1_OpenDevice", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_OpenDevice(IntPtr devHndl);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_OpenDevice", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_OpenDevice(IntPtr devHndl);

        [DllImport("i1Pro.dll", EntryPoint = "I1_CloseDevice", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_CloseDevice(IntPtr devHndl);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_CloseDevice", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_CloseDevice(IntPtr devHndl);

        /// <summary>
        /// Key and value are marshalled as ANSI C strings. Unlike I1_SetOption, this call takes no
        /// device handle.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_SetGlobalOption", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_SetGlobalOption([MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] string value);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_SetGlobalOption", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_SetGlobalOption([MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] string value);

        /// <summary>
        /// buffer is marshalled as an ANSI output buffer sized by the StringBuilder capacity. size
        /// carries the buffer length in and whatever length native code reports back out.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetGlobalOption", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_GetGlobalOption([MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, ref uint size);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetGlobalOption", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_GetGlobalOption([MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, ref uint size);

        /// <summary>
        /// Returns a raw pointer instead of filling a buffer. No conversion is done, so reading
        /// what it points to is left to the caller.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetGlobalOptionD", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr x86_I1_GetGlobalOptionD([MarshalAs(UnmanagedType.LPStr)] string key);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetGlobalOptionD", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr x64_I1_GetGlobalOptionD([MarshalAs(UnmanagedType.LPStr)] string key);

        /// <summary>
        /// Per-device form of the global option setter, with the device handle first.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_SetOption", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_SetOption(IntPtr devHndl, [MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] string value);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_SetOption", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_SetOption(IntPtr devHndl, [MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] string value);

        /// <summary>
        /// Per-device form of the buffered getter, reached by GetOption through the I1_GetOption
        /// wrapper.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetOption", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_GetOption(IntPtr devHndl, [MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, ref uint size);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetOption", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_GetOption(IntPtr devHndl, [MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, ref uint size);

        /// <summary>
        /// Handle-scoped counterpart of x86_I1_GetGlobalOptionD; it also returns a raw pointer.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetOptionD", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr x86_I1_GetOptionD(IntPtr devHndl, [MarshalAs(UnmanagedType.LPStr)] string key);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetOptionD", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr x64_I1_GetOptionD(IntPtr devHndl, [MarshalAs(UnmanagedType.LPStr)] string key);

        /// <summary>
        /// Returns the connection status enum directly instead of an I1_ResultType.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetConnectionStatus", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ConnectionStatusType x86_I1_GetConnectionStatus(IntPtr devHndl);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetConnectionStatus", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ConnectionStatusType x64_I1_GetConnectionStatus(IntPtr devHndl);

        /// <summary>
        /// Button status is likewise returned directly as an enum value.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetButtonStatusD", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ButtonStatusType x86_I1_GetButtonStatusD(IntPtr devHndl);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetButtonStatusD", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ButtonStatusType x64_I1_GetButtonStatusD(IntPtr devHndl);

        /// <summary>
        /// Calibrate and TriggerMeasurement take only the handle and report their outcome through
        /// I1_ResultType.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_Calibrate", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_Calibrate(IntPtr devHndl);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_Calibrate", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_Calibrate(IntPtr devHndl);

        [DllImport("i1Pro.dll", EntryPoint = "I1_TriggerMeasurement", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_TriggerMeasurement(IntPtr devHndl);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_TriggerMeasurement", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_TriggerMeasurement(IntPtr devHndl);

        /// <summary>
        /// Returns a plain int count instead of a result code.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetNumberOfAvailableSamples", CallingConvention = CallingConvention.Cdecl)]
        private static extern int x86_I1_GetNumberOfAvailableSamples(IntPtr devHndl);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetNumberOfAvailableSamples", CallingConvention = CallingConvention.Cdecl)]
        private static extern int x64_I1_GetNumberOfAvailableSamples(IntPtr devHndl);

        /// <summary>
        /// [In, Out] makes the marshaller copy the caller's float array to native code and copy it
        /// back afterward. No length is passed, so the caller must allocate an array large enough
        /// for whatever the native function writes. index is a C# long, which is 64 bits in both
        /// builds.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetSpectrum", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_GetSpectrum(IntPtr devHndl, [In, Out] float[] spectrum, long index);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetSpectrum", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_GetSpectrum(IntPtr devHndl, [In, Out] float[] spectrum, long index);

        /// <summary>
        /// Same marshalling as the spectrum import, used for the tristimulus values of the sample
        /// at index.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetTriStimulus", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_GetTriStimulus(IntPtr devHndl, [In, Out] float[] tristimulus, long index);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetTriStimulus", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_GetTriStimulus(IntPtr devHndl, [In, Out] float[] tristimulus, long index);

        /// <summary>
        /// Fills densities in place and also returns autoDensityIndex through an out parameter.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetDensities", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_GetDensities(IntPtr devHndl, [In, Out] float[] densities, out long autoDensityIndex, long index);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetDensities", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_GetDensities(IntPtr devHndl, [In, Out] float[] densities, out long autoDensityIndex, long index);

        /// <summary>
        /// Returns a single density through an out float instead of an array.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_GetDensity", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_GetDensity(IntPtr devHndl, out float density, long index);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_GetDensity", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_GetDensity(IntPtr devHndl, out float density, long index);

        /// <summary>
        /// [In] copies the array to native code only; changes made there are not copied back.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_SetSubstrate", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_SetSubstrate(IntPtr devHndl, [In] float[] spectrum);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_SetSubstrate", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_SetSubstrate(IntPtr devHndl, [In] float[] spectrum);

        /// <summary>
        /// lineSize is passed next to the array, so the count native code receives comes from this
        /// argument and not from the array's Length.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_SetReferenceChartLine", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_SetReferenceChartLine(IntPtr devHndl, [In] float[] referenceChartLine, long lineSize);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_SetReferenceChartLine", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_SetReferenceChartLine(IntPtr devHndl, [In] float[] referenceChartLine, long lineSize);

        /// <summary>
        /// Same entry point as the EyeOnePro register imports, but typed with
        /// QUARORIOBaseDllWrapperEyeOne.I1_EventHandler, so the returned pointer is wrapped in that
        /// delegate type.
        /// </summary>
        [DllImport("i1Pro.dll", EntryPoint = "I1_RegisterDeviceEventHandler", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern QUARORIOBaseDllWrapperEyeOne.I1_EventHandler x86_I1_RegisterDeviceEventHandler(IntPtr eventHandler, IntPtr context);

        [DllImport("i1Pro64.dll", EntryPoint = "I1_RegisterDeviceEventHandler", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern QUARORIOBaseDllWrapperEyeOne.I1_EventHandler x64_I1_RegisterDeviceEventHandler(IntPtr eventHandler, IntPtr context);

        /// <summary>
        /// The table functions come from a separate DLL pair, i1iO.dll and i1iO64.dll, chosen by
        /// the same Is64 rule.
        /// </summary>
        [DllImport("i1iO.dll", EntryPoint = "I1_RegisterTableExtensions", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_RegisterTableExtensions();

        [DllImport("i1iO64.dll", EntryPoint = "I1_RegisterTableExtensions", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_RegisterTableExtensions();

        /// <summary>
        /// position is passed by ref, so native code writes the current position into the caller's
        /// struct.
        /// </summary>
        [DllImport("i1iO.dll", EntryPoint = "I1_GetPosition", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_GetPosition(IntPtr devHndl, ref I1_Point position);

        [DllImport("i1iO64.dll", EntryPoint = "I1_GetPosition", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_GetPosition(IntPtr devHndl, ref I1_Point position);

        /// <summary>
        /// Passed by value, so native code gets a copy of both floats.
        /// </summary>
        [DllImport("i1iO.dll", EntryPoint = "I1_SetPosition", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_SetPosition(IntPtr devHndl, I1_Point position);

        [DllImport("i1iO64.dll", EntryPoint = "I1_SetPosition", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_SetPosition(IntPtr devHndl, I1_Point position);

        [DllImport("i1iO.dll", EntryPoint = "I1_MoveToHomePosition", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_MoveToHomePosition(IntPtr devHndl);

        [DllImport("i1iO64.dll", EntryPoint = "I1_MoveToHomePosition", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_MoveToHomePosition(IntPtr devHndl);

        /// <summary>
        /// Start and end points are both passed by value.
        /// </summary>
        [DllImport("i1iO.dll", EntryPoint = "I1_Scan", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_Scan(IntPtr devHndl, I1_Point startPos, I1_Point endPos);

        [DllImport("i1iO64.dll", EntryPoint = "I1_Scan", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_Scan(IntPtr devHndl, I1_Point startPos, I1_Point endPos);

        /// <summary>
        /// The chart is described by three corners plus row and column counts. The two callbacks
        /// are raw function pointers passed with context, so callers convert
        /// I1_ScanRowBeginCallback and I1_ScanRowEndCallback delegates to pointers and keep those
        /// delegates referenced until the scan returns.
        /// </summary>
        [DllImport("i1iO.dll", EntryPoint = "I1_ScanChart", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x86_I1_ScanChart(IntPtr devHndl, I1_Point topLeft, I1_Point bottomLeft, I1_Point bottomRight, uint numRows, uint numCols, IntPtr rowBeginCallback, IntPtr rowEndCallback, IntPtr context);

        [DllImport("i1iO64.dll", EntryPoint = "I1_ScanChart", CallingConvention = CallingConvention.Cdecl)]
        private static extern QUARORIODeviceConstants.I1_ResultType x64_I1_ScanChart(IntPtr devHndl, I1_Point topLeft, I1_Point bottomLeft, I1_Point bottomRight, uint numRows, uint numCols, IntPtr rowBeginCallback, IntPtr rowEndCallback, IntPtr context);

        /// <summary>
        /// The I1_ wrappers test !Is64 first, the reverse of the EyeOnePro wrappers, but both reach
        /// the 64-bit DLL exactly when IntPtr.Size is 8.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_GetDevices(ref IntPtr devices, out uint count)
        {
            if (!Is64)
            {
                return x86_I1_GetDevices(ref devices, out count);
            }
            else
            {
                return x64_I1_GetDevices(ref devices, out count);
            }
        }

        /// <summary>
        /// Forwards the handle and returns the native result code without inspecting it.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_OpenDevice(IntPtr devHndl)
        {
            if (!Is64)
            {
                return x86_I1_OpenDevice(devHndl);
            }
            else
            {
                return x64_I1_OpenDevice(devHndl);
            }
        }

        /// <summary>
        /// Same dispatch as I1_OpenDevice; the handle goes through unchanged.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_CloseDevice(IntPtr devHndl)
        {
            if (!Is64)
            {
                return x86_I1_CloseDevice(devHndl);
            }
            else
            {
                return x64_I1_CloseDevice(devHndl);
            }
        }

        /// <summary>
        /// The MarshalAs attributes on this ordinary managed method only mark intent. The ANSI
        /// conversion is done by the attributes on the extern it calls.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_SetGlobalOption([MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] string value)
        {
            if (!Is64)
            {
                return x86_I1_SetGlobalOption(key, value);
            }
            else
            {
                return x64_I1_SetGlobalOption(key, value);
            }
        }

        /// <summary>
        /// The caller owns the StringBuilder, and size must describe its capacity, as GetOption
        /// does with 256 for both.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_GetGlobalOption([MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, ref uint size)
        {
            if (!Is64)
            {
                return x86_I1_GetGlobalOption(key, buffer, ref size);
            }
            else
            {
                return x64_I1_GetGlobalOption(key, buffer, ref size);
            }
        }

        /// <summary>
        /// Passes the native pointer back without reading it.
        /// </summary>
        public static IntPtr I1_GetGlobalOptionD([MarshalAs(UnmanagedType.LPStr)] string key)
        {
            if (!Is64)
            {
                return x86_I1_GetGlobalOptionD(key);
            }
            else
            {
                return x64_I1_GetGlobalOptionD(key);
            }
        }

        /// <summary>
        /// Device option setter with the same ANSI conversion as the global form.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_SetOption(IntPtr devHndl, [MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] string value)
        {
            if (!Is64)
            {
                return x86_I1_SetOption(devHndl, key, value);
            }
            else
            {
                return x64_I1_SetOption(devHndl, key, value);
            }
        }

        /// <summary>
        /// Used by GetOption. buffer and size pass through by reference to the chosen import, so
        /// the caller sees native changes to both.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_GetOption(IntPtr devHndl, [MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, ref uint size)
        {
            if (!Is64)
            {
                return x86_I1_GetOption(devHndl, key, buffer, ref size);
            }
            else
            {
                return x64_I1_GetOption(devHndl, key, buffer, ref size);
            }
        }

        /// <summary>
        /// Returns the per-device pointer untouched, like I1_GetGlobalOptionD.
        /// </summary>
        public static IntPtr I1_GetOptionD(IntPtr devHndl, [MarshalAs(UnmanagedType.LPStr)] string key)
        {
            if (!Is64)
            {
                return x86_I1_GetOptionD(devHndl, key);
            }
            else
            {
                return x64_I1_GetOptionD(devHndl, key);
            }
        }

        /// <summary>
        /// Returns the status enum just as native code gives it; no result code is involved.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ConnectionStatusType I1_GetConnectionStatus(IntPtr devHndl)
        {
            if (!Is64)
            {
                return x86_I1_GetConnectionStatus(devHndl);
            }
            else
            {
                return x64_I1_GetConnectionStatus(devHndl);
            }
        }

        /// <summary>
        /// Same pattern as I1_GetConnectionStatus, here for the button state.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ButtonStatusType I1_GetButtonStatusD(IntPtr devHndl)
        {
            if (!Is64)
            {
                return x86_I1_GetButtonStatusD(devHndl);
            }
            else
            {
                return x64_I1_GetButtonStatusD(devHndl);
            }
        }

        /// <summary>
        /// Forwards the handle and returns the calibration result code unchanged.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_Calibrate(IntPtr devHndl)
        {
            if (!Is64)
            {
                return x86_I1_Calibrate(devHndl);
            }
            else
            {
                return x64_I1_Calibrate(devHndl);
            }
        }

        /// <summary>
        /// Forwards the handle and returns the trigger result code unchanged.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_TriggerMeasurement(IntPtr devHndl)
        {
            if (!Is64)
            {
                return x86_I1_TriggerMeasurement(devHndl);
            }
            else
            {
                return x64_I1_TriggerMeasurement(devHndl);
            }
        }

        /// <summary>
        /// The count is returned exactly as native code gives it, with no range check.
        /// </summary>
        public static int I1_GetNumberOfAvailableSamples(IntPtr devHndl)
        {
            if (!Is64)
            {
                return x86_I1_GetNumberOfAvailableSamples(devHndl);
            }
            else
            {
                return x64_I1_GetNumberOfAvailableSamples(devHndl);
            }
        }

        /// <summary>
        /// The same array instance reaches native code and receives the copied-back values, so the
        /// caller reads the results from the array it passed.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_GetSpectrum(IntPtr devHndl, [In, Out] float[] spectrum, long index)
        {
            if (!Is64)
            {
                return x86_I1_GetSpectrum(devHndl, spectrum, index);
            }
            else
            {
                return x64_I1_GetSpectrum(devHndl, spectrum, index);
            }
        }

        /// <summary>
        /// Same in-place array pattern as I1_GetSpectrum, for the tristimulus values.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_GetTriStimulus(IntPtr devHndl, [In, Out] float[] tristimulus, long index)
        {
            if (!Is64)
            {
                return x86_I1_GetTriStimulus(devHndl, tristimulus, index);
            }
            else
            {
                return x64_I1_GetTriStimulus(devHndl, tristimulus, index);
            }
        }

        /// <summary>
        /// The out autoDensityIndex is forwarded straight from the import, so it is assigned when
        /// the native call returns.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_GetDensities(IntPtr devHndl, [In, Out] float[] densities, out long autoDensityIndex, long index)
        {
            if (!Is64)
            {
                return x86_I1_GetDensities(devHndl, densities, out autoDensityIndex, index);
            }
            else
            {
                return x64_I1_GetDensities(devHndl, densities, out autoDensityIndex, index);
            }
        }

        /// <summary>
        /// The out density is forwarded straight through from the chosen import.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_GetDensity(IntPtr devHndl, out float density, long index)
        {
            if (!Is64)
            {
                return x86_I1_GetDensity(devHndl, out density, index);
            }
            else
            {
                return x64_I1_GetDensity(devHndl, out density, index);
            }
        }

        /// <summary>
        /// The spectrum array is only read by the call, never written back.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_SetSubstrate(IntPtr devHndl, [In] float[] spectrum)
        {
            if (!Is64)
            {
                return x86_I1_SetSubstrate(devHndl, spectrum);
            }
            else
            {
                return x64_I1_SetSubstrate(devHndl, spectrum);
            }
        }

        /// <summary>
        /// lineSize goes through unchanged; nothing here checks it against
        /// referenceChartLine.Length.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_SetReferenceChartLine(IntPtr devHndl, [In] float[] referenceChartLine, long lineSize)
        {
            if (!Is64)
            {
                return x86_I1_SetReferenceChartLine(devHndl, referenceChartLine, lineSize);
            }
            else
            {
                return x64_I1_SetReferenceChartLine(devHndl, referenceChartLine, lineSize);
            }
        }

        /// <summary>
        /// Internal, unlike the other wrappers, and typed with the delegate from
        /// QUARORIOBaseDllWrapperEyeOne rather than the one declared in this class.
        /// </summary>
        internal static QUARORIOBaseDllWrapperEyeOne.I1_EventHandler I1_RegisterDeviceEventHandler(IntPtr eventHandler, IntPtr context)
        {
            if (!Is64)
            {
                return x86_I1_RegisterDeviceEventHandler(eventHandler, context);
            }
            else
            {
                return x64_I1_RegisterDeviceEventHandler(eventHandler, context);
            }
        }

        /// <summary>
        /// Takes no handle or arguments and calls into the i1iO DLL pair rather than i1Pro.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_RegisterTableExtensions()
        {
            if (!Is64)
            {
                return x86_I1_RegisterTableExtensions();
            }
            else
            {
                return x64_I1_RegisterTableExtensions();
            }
        }

        /// <summary>
        /// The ref is kept through the wrapper, so native code writes straight into the caller's
        /// I1_Point.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_GetPosition(IntPtr devHndl, ref I1_Point position)
        {
            if (!Is64)
            {
                return x86_I1_GetPosition(devHndl, ref position);
            }
            else
            {
                return x64_I1_GetPosition(devHndl, ref position);
            }
        }

        /// <summary>
        /// A copy of the caller's point is passed on.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_SetPosition(IntPtr devHndl, I1_Point position)
        {
            if (!Is64)
            {
                return x86_I1_SetPosition(devHndl, position);
            }
            else
            {
                return x64_I1_SetPosition(devHndl, position);
            }
        }

        /// <summary>
        /// Only the handle is needed; the result code comes back unchanged.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_MoveToHomePosition(IntPtr devHndl)
        {
            if (!Is64)
            {
                return x86_I1_MoveToHomePosition(devHndl);
            }
            else
            {
                return x64_I1_MoveToHomePosition(devHndl);
            }
        }

        /// <summary>
        /// Both points are copied through to the chosen import.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_Scan(IntPtr devHndl, I1_Point startPos, I1_Point endPos)
        {
            if (!Is64)
            {
                return x86_I1_Scan(devHndl, startPos, endPos);
            }
            else
            {
                return x64_I1_Scan(devHndl, startPos, endPos);
            }
        }

        /// <summary>
        /// All nine arguments go through unchanged, including the callback pointers and context.
        /// </summary>
        public static QUARORIODeviceConstants.I1_ResultType I1_ScanChart(IntPtr devHndl, I1_Point topLeft, I1_Point bottomLeft, I1_Point bottomRight, uint numRows, uint numCols, IntPtr rowBeginCallback, IntPtr rowEndCallback, IntPtr context)
        {
            if (!Is64)
            {
                return x86_I1_ScanChart(devHndl, topLeft, bottomLeft, bottomRight, numRows, numCols, rowBeginCallback, rowEndCallback, context);
            }
            else
            {
                return x64_I1_ScanChart(devHndl, topLeft, bottomLeft, bottomRight, numRows, numCols, rowBeginCallback, rowEndCallback, context);
            }
        }

        #region Konica Minolta FD-75

        // The FD-75 device interface (KonicaMinolta.FD75, a stand-in in stubs/) works with int
        // result codes; they are the values of KonicaMinoltaFD75ErrorCodes.

        public static QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes KonicaMinoltaFD75DIEnumDevice(ref IntPtr deviceHandle)
        {
            // EnumDevice receives the handle by ref so it can hand back a device handle. The int
            // result is cast to the error-code enum, and because C# enum casts do not validate, a
            // code with no named member still comes through as its number.
            return (QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes)global::KonicaMinolta.FD75.FD75DeviceInterface.EnumDevice(ref deviceHandle);
        }

        /// <summary>
        /// Same cast pattern as KonicaMinoltaFD75DIEnumDevice; the handle goes by value.
        /// </summary>
        public static QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes KonicaMinoltaFD75DICloseDevice(IntPtr deviceHandle)
        {
            return (QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes)global::KonicaMinolta.FD75.FD75DeviceInterface.CloseDevice(deviceHandle);
        }

        public static QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes KonicaMinoltaFD75DISetProperty(IntPtr deviceHandle, QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementProperties property, ref int value)
        {
            // The property enum is cast to int for the call, and value goes by ref so the
            // interface can write a value back into the caller's variable.
            return (QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes)global::KonicaMinolta.FD75.FD75DeviceInterface.SetProperty(deviceHandle, (int)property, ref value);
        }

        /// <summary>
        /// Fills state with the state of each key (KonicaMinoltFD75aMeasurementKeyTypes order).
        /// </summary>
        public static QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes KonicaMinoltaFD75DIGetButtonStatus(IntPtr deviceHandle, QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementKeyStatus[] state)
        {
            // Allocates an int array of the same length as state for the interface to fill. A null
            // state throws here before any device call, and an empty one passes a zero-length
            // array.
            int[] values = new int[state.Length];
            // result is held until the conversion loop finishes.
            int result = global::KonicaMinolta.FD75.FD75DeviceInterface.GetButtonStatus(deviceHandle, values);
            // The conversion runs whatever result says. Any element the interface did not write
            // stays 0, the default of a new int array, and becomes the status whose numeric value
            // is 0.
            for (int i = 0; i < state.Length; i++)
            {
                // Each int is cast into the status enum without validation; for example, values
                // {1, 0} become statuses with numeric values 1 and 0.
                state[i] = (QUARORIODeviceConstants.KonicaMinoltaFD75MeasurementKeyStatus)values[i];
            }
            // The interface's int result is returned only after state has been filled.
            return (QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes)result;
        }

        public static QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes KonicaMinoltaFD75DIDoCalibration(IntPtr deviceHandle, int option)
        {
            // option is an int passed through as it is.
            return (QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes)global::KonicaMinolta.FD75.FD75DeviceInterface.DoCalibration(deviceHandle, option);
        }

        public static QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes KonicaMinoltaFD75DIDoMeasurement(IntPtr deviceHandle)
        {
            // The measurement result code is cast like the others.
            return (QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes)global::KonicaMinolta.FD75.FD75DeviceInterface.DoMeasurement(deviceHandle);
        }

        public static int KonicaMinoltaFD75DIGetNumSamples(IntPtr deviceHandle)
        {
            // Returned as a plain int with no cast, unlike the other FD-75 methods.
            return global::KonicaMinolta.FD75.FD75DeviceInterface.GetNumSamples(deviceHandle);
        }

        public static QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes KonicaMinoltaFD75DIGetColor(IntPtr deviceHandle, int index, float[] color)
        {
            // color is an array, so the interface gets the same instance and the caller reads the
            // values from the array it supplied.
            return (QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes)global::KonicaMinolta.FD75.FD75DeviceInterface.GetColor(deviceHandle, index, color);
        }

        public static QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes KonicaMinoltaFD75DIGetSpectrum(IntPtr deviceHandle, int index, float[] spectrum, int length)
        {
            // length is passed next to the array, so the count the interface receives is this
            // argument and not spectrum.Length.
            return (QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes)global::KonicaMinolta.FD75.FD75DeviceInterface.GetSpectrum(deviceHandle, index, spectrum, length);
        }

        #endregion
    }
}
