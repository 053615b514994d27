/*
 * Acts as the remote entry point for a calibration wizard client. It lists printers and
 * calibration sets as flat DTOs, hands out one CaliWizardRemoteFactoryStub per session and tracks
 * their resource sessions. Every session ID returned by a successful GetCaliWizardInstance is
 * stored, so that CleanUp, also reached through Refresh, can unlock them all at once. A heartbeat
 * keeps the connection state: each IsAlive call marks the client alive and raises Connected, and a
 * 5-second timer raises Disconnected when a full period passes without a call. Most public members
 * serialize on _remoteSync, and the timer logic uses _timerSync.
 */
using System;
using System.Collections.Generic;
using CPRemoteTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CP.RemoteCaliWizard;
using System.Threading;
using BasicTools.Logging;

namespace CPRemote
{
    public class CPRemoteStub : MarshalByRefObject, ICPRemote, IStubCtrl
    {
        private const string INTEROP_FACTORY_INFO_IS_NULL_STR = "interopFactory info is null";
        private ICPSystem _cpSystem;
        private RemoteCaliWizardSupport _support;
        /// <summary>
        /// Session IDs of the factories that locked their resources; only CleanUp clears this list.
        /// </summary>
        private List<Guid> _sessions;
        private object _remoteSync = new object();
        /// <summary>
        /// Null while no heartbeat check is running; StartChecker creates it and OnCheckAlive
        /// disposes it on disconnect.
        /// </summary>
        private Timer _timer;
        private object _timerSync = new object();
        /// <summary>
        /// Set by IsAlive and cleared by each timer tick, so it records whether a call arrived
        /// during the last period.
        /// </summary>
        private bool _isAlive;

        public CPRemoteStub(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _sessions = new List<Guid>();
        }

        /// <summary>
        /// Does nothing when a timer is already running, so repeated IsAlive calls keep a single
        /// checker. The first tick and the period are both 5000 ms.
        /// </summary>
        private void StartChecker()
        {
            lock (_timerSync)
            {
                if (_timer != null)
                {
                    return;
                }
                _isAlive = false;
                _timer = new Timer(OnCheckAlive, null, 5000, 5000);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Example: an IsAlive call at t=0 starts the timer, and the
        /// tick at 5 s finds the flag set and clears it. With no further call, the tick at 10 s
        /// raises Disconnected and disposes the timer, and the next IsAlive starts a new one.
        /// </summary>
        private void OnCheckAlive(object stateInfo)
        {
            lock (_timerSync)
            {
                try
                {
                    // A tick can still arrive after the timer was disposed and set to null; in
                    // that case it does nothing.
                    if (_timer == null)
                    {
                        return;
                    }
                    if (!_isAlive)
                    {
                        this.SetConnectionState(RCWState.Disconnected);
                        _timer.Dispose();
                        _timer = null;
                    }
                    else
                    {
                        _isAlive = false;
                    }
                }
                catch (Exception e)
                {
                    // try catch is necessary, uncaught exception on worker threads stop the Application
                    Logging.LogException(e);
                    _isAlive = false;
                }
            }
        }

        public event EventHandler<RCWStateEventArgs> RCWStateChanged;

        /// <summary>
        /// Handlers run synchronously while the caller's lock is held: _timerSync on the timer
        /// thread for Disconnected, and _remoteSync on the remoting call thread for Connected.
        /// </summary>
        private void SetConnectionState(RCWState state)
        {
            if (this.RCWStateChanged != null)
            {
                this.RCWStateChanged(this, new RCWStateEventArgs(state));
            }
        }

        /// <summary>
        /// Returns false and starts no checker when no system is present. Otherwise Connected is
        /// raised on every call, not only on the first call after a disconnect.
        /// </summary>
        public bool IsAlive
        {
            get
            {
                lock (_remoteSync)
                {
                    if (_cpSystem == null)
                    {
                        return false;
                    }
                    _isAlive = true;
                    SetConnectionState(RCWState.Connected);
                    StartChecker();
                    return true;
                }
            }
        }

        public string ComputerName
        {
            get
            {
                lock (_remoteSync)
                {
                    return System.Environment.MachineName;
                }
            }
        }

        public string Version
        {
            get
            {
                lock (_remoteSync)
                {
                    // Reports the file version of the running process's main module, which is the
                    // host executable.
                    System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                    return currentProcess.MainModule.FileVersionInfo.FileVersion;
                }
            }
        }

        public IList<RemotePrinter> GetPrinters()
        {
            lock (_remoteSync)
            {
                return ReadPoolPrinters();
            }
        }

        public IList<RemoteCaliSet> GetCaliSets(Guid printerTypeID, Guid paperTypeID, string hardwareSettings)
        {
            lock (_remoteSync)
            {
                return ReadCaliSet(printerTypeID, paperTypeID, hardwareSettings);
            }
        }

        /// <summary>
        /// Each call replaces the shared support object with a new one. A factory whose locks
        /// cannot be taken is dropped and null is returned, so only locked sessions are recorded
        /// for CleanUp.
        /// </summary>
        public ICaliWizardRemoteFactory GetCaliWizardInstance(Guid printerID, Guid caliSetID)
        {
            lock (_remoteSync)
            {
                if (_cpSystem == null)
                {
                    return null;
                }
                this._support = new RemoteCaliWizardSupport(_cpSystem);
                CaliWizardRemoteFactoryStub factory =
                    new CaliWizardRemoteFactoryStub(_cpSystem, this._support,
                                                    printerID, caliSetID);
                bool locked = factory.LockResources();
                if (!locked)
                {
                    return null;
                }
                this._sessions.Add(factory.SessionID);
                return factory;
            }
        }

        /// <summary>
        /// Always returns true, because CleanUp does.
        /// </summary>
        public bool Refresh()
        {
            return CleanUp();
        }
        
        /// <summary>
        /// Returns false for an unknown printer ID.
        /// </summary>
        public bool IsWhiteInInkColorDomain(Guid printerId)
        {
            var result = false;
            var printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerId);
            if (printer != null)
            {
                result = printer.Model.InkColorDomain.IsWhiteInInkColorDomain();
            }
            return result;
        }

        /// <summary>
        /// Returns an empty list rather than null when no system is present.
        /// </summary>
        private IList<RemotePrinter> ReadPoolPrinters()
        {
            IList<RemotePrinter> retList = new List<RemotePrinter>();
            if (_cpSystem == null)
            {
                return retList;
            }
            var printers = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();
            foreach (var printer in printers)
            {
                RemotePrinter rPrinter = new RemotePrinter();
                rPrinter.ID = printer.PrinterID;
                rPrinter.Name = printer.PrinterName;
                rPrinter.ImageName = QUARORIO.Tools.Attributes.QUARORIOImageAttribute.GetImageNameForObject(printer);
                rPrinter.ErrorMessage = printer.PrinterErrorMessagesString;
                rPrinter.Status = printer.PrinterStatus;
                rPrinter.TypeID = printer.PrinterTypeID;
                rPrinter.PaperTypeID = printer.Media.PaperType;
                PaperSizeSettings ps = _cpSystem.SystemPools.PaperPool.GetPaperSizeSettings(printer.Media.PaperSize);
                rPrinter.PaperSize = ps.Name;
                rPrinter.PaperType = _cpSystem.SystemPools.PaperPool.GetPaperTypeName(printer.Media.PaperType);
                rPrinter.HardwareSettingsXML = QUARORIOXmlSerializableAttribute.GetXML(printer.CurrentInstanceConfigurationForCaliset);

                // The connection text gets a suffix that depends on the connection kind, and empty
                // parts are skipped. Spooler connections add " - " and the spooler name, TCP/IP
                // adds " - " plus the address and ":" plus the port, and USB adds " - " plus the
                // port and ":" plus the device name. Example for USB with port P and device D:
                // "base" becomes "base - P:D".
                rPrinter.Connection = printer.Connection;
                if (printer.CurrentConnection is QUARORIO.CP.Printer.IPrinterSpoolerConnection)
                {
                    QUARORIO.CP.Printer.IPrinterSpoolerConnection conn = (printer.CurrentConnection as QUARORIO.CP.Printer.IPrinterSpoolerConnection);
                    string spool = conn.Spooler;
                    
                    if (!string.IsNullOrEmpty(spool))
                    {
                        rPrinter.Connection += " - ";
                        rPrinter.Connection += spool;
                    }
                }
                else if (printer.CurrentConnection is QUARORIO.CP.Printer.PrinterTcpipConnection)
                {
                    QUARORIO.CP.Printer.PrinterTcpipConnection conn = (printer.CurrentConnection as QUARORIO.CP.Printer.PrinterTcpipConnection);
                    string ip = conn.TcpIpAddress;
                    string port = conn.TcpIpPort.ToString();

                    if (!string.IsNullOrEmpty(ip))
                    {
                        rPrinter.Connection += " - ";
                        rPrinter.Connection += ip;
                    }
                    if (!string.IsNullOrEmpty(port))
                    {
                        rPrinter.Connection += ":";
                        rPrinter.Connection += port;
                    }
                }
                else if (printer.CurrentConnection is QUARORIO.CP.Printer.PrinterUSBConnection)
                {
                    QUARORIO.CP.Printer.PrinterUSBConnection conn = (printer.CurrentConnection as QUARORIO.CP.Printer.PrinterUSBConnection);
                    string port = conn.Port;
                    if (!string.IsNullOrEmpty(port))
                    {
                        rPrinter.Connection += " - ";
                        rPrinter.Connection += port;
                    }
                    string device = conn.DeviceName;
                    if (!string.IsNullOrEmpty(device))
                    {
                        rPrinter.Connection += ":";
                        rPrinter.Connection += device;
                    }
                }

                retList.Add(rPrinter);
            }

            return retList;
        }

        /// <summary>
        /// Returns an empty list rather than null when there is no system, or when the database
        /// query fails or finds no sets.
        /// </summary>
        private IList<RemoteCaliSet> ReadCaliSet(Guid printerTypeID, Guid paperTypeID, string hardwareSettings)
        {
            List<RemoteCaliSet> retList = new List<RemoteCaliSet>();
            if (_cpSystem == null)
            {
                return retList;
            }
            QUARORIO.CP.CaliContainers.CaliContainer[] caliSets;

            if (!_cpSystem.SystemDB.DBGUI.GetPrinterCaliContainerObjects(printerTypeID, paperTypeID, hardwareSettings, string.Empty, out caliSets))
            {
                return retList;
            }
            if (caliSets == null || caliSets.Length == 0)
            {
                return retList;
            }
            foreach (var caliSet in caliSets)
            {
                // Sets with a non-default activation status, an empty ID or no name are left out
                // of the result.
                if (caliSet.ActivationStatus != default(QUARORIO.CPTypes.ActivationStatus)
                    || caliSet.ID == Guid.Empty
                    || string.IsNullOrEmpty(caliSet.Name))
                    continue;
                
                RemoteCaliSet rSet = new RemoteCaliSet();
                rSet.ID = caliSet.ID;
                rSet.Name = caliSet.Name;
                rSet._hasWhiteLin = false;
                // The white-linearization flag becomes true as soon as one binding supports white.
                foreach (var binding in caliSet.Bindings)
                {
                    if(binding.IsWhiteSupported)
                        rSet._hasWhiteLin = true;
                }
                rSet.HasExternalDevice = caliSet.ContainsDetailForExternalMeasurementDevice;
                rSet.HasInternalDevice = caliSet.ContainsDetailForInternalMeasurementDevice;
                retList.Add(rSet);
            }
            return retList;
        }

        /// <summary>
        /// Unlocks every recorded session, forgets those sessions and drops the support object; it
        /// always returns true.
        /// </summary>
        public bool CleanUp()
        {
            lock (_remoteSync)
            {
                foreach (Guid sid in this._sessions)
                {
                    _cpSystem.SystemResourceManager.UnLockResources(sid);
                }
                this._sessions.Clear();
                this._support = null;
            }
            return true;
        }

        /// <summary>
        /// Returning null means the remoting lease never expires, so the stub stays reachable for
        /// as long as its AppDomain lives.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
