/*
 * Base hardware device for this printer that owns one shared MiStatusServer and one USB front end.
 * GetStatusServer creates the server under a lock on first use. Whenever the device is connected
 * and the context is not cancelled, it also asks the server to set up its status connection using
 * the USB connection's GUI name. The status requests call GetStatusServer on each update, so this
 * connection step repeats on every poll.
 */
using System.Collections.Generic;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;

using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Mimaki;
using QUARORIO.PrnService.Driver.Mimaki.Status;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    abstract class MiHwDevice : HwServerDeviceBase
    {
        protected IHwPrinterStatusRequest _hwPrinterStatusRequest;
        protected IHwStatusRequest _hwInkSetStatusRequest;
        protected IHwStatusRequest _hwPaperStatusRequest;

        /// <summary>
        /// Created at most once, inside the lock below, and never reset to null afterwards.
        /// </summary>
        private volatile MiStatusServer _statusServer;
        private object _statusServerCreationLock;

        private MimakiUsbDeviceFrontEnd _usbDeviceFrontEnd;

        List<string> usbDevice;

        public MiHwDevice()
        {
            _statusServerCreationLock = new object();
            usbDevice = new MiUsbDevice().StatusDeviceList;
            _statusServer = null;
        }

        public MiStatusServer GetStatusServer(ExecutionContextDual ctx)
        {
            lock (_statusServerCreationLock)
            {
                if (_statusServer == null)
                {
                    _statusServer = new MiStatusServer();
                }
                if(IsConnected && !ctx.IsCancelled())
                {
                    var usbSettings = _printer.ConnectionSettings as USBConnectionSettings;                    
                    // Non-USB connection settings skip the connection step, but the server is
                    // still returned.
                    if (usbSettings != null)
                        _statusServer.EstablishStatusRequestConnection(usbSettings.GUIName.ToString(), ctx);
                        
                }
            }
            return _statusServer;
        }




        protected override UsbDeviceFrontEnd CreateUsbDevice(string deviceName)
        {
            // The first deviceName wins; later calls return the same front end whatever name they
            // pass.
            if (_usbDeviceFrontEnd == null)
            {
                _usbDeviceFrontEnd = new MimakiUsbDeviceFrontEnd(deviceName);
            }
            return _usbDeviceFrontEnd;
        }
                        
    }
}
