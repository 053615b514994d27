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

        // The spectrophotometer is reached through the Canon IOS library, which is not present:
        // it is reported unavailable and off, a mode change answers with the IOS error code (3)
        // and no measurement data is delivered.

        public virtual SpectroState GetSpectroState()
        {
            return SpectroState.Unavailable;
        }

        public virtual SpectroMode GetSpectroMode()
        {
            return SpectroMode.SPECTRO_OFF;
        }

        public virtual int ChangeSpectroMode(SpectroMode mode)
        {
            return 3;
        }

        public virtual int GetMeasurementDataSize()
        {
            return 0;
        }

        public virtual int GetMeasurementData(IntPtr dataBuffer, int dataSize)
        {
            return 0;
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
