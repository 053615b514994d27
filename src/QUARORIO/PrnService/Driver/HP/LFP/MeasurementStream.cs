/*
 * Provides a stream that either wraps a classic dual stream or drives an HP measurement. When
 * built from a measurement, the caller must first call WaitForDeviceReadiness, which opens a
 * session and polls until the device is ready. Only after that do the session-guarded calls
 * (label, printing, measurement settings) run; the result, progress, cancel and printer-cancel
 * queries need no session. Once the measurement is released, measurement calls return false, null
 * or -1. Dispose releases the measurement and the wrapped stream on both disposal paths before the
 * base disposes.
 */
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
		/// <summary>
		/// _measureActive gates every call, while _measureEverUsed owns disposal and backs
		/// UseMeasurementProtocol. Both are set together in the measurement constructor and cleared
		/// together in ReleaseResources.
		/// </summary>
		private HpMeasurementManaged _measureActive;
		private HpMeasurementManaged _measureEverUsed;
		private unsafe HpMeasurementUnmanaged* _hpMeasure;
		private IDualStream _classicStream;
		private ILockQueueSessionControl _sessionCtrl;
		private bool _isSessionStarted;
		private bool _labelRequested;

		/// <summary>
		/// With a wrapped stream there is no measurement, so UseMeasurementProtocol is false and
		/// WaitForDeviceReadiness throws.
		/// </summary>
		public unsafe MeasurementStream(IDualStream backend, ExecutionContextDual ctx)
			: base(ctx)
		{
			_classicStream = backend;
			_unmanaged = (IUnmanagedStream*)backend.GetUnmanagedStream();
		}

		/// <summary>
		/// This instance takes ownership of the measurement: ReleaseResources disposes it.
		/// </summary>
		internal unsafe MeasurementStream(HpMeasurementManaged measurement, ExecutionContextDual ctx, ILockQueueSessionControl sessionCtrl, bool labelRequested)
			: base(ctx)
		{
			_measureActive = measurement;
			_measureEverUsed = measurement;
			_hpMeasure = measurement.GetUnmanaged();
			_sessionCtrl = sessionCtrl;
			_labelRequested = labelRequested;
		}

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

		/// <summary>
		/// Each field is nulled after it is disposed, so a repeated call finds nulls and disposes
		/// nothing twice.
		/// </summary>
		unsafe private void ReleaseResources()
		{
			_unmanaged = null;
			HpMeasurementManaged measureEverUsed = _measureEverUsed;
			if (measureEverUsed != null)
			{
				((IDisposable)measureEverUsed).Dispose();
			}
			_measureEverUsed = null;
			_measureActive = null;
			_hpMeasure = null;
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
			// The session control is only set by the measurement constructor, so a stream built
			// over a classic stream fails here as well.
			ILockQueueSessionControl sessionCtrl = _sessionCtrl;
			if (sessionCtrl == null)
			{
				throw new ApplicationException("MeasurementStream::WaitForDeviceReady on deactivated or inactive measurement");
			}
			sessionCtrl.OpenSession(_ctx);
			Logger.LogMessage("MeasurementStream::WaitForDeviceReady opened session");
			// The loop polls every 2 seconds. When the device is ready it marks the session
			// started. When the cancel event is signalled it resets the event and throws
			// CancellationException. When the measurement is released meanwhile it leaves the loop
			// and throws ApplicationException.
			while (true)
			{
				if (_measureActive == null)
				{
					break;
				}
				if (_hpMeasure->isReady())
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
			// _isSessionStarted is set only when WaitForDeviceReadiness reaches the ready state.
			if (!_isSessionStarted)
			{
				Logger.LogError("MeasurementStream::GuardSession performing session related operation without started session");
				throw new ApplicationException("MeasurementStream::GuardSession performing session related operation without started session");
			}
			// GC.KeepAlive keeps this object reachable at least up to this point of the call.
			GC.KeepAlive(this);
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			try
			{
				// Both branches end in ReleaseResources, so the measurement and the wrapped stream
				// are released even when disposing is false.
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
				// This sits in finally so the base stream is disposed even if releasing the
				// resources throws.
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
			// Measurement calls go to the active measurement; without one (deactivated) they report failure.
		public void Cancel()
		{
			if (_measureActive != null) _measureActive.Cancel();
		}

		public bool StartPrinting()
		{
			GuardSession();
			return _measureActive != null && _measureActive.StartPrinting();
		}

		public bool EndPrinting()
		{
			GuardSession();
			return _measureActive != null && _measureActive.EndPrinting();
		}

		public bool WaitForProcessEnd()
		{
			GuardSession();
			return _measureActive != null && _measureActive.WaitForProcessEnd();
		}

		public bool SetMeasurement(string measurementSettingsXml)
		{
			GuardSession();
			return _measureActive != null && _measureActive.SetMeasurement(measurementSettingsXml);
		}

		public string TryGetMeasureResult(int measureIndex)
		{
			// These queries skip GuardSession, so they can be polled before a session is open.
			return _measureActive != null ? _measureActive.TryGetMeasureResult(measureIndex) : null;
		}

		public int TryGetMeasureProgress()
		{
			return _measureActive != null ? _measureActive.TryGetMeasureProgress() : -1;
		}

		public bool IsProcessingCancelledOnPrinter()
		{
			return _measureActive != null && _measureActive.IsProcessingCancelledOnPrinter();
		}
	}
}
