using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    /**
    * \class   CanonMediaIntegration1
    *
    * \brief   Canon media integration 1.
    */
    internal partial class CanonMediaIntegration1 : CanonMediaIntegration
    {
        private static unsafe MutexCancellable* s_mutex;
        private static unsafe HINSTANCE__* s_libHandle;
        private static unsafe char* s_libName;

        /// <summary>
        /// The printer's media tool library is not present, so it cannot be initialised for the
        /// printer; the integration reports the initialisation error.
        /// </summary>
        public CanonMediaIntegration1(string name, string ipAdress)
        {
            _errorCode = CanonMitStatus.InitializationError;
        }

        /// <summary>
        /// No library was loaded, so nothing native is released.
        /// </summary>
        private void ReleaseUnmanaged()
        {
        }

        /// <summary>
        /// Always returns null, so callers must handle a null list rather than an empty one.
        /// </summary>
        public override System.Collections.Generic.List<QUARORIO.PrnService.Driver.CanoniPF.ICanonMediaInformation> GetMediaInformationList(QUARORIO.PrnShared.Api.ExecutionContextDual ctx) { return null; }

        /// <summary>
        /// Lets corrupted-state exceptions from native cleanup reach handlers here on .NET
        /// Framework 4.x.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]  //accessing protected memory
        protected override void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Native resources are released on both the Dispose and the finalizer path.
                    ReleaseUnmanaged();
                }
                finally
                {
                    // In finally so the base cleanup runs even when releasing native resources
                    // throws.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    ReleaseUnmanaged();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
