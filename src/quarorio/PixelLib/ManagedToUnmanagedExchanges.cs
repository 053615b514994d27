// Here are all the additional structures-types and function needed for managed-to-unmanaged exchange.

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct _SECURITY_ATTRIBUTES
{
	/// <summary>
	/// The declared Size of 24 bytes, not this single 8-byte field, fixes the struct's size, so
	/// native code sees a block of the expected length; the field is private and is not read
	/// anywhere here.
	/// </summary>
	private long _storage;
}

namespace quarorio.PixelLib
{
	/// <summary>
	/// Opaque 16-byte value; as with every struct in this file, the StructLayout Size pads the lone
	/// long field out to the full native size.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
	[System.Runtime.CompilerServices.NativeCppClass]
	public struct DotProofPattern
	{
		private long _storage;
	}
}

namespace QUARORIO.PrnService.Driver.Common
{
	/// <summary>
	/// Opaque 8-byte block, the width of one pointer on a 64-bit build; CLSCompliant(false) marks
	/// it as outside the common language specification, like the pointer-facing interface types
	/// further down.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
	[System.CLSCompliant(false)]
	[System.Runtime.CompilerServices.NativeCppClass]
	public struct IDeviceFailure
	{
		private long _storage;
	}
}

namespace QUARORIO.PrnService.Driver.Epson.SCPx500
{
	/// <summary>
	/// Halftoning types for this printer family, kept as opaque blocks of fixed native size (360,
	/// 496, 320 and 1152 bytes); UnsafeValueType flags each of them for buffer-overrun checks
	/// because it holds a fixed buffer.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 360)]
	[System.Runtime.CompilerServices.UnsafeValueType]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct EpHtmR2PlRasterContone
	{
		private long _storage;
	}


	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 496)]
	[System.Runtime.CompilerServices.UnsafeValueType]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct EpHtmR2PlRasterDotProof
	{
		private long _storage;
	}


	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 320)]
	[System.Runtime.CompilerServices.UnsafeValueType]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct EpsonHt
	{
		private long _storage;
	}


	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1152)]
	[System.Runtime.CompilerServices.UnsafeValueType]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct EpsonHtm
	{
		private long _storage;
	}
}

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
	/// <summary>
	/// Same pattern for this family's halftoning types, with native sizes of 416, 504 and 984
	/// bytes.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 416)]
	[System.Runtime.CompilerServices.UnsafeValueType]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct EpHtm2R2PlRasterContone
	{
		private long _storage;
	}


	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 504)]
	[System.Runtime.CompilerServices.UnsafeValueType]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct EpHtm2R2PlRasterDotProof
	{
		private long _storage;
	}


	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 984)]
	[System.Runtime.CompilerServices.UnsafeValueType]
	[System.Runtime.CompilerServices.NativeCppClass]
	internal struct EpsonHtm2
	{
		private long _storage;
	}
}

namespace QUARORIO.PrnShared.Api
{
	/// <summary>
	/// Interface-shaped native types, each sized as a single 8-byte slot.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[System.CLSCompliant(false)]
	public struct IDestructableDispatcher
	{
		private long _storage;
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[System.CLSCompliant(false)]
	public struct IDestructableObserver
	{
		private long _storage;
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[System.CLSCompliant(false)]
	public struct IDestructableSubject
	{
		private long _storage;
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
	[System.CLSCompliant(false)]
	[System.Runtime.CompilerServices.NativeCppClass]
	public struct IHolderProgressUnmanaged
	{
		private long _storage;
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
	[System.CLSCompliant(false)]
	[System.Runtime.CompilerServices.NativeCppClass]
	public struct ILogRegistration
	{
		private long _storage;
	}
}

namespace QUARORIO.PrnService.Driver.Common
{
	#region base class

	public partial class DualStream : QUARORIO.PrnShared.Api.IDualStream
	{
		/// <summary>
		/// Every field starts empty, and derived constructors fill _unmanaged afterwards; if
		/// anything throws, the base stream is disposed before the exception is rethrown.
		/// </summary>
		protected unsafe DualStream(QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			try
			{
				this._unmanaged = null;
				this._ctx = ctx;
				this._progress = null;
			}
			catch
			{
				base.Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// Managed disposal also runs the unmanaged clean-up, so both Dispose paths end with the
		/// native pointer cleared.
		/// </summary>
		private void DisposeManagedFields()
		{
			DisposeUnmanagedFields();
		}

		/// <summary>
		/// A write-only, forward-only stream: reading, seeking, positioning and resizing all throw.
		/// </summary>
		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Position { get { throw new System.NotSupportedException("The stream does not support seeking."); } set { throw new System.InvalidOperationException("The method or operation is not implemented."); } }
		public override int Read(byte[] buffer, int offset, int count) { throw new System.InvalidOperationException("The method or operation is not implemented."); }
		public override long Seek(long offset, System.IO.SeekOrigin origin) { throw new System.InvalidOperationException("The method or operation is not implemented."); }
		public override void SetLength(long value) { throw new System.InvalidOperationException("The method or operation is not implemented."); }

		/// <summary>
		/// HandleProcessCorruptedStateExceptions lets this method's handlers see corrupted-state
		/// exceptions raised from native code, so the finally still reaches the base Dispose in
		/// that case.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// With disposing true, control goes through DisposeManagedFields, which itself calls
			// DisposeUnmanagedFields, so the early return skips no clean-up.
			try
			{
				if (disposing)
				{
					DisposeManagedFields();
					return;
				}
				DisposeUnmanagedFields();
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// The native stream the data is written through; derived streams set it.
		/// </summary>
		protected unsafe QUARORIO.PrnShared.Api.IUnmanagedStream* _unmanaged;
		/// <summary>
		/// Execution context from the constructor; MeasurementStream waits on its CancelEvent.
		/// </summary>
		protected QUARORIO.PrnShared.Api.ExecutionContextDual _ctx;
		/// <summary>
		/// Null until Progress is first read.
		/// </summary>
		protected QUARORIO.PrnShared.Api.ProgressManaged<ProgressPhases> _progress;

		/// <summary>
		/// Null before a derived constructor sets the pointer, and null again after disposal.
		/// </summary>
		public override unsafe QUARORIO.PrnShared.Api.IUnmanagedStream* GetUnmanagedStream()
		{
			return _unmanaged;
		}

		/// <summary>
		/// Created on first use; it starts in the Idle phase.
		/// </summary>
		public override QUARORIO.PrnShared.Api.IProgress<ProgressPhases> Progress
		{
			get { return _progress ?? (_progress = new QUARORIO.PrnShared.Api.ProgressManaged<ProgressPhases>()); }
		}

		/// <summary>
		/// Not seekable, so no length is known.
		/// </summary>
		public override long Length { get { throw new System.NotSupportedException("The stream does not support seeking."); } }

		/// <summary>
		/// The data goes through the native output stream of the printer connection, which is not
		/// present here; writing therefore fails with an IOException.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new System.IO.IOException("The printer output stream is not available.");
		}

		/// <summary>
		/// Nothing is buffered here.
		/// </summary>
		public override void Flush()
		{
		}

		/// <summary>
		/// Only forgets the pointer; nothing native is released in this method.
		/// </summary>
		private unsafe void DisposeUnmanagedFields()
		{
			_unmanaged = null;
		}
	}
	#endregion
}

namespace QUARORIO.PrnService.Driver.Epson
{
	public partial class MeasurementStream : QUARORIO.PrnService.Driver.Common.DualStream
	{
		/// <summary>
		/// _measureActive drives the measurement calls, while _measureEverUsed holds the same
		/// object for disposal and for UseMeasurementProtocol; only the internal constructor sets
		/// them to non-null values.
		/// </summary>
		private EpsonMeasurementManaged _measureActive;
		private EpsonMeasurementManaged _measureEverUsed;
		/// <summary>
		/// Native view of the measurement, polled through isReady by WaitForDeviceReadiness.
		/// </summary>
		private unsafe EpsonMeasurementUnmanaged* _epMeasure;
		/// <summary>
		/// Backend supplied to the public constructor; disposing this stream disposes it as well.
		/// </summary>
		private QUARORIO.PrnShared.Api.IDualStream _classicStream;
		private QUARORIO.PrnService.Driver.Common.ILockQueueSessionControl _sessionCtrl;
		/// <summary>
		/// Set once WaitForDeviceReadiness sees the device ready, and required by GuardSession.
		/// </summary>
		private bool _isSessionStarted;
		private bool _labelRequested;

		/// <summary>
		/// Wraps a classic backend with no measurement, so WaitForDeviceReadiness throws, the
		/// guarded calls throw from GuardSession, and the unguarded queries return null, -1 or
		/// false.
		/// </summary>
		public unsafe MeasurementStream(QUARORIO.PrnShared.Api.IDualStream backend, QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
			: base(ctx)
		{
			_measureActive = null;
			_measureEverUsed = null;
			_epMeasure = null;

			_classicStream = null;
			_sessionCtrl = null;
			_isSessionStarted = false;
			_labelRequested = false;
			try
			{
				_classicStream = backend;
				// Writes reach the backend's native stream through this copied pointer.
				_unmanaged = (QUARORIO.PrnShared.Api.IUnmanagedStream*)backend.GetUnmanagedStream();
			}
			catch
			{
				base.Dispose(true);
				throw;
			}
		}

		private void DisposeManagedFields()
		{
			DisposeUnmanagedFields();
		}

		/// <summary>
		/// The measurement is released through _measureEverUsed; both measurement fields and the
		/// native pointer are then nulled.
		/// </summary>
		private unsafe void DisposeUnmanagedFields()
		{
			_unmanaged = null;
			if (_measureEverUsed != null)
			{
				_measureEverUsed.Dispose();
			}
			_measureEverUsed = null;
			_measureActive = null;
			_epMeasure = null;

			if (_classicStream != null)
			{
				_classicStream.Dispose();
			}
			_classicStream = null;
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					DisposeManagedFields();
					return;
				}
				DisposeUnmanagedFields();
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// True only for streams built by the internal constructor, and it stays true until
		/// disposal because nothing else changes _measureEverUsed.
		/// </summary>
		public bool UseMeasurementProtocol
		{
			get
			{
				return (_measureEverUsed != null);
			}
		}

		public bool IsLabelExpected
		{
			get
			{
				return _labelRequested;
			}
		}

		///<summary>
		///	Waits and checks for device readiness before starting any print
		///</summary>
		public unsafe void WaitForDeviceReadiness()
		{
			// Requires the measurement constructor with a non-null session control. The method
			// opens the session and then polls isReady, waiting up to 2000 ms on CancelEvent
			// between polls, so a device that becomes ready after 5 s is seen on the third or
			// fourth poll.
			if (_measureActive != null && _sessionCtrl != null)
			{
				_sessionCtrl.OpenSession(_ctx);
				QUARORIO.PrnShared.Uitls.ManagedLogger.GetInstance().LogMessage("MeasurementStream::WaitForDeviceReady opened session");
				while (_measureActive != null)
				{
					if (_epMeasure->isReady())
					{
						break;
					}
					// WaitOne returns false on timeout, which means no cancel has arrived yet, so
					// the loop polls again.
					if (!_ctx.CancelEvent.WaitOne(2000, false))
					{
						continue;
					}
					// The signalled event is reset before throwing, so later waits on the same
					// context are not cancelled at once.
					_ctx.CancelEvent.Reset();
					throw new QUARORIO.PrnShared.Api.CancellationException();
				}
				// last try to evaluate and detect the break out of the while(...)
				if (_measureActive == null)
				{
					throw new System.ApplicationException("MeasurementStream::WaitForDeviceReady was cancelled meanwhile");
				}
				QUARORIO.PrnShared.Uitls.ManagedLogger.GetInstance().LogMessage("MeasurementStream::WaitForDeviceReady reached ready state");
				// Unlocks the guarded calls below.
				_isSessionStarted = true;
				return;
			}
			else
			{
				throw new System.ApplicationException("MeasurementStream::WaitForDeviceReady on deactivated or inactive measurement");
			}
		}

		///<summary>
		///	Guard against performing any print if the device is not ready yet, and it was not checked yet with call to WaitForDeviceReadiness()
		///</summary>
		private void GuardSession()
		{
			// The error is logged before throwing, so the misuse shows in the log even if the
			// caller swallows the exception.
			if (!_isSessionStarted)
			{
				QUARORIO.PrnShared.Uitls.ManagedLogger.GetInstance().LogError("MeasurementStream::GuardSession performing session related operation without started session");
				throw new System.ApplicationException("MeasurementStream::GuardSession performing session related operation without started session");
			}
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

		/// <summary>
		/// Unguarded: results, progress and the printer-side cancel state can be queried without a
		/// started session; with no measurement they give null, -1 and false.
		/// </summary>
		public string TryGetMeasureResult(int measureIndex)
		{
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

		public bool FinishPrinting()
		{
			GuardSession();
			return _measureActive != null && _measureActive.FinishPrinting();
		}

		public bool SetLabelOffset(int labelStartY)
		{
			GuardSession();
			return _measureActive != null && _measureActive.SetLabelOffset(labelStartY);
		}

		public bool EndLabel()
		{
			GuardSession();
			return _measureActive != null && _measureActive.EndLabel();
		}

		/// <summary>
		/// The measurement must be non-null, since GetUnmanaged is called on it without a check; a
		/// null sessionCtrl makes WaitForDeviceReadiness throw.
		/// </summary>
		internal unsafe MeasurementStream(EpsonMeasurementManaged measurement, QUARORIO.PrnShared.Api.ExecutionContextDual ctx, QUARORIO.PrnService.Driver.Common.ILockQueueSessionControl sessionCtrl, bool labelRequested)
			: base(ctx)
		{
			// No classic backend: the data goes through the measurement, which holds the device.
			_measureActive = measurement;
			_measureEverUsed = measurement;
			_epMeasure = measurement.GetUnmanaged();
			_sessionCtrl = sessionCtrl;
			_labelRequested = labelRequested;
		}
	}
}

namespace QUARORIO.PrnService.Driver.Common
{
	public partial class CachingDualStream : DualStream
	{
		/// <summary>
		/// Kept alongside the native caching stream, which is built on top of this backend's native
		/// stream.
		/// </summary>
		private QUARORIO.PrnShared.Api.ExclusiveStreamFrontend _backendStream;

		public unsafe CachingDualStream(QUARORIO.PrnShared.Api.ExclusiveStreamFrontend backendStream, QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
			: base(ctx)
		{
			try
			{
				_backendStream = backendStream;
				// Native construction happens in two steps: a 208-byte block is obtained, then
				// ConstructCachingUnmanagedStream builds the object in it from the context and the
				// exclusive backend pointer. If construction throws, constructed stays false, the
				// finally returns the block with delete, and the outer catch then disposes and
				// rethrows.
				CachingUnmanagedStream* allocated = (CachingUnmanagedStream*)Module1.New(208ul);
				bool constructed = false;
				CachingUnmanagedStream* created = null;
				try
				{
					// A null block skips construction: created stays null while constructed is
					// still set to true, so _unmanaged ends up null.
					if (allocated != null)
					{
						created = Module1.ConstructCachingUnmanagedStream(allocated, (QUARORIO.PrnShared.Api.IExecutionContextUnmanaged*)ctx.GetUnmanaged(), (QUARORIO.PrnShared.Api.IExclusiveUnmanagedStream*)backendStream.GetUnmanagedStream());
					}
					constructed = true;
				}
				finally
				{
					if (!constructed)
					{
						Module1.delete(allocated, 208ul);
					}
				}
				// The caching stream becomes the native stream that callers reach through
				// GetUnmanagedStream.
				_unmanaged = (QUARORIO.PrnShared.Api.IUnmanagedStream*)created;
			}
			catch
			{
				base.Dispose(true);
				throw;
			}
		}
	}
}
