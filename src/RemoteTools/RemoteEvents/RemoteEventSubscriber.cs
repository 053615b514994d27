/*
 * Polls a publisher once a second on a System.Threading.Timer and raises OnRemoteEvent once for
 * each event in the returned batch, in batch order. The timer starts in the constructor, so ticks
 * run before any publisher is set and do nothing until RemoteEventPublisher is assigned. Adding or
 * removing handlers, replacing the publisher and the whole polling pass all take the same lock.
 * Handlers therefore run on a timer thread while that lock is held, and a subscribe from another
 * thread waits until the batch is delivered.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace RemoteTools.RemoteEvents
{
    public class RemoteEventSubscriber<T> : IRemoteEventSubscribe<T>
        where T : EventArgs
    {
        public RemoteEventSubscriber()
        {
            TimerCallback callback = new TimerCallback(Polling);
            // The timer is created without a due time and then started, so the first poll fires
            // after 1000 ms and then every 1000 ms.
            _timer = new Timer(callback);
            _timer.Change(1000, 1000);
        }

        #region IRemoteEventGet

        public event EventHandler<T> OnRemoteEvent
        {
            add
            {
                if (_sync == null)
                {
                    return;
                }
                lock (_sync)
                {
                    _event += value;
                }
            }
            remove
            {
                if (_sync == null)
                {
                    return;
                }
                lock (_sync)
                {
                    _event -= value;
                }
            }
        }

        public IRemoteEventGet<T> RemoteEventPublisher
        {
            get { return _publisher; }
            set
            {
                if (_sync == null)
                {
                    return;
                }
                lock (_sync)
                {
                    _publisher = value;
                }
            }
        }

        #endregion IRemoteEventGet

        #region Helpers

        private void Polling(object sender)
        {
            if (_sync == null)
            {
                return;
            }

            lock (_sync)
            {
                if (_publisher == null)
                {
                    return;
                }

                IList<T> events = null;
                try
                {
                    // A failing remote call, such as a disconnected publisher, is treated like an
                    // empty batch, and polling carries on at the next tick.
                    events = _publisher.GetEvents();
                }
                catch (Exception)
                {
                    events = null;
                }

                if (events == null)
                {
                    return;
                }
                if (events.Count <= 0)
                {
                    return;
                }

                // With no handlers attached the batch is discarded; GetEvents has already cleared
                // it on the publisher, so those events are not delivered later.
                if (_event == null)
                {
                    return;
                }

                foreach (T t in events)
                {
                    _event(this, t);
                }
            }
        }

        #endregion Helpers

        #region Members

        private IRemoteEventGet<T> _publisher;
        private object _sync = new object();
        private event EventHandler<T> _event;
        /// <summary>
        /// Holding the timer in a field keeps it referenced; an unreferenced Timer can be
        /// garbage-collected and stop polling.
        /// </summary>
        private Timer _timer;

        #endregion Members
    }
}
