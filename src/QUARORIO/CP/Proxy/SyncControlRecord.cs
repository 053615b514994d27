/*
 * Per-item synchronization state: the owning item and its type, a parent link that forms the chain
 * searched for validation bases, a flag that makes the proxy skip the item, and a reader-writer
 * lock. Lock and Unlock take and release that lock with a fixed timeout. They trace failures and
 * return false instead of throwing.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;


namespace QUARORIO.CP.Proxy
{
	internal class SyncControlRecord
	{
		/// <summary>
		/// Milliseconds to wait for either lock before ReaderWriterLock throws
		/// ApplicationException.
		/// </summary>
		const int _timeOut = 10000;
		readonly SyncItemBase _owner;
		readonly Type _ownerType;
		private SyncControlRecord _parentRecord;
		private bool _ignoreProxy;

		private ReaderWriterLock _rwl = new ReaderWriterLock();

		public SyncControlRecord(SyncItemBase owner)
		{
			_owner = owner;
			_ownerType = owner.GetType();
		}

		public SyncItemBase Owner
		{
			get { return _owner; }
		}

		public Type OwnerType
		{
			get { return _ownerType; }
		}

		public SyncControlRecord ParentRecord
		{
			get { return _parentRecord; }
			set { _parentRecord = value; }
		}

		public bool IgnoreProxy
		{
			get { return _ignoreProxy; }
			set { _ignoreProxy = value; }
		}

		/// <summary>
		/// Returns true only once the requested lock is held. A timeout or other
		/// ApplicationException is traced and gives false, and only a writer request may retry.
		/// </summary>
		public bool Lock(bool forWrite)
		{
			if (forWrite)
			{
				try
				{
					_rwl.AcquireWriterLock(_timeOut);
				}
				catch (ApplicationException e)
				{
					Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "Lock", e.ToString()));
					// Only for this HRESULT, and only while this thread holds neither lock, is
					// acquisition retried once.
					if (!_rwl.IsReaderLockHeld && !_rwl.IsWriterLockHeld
						&& Marshal.GetHRForException(e) == -2147023436)
					{
						try
						{
							_rwl.AcquireWriterLock(_timeOut);
						}
						catch (ApplicationException ex)
						{
							Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "Lock", ex.ToString()));
							return false;
						}
					}
					else
					{
						return false;
					}
				}
			}
			else
			{
				try
				{
					_rwl.AcquireReaderLock(_timeOut);
				}
				catch (ApplicationException e)
				{
					Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "Lock", e.ToString()));
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Releases only a lock of the requested kind that this thread holds, so it does nothing
		/// after a failed Lock. Since the lock is reentrant, one release undoes one acquire.
		/// </summary>
		public bool Unlock(bool forWrite)
		{
			try
			{
				if (forWrite)
				{
					if (_rwl.IsWriterLockHeld)
					{
						_rwl.ReleaseWriterLock();
					}
				}
				else
				{
					if (_rwl.IsReaderLockHeld)
					{
						_rwl.ReleaseReaderLock();
					}
				}
			}
			catch (ApplicationException e)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "Unlock", e.ToString()));
				return false;
			}
			return true;
		}
	}
}
