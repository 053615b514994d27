/*
 * Gives a USB device name a lazily created native device and releases its native resources on
 * disposal. The constructor normalizes the name and keeps a UTF-16 copy of it in unmanaged memory.
 * GetUnmanaged builds the device from that copy on first use and returns the cached pointer
 * afterwards. Dispose frees the name copy and drops the device pointer.
 */
namespace QUARORIO.PrnService.Driver.Common
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices.ComTypes;
    using QUARORIO.PrnService.Driver.Common;
    using Api = QUARORIO.PrnShared.Api;

    public partial class UsbDeviceFrontEnd : IDisposable
    {
        private unsafe UsbDeviceBase* _device;

        private unsafe IDeviceApi* _deviceApi;
        
        protected IntPtr _deviceNamePtr;
        
        public unsafe UsbDeviceFrontEnd(string deviceName)
        {
            string normalizedName = deviceName.Normalize();
            // A UTF-16 copy is needed because the native constructor takes a char pointer. The
            // copy stays allocated until DisposeNative.
            _deviceNamePtr = Marshal.StringToHGlobalUni(normalizedName);
            // No device API is set, so CreateDevice receives null.
            _deviceApi = null;
        }

        /// <summary>
        /// Frees the device name copy and drops the device; with no native device layer there is
        /// no constructed device to destroy.
        /// </summary>
        private unsafe void DisposeNative()
        {
            if (_deviceNamePtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_deviceNamePtr);
                // Zeroing the pointer makes a second dispose skip the free.
                _deviceNamePtr = IntPtr.Zero;
            }
            _device = null;
        }

        private void ReleaseNative()
        {
            DisposeNative();
        }

        public unsafe UsbDeviceBase* GetUnmanaged()
        {
            if (_device == null)
            {
                _device = CreateDevice(_deviceApi);
            }
            return _device;
        }

        protected virtual unsafe UsbDeviceBase* CreateDevice(IDeviceApi* deviceApi)
        {
            // First 152 raw bytes are allocated, then the device is constructed in place. If
            // construction throws, the flag is still false and the block is freed.
            UsbDevice* disposable = (UsbDevice*)Module1.New(152ul);
            bool disposingOnException = false;
            UsbDevice* result;
            try
            {
                if (disposable != null)
                {
                    result = Module1.ConstructUsbDevice(disposable, (char*)_deviceNamePtr.ToPointer(), deviceApi);
                    disposingOnException = true;
                }
                else
                {
                    result = (UsbDevice*) null;
                    disposingOnException = true;
                }
            }
            finally
            {
                if (!disposingOnException)
                {
                    Module1.delete(disposable, 152ul);
                }
            }
            return (UsbDeviceBase*)result;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            DisposeNative();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
