/*
 * Mimaki USB device frontend. CreateDevice allocates a 152-byte native block and constructs a
 * MimakiUsbDevice in it from the device name and the file device API. Dispose frees that API
 * before the base disposal.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Mimaki
{
	public class MimakiUsbDeviceFrontEnd : UsbDeviceFrontEnd
	{
		private unsafe FileDeviceApi* _deviceApi;

		public MimakiUsbDeviceFrontEnd(string deviceName)
			: base(deviceName)
		{
		}

		private unsafe void ReleaseDeviceApi()
		{
			Module1.@delete((void*)_deviceApi, 8uL);
			_deviceApi = null;
		}
		

		

		protected override unsafe UsbDeviceBase* CreateDevice(IDeviceApi* deviceApi)
		{
			MimakiUsbDevice* res = (MimakiUsbDevice*)Module1.New(152uL);
			bool constructed = false;
			MimakiUsbDevice* result;
			try
			{
				if (res != null)
				{
					FileDeviceApi* fileDeviceApi = _deviceApi;
					void* ptr = ((IntPtr)_deviceNamePtr).ToPointer();
					// If construction throws, constructed stays false and the finally frees the
					// 152-byte block; a null allocation just returns null.
					result = Module1.ConstructMimakiUsbDevice(res, (char*)ptr, (IDeviceApi*)fileDeviceApi);
					constructed = true;
				}
				else
				{
					result = null;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					Module1.@delete((void*)res, 152uL);
				}
			}

			return (UsbDeviceBase*)result;
		}
		

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both paths release the device API, with base Dispose in finally so it runs even if
			// the release throws.
			if (disposing)
			{
				try
				{
					ReleaseDeviceApi();
				}
				finally
				{
					base.@Dispose(true);
				}
			}
			else
			{
				try
				{
					ReleaseDeviceApi();
				}
				finally
				{
					base.@Dispose(false);
				}
			}
		}
	}
}
