/*
 * Every member answers without touching a printer or the ExecutionContextDual argument, so a sync
 * and the error code both give Success and disposal only suppresses finalization.
 */
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    /// <summary>
    /// This class is a stub media integration that reports success and no media.
    /// </summary>
    internal class CanonMediaIntegrationEmpty : ICanonMediaIntegration
    {
        public virtual CanonMitStatus SyncQuarorioMedia(ExecutionContextDual ctx)
        {
            return CanonMitStatus.Success;
        }

        public virtual CanonMitStatus ErrorCode
        {
            get { return CanonMitStatus.Success; }
        }

        public virtual List<ICanonMediaInformation> GetMediaInformationList(ExecutionContextDual ctx)
        {
            // A new list is built on each call, so a caller that adds to it does not change what
            // later calls return.
            return new List<ICanonMediaInformation>();
        }
   
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            // Subclasses that override the virtual overload receive true here, marking an explicit
            // dispose.
            Dispose(true);

            System.GC.SuppressFinalize(this);
        }
    }
}
