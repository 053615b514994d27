using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Mimaki
{
	public partial class MimakiStatusServer : IDisposable
	{
		protected MimakiUsbDeviceFrontEnd _miUsbDevice;
		protected unsafe _MKUSB_GET_STATUS_STATUS* _outputStatus;
		protected bool _ovelaped;
		protected int _lastError;
		protected bool _statusActive;
		private static int _pointerInkStatus;
		private static int _pointerInkType;
		private static int _pointerFillingColors;
		private static int _pointerPrinterStatus;
		private static int _pointerErrorStatus;
		private static int _pointerErrorHistory;
		private static int _pointerHeaterStatus;
		private static int _pointerWashingCartrige;
		private static int _pointerHeadWiperStatus;
		private static int _pointerEffectivePrintWidth;
		private static int _pointerEffectivePrintLength;
		private static int _pointerRightPrintRange;
		private static int _pointerLeftPrintRange;
		private static int _pointerMediaThickness;


		public bool Activated
		{
			[return: MarshalAs(UnmanagedType.U1)]
			
			get
			{
				return _statusActive;
			}
		}

		public int ErrorCode
		{
			
			
			get
			{
				return _lastError;
			}
		}

		/// <summary>
		/// The offsets are byte positions in the status buffer and match the _pointer constants
		/// below, for example 0x2C for the printer status.
		/// </summary>
		public short FillingColors
		{
			get
			{
				return StatusToShort(0x34e);
			}
		}

		public short WashingCartrtige
		{
			get
			{
				return StatusToShort(0x5A);
			}
		}

		public short PrinterStatus
		{
			get
			{
				return StatusToShort(0x2C);
			}
		}

		public short ErrorStatus
		{
			get
			{
				return StatusToShort(0x38);
			}
		}

		public short HeaterStatus
		{
			get
			{
				return StatusToShort(0x2E2);
			}
		}

		public short HeadWiperStatus
		{
			get
			{
				return StatusToShort(0xA6);
			}
		}

		public short EffectivePrintWidth
		{
			get
			{
				return StatusToShort(0x2E);
			}
		}

		public short EffectivePrintLength
		{
			get
			{
				return StatusToShort(0x30);
			}
		}

		public short RightPrintRange
		{
			get
			{
				return StatusToShort(0x348);
			}
		}

		public short LeftPrintRange
		{
			get
			{
				return StatusToShort(0x34A);
			}
		}

		public short GetMediaThickness
		{
			get
			{
				return StatusToShort(0x394);
			}
		}

		/// <summary>
		/// Ink status entries are 16-bit values starting at byte 0xA8: index 0 reads offset 0xA8,
		/// index 1 reads 0xAA.
		/// </summary>
		public short GetInkStatus(int index)
		{
			return StatusToShort((index + 0x54) * 2);
		}

		/// <summary>
		/// Combines two 16-bit reads into one big-endian int. The low short is taken as unsigned so
		/// it does not fill the upper 16 bits through the OR.
		/// </summary>
		protected int StatusToInt(int offset)
		{
			var sect2 = (ushort)StatusToShort(offset + 2);
			return StatusToShort(offset) << 16 | sect2;
		}

		/// <summary>
		/// The status size is stored in the first four bytes, high word first, and is read by
		/// StatusToInt.
		/// </summary>
		protected int StatusSize
		{
			get
			{
				return StatusToInt(0);
			}
		}

		public MimakiStatusServer(string statusDriver)
		{
			_miUsbDevice = new MimakiUsbDeviceFrontEnd(statusDriver);
		}

		/// <summary>
		/// Opens the USB status device; without the native USB layer this fails and the status
		/// stays inactive.
		/// </summary>
		public unsafe void Init()
		{
			_miUsbDevice.GetUnmanaged();
			_statusActive = true;
		}

		/// <summary>
		/// The status record is read by the native USB layer, which is not part of this build.
		/// </summary>
		public void ReadStatus()
		{
			throw new InvalidOperationException("Native Mimaki USB status is not available.");
		}

		/// <summary>
		/// Reads the 16-bit value at a byte offset of the status buffer, high byte first like the
		/// word order of StatusToInt.
		/// </summary>
		protected unsafe short StatusToShort(int offset)
		{
			byte* status = (byte*)_outputStatus;
			return (short)(status[offset] << 8 | status[offset + 1]);
		}

		private unsafe void ReleaseResources()
		{
			// The status buffer is the USB layer's; dropping it ends the status.
			_outputStatus = null;
			_statusActive = false;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			ReleaseResources();
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
		static MimakiStatusServer()
		{
			_pointerMediaThickness = 916;     // 0x394
			_pointerLeftPrintRange = 842;     // 0x34A
			_pointerRightPrintRange = 840;     // 0x348
			_pointerEffectivePrintLength = 48;      // 0x30
			_pointerEffectivePrintWidth = 46;      // 0x2E
			_pointerHeadWiperStatus = 166;     // 0xA6
			_pointerWashingCartrige = 90;      // 0x5A
			_pointerHeaterStatus = 738;     // 0x2E2
			_pointerErrorHistory = 58;      // 0x3A
			_pointerErrorStatus = 56;      // 0x38
			_pointerPrinterStatus = 44;      // 0x2C
			_pointerFillingColors = 846;     // 0x34E
			_pointerInkType = 200;     // 0xC8
			_pointerInkStatus = 168;     // 0xA8
		}
	};
}
