using System;
using quarorio.PixelLib;
using QUARORIO.PrnService.Driver.Common;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    public partial class HpZ9PrintManaged : IHpzPrintInterface
    {
        #region Constructor

        /// <summary>
        /// Private so that we only get offered an HTM connection.
        /// </summary>
        /// <param name="hpPrint">Unmanaged print interface.</param>
        private unsafe HpZ9PrintManaged(HpPrintInterfaceUnmanaged* hpPrint)
        {
            // Stores the pointer as given; released on Dispose.
            _hpPrint = hpPrint;
        }

        #endregion

        #region Private Member Variables

        private unsafe HpPrintInterfaceUnmanaged* _hpPrint;

        #endregion

        #region IHpPrintInterface Members
        
        #region IDisposable Members

        /// <summary>
        /// Deterministic cleanup.
        /// </summary>
        /// <param name="manual">Managed called from Dispose method (true-not by destructor).</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool manual)
        {
            // Both paths release the native print interface.
            if (manual)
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
            // Suppresses finalization after explicit cleanup.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IHpPrintInterface Members

        /// <summary>
        /// Returns the raw pointer without transferring ownership.
        /// </summary>
        public virtual unsafe HpPrintInterfaceUnmanaged* GetUnmanaged()
        {
            return _hpPrint;
        }

        #endregion

        #endregion

        #region Print data

        // The HP print SDK that packs job XML and raster data into the printer's job format is not
        // present, so no native job packer exists (_hpPrint stays null): a job cannot be started
        // and every step reports failure, which the callers turn into a failed job.

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool StartJob()
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool StartPage()
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool EndPage([MarshalAs(UnmanagedType.U1)] bool normal)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool EndJob()
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool CancelJob()
        {
            return false;
        }

        /// <summary>
        /// Leaves the status as handed in.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetJobStatus(ref string status)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Nothing native was created, so releasing only clears the pointer.
        /// </summary>
        private unsafe void ReleaseUnmanaged()
        {
            _hpPrint = null;
        }

        #region SDK

        // The HP print SDK is not present: it cannot be initialised, and a job packer created for
        // a stream holds no native packer and reports every print step as failed.

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool InitHpSDK()
        {
            return false;
        }

        public static void TerminateHpSDK()
        {
        }

        public static unsafe HpZ9PrintManaged CreateJobPacker(QUARORIO.PrnShared.Api.IDualStream stream, string jobXml, [MarshalAs(UnmanagedType.U1)] bool usingMeasurementProtocol)
        {
            return new HpZ9PrintManaged((HpPrintInterfaceUnmanaged*)null);
        }

        #endregion
    }
}
