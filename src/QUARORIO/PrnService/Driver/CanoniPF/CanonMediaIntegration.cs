using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    /**
    * \class   CanonMediaIntegration
    *
    * \brief   Base of the media integrations that talk to the printer's media tool library.
    */
    internal abstract class CanonMediaIntegration : ICanonMediaIntegration
    {
        /// <summary>
        /// Result of the last operation; set by the derived integrations.
        /// </summary>
        protected CanonMitStatus _errorCode = CanonMitStatus.Success;

        /// <summary>
        /// The media tool library of the printer is not present, so a sync cannot start.
        /// </summary>
        public virtual CanonMitStatus SyncQuarorioMedia(ExecutionContextDual ctx)
        {
            _errorCode = CanonMitStatus.InitializationError;
            return _errorCode;
        }

        public virtual CanonMitStatus ErrorCode
        {
            get { return _errorCode; }
        }

        public abstract List<ICanonMediaInformation> GetMediaInformationList(ExecutionContextDual ctx);

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~CanonMediaIntegration()
        {
            Dispose(false);
        }
    }
}
