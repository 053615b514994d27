using System;

using QUARORIO.PrnShared.Api;
using quarorio.PixelLib;

namespace QUARORIO.PrnService.Driver.Common
{
    /// <summary>
    /// A class to represent the raster byte stream.
    /// </summary>
    public abstract partial class Raster2PrnLanguageFrontend : IDisposable
    {
        /// <summary>
        /// The execution context, as we need that frequently through the
        /// callback methods.
        /// </summary>
        protected ExecutionContextDual _ctx;

        /// <summary>
        /// The output stream for the PrnLanguage data. Used by the methods
        /// to write codified stream chunks directly from managed code.
        /// </summary>
        protected IDualStream _stream;

        /// <summary>
        /// C++ counterpart to this class.
        /// </summary>
        protected unsafe Raster2PrnLanguageBase* _r2pl;

        /// <summary>
        /// Creates a Raster2PrnLanguage managed to unmanaged wrapper. The
        /// member belongs to the provided execution context unless the user
        /// wants to manage the _stream member manually.
        /// </summary>
        /// <param name="ctx">Execution context.</param>
        /// <param name="stream">The output stream.</param>
        public unsafe Raster2PrnLanguageFrontend(ExecutionContextDual ctx, IDualStream stream)
        {
            // The stream is only referenced, not owned; disposing this object does not close it.
            _ctx = ctx;
            _stream = stream;
            // Null until CreateUnmanagedR2PL supplies the native counterpart.
            _r2pl = null;
        }

        /// <summary>
        /// The method call creates the proper 
        /// <see cref="Raster2PrnLanguageBase">unmanaged instance.</see>
        /// </summary>
        /// <returns>
        /// Never returns null - otherwise throws exception.
        /// </returns>
        protected abstract unsafe Raster2PrnLanguageBase* CreateUnmanagedR2PL();

        /// <summary>
        /// The native converter is the sink the raster lines of a page are written to; the
        /// container is null-backed while no converter exists.
        /// </summary>
        public unsafe RasterDataSinkContainer GetRasterDataSinkContainer()
        {
            return new RasterDataSinkContainer((IRasterDataSink*)_r2pl);
        }

        protected unsafe void ReleaseUnmanaged()
        {
            _r2pl = null;
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">in managed state or not.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Both branches release native resources, so finalization frees them as well as
            // Dispose.
            if (disposing)
            {
                // Unmanaged part
                ReleaseUnmanaged();
            }
            else
            {
                // Unmanaged part
                ReleaseUnmanaged();
            }
        }

        /// <summary>
        /// Deterministic cleanup the unmanaged part.
        /// </summary>
        public void Dispose()
        {
            // Once Dispose has freed everything, the finalizer is suppressed so cleanup does not
            // run a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
