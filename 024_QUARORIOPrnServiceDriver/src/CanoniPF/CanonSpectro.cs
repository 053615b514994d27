using System;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    internal partial class CanonSpectro : ICanonSpectroServer, IDisposable
    {
        public unsafe void UpdateIosContext(void* printerAdress)
        {
            // Only the pointer is kept; the memory it points to is neither copied nor freed here.
            _printerAddress = printerAdress;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsAvailable()
        {
            // Any state other than Available gives false.
            return 
                (GetSpectroState() == SpectroState.Available);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        private unsafe void* _printerAddress;

        public void Dispose()
        {
            Dispose(true);

            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
