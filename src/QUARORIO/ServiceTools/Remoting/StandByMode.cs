using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Threading;

namespace QUARORIO.ServiceTools.Remoting
{
    /// <summary>
    /// enables a server application to run in "stand-by mode" until it is
    /// asked to serve a request or is programmatically released.
    /// </summary>
    /// <remarks>
    /// The server code has to create an instance of this class before going to
    /// stand-by mode. As soon as a client checks out the IStandby interface
    /// and requests the server to take over, the method defined by the
    /// delegate passed to the constructor is called - and it decides whether
    /// the request is beeing accepted or not. If not - further requests are
    /// handled in the same manner. As soon as the takeover delegate signals
    /// ok, the instance goes into signaled state and unblocks the server's code.
    /// The server code then may reinitiate the standby mode.
    /// </remarks>
    public class StandByMode: IDisposable, IArgumentProvider
    {
        #region Standby

        /// <summary>
        /// Specifies the interface members a client can leverage.
        /// </summary>
        private class Standby: MarshalByRefObject, IStandby
        {
            #region IStandby Members

            /// <summary>
            /// This is true until any handler in this AppDomain has accepted a takeover, and it
            /// becomes true again once a new handler is attached.
            /// </summary>
            public bool IsInStandby
            {
                get { return !StandByMode.Dispatcher.Used; }
            }

            public bool TakeOver(string arguments)
            {
                return StandByMode.Dispatcher.HandleTakeOverRequest(arguments);
            }

            #endregion
        }

        #endregion

        #region Dispatcher

        /// <summary>
        /// holds a list of handlers to takeover a stand by client
        /// </summary>
        /// <remarks>
        /// The instance takes all receivers of a client's request after it has
        /// been asked by a handler to process it. This behaviour prohibits
        /// instances in another appdomain to handle the same client request.
        /// </remarks>
        private static class Dispatcher
        {
            private static bool _used;

            public static void Attach(TakeOverDelegate d)
            {
                _used = false;
                _takeOverHandler += d;
            }

            public static void Detach(TakeOverDelegate d)
            {
                _takeOverHandler -= d;
            }

            public static bool HandleTakeOverRequest(string argument)
            {
                bool accepted = false;

                // Once a request has been accepted, every later request is refused until a handler
                // is attached again, so only one client takes over. Calling this with no handler
                // attached throws, because the event is null.
                if (!_used)
                {
                    foreach (TakeOverDelegate d in _takeOverHandler.GetInvocationList())
                    {
                        accepted = d(argument);

                        if (accepted)
                        {
                            // This flag is static and is reset when a handler is attached again,
                            // so the shared standby state can be made available again.
                            _used = accepted;
                            break;
                        }
                    }
                }

                return accepted;
            }

            public static bool Used
            {
                get { return _used; }
            }

            private static event TakeOverDelegate _takeOverHandler;
        }

        #endregion

        /// <summary>
        /// defines the delegate signature of a takeover handler
        /// </summary>
        /// <param name="argument">
        /// Parameter string as given by the client on the takeover requst
        /// </param>
        /// <returns>
        /// "true" if the requst has been accepted - otherwise "false".
        /// </returns>
        public delegate bool TakeOverDelegate(string argument);

        #region Members

        private string _serverName;
        private bool _disposed;
        private TakeOverDelegate _takeOverStrategy;
        private ManualResetEvent _released = new ManualResetEvent(false);
        private bool _used;
        private string _argument;
        #endregion

        #region Public members

        public StandByMode(string serverName)
        {
            _serverName = serverName;
        }

        /// <summary>
        /// Puts the server code into stand-by mode till it is requested to
        /// serve a client or is programmatically released
        /// </summary>
        /// <param name="takeOverStrategy">
        /// A callback to decide on a client's takeover request
        /// </param>
        /// <remarks>
        /// IMPORTANT! Server applications MUST checkout a fresh instance of
        /// <see cref="StandByMode"/> for each usage as this class is not
        /// reentrant.
        /// </remarks>
        public bool GoToStandbyMode(TakeOverDelegate takeOverStrategy)
        {
            try
            {
                // The handler is attached before blocking and detached in the finally block, so a
                // release through Dispose also unhooks it.
                _takeOverStrategy = takeOverStrategy;
                Dispatcher.Attach(TakeOverHandler);
                // This waits without a timeout until a takeover is accepted or the object is
                // disposed.
                _released.WaitOne(-1);
            }
            finally
            {
                _takeOverStrategy = null;
                Dispatcher.Detach(TakeOverHandler);
            }

            // True means a client took over, and false means the wait ended through Dispose.
            return _used;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (!_disposed)
            {
                DoDispose();
            }
        }

        #endregion

        private bool TakeOverHandler(string argument)
        {
            // Without a strategy, every takeover request is accepted.
            bool handled = true;

            if (_takeOverStrategy != null)
            {
                handled = _takeOverStrategy(argument);
            }

            if (handled)
            {
                // The argument is stored before the event is set, so the released thread sees it
                // through Argument.
                _argument = argument;
                _used = true;
                _released.Set();
            }

            return handled;
        }

        private void DoDispose()
        {
            _disposed = true;
            _takeOverStrategy = null;
            Dispatcher.Detach(TakeOverHandler);
            // Setting the event wakes GoToStandbyMode, which then returns false because no
            // takeover happened.
            _released.Set();
        }

        ~StandByMode()
        {
            if (!_disposed)
            {
                DoDispose();
            }
        }

	    public string Argument
	    {
			get { return _argument; }
	    }
    }
}
