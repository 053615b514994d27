/*
 * Adapts a printer model's capabilities and its installed driver object to the PrinterBase
 * framework, and runs a 6-second ping loop plus status requests for it. AdapterBase holds the
 * IInstalledPrinter and pushes the printer ID, connection settings and options into it whenever
 * the connection, the connection type, the options or the XML change. Nested configuration classes
 * reach each other through the shared Environment. Media changes re-pick the current paper.
 * Printmode settings follow the paper, and job settings attach every page to the printmode's
 * caliset hardware settings. The FactoryProductVariant attributes pair each base type with the
 * adapter type that CreateProductVariantFor builds for this printer class.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using BasicTools.Logging;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Common.Serialization;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.Interfaces;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Printers.Adapter
{
    /// <summary>
    /// This class represents the assembled capabilities, configuration, control functions of a Printer Instance.
    /// Supports Printer DriverFactory functionallity. Intended to work and work together with base classes of Printers and the QUARORIO-PrnShare Printer Control Driver Library.
    /// </summary>
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(AdapterBase.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(AdapterBase.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.MediaConfiguration), typeof(AdapterBase.MediaConfiguration))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(AdapterBase.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(IAdvancedPaper), typeof(AdapterAdvancedPaper))]
    [FactoryProductVariant(typeof(IAdvancedPaperContainer), typeof(CpAdvancedPaper))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(AdapterBase.JobSettings))]
    [FactoryProductVariant(typeof(IcpPrintJobHwSettings), typeof(CpPrintJobHwSettings))]
    [Prerequisite(typeof (ModelPrerequisite), true)]
    public abstract class AdapterBase : PrinterBase, IInstalledPrinterContainer
    {

        /// <summary>
        /// The second subscription needs the base class to have already created an
        /// AdapterBase.InstanceConfigurationForCaliset; any other type makes the as-cast in
        /// CurrentInstanceConfigurationForCalisetCasted return null, and the += throws.
        /// </summary>
        public AdapterBase()
        {
            ConnectionTypeChanged += ConnectionTypeChangedHandler;
            CurrentInstanceConfigurationForCalisetCasted.OptionsChanged += CurrentInstanceConfigurationForCalisetCasted_OptionsChanged;
        }

        ~AdapterBase()
        {
        }

        #region PRINTER STATUSSES

        /// <summary>
        /// Runs only when the queue reports Offline. Each status request is signalled first, then
        /// stopped, so none keeps waiting for a status that will not arrive.
        /// </summary>
        protected override void StatusUpdated()
        {
            if (PrinterStatus == QueueStatus.Offline)
            {
                // Stop listen on new status
                foreach (StatusRequestBase statusRequest in InfoRequestList)
                {
                    statusRequest.Signal();
                }
                StopStatusServices();
            }
        }

        /// <summary>
        /// Maps the bidirectional status to an online status: Available gives OnLine,
        /// PrnInfoStatusWarning gives the warning value, and every other status, including unknown
        /// ones, gives PrnInfoStatusError.
        /// </summary>
        public override BiDirInfoOnlineStatus GetOnLineStatus()
        {
            BiDirInfoOnlineStatus retStatus            = BiDirInfoOnlineStatus.PrnInfoStatusError;
            BiDirInfoStatus       printerCurrentStatus = GetStatus();

            switch ( printerCurrentStatus )
            {
                case BiDirInfoStatus.Available:
                    retStatus = BiDirInfoOnlineStatus.OnLine;
                    break;

                case BiDirInfoStatus.PrnInfoStatusWarning:
                    retStatus = BiDirInfoOnlineStatus.PrnInfoStatusWarning;
                    break;

                default:
                    retStatus = BiDirInfoOnlineStatus.PrnInfoStatusError;
                    break;

            }
            return retStatus;
        }

        #endregion

        /// <summary>
        /// An empty paper size sets BackRoll and returns without calling UpdatePaperSize. Otherwise
        /// a roll size selects BackRoll and any other size selects PaperTray1, and only then does
        /// the UpdatePaperSize hook run.
        /// </summary>
        protected void Media_PaperSizeChanged(object sender, EventArgs e)
        {
            if (Media.PaperSize == Guid.Empty)
            {
                CurrentJobSettings.PaperPath = PaperPath.BackRoll;
                return;
            }

            if (PaperPool.IsPaperSizeRoll(Media.PaperSize))
                CurrentJobSettings.PaperPath = PaperPath.BackRoll;
            else
                CurrentJobSettings.PaperPath = PaperPath.PaperTray1;

            UpdatePaperSize();
        }

        /// <summary>
        /// Empty hook that subclasses override to react after Media_PaperSizeChanged has set the
        /// paper path.
        /// </summary>
        protected virtual void UpdatePaperSize() { }

        #region IInstalledPrinterContainer Members

        public IInstalledPrinter InstalledPrinter
        {
            get { return _installedPrinter; }
        }

        #endregion

        #region PrinterId and RedundantInfo

        /// <summary>
        /// Setting the ID also copies it into the installed printer through UpdateRedundantInfo, so
        /// the driver object keeps the same ID as this instance.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "ID")]
        public override Guid PrinterID
        {
            get { return base.PrinterID; }
            set
            {
                base.PrinterID = value;
                UpdateRedundantInfo();
            }
        }

        #endregion

        public override PrinterInitStatus InitStatus
        {
            get
            {
                return base.InitStatus;
            }
            // Reconnects only on a real change away from Suspended. For example, Suspended to any
            // other status calls ReConnectPrinter, while Suspended to Suspended, or any change
            // between other statuses, does not.
            set
            {
                bool wasSuspended = base.InitStatus != value 
                                    && (base.InitStatus == PrinterInitStatus.Suspended);

                // The old status is read before this assignment; after it, the Suspended test
                // would see the new value.
                base.InitStatus = value;

                if (wasSuspended)
                {
                    ReConnectPrinter();
                }
            }
        }

        /// <summary>
        /// Disposes the ping timer under the same lock that UpdatePingStatus uses, and sets the
        /// field to null. A callback that is already running then sees null and does not restart
        /// the timer.
        /// </summary>
        public override void DisposeStatusAndInkUpdateTimer()
        {
            lock (_pingStatusLock)
            {
                if (_pingStatusTimer != null)
                {
                    _pingStatusTimer.Dispose();
                    _pingStatusTimer = null;
                }
            }

            base.DisposeStatusAndInkUpdateTimer();
        }

        public override void CopyData(PrinterBase from)
        {
            base.CopyData(from);
        }

        #region EXCHANGABLE FeatureSet

        /// <summary>
        /// Builds the list once and caches it in _conList. If the model is null, the list stays
        /// null and the next call tries again. Candidates are checked in the order spooler, TCP/IP,
        /// USB, and each one the model supports is added and made current. The last one added wins,
        /// so a model supporting all three ends with USB current. Every candidate gets the
        /// ConnectionChanged handler, whether or not it is added.
        /// </summary>
        public override List<IPrinterConnectionBase> GetConnectionList()
        {
            if (_conList != null)
            {
                return _conList;
            }

            IPrinterModel pm = Model.PrinterModel;
            if (pm != null)
            {
                _conList = new List<IPrinterConnectionBase>();
                PrinterSpoolerConnection spoolerConnection = new PrinterSpoolerConnection();
                PrinterTcpipConnection tcpipConnection = new PrinterTcpipConnection();
                PrinterUSBConnection usbConnection =CreateUsbConnectonClass();
                spoolerConnection.ConnectionChanged += ConnectionChangedHandler;
                tcpipConnection.ConnectionChanged += ConnectionChangedHandler;
                usbConnection.ConnectionChanged += ConnectionChangedHandler;

                if (Array.IndexOf(pm.SupportedConnections, ConnectionFactory.SpoolerConnection) != -1)
                {
                    _conList.Add(_currentConnection = spoolerConnection);
                }

                if (Array.IndexOf(pm.SupportedConnections, ConnectionFactory.TcpConnection) != -1)
                {
                    _conList.Add(_currentConnection = tcpipConnection);
                }

                if (Array.IndexOf(pm.SupportedConnections, ConnectionFactory.UsbConnection) != -1)
                {
                    _conList.Add(_currentConnection = usbConnection);
                }
            }
            return _conList;
        }

        /// <summary>
        /// Factory hook for the USB connection object that GetConnectionList uses; subclasses
        /// override it to supply another PrinterUSBConnection type.
        /// </summary>
        protected virtual PrinterUSBConnection CreateUsbConnectonClass()
        {
            return new PrinterUSBConnectionEpsonHP();
        }

        #endregion

        /// <summary>
        /// Returns true only when the maintenance list exists and holds at least one entry; both
        /// null and an empty list give false.
        /// </summary>
        public override bool IsMaintenanceSupported()
        {
            if ((_maintenanceList != null) && (_maintenanceList.Count > 0))
            {
                return true;
            }

            return false;
        }

        #region CURRENT FEATURE SET
        /// <summary>
        /// Shared by StatusUpdated, StopStatusServices and StartStatusServices, which loop over it
        /// without a null check, so it must be assigned before those run.
        /// </summary>
        public virtual List<StatusRequestBase> InfoRequestList
        {
            get { return _infoRequestList; }
            set { _infoRequestList = value; }
        }

        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            get { return _maintenanceList; }
            set { _maintenanceList = value; }
        }


        /// <summary>
        /// While the flag is set, ConnectionChangedHandler and ConnectionTypeChangedHandler skip
        /// recreating the installed printer, because base.SetXML fires those events as it assigns
        /// properties. The finally block clears the flag even when deserialization throws. After
        /// loading, the printer reconnects unless it is Suspended.
        /// </summary>
        public override bool SetXML(string objectXML)
        {
            //Prevent recursion.
            _isDeserializationActive = true;
            try
            {
                bool ret = base.SetXML(objectXML);
                if (InitStatus != PrinterInitStatus.Suspended)
                {
                    ReConnectPrinter();
                }
                return ret;
            }
            finally
            {
                _isDeserializationActive = false;
            }
        }

        #endregion

        #region QUARORIO.PrnService integration (!!!)

        protected override string ResponsibleService
        {
            get
            { return "QUARORIO.PrnService/Default"; }
        }

        #endregion

        #region INTERNALS

        /// <summary>
        /// Guards every access to _pingStatusTimer, because the timer callback runs on a
        /// thread-pool thread while dispose and restart run on the caller's thread.
        /// </summary>
        protected object _pingStatusLock = new object();

        /// <summary>
        /// Field initializer: each instance takes the shared static counter's current value, and
        /// the counter is then incremented, so the first instance gets 0 and the next gets 1.
        /// </summary>
        private int _instanceNo = __instanceCounter++;
        /// <summary>
        /// Timer period in milliseconds, so 6000 is one ping check every 6 seconds.
        /// </summary>
        private const int UpdatePingTime = 6000;

        protected List<IPrinterConnectionBase> _conList;
        protected IInstalledPrinter _installedPrinter;
        protected List<PrinterMaintenanceBase> _maintenanceList;
        protected List<StatusRequestBase> _infoRequestList;
        private bool _isDeserializationActive;
        private Timer _pingStatusTimer;
        private static int __instanceCounter;

        /// <summary>
        /// The steps run in a fixed order: stop the status requests, re-initialise the installed
        /// driver object if there is one, restart the ping timer at once, then start the status
        /// requests again on the fresh state.
        /// </summary>
        protected virtual void ReConnectPrinter()
        {
            StopStatusServices();

            if (_installedPrinter != null)
            {
                _installedPrinter.Init();
            }

            RestartPingStatusTimer();
            StartStatusServices();
        }

        #region Makros

        /// <summary>
        /// Returns null when there is no installed printer or no current connection. The installed
        /// printer's existing settings object is reused when its type matches the current
        /// connection; otherwise a new one of the matching type is created. The current
        /// connection's values are then copied into it in both cases.
        /// </summary>
        protected IConnectionSettings MakeConnectionSettings()
        {
            if (_installedPrinter == null || CurrentConnection == null)
                return null;

            IConnectionSettings csi = _installedPrinter.ConnectionSettings;
            if (csi == null || !ConnectionTypeMap.IsMatchingType(CurrentConnection, csi))
                csi = ConnectionTypeMap.CreateConnectionSettings(CurrentConnection);

            ConnectionTypeMap.CopyConnectionSettings(CurrentConnection, csi);
            return csi;
        }

        #endregion

        /// <summary>
        /// Calls Stop on each status request; it is used before reconnecting, when the printer goes
        /// offline, and on Dispose.
        /// </summary>
        private void StopStatusServices()
        {
            foreach (StatusRequestBase statusRequest in InfoRequestList)
            {
                statusRequest.Stop();
            }
        }

        private void StartStatusServices()
        {
            foreach (StatusRequestBase statusRequest in InfoRequestList)
            {
                statusRequest.StartRequest();
            }
        }

        /// <summary>
        /// Raised from InstanceConfigurationForCaliset.OnOptionsChanged after the configured
        /// printer's options are updated, so the options read here are already the new ones.
        /// </summary>
        private void CurrentInstanceConfigurationForCalisetCasted_OptionsChanged(object sender, EventArgs e)
        {
            if (InstalledPrinter != null)
            {
                InstalledPrinter.Options = CurrentInstanceConfigurationForCalisetCasted.ConfiguredPrinter.Options;
            }
        }

        #region TIMER     

        /// <summary>
        /// A due time of 0 makes the first check run at once. An existing timer is rescheduled
        /// instead of being replaced.
        /// </summary>
        private void RestartPingStatusTimer()
        {
            lock (_pingStatusLock)
            {
                if (_pingStatusTimer == null)
                {
                    _pingStatusTimer = new Timer(UpdatePingStatus, null, 0, UpdatePingTime);
                }
                else
                {
                    _pingStatusTimer.Change(0, UpdatePingTime);
                }
            }
        }

        /// <summary>
        /// The timer is paused while the check runs, so a slow CheckBiDiConnectionConditions is
        /// never overlapped by the next tick. After the check, the timer is re-armed with a full
        /// 6-second wait. Each step re-checks for null under the lock, because
        /// DisposeStatusAndInkUpdateTimer may clear the field in between. Only
        /// NullReferenceException is caught and logged; other exception types are not caught here.
        /// </summary>
        private void UpdatePingStatus(object state)
        {
            try
            {
                // Thread-pool threads are reused, so the name is set only when it is still null,
                // since a name that is already set cannot be changed again.
                if (Thread.CurrentThread.Name == null)
                    Thread.CurrentThread.Name = "PingStatusThread";

                lock (_pingStatusLock)
                {
                    if (_pingStatusTimer != null) 
                        { _pingStatusTimer.Change(Timeout.Infinite, Timeout.Infinite); }
                }

                CheckBiDiConnectionConditions(true);

                lock (_pingStatusLock)
                {
                    if (_pingStatusTimer != null)
                    { _pingStatusTimer.Change(UpdatePingTime, UpdatePingTime); }
                }
            }
            catch (NullReferenceException ex)
            {
                Logging.LogException(ex);
            }
        }

        #endregion

        private void ConnectionChangedHandler(object sender, EventArgs e)
        {
            // An empty string passed to CreateInstalledPrinter keeps an existing instance and
            // creates one only if there is none. UpdateRedundantInfo then pushes settings for the
            // new connection into it.
            if (_isDeserializationActive == false)
            {
                //Reset the InstalledPrinter because the wrong settings type might be used.
                CreateInstalledPrinter(String.Empty);
                UpdateRedundantInfo();
            }
        }

        /// <summary>
        /// Same handling as ConnectionChangedHandler, but for a change of connection type: during
        /// SetXML nothing happens, and otherwise the instance is created if missing and its
        /// redundant info is refreshed.
        /// </summary>
        private void ConnectionTypeChangedHandler(object sender, EventArgs e)
        {
            if (_isDeserializationActive == false)
            {
                //Reset the InstalledPrinter because the other driver might support a different connection type.
                CreateInstalledPrinter(String.Empty);
                UpdateRedundantInfo();
            }
        }

        /// <summary>
        /// Two paths. With empty XML, a driver is created from the model's type ID only if none
        /// exists. With XML, the instance is deserialized and kept only if it is assignable to the
        /// driver type registered for the model. The previous instance is then disposed, and a
        /// rejected or unreadable instance is replaced by a fresh one from DriverFactory.
        /// </summary>
        private void CreateInstalledPrinter(String installedPrinterXml)
        {
            if (String.IsNullOrEmpty(installedPrinterXml))
            {
                //Default behaviour: create new if there is none.
                _installedPrinter ??= DriverFactory.CreateByGuid(Model.PrinterTypeID);
            }
            else
            {
                //Read the printer from XML and get rid of the old one.
                InterfaceSerializerOfIInstalledPrinter z =
                    Helper.XmlFragment2Object<InterfaceSerializerOfIInstalledPrinter>(installedPrinterXml);
                // A null wrapper or a null node both lead to the fresh-instance path below.
                IInstalledPrinter ip = z == null ? null : z.Node;
                if (ip != null && !DriverFactory.GetTypeByGuid(Model.PrinterTypeID)
                        .IsAssignableFrom(ip.GetType()))
                {
                    ip = null;
                }
                if (_installedPrinter != null)
                {
                    _installedPrinter.Dispose();
                    _installedPrinter = null;
                }
                if (ip == null)
                {
                    ip = DriverFactory.CreateByGuid(Model.PrinterTypeID);
                }
                _installedPrinter = ip;
            }
        }
        

        #region Helper
        /// <summary>
        /// Copies this instance's printer ID, freshly built connection settings and configured
        /// options into the installed driver object, so it matches the adapter; it does nothing
        /// when there is no driver object.
        /// </summary>
        private void UpdateRedundantInfo()
        {
            if ( _installedPrinter != null )
            {
                _installedPrinter.PrinterID          = base.PrinterID;
                _installedPrinter.ConnectionSettings = this.MakeConnectionSettings();
                _installedPrinter.Options            = this.CurrentInstanceConfigurationForCalisetCasted.ConfiguredPrinter.Options;
            }
        }
        #endregion

        #region QUARORIOXmlSerialize overrides and extras

        /// <summary>
        /// Getter wraps the current driver object in its interface serializer. The setter replaces
        /// or creates the driver and then refreshes its redundant info, which reads
        /// CurrentConnection and the configured options, so those must already be readable when
        /// this runs.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra", NodeName = "InterfaceSerializerOfIInstalledPrinter", IsSubXML = true, DeserializationOrder = 1000)]
        public string XmlInstalledPrinter
        {
            get { return Helper.Object2XmlFragment(new InterfaceSerializerOfIInstalledPrinter(_installedPrinter)); }
            set
            {
                CreateInstalledPrinter(value);
                UpdateRedundantInfo();
            }
        }

        #endregion

        #endregion

        #region CURRENT CONFIGURATIONS
        /// <summary>
        /// The as-casts here and in the next properties return null when the base object is not the
        /// adapter variant named in the FactoryProductVariant attributes.
        /// </summary>
        protected PrinterModelCapabilities Model
        {
            get { return base.Model as PrinterModelCapabilities; }
        }

        public InstanceConfigurationForCaliset CurrentInstanceConfigurationForCalisetCasted
        {
            get { return base.CurrentInstanceConfigurationForCaliset as InstanceConfigurationForCaliset; }
        }

        public IMediaConfiguration Media
        {
            get { return base.Media as IMediaConfiguration; }
        }

        public PrintmodeConfigurationForCaliset CurrentPrintmodeConfigurationForCalisetCasted
        {
            get { return base.CurrentPrintmodeConfigurationForCaliset as PrintmodeConfigurationForCaliset; }
        }
        #endregion

        #region Instance Dispose
        /// <summary>
        /// Release of acquired ressources and sequencial shutdown of this printer instance.
        /// </summary>
        public override void Dispose()
        {
            // Status requests are stopped only when the printer is not Suspended; base.Dispose
            // runs in every case.
            if (!(InitStatus == PrinterInitStatus.Suspended))
            {
                StopStatusServices();
            }
            base.Dispose();
        }
        #endregion

        #region Prerequisite
        /// <summary>
        /// Resolves the printer model for a printer class once, from its QUARORIOIdAttribute, and
        /// PrinterModelCapabilities.PrinterModel reads it back through
        /// PrerequisiteAttribute.GetPrerequisiteFor.
        /// </summary>
        private class ModelPrerequisite : IPrerequisite
        {
            private Guid _printerTypeID;
            private IPrinterModel _model;
            

            public IPrinterModel Model
            {
                get { return _model; }
            }

            /// <summary>
            /// Resolves the model from the QUARORIOIdAttribute of the target type. A missing
            /// attribute throws InvalidOperationException, and an unknown model id throws with the
            /// id in the message.
            /// </summary>
            public void Init(PrerequisiteAttribute declaration, Type target)
            {
                // The ID lookup must succeed before the model lookup; Init leaves no partly set
                // state, because any failure throws.
                _printerTypeID = GetPrinterTypeId(target);
                _model = DriverFactory.ModelByGuid(_printerTypeID);

                if (_model == null)
                    throw new NullReferenceException("Printer Model " + _printerTypeID.ToString() + " not found");
            }

            /// <summary>
            /// Throws InvalidOperationException when the attribute is missing or of another type;
            /// the pattern match also binds id for the return.
            /// </summary>
            private static Guid GetPrinterTypeId(Type t)
            {
                QUARORIOAttribute gmga = QUARORIOAttribute.GetQUARORIOAttributeForType(t, typeof(QUARORIOIdAttribute));
                if (gmga == null || gmga is not QUARORIOIdAttribute id)
                    throw new InvalidOperationException();

                return id.Id;
            }
        }
        #endregion

        #region Class: PrinterModelCapabilities
        /// <summary>
        /// Model-level capabilities: the model is resolved lazily from the prerequisite of
        /// PrinterClassType, and papers are looked up in the model's printing capabilities without
        /// instance options.
        /// </summary>
        public class PrinterModelCapabilities : PrinterBase.PrinterModelCapabilities
        {
            private IPrinterModel _model;
            public IPrinterModel PrinterModel
            {
                get
                {
                    // Cached after the first successful lookup; a null result is looked up again
                    // on the next access.
                    if (_model == null)
                        _model = PrerequisiteAttribute.GetPrerequisiteFor<ModelPrerequisite>(PrinterClassType).Model;
                    return _model;
                }
            }

            public override bool IsBiDirPrinter()
            {
                return true;
            }


            /// <summary>
            /// Uses the first supported connection and null options, so the model needs at least
            /// one supported connection. It returns null when no model is resolved.
            /// </summary>
            protected ICapPrinting GetPrintingCapabilitiesWithFallback()
            {
                ICapPrinting ret = null;
                if (PrinterModel != null)
                    ret = PrinterModel.GetPrintingCapabilities(PrinterModel.SupportedConnections[0], null);

                return ret;
            }

            public ICapPaper GetLocalPaperById(Guid mediaId)
            {
                ICapPaper ret = null;
                // An empty mediaId returns null without searching. Otherwise the first paper whose
                // Id matches is returned, or null if none matches.
                ICapPaper[] paper = GetPrintingCapabilitiesWithFallback().Papers;
                //Priority: first try by Guid
                if ((ret == null) && mediaId != Guid.Empty)
                    ret = Array.Find(paper, p => p.Id == mediaId);

                return ret;
            }

            /// <summary>
            /// Returns null when no capabilities are available or no paper name equals commonName
            /// exactly; the comparison is ordinal and case-sensitive.
            /// </summary>
            public ICapPaper GetLocalPaperByName(string commonName)
            {
                ICapPrinting a = GetPrintingCapabilitiesWithFallback();
                return a != null ? Array.Find(a.Papers, p => p.Name == commonName) : null;
            }

            /// <summary>
            /// Builds an advanced-paper frontend for the type and fills it from the local paper
            /// with the same ID; it requires advanced paper support, because ret is otherwise null.
            /// </summary>
            public IcpAdvancedPaperUiFrontend GetDefaultPaperSettings(Guid paperType)
            {
                AdapterAdvancedPaper ret = CreateAdvancedPaperUiFrontend(paperType) as AdapterAdvancedPaper;
                ICapPaper p = GetLocalPaperById(paperType);
                ret.CopyData(p);
                return ret;
            }

            /// <summary>
            /// All three overloads return null when advanced paper is unsupported. Otherwise they
            /// build the IAdvancedPaper variant registered for the printer class, which the
            /// attributes map to AdapterAdvancedPaper, and the as-cast yields null for any other
            /// type.
            /// </summary>
            public override AdvancedPaperBase CreateAdvancedPaperUiFrontend(Guid paperType)
            {
                if (IsAdvancedPaperSupported() == false)
                    return null;

                return FactoryProductVariantAttribute.CreateProductVariantFor<IAdvancedPaper>(PrinterClassType, paperType) as AdapterAdvancedPaper;
            }

            public override AdvancedPaperBase CreateAdvancedPaperUiFrontend(Guid paperType, AdvancedPaperBase orig)
            {
                if (IsAdvancedPaperSupported() == false)
                    return null;

                return FactoryProductVariantAttribute.CreateProductVariantFor<IAdvancedPaper>(PrinterClassType, paperType, orig) as AdapterAdvancedPaper;
            }

            public override AdvancedPaperBase CreateAdvancedPaperUiFrontend(Guid paperType, IAdvancedPaperContainer orig)
            {
                if (IsAdvancedPaperSupported() == false)
                    return null;

                return FactoryProductVariantAttribute.CreateProductVariantFor<IAdvancedPaper>(PrinterClassType, paperType, orig) as AdapterAdvancedPaper;
            }
        }
        #endregion

        #region Class: InstanceConfigurationForCaliset
        /// <summary>
        /// Instance-level configuration: it owns the lazily built ConfiguredPrinter and applies the
        /// instance's options when capabilities are queried.
        /// </summary>
        public class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
        {
            private ConfiguredPrinter _configuredPrinter;


            [QUARORIODisplay("Ink Set", "Printer Settings", "The type of the inks.", SourceName = "GetInks", Priority = 6
                , ResourceType = typeof(Resources), DisplayNameSearchValue = "InkSet", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "TypeOfInk")]
            [QUARORIOEnumGroup("HardwareEx")]
            [QUARORIOXmlSerializeProperty(NodeName = "InkSet")]
            public override int InkSet
            {
                get { return 0; }
                set
                {
                }
            }

            /// <summary>
            /// Null here; subclasses supply their options, which reach both
            /// GetPrintingCapabilitiesWithFallback and ConfiguredPrinter.
            /// </summary>
            protected virtual IEnumerable<ICapOption> Options
            {
                get
                { return null; }
            }

            public event EventHandler OptionsChanged;

            /// <summary>
            /// Differs from the model-level method only in passing this instance's Options; it
            /// still uses the first supported connection and returns null without a model.
            /// </summary>
            public ICapPrinting GetPrintingCapabilitiesWithFallback()
            {
                ICapPrinting ret = null;
                if (Model.PrinterModel != null)
                    ret = Model.PrinterModel.GetPrintingCapabilities(Model.PrinterModel.SupportedConnections[0], Options);

                return ret;
            }

            public IConfiguredPrinter ConfiguredPrinter
            {
                get
                {
                    // Created on first access from the model and the current Options; afterwards
                    // only OnOptionsChanged updates its options.
                    _configuredPrinter ??= new ConfiguredPrinter(Model.PrinterModel, Options);
                    return _configuredPrinter;
                }
            }

            protected AdapterBase.PrinterModelCapabilities Model
            {
                get { return Environment.Model as AdapterBase.PrinterModelCapabilities; }
            }

            #region IPrinterConfigurationEnvironment Members

            /// <summary>
            /// Subclasses call this after changing their options. The configured printer is updated
            /// first, if it exists, and only then is OptionsChanged raised, so subscribers such as
            /// AdapterBase read the new options from it.
            /// </summary>
            protected void OnOptionsChanged()
            {
                if (_configuredPrinter != null) 
                    _configuredPrinter.Options = Options;
                OptionsChanged?.Invoke(this, EventArgs.Empty);
            }
            #endregion
        }
        #endregion

        public interface IMediaConfiguration : PrinterBase.IMediaConfiguration
        {
            ICapPaper CurrentPaper { get; }
            ICapPaper[] GetPapersWithFallback();
        }
        #region Class: MediaConfiguration
        /// <summary>
        /// Tracks the printer paper that matches the selected database paper type and lists the
        /// printer's native papers.
        /// </summary>
        public class MediaConfiguration : PrinterBase.MediaConfiguration, IMediaConfiguration
        {
            /// <summary>
            /// CurrentPaper is set only by SyncPaperTypeWithFallback, so this works only after a
            /// paper change has run that sync.
            /// </summary>
            public override string GetParentPaperName()
            {
                return CurrentPaper.Name;
            }

            public ICapPaper CurrentPaper { get; protected set; }

            /// <summary>
            /// Needs the instance configuration to return capabilities; papers come from the first
            /// supported connection with the instance options.
            /// </summary>
            public ICapPaper[] GetPapersWithFallback()
            {
                return InstanceConfiguration.GetPrintingCapabilitiesWithFallback().Papers;
            }

            /// <summary>
            /// The paper is synchronised before the base handler runs, so CurrentPaper and
            /// PaperType are already updated when base handlers see the change.
            /// </summary>
            protected override void OnPaperChanged(Guid newPaperType)
            {
                SyncPaperTypeWithFallback();
                base.OnPaperChanged(newPaperType);
            }

            /// <summary>
            /// Returns the names of the printer's capability papers in their order, or an empty
            /// list when there are none.
            /// </summary>
            protected override List<string> GetNativePrinterPapers()
            {
                ICapPaper[] papers = this.InstanceConfiguration.GetPrintingCapabilitiesWithFallback().Papers;
                List<string> retv = new List<string>();

                if ( papers != null )
                {
                    foreach ( ICapPaper p in papers )
                    {
                        retv.Add( p.Name );
                    }
                }
                return retv;
            }

            /// <summary>
            /// Assembly papers are the same list as the native papers for this adapter.
            /// </summary>
            protected override List<string> GetAssemblyPrinterPapers()
            {
                return GetNativePrinterPapers();
            }

            /// <summary>
            /// Delegates to SyncPrinterAndDbMedias; the dictionary of ignored papers stays local to
            /// this call.
            /// </summary>
            public override void SaveModelMediaToDb(bool forceAdvancedPaperSettingsUpdate)
            {
                Dictionary<MediaMgtResult, List<string>> ignoredPapers = null;
                SyncPrinterAndDbMedias(ref ignoredPapers);
            }

            public override bool IsPaperTypeSupported(Guid paperTypeId)
            {
                // Lookup order: first the database paper's original name among the printer's
                // papers, then the parent paper recorded in the instance's advanced paper
                // settings. Either match makes the type supported.
                bool ret = false;
                //We always ask the Printer Instances' assigned Paper DB if this paper has an original name!

                Guid selectedBaseCap = Guid.Empty;

                // first we check the printer instance print mode
                if ((Environment.PrinterPaperPool != null) && Environment.Model.IsAdvancedPaperSupported())
                {
                    Guid typeID = Environment.Model.PrinterTypeID;
                    Guid printerID = Environment.PrinterID;

                    IPrinterPaper printerInstancePaper = Environment.PrinterPaperPool.GetPrinterInstancePaper(paperTypeId, typeID, printerID);

                    // A parent paper is taken only when the instance paper's advanced settings are
                    // an AdapterAdvancedPaper; otherwise selectedBaseCap stays empty and the ID
                    // lookup below returns null.
                    if ((printerInstancePaper != null) && (printerInstancePaper.AdvancedSettings is AdapterAdvancedPaper paperUi))
                    {
                        selectedBaseCap = (paperUi).ParentPaper;
                    }
                }
                else
                {
                    // This trace fires only when the printer paper pool is missing; if the pool
                    // exists but advanced paper is unsupported, the branch runs and logs nothing.
                    Logging.TraceIf(Environment.PrinterPaperPool == null, "Printer", TraceLevels.Error, "Environment not initialized correctly.");
                }


                // Requires the paper pool to know paperTypeId, because p is used without a null
                // check.
                QUARORIO.CPTypes.PaperSettings.PaperTypeClass p = Environment.PaperPool.GetPaperType(paperTypeId);
                ICapPaper paper = Model.GetLocalPaperByName(p.OrgPaperName);
                if (paper == null)
                    paper = Model.GetLocalPaperById(selectedBaseCap);

                if (paper != null)
                {
                    ret = true;
                }
                return ret;
            }


            #region Dispatching
            /// <summary>
            /// Finds the printer paper for the selected type: by original name, then by
            /// advanced-settings parent, and finally the first capability paper whose name exists
            /// as a database paper type. For example, if the selected type's original name and
            /// parent paper are both unknown, and the first printer paper whose name is in the pool
            /// is "Glossy", then CurrentPaper becomes that paper and PaperType becomes Glossy's ID.
            /// </summary>
            private void SyncPaperTypeWithFallback()
            {
                Guid selectedPaperType = PaperType;
                Guid selectedBaseCap = Guid.Empty;

                // first we check the printer instance print mode
                if ((Environment.PrinterPaperPool != null) && Environment.Model.IsAdvancedPaperSupported())
                {
                    Guid typeID = Environment.Model.PrinterTypeID;
                    Guid printerID = Environment.PrinterID;

                    IPrinterPaper printerInstancePaper = Environment.PrinterPaperPool.GetPrinterInstancePaper(PaperType, typeID, printerID);

                    if ((printerInstancePaper != null) && (printerInstancePaper.AdvancedSettings is AdapterAdvancedPaper paperUi))
                    {
                        selectedBaseCap = (paperUi).ParentPaper;
                    }
                }
                else
                {
                    Logging.TraceIf(Environment.PrinterPaperPool == null, "Printer", TraceLevels.Error, "Environment not initialized correctly.");
                }

                // we ask the Printer Instances' assigned PaperPool if this paper has an native representation!
                string n = Environment.PaperPool.GetPaperType(selectedPaperType).OrgPaperName;
                // A name match wins over the parent paper; the parent paper is tried only when no
                // printer paper has the original name.
                ICapPaper p = Model.GetLocalPaperByName(n);
                if (p == null)
                    p = Model.GetLocalPaperById(selectedBaseCap);

                if (p == null)
                {
                    //try fallbacks

                    //foreach paper available from printer
                    foreach (ICapPaper item in InstanceConfiguration.GetPrintingCapabilitiesWithFallback().Papers)
                    {
                        // The fallback loop runs only when both lookups failed. n is reused to
                        // look up the database paper type by the printer paper's name.
                        n = item.Name;

                        //check if it can be mapped onto a DbPaper by name
                        var md = Environment.PaperPool.GetPaperType(n);
                        if (md != null)
                        {
                            // The loop breaks at the first match, so the capability order decides
                            // which paper is chosen.
                            selectedPaperType = md.ID;
                            p = item;
                            break;
                        }
                    }
                }
                // CurrentPaper stays null when no lookup and no fallback succeeds.
                CurrentPaper = p;

                // We publish the nextMedia set to update global mediaPath and linked nextMedia configurations
                if (selectedPaperType != PaperType)
                {
                    // PaperType is assigned only when the fallback picked another type; an
                    // unchanged selection does not assign it again.
                    PaperType = selectedPaperType;
                }
            }

            protected AdapterBase.PrinterModelCapabilities Model
            {
                get { return Environment.Model as AdapterBase.PrinterModelCapabilities; }
            }

            protected InstanceConfigurationForCaliset InstanceConfiguration
            {
                get { return  Environment.InstanceConfiguration as InstanceConfigurationForCaliset; }
            }
            #endregion
        }
        #endregion

        #region Class: PrintmodeConfiguration
        /// <summary>
        /// Printmode configuration that keeps the caliset hardware settings (paper, printmode and
        /// processing resolution) in line with the current media, and serializes those settings.
        /// </summary>
        public class PrintmodeConfigurationForCaliset : PrinterBase.PrintmodeConfigurationForCaliset, IQuarorioSerializationObserver
        {
            private IcpPrintJobPageCalisetHwSettings _hwCalisetSettings;

            #region Overrides
            /// <summary>
            /// Detaches from the old media before the base switches environments, then attaches to
            /// the new one, so only one media object ever raises PaperTypeChanged into this
            /// handler.
            /// </summary>
            public override void SetEnvironment(QUARORIO.CP.Printer.PrinterFactoryUtil.IPrintmodeConfigurationEnvironment environment)
            {
                if (Environment != null && Media != null)
                    Media.PaperTypeChanged -= Media_PaperTypeChanged;
                base.SetEnvironment(environment);
                if (Environment != null && Media != null)
                    Media.PaperTypeChanged += Media_PaperTypeChanged;
            }

            /// <summary>
            /// The order matters: the paper is set first, because the list of printmodes depends on
            /// it. The current printmode ID is kept if the new paper offers it, else the first mode
            /// is chosen. The resolution is derived last from the chosen mode.
            /// </summary>
            private void Media_PaperTypeChanged(object source, EventArgs e)
            {
                HwCalisetSettings.Paper = Media.CurrentPaper;
                SetPrintmodeWithFallback(HwCalisetSettings.Printmode != null ? HwCalisetSettings.Printmode.Id : Guid.Empty);
                SetColorModeWithFallback();
                SetResolutionWithFallback();
            }

            #region Environment
            protected AdapterBase.PrinterModelCapabilities Model
            {
                get { return Environment.Model as AdapterBase.PrinterModelCapabilities; }
            }
            protected AdapterBase.InstanceConfigurationForCaliset InstanceConfiguration
            {
                get { return Environment.InstanceConfiguration as AdapterBase.InstanceConfigurationForCaliset; }
            }
            protected AdapterBase.IMediaConfiguration Media
            {
                get { return Environment.Media as AdapterBase.IMediaConfiguration; }
            }
            #endregion

            [QUARORIODisplay("Print Mode", "Printer Settings", "The print mode of the printer.", SourceName = "GetModes", Priority = 8
                , ShortDescSource = "GetPrintModeDescription", ResourceType = typeof(Resources), DisplayNameSearchValue = "PrintMode", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "PrintModeOfPrinter")]
            [QUARORIOEnumGroup("Settings")]
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "PrintMode")]
            public override Guid PrintModeGuid
            {
                // Returns Guid.Empty while no printmode is selected.
                get
                {
                    Guid ret = Guid.Empty;
                    if (HwCalisetSettings.Printmode != null)
                        ret = HwCalisetSettings.Printmode.Id;

                    return ret;
                }
                // The requested mode may be replaced by the first available one. The base still
                // receives the requested value, while the getter reports the mode actually chosen.
                set
                {
                    SetPrintmodeWithFallback(value);
                    SetResolutionWithFallback();
                    base.PrintModeGuid = value;
                }
            }

            public override bool HorizontalMirror
            {
                get { return HwCalisetSettings.HorizontalMirror; }
            }

            public override ColorModes ColorMode
            {
                get { return ColorModes.none; }
                set { _color = value; }
            }

            public override int PrintMode
            {
                get { return 0; }
                set
                {
                }
            }
            #endregion

            #region QUARORIOEdit Specials

            /// <summary>
            /// Offers a single choice, none, to match the ColorMode getter.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetColors(Object target, PropertyInfo property)
            {

                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();
                ret.Add(new QUARORIOPropertyItem("none", ColorModes.none));
                return ret;
            }


            /// <summary>
            /// With no paper type selected, this returns one entry with an empty name and
            /// Guid.Empty. Otherwise it returns one entry per printmode available for the current
            /// paper, in capability order.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetModes(Object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();

                if (Environment.Media.PaperType == Guid.Empty)
                {
                    ret.Add(new QUARORIOPropertyItem(String.Empty, Guid.Empty));
                    return ret;
                }


                foreach (ICapPrintmode m in GetPrintmodesWithFallback())
                {
                    QUARORIOPropertyItem item = new QUARORIOPropertyItem(m.Name, m.Id);
                    ret.Add(item);
                }

                return ret;
            }
            #endregion

            #region Inits capabilities sided resolution preferences on the machines configuration
            /// <summary>
            /// Actions to synchronize resolution preferences with the assigned printmode object.
            /// </summary>
            /// <remarks>The BPreset Job's resolution is called the processing resolution</remarks>
            public override void SetResolution(ref QUARORIO.CP.Printer.Resolution resObj)
            {
                // Leaves resObj and the hardware settings unchanged unless the object, the
                // settings and a printmode all exist; then both receive the contone-proof
                // processing resolution in dpi, the same value horizontally and vertically.
                if (resObj != null && HwCalisetSettings != null && HwCalisetSettings.Printmode != null)
                {
                    double res = HwCalisetSettings.Printmode.ProcessingResolutionDpi(ProofType.ContoneProof);
                    resObj.Unit                           = ResUnit.dpi;
                    resObj.Res                            = res;
                    HwCalisetSettings.ProcessResolution   = new QUARORIO.PrnShared.Api.CpAction.Resolution();
                    HwCalisetSettings.ProcessResolution.unit = QUARORIO.PrnShared.Api.CpAction.Resolution.Units.dpi;  
                    HwCalisetSettings.ProcessResolution.Horizontal = HwCalisetSettings.ProcessResolution.Vertical = res;
                }
            }
            #endregion

            /// <summary>
            /// Without a printmode, the base class decides. Otherwise the printmode's required
            /// profile type maps to a calibration type, and any type not listed throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public override CaliType GetRequiredCalibrationType()
            {
                ICapPrintmode printmode = HwCalisetSettings.Printmode;
                if (printmode == null)
                    return base.GetRequiredCalibrationType();

                switch (printmode.RequiredCaliType)
                {
                    case ProfileExtensionType.PrintProfile:
                        return CaliType.Color;
                    case ProfileExtensionType.MonoPrintProfile:
                        return CaliType.Mono;
                    case ProfileExtensionType.LightnessLinearizationProfile:
                        return CaliType.Densitometer;
                    case ProfileExtensionType.ICC:
                        return CaliType.DeviceICC;
                    case ProfileExtensionType.mptXCG:
                        return CaliType.AppleWideGamutDevice;
                    default:
                        throw new ArgumentOutOfRangeException("Unsupported calibration type requested");
                }
            }

            public override bool IsDotProofAvailable()
            {
                return true;
            }

            public override bool IsFormProofAvailable()
            {
                return false;
            }

            #region GetResolutionString
            /// <summary>
            /// Returns the display name of the mode whose ID equals PrintModeGuid, or an empty
            /// string. When no paper type is selected, the only entry has an empty name, so the
            /// result is also empty.
            /// </summary>
            public override string GetResolutionString()
            {
                QUARORIOPropertyItemCollection properties = GetModes(null, null);

                if (properties != null) 
                    foreach (QUARORIOPropertyItem item in properties)
                        if ((Guid) item.ItemValue == PrintModeGuid)
                            return item.DisplayName; 

                return string.Empty;
            }
            #endregion

            #region Getters, Setters


            public virtual ICapPrintmode[] GetPrintmodesWithFallback()
            {
                // Uses the paper stored in the hardware settings; only when none is set does it
                // fall back to the first media paper, which needs a non-empty paper list.
                ICapPaper paper = HwCalisetSettings.Paper ??  Media.GetPapersWithFallback()[0];

                return InstanceConfiguration.GetPrintingCapabilitiesWithFallback().GetPrintmodes(paper);
            }

            /// <summary>
            /// Example: if the requested ID is not among the modes, or is empty, the first mode is
            /// selected; if the paper has no modes at all, Printmode becomes null.
            /// </summary>
            public virtual void SetPrintmodeWithFallback(Guid printmodeId)
            {
                ICapPrintmode[] printmodes = GetPrintmodesWithFallback();

                ICapPrintmode m = null;
                if (printmodeId != Guid.Empty)
                {
                    m = Array.Find(printmodes, a => a.Id == printmodeId);
                }

                if (m == null)
                {
                    if (printmodes.Length > 0)
                    {
                        m = printmodes[0];
                    }
                }

                HwCalisetSettings.Printmode = m;
            }
            #endregion

            #region Export

            
            /// <summary>
            /// The setter keeps the deserialized settings only if they are assignable to the
            /// variant type registered for the printer class. Otherwise the field becomes null, and
            /// the next HwCalisetSettings access creates a fresh variant.
            /// </summary>
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings", IsSubXML = true)]
            public String XmlHwCalisetSettings
            {
                get { return Helper.Object2XmlFragment(new InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings(HwCalisetSettings)); }
                set
                {
                    InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings z =
                        Helper.XmlFragment2Object<InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings>(value);
                    IcpPrintJobPageCalisetHwSettings h = z == null ? null : (z).Node;

                    if (h != null && FactoryProductVariantAttribute.GetProductVariantTypeFor<IcpPrintJobPageCalisetHwSettings>(Model.PrinterClassType).
                                         IsAssignableFrom(h.GetType()) == false)
                        h = null;

                    _hwCalisetSettings = h;
                }
            }
            #endregion

            #region CaliSet State Hw

            public IcpPrintJobPageCalisetHwSettings HwCalisetSettings
            {
                get
                {
                    // Built lazily, so the printer class must be resolvable through Model on first
                    // access.
                    _hwCalisetSettings ??= FactoryProductVariantAttribute.
                                CreateProductVariantFor<IcpPrintJobPageCalisetHwSettings>(Model.PrinterClassType);
                    return _hwCalisetSettings;
                }
            }

            protected virtual void SetColorModeWithFallback()
            {
            }

            protected virtual void SetResolutionWithFallback()
            {
                // Returns without changes when there are no settings or no printmode; otherwise it
                // sets the same dpi value as SetResolution without needing a resolution object.
                if (HwCalisetSettings is not {Printmode: {} pm}) return;
                var res = pm.ProcessingResolutionDpi(ProofType.ContoneProof);
                HwCalisetSettings.ProcessResolution = new QUARORIO.PrnShared.Api.CpAction.Resolution();
                HwCalisetSettings.ProcessResolution.unit = QUARORIO.PrnShared.Api.CpAction.Resolution.Units.dpi;
                HwCalisetSettings.ProcessResolution.Horizontal =
                    HwCalisetSettings.ProcessResolution.Vertical = res;
            }
            #endregion

            #region IQuarorioSerializationObserver members
            public void BeforeSerialization()
            { }

            public void AfterSerialization()
            { }

            public void BeforeDeserialization()
            { 
                
            }

            /// <summary>
            /// Runs once the whole object has been read, so the restored caliset settings are
            /// matched to the instance's configured printer.
            /// </summary>
            public void AfterDeserialization()
            {
                HwCalisetSettings.MeetPrinter(InstanceConfiguration.ConfiguredPrinter);
            }
            #endregion
        }
        #endregion

        #region Class: JobSettings
    public class JobSettings : PrinterBase.JobSettings
    {
        /// <summary>
        /// Backing field for <see cref="HwJobSettings"/> property.
        /// </summary>
        private IcpPrintJobHwSettings _hwJobSettings; 

        #region Get capabilities from PrnShared.

        #region Calis
        /// <summary>
        /// Offers no paper paths; the collection is always empty.
        /// </summary>
        public override QUARORIOPropertyItemCollection GetPaperPathes(Object target, PropertyInfo property)
        {
            return new QUARORIOPropertyItemCollection();
        }
        #endregion
        #endregion

            #region HW Job Settings

            /// <summary>
            /// Built on first access by CheckAndRepairHwJobSettings with no candidate, so it starts
            /// as a fresh variant with a single fresh page.
            /// </summary>
            protected virtual IcpPrintJobHwSettings HwJobSettings
            {
                get
                {
                    _hwJobSettings ??= CheckAndRepairHwJobSettings(null);
                    return _hwJobSettings;
                }
            }
            #endregion

            #region serialization
            [QUARORIOXmlSerializeProperty(NodeName = "InterfaceSerializerOfIcpPrintJobHwSettings", IsSubXML = true)]
            public String XmlHwJobSettings
            {
                get { return Helper.Object2XmlFragment(new InterfaceSerializerOfIcpPrintJobHwSettings(HwJobSettings)); }
                set
                {
                    InterfaceSerializerOfIcpPrintJobHwSettings z =
                        Helper.XmlFragment2Object<InterfaceSerializerOfIcpPrintJobHwSettings>(value);
                    // A null wrapper or node clears the field, and the next HwJobSettings access
                    // rebuilds it. Any loaded job goes through CheckAndRepairHwJobSettings before
                    // it is stored.
                    IcpPrintJobHwSettings h = z == null ? null : (z).Node;

                    //Read from XML
                    if (h != null)
                    {
                        //setter assertion
                        _hwJobSettings = CheckAndRepairHwJobSettings(h);
                    }
                    else _hwJobSettings = null;
                }
            }

            #region Class specific parts of XML serialization method
            private IcpPrintJobHwSettings CheckAndRepairHwJobSettings(IcpPrintJobHwSettings candidateJob)
            {
                // The candidate is kept only if it is assignable to the job type registered for
                // the printer class; otherwise a new variant is created, which the attributes map
                // to CpPrintJobHwSettings.
                IcpPrintJobHwSettings job = null;

                //Generic capability restrictions: take a job instance if nativly supported...
                if (candidateJob != null && FactoryProductVariantAttribute.
                    GetProductVariantTypeFor<IcpPrintJobHwSettings>(Model.PrinterClassType).
                    IsAssignableFrom(candidateJob.GetType()))
                    job = candidateJob;

                if (job == null)
                    job = FactoryProductVariantAttribute.
                        CreateProductVariantFor<IcpPrintJobHwSettings>(Model.PrinterClassType);



                // Pages are taken from the candidate even if the candidate job itself was
                // replaced, and only pages of the registered page type are kept. Example: a
                // candidate with 3 pages, 2 of the right type, keeps those 2; with 0 matching
                // pages, one new page is created.
                IcpPrintJobPageHwSettings[] pages = null;

                //Keep only the candidate's pages of the printer's page type
                IcpPrintJobPageHwSettings[] pagesCandidate = candidateJob == null ? null : candidateJob.HwPageSettings;
                if (pagesCandidate != null)
                {
                    Type requiredPage = FactoryProductVariantAttribute.
                        GetProductVariantTypeFor<IcpPrintJobPageHwSettings>(Model.PrinterClassType);
                    pages = Array.FindAll(pagesCandidate,
                        x => requiredPage.IsAssignableFrom(x.GetType()));
                }

                // The next statement casts the job to CpPrintJobHwSettings, so the registered job
                // variant must derive from that class.
                if (pages == null || pages.Length < 1)
                    pages = [FactoryProductVariantAttribute.CreateProductVariantFor<IcpPrintJobPageHwSettings>(Model.PrinterClassType)];

                ((CpPrintJobHwSettings)job).HwPageSettings = pages;


                // The configured printer is applied before the pages are linked, so the job is
                // matched to the instance's options first.
                job.MeetPrinter(CurrentInstanceConfigurationForCalisetCasted.ConfiguredPrinter);

                // Every page gets the same HwCalisetSettings object from the printmode
                // configuration, so printmode, paper and resolution changes made there are visible
                // to all pages.
                foreach (IcpPrintJobPageHwSettings page in job.HwPageSettings)
                { page.HwCalisetSettings = CurrentPrintmodeConfigurationForCalisetCasted.HwCalisetSettings; } //slave page synchronization

                return job;
            }
            #endregion 
            #endregion

            protected AdapterBase.PrinterModelCapabilities Model
            {
                get { return Environment.Model as AdapterBase.PrinterModelCapabilities; }
            }

            public AdapterBase.InstanceConfigurationForCaliset CurrentInstanceConfigurationForCalisetCasted
            {
                get { return Environment.InstanceConfiguration as AdapterBase.InstanceConfigurationForCaliset; }
            }

            public AdapterBase.IMediaConfiguration Media
            {
                get { return Environment.Media as AdapterBase.IMediaConfiguration; }
            }

            /// <summary>
            /// Reached through base.Environment, and can be null when that environment holds
            /// another printmode type, which CheckAndRepairHwJobSettings does not allow for.
            /// </summary>
            public AdapterBase.PrintmodeConfigurationForCaliset CurrentPrintmodeConfigurationForCalisetCasted
            {
                get { return base.Environment.PrintmodeConfigurationForCaliset as AdapterBase.PrintmodeConfigurationForCaliset; }
            }
        }
        #endregion
    }
}
