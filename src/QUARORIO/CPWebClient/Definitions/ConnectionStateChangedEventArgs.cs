using System;

namespace QUARORIO.CPWebClient.Definitions
{
    /// <summary>
    /// The web client's connection changed to ConnectionState.
    /// </summary>
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionStateChangedEventArgs(ConnectionState connectionState)
        {
            ConnectionState = connectionState;
        }

        public ConnectionState ConnectionState { get; private set; }
    }
}
