/*
 * Drives a family of Epson printers with built-in measuring devices. It talks to the printer
 * through a spooler connection or a bidirectional TCP/IP access object, and polls status and ink
 * levels on timer threads. It also fills the job settings with the measuring devices the printer
 * offers, and keeps a catalog of papers and print modes loaded from the capabilities server.
 * GetConnectionList creates the connections, and EstablishConnection, which runs only after a
 * successful init, opens or closes the access object and starts or stops the polling timers.
 * Shared state is guarded by _biDiAccessLock for the access object, _statusLock for status fields
 * and the status timer, and _inkLock for ink data and the ink timer. The nested configuration
 * classes reach the model's paper catalog through their environment, and they record one chosen
 * print mode per paper.
 */
using System;
using System.Linq;
using System.Xml;
using System.Threading;
using System.Reflection;
using System.Collections.Generic;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO_PrinterRemote;
using QUARORIO.Tools.Registry;
using QUARORIO.Tools;
using System.Globalization;
using System.Xml.Serialization;
using QUARORIO.CPTypes.Types;
using BasicTools.Logging;
using BasicTools;
using System.IO;
using QUARORIO.CP.Printer;
using System.Timers;
using QUARORIO.Geometrics;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.BasicTypes.States;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Each attribute pairs a base configuration type with its Ex900Base counterpart. The
    /// downcasting Model, Media, CurrentJobSettings and CurrentPrintmodeConfigurationForCaliset
    /// properties further down rely on that pairing and return null when the instance holds a
    /// different type.
    /// </summary>
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(Ex900Base.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(Ex900Base.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.MediaConfiguration), typeof(Ex900Base.MediaConfiguration))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(Ex900Base.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(IAdvancedPaper), typeof(Epson.x900.Ex900AdvancedPaperNG))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(Ex900Base.JobSettings))]
    public abstract class Ex900Base : EpsonBase, IInternalMeasDevPrinter, QUARORIO.CPTypes.Printer.Epson.IAutomatedPaperFeedAdjustment
    {
        /// <summary>
        /// One-letter ink names passed to InkColorDomainFactory when s_inkColorDomain is built at
        /// the bottom of the class.
        /// </summary>
        protected const string ORANGE_STR = "o";
        protected const string GREEN_STR  = "g";

        /// <summary>
        /// Retries measuring-device detection. It fires 500 ms after
        /// RecognizeAndSetMeasurementDeviceAndFilterWithRetry starts it, and the handler stops it
        /// before retrying, so each failed attempt schedules exactly one further attempt.
        /// </summary>
        private System.Timers.Timer _retryTimer;

        #region Constructor

        public Ex900Base()
        {
            // The interval is 500 ms. Elapsed is raised on a thread-pool thread, not the caller's
            // thread.
            _retryTimer = new System.Timers.Timer(500);
            _retryTimer.Elapsed += new System.Timers.ElapsedEventHandler(_retryTimer_Elapsed);
            _calibrationJobTID = QUARORIO.CPTypes.JobTemplate.JobTemplateIDs.Ex900CalibrationJobTID;

            // Removing the handler before adding it keeps a single subscription. Without the
            // removal, a JobSettings instance that had already received this handler would run
            // detection twice per change.
            CurrentJobSettings.JobSettingsChanged -= CurrentJobSettings_JobSettingsChanged;
            CurrentJobSettings.JobSettingsChanged += CurrentJobSettings_JobSettingsChanged; 
        }
        #endregion

        #region Override Printer functions
        /// <summary>
        /// Reports which measuring device this printer instance uses. Only a USB connection type
        /// yields a device. An ILS30 variant selected in the job settings maps to ExE800ILS30, and
        /// any other selection falls back to the model's type. For example, ILS30_D50_White over
        /// USB gives ExE800ILS30, D50_White gives the model value, and any non-USB connection gives
        /// None.
        /// </summary>
        public override MeasurementDeviceType PrinterInstanceMeasDev
        {
            get
            {
                if(QUARORIO.CP.Printer.ConnectionType.USB == CurrentConnection.ConnectType)
                {
                    InternalMeasurementDevices internalMeasDevice = CurrentJobSettings.MeasurementDevice;
                    if(internalMeasDevice == InternalMeasurementDevices.ILS30_White|| internalMeasDevice == InternalMeasurementDevices.ILS30_D2_White || internalMeasDevice == InternalMeasurementDevices.ILS30_D50_White)
                    {
                        return MeasurementDeviceType.ExE800ILS30;
                    }
                    return Model.PrinterTypeMeasDev;
                }
                return MeasurementDeviceType.None;
            }
        }

        private static System.Guid GetPrintModeID(string printerSettingsXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(printerSettingsXml);
            XmlNode printerSpecsNode = XmlTool.GetXmlNode(doc.DocumentElement, "PrinterSpecifics");
            TraceBase<PrinterBase>.StaticTraceIf(printerSpecsNode == null, TraceLevels.Warning, "printerSpecsNode is null");
            string strID = XmlTool.ReadXmlNode(printerSpecsNode, "PrintMode");
            if (string.IsNullOrEmpty(strID))
            {
                return System.Guid.Empty;
            }
            return new System.Guid(strID);
        }

        /// <summary>
        /// Builds the two connection objects on the first call and returns the same list
        /// afterwards. Both forward ConnectionChanged to OnConnectionChanged, so switching between
        /// them is reported through one handler.
        /// </summary>
        public override List<IPrinterConnectionBase> GetConnectionList()
        {
            if (_conList == null)
            {
                PrinterSpoolerConnection  phSpoolerConnection = new PrinterSpoolerConnection();
                PrinterTcpipConnection    tcpConnection = new PrinterTcpipConnection();

                phSpoolerConnection.ConnectionChanged += new EventHandler<EventArgs>(OnConnectionChanged);
                tcpConnection.ConnectionChanged += new EventHandler<EventArgs>(OnConnectionChanged);
                _conList = new List<IPrinterConnectionBase>();
                _conList.Add(phSpoolerConnection);
                _conList.Add(tcpConnection);
                // Index 1 is the TCP/IP connection, so a fresh instance starts on TCP/IP rather
                // than the spooler.
                _currentConnection = _conList[1];
            }

            return _conList;
        }

        /// <summary>
        /// Returns at once unless init succeeded. Over TCP/IP it refreshes the access object only
        /// when there is none or the stored address differs from the connection's address, then
        /// starts both polling timers with no initial delay. For any other connection it stops both
        /// timers, resets the error state to NoError and closes the bidirectional access object. A
        /// spooler connection first runs the base logic and RefreshConnection.
        /// </summary>
        public override void EstablishConnection()
        {
            if(InitStatus != PrinterInitStatus.PRINTER_INIT_OK)
            {
                return;
            }

            if(CurrentConnection is PrinterTcpipConnection)
            {
                bool connectionEstablished = false;
                string biDiAdress = string.Empty;

                // Both values are read under the access lock so they form one consistent snapshot
                // against timer threads that may recreate or close the object.
                lock(this._biDiAccessLock)
                {
                    connectionEstablished = _biDiAccessObj == null;
                    biDiAdress = _biDiAdress;
                }

                // connectionEstablished is true when no access object exists yet, so either a
                // missing object or a changed IP address triggers a full refresh.
                if(connectionEstablished || biDiAdress != ((PrinterTcpipConnection)CurrentConnection).TcpIpAddress)
                {
                    this.RefreshConnection();
                    // Detection runs after the refresh so that it sees the newly created access
                    // object and current address.
                    RecognizeAndSetMeasurementDeviceAndFilter();

                    lock(this._statusLock)
                    {
                        if(_statusTimer == null)
                        {
                            // The due time of 0 makes the first status poll run immediately; after
                            // that it repeats every STATUS_UPDATE_TIME_MS unless the callback
                            // pauses it.
                            _statusTimer = new System.Threading.Timer(new TimerCallback(this.UpdateStatusData), null, 0, EpsonBase.STATUS_UPDATE_TIME_MS);
                        }
                        else
                        {
                            // An existing timer may have been paused with Infinite by
                            // UpdateStatusData, so Change re-arms it instead of creating a second
                            // timer.
                            _statusTimer.Change(0, EpsonBase.STATUS_UPDATE_TIME_MS);
                        }
                    }

                    lock(this._inkLock)
                    {
                        if(_inkTimer == null)
                        {
                            _inkTimer = new System.Threading.Timer(new TimerCallback(this.UpdateInkData), null, 0, EpsonBase.INK_UPDATE_TIME_MS);
                        }
                        else
                        {
                            _inkTimer.Change(0, EpsonBase.INK_UPDATE_TIME_MS);
                        }
                    }
                }

                return;
            }

            if(CurrentConnection is PrinterSpoolerConnection)
            {
                base.EstablishConnection();
                this.RefreshConnection();
            }

            // Reached for every non-TCP/IP connection. Polling is only meaningful with the TCP/IP
            // access object, so both timers are disposed and nulled under their own locks; the
            // callbacks check for null before touching them.
            lock(this._statusLock)
            {
                if(_statusTimer != null)
                {
                    _statusTimer.Dispose();
                    this._statusTimer = null;
                }
            }

            lock(this._inkLock)
            {
                if(_inkTimer != null)
                {
                    _inkTimer.Dispose();
                    this._inkTimer = null;
                }
            }

            // Clears any communication error left by earlier polling before the access object is
            // closed.
            this.CheckErrorState(PrinterErrorStatus.NoError);

            this.CloseBiDiConnection();
        }

        /// <summary>
        /// Rebuilds or closes the bidirectional access object according to the current connection
        /// conditions. It then hands each Ex900Maintenance entry the object that matches the
        /// connection: the remote access object for a spooler, the bidirectional one otherwise.
        /// Status values not listed in the switch leave the access object unchanged.
        /// </summary>
        private void RefreshConnection()
        {
            BiDirInfoStatus retVal = CheckBiDiConnectionConditions(true);
            switch(retVal)
            {
            case BiDirInfoStatus.Available:
                this.InitBiDiAccessObject(true);
                break;
            case BiDirInfoStatus.SpoolerPluginMissing:
            case BiDirInfoStatus.NoConnection:
            case BiDirInfoStatus.FirmwareTooOld:
            case BiDirInfoStatus.NoAdress:
                this.CloseBiDiConnection();
                break;
            }

            // The loop bound goes through the MaintenanceList property, which creates the list on
            // first use, and the body then indexes the backing field that this access has filled.
            for(int i = 0; i < this.MaintenanceList.Count; i++)
            {
                if(_maintenanceList[i] is Ex900Maintenance)
                {
                    if(CurrentConnection is PrinterSpoolerConnection)
                    {
                        ((Ex900Maintenance)_maintenanceList[i]).UpdateRemoteAccessObject(_remoteAccessObj);
                    }
                    else
                    {
                        ((Ex900Maintenance)_maintenanceList[i]).UpdateRemoteAccessObject(_biDiAccessObj);
                    }
                }
            }
        }

        /// <summary>
        /// The AutoDetectMeasureDevice getter returns false regardless of the stored setting, so
        /// this override and the retry variant below take their detection path only if that getter
        /// changes.
        /// </summary>
        protected override void RecognizeAndSetMeasurementDeviceAndFilter()
        {
            if(CurrentJobSettings.AutoDetectMeasureDevice)
            {
                this.GetMeasurementDeviceType();
            }
        }

        /// <summary>
        /// Same detection as above, but a failed attempt starts _retryTimer, whose handler calls
        /// back here. Detection is retried every 500 ms until GetMeasurementDeviceType reports a
        /// recognized device.
        /// </summary>
        protected override void RecognizeAndSetMeasurementDeviceAndFilterWithRetry()
        {
            if(CurrentJobSettings.AutoDetectMeasureDevice)
            {
                if(this.GetMeasurementDeviceType() == false && null != _retryTimer)
                {
                    _retryTimer.Start();
                }
            }
        }

        internal virtual bool GetMeasurementDeviceType()
        {
            string tcpIPAddress = ((PrinterTcpipConnection)CurrentConnection).TcpIpAddress;
            bool valid  = CurrentConnection is PrinterTcpipConnection && false == tcpIPAddress.Equals("0.0.0.0");
            string printerModel = string.Empty;

            // SingleOrDefault throws InvalidOperationException if more than one attribute on the
            // type has this name, and yields null when there is none, leaving printerModel empty.
            object label = this.GetType().GetCustomAttributes(true).ToList().SingleOrDefault(x => x.GetType().Name.Equals("QUARORIOLabelAttribute"));

            if (label as QUARORIOLabelAttribute != null)
            {
                printerModel = (label as QUARORIOLabelAttribute).Label;
            }

            InternalMeasurementDevices? forceMeasdev = null;

            if(valid == true)
            {
                forceMeasdev = GetMeasurementDeviceType(printerModel, tcpIPAddress);
            }

            // The list is cleared before every detection, so results never accumulate across
            // calls.
            CurrentJobSettings.ClearAvailableMeassureDeviceList();

            bool deviceSelected = false;
            if(forceMeasdev != null)
            {
                // A recognized UV or D50 device offers only itself.
                switch(forceMeasdev.Value)
                {
                case InternalMeasurementDevices.UV_White:
                    CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalUVDevice, InternalMeasurementDevices.UV_White));

                    CurrentJobSettings.MeasurementDevice = InternalMeasurementDevices.UV_White;
                    deviceSelected = true;
                    break;
                case InternalMeasurementDevices.D50_White:
                    CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalDevice, InternalMeasurementDevices.D50_White));

                    CurrentJobSettings.MeasurementDevice = InternalMeasurementDevices.D50_White;
                    deviceSelected = true;
                    break;
                // Any ILS30 variant offers all three ILS30 modes and always selects
                // ILS30_D2_White, whichever variant was reported.
                case InternalMeasurementDevices.ILS30_White:
                case InternalMeasurementDevices.ILS30_D2_White:
                case InternalMeasurementDevices.ILS30_D50_White:
                    CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalDeviceILS30M0, InternalMeasurementDevices.ILS30_White));
                    CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalDeviceILS30M1, InternalMeasurementDevices.ILS30_D2_White));
                    CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalDeviceILS30M2, InternalMeasurementDevices.ILS30_D50_White));

                    CurrentJobSettings.MeasurementDevice = InternalMeasurementDevices.ILS30_D2_White;
                    deviceSelected = true;
                    break;
                }
            }

            // A device value outside the switch also lands here, so it gets the full fallback list
            // and NoDevice, yet the method still returns true because forceMeasdev was not null.
            if(false == deviceSelected)
            {
                // No device recognized, to make the user able to select a device, we offer the list of all internal measurementdevices
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.NoInternalDevice, InternalMeasurementDevices.NoDevice));
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalDevice, InternalMeasurementDevices.D50_White));
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalUVDevice, InternalMeasurementDevices.UV_White));
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalDeviceILS30M0, InternalMeasurementDevices.ILS30_White));
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalDeviceILS30M1, InternalMeasurementDevices.ILS30_D2_White));
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalDeviceILS30M2, InternalMeasurementDevices.ILS30_D50_White));

                CurrentJobSettings.MeasurementDevice = InternalMeasurementDevices.NoDevice;
            }

            return forceMeasdev != null;
        }

        /// <summary>
        /// Copies connection handles from another Ex900Base after the base copy. The bidirectional
        /// access object is shared only when this instance is not a duplicate. Maintenance entries
        /// are pointed at the source's remote or bidirectional object according to this instance's
        /// connection type. The cast with as yields null when from is not an Ex900Base.
        /// </summary>
        public override void CopyData(PrinterBase from)
        {
            base.CopyData(from);

            Ex900Base epson = from as Ex900Base;
            this._biDiAdress = epson._biDiAdress;
            if(false == _isDuplicate)
            {
                this._biDiAccessObj = epson._biDiAccessObj;
            }
            this._remoteAccessObj = epson._remoteAccessObj;
            this._maintenanceFct = epson.MaintenanceFct;
            if(this._maintenanceList != null)
            {
                for(int i = 0; i < this._maintenanceList.Count; i++)
                {
                    if(_maintenanceList[i] is Ex900Maintenance)
                    {
                        if(CurrentConnection is PrinterSpoolerConnection)
                        {
                            ((Ex900Maintenance)_maintenanceList[i]).UpdateRemoteAccessObject(epson._remoteAccessObj);
                        }
                        else
                        {
                            ((Ex900Maintenance)_maintenanceList[i]).UpdateRemoteAccessObject(epson._biDiAccessObj);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops both polling timers under their locks so that a callback running at the same time
        /// sees null and does not re-arm a disposed timer, then lets the base class dispose its own
        /// timers.
        /// </summary>
        public override void DisposeStatusAndInkUpdateTimer()
        {
            lock(_statusLock)
            {
                if(_statusTimer != null)
                {
                    _statusTimer.Dispose();
                    _statusTimer = null;
                }
            }

            lock(_inkLock)
            {
                if(_inkTimer != null)
                {
                    _inkTimer.Dispose();
                    _inkTimer = null;
                }
            }
            base.DisposeStatusAndInkUpdateTimer();
        }

        /// <summary>
        /// The USB open step does nothing here and reports success, so initialization never fails
        /// at this step for this family.
        /// </summary>
        protected override bool OpenDeviceByUSB(ref string initXML)
        {
            return true;
        }

        /// <summary>
        /// Serialized under Extra|PrinterSpecifics as MaintenanceFunction. The property editor
        /// fills its choices from GetMaintenanceFct, named in SourceName.
        /// </summary>
        [QUARORIODisplay("Maintenance Function", "Auto Calibration", "AutoCali Wizard maintenance function.", SourceName = "GetMaintenanceFct", Priority = 5, ResourceType = typeof(Localized.Resources.Properties.Resources), DisplayNameSearchValue = "MaintencanceFct_MaintenanceFuction", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "MaintencanceFct_MaintenanceFuctionDescription")]
        [QUARORIOEnumGroup("AutoCalibration")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "MaintenanceFunction")]
        public override MaintenanceFunctions MaintenanceFct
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
        /// Offers three maintenance choices: none, automatic nozzle clean and smart nozzle clean.
        /// </summary>
        public override QUARORIOPropertyItemCollection GetMaintenanceFct(object target, PropertyInfo property)
        {
            return new QUARORIOPropertyItemCollection()
            {
                new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.MaintencanceFct_No, MaintenanceFunctions.No),
                new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.AutoNozzleClean, MaintenanceFunctions.AutomaticNozzleClean),
                new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.SmartNozzleClean, MaintenanceFunctions.SmartNozzleClean),
            };
        }

        /// <summary>
        /// Serialized as optional sub-XML, so a settings file without it still loads and the getter
        /// creates the default list on first access.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            get
            {
                // InitBiDiAccessObject runs first so that _remoteAccessObj or _biDiAccessObj
                // exists, where conditions allow, before it is passed to the new Ex900Maintenance.
                // The list starts with one entry bound to the connection type current at that
                // moment.
                if (this._maintenanceList == null)
                {
                    this.InitBiDiAccessObject(false);
                    this._maintenanceList = new List<PrinterMaintenanceBase>();

                    if (CurrentConnection is PrinterSpoolerConnection)
                    {
                        this._maintenanceList.Add(new Ex900Maintenance(this, this.PrinterPool, this._remoteAccessObj));
                    }
                    else
                    {
                        this._maintenanceList.Add(new Ex900Maintenance(this, this.PrinterPool, this._biDiAccessObj));
                    }
                }

                return this._maintenanceList;
            }
            set { this._maintenanceList = value; }
        }
        #endregion

        #region Connection functions

        /// <summary>
        /// Ensures an access object exists. When bidirectional conditions are not Available, it
        /// closes the bidirectional object and, for a spooler connection with a spooler name,
        /// creates and initializes the remote access object. It returns false in that case even
        /// when the remote object was created. Otherwise it recreates the bidirectional object when
        /// force is set or none exists, and returns true.
        /// </summary>
        protected bool InitBiDiAccessObject(bool force)
        {
            if(this.CheckBiDiConnectionConditions(true) != BiDirInfoStatus.Available)
            {
                this.CloseBiDiConnection();

                if(CurrentConnection is PrinterSpoolerConnection)
                {
                    if (string.IsNullOrEmpty(((PrinterSpoolerConnection)CurrentConnection).Spooler))
                    {
                        return false;
                    }

                    this._remoteAccessObj = new QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote();
                    this._remoteAccessObj.init(GetInitXML(), true);
                }
                return false;
            }

            // Creation happens under the access lock so that polling threads never send a command
            // through an object that is being replaced.
            lock (this._biDiAccessLock)
            {
                if (force || this._biDiAccessObj == null)
                {
                    try
                    {
                        // The previous object is cancelled and closed before replacement so that
                        // its pending operations end and it releases the printer connection.
                        if (this._biDiAccessObj != null)
                        {
                            this._biDiAccessObj.cancel();
                            this._biDiAccessObj.close();
                        }
                        this._biDiAccessObj = new QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote();
                        this._biDiAccessObj.init(GetInitXML(), true);
                    }
                    catch(Exception ex)
                    {
                        // A failed init leaves no access object and marks the online status
                        // NoAdress. UpdateInkAmount checks that status and then skips polling
                        // until a later init succeeds.
                        this.Trace(TraceLevels.Error, "Ex900Base::InitBiDiAccessObject(): " + ex.Message);

                        this._biDiAccessObj = null;
                        this._biDiOnlineStatus = BiDirInfoOnlineStatus.NoAdress;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Cancels and closes the bidirectional object if present and always nulls the field.
        /// GetStatus then reports NoConnection until a new object is created.
        /// </summary>
        private void CloseBiDiConnection()
        {
            lock (this._biDiAccessLock)
            {
                if (this._biDiAccessObj != null)
                {
                    this._biDiAccessObj.cancel();
                    this._biDiAccessObj.close();
                }
                this._biDiAccessObj = null;
            }
        }

        /// <summary>
        /// Timer callback for status polling. It names the pool thread on first use for tracing and
        /// pauses its own timer so polls cannot overlap. On failure it marks the printer offline
        /// with a communication error, re-arms the timer at the normal interval and raises the
        /// error. On success this method leaves the timer paused.
        /// </summary>
        private void UpdateStatusData(object state)
        {
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "StatusDataThread";

            lock (this._statusLock)
            {
                if (this._statusTimer != null)
                {
                    this._statusTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                }
            }

            // UpdateStatus may retry up to five times, so pausing the timer first keeps a slow
            // poll from being overlapped by the next tick.
            if (this.UpdateStatus() == false)
            {
                lock (this._statusLock)
                {
                    // Both fields are written under _statusLock because the PrintStatus and
                    // PrinterError getters read them under the same lock from other threads.
                    this._printStatus = PrinterStatusEnum.Offline;
                    this._printerError = PrinterErrorStatus.COMMUNICATION_ERROR;

                    if (this._statusTimer != null)
                    {
                        this._statusTimer.Change(EpsonBase.STATUS_UPDATE_TIME_MS, EpsonBase.STATUS_UPDATE_TIME_MS);
                    }
                }
                this.CheckErrorState(PrinterErrorStatus.COMMUNICATION_ERROR);
            }
        }

        /// <summary>
        /// Sends the extended status command through the bidirectional object and passes
        /// StatusCallback as the asynchronous result handler. It gives up at once when no access
        /// object can be obtained. Up to five attempts are made, and any NO_ERROR reply ends the
        /// loop with true; any other error code or exception counts as a failed attempt. Five
        /// failures return false.
        /// </summary>
        protected virtual bool UpdateStatus()
        {
            if (this.InitBiDiAccessObject(false) == false)
            {
                return false;
            }

            const int MAX_RETRIES = 5;
            for (int nbr = 0; nbr < MAX_RETRIES; nbr++)
            {
                bool goon = true;

                try
                {
                    string commandList = this.GetCommandXML(EpsonBase.PRINT_STATUS_EX_COMMAND, null);
                    // The send runs under the access lock so that CloseBiDiConnection or
                    // InitBiDiAccessObject cannot close the object during the call.
                    lock (this._biDiAccessLock)
                    {
                        QUARORIO_ERROR errorValue = this._biDiAccessObj.sendCmdEx(ref commandList, true, true, new fAsyncSend(this.StatusCallback), EpsonBase.REMOTE_TIME_OUT);
                        goon = (errorValue == QUARORIO_ERROR.NO_ERROR);
                        // An SNMP error is traced as a warning; other failures are traced as
                        // errors.
                        this.TraceIf(errorValue == QUARORIO_ERROR.CMD_SNMP, TraceLevels.Warning, _snmpErrorStr);
                        this.TraceIf((goon == false && errorValue != QUARORIO_ERROR.CMD_SNMP), TraceLevels.Error, QUARORIO_ERROR.CMD_SNMP.ToString());
                    }
                }
                catch (QUARORIO_Exception ex)
                {
                    this.Trace(ex, string.Format("Ex900Base UpdateStatus() failed: {0}", ex.QUARORIO_Err.ToString()));
                    goon = false;
                }
                catch (Exception ex)
                {
                    this.Trace(ex, "Ex900Base UpdateStatus() failed");
                    goon = false;
                }

                if (goon)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Timer callback for ink polling, built like UpdateStatusData: it pauses its timer before
        /// the poll and re-arms it at INK_UPDATE_TIME_MS only when the poll fails. Unlike the
        /// status path, a failure here does not change printer status or error.
        /// </summary>
        private void UpdateInkData(object state)
        {
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "InkDataThread";

            lock (this._inkLock)
            {
                // The timer may have been disposed before the callback ran, so it is only paused
                // while it still exists.
                if (this._inkTimer != null)
                {
                    this._inkTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                }
            }

            // A false result also covers the case where the online status is not Ok, so the timer
            // keeps ticking at the normal interval until the printer comes back.
            if (this.UpdateInkAmount() == false)
            {
                lock (this._inkLock)
                {
                    if (this._inkTimer != null)
                    {
                        this._inkTimer.Change(EpsonBase.INK_UPDATE_TIME_MS, EpsonBase.INK_UPDATE_TIME_MS);
                    }
                }
            }
        }

        /// <summary>
        /// Makes one attempt to send the ink status command, with InkAmountCallback as the result
        /// handler, and only when the last known online status is Ok. A non-NO_ERROR reply or any
        /// exception returns false.
        /// </summary>
        private bool UpdateInkAmount()
        {
            try
            {
                // The online status is read under _biDiLock, a different lock from the one that
                // guards the access object, and is released before sending.
                lock (this._biDiLock)
                {
                    if (this._biDiOnlineStatus != BiDirInfoOnlineStatus.Ok)
                    {
                        return false;
                    }
                }

                string commandList = this.GetCommandXML(EpsonBase.INK_STATUS_COMMAND, null);
                lock (this._biDiAccessLock)
                {
                    if (this._biDiAccessObj.sendCmdEx(ref commandList, true, true, new fAsyncSend(this.InkAmountCallback), EpsonBase.REMOTE_TIME_OUT) != QUARORIO_ERROR.NO_ERROR)
                    {
                        return false;
                    }
                }
            }
            catch (QUARORIO_Exception ex)
            {
                this.Trace(ex, "Ex900Base UpdateInkAmount() failed");
                return false;
            }
            catch (Exception ex)
            {
                this.Trace(ex, "Ex900Base UpdateInkAmount() failed");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Status, error, serial number and firmware version are written from the polling thread,
        /// so each getter reads its field under _statusLock.
        /// </summary>
        public override PrinterStatusEnum PrintStatus
        {
            get
            {
                lock (this._statusLock)
                {
                    return this._printStatus;
                }
            }
        }

        public override PrinterErrorStatus PrinterError
        {
            get
            {
                lock (this._statusLock)
                {
                    return this._printerError;
                }
            }
        }

        public override string PrinterSerialNumber
        {
            get
            {
                lock (this._statusLock)
                {
                    return this._serialNumber;
                }
            }
        }

        public override string PrinterFirmwareVersion
        {
            get
            {
                lock (this._statusLock)
                {
                    return this._firmwareVersion;
                }
            }
        }

        /// <summary>
        /// Reports Ok only when GetStatus finds the bidirectional object available; every other
        /// case, a spooler connection included, reports NoAdress.
        /// </summary>
        public override BiDirInfoOnlineStatus GetOnLineStatus()
        {
            BiDirInfoOnlineStatus retVal = BiDirInfoOnlineStatus.NoAdress;
            if (this.GetStatus() == BiDirInfoStatus.Available)
            {
                retVal = BiDirInfoOnlineStatus.Ok;
            }

            return retVal;
        }

        /// <summary>
        /// A spooler connection always reports SpoolerPluginMissing, even when a remote access
        /// object exists. Otherwise the result is Available when a bidirectional object exists and
        /// NoConnection when none does.
        /// </summary>
        public override BiDirInfoStatus GetStatus()
        {
            BiDirInfoStatus retVal = BiDirInfoStatus.NoConnection;
            if(CurrentConnection is PrinterSpoolerConnection)
            {
                retVal = BiDirInfoStatus.SpoolerPluginMissing;
            }
            else if (this._biDiAccessObj != null)
            {
                retVal = BiDirInfoStatus.Available;
            }

            return retVal;
        }

        /// <summary>
        /// The lock covers only reading the field. Callers get the list object itself, not a copy.
        /// </summary>
        public override List<InkBiDirItem> GetInks()
        {
            lock (this._inkLock)
            {
                return this._inkInfo;
            }
        }
        #endregion

        /// <summary>
        /// Auto calibration needs both a selected internal device and a device type for this
        /// instance. For example, a TCP/IP connection with D50_White selected still returns false,
        /// because PrinterInstanceMeasDev gives None for non-USB connections.
        /// </summary>
        public bool IsAutoCalibrationEnabled()
        {
            if (CurrentJobSettings.MeasurementDevice == InternalMeasurementDevices.NoDevice)
            {
                return false;
            }

            if (this.PrinterInstanceMeasDev == MeasurementDeviceType.None)
            {
                return false;
            }

            return true;
        }

        public InternalMeasurementDevices? GetInternalMeasurementDevices()
        {
            return  CurrentJobSettings.MeasurementDevice;
        }

        #region ExpectedMeasurementDevice settings

        /// <summary>
        /// These read-only values come from the model's measuring-device constraints and are
        /// written under Extra|PrinterSpecifics|MeasurementDevice in the settings XML. Each access
        /// builds a new constraints object through CreateMeasureDeviceConstraints.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics|MeasurementDevice", NodeName = "SheetSupported")]
        public bool SheetSupported
        {
            get { return Model.MeasureDeviceConstraints.SheetSupported; }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics|MeasurementDevice", NodeName = "RollSupported")]
        public bool RollSupported
        {
            get { return Model.MeasureDeviceConstraints.RollSupported; }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics|MeasurementDevice", NodeName = "StripLimitsForCaliCheckJob", IsOptional = true)]
        public StripPositionLimits CaliCheckJobLimitsXml
        {
            // The cast with as yields null when the constraints hold another limits type, and the
            // optional flag allows that node to be missing.
            get { return Model.MeasureDeviceConstraints.CaliCheckJobLimits as StripPositionLimits; }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics|MeasurementDevice", NodeName = "StripLimitsForProofJob", IsOptional = true)]
        public StripPositionLimits ProofJobLimitsXml
        {
            get { return Model.MeasureDeviceConstraints.ProofJobLimits as StripPositionLimits; }
        }
        #endregion

        #region Set Printer Status and Error Status
        /// <summary>
        /// Maps the printer's numeric state to PrinterStatusEnum. Any printerState not listed keeps
        /// the initial Offline. Only state 0 maps to Error, and only then is additionalError mapped
        /// to an extended error and passed to SwitchToError; any other state clears all errors. For
        /// example, printerState 0 with additionalError 2 sets Error and PaperOut, while
        /// printerState 4 sets Idle and clears the error list.
        /// </summary>
        protected override void SetPrinterStateAndError(int deviceState, int printerState, int additionalError)
        {
            PrinterStatusEnum psStatus = PrinterStatusEnum.Offline;
            PrinterExtendedErrorStatus psError = PrinterExtendedErrorStatus.NoError;

            switch (printerState)
            {
                case 0:
                    psStatus = PrinterStatusEnum.Error;
                    break;
                case 3:
                    psStatus = PrinterStatusEnum.Printing;
                    break;
                case 4:
                    psStatus = PrinterStatusEnum.Idle;
                    break;
                case 6:
                    psStatus = PrinterStatusEnum.Waiting;
                    break;
                case 7:
                    psStatus = PrinterStatusEnum.Paused;
                    break;
                case 12:
                    psStatus = PrinterStatusEnum.PS_WARMING_UP;
                    break;
                case 15:
                    psStatus = PrinterStatusEnum.Busy;
                    break;
            }

            if (psStatus == PrinterStatusEnum.Error)
            {
                switch (additionalError)
                {
                    case 0:   // door open
                        psError = PrinterExtendedErrorStatus.CoverOpen;
                        break;
                    case 1: // paper jam
                        psError = PrinterExtendedErrorStatus.PaperJam;
                        break;
                    case 2: // out of paper
                        psError = PrinterExtendedErrorStatus.PaperOut;
                        break;
                    case 4: // absence of cutter
                        psError = PrinterExtendedErrorStatus.PS_ERROR_CUTTER_ABSENCE;
                        break;
                    case 5: // mechanical failure
                        psError = PrinterExtendedErrorStatus.PS_ERROR_MECHANICAL_FAILURE;
                        break;
                    case 6: // lack of RAM
                        psError = PrinterExtendedErrorStatus.PS_ERROR_LACK_OF_MEMORY;
                        break;
                    case 7: // projected wild
                        psError = PrinterExtendedErrorStatus.PS_ERROR_PROJECTED_WILD;
                        break;
                    case 9: // ink empty
                        psError = PrinterExtendedErrorStatus.PS_ERROR_NEED_REFIL;
                        break;
                    case 10: // over heat
                        psError = PrinterExtendedErrorStatus.PS_ERROR_OVER_HEAT;
                        break;
                    case 14: // fan error
                        psError = PrinterExtendedErrorStatus.PS_ERROR_HARDWARE_FAILURE;
                        break;
                    case 16: // cut error
                        psError = PrinterExtendedErrorStatus.PS_ERROR_CUT_MISFIRE;
                        break;
	                case 46:  // temperature error
		                psError = PrinterExtendedErrorStatus.PS_ERROR_CUT_MISFIRE;
		                break;
                    case 20: // maintenance error
                        psError = PrinterExtendedErrorStatus.MaintenanceBoxFull;
                        break;
                    case 21: // wrong media position
                        psError = PrinterExtendedErrorStatus.PS_ERROR_MEDIA_POSITION;
                        break;
                    case 23: // paper loading error
                        psError = PrinterExtendedErrorStatus.PS_ERROR_PAPER_LOADING;
                        break;
                    case 24: // printhead not home error
                        psError = PrinterExtendedErrorStatus.PS_ERROR_PH_NOT_AT_HOME;
                        break;
                    case 26: // white glube error
                        psError = PrinterExtendedErrorStatus.PS_ERROR_WHITE_GLUBE;
                        break;
                    case 30: // cartridges out of order
                        psError = PrinterExtendedErrorStatus.PS_ERROR_CART_ORDER;
                        break;
                    case 34: // paper/media presence error
                    case 45:  // error expiration date cartridge
                        psError = PrinterExtendedErrorStatus.PS_ERROR_MEDIA_PRESENCE;
                        break;
                    case 36: // server error
                        psError = PrinterExtendedErrorStatus.PS_ERROR_SERVER_ERROR;
                        break;
                    case 38: // border setting error
                        psError = PrinterExtendedErrorStatus.PS_ERROR_BORDER_SETTINGS_ERROR;
                        break;
                    case 39: // no profile error
                        psError = PrinterExtendedErrorStatus.PS_ERROR_NO_PROFILE;
                        break;
                    case 40: // duplex error
                        psError = PrinterExtendedErrorStatus.PS_ERROR_DUPLEX_ERROR;
                        break;
                    case 59: // supply end count
                        psError = PrinterExtendedErrorStatus.PS_ERROR_SUPPLY_END_COUNT;
                        break;
                    case 60: // supply near end
                        psError = PrinterExtendedErrorStatus.PS_ERROR_SUPPLY_NEAR_END;
                        break;
                    case 61: // near end ink cartridge bk
                        psError = PrinterExtendedErrorStatus.PS_ERROR_NEAR_END_INK_BK;
                        break;
                    case 62: // near end ink cartridge c
                        psError = PrinterExtendedErrorStatus.PS_ERROR_NEAR_END_INK_C;
                        break;
                    case 66: // ink type error cartridge c
                        psError = PrinterExtendedErrorStatus.PS_ERROR_WRONG_INK_TYPE_C;
                        break;
                    case 67: // ink type error cartridge m
                        psError = PrinterExtendedErrorStatus.PS_ERROR_WRONG_INK_TYPE_M;
                        break;
                    // An unlisted error code maps to NoError. The status is still Error, but the
                    // error switched to carries no specific cause.
                    default: // unknown error
                        psError = PrinterExtendedErrorStatus.NoError;
                        break;
                }
                
                // SwitchToError returns true only for a change, so the trace is written once per
                // new error, not on every poll.
                if (this.SwitchToError(psError))
                {
                    this.Trace(TraceLevels.Error, "new error set: " + psError.ToString());
                }
            }
            else
            {
                this.Trace(TraceLevels.Verbose, "no error, so cleaning up error list...");
                this.ClearAllErrors();
            }

            // The status is stored last, under the lock shared with the PrintStatus getter.
            lock (this._statusLock)
            {
                this._printStatus = psStatus;
            }
        }
        #endregion

        /// <summary>
        /// Hides the base member with the Ex900 type. The as cast yields null if the base holds a
        /// capability object of another type.
        /// </summary>
        protected new Ex900Base.PrinterModelCapabilities Model
        {
            get { return base.Model as Ex900Base.PrinterModelCapabilities; }
        }

        public new Ex900Base.IMediaConfiguration Media
        {
            get { return base.Media as Ex900Base.IMediaConfiguration; }
        }

        public new Ex900Base.JobSettings CurrentJobSettings
        {
            get { return base.CurrentJobSettings as Ex900Base.JobSettings; }
        }

        public new Ex900Base.PrintmodeConfigurationForCaliset CurrentPrintmodeConfigurationForCaliset
        {
            get { return base.CurrentPrintmodeConfigurationForCaliset as Ex900Base.PrintmodeConfigurationForCaliset; }
        }

        /// <summary>
        /// Re-runs detection or empties the device list whenever JobSettings raises
        /// JobSettingsChanged. With the list empty, GetDevice falls back to offering every internal
        /// device.
        /// </summary>
        private void CurrentJobSettings_JobSettingsChanged(object sender, System.EventArgs e)
        {
            if (CurrentJobSettings.AutoDetectMeasureDevice)
            {
                GetMeasurementDeviceType();
            }
            else
            {
                CurrentJobSettings.ClearAvailableMeassureDeviceList();
            }
        }

        /// <summary>
        /// Stopping first makes each Elapsed a single retry. The retry method starts the timer
        /// again only if detection fails once more.
        /// </summary>
        private void _retryTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (null != _retryTimer)
            {
                _retryTimer.Stop();
                RecognizeAndSetMeasurementDeviceAndFilterWithRetry();
            }
        }
        #region IAutomatedPaperFeedAdjustment Members

        /// <summary>
        /// Always true here; derived classes may override it.
        /// </summary>
        virtual public bool SupportAutoPaperFeedAdjustment()
        {
            return true;
        }

        /// <summary>
        /// A calibration name is accepted only when it contains all four fragments, the colour
        /// count being "8c" for is8c and "10c" otherwise. For example, a name containing "QUARORIO
        /// Driver", "10c", "720 x 1440" and "Unidir" passes with is8c false but fails with is8c
        /// true.
        /// </summary>
        virtual public bool IsValidCali(string caliName, bool is8c)
        {
            if (caliName.Contains("QUARORIO Driver") &&
                caliName.Contains((is8c ? "8" : "10") + "c") &&
                caliName.Contains("720 x 1440") &&
                caliName.Contains("Unidir"))
            {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// The default ink domain uses the green and orange names. The second domain is built with
        /// null and is chosen by CurrentChoosenInkColorDomain when the calibration type is not
        /// spectro-proof.
        /// </summary>
        private static IInkColorDomain s_inkColorDomain = InkColorDomainFactory.Create(new string[] { GREEN_STR, ORANGE_STR });
        private static IInkColorDomain s_inkColorDomainHTM = InkColorDomainFactory.Create(null);

        #region PrinterModelCapabilities
        /// <summary>
        /// Model capabilities shared by this family. Derived models supply the paper and print-mode
        /// container and the device constraints. The three catalog views are the same container,
        /// loaded on first access.
        /// </summary>
        public abstract new class PrinterModelCapabilities : EpsonBase.PrinterModelCapabilities
        {
            #region static members

            /// <summary>
            /// Each concrete model decides which container instance is returned, and so whether the
            /// loaded catalog is shared between instances.
            /// </summary>
            protected abstract PaperPrintmodesContainer PaperPrintModeContainer { get; }
            #endregion
            #region implemetation of (new) IPrinterModelCapabilities
            /// <summary>
            /// All three views call LazyLoadPaparPrintmodes, so whichever is touched first triggers
            /// the load from the capabilities server.
            /// </summary>
            public Ex900Base.IPrintmodesQuery AllPrintModes
            {
                get { return LazyLoadPaparPrintmodes(); }
            }

            public Ex900Base.IPaperPrintmodesQuery PaperPrintModes
            {
                get { return LazyLoadPaparPrintmodes(); }
            }

            public Ex900Base.IPaperPrintmodesAdmin PaperPrintModesAdmin
            {
                get { return LazyLoadPaparPrintmodes(); }
            }
            #endregion
            #region implementation of IPrinterModelCapabilities (base class)
            public override bool IsBiDirPrinter()
            {
                return true;
            }

            public override bool HorizBorderlessWithoutVertical
            {
                get { return true; }
            }

            public override IInkColorDomain InkColorDomain
            {
                get { return s_inkColorDomain; }
            }

            public override MeasurementDeviceType PrinterTypeMeasDev
            {
                get { return MeasurementDeviceType.EPX9700; }
            }

            public override IPrinterInternalMeasurementDeviceConstraints MeasureDeviceConstraints
            {
                get { return this.CreateMeasureDeviceConstraints(); }
            }

            public override PreLinType PrinterTypeNeedsPreLinForCalibration
            {
                get { return PreLinType.ICC_XYZ_LAB_PRELIN; }
            }
            #endregion

            #region implementation
            /// <summary>
            /// Loads the container once for this model's printer type and returns it.
            /// </summary>
            private PaperPrintmodesContainer LazyLoadPaparPrintmodes()
            {
                PaperPrintmodesContainer container = PaperPrintModeContainer;
                if (false == container.IsLoaded)
                {
                    container.Load(PrinterTypeID);
                }
                return container;
            }

            abstract protected IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints();
            #endregion

            #region Papers & Underlying PrintModes
            /// <summary>
            /// Holds the catalog in two dictionaries: papers keyed by paper ID, each with its own
            /// print-mode list, and every distinct print mode keyed by mode ID. It exposes them
            /// through separate query and admin interfaces, mostly with explicit implementations.
            /// </summary>
            protected class PaperPrintmodesContainer : Ex900Base.IPaperPrintmodesQuery, Ex900Base.IPaperPrintmodesAdmin, Ex900Base.IPrintmodesQuery
            {
                private IDictionary<Guid, Ex900PaperPrintMode> _content = new Dictionary<Guid, Ex900PaperPrintMode>();
                private IDictionary<Guid, Ex900Printmode> _printmodes = new Dictionary<Guid, Ex900Printmode>();

                public bool IsLoaded
                {
                    get { return _isLoaded; }
                }

                private bool _isLoaded;

                #region public
                /// <summary>
                /// The flag is set before the load runs, so a load that returns an error code or
                /// throws leaves the container empty but marked loaded, and it is not reloaded.
                /// </summary>
                public void Load(Guid printerTypeID)
                {
                    _isLoaded = true;
                    LoadFromCapsServer(printerTypeID);
                }
                #endregion

                #region explicit implementation of IPaperPrintmodesQuery
                // the keys are PaperIDs
                bool Ex900Base.IPaperPrintmodesQuery.ContainsKey(Guid key)
                {
                    return _content.ContainsKey(key);
                }

                bool Ex900Base.IPaperPrintmodesQuery.TryGetValue(Guid key, out Ex900PaperPrintMode value)
                {
                    return _content.TryGetValue(key, out value);
                }

                IEnumerable<Ex900PaperPrintMode> Ex900Base.IPaperPrintmodesQuery.Values
                {
                    get { return _content.Values; }
                }

                Ex900PaperPrintMode Ex900Base.IPaperPrintmodesQuery.this[Guid key]
                {
                    get { return _content[key]; }
                    set { _content[key] = value; }
                }

                Int32 Ex900Base.IPaperPrintmodesQuery.Count
                {
                    get { return _content.Count; }
                }

                IEnumerator<KeyValuePair<Guid, Ex900PaperPrintMode>> Ex900Base.IPaperPrintmodesQuery.GetEnumerator()
                {
                    return _content.GetEnumerator();
                }
                #endregion

                #region explicit implementation of IPaperPrintmodesAdmin
                /// <summary>
                /// Adds a paper, typically a custom one, and throws ArgumentException when the ID
                /// is already present. A paper with no print modes inherits the modes of the paper
                /// stored under genericPaperKey, or every known print mode when that paper is not
                /// present. The fallback list can still be empty when nothing was loaded.
                /// </summary>
                public void Add(Guid key, Ex900PaperPrintMode value)
                {
                    _content.Add(key, value);
                    if (value.PrintModeList.Count == 0)
                    {
                        Ex900PaperPrintMode fallbackWithModes;
                        Guid genericPaperKey = Guid.Parse("3D2AD119-9238-4D65-8427-F4DD53B64E03");
                        if (_content.TryGetValue(genericPaperKey, out fallbackWithModes))
                        {
                            value.PrintModeList.AddRange(fallbackWithModes.PrintModeList);
                        }
                        else
                        {
                            value.PrintModeList.AddRange(_printmodes.Values);
                        }
                    }
                }
                #endregion

                #region explicit implementation of IPrintmodesQuery
                bool Ex900Base.IPrintmodesQuery.TryGetValue(Guid key, out Ex900Printmode value)
                {
                    return this._printmodes.TryGetValue(key, out value);
                }

                Ex900Printmode Ex900Base.IPrintmodesQuery.this[Guid key]
                {
                    get { return this._printmodes[key]; }
                    set { this._printmodes[key] = value; }
                }
                #endregion

                #region protected
                /// <summary>
                /// Queries the capabilities server for all papers and print modes as XML. A
                /// non-negative result replaces the paper dictionary; the print-mode dictionary is
                /// only added to. Each paper keeps its valid print modes in document order, and the
                /// first occurrence of a mode ID is kept in the shared dictionary.
                /// </summary>
                private void LoadFromCapsServer(Guid printerTypeID)
                {
                    QUARORIO.PrinterCapabilities capsCaps = new QUARORIO.PrinterCapabilities();
                    Guid defaultPrintMode = Guid.Empty;
                    string xmlStr = "";

                    if (capsCaps.allPrintModesAndMediaXML(ref xmlStr, printerTypeID) >= 0)
                    {
                        _content.Clear();

                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xmlStr);
                        // The walk starts at the first Paper child and follows siblings, stopping
                        // at the first sibling not named Paper. Papers after such a node are not
                        // read.
                        for (XmlNode node = XmlTool.GetXmlNode(doc.DocumentElement, "Paper"); null != node && node.Name == "Paper"; node = node.NextSibling)
                        {
                            // XmlConvert.ToGuid throws FormatException for a missing or malformed
                            // ID, and a repeated paper ID throws at the Add below, aborting the
                            // load.
                            Guid paperID = System.Xml.XmlConvert.ToGuid(XmlTool.ReadXmlNode(node, "ID"));
                            string paperName = XmlTool.ReadXmlNode(node, "Name");

                            if (Guid.Empty == defaultPrintMode)
                            {
                                defaultPrintMode = paperID;
                            }
                            Ex900PaperPrintMode paper = new Ex900PaperPrintMode(paperID, paperName);
                            for (XmlNode pm_node = XmlTool.GetXmlNode(node, "Print_Mode"); null != pm_node && pm_node.Name == "Print_Mode"; pm_node = pm_node.NextSibling)
                            {
                                Ex900Printmode printMode = new Ex900Printmode(pm_node);
                                if (CheckValidPrintMode(printMode))
                                {
                                    paper.PrintModeList.Add(printMode);
                                    if (false == _printmodes.ContainsKey(printMode.Id))
                                    {
                                        _printmodes.Add(printMode.Id, printMode);
                                    }
                                }
                            }
                            _content.Add(paperID, paper);
                        }
                    }
                    // Dispose is not reached when the load throws.
                    capsCaps.Dispose();
                }

                /// <summary>
                /// Rejects one particular print-mode ID, and only when both of its resolutions are
                /// 1440. That ID at any other resolution, and every other mode, is accepted.
                /// </summary>
                private bool CheckValidPrintMode(Ex900Printmode newPrintMode)
                {
                    if (newPrintMode.Id == new Guid("0bca4413-1d80-41f8-b98c-19d6371bd384") && newPrintMode.ResH == 1440 && newPrintMode.ResV == 1440)
                    {
                        return false;
                    }
                    return true;
                }
                #endregion
            }
            #endregion
        }
        #endregion

        #region InstanceConfigurationForCaliset
        /// <summary>
        /// Instance settings with a single ink set: InkSet always reads 0 and ignores writes, and
        /// GetInks offers one matching item with value 0.
        /// </summary>
        public new class InstanceConfigurationForCaliset: PrinterBase.InstanceConfigurationForCaliset
        {
            [QUARORIODisplay("Ink Set", "Printer Settings", "The type of the inks.", SourceName = "GetInks", Priority = 7, ResourceType = typeof(Localized.Resources.Properties.Resources), DisplayNameSearchValue = "InkSet", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "TypeOfInk")]
            [QUARORIOEnumGroup("HardwareEx")]
            [QUARORIOXmlSerializeProperty(NodeName = "InkSet")]
            public override int InkSet
            {
                get { return 0; }
                set { }
            }

            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection()
                {
                    new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.EpsonUltraChromeHDR_Ink, 0),
                };
            }
        }
        #endregion

        #region MediaConfiguration
        /// <summary>
        /// Media settings that track the current paper as an Ex900PaperPrintMode. Papers unknown to
        /// the model are added to the model's catalog as custom papers, so they get print modes by
        /// fallback.
        /// </summary>
        public new class MediaConfiguration : PrinterBase.MediaConfiguration, Ex900Base.IMediaConfiguration
        {
            #region implementation of Ex900Base.IMediaConfiguration
            public Ex900PaperPrintMode CurrentPaper
            {
                get { return _currentPaper; }
            }
            #endregion

            #region implementation of MediaConfiguration (base class)
            protected Ex900PaperPrintMode _currentPaper = null;

            /// <summary>
            /// Every item's value must be a paper Guid; the unboxing cast throws for any other
            /// type. Unknown papers are registered in the model catalog, which can be shared across
            /// instances.
            /// </summary>
            protected override void CustomizePaperList(QUARORIOPropertyItemCollection paperCollection)
            {
                foreach (QUARORIOPropertyItem quarorioItem in paperCollection)
                {
                    Guid guidItem = (Guid)quarorioItem.ItemValue;
                    if (false == Model.PaperPrintModes.ContainsKey(guidItem))
                    {
                        CreateCustomPaper(guidItem, quarorioItem.DisplayName);
                    }
                }
            }

            /// <summary>
            /// Lists the paper names of every catalog entry, custom papers added earlier included.
            /// </summary>
            protected override List<string> GetNativePrinterPapers()
            {
                List<string> result = new List<string>();
                foreach (var kvp in Model.PaperPrintModes)
                {
                    result.Add(kvp.Value.PaperName);
                }
                return result;
            }

            protected override List<string> GetAssemblyPrinterPapers()
            {
                return GetNativePrinterPapers();
            }

            /// <summary>
            /// Collects ID and name of every catalog paper. Dictionary.Add throws if two entries
            /// share a PaperID.
            /// </summary>
            public override void SaveModelMediaToDb(bool forceAdvancedPaperSettingsUpdate)
            {
                System.Collections.Generic.Dictionary<Guid, string> modelMedia = new Dictionary<Guid,string>();

                foreach (var media in Model.PaperPrintModes.Values)
                {
                    modelMedia.Add(media.PaperID, media.PaperName);
                }

                this.UploadMediasToDb(modelMedia, null, forceAdvancedPaperSettingsUpdate);
            }

            protected new Ex900Base.PrinterModelCapabilities Model
            {
                get { return(this.Environment as IInstanceConfigurationEnvironment).Model as Ex900Base.PrinterModelCapabilities; }
            }

            /// <summary>
            /// The current paper is set before the base handler runs, so handlers raised from there
            /// already see the new CurrentPaper.
            /// </summary>
            override protected void OnPaperChanged(Guid newPaperType)
            {
                this.SetCurrentPaper(newPaperType);
                base.OnPaperChanged(newPaperType);
            }
            #endregion
            #region protected members
            /// <summary>
            /// An empty ID leaves no current paper. An ID missing from the catalog creates a custom
            /// paper named from the paper pool, so CurrentPaper is non-null for any non-empty ID.
            /// </summary>
            private void SetCurrentPaper(Guid paperID)
            {
                _currentPaper = null;
                // TryGetValue sets _currentPaper to null on a miss, and the custom paper then
                // replaces it.
                if(paperID != Guid.Empty && false ==  Model.PaperPrintModes.TryGetValue(paperID, out _currentPaper))
                {
                    _currentPaper = CreateCustomPaper(paperID, this.Environment.PaperPool.GetPaperTypeName(paperID));
                }
            }

            private Ex900PaperPrintMode CreateCustomPaper(Guid id, string name)
            {
                Ex900PaperPrintMode paper = new Ex900PaperPrintMode(id, name);
                this.Model.PaperPrintModesAdmin.Add(id, paper);
                return paper;
            }

            #endregion
        }
        #endregion

        #region PrintmodeConfigurationForCaliset

        /// <summary>
        /// Print-mode settings keyed by paper. _currentPrintModePerPaper records the mode last
        /// chosen for each paper ID, and calibration type, resolution and ink domain are derived
        /// from the entry for the current paper.
        /// </summary>
        public new class PrintmodeConfigurationForCaliset : EpsonBase.PrintmodeConfigurationForCaliset
        {
            #region member
            private System.Collections.Generic.Dictionary<Guid, Ex900Printmode> _currentPrintModePerPaper = new System.Collections.Generic.Dictionary<Guid, Ex900Printmode>();
            #endregion
            #region override
            /// <summary>
            /// Unsubscribing from the old media before the environment changes and subscribing to
            /// the new one keeps exactly one PaperTypeChanged handler on the current media object.
            /// </summary>
            public override void SetEnvironment(IPrintmodeConfigurationEnvironment environment)
            {
                if (this.Environment != null && this.Media != null)
                {
                    this.Media.PaperTypeChanged -= Media_PaperTypeChanged;
                }
                base.SetEnvironment(environment);
                if (this.Environment != null && this.Media != null)
                {
                    this.Media.PaperTypeChanged += Media_PaperTypeChanged;
                }
            }
            #endregion

            #region Basic configuration Implementation
            /// <summary>
            /// The integer print mode is fixed at 0; the selection lives in PrintModeGuid.
            /// </summary>
            public override int PrintMode
            {
                get { return 0; }
                set { }
            }

            public override ColorModes ColorMode
            {
                get { return _color; }
                set
                {
                    _color = value;
                }
            }

            /// <summary>
            /// The second domain is used when a paper is set and its mode does not need
            /// spectro-proof calibration; with no paper, or with spectro-proof, the default green
            /// and orange domain applies.
            /// </summary>
            public override IInkColorDomain CurrentChoosenInkColorDomain
            {
                get { return this.Media.CurrentPaper != null && this.GetRequiredCalibrationType() != CaliType.SpectroProofCali ? s_inkColorDomainHTM : s_inkColorDomain; }
            }

            /// <summary>
            /// Lists the print modes of the current paper for the property editor. Names containing
            /// "QUARORIO" get column 10, others column 1. Names containing "improved" are listed
            /// only when the registry value ImprovedEpsonModes is anything other than "no", in any
            /// case, with "No" used when it is missing. The list is then sorted, and the selection
            /// is moved to the first entry when it is not in the list.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetModes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection modes = new QUARORIOPropertyItemCollection();
                bool improvedEpsonMode = false;
                Ex900Printmode defaultPrintmode = null;

                if (RegTool.ReadRegistryStringCurrentUser("QUARORIO\\ColorProof05", "ImprovedEpsonModes", "No").ToLower(CultureInfo.InvariantCulture).CompareTo("no") != 0)
                {
                    improvedEpsonMode = true;
                }

                if (this.Media.PaperType != Guid.Empty)
                {
                    // A paper that is set but absent from the catalog yields an empty list, and
                    // SetDefaultModeGuid then leaves the selection alone.
                    if (this.Model.PaperPrintModes.ContainsKey(this.Media.PaperType))
                    {
                        int column = 0;
                        foreach (Ex900Printmode printMode in this.Model.PaperPrintModes[this.Media.PaperType].PrintModeList)
                        {
                            if (printMode.Name.Contains("QUARORIO"))
                            {
                                column = 10;
                            }
                            else
                            {
                                column = 1;
                            }

                            if (true == improvedEpsonMode || false == printMode.Name.Contains("improved"))
                            {
                                modes.Add(printMode.Name, printMode.Id, column);
                            }
                        }
                    }
                }
                else
                {
                    // With no paper chosen, a single placeholder item with an empty Guid asks for
                    // a paper first.
                    modes.Add(Localized.Resources.Properties.Resources.PrintMode_PaperFirst, Guid.Empty);
                }
                modes.Sort();

                SetDefaultModeGuid(modes);

                return modes;
            }

            /// <summary>
            /// Sets the unit to dpi and the value from the mode recorded for the current paper.
            /// Dot-gain calibration uses the smaller of the two resolutions, capped at 720; any
            /// other type uses the horizontal resolution. For example, 1440 by 720 with dot-gain
            /// gives 720, 360 by 720 gives 360, and 1440 by 720 without dot-gain gives 1440. With
            /// no paper or no recorded mode the result is 720.
            /// </summary>
            public override void SetResolution(ref QUARORIO.CP.Printer.Resolution resObj)
            {
                // The object cast makes this a reference comparison with null, bypassing any
                // equality operator Resolution may define.
                if ((object)resObj == null)
                {
                    return;
                }

                resObj.Unit = QUARORIO.CP.Printer.ResUnit.dpi;
                if (this.Media.CurrentPaper != null)
                {
                    if (this._currentPrintModePerPaper.ContainsKey(this.Media.CurrentPaper.PaperID))
                    {
                        if (this._currentPrintModePerPaper[this.Media.CurrentPaper.PaperID].CaliType == QUARORIO.CP.Printer.CaliType.SpectroDotGainCali)
                        {
                            resObj.Res = (float)Math.Min(this._currentPrintModePerPaper[this.Media.CurrentPaper.PaperID].ResH, this._currentPrintModePerPaper[this.Media.CurrentPaper.PaperID].ResV);
                            resObj.Res = Math.Min(resObj.Res, 720);
                        }
                        else
                        {
                            resObj.Res = (float)this._currentPrintModePerPaper[this.Media.CurrentPaper.PaperID].ResH;
                        }
                    }
                    else
                    {
                        TraceBase<PrinterBase>.StaticTrace(TraceLevels.Warning, "Internal Error - no print mode for current paper (SetResolution())");
                        resObj.Res = 720;
                    }
                }
                else
                {
                    resObj.Res = 720;
                }
            }

            /// <summary>
            /// Looks up the selected mode in the all-modes dictionary; the indexer throws
            /// KeyNotFoundException for a mode ID missing from it, such as one the load rejected.
            /// </summary>
            public override string GetResolutionString()
            {
                if (this.PrintModeGuid != Guid.Empty)
                {
                    return this.Model.AllPrintModes[this.PrintModeGuid].GetLocalizedResolutionString();
                }

                return String.Empty;
            }

            public override bool IsFormProofAvailable()
            {
                return false;
            }

            /// <summary>
            /// True with the AdvancedPaper licence unless the mode needs dot-gain calibration, or
            /// without it for dummy calibration. Also true with no paper; then the calibration type
            /// defaults to dot-gain, so only the second branch applies.
            /// </summary>
            public override bool IsDotProofAvailable()
            {
                if (this.Environment.ProductInfo.IsLicenseAvailable(Licenses.AdvancedPaper) && this.GetRequiredCalibrationType() != CaliType.SpectroDotGainCali)//Licensed
                {
                    return true;
                }
                else if(this.GetRequiredCalibrationType() == CaliType.DummyCali || this.Media.CurrentPaper == null)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Offers a single colour-mode item with value 0 and, as a side effect of building the
            /// list, sets the colour mode to Colors40.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetColors(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection colors = new QUARORIOPropertyItemCollection();

                colors.Add(Localized.Resources.Properties.Resources.ColMode_10c, 0);
                _color = ColorModes.Colors40;

                return colors;
            }

            /// <summary>
            /// Serialized under PrinterSpecifics as PrintMode, with choices from GetModes.
            /// </summary>
            [QUARORIODisplay("Print Mode", "Printer Settings", "The print mode of the printer.", SourceName = "GetModes", Priority = 8, ShortDescSource = "GetPrintModeDescription", ResourceType = typeof(Localized.Resources.Properties.Resources), DisplayNameSearchValue = "PrintMode", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "PrintModeOfPrinter")]
            [QUARORIOEnumGroup("Settings")]
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "PrintMode")]
            public override Guid PrintModeGuid
            {
                get { return base.PrintModeGuid; }
                set
                {
                    base.PrintModeGuid = value;
                    // Besides storing the value, the setter records it as the mode for the current
                    // paper, or replaces it with the paper's first mode when the paper lacks it.
                    // The recorded entry may therefore differ from the stored Guid.
                    if (this.Media.CurrentPaper != null)
                    {
                        SetCurrentPrintMode(this.Media.CurrentPaper.PaperID, value);
                    }
                }
            }

            /// <summary>
            /// Returns the calibration type of the mode recorded for the current paper. It defaults
            /// to SpectroDotGainCali when there is no paper or nothing has been recorded, the
            /// latter also traced as a warning.
            /// </summary>
            public override CaliType GetRequiredCalibrationType()
            {
                if (this.Media.CurrentPaper != null)
                {
                    if (this._currentPrintModePerPaper.ContainsKey(this.Media.CurrentPaper.PaperID))
                    {
                        return this._currentPrintModePerPaper[this.Media.CurrentPaper.PaperID].CaliType;
                    }
                    else
                    {
                        TraceBase<PrinterBase>.StaticTrace(TraceLevels.Warning, "Internal Error - no print mode for current paper (GetRequiredCalibrationType())");
                    }
                }

                return CaliType.SpectroDotGainCali;
            }

            /// <summary>
            /// Takes the base prefix and removes the first "ink name plus dash" term found, trying
            /// three ink names in turn. The term is the ValueDashValueFormat resource filled with
            /// the ink name and an empty second value. When none is found the prefix is returned
            /// unchanged.
            /// </summary>
            public override string RecommendedCaliSetPrefix()
            {
                string rec = base.RecommendedCaliSetPrefix();
                string term = string.Format(Localized.Resources.Properties.Resources.ValueDashValueFormat, Localized.Resources.Properties.Resources.EpsonUltraChromeHDR_Ink, String.Empty);
                int pos = rec.IndexOf(term);
                if (pos < 0)
                {
                    term = string.Format(Localized.Resources.Properties.Resources.ValueDashValueFormat, Localized.Resources.Properties.Resources.EpsonUltraChromeHDRWhite_Ink, String.Empty);
                    pos = rec.IndexOf(term);
                }
                if (pos < 0)
                {
                    term = string.Format(Localized.Resources.Properties.Resources.ValueDashValueFormat, Localized.Resources.Properties.Resources.EpsonUltraChromeK3_VividMagenta, String.Empty);
                    pos = rec.IndexOf(term);
                }
                TraceBase<PrinterBase>.StaticTraceIf(pos == 0, TraceLevels.Warning, "pos is 0");
                if (pos >= 0)
                {
                    rec = rec.Remove(pos, term.Length);
                }
                return rec;
            }
            #endregion
            #region PCDG changes to PC>>
            protected override QUARORIO.BasicTypes.States.PreLinType RequiredPrelinTypeInternal
            {
                get
                {
                    /* spectro proof: get prelin type from printer type */
                    if (this.GetRequiredCalibrationType() == CaliType.SpectroProofCali)
                        return PreLinType.ICC_XYZ_LAB_PRELIN;

                    /* otherwise no pre lin required */
                    return PreLinType.None;
                }
            } 
            #endregion

            #region protected members
            /// <summary>
            /// Both accessors cast the environment and its model or media with as; each yields null
            /// when the environment is not of the expected interface.
            /// </summary>
            protected new Ex900Base.PrinterModelCapabilities Model
            {
                get { return (this.Environment as IInstanceConfigurationEnvironment).Model as Ex900Base.PrinterModelCapabilities; }
            }

            protected new Ex900Base.IMediaConfiguration Media
            {
                get { return (this.Environment as IPrintmodeConfigurationEnvironment).Media as Ex900Base.IMediaConfiguration; }
            }

            /// <summary>
            /// After a paper change, re-validates the selected mode against the new paper. If
            /// SetCurrentPrintMode falls back to the paper's first mode, the new ID is written
            /// through PrintModeGuid, so the stored selection follows the paper.
            /// </summary>
            private void Media_PaperTypeChanged(object source, EventArgs e)
            {
                if(this.Media.CurrentPaper != null)
                {
                    Guid newID = SetCurrentPrintMode(this.Media.PaperType, this.PrintModeGuid);
                    if (newID != this.PrintModeGuid)
                    {
                        this.PrintModeGuid = newID;
                    }
                }
            }

            /// <summary>
            /// Records a mode for paperID, taken from the current paper's mode list rather than
            /// from paperID itself; callers pass the current paper's ID. The requested mode is
            /// recorded when the list contains it, otherwise the first mode. Returns the mode ID
            /// now in effect. For example, asking for mode B on a paper offering A and C records A
            /// and returns A's ID. When the requested mode is absent, an empty list makes the index
            /// 0 access throw ArgumentOutOfRangeException.
            /// </summary>
            private Guid SetCurrentPrintMode(Guid paperID, Guid origPrintMode)
            {
                bool foundMediaModeCombo = false;
                var newPrintMode = origPrintMode;
                foreach (var mode in this.Media.CurrentPaper.PrintModeList)
                {
                    if (mode.Id == origPrintMode)
                    {
                        foundMediaModeCombo = true;
                        if (this._currentPrintModePerPaper.ContainsKey(paperID))
                        {
                            this._currentPrintModePerPaper[paperID] = mode;
                        }
                        else
                        {
                            this._currentPrintModePerPaper.Add(paperID, mode);
                        }
                        break;
                    }
                }
                if (false == foundMediaModeCombo)
                {
                    if (this._currentPrintModePerPaper.ContainsKey(paperID))
                    {
                        this._currentPrintModePerPaper[paperID] = this.Media.CurrentPaper.PrintModeList[0];
                    }
                    else
                    {
                        this._currentPrintModePerPaper.Add(paperID, this.Media.CurrentPaper.PrintModeList[0]);
                    }
                    newPrintMode = this.Media.CurrentPaper.PrintModeList[0].Id;
                }
                return newPrintMode;
            }

            #endregion

            #region internal functions
            /// <summary>
            /// Leaves the selection alone for an empty list. It takes the first item when nothing
            /// is selected or the selection is not among the items, so after GetModes the selection
            /// is always one of the listed modes. Setting PrintModeGuid here also records the mode
            /// for the current paper.
            /// </summary>
            private void SetDefaultModeGuid(QUARORIOPropertyItemCollection modes)
            {
                if (null == modes || modes.Count <= 0)
                {
                    return;
                }

                if (Guid.Empty == this.PrintModeGuid)
                {
                    this.PrintModeGuid = (Guid)modes[0].ItemValue;
                    return;
                }

                foreach (QUARORIOPropertyItem item in modes)
                {
                    if ((Guid)item.ItemValue == this.PrintModeGuid)
                    {
                        return;
                    }
                }
                this.PrintModeGuid = (Guid)modes[0].ItemValue;
            }
            #endregion
        }
        #endregion

        #region Job settings
        /// <summary>
        /// Job settings holding the selected internal measuring device, its backing, and the
        /// devices offered after detection. JobSettingsChanged is raised only by the
        /// AutoDetectMeasureDevice setter, and only when the value changes.
        /// </summary>
        public new class JobSettings : EpsonBase.JobSettings, IInternalEpsonBaseJobSettings
        {
            /// <summary>
            /// Filled by GetMeasurementDeviceType and cleared before each detection. An empty list
            /// makes GetDevice offer every device.
            /// </summary>
            protected List<QUARORIOPropertyItem> _connectedMeassureDevices = new List<QUARORIOPropertyItem>();
            #region JobSettings Members

            public event EventHandler<EventArgs> JobSettingsChanged;

            /// <summary>
            /// Marked read-only in the editor. The getter always returns false while the setter
            /// stores the value and raises JobSettingsChanged on a change. The stored value is
            /// serialized through AutoDetectMeasureDeviceDeserializator.
            /// </summary>
            [QUARORIODisplay("Automatically detect measuring device", "Printer Settings", "Automatically detect measuring device (disabled by QUARORIO because of performance problems of the hardware)", Priority = 6, ResourceType = typeof(Localized.Resources.Properties.Resources), DisplayNameSearchValue = "PrinterProperties_AutoDetectMeasureDevice_DisplayName", CategoryNameSearchValue = "PrinterSettings", ReadOnly = true, DisplayDescriptionSearchValue = "PrinterProperties_AutoDetectMeasureDevice_DisplayDescription")]
            [QUARORIOEnumGroup("HardwareInternalDevice")]
            public bool AutoDetectMeasureDevice
            {
                get
                {
                    return false;
                }
                set
                {
                    bool newVal = (bool)value;
                    if(_autoDetectMeasureDevice != newVal)
                    {
                        _autoDetectMeasureDevice = newVal;
                        this.OnJobSettingsChanged();
                    }
                }
            }

            /// <summary>
            /// Reads and writes the stored flag directly, without raising JobSettingsChanged, so
            /// loading settings does not trigger detection.
            /// </summary>
            [QUARORIOXmlSerializeProperty(NodePath = "ExpectedMeasurementDevice", NodeName = "AutoDetectMeasureDevice")]
            public bool AutoDetectMeasureDeviceDeserializator
            {
                get
                {
                    return _autoDetectMeasureDevice;
                }
                set
                {
                    _autoDetectMeasureDevice = value;
                }
            }

            /// <summary>
            /// Offers the detected devices when there are any, otherwise all six choices from
            /// NoDevice to the three ILS30 modes. Items are copied into a new collection, so
            /// callers cannot change the stored list through it.
            /// </summary>
            public QUARORIOPropertyItemCollection GetDevice(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();

                if (_connectedMeassureDevices.Count == 0)
                {
                    retVal.Add(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.NoInternalDevice, InternalMeasurementDevices.NoDevice));
                    retVal.Add(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalDevice, InternalMeasurementDevices.D50_White));
                    retVal.Add(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalUVDevice, InternalMeasurementDevices.UV_White));
                    retVal.Add(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalDeviceILS30M0, InternalMeasurementDevices.ILS30_White));
                    retVal.Add(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalDeviceILS30M1, InternalMeasurementDevices.ILS30_D2_White));
                    retVal.Add(new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InternalDeviceILS30M2, InternalMeasurementDevices.ILS30_D50_White));
                }
                else
                {
                    foreach (QUARORIOPropertyItem item in _connectedMeassureDevices)
                    {
                        retVal.Add(item);
                    }
                }

                return retVal;
            }

            [QUARORIODisplay("Measurement Device Backing", "Printer Settings", "Measurement Device Backing.", SourceName = "GetBacking", Priority = 4, ResourceType = typeof(Localized.Resources.Properties.Resources), DisplayNameSearchValue = "MeasurementDeviceBacking", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "MeasurementDeviceBackingDescription")]
            [QUARORIOEnumGroup("HardwareInternalDevice")]
            [QUARORIOXmlSerializeProperty(NodePath = "ExpectedMeasurementDevice", NodeName = "Backing")]
            public InternalMeasurementDeviceBackings MeasurementDeviceBacking
            {
                get
                {
                    return this._measurementDeviceBacking;
                }
                set
                {
                    this._measurementDeviceBacking = value;
                }
            }
            public QUARORIOPropertyItemCollection GetBacking(object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection()
                {
                    new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.MeasurementDevice_BlackBacking, InternalMeasurementDeviceBackings.BlackBacking),
                    new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.MeasurementDevice_WhiteBacking, InternalMeasurementDeviceBackings.WhiteBacking),
                };
            }

            /// <summary>
            /// Serialized under ExpectedMeasurementDevice. The editor gets its choices from
            /// GetDevice, and GetMeasurementDeviceType overwrites the value after each detection.
            /// </summary>
            [QUARORIODisplay("Default Measuring Device", "Printer Settings", "Type of measurementDevice.", SourceName = "GetDevice", Priority = 5, ResourceType = typeof(Localized.Resources.Properties.Resources), DisplayNameSearchValue = "PrinterDialog_PropertyEditorField_DefaultMeasuringDevice", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "MeasurementDeviceDescription")]
            [QUARORIOEnumGroup("InternalMeasurementDevice")]
            [QUARORIOXmlSerializeProperty(NodePath = "ExpectedMeasurementDevice", NodeName = "MeasurementDevice")]
            public InternalMeasurementDevices MeasurementDevice
            {
                get
                {
                    return this._measurementDevice;
                }
                set
                {
                    this._measurementDevice = value;
                }
            }


            /// <summary>
            /// Appends without checking for duplicates; callers clear the list first.
            /// </summary>
            public void AddAvailableMeassureDevice(QUARORIOPropertyItem device)
            {
                _connectedMeassureDevices.Add(device);
            }

            public void ClearAvailableMeassureDeviceList()
            {
                _connectedMeassureDevices.Clear();
            }

            private void OnJobSettingsChanged()
            {
                if (this.JobSettingsChanged != null)
                {
                    this.JobSettingsChanged(this, new EventArgs());
                }
            }

            private bool _autoDetectMeasureDevice;
            /// <summary>
            /// A new settings object starts with D50_White and a white backing until detection or
            /// loaded settings change them.
            /// </summary>
            private InternalMeasurementDevices _measurementDevice = InternalMeasurementDevices.D50_White;
            private InternalMeasurementDeviceBackings _measurementDeviceBacking = InternalMeasurementDeviceBackings.WhiteBacking;

            #endregion
        }
        #endregion

        /// <summary>
        /// Adds the current paper to the base media interface. PrintmodeConfigurationForCaliset
        /// reads its per-paper print modes through this.
        /// </summary>
        public new interface IMediaConfiguration : PrinterBase.IMediaConfiguration
        {
            Ex900PaperPrintMode CurrentPaper { get; }
        }
    }

}
