using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    /**
    * \class   CanonMediaIntegration2
    *
    * \brief   Canon media integration 2.
    */
    internal partial class CanonMediaIntegration2 : CanonMediaIntegration
    {
        /// <summary>
        /// Shared across all instances of this class, so every instance uses the same mutex and
        /// library handle.
        /// </summary>
        private static unsafe MutexCancellable* s_mutex;
        private static unsafe HINSTANCE__* s_libHandle;
        private bool _connected;
        private static unsafe char* s_libName;

        /// <summary>
        /// The printer's media tool library is not present, so it cannot be initialised for the
        /// printer; the integration reports the initialisation error.
        /// </summary>
        public CanonMediaIntegration2(string name, string ipAdress)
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
        /// Without the library no media can be read from the printer.
        /// </summary>
        public override System.Collections.Generic.List<ICanonMediaInformation> GetMediaInformationList(ExecutionContextDual ctx)
        {
            return new System.Collections.Generic.List<ICanonMediaInformation>();
        }

        /// <summary>
        /// Lets corrupted-state exceptions such as access violations reach exception handlers in
        /// this method on .NET Framework 4.x, where they are otherwise not delivered to managed
        /// code.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]  //accessing protected memory
        protected override void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches do the same work: native resources are released whether called from
            // Dispose or from a finalizer.
            if (disposing)
            {
                try
                {
                    // Runs first so the native side is released before the base class tears down
                    // its own state.
                    ReleaseUnmanaged();
                }
                finally
                {
                    // In finally so the base cleanup still runs when releasing native resources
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
                    // In finally for the same reason; the base class is told this is the finalizer
                    // path.
                    base.Dispose(false);
                }
            }
        }

        /// <summary>
        /// Canon specified media information.
        /// </summary>
        private class CanonMediaInformation : ICanonMediaInformation
        {
            private ushort _mediaId;
            private ushort _mediaIdEx;
            private System.Guid _mediaGuid;
            private ushort _parentMediaId;
            private ushort _parentMediaIdEx;
            private System.Guid _parentMediaGuid;
            private string _name;

            /**
             * \brief   Copy constructor.
             */
            public CanonMediaInformation(CanonMediaInformation mediaInfo)
            {
                // Copies field by field; Name is a string, so sharing the reference is enough.
                this._mediaId = mediaInfo.MediaId;
                this._mediaIdEx = mediaInfo.MediaIdEx;
                this._mediaGuid = mediaInfo.MediaGuid;
                this._parentMediaId = mediaInfo.ParentMediaId;
                this._parentMediaIdEx = mediaInfo.ParentMediaIdEx;
                this._parentMediaGuid = mediaInfo.ParentMediaGuid;
                this._name = mediaInfo.Name;
            }

            /**
             * \brief   Default constructor.
             */
            public CanonMediaInformation()
            {
                // Zero ids, empty GUIDs and an empty name mark an unset entry; Name starts empty,
                // not null.
                this._mediaId = 0;
                this._mediaIdEx = 0;
                this._mediaGuid = Guid.Empty;
                this._parentMediaId = 0;
                this._parentMediaIdEx = 0;
                this._parentMediaGuid = Guid.Empty;
                this._name = string.Empty;
            }

            /// <summary>
            /// Ushort media identifier.
            /// </summary>
            /// <value>
            /// Identifier for the ushort media.
            /// </value>
            public ushort MediaId
            {
                get { return this._mediaId; }
                set { this._mediaId = value; }
            }

            /// <summary>
            /// Ushort media identifier ex.
            /// </summary>
            /// <value>
            /// Identifier for the Ushort media ex.
            /// </value>
            public ushort MediaIdEx
            {
                get { return this._mediaIdEx; }
                set { this._mediaIdEx = value; }
            }

            /// <summary>
            /// Globally unique identifier of the media.
            /// </summary>
            /// <value>
            /// The media unique identifier.
            /// </value>
            public System.Guid MediaGuid
            {
                get { return this._mediaGuid; }
                set { this._mediaGuid = value; }
            }

            /// <summary>
            /// Ushort parent media identifier.
            /// </summary>
            /// <value>
            /// Identifier for the parent Ushort media.
            /// </value>
            public ushort ParentMediaId
            {
                get { return this._parentMediaId; }
                set { this._parentMediaId = value; }
            }

            /// <summary>
            /// Ushort parent media identifier ex.
            /// </summary>
            /// <value>
            /// Identifier for the parent Ushort media ex.
            /// </value>
            public ushort ParentMediaIdEx
            {
                get { return this._parentMediaIdEx; }
                set { this._parentMediaIdEx = value; }
            }

            /// <summary>
            /// Universally unique identifier for the parent media.
            /// </summary>
            /// <value>
            /// The parent media unique identifier.
            /// </value>
            public System.Guid ParentMediaGuid
            {
                get { return this._parentMediaGuid; }
                set { this._parentMediaGuid = value; }
            }

            /// <summary>
            /// Name of the media.
            /// </summary>
            /// <value>
            /// The name of the media.
            /// </value>
            public string Name
            {
                get { return this._name; }
                set { this._name = value; }
            }

            /**
             * \brief   Debug print.
             */
            public void DebugPrint()
            {
                // Ids print as hex, e.g. MediaId 26 and MediaIdEx 4660 give "1a 1234".
                Debug.Print("{0} [{1:x2} {2:x4} {3}] [{4:x2} {5:x4} {6}]", this._name, this._mediaId, this._mediaIdEx, this._mediaGuid.ToString(), this._parentMediaId, this._parentMediaIdEx, this._parentMediaGuid.ToString());
            }
        }
    }
}
