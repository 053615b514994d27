/*
 * Gives the device paths for Mimaki output: two fixed debug file paths and an empty list of status
 * devices. The constructor, InitDevice and Dispose do nothing with these lists.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace QUARORIO.PrnShared.Mimaki
{
    public class MiUsbDevice : IDisposable
    {
        #region Constructors and Destructors
        public MiUsbDevice()
        {
        }
        #endregion

        #region Methods
        void InitDevice()
        {

        }
        #endregion

        #region Properties
        public List<String> DebugDataDeviceList
        {
            get
            {
                List<String> debugDataDeviceList = new List<String>();
                // These are relative paths, so they resolve against the process's current
                // directory. Each get builds a new list, so changes a caller makes to it are not
                // kept.
                debugDataDeviceList.Add(@".\fileout1.bin");
                debugDataDeviceList.Add(@".\fileout2.bin");
                return debugDataDeviceList;
            }
        }

        /// <summary>
        /// Names of the Mimaki status devices on the USB bus. No USB driver is present here, so the
        /// list is empty.
        /// </summary>
        public List<String> StatusDeviceList
        {
            get { return new List<String>(); }
        }
        #endregion

        #region IDisposable Members
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            // Dispose(true) has no work to do here, and SuppressFinalize only skips finalization
            // for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
