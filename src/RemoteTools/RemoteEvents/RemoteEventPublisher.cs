/*
 * Buffers events passed to SendEvent until a caller pulls the whole batch with GetEvents, which
 * empties the buffer. It is passed by reference so a remote subscriber can poll it.
 */
using System;
using System.Collections.Generic;

namespace RemoteTools.RemoteEvents
{
    public class RemoteEventPublisher<T> : MarshalByRefObject, IRemoteEventGet<T>, IRemoteEventSend<T>
        where T : System.EventArgs
    {
        #region IRemoteEventGet

        /// <summary>
        /// Copies and clears the buffer under the same lock that SendEvent takes, so an event sent
        /// concurrently lands either in this batch or the next and is never dropped between copy
        /// and clear.
        /// </summary>
        public IList<T> GetEvents()
        {
            if ((_sync == null) || (_events == null))
            {
                return null;
            }

            IList<T> list = null;
            lock (_sync)
            {
                list = new List<T>(_events);
                _events.Clear();
            }
            return list;
        }

        #endregion IRemoteEventGet

        #region IRemoteEventSend

        public void SendEvent(T t)
        {
            if ((_sync == null) || (_events == null))
            {
                return;
            }

            lock (_sync)
            {
                _events.Add(t);
            }
        }

        #endregion IRemoteEventSend

        #region Members

        private object _sync = new object();
        private IList<T> _events = new List<T>();

        #endregion Members
    }
}
