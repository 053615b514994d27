using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
	public partial class MeasurementStream : DualStream
	{
		public bool UseMeasurementProtocol
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return _measureEverUsed != null;
			}
		}

		public bool IsLabelExpected
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return _labelRequested;
			}
		}

		unsafe private void ReleaseResources()
		{
			_unmanaged = 0L;
			HpMeasurementManaged measureEverUsed = _measureEverUsed;
			if (measureEverUsed != null)
			{
				((IDisposable)measureEverUsed).Dispose();
			}
			_measureEverUsed = null;
			_measureActive = null;
			_hpMeasure = 0L;
			IDualStream classicStream = _classicStream;
			if (classicStream != null)
			{
				((IDisposable)classicStream).Dispose();
			}
			_classicStream = null;
		}

		private void ReleaseManagedResources()
		{
			ReleaseResources();
		}

		unsafe public void WaitForDeviceReadiness()
		{
			if (_measureActive == null)
			{
				throw new ApplicationException("MeasurementStream::WaitForDeviceReady on deactivated or inactive measurement");
			}
			ILockQueueSessionControl sessionCtrl = _sessionCtrl;
			if (sessionCtrl == null)
			{
				throw new ApplicationException("MeasurementStream::WaitForDeviceReady on deactivated or inactive measurement");
			}
			sessionCtrl.OpenSession(_ctx);
			Logger.LogMessage("MeasurementStream::WaitForDeviceReady opened session");
			while (true)
			{
				if (_measureActive == null)
				{
					break;
				}
				if (Module1.emv(_hpMeasure))
				{
					Logger.LogMessage("MeasurementStream::WaitForDeviceReady reached ready state");
					_isSessionStarted = true;
					return;
				}
				if (!_ctx.CancelEvent.WaitOne(2000, false))
				{
					continue;
				}
				_ctx.CancelEvent.Reset();
				throw new CancellationException();
			}
			throw new ApplicationException("MeasurementStream::WaitForDeviceReady was cancelled meanwhile");
		}

		unsafe private void GuardSession()
		{
			if (!_isSessionStarted)
			{
				Logger.LogError("MeasurementStream::GuardSession performing session related operation without started session");
				throw new ApplicationException("MeasurementStream::GuardSession performing session related operation without started session");
			}
			GC.KeepAlive(this);
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			try
			{
				if (disposing)
				{
					ReleaseManagedResources();
				}
				else
				{
					ReleaseResources();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool SetLabelOffset(int labelStartY)
		{
			GuardSession();
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool EndLabel()
		{
			GuardSession();
			return true;
		}
	}
}
