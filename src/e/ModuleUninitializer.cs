/*
 * Process-wide stack of cleanup handlers that run when the AppDomain unloads or the process exits.
 * The static constructor creates the lock before the singleton, because the instance subscribes at
 * construction. AddHandler pushes a prepared delegate under the lock. On either event,
 * SingletonDomainUnload walks the stack under the same lock and calls each handler with the
 * event's arguments.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace e
{
	internal class ModuleUninitializer : Stack
	{
		[SecurityCritical]
		static ModuleUninitializer()
		{
			// The lock must exist before the instance is built, since AddHandler and
			// SingletonDomainUnload both lock on it.
			@lock = new object();
			_ModuleUninitializer = new ModuleUninitializer();
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler value = new EventHandler(SingletonDomainUnload);
			// One method serves both events, so every raised event walks the whole stack; handlers
			// are not popped and remain registered.
			AppDomain.CurrentDomain.DomainUnload += value;
			AppDomain.CurrentDomain.ProcessExit += value;
		}

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				// The Enter overload with ref lockTaken lets the finally release the lock only if
				// it was really taken.
				Monitor.Enter(@lock, ref lockTaken);
				// PrepareDelegate prepares the handler ahead of time, so it can run later inside
				// the constrained region at unload.
				RuntimeHelpers.PrepareDelegate(handler);
				Push(handler);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(@lock);
				}
			}
		}

		[PrePrepareMethod]
		[SecurityCritical]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(@lock, ref lockTaken);
				// A Stack enumerates newest first, so handlers run in reverse order of
				// registration: the last one added runs first.
				IEnumerator enumerator = GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						// Each element is cast to EventHandler, which holds because AddHandler
						// only pushes EventHandler values.
						object handler = enumerator.Current;
						((EventHandler)handler)(source, arguments);
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(@lock);
				}
			}
		}

		internal static ModuleUninitializer _ModuleUninitializer;

		private static object @lock;
	}
}
