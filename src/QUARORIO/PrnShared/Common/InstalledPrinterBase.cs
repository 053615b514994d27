using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Db;

namespace QUARORIO.PrnShared.Common
{
    /// <summary>
    /// Base of the installed printers. The model comes from the derived class; the device and the
    /// scheduler come from the Extender applied to the instance (the program's database device, or the
    /// print service's hardware device). Only PrinterID is written to XML.
    /// </summary>
    [Serializable]
    public abstract class InstalledPrinterBase : IInstalledPrinter
    {
        private Guid _printerId;
        [NonSerialized]
        private IConnectionSettings _connectionSettings;
        [NonSerialized]
        private IEnumerable<ICapOption> _options = new ICapOption[0];
        [NonSerialized]
        private IInstalledPrinterPersistentState _persistentState = new PersistentStateDefault();
        [NonSerialized]
        private IInstalledPrinterModeExtension _extension;
        [NonSerialized]
        private IHwDevice _hwDevice;
        [NonSerialized]
        private IPrinterScheduler _scheduler;

        [XmlIgnore]
        public abstract IPrinterModel PrinterType { get; }

        public abstract IcpPrintJob CreatePrintJob();

        public Guid PrinterID
        {
            get { return _printerId; }
            set { _printerId = value; }
        }

        [XmlIgnore]
        public IConnectionSettings ConnectionSettings
        {
            get { return _connectionSettings; }
            set { _connectionSettings = value; }
        }

        [XmlIgnore]
        public IEnumerable<ICapOption> Options
        {
            get { return _options; }
            set { _options = value ?? new ICapOption[0]; }
        }

        [XmlIgnore]
        public IInstalledPrinterPersistentState PersistentState
        {
            get { return _persistentState; }
        }

        public IInstalledPrinterPersistentState MeetPersistentState(IInstalledPrinterPersistentState state)
        {
            return _persistentState = state;
        }

        [XmlIgnore]
        public IHwDevice ConnectedTo
        {
            get { return _hwDevice; }
        }

        [XmlIgnore]
        public IPrinterScheduler Scheduler
        {
            get { return _scheduler; }
        }

        /// <summary>
        /// Weight of a print job of this printer in the scheduling budget.
        /// </summary>
        [XmlIgnore]
        public virtual int SchedulerPrintJobWeight
        {
            get { return 100; }
        }

        /// <summary>
        /// (Re)connects the device to this printer with the current settings; without a device the
        /// extension creates one first.
        /// </summary>
        public virtual void Init()
        {
            if (_hwDevice == null && _extension != null)
            {
                _hwDevice = _extension.CreateHwDevice(this);
            }
            if (_hwDevice != null)
            {
                if (_hwDevice.IsConnected)
                {
                    _hwDevice.Disconnect();
                }
                _hwDevice.Connect(this);
            }
        }

        #region IConfiguredPrinter

        private ICapConnection Connection
        {
            get { return _connectionSettings == null ? null : _connectionSettings.ConnectionType; }
        }

        public ICapPrinting GetPrintingCapabilities()
        {
            return PrinterType.GetPrintingCapabilities(Connection, Options);
        }

        public ICapMaintenance GetMaintenanceCapabilities()
        {
            return PrinterType.GetMaintenanceCapabilities(Connection, Options);
        }

        public ICapMeasurement GetMeasurementCapabilities()
        {
            return PrinterType.GetMeasurementCapabilities(Connection, Options);
        }

        public ICapStatusRequest GetStatusRequestCapabilities()
        {
            return PrinterType.GetStatusRequestCapabilities(Connection, Options);
        }

        #endregion

        #region Actions

        /// <summary>
        /// The action of the offered maintenance, bound to this printer and tracked by the action pool.
        /// </summary>
        public IcpMaintenance CreateMaintenanceJob(ICapAvailableMaintenance availableMaintenance)
        {
            IcpMaintenance job = availableMaintenance.CreateCpAction();
            job.Printer = this;
            CpActionPoolSingleton.Pool.Attach(job);
            return job;
        }

        public IcpStatusRequest CreateStatusRequest(ICapAvailableStatusRequest availableStatusRequest)
        {
            IcpStatusRequest job = availableStatusRequest.CreateCpAction();
            job.Printer = this;
            CpActionPoolSingleton.Pool.Attach(job);
            return job;
        }

        public IActionExecutor BeginExecute(IcpMaintenance maintenanceJob)
        {
            return Device.ExecutorFactory.BeginExecute(maintenanceJob);
        }

        public IActionExecutor BeginExecute(IcpPrintJob job)
        {
            return Device.ExecutorFactory.BeginExecute(job);
        }

        public IActionExecutor BeginExecute(IcpStatusRequest statusRequest)
        {
            return Device.ExecutorFactory.BeginExecute(statusRequest);
        }

        /// <summary>
        /// The device, connected to this printer on first use.
        /// </summary>
        private IHwDevice Device
        {
            get
            {
                if (_hwDevice == null || !_hwDevice.IsConnected)
                {
                    Init();
                }
                if (_hwDevice == null)
                {
                    throw new InvalidOperationException("No device for printer " + _printerId);
                }
                return _hwDevice;
            }
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _hwDevice != null)
            {
                if (_hwDevice.IsConnected)
                {
                    _hwDevice.Disconnect();
                }
                _hwDevice.Dispose();
                _hwDevice = null;
            }
        }

        /// <summary>
        /// Gives an installed printer its device and scheduler. Derived extenders choose the device
        /// (database device in the program, hardware or spooler device in the print service).
        /// </summary>
        public abstract class Extender : IInstalledPrinterModeExtension
        {
            public abstract IHwDevice CreateHwDevice(IInstalledPrinter printer);

            public abstract IPrinterScheduler CreateScheduler(IInstalledPrinter printer);

            /// <summary>
            /// Replaces device and scheduler of the printer by this extender's.
            /// </summary>
            public void ExtendInstance(IInstalledPrinter printerInstance)
            {
                InstalledPrinterBase printer = (InstalledPrinterBase)printerInstance;
                if (printer._hwDevice != null)
                {
                    printer._hwDevice.Dispose();
                }
                printer._extension = this;
                printer._hwDevice = CreateHwDevice(printer);
                printer._scheduler = CreateScheduler(printer);
            }
        }

        /// <summary>
        /// Job counter of a printer whose client met no state of its own.
        /// </summary>
        [Serializable]
        public class PersistentStateDefault : IInstalledPrinterPersistentState
        {
            private int _jobCounter;

            public int JobCounter
            {
                get { return _jobCounter; }
                set
                {
                    _jobCounter = value;
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                        handler(this, new PropertyChangedEventArgs("JobCounter"));
                }
            }

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;
        }
    }
}
