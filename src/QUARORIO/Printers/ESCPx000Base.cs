/*---------------------------------------------------------------------------*
 * 
 * File: Printers/ESCPx000/ESCPx000Base.cs                                
 *
 *---------------------------------------------------------------------------*/
using System;

using System.Xml;

using System.Threading;

using System.Collections.Generic;
using System.Linq;

using BasicTools;
using BasicTools.Logging;

using QUARORIO;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Printer;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Types;
using QUARORIO.Geometrics;
using QUARORIO.Printers.IntegratedMeasurementDevices;

using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;

using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Gives a family of bidirectional printers, derived from EpsonBase, its connection handling,
    /// status and ink polling, and mapping of reported state codes to status and extended errors.
    /// EstablishConnection chooses by connection type whether to create or reset two thread-pool
    /// timers, or to stop them and close the remote access object. RefreshConnection and
    /// InitBiDiAccessObject build that object, and it is handed on to every Ex900Maintenance entry.
    /// The factory attributes register the nested model, media, print-mode and job-settings classes
    /// as this family's variants. The model loads paper and print-mode tables from the capability
    /// server on first use, the media configuration tracks the current paper, and the print-mode
    /// configuration records one print mode per paper, which sets the calibration type, resolution
    /// and ink domain. Fields read by the timer threads are guarded by _statusLock, _inkLock,
    /// _biDiAccessLock and _biDiLock.
    /// </summary>
    [QUARORIO.Tools.Attributes.FactoryProductVariantAttribute(typeof(PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    [QUARORIO.Tools.Attributes.FactoryProductVariantAttribute(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(InstanceConfigurationForCaliset))]
    [QUARORIO.Tools.Attributes.FactoryProductVariantAttribute(typeof(PrinterBase.MediaConfiguration), typeof(MediaConfiguration))]
    [QUARORIO.Tools.Attributes.FactoryProductVariantAttribute(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(PrintmodeConfigurationForCaliset))]
    [QUARORIO.Tools.Attributes.FactoryProductVariantAttribute(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(Epson.x900.Ex900AdvancedPaperNG))]
    [QUARORIO.Tools.Attributes.FactoryProductVariantAttribute(typeof(PrinterBase.JobSettings), typeof(JobSettings))]
    public abstract class ESCPx000Base : EpsonBase, QUARORIO.CPTypes.Printer.IInternalMeasDevPrinter, QUARORIO.CPTypes.Printer.Epson.IAutomatedPaperFeedAdjustment
    {
        /// <summary>
        /// Sort groups of the print mode list: stock modes first, QUARORIO modes after them.
        /// </summary>
        protected enum PrintModeGroups
        {
            /// <summary>
            /// GetModes casts these values to int and passes them as the item group, so Group1 is 0
            /// and Group2 is 1.
            /// </summary>
            Group1,
            Group2
        }

        /// <summary>
        /// A snapshot of SNMPv3 settings that IsForceUpdateNecessary compares with the current
        /// SNMPv3 connection. The constructor creates it as a new SnmpProperties instance.
        /// </summary>
        private SnmpProperties _snmpProperties;

        /// <summary>
        /// These single-letter keys for the extra ink colors together make up the domain built for
        /// s_inkColorDomain below.
        /// </summary>
        protected const string ORANGE_STR = "o";
        protected const string GREEN_STR = "g";
        protected const string VIOLET_STR = "v";

        /// <summary>
        /// Shared by all instances. It is returned by the model's InkColorDomain, and by the
        /// print-mode configuration when there is no paper or the recorded mode calls for
        /// HighQuality calibration.
        /// </summary>
        private static CP.Printer.IInkColorDomain s_inkColorDomain =
            CP.Printer.InkColorDomainFactory.Create(new [] { GREEN_STR, ORANGE_STR, VIOLET_STR });

        /// <summary>
        /// This domain is built from null. CurrentChoosenInkColorDomain returns it for papers whose
        /// recorded mode needs a calibration type other than HighQuality.
        /// </summary>
        private static CP.Printer.IInkColorDomain s_inkColorDomainHTM = CP.Printer.InkColorDomainFactory.Create(null);

        /// <summary>
        /// The base constructor runs first, so CurrentJobSettings already exists when the handler
        /// is attached below.
        /// </summary>
        public ESCPx000Base()
            : base()
        {
            // Calibration jobs for this printer family use the Ex900 calibration job template.
            _calibrationJobTID = JobTemplateIDs.Ex900CalibrationJobTID;

            // Removing before adding keeps a single subscription on the settings object.
            CurrentJobSettings.JobSettingsChanged -= CurrentJobSettings_JobSettingsChanged;
            CurrentJobSettings.JobSettingsChanged += CurrentJobSettings_JobSettingsChanged;

            _snmpProperties = new SnmpProperties();
        }

        /// <summary>
        /// Runs when the JobSettings setter for AutoDetectMeasureDevice changes the stored value.
        /// It either rebuilds or empties the device list that GetDevice later offers.
        /// </summary>
        void CurrentJobSettings_JobSettingsChanged(object sender, EventArgs e)
        {
            if (CurrentJobSettings.AutoDetectMeasureDevice)
                GetMeasurementDeviceType();
            else
                CurrentJobSettings.ClearAvailableMeassureDeviceList();
        }

        /// <summary>
        /// Overrides the model-level PrinterTypeMeasDev, which is fixed to M2, with an answer that
        /// depends on the current connection.
        /// </summary>
        public override MeasurementDeviceType PrinterInstanceMeasDev
        {
            get
            {
                // LPR connections report the M2 device; every other connection type reports
                // CUSTOM, and IsAutoCalibrationEnabled turns CUSTOM off.
                if (ConnectionType.LPR == CurrentConnection.ConnectType)
                    return MeasurementDeviceType.INTERNAL_ILS30_M2;

                return MeasurementDeviceType.INTERNAL_ILS30_CUSTOM;
            }
        }

        /// <summary>
        /// Parses a printer-settings XML string and returns the PrintMode value under
        /// PrinterSpecifics as a GUID. A missing or empty value gives Guid.Empty, a value that is
        /// not a GUID makes the Guid constructor throw, and malformed XML makes LoadXml throw. A
        /// missing PrinterSpecifics node is only traced, and execution continues.
        /// </summary>
        private static Guid GetPrintModeID(string printerSettingsXml)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(printerSettingsXml);

            XmlNode printerSpecsNode = XmlTool.GetXmlNode(xdoc.DocumentElement, "PrinterSpecifics");
            TraceBase<PrinterBase>.StaticTraceIf(printerSpecsNode == null, TraceLevels.Error, "printerSpecsNode is null");

            string mode = XmlTool.ReadXmlNode(printerSpecsNode, "PrintMode");
            if (string.IsNullOrEmpty(mode))
                return Guid.Empty;

            return new Guid(mode);
        }

        public override List<CP.Printer.IPrinterConnectionBase> GetConnectionList()
        {
            if (_conList == null)
            {
                CP.Printer.PrinterSpoolerConnection cs = new CP.Printer.PrinterSpoolerConnection();
                CP.Printer.PrinterTcpipConnection ci = new CP.Printer.PrinterTcpIpSnmpV3Connection();

                // Both connections report changes through OnConnectionChanged. The TCP/IP entry is
                // created as the SNMPv3 subclass, which is the type IsForceUpdateNecessary tests
                // for.
                cs.ConnectionChanged += OnConnectionChanged;
                ci.ConnectionChanged += OnConnectionChanged;

                _conList = new List<CP.Printer.IPrinterConnectionBase>();
                _conList.Add(cs);
                _conList.Add(ci);

                // Index 1 is the TCP/IP connection, which becomes the default current connection.
                // The list is built once and reused on later calls.
                _currentConnection = _conList[1];
            }

            return _conList;
        }

        public override void EstablishConnection()
        {
            // Nothing is connected until the printer init status is Online.
            if (InitStatus != CP.Printer.PrinterInitStatus.Online)
                return;

            if (CurrentConnection is PrinterTcpipConnection)
            {
                // The flags are copied under _biDiAccessLock and the decision is made after the
                // lock is released, so RefreshConnection can take the same lock without nesting.
                bool bCreateTimers = false;
                string bidiAdr = string.Empty;

                lock (_biDiAccessLock)
                {
                    bCreateTimers = (null == _biDiAccessObj);
                    bidiAdr = _biDiAdress;
                }

                // Polling is restarted only on the first connect, or when the connection's TCP/IP
                // address differs from the cached _biDiAdress. Timers that already exist are reset
                // to fire at once instead of being created again.
                if (bCreateTimers || bidiAdr != (CurrentConnection as PrinterTcpipConnection).TcpIpAddress)
                {
                    RefreshConnection();

                    lock (_statusLock)
                    {
                        // A due time of 0 runs the first status query at once on a thread-pool
                        // thread. Later ticks follow every STATUS_UPDATE_TIME_MS until a callback
                        // stops the timer.
                        if (_statusTimer == null)
                            _statusTimer = new Timer(UpdateStatusData, null, 0, STATUS_UPDATE_TIME_MS);
                        else
                            _statusTimer.Change(0, STATUS_UPDATE_TIME_MS);
                    }

                    lock (_inkLock)
                    {
                        // Ink polling is armed the same way, with its own period and under its own
                        // lock.
                        if (_inkTimer == null)
                            _inkTimer = new Timer(UpdateInkData, null, 0, INK_UPDATE_TIME_MS);
                        else
                            _inkTimer.Change(0, INK_UPDATE_TIME_MS);
                    }
                }

                // A TCP/IP connection returns here and keeps its timers. Every other path, spooler
                // included, falls through and stops polling.
                return;
            }
            else if (CurrentConnection is QUARORIO.CP.Printer.PrinterSpoolerConnection)
            {
                // After these two calls the spooler path continues into the teardown below, so a
                // spooler connection leaves this method with no polling timers.
                base.EstablishConnection();
                RefreshConnection();
            }

            // Each timer is disposed and nulled under its own lock. A callback that takes the lock
            // afterwards sees null and skips its Change call.
            lock (_statusLock)
            {
                //DisposeStatusAndInkUpdateTimer
                if (_statusTimer != null)
                {
                    _statusTimer.Dispose();
                    _statusTimer = null;
                }
            }

            lock (_inkLock)
            {
                if (_inkTimer != null)
                {
                    _inkTimer.Dispose();
                    _inkTimer = null;
                }
            }

            // Polling is stopped and errors are set to Deactivated before the bidi object is
            // closed.
            CheckErrorState(PrinterErrorStatus.Deactivated);
            CloseBiDiConnection();
        }

        /// <summary>
        /// Only Available builds a fresh access object, with force set to true. Each other status
        /// listed closes the object, and a status not listed leaves the object as it is.
        /// </summary>
        private void RefreshConnection()
        {
            BiDirInfoStatus biDiStatus = CheckBiDiConnectionConditions(true);

            switch (biDiStatus)
            {
                case BiDirInfoStatus.Available:
                    InitBiDiAccessObject(true);
                    break;

                case BiDirInfoStatus.BiDi_Not_Enabled:
                    CloseBiDiConnection();
                    break;

                case BiDirInfoStatus.Open_Query_Failed:
                    CloseBiDiConnection();
                    break;

                case BiDirInfoStatus.Unknown:
                    CloseBiDiConnection();
                    break;

                case BiDirInfoStatus.Spooler_Not_Ready:
                    CloseBiDiConnection();
                    break;
            }

            // Each Ex900Maintenance is given the access object that matches the connection type:
            // the remote object for a spooler, the bidi object otherwise.
            if (_maintenanceList != null)
            for (int i = 0; i < _maintenanceList.Count; i++)
            {
                if (_maintenanceList[i] is Ex900Maintenance)
                {
                    if (CurrentConnection is PrinterSpoolerConnection)
                        (_maintenanceList[i] as Ex900Maintenance).UpdateRemoteAccessObject(_remoteAccessObj);
                    else
                        (_maintenanceList[i] as Ex900Maintenance).UpdateRemoteAccessObject(_biDiAccessObj);
                }
            }
        }

        private void GetMeasurementDeviceType()
        {
            // The cast with "as" yields null for a spooler connection, so reading TcpIpAddress
            // throws before the type check on the next line runs. This path needs a TCP/IP
            // connection.
            var ip = (CurrentConnection as QUARORIO.CP.Printer.PrinterTcpipConnection).TcpIpAddress;
            bool connectedViaIp = (CurrentConnection is PrinterTcpipConnection) && !ip.Equals("0.0.0.0");

            string printmodel = string.Empty;
            // The model label comes from a QUARORIOLabelAttribute on the runtime type, matched by
            // type name. SingleOrDefault throws if more than one attribute has that name, and
            // printmodel stays empty if none does.
            var labelAttr = GetType().GetCustomAttributes(true).ToList().SingleOrDefault(x => x.GetType().Name.Equals("QUARORIOLabelAttribute"));
            if (labelAttr is QUARORIOLabelAttribute) printmodel = (labelAttr as QUARORIOLabelAttribute).Label;

            InternalMeasurementDevices? deviceType = null;
            if (connectedViaIp)
                deviceType = GetMeasurementDeviceType(printmodel, ip);

            CurrentJobSettings.ClearAvailableMeassureDeviceList();
            // Both branches select CGATS_ILS30 as the device. They differ only in whether the
            // NO_DEVICE entry is offered, which is left out when the printer reports CGATS_ILS30.
            if (deviceType == InternalMeasurementDevices.CGATS_ILS30)
            {
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Resources.InternalDeviceILS30M0, InternalMeasurementDevices.X_RITE_INTEGRATED));
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Resources.InternalDeviceILS30M1, InternalMeasurementDevices.CGATS_ILS30));
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Resources.InternalDeviceILS30M2, InternalMeasurementDevices.X_RITE_INTEGRATED_ILS30));
                CurrentJobSettings.MeasurementDevice = InternalMeasurementDevices.CGATS_ILS30;
            }
            else
            {
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Resources.NoInternalDevice, InternalMeasurementDevices.NoDevice));
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Resources.InternalDeviceILS30M0, InternalMeasurementDevices.X_RITE_INTEGRATED));
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Resources.InternalDeviceILS30M1, InternalMeasurementDevices.CGATS_ILS30));
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Resources.InternalDeviceILS30M2, InternalMeasurementDevices.X_RITE_INTEGRATED_ILS30));
                CurrentJobSettings.MeasurementDevice = InternalMeasurementDevices.CGATS_ILS30;
            }
        }

        public override void CopyData(CP.Printer.PrinterBase from)
        {
            base.CopyData(from);

            // The source is assumed to be an ESCPx000Base. Any other type gives null here and
            // throws on the next line.
            ESCPx000Base basePrinter = from as ESCPx000Base;

            // The access objects are shared with the source printer, not recreated, so both
            // instances then use the same remote objects.
            _biDiAdress = basePrinter._biDiAdress;
            _biDiAccessObj = basePrinter._biDiAccessObj;
            _remoteAccessObj = basePrinter._remoteAccessObj;

            // The maintenance function is read through the source's property. Then each
            // Ex900Maintenance in this printer's own list is pointed at the source's access object
            // that matches this printer's connection type.
            _maintenanceFct = basePrinter.MaintenanceFct;

            if (_maintenanceList != null)
            {
                for (int i = 0; i < _maintenanceList.Count; i++)
                {
                    if (_maintenanceList[i] is Ex900Maintenance)
                    {
                        if (CurrentConnection is PrinterSpoolerConnection)
                            (_maintenanceList[i] as Ex900Maintenance).UpdateRemoteAccessObject(basePrinter._remoteAccessObj);
                        else
                            (_maintenanceList[i] as Ex900Maintenance).UpdateRemoteAccessObject(basePrinter._biDiAccessObj);
                    }
                }
            }
        }

        /// <summary>
        /// Performs the same timer teardown as the end of EstablishConnection, then runs the base
        /// cleanup. The bidi access object is left open here.
        /// </summary>
        public override void DisposeStatusAndInkUpdateTimer()
        {
            lock (_statusLock)
            {
                //DisposeStatusAndInkUpdateTimer
                if (_statusTimer != null)
                {
                    _statusTimer.Dispose();
                    _statusTimer = null;
                }
            }

            lock (_inkLock)
            {
                if (_inkTimer != null)
                {
                    _inkTimer.Dispose();
                    _inkTimer = null;
                }
            }

            base.DisposeStatusAndInkUpdateTimer();
        }

        /// <summary>
        /// Reports success without opening anything, and leaves initXML as it was.
        /// </summary>
        protected override bool OpenDeviceByUSB(ref string initXML)
        {
            return true;
        }

        protected bool InitBiDiAccessObject(bool force)
        {
            // This check runs on every call, including calls from UpdateStatus and MaintenanceList
            // that do not go through RefreshConnection.
            BiDirInfoStatus biDiStatus = CheckBiDiConnectionConditions(true);
            // If the bidi link is not usable, a spooler connection with a spooler name still gets
            // a remote object, but the result is still false.
            if (biDiStatus != BiDirInfoStatus.Available)
            {
                CloseBiDiConnection();

                if (this.CurrentConnection is PrinterSpoolerConnection)
                {
                    // An empty spooler name returns before any remote object is created, so
                    // _remoteAccessObj keeps its previous value.
                    if (string.IsNullOrEmpty((this.CurrentConnection as PrinterSpoolerConnection).Spooler))
                        return false;

                    _remoteAccessObj = new QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote();

                    _remoteAccessObj.init(GetInitXML(), true);
                }

                return false;
            }

            lock (_biDiAccessLock)
            {
                // Without force, an existing access object is reused. With force, the old one is
                // cancelled and closed before a new one is built.
                if (force || null == _biDiAccessObj)
                {
                    try
                    {
                        if (_biDiAccessObj != null)
                        {
                            _biDiAccessObj.cancel();
                            _biDiAccessObj.close();
                        }

                        // The new object is initialized with the XML from GetInitXML. If
                        // construction or init throws, the catch drops the object and marks the
                        // link as Not_Ready.
                        _biDiAccessObj = new QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote();

                        _biDiAccessObj.init(GetInitXML(), true);
                    }
                    catch (Exception e)
                    {
                        Trace(TraceLevels.Warning, "Ex900Base::InitBiDiAccessObject(): " + e.Message);
                        _biDiAccessObj = null;
                        // UpdateInkAmount checks _biDiOnlineStatus, so a failed init also stops
                        // ink queries until the status is set back to Ok.
                        _biDiOnlineStatus = BiDirInfoOnlineStatus.Not_Ready;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Cancels any pending request before closing, then clears the reference under the same
        /// lock. A send that holds _biDiAccessLock therefore finishes before the object is closed.
        /// _remoteAccessObj is not touched.
        /// </summary>
        private void CloseBiDiConnection()
        {
            lock (_biDiAccessLock)
            {
                if (_biDiAccessObj != null)
                {
                    _biDiAccessObj.cancel();
                    _biDiAccessObj.close();
                }

                _biDiAccessObj = null;
            }
        }

        private void UpdateStatusData(Object obj)
        {
            // A thread name can be set only once, hence the null check. A pool thread that already
            // has a name keeps it.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "StatusDataThread";

            // The timer is stopped before the query so that a slow query does not overlap the next
            // tick. After a success the timer stays stopped here; it is restarted only after a
            // failure, or by EstablishConnection or other code.
            lock (_statusLock)
            {
                if (_statusTimer != null)
                    _statusTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            if (!UpdateStatus())
            {
                lock (_statusLock)
                {
                    // Both cached values change inside _statusLock, the lock that the PrintStatus
                    // and PrinterError getters take, so a reader sees both values updated
                    // together.
                    _printStatus = PrinterStatusEnum.Unknown;
                    _printerError = PrinterErrorStatus.Communication_Error;

                    if (_statusTimer != null)
                        _statusTimer.Change(STATUS_UPDATE_TIME_MS, STATUS_UPDATE_TIME_MS);
                }

                // CheckErrorState is called outside _statusLock.
                CheckErrorState(PrinterErrorStatus.Communication_Error);
            }
            
        }

        protected virtual bool UpdateStatus()
        {
            // A forced update rebuilds the access object whenever the SNMPv3 settings differ from
            // the last stored properties.
            bool forceUpdate = IsForceUpdateNecessary();
            if (!InitBiDiAccessObject(forceUpdate)) return false;

            // Up to five attempts are made back to back with no delay between them. The first
            // successful send ends the loop.
            for (int nTries = 0; nTries < 5; nTries++)
            {
                bool success = true;

                try
                {
                    // The command XML is rebuilt for each attempt. The reply is handed to
                    // StatusCallback.
                    string strCmd = GetCommandXML(PRINT_STATUS_EX_COMMAND, null);

                    lock (_biDiAccessLock)
                    {
                        // All sends go through _biDiAccessLock so they cannot overlap with a
                        // reinit or a close of the access object on another thread.
                        QUARORIO_PrinterRemote.QUARORIO_ERROR nRet = _biDiAccessObj.sendCmdEx(
                            ref strCmd, // m_sCmd
                            true,       // fromAppl
                            true,       // fromServer
                            new fAsyncSend(StatusCallback),
                            REMOTE_TIME_OUT);
                        // Only QUARORIO_PR_SUCCESS counts as success. An SNMP error is traced at
                        // Error level with _snmpErrorStr, other failures at Warning level, and the
                        // loop then tries again.
                        success = (nRet == QUARORIO_PrinterRemote.QUARORIO_ERROR.QUARORIO_PR_SUCCESS);
                        TraceIf((nRet == QUARORIO_PrinterRemote.QUARORIO_ERROR.QUARORIO_PR_SNMP_ERROR), TraceLevels.Error, _snmpErrorStr);
                        TraceIf((!success) && (nRet != QUARORIO_PrinterRemote.QUARORIO_ERROR.QUARORIO_PR_SNMP_ERROR), TraceLevels.Warning,
                            QUARORIO_PrinterRemote.QUARORIO_ERROR.QUARORIO_PR_SNMP_ERROR.ToString());
                    }
                }
                catch (QUARORIO_PrinterRemote.QUARORIO_Exception e)
                {
                    Trace(e, string.Format("Ex900Base UpdateStatus() failed: {0}", e.QUARORIO_Err.ToString()));
                    success = false;
                }
                catch (Exception e)
                {
                    // Any other exception is also traced and counts as one failed attempt, so the
                    // loop keeps going until the five tries are used.
                    Trace(e, "Ex900Base UpdateStatus() failed");
                    success = false;
                }

                if (success) return true;
            }
            return false;
        }

        private bool IsForceUpdateNecessary()
        {
            // Only an SNMPv3 connection with EnableSnmpV3 set can force a rebuild. Plain TCP/IP
            // and spooler connections return false.
            if (CurrentConnection is PrinterTcpIpSnmpV3Connection)
            {
                //check each field to see if required connection properties changed
                PrinterTcpIpSnmpV3Connection cSnmpV3 = (PrinterTcpIpSnmpV3Connection)CurrentConnection;
                if (cSnmpV3.EnableSnmpV3)
                {
                    // _snmpProperties is compared here but is not updated in this file, so once it
                    // differs from the connection settings, every status poll forces a rebuild.
                    SnmpProperties cLastProperties = _snmpProperties;
                    // CompareTo returns a nonzero value when any compared field differs, and that
                    // is what requests the forced rebuild.
                    return (cLastProperties.CompareTo(cSnmpV3) != 0);
                }
            }

            //no change requested
            return false;
        }

        private void UpdateInkData(Object obj)
        {
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "InkDataThread";

            lock (_inkLock)
            {
                // As in the status callback, a tick that runs after DisposeStatusAndInkUpdateTimer
                // has set _inkTimer to null skips the stop.
                if (_inkTimer != null)
                    _inkTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            // A true result leaves the ink timer stopped until EstablishConnection resets it.
            if (!UpdateInkAmount())
            {
                lock (_inkLock)
                {
                    if (_inkTimer != null)
                        _inkTimer.Change(INK_UPDATE_TIME_MS, INK_UPDATE_TIME_MS);
                }
            }     
        }

        private bool UpdateInkAmount()
        {
            try
            {
                lock (_biDiLock)
                {
                    // Ink is queried only while the online status is Ok. When this returns false,
                    // the caller re-arms the ink timer and the query is retried on the next
                    // period.
                    if (_biDiOnlineStatus != BiDirInfoOnlineStatus.Ok)
                        return false;
                }

                // The reply goes to InkAmountCallback. A true result only means the command was
                // sent with a success code.
                string strCmd = GetCommandXML(INK_STATUS_COMMAND, null);

                // This is the same lock UpdateStatus uses, so status and ink sends do not run on
                // the access object at the same time.
                lock (_biDiAccessLock)
                {
                    if (_biDiAccessObj.sendCmdEx(ref strCmd, // m_sCmd
                        true,       // fromAppl
                        true,       // fromServer
                        new fAsyncSend(InkAmountCallback),
                        REMOTE_TIME_OUT) != QUARORIO_PrinterRemote.QUARORIO_ERROR.QUARORIO_PR_SUCCESS)
                        return false;
                }
            }
            catch (QUARORIO_PrinterRemote.QUARORIO_Exception e)
            {
                Trace(e, "Ex900Base UpdateInkAmount() failed");
                return false;
            }
            catch (Exception e)
            {
                Trace(e, "Ex900Base UpdateInkAmount() failed");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Item source named by SourceName on MaintenanceFct. Its three entries map resource labels
        /// to MaintenanceFunctions values.
        /// </summary>
        public override QUARORIOPropertyItemCollection GetMaintenanceFct(object target, System.Reflection.PropertyInfo property)
        {
            return new QUARORIOPropertyItemCollection() {
                    new QUARORIOPropertyItem(Resources.MaintencanceFct_No, MaintenanceFunctions.No),
                    new QUARORIOPropertyItem(Resources.AutoNozzleClean, MaintenanceFunctions.AutomaticNozzleClean),
                    new QUARORIOPropertyItem(Resources.SmartNozzleClean, MaintenanceFunctions.SmartNozzleClean)
                };
        }


        /// <summary>
        /// Stored in the printer XML under Extra|PrinterSpecifics as MaintenanceFunction. The
        /// accessors only read and write _maintenanceFct, and no change notification is raised.
        /// </summary>
        [QUARORIODisplay("Maintenance Function", "Auto Calibration", "AutoCali Wizard maintenance function.",
            SourceName = "GetMaintenanceFct",
            Priority = 5,
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "MaintencanceFct_MaintenanceFuction",
            CategoryNameSearchValue = "AutoCalibration_PropertyGroup",
            DisplayDescriptionSearchValue = "MaintencanceFct_MaintenanceFuctionDescription"
        )]
        [QUARORIOEnumGroup(new string[] { "AutoCalibration" })]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "MaintenanceFunction")]
        public override QUARORIO.Printers.MaintenanceFunctions MaintenanceFct
        {
            get
            {
                return this._maintenanceFct;
            }
            set
            {
                this._maintenanceFct = value;
            }
        }

        /// <summary>
        /// Serialized as optional sub-XML under Extra|PrinterSpecifics. A list assigned through the
        /// setter replaces the lazily built one, and no Ex900Maintenance is then created here.
        /// </summary>
        [QUARORIOXmlSerializeProperty(
            NodePath = "Extra|PrinterSpecifics",
            IsSubXML = true,
            IsOptional = true)]
        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            get
            {
                // On first access this also tries to initialize the bidi object, so the
                // maintenance entry gets the access object that is current at that moment, which
                // may be null.
                if (this._maintenanceList == null)
                {
                    this.InitBiDiAccessObject(false);
                    this._maintenanceList = new List<PrinterMaintenanceBase>();

                    // The entry is bound once, when it is created. Later connection changes reach
                    // it through the UpdateRemoteAccessObject calls in RefreshConnection and
                    // CopyData.
                    if (this.CurrentConnection is PrinterSpoolerConnection)
                        this._maintenanceList.Add(new Ex900Maintenance(this, base.PrinterPool, _remoteAccessObj));
                    else
                        this._maintenanceList.Add(new Ex900Maintenance(this, base.PrinterPool, _biDiAccessObj));
                }
                return this._maintenanceList;
            }
            set
            {
                this._maintenanceList = value;
            }
        }

        /// <summary>
        /// Returns the value written by SetPrinterStateAndError, or by UpdateStatusData after a
        /// failed query, read under the same lock.
        /// </summary>
        public override PrinterStatusEnum PrintStatus
        {
            get
            {
                lock (_statusLock)
                {
                    return _printStatus;
                }
            }
        }

        /// <summary>
        /// UpdateStatusData sets this to Communication_Error when a status query fails.
        /// </summary>
        public override PrinterErrorStatus PrinterError
        {
            get
            {
                lock (_statusLock)
                {
                    return _printerError;
                }
            }
        }

        /// <summary>
        /// The cached serial number, and the firmware version below, are read under _statusLock,
        /// like the other status fields.
        /// </summary>
        public override string PrinterSerialNumber
        {
            get
            {
                lock (_statusLock)
                {
                    return _serialNumber;
                }
            }
        }

        public override string PrinterFirmwareVersion
        {
            get
            {
                lock (_statusLock)
                {
                    return _firmwareVersion;
                }
            }
        }

        /// <summary>
        /// Derived entirely from GetStatus: Available maps to Ok and every other status maps to
        /// Not_Ready. No device query is made.
        /// </summary>
        public override BiDirInfoOnlineStatus GetOnLineStatus()
        {
            BiDirInfoOnlineStatus onlineStatus = BiDirInfoOnlineStatus.Not_Ready;

            if (GetStatus() == BiDirInfoStatus.Available)
                onlineStatus = BiDirInfoOnlineStatus.Ok;

            return onlineStatus;
        }

        public override BiDirInfoStatus GetStatus()
        {
            // A non-spooler connection with no access object reports Open_Query_Failed.
            BiDirInfoStatus biDiStatus = BiDirInfoStatus.Open_Query_Failed;

            // For a spooler connection this always reports Spooler_Not_Ready, so GetOnLineStatus
            // returns Not_Ready even when a remote object exists.
            if (CurrentConnection is PrinterSpoolerConnection)
                biDiStatus = BiDirInfoStatus.Spooler_Not_Ready;
            else if (_biDiAccessObj != null)
                biDiStatus = BiDirInfoStatus.Available;

            return biDiStatus;
        }

        public override List<InkBiDirItem> GetInks()
        {
            // The lock guards only the read of the reference. Callers receive the shared list, not
            // a copy.
            lock (_inkLock)
            {
                return _inkInfo;
            }
        }

        /// <summary>
        /// Returns true here. Subclasses can override it to turn the automated paper feed
        /// adjustment off.
        /// </summary>
        public virtual bool SupportAutoPaperFeedAdjustment()
        {
            return true;
        }

		/// <summary>
		/// A valid calibration name must contain "QUARORIO Driver", the ink count ("8c" or "10c"),
		/// "720 x 1440" and "Unidir".
		/// </summary>
		public virtual bool IsValidCali(string caliName, bool is8c)
		{
			// These are case-sensitive substring tests, and the order of the parts does not
			// matter. With is8c false, a name that has "8c" in place of "10c" fails the second
			// test. A null caliName throws.
			if (caliName.Contains("QUARORIO Driver"))
			{
				if (caliName.Contains((is8c ? "8" : "10") + "c") && caliName.Contains("720 x 1440"))
					return caliName.Contains("Unidir");
			}
			return false;
		}

        /// <summary>
        /// Given how PrinterInstanceMeasDev works, a true result needs an LPR connection and a
        /// selected device other than NoDevice.
        /// </summary>
        public bool IsAutoCalibrationEnabled()
        {
            // Auto calibration needs a selected device and a measuring device type other than
            // CUSTOM.
            if (CurrentJobSettings.MeasurementDevice == InternalMeasurementDevices.NoDevice)
                return false;

            if (PrinterInstanceMeasDev == MeasurementDeviceType.INTERNAL_ILS30_CUSTOM)
                return false;

            return true;
        }

        /// <summary>
        /// Wraps the selected device in a nullable, so the result here is never null.
        /// </summary>
        public InternalMeasurementDevices? GetInternalMeasurementDevices()
        {
            return new Nullable<InternalMeasurementDevices>(CurrentJobSettings.MeasurementDevice);
        }

        #region CGATS Sheet measurements
        /// <summary>
        /// Each of these getters reads MeasureDeviceConstraints, which the model rebuilds through
        /// CreateMeasureDeviceConstraints on every access.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics|MeasurementDevice", NodeName = "SheetSupported")]
        public bool SheetSupported 
        { 
            get
            {
                return Model.MeasureDeviceConstraints.SheetSupported;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics|MeasurementDevice", NodeName = "RollSupported")]
        public bool RollSupported 
        { 
            get
            {
                return Model.MeasureDeviceConstraints.RollSupported;
            }
        }

        /// <summary>
        /// The as cast yields null when the constraints hold limits of another type.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics|MeasurementDevice", NodeName = "StripLimitsForCaliCheckJob", IsOptional = true)]
        public StripPositionLimits CaliCheckJobLimitsXml
        {
            get { return Model.MeasureDeviceConstraints.CaliCheckJobLimits as StripPositionLimits; }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics|MeasurementDevice", NodeName = "StripLimitsForProofJob", IsOptional = true)]
        public StripPositionLimits ProofJobLimitsXml
        {
            get { return Model.MeasureDeviceConstraints.ProofJobLimits as StripPositionLimits; }
        }
        #endregion CGATS Sheet measurements

        #region Model property shortcuts

        /// <summary>
        /// Maps the numeric printer state to PrinterStatusEnum and, for the error state only, maps
        /// additionalError to an extended error. Example: printerState 4 with additionalError 0
        /// gives Ready and clears all errors. printerState 0 with additionalError 0x17 gives
        /// ErrorSoftwareHardware and PaperOut.
        /// </summary>
        protected override void SetPrinterStateAndError(int deviceState, int printerState, int additionalError)
        {
            PrinterStatusEnum printStatus;
            PrinterExtendedErrorStatus printerError = PrinterExtendedErrorStatus.NoError;

            // Codes 1, 8 to 10, 14, 16 to 18, negative values and values above 19 fall through to
            // Unknown. Both 5 and 19 map to Paused.
            switch (printerState)
            {
                case 0 /* Error */:
                    printStatus = PrinterStatusEnum.ErrorSoftwareHardware;
                    break;
                case 2 /* Busy */:
                    printStatus = PrinterStatusEnum.Busy;
                    break;
                case 3 /* InitPhase */:
                    printStatus = PrinterStatusEnum.Initializing;
                    break;
                case 4 /* Idle */:
                    printStatus = PrinterStatusEnum.Ready;
                    break;
                case 5 /* InUse */:
                    printStatus = PrinterStatusEnum.Paused;
                    break;
                case 6: /* Mainenance */
                    printStatus = PrinterStatusEnum.Cleaning;
                    break;
                case 7 /* Calibration */:
                    printStatus = PrinterStatusEnum.PrinterInUse;
                    break;
                case 11 /* Processing Job */:
                    printStatus = PrinterStatusEnum.ProcessingJob;
                    break;
                case 12 /* Printing Job */:
                    printStatus = PrinterStatusEnum.BusyPrinting;
                    break;
                case 13 /* PrintingOrProcessingJob */:
                    printStatus = PrinterStatusEnum.ProcessingPrintingJob;
                    break;
                case 15 /* Offline*/:
                    printStatus = PrinterStatusEnum.Offline;
                    break;
                case 19 /* JobHold */:
                    printStatus = PrinterStatusEnum.Paused;
                    break;
                default:
                    printStatus = PrinterStatusEnum.Unknown;
                    break;
            }

            // Additional error 0x0101 forces the error state whatever the printer state says, so
            // it always reaches the extended-error mapping below as WrongSettingsError.
            if (additionalError == 0x0101)
            {
                printStatus = PrinterStatusEnum.ErrorSoftwareHardware;
            }

            // Only the error state sets an extended error; every other state clears all errors. An
            // error code missing from this table maps to NoError, which is still passed to
            // SwitchToError.
            if (printStatus == PrinterStatusEnum.ErrorSoftwareHardware)
            {
                // Some codes share an error: 0x10 and 0x2e both give NoInk, and 0x22 and 0x2d both
                // give PaperOutDetection. additionalError 3 has no case of its own.
                switch (additionalError)
                {
                    case 0:
                        printerError = PrinterExtendedErrorStatus.MainMotorError;
                        break;
                    case 1:
                        printerError = PrinterExtendedErrorStatus.ScanMototError;
                        break;
                    case 2:
                        printerError = PrinterExtendedErrorStatus.IdlingMotorError;
                        break;
                    case 4:
                        printerError = PrinterExtendedErrorStatus.MechanicalJam;
                        break;
                    case 5:
                        printerError = PrinterExtendedErrorStatus.RoundingError;
                        break;
                    case 6:
                        printerError = PrinterExtendedErrorStatus.RibbonError;
                        break;
                    case 7:
                        printerError = PrinterExtendedErrorStatus.MediaNotDetected;
                        break;
                    case 9:
                        printerError = PrinterExtendedErrorStatus.NoPrintHead;
                        break;
                    case 10:
                        printerError = PrinterExtendedErrorStatus.No2ndPrintHead;
                        break;
                    case 0x0E:
                        printerError = PrinterExtendedErrorStatus.BadHead;
                        break;
                    case 0x10:
                        printerError = PrinterExtendedErrorStatus.NoInk;
                        break;
                    case 0x2e:
                        printerError = PrinterExtendedErrorStatus.NoInk;
                        break;
                    case 0x14:
                        printerError = PrinterExtendedErrorStatus.LowInk;
                        break;
                    case 0x15:
                        printerError = PrinterExtendedErrorStatus.RibbonSetError;
                        break;
                    case 0x17:
                        printerError = PrinterExtendedErrorStatus.PaperOut;
                        break;
                    case 0x18:
                        printerError = PrinterExtendedErrorStatus.CoverOpen;
                        break;
                    case 0x1a:
                        printerError = PrinterExtendedErrorStatus.ArtechScannerFoundError;
                        break;
                    case 0x1e:
                        printerError = PrinterExtendedErrorStatus.PaperOutDetectionScan;
                        break;
                    case 0x22:
                        printerError = PrinterExtendedErrorStatus.PaperOutDetection;
                        break;
                    case 0x2d:
                        printerError = PrinterExtendedErrorStatus.PaperOutDetection;
                        break;
                    case 0x24:
                        printerError = PrinterExtendedErrorStatus.WrongMedia;
                        break;
                    case 0x26:
                        printerError = PrinterExtendedErrorStatus.PaperLoadJamError;
                        break;
                    case 39:
                        printerError = PrinterExtendedErrorStatus.BadGaugePosition;
                        break;
                    case 40:
                        printerError = PrinterExtendedErrorStatus.WasteFullAmbiguity;
                        break;
                    case 0x3b:
                        printerError = PrinterExtendedErrorStatus.FINISHER_ERROR;
                        break;
                    case 0x3c:
                        printerError = PrinterExtendedErrorStatus.PaperEmptyFinisher;
                        break;
                    case 0x3d:
                        printerError = PrinterExtendedErrorStatus.PAPERJAM_FINISHER;
                        break;
                    case 0x3e:
                        printerError = PrinterExtendedErrorStatus.CUTTER_ERROR;
                        break;
                    case 0x42:
                        printerError = PrinterExtendedErrorStatus.BadXMotor;
                        break;
                    case 0x43:
                        printerError = PrinterExtendedErrorStatus.BadYMotor;
                        break;
                    case 0x1b:
                        printerError = PrinterExtendedErrorStatus.IncompMedia;
                        break;
                    case 0x3f:
                        printerError = PrinterExtendedErrorStatus.No4thPrintHead;
                        break;
                    case 0x48:
                        printerError = PrinterExtendedErrorStatus.CleaningUnit;
                        break;
                    case 0x50:
                        printerError = PrinterExtendedErrorStatus.MbxFullAmbiguity;
                        break;
                    case 0x41:
                        printerError = PrinterExtendedErrorStatus.FANSTOP;
                        break;
                    case 0x100:
                        printerError = PrinterExtendedErrorStatus.PAUSEDCALIBRATION;
                        break;
                    case 0x0101:
                        printerError = PrinterExtendedErrorStatus.WrongSettingsError;
                        break;
                    case 0x102:
                        printerError = PrinterExtendedErrorStatus.NoLoaderCalibration;
                        break;
                    default:
                        printerError = PrinterExtendedErrorStatus.NoError;
                        break;
                }

                // The result of SwitchToError only decides whether the change is traced.
                if (SwitchToError(printerError))
                    Trace(TraceLevels.Warning, "new error set: " + printerError.ToString());
            }
            else
            {
                Trace(TraceLevels.Info, "no error, so cleaning up error list...");
                // This runs for every status that is not the error state, Unknown included.
                ClearAllErrors();
            }

            // The status is stored last, after the error list has been updated.
            lock (_statusLock)
            {
                _printStatus = printStatus;
            }
        }

        /// <summary>
        /// Hides the base Model behind this family's capabilities type. The as cast yields null if
        /// the base model is of another type.
        /// </summary>
        protected new PrinterModelCapabilities Model
        {
            get { return base.Model as PrinterModelCapabilities; }
        }

        /// <summary>
        /// Each as cast in these shortcuts returns null when the base object is not of the nested
        /// type that the factory attributes on this class register.
        /// </summary>
        public new IMediaConfiguration Media
        {
            get { return base.Media as IMediaConfiguration; }
        }

        public new JobSettings CurrentJobSettings
        {
            get { return base.CurrentJobSettings as JobSettings; }
        }

        public new PrintmodeConfigurationForCaliset CurrentPrintmodeConfigurationForCaliset
        {
            get { return base.CurrentPrintmodeConfigurationForCaliset as PrintmodeConfigurationForCaliset; }
        }
        #endregion Model property shortcuts

        #region Model

        /// <summary>
        /// Holds the capabilities shared by the printer family. Subclasses supply the print-mode
        /// container and the measurement constraints. The three print-mode properties all return
        /// that same container, and whichever is read first triggers the load.
        /// </summary>
        new public abstract class PrinterModelCapabilities : EpsonBase.PrinterModelCapabilities
        {
            /// <summary>
            /// The container returned here is the one LazyLoadPaparPrintmodes loads and serves. If
            /// a subclass returned a new container on each call, each access would load again.
            /// </summary>
            protected abstract PaperPrintmodesContainer PaperPrintModeContainer { get; }

            /// <summary>
            /// Called on every read of MeasureDeviceConstraints.
            /// </summary>
            protected abstract IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints();

            public IPrintmodesQuery AllPrintModes { get { return this.LazyLoadPaparPrintmodes(); } }

            public IPaperPrintmodesQuery PaperPrintModes { get { return this.LazyLoadPaparPrintmodes(); } }

            public IPaperPrintmodesAdmin PaperPrintModesAdmin { get { return this.LazyLoadPaparPrintmodes(); } }

            public override bool IsBiDirPrinter()
            {
                return true;
            }

            public override bool HorizBorderlessWithoutVertical
            {
                get { return true; }
            }

            public override CP.Printer.IInkColorDomain InkColorDomain
            {
                get { return ESCPx000Base.s_inkColorDomain; }
            }

            /// <summary>
            /// Fixed for the printer type. The per-instance PrinterInstanceMeasDev can report
            /// another value.
            /// </summary>
            public override MeasurementDeviceType PrinterTypeMeasDev
            {
                get { return MeasurementDeviceType.INTERNAL_ILS30_M2; }
            }

            public override IPrinterInternalMeasurementDeviceConstraints MeasureDeviceConstraints
            {
                get { return this.CreateMeasureDeviceConstraints(); }
            }

            /// <summary>
            /// The prelinearization that calibrating this printer type needs. The print-mode
            /// configuration asks for the same type only for HighQuality modes.
            /// </summary>
            public override BasicTypes.States.PreLinType PrinterTypeNeedsPreLinForCalibration
            {
                get { return BasicTypes.States.PreLinType.LIN_ILS_6PT_TARGETLFP; }
            }

            private PaperPrintmodesContainer LazyLoadPaparPrintmodes()
            {
                PaperPrintmodesContainer container = this.PaperPrintModeContainer;
                // Loading happens once per container. IsLoaded is set before the load runs, so a
                // failed load is not retried.
                if (!container.IsLoaded)
                    container.Load(base.PrinterTypeID);

                return container;
            }


            /// <summary>
            /// Holds two tables filled from the capability server: papers keyed by paper ID, each
            /// with its own print-mode list, and every accepted print mode keyed by mode ID. The
            /// query interfaces are implemented explicitly, so callers reach them through the
            /// model's interface-typed properties.
            /// </summary>
            protected class PaperPrintmodesContainer : IPaperPrintmodesQuery, IPaperPrintmodesAdmin, IPrintmodesQuery
            {
                private bool _isLoaded;
                public bool IsLoaded { get { return _isLoaded; } }

                public void Load(Guid printerTypeID)
                {
                    _isLoaded = true;
                    this.LoadFromCapsServer(printerTypeID);
                }

                #region IPaparPrintmodesQuery
                bool IPaperPrintmodesQuery.ContainsKey(Guid key)
                {
                    return this._content.ContainsKey(key);
                }

                bool IPaperPrintmodesQuery.TryGetValue(Guid key, out Ex900PaperPrintMode value)
                {
                    return this._content.TryGetValue(key, out value);
                }

                IEnumerable<Ex900PaperPrintMode> IPaperPrintmodesQuery.Values
                {
                    get { return this._content.Values; }
                }

                /// <summary>
                /// The getter throws KeyNotFoundException for an unknown paper ID. The setter adds
                /// a new entry or replaces an existing one.
                /// </summary>
                Ex900PaperPrintMode IPaperPrintmodesQuery.this[Guid key]
                {
                    get
                    {
                        return _content[key];
                    }

                    set
                    {
                        _content[key] = value;
                    }
                }

                int IPaperPrintmodesQuery.Count
                {
                    get
                    {
                        return _content.Count;
                    }
                }

                IEnumerator<KeyValuePair<Guid, Ex900PaperPrintMode>> IPaperPrintmodesQuery.GetEnumerator()
                {
                    return _content.GetEnumerator();
                }
                #endregion  IPaparPrintmodesQuery

                #region IPaperPrintmodesAdmin
                /// <summary>
                /// Adding an ID that is already present throws ArgumentException before the list is
                /// touched. A custom paper created by MediaConfiguration arrives with an empty
                /// list, so it gets the fallback modes described below.
                /// </summary>
                public void Add(Guid key, Ex900PaperPrintMode value)
                {
                    this._content.Add(key, value);

                    if (value.PrintModeList.Count == 0)
                    {
                        Ex900PaperPrintMode defaultPaperPrintModes;
                        // A paper added with an empty print-mode list inherits the list of this
                        // fixed default paper if it is loaded; otherwise it gets every print mode
                        // loaded so far. The new entry is added before the lookup, so adding that
                        // default paper itself with no modes copies its own empty list.
                        if (_content.TryGetValue(Guid.Parse("3D2AD119-9238-4D65-8427-F4DD53B64E03"), out defaultPaperPrintModes))
                            value.PrintModeList.AddRange(defaultPaperPrintModes.PrintModeList);
                        else
                            value.PrintModeList.AddRange(_printmodes.Values);
                    }
                }

                #endregion IPaperPrintmodesAdmin

                #region IPrintmodesQuery
                /// <summary>
                /// Looks up any print mode loaded for any paper. The indexer below throws for an
                /// unknown ID, and GetResolutionString reads through it.
                /// </summary>
                bool IPrintmodesQuery.TryGetValue(Guid key, out Ex900Printmode value)
                {
                    return this._printmodes.TryGetValue(key, out value);
                }
                Ex900Printmode IPrintmodesQuery.this[Guid key]
                {
                    get
                    {
                        return _printmodes[key];
                    }

                    set
                    {
                        _printmodes[key] = value;
                    }
                }
                #endregion IPrintmodesQuery

                #region Load from Cap Server

                private void LoadFromCapsServer(Guid printerTypeID)
                {
                    // A new capability server object is created for each load.
                    QUARORIO.PrinterCapabilities capsServer = new PrinterCapabilities();

                    Guid defaultPaper = Guid.Empty;
                    string allPrintModesAndMediaXML = "";

                    // A negative return from the capability server leaves the existing content in
                    // place. The server object is disposed on either path, but not if an exception
                    // is thrown.
                    if (capsServer.allPrintModesAndMediaXML(ref allPrintModesAndMediaXML, printerTypeID) >= 0)
                    {
                        // Only the paper table is cleared. _printmodes keeps its earlier entries,
                        // and the duplicate check below keeps Add from throwing on a mode ID seen
                        // before.
                        this._content.Clear();

                        XmlDocument xDoc = new XmlDocument();
                        // A malformed document makes LoadXml throw.
                        xDoc.LoadXml(allPrintModesAndMediaXML);

                        // Papers and print modes are read as consecutive siblings with the same
                        // name. The first node with another name ends the scan.
                        for (XmlNode papers = XmlTool.GetXmlNode(xDoc.DocumentElement, "Paper"); papers != null && papers.Name == "Paper"; papers = papers.NextSibling)
                        {
                            // An ID that is not a valid GUID throws here and aborts the whole
                            // load.
                            Guid paperID = XmlConvert.ToGuid(XmlTool.ReadXmlNode(papers, "ID"));
                            string paperName = XmlTool.ReadXmlNode(papers, "Name");

                            // The first paper read is noted as the default, but defaultPaper is
                            // not used after this.
                            if (defaultPaper == Guid.Empty)
                                defaultPaper = paperID;

                            // The paper entry is built directly rather than through Add, so Add's
                            // empty-list fallback does not apply. A paper whose modes are all
                            // rejected keeps an empty list.
                            Ex900PaperPrintMode paperPrintMode = new Ex900PaperPrintMode(paperID, paperName);

                            for (XmlNode printModes = XmlTool.GetXmlNode(papers, "Print_Mode"); printModes != null && printModes.Name == "Print_Mode"; printModes = printModes.NextSibling)
                            {
                                // The Ex900Printmode constructor parses each Print_Mode node.
                                Ex900Printmode newPrintMode = new Ex900Printmode(printModes);
                                if (CheckValidPrintMode(newPrintMode))
                                {
                                    // The same mode object goes into this paper's list and, the
                                    // first time its ID is seen, into the shared table. A later
                                    // paper with the same ID keeps its own object in its list.
                                    paperPrintMode.PrintModeList.Add(newPrintMode);
                                    //check for duplicates
                                    if (!this._printmodes.ContainsKey(newPrintMode.Id))
                                        this._printmodes.Add(newPrintMode.Id, newPrintMode);
                                }
                            }

                            // A paper ID that appears twice in the XML makes this Add throw.
                            this._content.Add(paperID, paperPrintMode);
                        }
                    }
                    capsServer.Dispose();
                }

                private bool CheckValidPrintMode(Ex900Printmode newPrintMode) 
                { 
                    // This one print mode is dropped only at 1440 x 1440; the same ID at any other
                    // resolution is kept.
                    if(newPrintMode.Id == new Guid("0BCA4413-1D80-41F8-B98C-19D6371BD384"))
                        if(newPrintMode.ResH == 1440 && newPrintMode.ResV == 1440)
                            return false;

                    return true;
                }

                #endregion Load from Cap Server

                /// <summary>
                /// _content maps paper IDs to papers. _printmodes holds every accepted print mode,
                /// across all papers, by mode ID.
                /// </summary>
                private IDictionary<Guid, Ex900PaperPrintMode> _content = new Dictionary<Guid, Ex900PaperPrintMode>();
                private IDictionary<Guid, Ex900Printmode> _printmodes = new Dictionary<Guid, Ex900Printmode>();
            }

        }

        /// <summary>
        /// The ink set is fixed: the getter returns 0, the setter drops the value, and GetInks
        /// offers a single entry whose value is 0.
        /// </summary>
        new public class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
        {
            [QUARORIODisplay("Ink Set", "Printer Settings", "The type of the inks.",
                SourceName = "GetInks",
                Priority = 7,
                ResourceType = typeof(Resources),
                DisplayNameSearchValue = "InkSet",
                CategoryNameSearchValue = "PrinterSettings",
                DisplayDescriptionSearchValue = "TypeOfInk")]
            [QUARORIOEnumGroup(new string[] { "HardwareEx" })]
            [QUARORIOXmlSerializeProperty(NodeName = "InkSet")]
            public override int InkSet
            {
                get
                {
                    return 0;
                }
                set
                {
                }
            }
            
            public override QUARORIOPropertyItemCollection GetInks(object target, System.Reflection.PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection() {
                        new QUARORIO.Tools.Attributes.QUARORIOPropertyItem(Resources.EpsonUltraChromeHDX_Ink, 0)
                    };
            }
        }

        /// <summary>
        /// Tracks the current paper as an Ex900PaperPrintMode from the model's paper table. It
        /// creates custom entries for paper IDs the table lacks and supplies paper names to the
        /// base media lists.
        /// </summary>
        new public class MediaConfiguration : PrinterBase.MediaConfiguration, IMediaConfiguration
        {
            protected override void CustomizePaperList(QUARORIOPropertyItemCollection paperCollection)
            {
                foreach (QUARORIOPropertyItem propertyItem in paperCollection)
                {
                    // Each item value is cast to Guid, which throws InvalidCastException for an
                    // item that holds another type.
                    Guid paperId = (Guid)propertyItem.ItemValue;
                    // Papers in the list that the printer does not know are added as custom
                    // papers, so lookups by ID succeed later.
                    if (!this.Model.PaperPrintModes.ContainsKey(paperId))
                    {
                        this.CreateCustomPaper(paperId, propertyItem.DisplayName);
                    }
                }
            }

			/// <summary>
			/// Null until OnPaperChanged runs with a non-empty paper ID.
			/// </summary>
			public Ex900PaperPrintMode CurrentPaper
			{
				get { return _currentPaper; }
			}

            /// <summary>
            /// Both the native and the assembly paper lists come from the model's paper table in
            /// its enumeration order, and they include any custom papers added so far.
            /// </summary>
            protected override List<string> GetNativePrinterPapers()
            {
                List<string> paperList = new List<string>();
                foreach (var kv in this.Model.PaperPrintModes) paperList.Add(kv.Value.PaperName);
                return paperList;
            }

            protected override List<string> GetAssemblyPrinterPapers()
            {
                return GetNativePrinterPapers();
            }

            /// <summary>
            /// Uploads the ID and name of every paper in the model table, custom papers included.
            /// The second argument is passed as null.
            /// </summary>
            public override void SaveModelMediaToDb(bool forceAdvancedPaperSettingsUpdate)
            {
                Dictionary<Guid, string> paperList = new Dictionary<Guid, string>();
                foreach (var kv in this.Model.PaperPrintModes) paperList.Add(kv.Value.PaperID, kv.Value.PaperName);
                
                this.UploadMediasToDb(paperList, null, forceAdvancedPaperSettingsUpdate);
            }

            /// <summary>
            /// Read through Environment.Model, so the environment must be set before any paper
            /// lookup.
            /// </summary>
            protected PrinterModelCapabilities Model
            {
                get { return this.Environment.Model as PrinterModelCapabilities; }
            }

            protected override void OnPaperChanged(Guid newPaperType)
            {
                SetCurrentPaper(newPaperType);
                // The current paper must be set before the base raises its change events, because
                // the handlers read CurrentPaper.
                base.OnPaperChanged(newPaperType);   // After current paper has been set
            }

            private void SetCurrentPaper(Guid paperID)
            {
                // Cleared first, so an empty ID leaves CurrentPaper null.
                this._currentPaper = null;

                if (paperID != Guid.Empty)
                {
                    // A paper not in the printer list is created on demand as a custom paper, with
                    // the name taken from the paper pool.
                    if (!this.Model.PaperPrintModes.TryGetValue(paperID, out this._currentPaper))
                        this._currentPaper = CreateCustomPaper(paperID, this.Environment.PaperPool.GetPaperTypeName(paperID));
                }
            }

            /// <summary>
            /// Registers the paper through PaperPrintModesAdmin.Add, so it gets the fallback
            /// print-mode list. The returned object is the same instance stored in the table.
            /// </summary>
            private Ex900PaperPrintMode CreateCustomPaper(Guid id, string name)
            {
                Ex900PaperPrintMode customPrintMode = new Ex900PaperPrintMode(id, name);
                this.Model.PaperPrintModesAdmin.Add(id, customPrintMode);
                return customPrintMode;
            }

            protected Ex900PaperPrintMode _currentPaper;
        }

        /// <summary>
        /// Keeps the selected print-mode GUID valid for the current paper and records, per paper
        /// ID, which Ex900Printmode was chosen. That record drives the calibration type,
        /// prelinearization, ink domain, resolution and dot-proof answers. A PaperTypeChanged
        /// handler on the media moves the selection when the paper changes.
        /// </summary>
        new public class PrintmodeConfigurationForCaliset : EpsonBase.PrintmodeConfigurationForCaliset
        {
            public override void SetEnvironment(QUARORIO.CP.Printer.PrinterFactoryUtil.IPrintmodeConfigurationEnvironment environment)
            {
                // Unsubscribing from the old media and subscribing to the new one keeps exactly
                // one handler when the environment changes.
                if (this.Environment != null && Media != null)
                {
                    Media.PaperTypeChanged -= Media_PaperTypeChanged;
                }

                base.SetEnvironment(environment);

                if (this.Environment != null && Media != null)
                {
                    Media.PaperTypeChanged += Media_PaperTypeChanged;
                }
            }

            #region Properties

            /// <summary>
            /// The integer form is fixed at 0 and writes are dropped. The selection lives in
            /// PrintModeGuid.
            /// </summary>
            public override int PrintMode 
            { 
                get { return 0; }
                set { }
            }

            /// <summary>
            /// Serialized as PrintMode under PrinterSpecifics, the same node that GetPrintModeID
            /// reads.
            /// </summary>
            [QUARORIODisplay("Print Mode", "Printer Settings", "The print mode of the printer.",
                SourceName = "GetModes",
                Priority = 8,
                ShortDescSource = "GetPrintModeDescription",
                ResourceType = typeof(Resources),
                DisplayNameSearchValue = "PrintMode",
                CategoryNameSearchValue = "PrinterSettings",
                DisplayDescriptionSearchValue = "PrintModeOfPrinter"
            )]
            [QUARORIOEnumGroup(new string[] { "Settings" })]
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "PrintMode")]
            public override Guid PrintModeGuid
            {
                get 
                {
                    return base.PrintModeGuid;
                }
                set
                {
                    base.PrintModeGuid = value;

                    // Selecting a mode records it for the current paper. If the mode is not in
                    // that paper's list, the paper's first mode is recorded instead, while the
                    // GUID keeps the value that was set.
                    if (this.Media.CurrentPaper != null)
                        this.SetCurrentPrintMode(Media.CurrentPaper.PaperID, value);
                }
            }

            /// <summary>
            /// Backed by _color, which GetColors also overwrites.
            /// </summary>
            public override ColorModes ColorMode
            {
                get { return _color; }
                set {_color = value;}
            }

            #endregion Properties

            #region ConfigurationForCaliset implementation

            public override CP.Printer.IInkColorDomain CurrentChoosenInkColorDomain
            {
                get
                {
                    // Any paper whose mode is not HighQuality uses the empty (HTM) ink domain.
                    // With no paper, the orange/green/violet domain is used.
                    if(this.Media.CurrentPaper != null && GetRequiredCalibrationType() != CaliType.HighQuality)
                        return ESCPx000Base.s_inkColorDomainHTM;

                    return ESCPx000Base.s_inkColorDomain;
                }
            }

            public override CaliType GetRequiredCalibrationType()
            {
                if (Media.CurrentPaper != null)
                {
                    // A record exists only after SetCurrentPrintMode has run for this paper. Until
                    // then an error is traced.
                    if (this._currentPrintModePerPaper.ContainsKey(Media.CurrentPaper.PaperID))
                    {
                        return this._currentPrintModePerPaper[Media.CurrentPaper.PaperID].CaliType;
                    }
                    TraceBase<PrinterBase>.StaticTrace(TraceLevels.Error, "Internal Error - no print mode for current paper (GetRequiredCalibrationType())");
                }

                // With no current paper, or no mode recorded for it, ColorMatch is assumed.
                return CaliType.ColorMatch;
            }

            /// <summary>
            /// HighQuality modes need the same prelinearization as the model reports. Every other
            /// type, including the ColorMatch default, needs none.
            /// </summary>
            protected override BasicTypes.States.PreLinType RequiredPrelinTypeInternal
            {
                get
                {
                    if (this.GetRequiredCalibrationType() == CaliType.HighQuality)
                        return BasicTypes.States.PreLinType.LIN_ILS_6PT_TARGETLFP;

                    return BasicTypes.States.PreLinType.None;
                }
            }

            public override string RecommendedCaliSetPrefix()
            {
                string cspName = base.RecommendedCaliSetPrefix();

                // The format is given the ink name and an empty second value, so the text searched
                // for is the ink label followed by the format's separator.
                string valueDash = string.Format(Resources.ValueDashValueFormat, Resources.EpsonUltraChromeHDX_Ink, string.Empty);
                // The ink label is removed from the prefix, trying HDX, then HDR White, then K3
                // Vivid Magenta. Only the first match is cut out.
                int valuePos = cspName.IndexOf(valueDash);
                if (valuePos < 0)
                {
                    valueDash = string.Format(Resources.ValueDashValueFormat, Resources.EpsonUltraChromeHDRWhite_Ink, string.Empty);
                    valuePos = cspName.IndexOf(valueDash);
                }

                if (valuePos < 0)
                {
                    valueDash = string.Format(Resources.ValueDashValueFormat, Resources.EpsonUltraChromeK3_VividMagenta, string.Empty);
                    valuePos = cspName.IndexOf(valueDash);
                }

				// A match at position 0 is traced as an error but is still removed below.
				TraceBase<PrinterBase>.StaticTraceIf(valuePos == 0, TraceLevels.Error, "pos is 0");

                if (valuePos >= 0)
                {
                    cspName = cspName.Remove(valuePos, valueDash.Length);
                }

                return cspName;
            }

            public override void SetResolution(ref Resolution resObj)
            {
                if (resObj == null)
                    return;

                // The unit is set to inch even when the 720 fallback is used.
                resObj.Unit = ResUnit.inch;

                if (Media.CurrentPaper != null)
                {
                    if (_currentPrintModePerPaper.ContainsKey(Media.CurrentPaper.PaperID))
                    {
                        Ex900Printmode printMode = _currentPrintModePerPaper[Media.CurrentPaper.PaperID];
                        // ColorMatch uses the smaller axis resolution capped at 720; for example
                        // 1440 x 720 gives 720. Other calibration types use the horizontal
                        // resolution, and 720 is the fallback.
                        if (printMode.CaliType == CaliType.ColorMatch)
                        {
                            resObj.Res = Math.Min(printMode.ResH, printMode.ResV);
                            resObj.Res = Math.Min(resObj.Res, 720d);
                        }
                        else
                            resObj.Res = printMode.ResH;

                        // Returning here skips the fallback below. For example, a HighQuality mode
                        // at 1440 x 720 gives 1440.
                        return;
                    }

                    TraceBase<PrinterBase>.StaticTrace(TraceLevels.Error, "Internal Error - no print mode for current paper (SetResolution())");
                }

                // Reached with no paper or no recorded mode. A configuration with no paper
                // selected yet therefore gets 720 per inch.
                resObj.Res = 720d;
            }

            public override string GetResolutionString()
            {
                if (this.PrintModeGuid != Guid.Empty)
                {
                    // This throws if the stored GUID is not a known print mode.
                    return Model.AllPrintModes[this.PrintModeGuid].GetLocalizedResolutionString();
                }

                return string.Empty;
            }

            /// <summary>
            /// Form proof is not offered for this family.
            /// </summary>
            public override bool IsFormProofAvailable()
            {
                return false;
            }

            public override bool IsDotProofAvailable()
            {
                // Dot proof is allowed with the activation license unless the mode is ColorMatch,
                // and always when there is no calibration type or no paper.
                if (this.Environment.ProductInfo.IsLicenseAvailable(QUARORIO.CPTypes.ProductInfo.Licenses.EpsonActivationLicense) && GetRequiredCalibrationType() != CaliType.ColorMatch)
                {
                    return true;
                }

                // For example, with no license and a paper whose mode is HighQuality, neither test
                // holds and the result is false.
                if (GetRequiredCalibrationType() == CaliType.None || Media.CurrentPaper == null)  //laminates and not yet calibrated paper
                {
                    return true;
                }

                return false;
            }
            #endregion ConfigurationForCaliset implementation

            public override QUARORIOPropertyItemCollection GetModes(object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection modes = new QUARORIOPropertyItemCollection();

                if (Media.PaperType != Guid.Empty)
                {
                    // A paper ID missing from the model table gives an empty list, and
                    // SetDefaultModeGuid then leaves the GUID unchanged.
                    if (this.Model.PaperPrintModes.ContainsKey(this.Media.PaperType))
                    {
                        int group = 0;

                        foreach (Ex900Printmode iMode in this.Model.PaperPrintModes[Media.PaperType].PrintModeList)
                        {
                            var name = iMode.Name;
                            // Modes whose names contain "QUARORIO" go into group 2, so they are
                            // listed apart from the stock modes after sorting.
                            if (name.Contains("QUARORIO"))
                                group = (int)PrintModeGroups.Group2;
                            else
                                group = (int)PrintModeGroups.Group1;

                            modes.Add(name, iMode.Id, group);
                        }
                    }
                }
                else
                {
                    // With no paper selected, the only entry is a prompt holding an empty GUID.
                    modes.Add(Resources.PrintMode_PaperFirst, Guid.Empty);
                }

                modes.Sort();

                // This runs after sorting, so a stale or empty selection falls back to the first
                // sorted mode.
                SetDefaultModeGuid(modes);

                return modes;
            }

            public override QUARORIOPropertyItemCollection GetColors(object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection colors = new QUARORIOPropertyItemCollection();
                colors.Add(Resources.ColMode_10c, 0);
                // Listing the colors also forces the color mode to 10 inks.
                _color = ColorModes.Inks10;

                return colors;
            }

            private void Media_PaperTypeChanged(object source, EventArgs e)
            {
                // With no current paper, the selection is left as it is.
                if (Media.CurrentPaper != null)
                {
                    // Example: switching to a paper whose list lacks the current mode returns that
                    // paper's first mode ID. Assigning it runs the setter, which records the same
                    // mode again.
                    Guid newPrintMode = SetCurrentPrintMode(Media.PaperType, PrintModeGuid);
                    // The GUID is reassigned only when it changes, which avoids re-running the
                    // setter's bookkeeping.
                    if(newPrintMode != PrintModeGuid)
                        PrintModeGuid = newPrintMode;
                }
            }

            /// <summary>
            /// Searches Media.CurrentPaper's list but records the result under the paperID
            /// argument. Callers pass the current paper's ID or Media.PaperType.
            /// </summary>
            private Guid SetCurrentPrintMode(Guid paperID, Guid origPrintMode)
            {
                bool printModeFound = false;
                Guid newPrintMode = origPrintMode;

                foreach (Ex900Printmode printMode in this.Media.CurrentPaper.PrintModeList)
                {
                    // The first mode with a matching ID is taken.
                    if (printMode.Id == origPrintMode)
                    {
                        printModeFound = true;

                        if (_currentPrintModePerPaper.ContainsKey(paperID))
                        {
                            _currentPrintModePerPaper[paperID] = printMode;
                        }
                        else
                        {
                            _currentPrintModePerPaper.Add(paperID, printMode);
                        }
                        break;
                    }
                }

                // When the mode is not in the paper's list, the paper's first mode is taken. An
                // empty list leaves the original GUID unchanged and records nothing.
                if (!printModeFound && Media.CurrentPaper.PrintModeList != null && Media.CurrentPaper.PrintModeList.Count > 0)
                {
                    if (_currentPrintModePerPaper.ContainsKey(paperID))
                    {
                        this._currentPrintModePerPaper[paperID] = Media.CurrentPaper.PrintModeList[0];
                    }
                    else
                    {
                        this._currentPrintModePerPaper.Add(paperID, Media.CurrentPaper.PrintModeList[0]);
                    }

                    newPrintMode = Media.CurrentPaper.PrintModeList[0].Id;
                }

                return newPrintMode;
            }

            /// <summary>
            /// Keeps the current GUID when it is one of the offered items. Otherwise, including
            /// when it is empty, the first item becomes the selection through the setter. With no
            /// paper, the single prompt item holds Guid.Empty, so the GUID ends up empty.
            /// </summary>
            private void SetDefaultModeGuid(QUARORIOPropertyItemCollection modes)
            {
                if (modes != null && modes.Count > 0)
                {
                    if (PrintModeGuid == Guid.Empty)
                        PrintModeGuid = (Guid)modes[0].ItemValue;
                    else
                    {
                        foreach (QUARORIOPropertyItem modeItem in modes)
                        {
                            if ((Guid)modeItem.ItemValue == PrintModeGuid)
                                return;
                        }

                        PrintModeGuid = (Guid)modes[0].ItemValue;
                    }
                }
            }

            /// <summary>
            /// Both helpers read through Environment on each access. A model or media of another
            /// type yields null.
            /// </summary>
            protected PrinterModelCapabilities Model
            {
                get { return Environment.Model as PrinterModelCapabilities; }
            }

            protected IMediaConfiguration Media
            {
                get { return Environment.Media as IMediaConfiguration; }
            }

            /// <summary>
            /// Holds the last recorded mode per paper ID. This class never removes entries, so
            /// switching back to a paper reuses its record until SetCurrentPrintMode overwrites it.
            /// </summary>
            private Dictionary<Guid, Ex900Printmode> _currentPrintModePerPaper = new Dictionary<Guid, Ex900Printmode>();
        }

        /// <summary>
        /// Holds the internal measuring device settings: the selected device, its backing, an
        /// auto-detect flag, and the list of devices that GetDevice offers. It also has the
        /// JobSettingsChanged event that the printer subscribes to.
        /// </summary>
        new public class JobSettings : EpsonBase.JobSettings, IInternalEpsonBaseJobSettings
        {
            private bool _autoDetectMeasureDevice;

            [QUARORIODisplay("Automatically detect measuring device", "Printer Settings", "Automatically detect measuring device (disabled by QUARORIO because of performance problems of the hardware)",
               Priority = 6,
               ResourceType = typeof(Resources),
               DisplayNameSearchValue = "PrinterProperties_AutoDetectMeasureDevice_DisplayName",
               CategoryNameSearchValue = "PrinterSettings",
               ReadOnly = true,
               DisplayDescriptionSearchValue = "PrinterProperties_AutoDetectMeasureDevice_DisplayDescription")]
            [QUARORIOEnumGroup(new string[] { "HardwareInternalDevice" })]
            [QUARORIOXmlSerializeProperty(
                NodePath = "ExpectedMeasurementDevice",
                NodeName = "AutoDetectMeasureDevice")]
            new public bool AutoDetectMeasureDevice
            {
                // The getter always returns false, so the constructor's handler always takes the
                // clear branch and GetMeasurementDeviceType is never reached through it. The
                // setter still stores the value and raises JobSettingsChanged when it changes.
                get { return false; }
                set
                {
                    bool isValueChanged = (_autoDetectMeasureDevice != value);

                    if (isValueChanged)
                    {
                        _autoDetectMeasureDevice = value;
                        OnJobSettingsChanged();
                    }
                }
            }

            /// <summary>
            /// A plain field property with CGATS_ILS30 as its default. Unlike
            /// AutoDetectMeasureDevice, it raises no change event.
            /// </summary>
            [QUARORIODisplay("Default Measuring Device", "Printer Settings", "Type of measurementDevice.",
               SourceName = "GetDevice",
               Priority = 5,
               ResourceType = typeof(Resources),
               DisplayNameSearchValue = "PrinterDialog_PropertyEditorField_DefaultMeasuringDevice",
               CategoryNameSearchValue = "PrinterSettings",
               DisplayDescriptionSearchValue = "MeasurementDeviceDescription")]
            [QUARORIOEnumGroup(new string[] { "InternalMeasurementDevice" })]
            [QUARORIOXmlSerializeProperty(
                NodePath = "ExpectedMeasurementDevice",
                NodeName = "MeasurementDevice")]
            new public InternalMeasurementDevices MeasurementDevice
            {
                get { return _measurementDevice; }
                set
                {
                    _measurementDevice = value;
                }
            }

            /// <summary>
            /// Defaults to WhiteBacking, and its choices come from GetBacking.
            /// </summary>
            [QUARORIODisplay("Measurement Device Backing", "Printer Settings", "Measurement Device Backing.",
                SourceName = "GetBacking",
                Priority = 4,
                ResourceType = typeof(Resources),
                DisplayNameSearchValue = "MeasurementDeviceBacking",
                CategoryNameSearchValue = "PrinterSettings",
                DisplayDescriptionSearchValue = "MeasurementDeviceBackingDescription"
            )]
            [QUARORIOEnumGroup(new string[] { "HardwareInternalDevice" })]
            [QUARORIOXmlSerializeProperty(
                NodePath = "ExpectedMeasurementDevice",
                NodeName = "Backing")]
            new public InternalMeasurementDeviceBackings MeasurementDeviceBacking
            {
                get { return _measurementDeviceBacking; }
                set
                {
                    _measurementDeviceBacking = value;
                }
            }

            public QUARORIOPropertyItemCollection GetDevice(object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection propertyItemCollection = new QUARORIOPropertyItemCollection();
                // If no devices have been detected, the full fixed list is offered, including
                // NO_DEVICE.
                if (_connectedMeassureDevices.Count == 0)
                {
                    propertyItemCollection.Add(new QUARORIOPropertyItem(Resources.NoInternalDevice, InternalMeasurementDevices.NoDevice));
                    propertyItemCollection.Add(new QUARORIOPropertyItem(Resources.InternalDeviceILS30M0, InternalMeasurementDevices.X_RITE_INTEGRATED));
                    propertyItemCollection.Add(new QUARORIOPropertyItem(Resources.InternalDeviceILS30M1, InternalMeasurementDevices.CGATS_ILS30));
                    propertyItemCollection.Add(new QUARORIOPropertyItem(Resources.InternalDeviceILS30M2, InternalMeasurementDevices.X_RITE_INTEGRATED_ILS30));
                }
                else
                    foreach (var device in _connectedMeassureDevices)
                    {
                        propertyItemCollection.Add(device);
                    }

                return propertyItemCollection;
            }

            public QUARORIOPropertyItemCollection GetBacking(object target, System.Reflection.PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection() 
                                                                {
                                                                    new QUARORIOPropertyItem( Resources.MeasurementDevice_BlackBacking, InternalMeasurementDeviceBackings.BlackBacking),
                                                                    new QUARORIOPropertyItem( Resources.MeasurementDevice_WhiteBacking, InternalMeasurementDeviceBackings.WhiteBacking)  
                                                                };
            }
            /// <summary>
            /// List for <see cref="InternalMeasurementDevices"/>
            /// </summary>
            private List<QUARORIOPropertyItem> _connectedMeassureDevices = new List<QUARORIOPropertyItem>();
            #region IInternalMeasDevPrinter interface

            /// <summary>
            /// These defaults hold until a serialized value or GetMeasurementDeviceType assigns
            /// another device.
            /// </summary>
            private InternalMeasurementDevices _measurementDevice = InternalMeasurementDevices.CGATS_ILS30;
            private InternalMeasurementDeviceBackings _measurementDeviceBacking = InternalMeasurementDeviceBackings.WhiteBacking;

            #endregion IInternalMeasDevPrinter interface

            /// <summary>
            /// Appends without a duplicate check. GetMeasurementDeviceType clears the list before
            /// it refills it.
            /// </summary>
            new public void AddAvailableMeassureDevice(QUARORIOPropertyItem device)
            {
                _connectedMeassureDevices.Add(device);
            }

            new public void ClearAvailableMeassureDeviceList()
            {
                _connectedMeassureDevices.Clear();
            }

            /// <summary>
            /// Raised only from the AutoDetectMeasureDevice setter, synchronously on the caller's
            /// thread.
            /// </summary>
            public event EventHandler<EventArgs> JobSettingsChanged;

            private void OnJobSettingsChanged()
            {
                if (JobSettingsChanged != null)
                    JobSettingsChanged(this, new EventArgs());
            }
        }

        #endregion Model

		/// <summary>
		/// Extends the base media interface with the current paper as an Ex900PaperPrintMode.
		/// MediaConfiguration implements it, and the print-mode configuration reads it through its
		/// Media property.
		/// </summary>
		public interface IMediaConfiguration : QUARORIO.CP.Printer.PrinterBase.IMediaConfiguration
        {
			Ex900PaperPrintMode CurrentPaper { get; }
        }
	}
}
