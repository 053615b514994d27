/*
 * Wraps a native TCP stream in an exclusive stream frontend and hands out one shared frontend per
 * endpoint. Init copies the address to ANSI, has CreateUnmangedStream allocate and construct the
 * native stream, and stores the result as the base's unmanaged stream. The factory creates and
 * initializes a new frontend only when none exists yet or the address or port differs from the
 * last call. Otherwise it returns the cached frontend.
 */
namespace QUARORIO.PrnService.Driver.Common
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices.ComTypes;
    using QUARORIO.PrnService.Driver.Common;
    using Api = QUARORIO.PrnShared.Api;

    public class TcpStreamFrontend : Api.ExclusiveStreamFrontend
    {
        protected virtual unsafe TcpUnmanagedStream* CreateUnmangedStream(sbyte* ip, int port)
        {
            // First 528 raw bytes are allocated, then the stream is built in place. The flag is
            // set only after construction returns, so if construction throws, the finally block
            // frees the raw block.
            TcpUnmanagedStream* disposable = (TcpUnmanagedStream*)Module1.New(528ul);
            bool disposingOnException = false;
            TcpUnmanagedStream* result;
            try
            {
                if (disposable != null)
                {
                    result = Module1.ConstructTcpUnmanagedStream(disposable, ip, port);
                    disposingOnException = true;
                }
                else
                {
                    // A failed allocation yields null here rather than an exception.
                    result = (TcpUnmanagedStream*) null;
                    disposingOnException = true;
                }
            }
            finally
            {
                if (!disposingOnException)
                {
                    Module1.delete(disposable, 528ul);
                }
            }
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Creates the native stream for the endpoint; the ANSI copy of the address is freed
        /// once the stream is constructed.
        /// </summary>
        public unsafe void Init(string ip, int port)
        {
            IntPtr ipAnsi = Marshal.StringToHGlobalAnsi(ip);
            try
            {
                _unmanaged = (Api.IExclusiveUnmanagedStream*)CreateUnmangedStream((sbyte*)ipAnsi.ToPointer(), port);
            }
            finally
            {
                Marshal.FreeHGlobal(ipAnsi);
            }
        }

        /// <summary>
        /// Probe transmission is a switch of the native TCP stream, which is not part of this
        /// build (Init fails before a stream exists), so there is nothing to switch off.
        /// </summary>
        public void DisableProbeTransmission()
        {
        }
    }

    public class TcpStreamFrontendFactory
    {
        private static string _ip;

        private static int _port;

        private static TcpStreamFrontend _instance;

        static TcpStreamFrontendFactory()
        {
            _instance = null;
            _ip = string.Empty;
            _port = 0;
        }

        public static TcpStreamFrontend CreateTcpStreamFrontEnd(string ip, int port, [MarshalAs(UnmanagedType.U1)] bool smallStream)
        {
            // The null check covers the first call, whose arguments could equal the initial empty
            // address and port 0. For example, the same address and port passed twice return one
            // frontend, while a changed port creates another.
            if (_instance == null | (_ip != ip | _port != port))
            {
                _instance = new TcpStreamFrontend();
                _instance.Init(ip, port);
                _ip = ip;
                _port = port;
            }
            return _instance;
        }

        public static TcpStreamFrontend CreateTcpStreamFrontEnd(string ip, int port)
        {
            return TcpStreamFrontendFactory.CreateTcpStreamFrontEnd(ip, port, false);
        }
    }
}
