/*
 * Supplies output streams and job factories for devices driven from the server side.
 * GetOutputStream picks a stream frontend by the printer's connection type under a lock. Spooler,
 * file and USB frontends are created on first use and reused by later calls, while TCP gets a new
 * frontend from an overridable factory on each call. Enqueueing and dequeueing an execution
 * context goes to that stream only for print actions. File-output jobs get a file-output hardware
 * job, and no measure or label jobs are created here.
 */
namespace QUARORIO.PrnService.Driver.Common
{
    public abstract class HwServerDeviceBase : QUARORIO.PrnShared.Common.HwDeviceBase
    {
        private UsbStreamFrontend _usbStream;

        private UsbDeviceFrontEnd _usbDevice;

        private FileStreamFrontend _fileStream;

        private WinSpoolStreamFrontend _winSpoolerStream;

        /// <summary>
        /// Serialises GetOutputStream so that two callers cannot both create a cached frontend.
        /// </summary>
        private readonly object _streamCreate = new object();

        public HwServerDeviceBase()
        {
            _fileStream = null;
            _winSpoolerStream = null;
            _usbStream = null;
            _usbDevice = null;
        }

        protected virtual PrnShared.Api.ExclusiveStreamFrontend GetOutputStream()
        {
            lock (_streamCreate)
            {
                // TCP frontends are not cached; each call asks CreateTcpStreamFrontEnd again.
                if (_printer.ConnectionSettings.ConnectionType == PrnShared.Common.Capabilities.ConnectionFactory.TcpConnection)
                {
                    var settings = _printer.ConnectionSettings as PrnShared.Common.TcpConnectionSettings;
                    return CreateTcpStreamFrontEnd(settings);
                }
                else if (_printer.ConnectionSettings.ConnectionType == PrnShared.Common.Capabilities.ConnectionFactory.SpoolerConnection)
                {
                    var settings = _printer.ConnectionSettings as PrnShared.Common.SpoolerConnectionSettings;
                    // The spooler frontend keeps the spooler name from its first creation. Later
                    // changes to the settings do not replace it.
                    if (_winSpoolerStream == null)
                    {
                        _winSpoolerStream = new WinSpoolStreamFrontend(settings.Spooler);
                    }
                    return _winSpoolerStream;
                }
                else if (_printer.ConnectionSettings.ConnectionType == PrnShared.Common.Capabilities.ConnectionFactory.FileConnection)
                {
                    var settings = _printer.ConnectionSettings as PrnShared.Common.FileConnectionSettings;
                    if (_fileStream == null)
                    {
                        _fileStream = new FileStreamFrontend(settings.FileName);
                    }
                    return _fileStream;
                }
                else if (_printer.ConnectionSettings.ConnectionType == PrnShared.Common.Capabilities.ConnectionFactory.UsbConnection)
                {
                    var settings = _printer.ConnectionSettings as PrnShared.Common.USBConnectionSettings;
                    if (_usbStream == null)
                    {
                        // The USB frontend wraps the single USB device kept by CreateUsbDevice.
                        _usbStream = new UsbStreamFrontend(CreateUsbDevice(settings.GUIName));
                    }
                    return _usbStream;
                }
                // Any other connection type yields null.
                return null;
            }
        }

        public override void EnqueueExecution(PrnShared.Api.ExecutionContextDual ctx, PrnShared.Api.CpAction.IcpAction action)
        {
            // Other action types do not touch the output stream.
            if (action is PrnShared.Api.CpAction.IcpPrintJob)
            {
                GetOutputStream().EnqueueExecution(ctx);
            }
        }

        public override void DequeueExecution(PrnShared.Api.ExecutionContextDual ctx, PrnShared.Api.CpAction.IcpAction action)
        {
            if (action is PrnShared.Api.CpAction.IcpPrintJob)
            {
                GetOutputStream().DequeueExecution(ctx);
            }
        }

        protected override PrnShared.Api.IHwPrintJob DoCreateHwPrintJob(PrnShared.Api.CpAction.IcpPrintJob job)
        {
            // File output gets its own job type. All other jobs come from the parameterless
            // factory of the derived device.
            if (job.FileOut.Enabled)
            {
                return new Driver.FileOut.FileOutHwPrintJob();
            }

            return this.DoCreateHwPrintJob();
        }

        protected override PrnShared.Api.IHwMeasureJob DoCreateHwMeasureJob()
        {
            return null;
        }

        protected override PrnShared.Api.IHwLabelJob DoCreateHwLabelJob()
        {
            return null;
        }

        protected virtual PrnShared.Api.ExclusiveStreamFrontend CreateTcpStreamFrontEnd(QUARORIO.PrnShared.Common.TcpConnectionSettings settings)
        {
            return TcpStreamFrontendFactory.CreateTcpStreamFrontEnd(settings.IP.ToString(), settings.Port);
        }

        /// <summary>
        /// Created once from the first device name and reused afterwards, even if a later call
        /// passes a different name.
        /// </summary>
        protected virtual UsbDeviceFrontEnd CreateUsbDevice(string deviceName)
        {
            if (_usbDevice == null)
                _usbDevice = new UsbDeviceFrontEnd(deviceName);
            return _usbDevice;
        }
    }
}
