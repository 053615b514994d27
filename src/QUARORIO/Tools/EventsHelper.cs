using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Collections.Generic;
using System.Threading;

namespace QUARORIO.Tools
{
    public static class EventsHelper
    {
        #region Support routines
        /// <summary>
        /// Runs the listener on its owner's thread when the target is a control that needs
        /// marshalling. A control disposed in the meantime is skipped silently. Otherwise it runs
        /// on the calling thread, where DynamicInvoke wraps listener exceptions in
        /// TargetInvocationException.
        /// </summary>
        private static void InvokeDelegate(Delegate del, object[] args)
        {
            ISynchronizeInvoke synch = del.Target as ISynchronizeInvoke;

            // If the target of this delegate is a control or something else
            // that marshals calls...
            if ((synch != null) && synch.InvokeRequired)
            {
                try
                {
                    // ...do invoke on the control
                    synch.Invoke(del, args);
                }
                catch (ObjectDisposedException)
                {
                }
                // Returning here stops the delegate from also being called directly.
                return;
            }

            // otherwise call delegate directly
            del.DynamicInvoke(args);
        }
        #endregion
        #region UnsafeFire

        /// <summary>
        /// Explicit delegate type so InvokeDelegate can be queued with BeginInvoke on the thread
        /// pool.
        /// </summary>
        private delegate void AsyncFire(Delegate del,
                                       object[] args);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UnsafeFire(Delegate del,
                                        params object[] args)
        {
            if (del == null)
                return;

            // invoke each listener to inform it has been fired
            Delegate[] listenerDelegates = del.GetInvocationList();
            // Listeners run one after another in subscription order. A throwing listener is
            // ignored so later ones still run. A hanging one blocks the rest.
            foreach (Delegate eachListenerDelegate in listenerDelegates)
            {
                try
                {
                    InvokeDelegate(eachListenerDelegate, args);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Every listener runs on a pool thread and this call blocks until all finish. EndInvoke is
        /// never called, so listener exceptions are not seen here. WaitAll accepts at most 64
        /// handles and refuses several handles on an STA thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UnsafeFireInParallel(Delegate del,
                                          params object[] args)
        {
            if (del == null)
                return;

            Delegate[] listenerDelegates = del.GetInvocationList();
            List<WaitHandle> waitHandles = new List<WaitHandle>(listenerDelegates.Length);

            AsyncFire invoker = InvokeDelegate;

            foreach (Delegate eachListenerDelegate in listenerDelegates)
            {
                IAsyncResult result = invoker.BeginInvoke(eachListenerDelegate,
                                                          args,
                                                          null,
                                                          null);

                waitHandles.Add(result.AsyncWaitHandle);
            }

            WaitHandle[] waitHandlesArr = waitHandles.ToArray();
            WaitHandle.WaitAll(waitHandlesArr);
            // Handles are closed only after every listener has finished.
            Array.ForEach(waitHandlesArr, (handle) => handle.Close());
        }

        /// <summary>
        /// Returns at once without ordering or waiting. Each handle is closed by the callback when
        /// its listener completes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UnsafeFireAsync(Delegate del,
                                       params object[] args)
        {
            if (del == null)
                return;

            Delegate[] listenerDelegates = del.GetInvocationList();
            AsyncFire invoker = InvokeDelegate;

            AsyncCallback cleanUp = (asyncResult) => asyncResult.AsyncWaitHandle.Close();

            foreach (Delegate eachListenerDelegate in listenerDelegates)
            {
                invoker.BeginInvoke(eachListenerDelegate,
                                    args,
                                    cleanUp,
                                    null);
            }
        }

        #endregion
        #region Fire

        /// <summary>
        /// Fire an event keeping the right order.
        /// This method will try to inform all listeners even if any of them
        /// self exceptions.
        /// This method will process the invocation list in order. If a listener hangs, the
        /// system will stop.
        /// </summary>
        /// <typeparam name="T">Your event args</typeparam>
        /// <param name="del">The delegate, usually the event</param>
        /// <param name="sender">The sender</param>
        /// <param name="t">The information you want to passed to the listeners</param>
        public static void Fire<T>(EventHandler<T> del,
                                   object sender,
                                   T t)
                                    where T : EventArgs
        {
            // Sender and args travel as a two-element array matching the EventHandler<T>
            // signature.
            UnsafeFire(del, new object[] { sender, t });
        }

        public static void FireInParallel<T>(EventHandler<T> del,
                                               object sender,
                                              T t)
                                            where T : EventArgs
        {
            UnsafeFireInParallel(del, new object[] { sender, t });
        }

        public static void FireAsync<T>(EventHandler<T> del,
                                     object sender,
                                     T t)
                                    where T : EventArgs
        {
            UnsafeFireAsync(del, new object[] { sender, t });
        }

        #endregion
    }

}
