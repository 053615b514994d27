/*
 * Provides one shared ICapConnection object for each connection kind: spooler, TCP, USB and file.
 * Each object reports fixed capability flags and creates a fresh settings object of the matching
 * type. The connection classes have protected constructors, so ConnectionFactory builds its
 * instances through private nested subclasses and exposes them as read-only static fields. Only
 * TCP and USB report bidirectional communication, and only TCP reports parallel communication.
 * None of them reports parallel printing.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Common.Capabilities
{
    public static class ConnectionFactory
    {
        public readonly static ICapConnection SpoolerConnection = new SingletonSpoolerConnection();
        /// <summary>
        /// This empty subclass exists to reach the protected constructor of SpoolerConnection. The
        /// three other kinds follow the same pattern.
        /// </summary>
        private class SingletonSpoolerConnection : SpoolerConnection { }

        public readonly static ICapConnection TcpConnection = new SingletonTcpConnection();
        private class SingletonTcpConnection : TcpConnection { }

        public readonly static ICapConnection UsbConnection = new SingletonUsbConnection();
        private class SingletonUsbConnection : UsbConnection { }

        public readonly static ICapConnection FileConnection = new SingletonFileConnection();
        private class SingletonFileConnection : FileConnection { }

    }

    /// <summary>
    /// A file connection reports all three capabilities as false, the same as the spooler
    /// connection.
    /// </summary>
    class FileConnection : ICapConnection
    {
        protected FileConnection() { }

        public bool IsBiDi
        {
            get { return false; }
        }

        public bool SupportParallelCommunication
        {
            get { return false; }
        }

        public bool SupportParallelPrinting
        {
            get { return false; }
        }

        /// <summary>
        /// A new FileConnectionSettings is returned on each call, so callers that share the
        /// connection object still get separate settings.
        /// </summary>
        public IConnectionSettings CreateSettingsInstance()
        {
            return new FileConnectionSettings();
        }
    }

    class SpoolerConnection : ICapConnection
    {
        protected SpoolerConnection() { }

        public bool IsBiDi
        {
            get { return false; }
        }

        public bool SupportParallelCommunication
        {
            get { return false; }
        }

        public bool SupportParallelPrinting
        {
            get { return false; }
        }

        public IConnectionSettings CreateSettingsInstance()
        {
            return new SpoolerConnectionSettings();
        }
    }

    class TcpConnection : ICapConnection
    {
        protected TcpConnection() { }

        /// <summary>
        /// TCP and USB are the two kinds that report bidirectional communication.
        /// </summary>
        public bool IsBiDi
        {
            get { return true; }
        }

        public bool SupportParallelCommunication
        {
            // TCP is the only kind that reports parallel communication.
            get { return true; }
        }

        public bool SupportParallelPrinting
        {
            get { return false; }
        }

        public IConnectionSettings CreateSettingsInstance()
        {
            return new TcpConnectionSettings();
        }
    }

    class UsbConnection : ICapConnection
    {
        protected UsbConnection() { }

        public bool IsBiDi
        {
            get { return true; }
        }

        public bool SupportParallelCommunication
        {
            get { return false; }
        }

        public bool SupportParallelPrinting
        {
            get { return false; }
        }

        public IConnectionSettings CreateSettingsInstance()
        {
            // Each call returns a new settings object, never a shared one.
            return new USBConnectionSettings();
        }
    }
}
