/*
 * Drives an HP Z-series printer over a bidirectional link. Of its three connections (spooler,
 * TCP/IP, USB), only TCP/IP and USB get a status object, a paper-management object and a
 * remote-management object, and those objects are polled by two thread-pool timers. The status
 * timer fills the printer state, error, serial number and firmware fields. The media/ink timer
 * refreshes the printer media list, the loaded roll and the ink levels, and the getters hand these
 * out under shared locks. The loaded roll is compared with the selected paper to set or clear
 * paper-mismatch errors, and custom media are created or deleted on the printer through the paper
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Drawing;
using System.Drawing.Printing;

using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources.Properties;
using BasicTools.Caches;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.Interfaces;
using QUARORIO.Tools.XML;
using System.Xml;
using remoteAccess;
using QUARORIO.CPTypes.Types;
using QUARORIO.Printers.HPZ_Series;

namespace QUARORIO.Printers
{
    [PrerequisiteAttribute(typeof(PrinterCapabilitiesPrerequisite), true)]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities),    typeof(HPZSeriesBase.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(HPZSeriesBase.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.MediaConfiguration),          typeof(HPZSeriesBase.MediaConfiguration))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset),typeof(HPZSeriesBase.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(IAdvancedPaper), typeof(HPZ_AdvancedPaper))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings),           typeof(HPZSeriesBase.JobSettings))]
    public abstract partial class HPZSeriesBase : PrinterBase, IACWMaintenance, IPrinterMediaMgt, IInternalMeasDevPrinter, IPaperMismatchSetting
    {
        #region Constants
        /// <summary>
        /// Joins three slices of the firmware date code with dots; UpdateStatus picks which slices
        /// go into each placeholder.
        /// </summary>
        private const string FIRWARE_VERSION_FORMAT             = "{0}.{1}.{2}";
        /// <summary>
        /// Status poll period in milliseconds; it is also the first delay of both timers and the
        /// retry delay of the media/ink timer when no ink data arrived.
        /// </summary>
        private const int    STATUS_UPDATE_TIME_MS              = 6000;
        /// <summary>
        /// Media/ink poll period in milliseconds, used once ink data has been read successfully.
        /// </summary>
        private const int    MEDIAINK_UPDATE_TIME_MS            = 300000;
        /// <summary>
        /// Keys passed to the status object's getStatusInfo calls. Keys with an x in them are only
        /// read through the Ex variants, together with a one-based tray or agent index.
        /// </summary>
        private const string NOT_IDLE_STR                       = "NOT-IDLE";
        private const string NOT_IDLE_DEST_PRINT_ENG_STR        = "NOT-IDLE-DESTINATION-PRINT-ENGINE";
        private const string STATUS_PRINTER_STR                 = "STATUS-PRINTER";
        private const string STATUS_DEST_PRINT_ENG_STR          = "STATUS-DESTINATION-PRINT-ENGINE";
        private const string STATUS_DEST_PRINT_ENG2_STR         = "STATUS-DESTINATION-PRINT-ENGINE-PART2";
        private const string SERIAL_NUMBER_STR                  = "SERIAL-NUMBER";
        private const string FW_ROM_REVISION_STR                = "FW-ROM-REVISION";
        private const string FW_ROM_DATECODE_STR                = "FW-ROM-DATECODE";
        private const string SPACE_STR                          = " ";
        private const string TRAY_MEDIA_SIZE_LOADED_STR         = "TRAYx-MEDIA-SIZE-LOADED";
        private const string TRAY_MEDIA_NAME_STR                = "TRAYx-MEDIA-NAME";
        private const string TRAY_MEDIA_VENDOR_STR              = "TRAYx-MEDIA-VENDOR";
        private const string TRAY_CUSTOM_MEDIA_WIDTH_STR        = "TRAYx-CUSTOM-MEDIA-WIDTH";
        private const string TRAY_CUSTOM_MEDIA_LENGTH_STR       = "TRAYx-CUSTOM-MEDIA-LENGTH";
        private const string AGENT_SUPPLY_LEVEL_STR             = "AGENT-SUPPLYx-LEVEL";
        private const string STATUS_AGENT_SUPPLY_LOW_STR        = "STATUS-AGENT-SUPPLY-LOW";
        private const string STATUS_AGENT_SUPPLY_NEARLY_OUT_STR = "STATUS-AGENT-SUPPLY-NEARLY-OUT";
        private const string NOT_READY_AGENT_SUPPLY_OUT_STR     = "NOT-READY-AGENT-SUPPLY-OUT";
        private const string NOT_READY_AGENT_SUPPLY_INCORRECT_STR = "NOT-READY-AGENT-SUPPLY-INCORRECT";
        private const string NOT_READY_AGENT_SUPPLY_FAILURE_STR = "NOT-READY-AGENT-SUPPLY-FAILURE";
        private const string NOT_READY_AGENT_SUPPLY_MISSING_STR = "NOT-READY-AGENT-SUPPLY-MISSING";
        private const string NUMBER_OF_MARKING_AGENTS_STR       = "NUMBER-OF-MARKING-AGENTS";
        private const string AGENT_SERIAL_NUMBER_STR            = "AGENTx-SERIAL-NUMBER";
        private const string NOT_READY_MARKING_AGENT_FAILURE_STR = "NOT-READY-MARKING-AGENT-FAILURE";
        private const string NOT_READY_INCORRECT_MARKING_AGENT_STR = "NOT-READY-INCORRECT-MARKING-AGENT";
        private const string NOT_READY_MARKING_AGENT_MISSING_STR = "NOT-READY-MARKING-AGENT-MISSING";
        /// <summary>
        /// Element name of each medium entry in the XML returned by the paper-management object;
        /// UpdateMediaList walks these siblings.
        /// </summary>
        private const string MEDIUM_STR                = "Medium";
        /// <summary>
        /// Pieces of the paper-management (port 8085) and remote-management (port 8086) URLs built
        /// for TCP/IP connections.
        /// </summary>
        private const string HTTP_STR                  = "http://";
        private const string COLON_STR                 = ":";
        private const string _8085_STR                 = "8085";
        private const string _8086_STR                 = "8086";
        #endregion

        #region Fields
        private delegate void UpdateBiDirDataEvent();

        /// <summary>
        /// Set when a mismatch check had to wait for the first roll reading; the PrinterMedium and
        /// PrinterMediumSize getters then run the check again.
        /// </summary>
        private bool _mismatchHandlingPostponed = false;
        /// <summary>
        /// True while HandlePaperMismatch runs, so that a paper-type change raised in the meantime
        /// does not start a nested run through Media_PaperTypeChanged.
        /// </summary>
        private bool _solvingMismatch = false;

        /// <summary>
        /// Built once by GetConnectionList in the order spooler, TCP/IP, USB.
        /// </summary>
        private List<IPrinterConnectionBase> mConList;
        protected List<PrinterMaintenanceBase> mMaintenanceList;
        private System.Threading.Timer mStatusTimer;
        private System.Threading.Timer mMediaInkTimer;
        /// <summary>
        /// Status object for the current TCP/IP or USB link. GetStatus reports Available only while
        /// this is non-null, and HandlePaperMismatch depends on that.
        /// </summary>
        protected remoteAccess.CStatusImplementation _biDiStatusObj;
        private remoteAccess.CPaperManagement mPaperObj;
        protected remoteAccess.CRemoteManagementImplementation mRemoteMgrObj;
        /// <summary>
        /// Addresses and ports of the USB bridge. An empty ip_SNMP means the USB device is not
        /// open, which InitStatusObject and CloseBiDiConnection both test.
        /// </summary>
        private remoteAccess.USB_Bridge _usbToTcpData;

        /// <summary>
        /// Address or USB serial number the status object was opened for; EstablishConnection
        /// compares it with the current connection to decide whether a refresh is needed.
        /// </summary>
        private String _biDiAdress;

        //object used for locking status info attributes;
        private Object _statusObjLock = new object();
        private Object _paperObjLock = new object();
        private Object _remoteMgrLock = new object();
        private Object _jobACLock = new Object();

        /// <summary>
        /// Guards the status timer and the four status fields below, which the timer thread writes
        /// and the public getters read.
        /// </summary>
        private Object mStatusLock = new Object();
        private QUARORIO.CP.Printer.PrinterErrorStatus mPrinterError;
        private QUARORIO.CP.Printer.PrinterStatusEnum mPrintStatus = QUARORIO.CP.Printer.PrinterStatusEnum.NotPresent;
        private String mSerialNumber = String.Empty;
        private String mFirmwareVersion = String.Empty;

        /// <summary>
        /// Paper loaded on the roll path, taken from the last media-info entry. It stays null until
        /// the first successful media read, and the mismatch check is postponed until then.
        /// </summary>
        private QUARORIO.CP.Printer.PaperBiDirItem mPrinterMedium;
        /// <summary>
        /// Set once SyncPrinterAndDbMedias succeeds. It is cleared when the connection leaves
        /// TCP/IP and USB, so the next bidirectional session syncs again.
        /// </summary>
        bool _mediaSynced = false;
        private List<PaperPathBiDirItem> mMediaInfo;
        private List<InkBiDirItem> mInkInfo;
        private List<PrintHeadBiDirItem> mPenInfo;

        /// <summary>
        /// Guards the media/ink timer, the media, ink and head lists, the loaded medium and the
        /// Media paper lists shared with the media/ink timer thread.
        /// </summary>
        private Object mMediaInkLock = new Object();

        /// <summary>
        /// Per-job accounting results keyed by job GUID, created with size 5, so repeated queries
        /// for a job skip the HTTP request.
        /// </summary>
        private CacheMaxCount<Guid, JobAccountingValues> _jobAccountingValues = new CacheMaxCount<Guid, JobAccountingValues>(5);

        /// <summary>
        /// Built by InitRemoteManagerObject once both remote objects exist; while it is null,
        /// StartAndWaitForEndOfAdvancedColorCalibration does nothing.
        /// </summary>
        private IHPZ_AdvancedColorCalibration _iHPZ_AdvancedColorCalibration;
        private MaintenanceFunctions _maintenanceFct;

        /// <summary>
        /// Defaults for the auto-calibration settings; the property setters below clamp later
        /// values.
        /// </summary>
        private int mMaxCaliIterations = 5;
        private double mMaxPreLinDeltaE = 4;
        private double mAveragePreLinDeltaE = 3;
        #endregion

        #region abstract method implementations
        /// <returns>Returns the number of ink cartridges found in the printer</returns>
        protected abstract Int32 GetInkNr();

        /// <summary>
        /// Returns the color of cartridge
        /// </summary>
        /// <param name="idx">Ink index</param>
        /// <returns></returns>
        protected abstract QUARORIO.CP.Printer.InkColorEnum GetColorOfCartridge(Int32 idx);

        /// <summary>
        /// Return the ink bit value of a color
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        protected abstract Int32 GetBitValOfColor(QUARORIO.CP.Printer.InkColorEnum col);

        /// <summary>
        /// Get the color for a printhead
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        protected abstract List<QUARORIO.CP.Printer.InkColorEnum> GetColorsOfPrintHead(Int32 idx);
        #endregion

        #region Protected Constructor
        /// <summary>
        /// Hooks paper-type changes so that choosing a non-empty paper reruns the mismatch check
        /// against the loaded roll.
        /// </summary>
        protected HPZSeriesBase()
        {
            Media.PaperTypeChanged += Media_PaperTypeChanged;
        }

        private void Media_PaperTypeChanged(object sender, EventArgs e)
        {
            // Empty paper types are ignored, and so are changes raised while a mismatch is being
            // solved, which would otherwise recurse.
            if (Media.PaperType != Guid.Empty && !_solvingMismatch)
            {
                HandlePaperMismatch();
            }
        }
        #endregion
        #region IPrinter Members
        [QUARORIODisplay("Paper Mismatch Action", "Paper", "How paper mismatches shall be handled.", Priority = 11, SourceName= "GetPaperMismatchActions", ResourceType = typeof (QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "PaperMismatchAction", CategoryNameSearchValue = "Paper", DisplayDescriptionSearchValue = "HowPaperMismatchHandled")]
        [QUARORIOEnumGroup("PaperPrinterSettings")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "Media_Mismatch_Action")]
        public virtual PaperMismatchEnum PaperMismatchAction
        {
            get
            {
                return Media.PaperMismatchAction;
            }
            set
            {
                // Storing the action reevaluates the mismatch at once, so switching to
                // HandleAutomatically can change Media.PaperID immediately when a roll reading
                // exists.
                Media.PaperMismatchAction = value;
                HandlePaperMismatch();
            }
        }
        #endregion

        #region PrinterBase Members
        /// <summary>
        /// Gets a list with maintenance objects
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            get
            {
                // Created lazily. The status and remote-manager objects are opened first without
                // forcing, so the maintenance object starts with whatever link exists; both may
                // still be null, and RefreshConnection hands over new ones later.
                if (mMaintenanceList == null)
                {
                    //Initiate the remote managers before creating the list
                    InitStatusObject(false);
                    InitRemoteManagerObject(false);
                    
                    mMaintenanceList = new List<PrinterMaintenanceBase>();
                    mMaintenanceList.Add(new HPZMaintenanceObject(this, _biDiStatusObj,mRemoteMgrObj));
                }
                return mMaintenanceList;
            }
            set { mMaintenanceList = value; }
        }
        /// <summary>
        /// Gets the printer's instance measurement device
        /// </summary>
        public override QUARORIO.CP.CaliContainers.MeasurementDeviceType PrinterInstanceMeasDev
        {
            get
            {
                // Only the TCP/IP and USB connection types report the model's measurement device.
                // Every other type falls back to Auto, which IsAutoCalibrationEnabled treats as
                // disabled.
                if (ConnectionType.TcpIp == CurrentConnection.ConnectType ||
                    ConnectionType.USB == CurrentConnection.ConnectType)
                {
                    return Model.PrinterTypeMeasDev;
                }
                else
                {
                    return QUARORIO.CP.CaliContainers.MeasurementDeviceType.Auto;
                }
            }
        }

        /// <summary>
        /// Indicates wheter the printer provide support for maintenance or not
        /// </summary>
        /// <returns></returns>
        public override bool IsMaintenanceSupported()
        {
            return true;
        }
        /// <summary>
        /// Check if the real printer used medium is not the same with the one in the job.
        /// </summary>
        /// <returns></returns>
        public override bool IsPaperMismatch()
        {
            // Returns true only for HandleAutomatically; DontCheck and Hold both give false.
            if (PaperMismatchAction == PaperMismatchEnum.HandleAutomatically)
                return true;

            return false;
        }

        /// <summary>
        /// Gets the connection list.
        /// </summary>
        /// <returns></returns>
        public override List<IPrinterConnectionBase> GetConnectionList()
        {
            // Built once. Each connection's ConnectionChanged is routed to EstablishConnection,
            // and the TCP/IP entry (index 1) becomes the default current connection.
            if (mConList == null)
            {
                PrinterSpoolerConnection printerSpoolerCon = new PrinterSpoolerConnection();
                PrinterTcpipConnection printerTCPIPCon = new PrinterTcpipConnection();
                PrinterUSBConnection printerUSBCon = new PrinterUSBConnectionEpsonHP();

                printerSpoolerCon.ConnectionChanged += OnConnectionChanged;
                printerTCPIPCon.ConnectionChanged += OnConnectionChanged;
                printerUSBCon.ConnectionChanged += OnConnectionChanged;

                mConList = new List<IPrinterConnectionBase>();
                mConList.Add(printerSpoolerCon);
                mConList.Add(printerTCPIPCon);
                mConList.Add(printerUSBCon);
                _currentConnection = mConList[1];
            }
            return mConList;
        }

        /// <summary>
        /// Establishes the connection to the printer by checking the online status and if the
        /// connection has changed.
        /// </summary>
        public override void EstablishConnection()
        {
            // Nothing happens before the printer has finished initialising, so connection events
            // raised earlier are ignored.
            if (InitStatus != PrinterInitStatus.Initialized)
            {
                return;
            }
            
            if (CurrentConnection is PrinterTcpipConnection || CurrentConnection is PrinterUSBConnection)
            {
                // The status object state and the stored address are read together under the lock,
                // so the timer thread cannot replace them between the two reads.
                bool statusObjNull = false;
                String biDiAdress = String.Empty;
                lock (_statusObjLock)
                {
                    statusObjNull = _biDiStatusObj == null;
                    biDiAdress = _biDiAdress;
                }

                String adress = String.Empty;
                if (CurrentConnection is PrinterTcpipConnection)
                {
                    adress = ((PrinterTcpipConnection)CurrentConnection).TcpIpAddress;
                }
                else if (CurrentConnection is PrinterUSBConnection)
                {
                    adress = ((PrinterUSBConnection)CurrentConnection).SerialNr;
                }

                // A refresh and timer (re)start happen only when no status object exists or the
                // target changed, for example a new IP address or another USB serial number. An
                // unchanged live link is left alone, and the timers keep their schedule.
                if (statusObjNull || biDiAdress != adress)
                {
                    RefreshConnection();

                    lock (mStatusLock)
                    {
                        if (mStatusTimer == null)
                        {
                            // Status polling starts after 6 s and repeats every 6 s; an existing
                            // timer is only rescheduled, not recreated.
                            mStatusTimer = new System.Threading.Timer(UpdateStatusData, null, STATUS_UPDATE_TIME_MS, STATUS_UPDATE_TIME_MS);
                        }
                        else
                        {
                            mStatusTimer.Change(STATUS_UPDATE_TIME_MS, STATUS_UPDATE_TIME_MS);
                        }
                    }

                    lock (mMediaInkLock)
                    {
                        if (mMediaInkTimer == null)
                        {
                            // Media/ink polling also starts after 6 s but then repeats every 300
                            // s; UpdateMediaInkData shortens the next delay when no ink data came
                            // back.
                            mMediaInkTimer = new System.Threading.Timer(UpdateMediaInkData, null, STATUS_UPDATE_TIME_MS, MEDIAINK_UPDATE_TIME_MS);
                        }
                        else
                        {
                            mMediaInkTimer.Change(STATUS_UPDATE_TIME_MS, MEDIAINK_UPDATE_TIME_MS);
                        }
                    }
                }
            }
            else
            {
                // Non-bidirectional connection: both timers are stopped and discarded, the plain
                // online state is applied, the remote objects and any USB bridge are closed, and
                // the media sync flag is reset.
                lock (mStatusLock)
                {
                    if (mStatusTimer != null)
                    {
                        mStatusTimer.Dispose();
                        mStatusTimer = null;
                    }
                }

                lock (mMediaInkLock)
                {
                    if (mMediaInkTimer != null)
                    {
                        mMediaInkTimer.Dispose();
                        mMediaInkTimer = null;
                    }
                }
                //Set non BiDi online/offline status
                CheckErrorState(PrinterErrorStatus.NoError);

                CloseBiDiConnection();
                _mediaSynced = false;
            }
        }

        /// <summary>
        /// Connection has changed, check for BiDi connection conditions and
        /// initialize objects if needed. 
        /// </summary>
        private void RefreshConnection()
        {
            // Forces a fresh check of the connection conditions. Only Available opens objects,
            // with force set so stale objects from an earlier address are replaced.
            BiDirInfoStatus refreshConnStatus = CheckBiDiConnectionConditions(true);

            switch (refreshConnStatus)
            {
                case BiDirInfoStatus.NotApplicableForConnectionType:
                case BiDirInfoStatus.NotBidiCapable:
                case BiDirInfoStatus.ConnectionTypeNotSupported:
                    CloseBiDiConnection();
                    break;
                // The address is still recorded, but the status object stays null, so the next
                // EstablishConnection attempts a refresh again.
                case BiDirInfoStatus.ConnectionFail:
                    CloseBiDiConnection();

                    if (CurrentConnection is PrinterTcpipConnection)
                    {
                        _biDiAdress = ((PrinterTcpipConnection)CurrentConnection).TcpIpAddress;
                    }
                    else if (CurrentConnection is PrinterUSBConnection)
                    {
                        _biDiAdress = ((PrinterUSBConnection)CurrentConnection).SerialNr;
                    }
                    break;
                case BiDirInfoStatus.Available:
                    InitStatusObject(true);
                    InitPaperObject(true);
                    InitRemoteManagerObject(true);
                    break;
            }

            // The MaintenanceList property is used for the count so that the list exists. Each
            // maintenance object then receives the current remote objects, which may be null after
            // a failed or closed link.
            for (int i = 0; i < MaintenanceList.Count; i++)
            {
                if (mMaintenanceList[i] is HPZMaintenanceObject)
                {
                    ((HPZMaintenanceObject)mMaintenanceList[i]).UpdateRemoteAccessMgr(_biDiStatusObj, mRemoteMgrObj);
                }
            }
        }

        /// <summary>
        /// Copies all data from a printer object to the current one.
        /// </summary>
        /// <param name="from">Printer object to copy data from.</param>
        public override void CopyData(PrinterBase from)
        {
            base.CopyData(from);

            // from must be an HPZSeriesBase, or the cast yields null and the next line throws. The
            // maintenance function, bidirectional address and status object are taken over by
            // reference.
            HPZSeriesBase compFrom = from as HPZSeriesBase;
            this._maintenanceFct = compFrom.MaintenanceFct;

            _biDiAdress = compFrom._biDiAdress;
            _biDiStatusObj = compFrom._biDiStatusObj;
            // The media lists and the loaded medium are shared with the source object rather than
            // cloned, under the media lock.
            lock (mMediaInkLock)
            {
                Media.InstanceMediaList = compFrom.Media.InstanceMediaList;
                Media.PaperList = compFrom.Media.PaperList;
                mPrinterMedium = compFrom.mPrinterMedium;
            }
            // The field is iterated directly, so this instance's maintenance list must already
            // have been created through MaintenanceList. The maintenance objects are pointed at
            // the source's remote objects.
            for (int i = 0; i < mMaintenanceList.Count; i++)
            {
                if (mMaintenanceList[i] is HPZMaintenanceObject)
                {
                    ((HPZMaintenanceObject)mMaintenanceList[i]).UpdateRemoteAccessMgr(compFrom._biDiStatusObj, compFrom.mRemoteMgrObj);
                }
            }
        }

        /// <summary>
        /// Re-registers a paper on the printer after its settings changed. An existing printer
        /// entry with the same name is deleted first and then created again. Without a printer
        /// media list, the paper is only added for spooler connections; otherwise Success is
        /// returned without any action.
        /// </summary>
        public MediaMgtResult PerformPostAdvancedPaperActions(Guid paperType, bool isSpoolerConnection)
        {
            QuarorioResultFactory.GetSuccess();

            MediaMgtResult mediaMgtRes = MediaMgtResult.Success;

            String mediaName = base.PaperPool.GetPaperTypeName(paperType);
            if (Media.InstanceMediaList != null)
            {
                if (Media.InstanceMediaList.ContainsKey(mediaName))
                {
                    RemoveMedia(paperType);
                }
                mediaMgtRes = AddMedia(paperType);
            }
            else if (isSpoolerConnection)
            {
                mediaMgtRes = AddMedia(paperType);
            }
            return mediaMgtRes;
        }

        /// <summary>
        /// Disposes the objects that are used for status update and ink info update.
        /// </summary>
        public override void DisposeStatusAndInkUpdateTimer()
        {
            // Stops both poll timers. A callback that is already running finishes but does not
            // reschedule, because it finds its timer null under the same lock.
            lock (mStatusLock)
            {
                if (mStatusTimer != null)
                {
                    mStatusTimer.Dispose();
                    mStatusTimer = null;
                }
            }
            lock (mMediaInkLock)
            {
                if (mMediaInkTimer != null)
                {
                    mMediaInkTimer.Dispose();
                    mMediaInkTimer = null;
                }
            }
            base.DisposeStatusAndInkUpdateTimer();
        }

        /// <summary>
        /// Any exception from opening the USB device is reported as false; initXML is passed by
        /// reference to the open call.
        /// </summary>
        protected override bool OpenDeviceByUSB(ref string initXML)
        {
            try
            {
                HP_TCPIP_USB.openDevice(ref initXML);
            }
            catch
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Returns the available paper mismatch actions.
        /// </summary>
        public QUARORIOPropertyItemCollection GetPaperMismatchActions(object target, PropertyInfo property)
        {
            // Offers the three mismatch actions. As a side effect, a stored value outside these
            // three is reset to DontCheck, so the current value always appears in the list.
            QUARORIOPropertyItemCollection quarorioPropertyCol = new QUARORIOPropertyItemCollection();
            quarorioPropertyCol.Add(Resources.PaperMismatch_IgnorePrinter, PaperMismatchEnum.DontCheck);
            quarorioPropertyCol.Add(Resources.PaperMismatch_HoldPrinter, PaperMismatchEnum.Hold);
            quarorioPropertyCol.Add(Resources.PaperMismatch_UsePrinter, PaperMismatchEnum.HandleAutomatically);
            if(Media.PaperMismatchAction != PaperMismatchEnum.DontCheck &&
               Media.PaperMismatchAction != PaperMismatchEnum.HandleAutomatically &&
               Media.PaperMismatchAction != PaperMismatchEnum.Hold)
                  Media.PaperMismatchAction = PaperMismatchEnum.DontCheck;
            return quarorioPropertyCol;
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Connection changed event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnConnectionChanged(Object sender, System.EventArgs e)
        {
            // Every connection created in GetConnectionList reports here, so switching or editing
            // a connection reruns EstablishConnection.
            EstablishConnection();
        }

        /// <summary>
        /// Compares the printer's loaded roll with the selected paper and sets or clears the two
        /// MaintenanceInformation errors. With HandleAutomatically it also switches Media.PaperID
        /// to the paper that matches the roll.
        /// </summary>
        private void HandlePaperMismatch()
        {
            // Without a bidirectional link there is nothing to compare, and both errors are left
            // as they are.
            if (GetStatus() != BiDirInfoStatus.Available)
                return;

            // No roll reading yet: the request is remembered, and the PrinterMedium and
            // PrinterMediumSize getters rerun it once the media timer has filled mPrinterMedium.
            if (mPrinterMedium == null)
            {
                _mismatchHandlingPostponed = true;
                return;
            }

            _solvingMismatch = true;
            _mismatchHandlingPostponed = false;

            Guid selMediumID = Guid.Empty;
            Guid selMediumFormatID = Guid.Empty;

            // Only the first paper type for this printer whose name or an alias equals the roll's
            // display name is used, and a size is then picked for it.
            if (Media.PaperMismatchAction != PaperMismatchEnum.DontCheck)
            {
                // Get loaded medium and size.
                foreach (var paperRow in base.PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(base.PrinterTypeID))
                {
                    if (base.PaperPool.CheckPaperNameAndAliases(paperRow.ID, mPrinterMedium.DisplayName))
                    {
                        selMediumID = paperRow.ID;

                        QUARORIO.CPTypes.PaperSettings.PaperSizeSettings mediumFormatRow = new QUARORIO.CPTypes.PaperSettings.PaperSizeSettings();
                        // Width 0 marks that no size has been found yet. Example: a roll of width
                        // 610 with sizes 432, 610 and 914, none equal to Media.PaperSize, ends
                        // with 610. A roll of width 600 ends with 432, and a roll narrower than
                        // every size ends with none.
                        mediumFormatRow.Width = 0;
                        foreach (var tmpMediumFormatRow in base.PaperPool.GetPaperSizesArrayFilteredByPrinterTypeAndPaperType(base.PrinterTypeID, paperRow.ID))
                        {
                            // Select the medium format exactly like it should be if it is available.
                            if (tmpMediumFormatRow.ID == Media.PaperSize)
                            {
                                mediumFormatRow = tmpMediumFormatRow;
                                break;
                            }

                            // Otherwise, select the medium format with the same or next lower dimension.
                            if (tmpMediumFormatRow.Width <= mPrinterMedium.Width && tmpMediumFormatRow.Width > mediumFormatRow.Width)
                            {
                                mediumFormatRow = tmpMediumFormatRow;
                            }
                        }

                        // No size fits: the paper type stays selected, but the format ID stays
                        // empty. Hold tolerates this, while HandleAutomatically reports the medium
                        // as not available.
                        if (mediumFormatRow.Width == 0)
                        {
                            break;
                        }
                        selMediumFormatID = mediumFormatRow.ID;

                        break;
                    }
                }
            }

            switch (Media.PaperMismatchAction)
            {
                case PaperMismatchEnum.Hold:
                    {
                        // Hold only raises or clears the error. It looks up the paper made of the
                        // loaded type at the currently selected size and accepts only when that
                        // paper is the one in use.
                        if (selMediumID == Guid.Empty)
                        {
                            SetError(ErrorType.MaintenanceInformation, Resources.PaperMismatch_Solve);
                        }
                        else
                        {
                            // Check also if the selected medium format is the same as the loaded medium format.
                            QUARORIO.CPTypes.PaperSettings.Paper paper = base.PaperPool.GetPaper(base.PrinterTypeID, selMediumID, Media.PaperSize);

                            if (paper != null && paper.ID == Media.PaperID)
                            {
                                ClearError(ErrorType.MaintenanceInformation, Resources.PaperMismatch_Solve);
                                ClearError(ErrorType.MaintenanceInformation, Resources.PaperMismatch_MediumNotAvailable);
                            }
                            else
                            {
                                SetError(ErrorType.MaintenanceInformation, Resources.PaperMismatch_Solve);
                            }
                        }
                        break;
                    }
                case PaperMismatchEnum.HandleAutomatically:
                    {
                        // HandleAutomatically adopts the paper made of the loaded type and the
                        // chosen size, and clears both errors. Without such a paper, the
                        // not-available error is set instead.
                        if (selMediumFormatID != Guid.Empty)
                        {
                            QUARORIO.CPTypes.PaperSettings.Paper paper = base.PaperPool.GetPaper(base.PrinterTypeID, selMediumID, selMediumFormatID);
                            if (paper != null)
                            {
                                Media.PaperID = paper.ID;
                                ClearError(ErrorType.MaintenanceInformation, Resources.PaperMismatch_Solve);
                                ClearError(ErrorType.MaintenanceInformation, Resources.PaperMismatch_MediumNotAvailable);
                            }
                            else
                            {
                                SetError(ErrorType.MaintenanceInformation, Resources.PaperMismatch_MediumNotAvailable);
                            }
                        }
                        else
                        {
                            SetError(ErrorType.MaintenanceInformation, Resources.PaperMismatch_MediumNotAvailable);
                        }
                        break;
                    }
                default:
                    {
                        // DontCheck, or any other value, clears both errors.
                        ClearError(ErrorType.MaintenanceInformation, Resources.PaperMismatch_Solve);
                        ClearError(ErrorType.MaintenanceInformation, Resources.PaperMismatch_MediumNotAvailable);
                        break;
                    }
            }
            // Re-enables the mismatch check from PaperTypeChanged.
            _solvingMismatch = false;
        }

        /// <summary>
        /// Thread function to make possible periodical media and ink update.
        /// </summary>
        private void UpdateMediaInkData(Object obj)
        {
            // Timer callbacks run on thread-pool threads; a name is only set when the thread has
            // none yet.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "InkDataThread";

            // The timer is paused first so a slow run cannot overlap the next tick; it is
            // rescheduled at the end.
            lock (mMediaInkLock)
            {
                if (mMediaInkTimer != null)
                {
                    mMediaInkTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                }
            }

            bool newMediaEntry = false;
            List<String> medias = null;
            Dictionary<String, HPZ_Medium> mediaList = null;
            if (UpdateMediaList(ref medias, ref mediaList, ref newMediaEntry))
            {
                lock (mMediaInkLock)
                {
                    // The stored lists are replaced only when a name is new or the count differs,
                    // which covers media added to or removed from the printer.
                    if (newMediaEntry || Media.PaperList.Count != medias.Count)
                    {
                        Media.PaperList = medias;
                        Media.InstanceMediaList = mediaList;
                    }
                }
                lock (mMediaInkLock)
                {
                    // Each medium's cloning flag is copied onto the paper print mode found by the
                    // medium's printer ID; media without a print mode are skipped.
                    foreach (var item in mediaList)
                    {
                        HPZ_PaperPrintMode paperItem = (Media.Model.PaperPrintModeAdmin as IPaperPrinmodesQuery).TryToFindPaperPrintModeItem(item.Value.ID);
                        if (paperItem != null)
                        {
                            paperItem.Clonable = item.Value.ClonationSupported;
                        }
                    }
                }

                // Printer and database media are synced once per bidirectional session; a failed
                // sync is retried on the next tick.
                if (_mediaSynced == false)
                {
                    Dictionary<MediaMgtResult, List<String>> notCloneableMedials = null;
                    if (Media.SyncPrinterAndDbMedias(ref notCloneableMedials))
                    {
                        _mediaSynced = true;
                    }
                }
            }

            List<PaperPathBiDirItem> mediaInfo = null;
            if (UpdateMediaInfo(ref mediaInfo))
            {
                lock (mMediaInkLock)
                {
                    mMediaInfo = mediaInfo;
                    // The manual path is added first and the roll path last, so mPrinterMedium
                    // tracks the roll. A failed read keeps the previous lists and medium.
                    mPrinterMedium = mMediaInfo[mMediaInfo.Count - 1].LoadedPaper;
                }
            }

            List<InkBiDirItem> inkInfo = null;
            if (UpdateInkInfo(ref inkInfo))
            {
                lock (mMediaInkLock)
                {
                    mInkInfo = inkInfo;
                }
            }

            lock (mMediaInkLock)
            {
                if (mMediaInkTimer != null)
                {
                    // After a successful ink read the next run comes after the full 300 s;
                    // otherwise it is retried after 6 s, with 300 s as the period afterwards.
                    if (inkInfo != null && inkInfo.Count > 0)
                        mMediaInkTimer.Change(MEDIAINK_UPDATE_TIME_MS, MEDIAINK_UPDATE_TIME_MS);
                    else
                        mMediaInkTimer.Change(STATUS_UPDATE_TIME_MS, MEDIAINK_UPDATE_TIME_MS);
                }
            }
        }

        /// <summary>
        /// Thread function to make possible periodical status update.
        /// </summary>
        private void UpdateStatusData(Object obj)
        {
            // Same pattern as the media/ink callback: name the pool thread, pause the timer,
            // update, then reschedule.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "StatusDataThread";
            // Pausing matters because a read with retries can take about 8 s per stage, longer
            // than the 6 s period.
            lock (mStatusLock)
            {
                if (mStatusTimer != null)
                    mStatusTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            String serialNumber = String.Empty;
            String firmwareVersion = String.Empty;
            PrinterStatusEnum curStatus = PrinterStatusEnum.Standby;
            PrinterErrorStatus errorStatus = PrinterErrorStatus.NoError;
            // On success the four fields are published together, and the error goes to
            // CheckErrorState. On failure the printer is marked NotPresent, while the serial
            // number and firmware keep their last values.
            if (UpdateStatus(ref curStatus, ref errorStatus, ref serialNumber, ref firmwareVersion))
            {
                lock (mStatusLock)
                {
                    mPrintStatus = curStatus;
                    mPrinterError = errorStatus;
                    mSerialNumber = serialNumber;
                    mFirmwareVersion = firmwareVersion;
                }

                CheckErrorState(errorStatus);
            }
            else
            {
                lock (mStatusLock)
                {
                    mPrintStatus = PrinterStatusEnum.NotPresent;
                    mPrinterError = PrinterErrorStatus.NotPresent;
                }
            }

            // The timer is not rescheduled when DisposeStatusAndInkUpdateTimer or
            // EstablishConnection cleared it meanwhile.
            lock (mStatusLock)
            {
                if (mStatusTimer != null)
                    mStatusTimer.Change(STATUS_UPDATE_TIME_MS, STATUS_UPDATE_TIME_MS);
            }
        }

        /// <summary>
        /// Get the printer status, error status, serial number & firmware version
        /// </summary>
        /// <param name="curStatus"></param>
        /// <param name="errorStatus"></param>
        /// <param name="serialNumber"></param>
        /// <param name="firmwareVersion"></param>
        /// <returns></returns>
        private bool UpdateStatus(ref PrinterStatusEnum curStatus, ref PrinterErrorStatus errorStatus, ref String serialNumber, ref String firmwareVersion)
        {
            // Reads the status in three retried stages. NOT-IDLE gives the activity, the
            // destination not-idle word refines it, and STATUS-PRINTER gives the error. In each
            // word the first set bit in the order tested wins, and if none is set, curStatus and
            // errorStatus keep the values passed in (Standby and NoError from UpdateStatusData).
            try
            {
                // Opens the status object only if it is missing; false means there is no
                // bidirectional link, and the caller marks the printer NotPresent.
                if (!InitStatusObject(true))
                {
                    return false;
                }

                int statusBit = 0;
                bool statusRead = false;
                int readStatusRetrialNr = 0;
                // Up to five attempts with 2 s pauses: the fifth failure returns false after four
                // pauses, about 8 s in all.
                while (statusRead == false)
                {
                    statusRead = ReadStatus(ref statusBit);
                    if (!statusRead )
                    {
                        //Retry BiDi read cyclically until connection for
                        //being uses by another application is detected
                        readStatusRetrialNr++;
                        if (readStatusRetrialNr >= 5)
                        {
                            return false;
                        }

                        System.Threading.Thread.Sleep(2000);

                    }

                }
                // Example: NOT-IDLE = 24 has bits 3 and 4 set. Bit 3 is tested first, so the state
                // is Printing and the detail word is not read.
                if (CheckBit(statusBit, 3) == true)
                {
                    curStatus = PrinterStatusEnum.Printing;
                }
                else if (CheckBit(statusBit, 4) == true)
                {
                    // The retry counter is reset so that each stage gets its own five attempts.
                    readStatusRetrialNr = 0;
                    statusRead = false;
                    while (statusRead == false)
                    {
                        statusRead = ReadNotIdleStatus(ref statusBit);
                        if (!statusRead)
                        {
                            //Retry BiDi read cyclically until connection for
                            //being uses by another application is detected
                            readStatusRetrialNr++;
                            if (readStatusRetrialNr >= 5)
                            {
                                return false;
                            }

                            System.Threading.Thread.Sleep(2000);
                        }
                    }

                    // Detail bits are tested in this order; for example, a word with bits 2 and 7
                    // set gives Drying. If no listed bit is set, the state stays Standby.
                    if (CheckBit(statusBit, 0) == true)
                    {
                        curStatus = PrinterStatusEnum.Ripped;
                    }
                    else if (CheckBit(statusBit, 1) == true)
                    {
                        curStatus = PrinterStatusEnum.Initializing;
                    }
                    else if (CheckBit(statusBit, 2) == true)
                    {
                        curStatus = PrinterStatusEnum.Drying;
                    }
                    else if (CheckBit(statusBit, 3) == true)
                    {
                        curStatus = PrinterStatusEnum.Span;
                    }
                    else if (CheckBit(statusBit, 6) == true)
                    {
                        curStatus = PrinterStatusEnum.Cutting;
                    }
                    else if (CheckBit(statusBit, 7) == true)
                    {
                        curStatus = PrinterStatusEnum.OpenMedia;
                    }
                    else if (CheckBit(statusBit, 10) == true)
                    {
                        curStatus = PrinterStatusEnum.Ground;
                    }
                    else if (CheckBit(statusBit, 11) == true)
                    {
                        curStatus = PrinterStatusEnum.Ripping;
                    }
                    else if (CheckBit(statusBit, 12) == true)
                    {
                        curStatus = PrinterStatusEnum.PrintLoading;
                    }
                    else if (CheckBit(statusBit, 16) == true)
                    {
                        curStatus = PrinterStatusEnum.JobPaused;
                    }
                }

                // statusBit is overwritten by this read, so only the error word's bits count from
                // here on.
                readStatusRetrialNr = 0;
                statusRead = false;
                while (statusRead == false)
                {
                    statusRead = ReadPrinterStatus(ref statusBit);
                    if (!statusRead)
                    {
                        //Retry BiDi read cyclically until connection for
                        //being uses by another application is detected
                        readStatusRetrialNr++;
                        if (readStatusRetrialNr >= 5)
                        {
                            return false;
                        }

                        System.Threading.Thread.Sleep(2000);
                    }
                }
                // Bit 7 (media out) outranks bit 3 (offline), which outranks bit 4, the pointer to
                // the destination error word.
                if (CheckBit(statusBit, 7) == true)
                {
                    errorStatus = PrinterErrorStatus.MediaOut;
                }
                else if (CheckBit(statusBit, 3) == true)
                {
                    errorStatus = PrinterErrorStatus.Offline;
                }
                else if (CheckBit(statusBit, 4) == true)
                {
                    // This read and the part-2 read below are not retried. An exception goes to
                    // the outer catch, and the whole update returns false.
                    _biDiStatusObj.getStatusInfoInt(STATUS_DEST_PRINT_ENG_STR, ref statusBit);
                    if (CheckBit(statusBit, 0) == true)
                    {
                        errorStatus = PrinterErrorStatus.MediaOut;
                    }
                    else if (CheckBit(statusBit, 1) == true)
                    {
                        errorStatus = PrinterErrorStatus.PrintCanceled;
                    }
                    else if (CheckBit(statusBit, 6) == true)
                    {
                        errorStatus = PrinterErrorStatus.PowerDown;
                    }
                    else if (CheckBit(statusBit, 8) == true)
                    {
                        errorStatus = PrinterErrorStatus.InkFault;
                    }
                    else if (CheckBit(statusBit, 14) == true)
                    {
                        errorStatus = PrinterErrorStatus.CutError;
                    }
                    else if (CheckBit(statusBit, 15) == true)
                    {
                        errorStatus = PrinterErrorStatus.NotPresent;
                    }
                    else if (CheckBit(statusBit, 18) == true)
                    {
                        errorStatus = PrinterErrorStatus.MediaMispositioned;
                    }
                    else if (CheckBit(statusBit, 20) == true)
                    {
                        errorStatus = PrinterErrorStatus.CuttingMechanismError;
                    }
                    else if (CheckBit(statusBit, 26) == true)
                    {
                        errorStatus = PrinterErrorStatus.PrintHeadError;
                    }
                    else if (CheckBit(statusBit, 28) == true)
                    {
                        errorStatus = PrinterErrorStatus.PlarenError;
                    }
                    else if (CheckBit(statusBit, 29) == true)
                    {
                        errorStatus = PrinterErrorStatus.StackerError;
                    }
                    else if (CheckBit(statusBit, 30) == true)
                    {
                        errorStatus = PrinterErrorStatus.InlineSensorError;
                    }
                    else if (CheckBit(statusBit, 31) == true)
                    {
                        // Bit 31 of the first destination word leads to a second word. There, bit
                        // 7 is tested before bit 6, so a word with both set gives InkSystemError.
                        _biDiStatusObj.getStatusInfoInt(STATUS_DEST_PRINT_ENG2_STR, ref statusBit);
                        if (CheckBit(statusBit, 0) == true)
                        {
                            errorStatus = PrinterErrorStatus.DoorOpen;
                        }
                        else if (CheckBit(statusBit, 1) == true)
                        {
                            errorStatus = PrinterErrorStatus.MediaMispositioned;
                        }
                        else if (CheckBit(statusBit, 2) == true)
                        {
                            errorStatus = PrinterErrorStatus.InternalMediaJam;
                        }
                        else if (CheckBit(statusBit, 3) == true)
                        {
                            errorStatus = PrinterErrorStatus.SpindleError;
                        }
                        else if (CheckBit(statusBit, 7) == true)
                        {
                            errorStatus = PrinterErrorStatus.InkSystemError;
                        }
                        else if (CheckBit(statusBit, 6) == true)
                        {
                            errorStatus = PrinterErrorStatus.InitializationRequired;
                        }
                        else if (CheckBit(statusBit, 8) == true)
                        {
                            errorStatus = PrinterErrorStatus.CarriageError;
                        }
                        else if (CheckBit(statusBit, 9) == true)
                        {
                            errorStatus = PrinterErrorStatus.FanError;
                        }
                        else if (CheckBit(statusBit, 12) == true)
                        {
                            errorStatus = PrinterErrorStatus.InkDoorOpen;
                        }
                    }
                }

                // If the printer status word needed a retry, the serial number and firmware are
                // not read this time; UpdateStatusData then stores the empty strings it passed in.
                if (readStatusRetrialNr > 0)
                {
                    return true;
                }

                // The two leading characters of each returned string are dropped by
                // CutFirst2Chars.
                _biDiStatusObj.getStatusInfoString(SERIAL_NUMBER_STR, ref serialNumber);
                if (!String.IsNullOrEmpty(serialNumber))
                {
                    serialNumber = CutFirst2Chars(serialNumber);
                }

                string date = string.Empty;
                _biDiStatusObj.getStatusInfoString(FW_ROM_REVISION_STR, ref firmwareVersion);
                _biDiStatusObj.getStatusInfoString(FW_ROM_DATECODE_STR, ref date);
                // After its first two characters are dropped, the date code needs at least six
                // characters. For a code ABCDEFGH, the version becomes the cut revision, a space
                // and GH.EF.ABCD. Without a date or a revision, the revision stays uncut.
                if (!String.IsNullOrEmpty(date) && !String.IsNullOrEmpty(firmwareVersion))
                {
                    date = CutFirst2Chars(date);
                    firmwareVersion = CutFirst2Chars(firmwareVersion) + SPACE_STR + String.Format(FIRWARE_VERSION_FORMAT, date.Substring(date.Length - 2, 2), date.Substring(4, 2), date.Substring(0, 4));
                }
            }
            catch (System.Exception e)
            {
                // Any exception, including one from strings too short to cut or slice, is traced
                // and reported as failure.
                Trace(e, "UpdateStatus");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the printer state
        /// </summary>
        /// <param name="mask"></param>
        /// <returns></returns>
        bool ReadPrinterStatus(ref int mask)
        {
            // Reads STATUS-PRINTER; an exception is traced and turned into false so that
            // UpdateStatus can retry.
            try
            {
                _biDiStatusObj.getStatusInfoInt(STATUS_PRINTER_STR, ref mask);
            }
            catch (System.Exception e)
            {
                Trace(e, "UpdateStatus");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the not idle status
        /// </summary>
        /// <param name="mask"></param>
        /// <returns></returns>
        bool ReadNotIdleStatus(ref int mask)
        {
            try
            {
                // Reads the destination not-idle word for the second stage of UpdateStatus;
                // failures become false for the retry loop.
                _biDiStatusObj.getStatusInfoInt(NOT_IDLE_DEST_PRINT_ENG_STR, ref mask);
            }
            catch (System.Exception e)
            {
                Trace(e, "UpdateStatus");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the status
        /// </summary>
        /// <param name="mask"></param>
        /// <returns></returns>
        bool ReadStatus(ref int mask)
        {
            try
            {
                // Reads NOT-IDLE for the first stage of UpdateStatus; failures become false for
                // the retry loop.
                _biDiStatusObj.getStatusInfoInt(NOT_IDLE_STR, ref mask);
            }
            catch (System.Exception e)
            {
                Trace(e, "UpdateStatus");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the informations about the media loaded in printer
        /// </summary>
        /// <param name="mediaInfo"></param>
        /// <returns></returns>
        private bool UpdateMediaInfo(ref List<PaperPathBiDirItem> mediaInfo)
        {
            try
            {
                // The online flag is checked, not the status object, so nothing is read while the
                // printer is marked offline.
                if (_biDiOnlineStatus != BiDirInfoOnlineStatus.OnLine)
                    return false;

                // Exactly two paths, manual then roll, queried as trays 1 and 2.
                mediaInfo = new List<PaperPathBiDirItem>();

                mediaInfo.Add(new PaperPathBiDirItem(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Manual, PaperPath.ManualMediaHandling));
                mediaInfo.Add(new PaperPathBiDirItem(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Roll, PaperPath.RollMediaHandling));

                for (int i = 0; i < mediaInfo.Count; i++)
                {
                    //Trays start from 1, while the array starts from 0, so the Id should be incremented
                    int trayId = i + 1;
                    //Get media size proper loaded value
                    int loadedSize = 0;
                    int dim = 0;
                    string aux = string.Empty;
                    PaperBiDirItem paperBiDirItem = new PaperBiDirItem();
                    _biDiStatusObj.getStatusInfoIntEx(TRAY_MEDIA_SIZE_LOADED_STR, trayId, ref loadedSize);
                    switch (loadedSize)
                    {
                        //101 - NOT_LOADED
                        case 101:
                            //no medium loaded
                            paperBiDirItem.LoadedPaperType = LoadedMediaType.Empty;
                            break;
                        //32766 - CUSTOM_LOADED
                        case 32766:
                            // medium loaded
                            paperBiDirItem.LoadedPaperType = LoadedMediaType.Medium;
                            break;
                        // Any other size code is marked OtherSizes with no name, vendor or
                        // dimensions, and the next tray is read.
                        default:
                            paperBiDirItem.LoadedPaperType = LoadedMediaType.OtherSizes;
                            mediaInfo[i].LoadedPaper = paperBiDirItem;
                            continue;
                    }
                    //Get media size, media name, media vendor
                    _biDiStatusObj.getStatusInfoStringEx(TRAY_MEDIA_NAME_STR, trayId, ref aux);
                    // The same aux string receives the name and then the vendor; each value is cut
                    // before the next read overwrites it.
                    paperBiDirItem.PaperName = this.CutFirst2Chars(aux);
                    _biDiStatusObj.getStatusInfoStringEx(TRAY_MEDIA_VENDOR_STR, trayId, ref aux);
                    paperBiDirItem.Vendor = this.CutFirst2Chars(aux);
                    _biDiStatusObj.getStatusInfoIntEx(TRAY_CUSTOM_MEDIA_WIDTH_STR, trayId, ref dim);
                    // Width = dim / 720 × 25.4. For example, dim 17280 gives 609.6, which
                    // PrinterMediumSize treats as millimetres.
                    paperBiDirItem.Width = ((double)dim) / (72 * 10) * 25.4;
                    _biDiStatusObj.getStatusInfoIntEx(TRAY_CUSTOM_MEDIA_LENGTH_STR, trayId, ref dim);
                    // A length of zero or less is stored as height 0; a positive length is
                    // converted like the width.
                    if (dim <= 0)
                    {
                        paperBiDirItem.Height = 0;
                    }
                    else
                    {
                        paperBiDirItem.Height = ((double)dim) / (72 * 10) * 25.4;
                    }
                    mediaInfo[i].LoadedPaper = paperBiDirItem;
                }
            }
            catch (System.Exception e)
            {
                Trace(e, "UpdateStatus");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the supported media.
        /// </summary>
        /// <param name="mediaNames"></param>
        /// <param name="mediaList"></param>
        /// <param name="newMediaEntry"></param>
        /// <returns></returns>
        private bool UpdateMediaList(ref List<String> mediaNames, ref Dictionary<String, HPZ_Medium> mediaList, ref bool newMediaEntry)
        {
            try
            {
                // Needs the online flag and a paper-management object, which is created here if it
                // is missing.
                if (_biDiOnlineStatus != BiDirInfoOnlineStatus.OnLine || !InitPaperObject(false))
                    return false;

                String mediaInfo = string.Empty;
                mPaperObj.getMediaListWithProperties(ref mediaInfo);
                // newMediaEntry is reset only after the remote call, so a failed call leaves the
                // caller's flag untouched.
                newMediaEntry = false;

                mediaNames = new List<string>();
                mediaList = new Dictionary<string, HPZ_Medium>();

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(mediaInfo);
                // Walks sibling Medium elements, starting from the first one found, and stops at
                // the first sibling with another name.
                for (System.Xml.XmlNode node = XmlTool.GetXmlNode(doc.DocumentElement, MEDIUM_STR); node != null && node.Name == MEDIUM_STR; node = node.NextSibling)
                {
                    HPZ_Medium medium = new HPZ_Medium(node.OuterXml);
                    // Names are unique in the result: a repeated name updates the first medium
                    // instead of adding a second entry.
                    if (!mediaNames.Contains(medium.Name))
                    {
                        mediaNames.Add(medium.Name);
                        mediaList.Add(medium.Name, medium);
                        // newMediaEntry becomes true at the first name that is missing from the
                        // current Media.PaperList, or when that list is null; once it is true,
                        // later names are not checked.
                        if (!newMediaEntry)
                        {
                            lock (mMediaInkLock)
                            {
                                if (Media.PaperList == null || !Media.PaperList.Contains(medium.Name))
                                {
                                    newMediaEntry = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        HPZ_Medium existing = null;
                        mediaList.TryGetValue(medium.Name, out existing);
                        if (existing != null)
                        {
                            existing.Update(medium);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Trace(e, "UpdateStatus");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the informations about printer inks
        /// </summary>
        /// <param name="inkInfo"></param>
        /// <returns></returns>
        private bool UpdateInkInfo(ref List<InkBiDirItem> inkInfo)
        {
            try
            {
                if (_biDiOnlineStatus != BiDirInfoOnlineStatus.OnLine)
                    return false;

                int ink_level1 = 0;
                inkInfo = new List<InkBiDirItem>();
                // Cartridges are numbered from 1 up to GetInkNr, which is evaluated again on each
                // loop test. Each entry starts with status OK until a mask below marks it.
                for (int i = 1; i <= GetInkNr(); i++)
                {
                    Color col;
                    String name = "";
                    InkBiDirItem inkObj = new InkBiDirItem();
                    inkObj.Status = InkStatus.OK;
                    inkObj.Color = GetColorOfCartridge(i);
                    GetColorAndName(inkObj.Color, out col, out name);
                    inkObj.InkColor = col;
                    inkObj.DisplayName = name;
                    inkInfo.Add(inkObj);
                }

                // Levels are read by cartridge index; for example, cartridge 3 goes into
                // inkInfo[2].
                for (int i = 1; i <= inkInfo.Count; i++)
                {
                    _biDiStatusObj.getStatusInfoIntEx(AGENT_SUPPLY_LEVEL_STR, i, ref ink_level1);
                    inkInfo[i - 1].Level = ink_level1;
                }

                // The masks are applied from mildest to most severe, and a later status overwrites
                // an earlier one. A cartridge flagged both low and out ends as InkOut, and Missing
                // wins over everything else.
                int errorMask = 0;
                _biDiStatusObj.getStatusInfoInt(STATUS_AGENT_SUPPLY_LOW_STR, ref errorMask);
                SetInkStatus(inkInfo, InkStatus.InkLow, errorMask);

                _biDiStatusObj.getStatusInfoInt(STATUS_AGENT_SUPPLY_NEARLY_OUT_STR, ref errorMask);
                SetInkStatus(inkInfo, InkStatus.InkNearlyOut, errorMask);

                _biDiStatusObj.getStatusInfoInt(NOT_READY_AGENT_SUPPLY_OUT_STR, ref errorMask);
                SetInkStatus(inkInfo, InkStatus.InkOut, errorMask);

                _biDiStatusObj.getStatusInfoInt(NOT_READY_AGENT_SUPPLY_INCORRECT_STR, ref errorMask);
                SetInkStatus(inkInfo, InkStatus.Incorrect, errorMask);

                _biDiStatusObj.getStatusInfoInt(NOT_READY_AGENT_SUPPLY_FAILURE_STR, ref errorMask);
                SetInkStatus(inkInfo, InkStatus.InstallationError, errorMask);

                _biDiStatusObj.getStatusInfoInt(NOT_READY_AGENT_SUPPLY_MISSING_STR, ref errorMask);
                SetInkStatus(inkInfo, InkStatus.Missing, errorMask);
            }
            catch (System.Exception e)
            {
                Trace(e, "UpdateStatus");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the informations about printer heads
        /// </summary>
        /// <param name="penInfo"></param>
        /// <returns></returns>
        private bool UpdatePrintHeadInfo(ref List<PrintHeadBiDirItem> penInfo)
        {
            try
            {
                if (_biDiOnlineStatus != BiDirInfoOnlineStatus.OnLine)
                    return false;

                int errorMask = 0;
                penInfo = new List<PrintHeadBiDirItem>();
                int nrPrintHeads = 0;
                // The head count comes from the printer. Heads are numbered from 1 in the display
                // name, the serial query and GetColorsOfPrintHead.
                _biDiStatusObj.getStatusInfoInt(NUMBER_OF_MARKING_AGENTS_STR, ref nrPrintHeads);
                for (int i = 1; i <= nrPrintHeads; i++)
                {
                    String printerSN = "";
                    PrintHeadBiDirItem printHeadObj = new PrintHeadBiDirItem();
                    printHeadObj.DisplayName = String.Format(QUARORIO.Localized.Resources.Properties.Resources.PrintHead, i);
                    _biDiStatusObj.getStatusInfoStringEx(AGENT_SERIAL_NUMBER_STR, i, ref printerSN);
                    printHeadObj.SerialNumber = CutFirst2Chars(printerSN);
                    printHeadObj.HeadColorTypes = GetColorsOfPrintHead(i);
                    // The model may return no colours for a head; its colour and name lists then
                    // stay as created.
                    if (printHeadObj.HeadColorTypes != null)
                    {
                        for (int j = 0; j < printHeadObj.HeadColorTypes.Count; j++)
                        {
                            Color color;
                            String name = String.Empty;

                            GetColorAndName(printHeadObj.HeadColorTypes[j], out color, out name);
                            printHeadObj.HeadColors.Add(color);
                            printHeadObj.HeadColorNames.Add(name);
                        }
                    }
                    printHeadObj.Status = PrintHeadStatus.OK;
                    penInfo.Add(printHeadObj);
                }

                // The error masks use bit i for list index i, that is, head i+1. Later masks
                // overwrite earlier statuses, so Missing wins.
                _biDiStatusObj.getStatusInfoInt(NOT_READY_MARKING_AGENT_FAILURE_STR, ref errorMask);
                SetPrintHeadStatus(penInfo, PrintHeadStatus.InstallationError, errorMask);

                _biDiStatusObj.getStatusInfoInt(NOT_READY_INCORRECT_MARKING_AGENT_STR, ref errorMask);
                SetPrintHeadStatus(penInfo, PrintHeadStatus.Incorrect, errorMask);

                _biDiStatusObj.getStatusInfoInt(NOT_READY_MARKING_AGENT_MISSING_STR, ref errorMask);
                SetPrintHeadStatus(penInfo, PrintHeadStatus.Missing, errorMask);
            }
            catch (System.Exception e)
            {
                Trace(e, "UpdateStatus");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ensures a status object for the current TCP/IP or USB link, and with force replaces an
        /// existing one. It returns false and leaves the object null when the connection conditions
        /// fail or init throws; a throw also sets the online state to OffLine. For any other
        /// connection type it returns true without creating anything.
        /// </summary>
        protected bool InitStatusObject(bool force)
        {
            if (CheckBiDiConnectionConditions(false) != BiDirInfoStatus.Available)
            {
                lock (_statusObjLock)
                {
                    _biDiStatusObj = null;
                }
                return false;
            }

            if (CurrentConnection is PrinterTcpipConnection)
            {
                PrinterTcpipConnection tcpConnection = (PrinterTcpipConnection)CurrentConnection;
                lock (_statusObjLock)
                {
                    if (force || _biDiStatusObj == null)
                    {
                        _biDiStatusObj = new CStatusImplementation();

                        try
                        {
                            // The address is stored before init, so it is recorded even if init
                            // then fails.
                            _biDiAdress = tcpConnection.TcpIpAddress;
                            _biDiStatusObj.init(tcpConnection.TcpIpAddress);
                        }
                        catch
                        {
                            _biDiStatusObj = null;
                            _biDiOnlineStatus = BiDirInfoOnlineStatus.OffLine;
                            return false;
                        }
                    }
                }
            }
            else if (CurrentConnection is PrinterUSBConnection)
            {
                PrinterUSBConnection usbConn = (PrinterUSBConnection)CurrentConnection;


                lock (_statusObjLock)
                {
                    if (force || _biDiStatusObj == null)
                    {
                        //Try to open the USB device only if the connection is not already established

                        try
                        {
                            // The USB bridge is opened only when no SNMP address is known, so a
                            // forced refresh reuses a bridge that is already open.
                            if (String.IsNullOrEmpty(_usbToTcpData.ip_SNMP))
                            {
                                String xml = GetInitXML();
                                _usbToTcpData = HP_TCPIP_USB.openDevice(ref xml);
                            }

                            _biDiStatusObj = new CStatusImplementation();
                            _biDiAdress = usbConn.SerialNr;
                            // Over USB, the status object talks to the SNMP address and port that
                            // the bridge provides.
                            _biDiStatusObj.initUsb(_usbToTcpData.ip_SNMP, _usbToTcpData.port_SNMP);
                        }
                        catch
                        {
                            _biDiStatusObj = null;
                            _biDiOnlineStatus = BiDirInfoOnlineStatus.OffLine;
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private bool InitPaperObject(bool force)
        {
            if (CheckBiDiConnectionConditions(false) != BiDirInfoStatus.Available)
            {
                lock (_paperObjLock)
                {
                    mPaperObj = null;
                }
                return false;
            }

            if (CurrentConnection is PrinterTcpipConnection)
            {
                PrinterTcpipConnection tcpConnection = (PrinterTcpipConnection)CurrentConnection;
                lock (_paperObjLock)
                {
                    if (force || mPaperObj == null)
                    {
                        mPaperObj = new CPaperManagement();
                        mPaperObj.setPrinterURL(HTTP_STR + tcpConnection.TcpIpAddress + COLON_STR + _8085_STR);
                    }
                }
            }
            else if (CurrentConnection is PrinterUSBConnection)
            {
                PrinterUSBConnection usbConn = (PrinterUSBConnection)CurrentConnection;
                lock (_paperObjLock)
                {
                    if (force || mPaperObj == null)
                    {
                        mPaperObj = new CPaperManagement();
                        mPaperObj.setPrinterURL(HTTP_STR + this._usbToTcpData.ip_MediaManagement + ":" + this._usbToTcpData.port_MediaManagement.ToString());
                    }
                }
            }
            return true;
        }

        protected bool InitRemoteManagerObject(bool force)
        {
            if (CheckBiDiConnectionConditions(false) != BiDirInfoStatus.Available)
            {
                lock (_remoteMgrLock)
                {
                    mRemoteMgrObj = null;
                }
                return false;
            }

            if (CurrentConnection is PrinterTcpipConnection)
            {
                PrinterTcpipConnection tcpConnection = (PrinterTcpipConnection)CurrentConnection;
                lock (_remoteMgrLock)
                {
                    if (force || mRemoteMgrObj == null)
                    {
                        mRemoteMgrObj = new CRemoteManagementImplementation();
                        mRemoteMgrObj.init(HTTP_STR + tcpConnection.TcpIpAddress + COLON_STR + _8086_STR);
                    }
                }
            }

            else if (CurrentConnection is PrinterUSBConnection)
            {
                lock (_remoteMgrLock)
                {
                    if (force || mRemoteMgrObj == null)
                    {
                        mRemoteMgrObj = new CRemoteManagementImplementation();
                        mRemoteMgrObj.init(HTTP_STR + this._usbToTcpData.h_MediaCalibration.ToString() + ":" + this._usbToTcpData.port_MediaCalibration.ToString());
                    }
                }
            }
            // The colour calibration helper is rebuilt whenever both the remote-management and
            // status objects exist after this call.
            if (mRemoteMgrObj != null && _biDiStatusObj != null)
            {
                _iHPZ_AdvancedColorCalibration = new QUARORIO.Printers.HPZ_Series.HPZ_AdvancedColorCalibration(mRemoteMgrObj, _biDiStatusObj);
            }
            return true;
        }

        private void CloseBiDiConnection()
        {
            // Each object is cleared under its own lock, the same lock its Init method uses.
            lock (_paperObjLock)
            {
                mPaperObj = null;
            }

            lock (_statusObjLock)
            {
                // An open USB bridge is closed and its addresses cleared. The next
                // InitStatusObject then reopens it, and IsJobAccountingSupported reports false for
                // USB.
                if (!String.IsNullOrEmpty(this._usbToTcpData.ip_SNMP))
                {
                    HP_TCPIP_USB.closeDevice(ref this._usbToTcpData);
                    this._usbToTcpData.ip_SNMP = String.Empty;
                    this._usbToTcpData.ip_EmbeddedWebServer = String.Empty;
                    this._usbToTcpData.ip_MediaManagement = String.Empty;
                    this._usbToTcpData.ip_MediaCalibration = String.Empty;
                }
                _biDiStatusObj = null;
            }

            lock (_remoteMgrLock)
            {
                mRemoteMgrObj = null;
            }
        }

        /// <summary>
        /// Maps an ink enum to a display colour and a localised name. The three black variants
        /// share Color.Black, and unknown values give white with an error text.
        /// </summary>
        private void GetColorAndName(InkColorEnum col, out Color retColor, out String retName)
        {
            switch (col)
            {
                case InkColorEnum.Optimizer:
                    retColor = Color.White;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_GlossEnhancer;
                    break;
                case InkColorEnum.Cyan:
                    retColor = Color.Cyan;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Cyan;
                    break;
                case InkColorEnum.LightCyan:
                    retColor = Color.LightCyan;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_LightCyan;
                    break;
                case InkColorEnum.Magenta:
                    retColor = Color.Magenta;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Magenta;
                    break;
                case InkColorEnum.LightMagenta:
                    retColor = Color.FromArgb(0xff, 0xff, 0xe0, 0xff);
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_LightMagenta;
                    break;
                case InkColorEnum.Yellow:
                    retColor = Color.Yellow;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Yellow;
                    break;
                case InkColorEnum.Black:
                    retColor = Color.Black;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Black;
                    break;
                case InkColorEnum.PhotoBlack:
                    retColor = Color.Black;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_PhotoBlack;
                    break;
                case InkColorEnum.MatteBlack:
                    retColor = Color.Black;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_MatteBlack;
                    break;
                case InkColorEnum.Gray:
                    retColor = Color.Gray;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Gray;
                    break;
                case InkColorEnum.LightGray:
                    retColor = Color.LightGray;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_LightGray;
                    break;
                case InkColorEnum.DarkGray:
                    retColor = Color.DarkGray;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_DarkGray;
                    break;
                case InkColorEnum.Red:
                    retColor = Color.Red;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Red;
                    break;
                case InkColorEnum.Green:
                    retColor = Color.Green;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Green;
                    break;
                case InkColorEnum.Blue:
                    retColor = Color.Blue;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Blue;
                    break;
                case InkColorEnum.Orange:
                    retColor = Color.Orange;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Orange;
                    break;
                case InkColorEnum.Violet:
                    retColor = Color.Violet;
                    retName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Violet;
                    break;
                default:
                    retColor = Color.White;
                    retName = String.Format(Resources.Error, QUARORIO.Localized.Resources.Properties.Resources.InvalidColor);
                    break;
            }
        }

        /// <summary>
        /// Each ink's bit comes from the model's GetBitValOfColor, not from its position in the
        /// list.
        /// </summary>
        private void SetInkStatus(List<InkBiDirItem> inkList, InkStatus status, Int32 errorMask)
        {
            for (int i = 0; i < inkList.Count; i++)
            {
                if (CheckBit(errorMask, GetBitValOfColor(inkList[i].Color)) == true)
                {
                    inkList[i].Status = status;
                }
            }
        }

        /// <summary>
        /// Unlike inks, heads use their list index as the bit.
        /// </summary>
        private void SetPrintHeadStatus(List<PrintHeadBiDirItem> penList, PrintHeadStatus status, Int32 errorMask)
        {
            for (int i = 0; i < penList.Count; i++)
            {
                if (CheckBit(errorMask, i) == true)
                {
                    penList[i].Status = status;
                }
            }
        }

        /// <summary>
        /// Example: mask 24 (bits 3 and 4) with bit 3 gives 8 &amp; 24 = 8, so true. Bit 31 selects
        /// the sign bit, which the &amp; test handles as well.
        /// </summary>
        private bool CheckBit(int mask, int bit)
        {
            int tmpMask = 1 << bit;
            if ((mask & tmpMask) == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Drops the two leading characters of a printer string; a string shorter than two
        /// characters, or null, makes this throw.
        /// </summary>
        public String CutFirst2Chars(string str)
        {
            return str.Remove(0, 2);
        }
        #endregion
        #region PrinterBase abstract methods

        #region Properties
        #region Get Printer Info
        public override PrinterStatusEnum PrintStatus
        {
            get
            {
                // Written by the status timer under the same lock, so each getter returns one
                // consistent value.
                lock (mStatusLock)
                {
                    return mPrintStatus;
                }
            }
        }

        public override PrinterErrorStatus PrinterError
        {
            get
            {
                lock (mStatusLock)
                {
                    return mPrinterError;
                }
            }
        }

        public override String PrinterMedium
        {
            get
            {
                // Reading the medium also runs a postponed mismatch check; until the roll has been
                // read, the result is an empty string.
                if (mPrinterMedium != null)
                {
                    if (_mismatchHandlingPostponed)
                    {
                        HandlePaperMismatch();
                    }

                    return mPrinterMedium.DisplayName;
                }
                else
                {
                    return "";
                }
            }
        }

        public override String PrinterMediumSize
        {
            get
            {
                if (mPrinterMedium != null)
                {
                    if (_mismatchHandlingPostponed)
                    {
                        HandlePaperMismatch();
                    }

                    // Width is rounded to whole millimetres first; for inch it is converted and
                    // rounded to one decimal.
                    double widht = Math.Round(mPrinterMedium.Width, 0);
                    QUARORIO.BasicTypes.Types.LengthUnit lengthUnit = base.PrinterPool.GetDefaultLenghtUnit();
                    if (lengthUnit == QUARORIO.BasicTypes.Types.LengthUnit.inch)
                    {
                        widht = Units.ConvertLength(Units.GetLengthUnitID(QUARORIO.BasicTypes.Types.LengthUnit.mm), Units.GetLengthUnitID(QUARORIO.BasicTypes.Types.LengthUnit.inch), widht);
                        widht = Math.Round(widht, 1);
                    }
                    String mediumSize = String.Empty;
                    // A Medium load shows the width only, an Empty load shows width x height, and
                    // any other load type gives an empty string. Example: width 609.6 with unit mm
                    // gives 610 mm.
                    if (mPrinterMedium.LoadedPaperType == LoadedMediaType.Medium)
                    {
                        mediumSize = widht.ToString() + SPACE_STR + lengthUnit.ToString();
                    }
                    else if (mPrinterMedium.LoadedPaperType == LoadedMediaType.Empty)
                    {
                        double height = Math.Round(mPrinterMedium.Height, 0);
                        if (lengthUnit == QUARORIO.BasicTypes.Types.LengthUnit.inch)
                        {
                            height = Units.ConvertLength(Units.GetLengthUnitID(QUARORIO.BasicTypes.Types.LengthUnit.mm), Units.GetLengthUnitID(QUARORIO.BasicTypes.Types.LengthUnit.inch), height);
                            height = Math.Round(height, 1);
                        }
                        mediumSize = widht.ToString() + " x " + height.ToString() + SPACE_STR + lengthUnit.ToString();
                    }
                    return mediumSize;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        public override String PrinterSerialNumber
        {
            get
            {
                lock (mStatusLock)
                {
                    return mSerialNumber;
                }
            }

        }

        public override String PrinterFirmwareVersion
        {
            get
            {
                lock (mStatusLock)
                {
                    return mFirmwareVersion;
                }
            }

        }

        /// <summary>
        /// Gets the online status of the printer.
        /// </summary>
        /// <returns></returns>
        public override BiDirInfoOnlineStatus GetOnLineStatus()
        {
            // OnLine exactly when GetStatus reports Available, that is, when a status object
            // exists on a non-spooler connection.
            BiDirInfoOnlineStatus onlineStatus = BiDirInfoOnlineStatus.OffLine;

            if (GetStatus() == BiDirInfoStatus.Available)
            {
                onlineStatus = BiDirInfoOnlineStatus.OnLine;
            }

            return onlineStatus;
        }

        /// <summary>
        /// Gets the BiDi status of the printer.
        /// </summary>
        /// <returns>Returns the BiDi status of the printer</returns>
        public override BiDirInfoStatus GetStatus()
        {
            // Does not contact the printer. A spooler connection gives
            // NotApplicableForConnectionType, an existing status object gives Available, and
            // anything else gives ConnectionFail.
            BiDirInfoStatus statusInfo = BiDirInfoStatus.ConnectionFail;

            if (CurrentConnection is PrinterSpoolerConnection)
            {
                statusInfo = BiDirInfoStatus.NotApplicableForConnectionType;
            }
            else if (_biDiStatusObj != null)
            {
                statusInfo = BiDirInfoStatus.Available;
            }

            return statusInfo;
        }

        /// <summary>
        /// Get inks from buffer
        /// </summary>
        /// <returns></returns>
        public override List<InkBiDirItem> GetInks()
        {
            // Returns the list the timer last stored, not a copy. The lock only covers reading the
            // field, and the result is null before the first successful read.
            lock (mMediaInkLock)
            {
                return mInkInfo;
            }
        }

        /// <summary>
        /// Get papers from buffer
        /// </summary>
        /// <returns></returns>
        public override List<PaperPathBiDirItem> GetPaperPaths()
        {
            lock (mMediaInkLock)
            {
                return mMediaInfo;
            }
        }

        /// <summary>
        /// Get print heads from buffer
        /// </summary>
        /// <returns></returns>
        public override List<PrintHeadBiDirItem> GetPrintHeads()
        {
            lock (mMediaInkLock)
            {
                return mPenInfo;
            }
        }
        #endregion
        #endregion
        #endregion

        #region IPrinterMediaMgt Members
        /// <summary>
        /// Creates a custom paper on the printer as a clone of a parent medium and registers it
        /// locally. The parent is found through the advanced paper's ParentPaper: the parent
        /// paper's aliases and name are looked up in the printer media list. The first hit with a
        /// ParentID supplies that ID; a hit without one supplies its own ID, but only if it can be
        /// cloned.
        /// </summary>
        public MediaMgtResult AddMedia(Guid mediaId)
        {
            IPrinterPaper printerPaperObj = null;
            try
            {
                printerPaperObj = base.PrinterPaperPool.GetPrinterInstancePaper(mediaId, base.PrinterTypeID, Guid.Empty);
                if (printerPaperObj == null)
                {
                    return MediaMgtResult.AddFailed;
                }
            }
            catch (Exception e)
            {
                // A NullReferenceException from the pool counts as ModifyFailed; any other
                // exception is rethrown to the caller.
                if (e is NullReferenceException)
                {
                    return MediaMgtResult.ModifyFailed;
                }
                throw e;
            }

            // The paper is added to the model before any further checks, so it stays there even
            // when a later check fails.
            Model.AddPaper(printerPaperObj, PaperPool.GetPaperTypeName(printerPaperObj.PaperTypeID));
            var printerAdvancedPaper = printerPaperObj.AdvancedSettings as HPZ_AdvancedPaper;
            // A missing HPZ advanced paper or a ParentPaper of "-1" is rejected before the printer
            // is contacted.
            if (printerAdvancedPaper == null || printerAdvancedPaper.ParentPaper == "-1")
            {
                return MediaMgtResult.AddFailed;
            }

            // Needs the online flag, a paper-management object and the printer media list.
            if (_biDiOnlineStatus != BiDirInfoOnlineStatus.OnLine || !InitPaperObject(false) || Media.InstanceMediaList == null)
            {
                return MediaMgtResult.DeviceFailure;
            }

            var parentPaper = Model.TryToFindPaperPrintModeItem(printerAdvancedPaper.ParentPaper);
            Guid parentPaperId = parentPaper != null ? parentPaper.PaperID : Guid.Empty;
            List<string> aliasNames = PaperPool.GetPaperTypeNameAliases(parentPaperId);
            if(aliasNames == null)
                aliasNames = new List<string>();
            // The parent's own name is tried after its aliases; with no parent print-mode item,
            // the names for the empty GUID are looked up.
            aliasNames.Add(PaperPool.GetPaperTypeName(parentPaperId));

            HPZ_Medium existing = null;
            String parentId = String.Empty;
            foreach (var aliasName in aliasNames)
            {
                if (Media.InstanceMediaList.TryGetValue(aliasName, out existing))
                {
                    if (!String.IsNullOrEmpty(existing.ParentID))
                    {
                        parentId = existing.ParentID;
                        break;
                    }
                    else
                    {
                        if (existing.ClonationSupported)
                        {
                            parentId = existing.ID;
                            break;
                        }
                    }
                }
            }
            // If no parent is found, or none can be cloned, nothing is sent to the printer.
            if (String.IsNullOrEmpty(parentId))
            {
                return MediaMgtResult.AddFailed;
            }

            String customPaperId = String.Empty;
            string mediaName = base.PaperPool.GetPaperTypeName(mediaId);

            remoteAccess.PaperManagement.Outcome outcome = remoteAccess.PaperManagement.Outcome.Failure;
            try
            {
                // The printer reports whether it created a new paper or changed an existing one. A
                // change returns ModifyOk without touching the local lists.
                mPaperObj.CreateNewCustomPaperWithResult(mediaName, parentId, ref customPaperId, ref outcome);
                switch (outcome)
                {
                    case remoteAccess.PaperManagement.Outcome.SuccessChange:
                        return MediaMgtResult.ModifyOk;
                    case remoteAccess.PaperManagement.Outcome.SuccessCreate:
                        {
                            // A created paper is added to PaperList and stored in the media list
                            // under its name, with the new printer ID, the parent ID and cloning
                            // turned off.
                            lock (mMediaInkLock)
                            {
                                if (!Media.PaperList.Contains(mediaName))
                                {
                                    Media.PaperList.Add(mediaName);
                                }

                                if (Media.InstanceMediaList.ContainsKey(mediaName))
                                {
                                    var hpMedium = Media.InstanceMediaList[mediaName];
                                    hpMedium.ID = customPaperId;
                                    hpMedium.ParentID = parentId;
                                    hpMedium.ClonationSupported = false;
                                }
                                else
                                {
                                    HPZ_Medium newHpMedium = new HPZ_Medium();
                                    newHpMedium.ID = customPaperId;
                                    newHpMedium.ParentID = parentId;
                                    newHpMedium.ClonationSupported = false;
                                    Media.InstanceMediaList.Add(mediaName, newHpMedium);
                                }
                            }
                            // The new paper's print-mode entry inherits the print modes of the
                            // parent QUARORIO paper when one is set, otherwise those of the
                            // printer parent. If neither is found, no entry is added.
                            if (!Model.PaperPrintModeList.ContainsKey(mediaId))
                            {
                                HPZ_PaperPrintMode paperPrintModeObj = new HPZ_PaperPrintMode(mediaId, customPaperId, printerAdvancedPaper.ParentQUARORIOPaper, true, mediaName);
                                HPZ_PaperPrintMode parentPaperPrintModeObj = null;
                                if (printerAdvancedPaper.ParentQUARORIOPaper != string.Empty)
                                {
                                    parentPaperPrintModeObj = Model.TryToFindPaperPrintModeItem(printerAdvancedPaper.ParentQUARORIOPaper);
                                }
                                else
                                {
                                    parentPaperPrintModeObj = Model.TryToFindPaperPrintModeItem(printerAdvancedPaper.ParentPaper);
                                }

                                if (parentPaperPrintModeObj != null)
                                {
                                    paperPrintModeObj.HPZPrintModes = parentPaperPrintModeObj.HPZPrintModes;
                                    Model.PaperPrintModeAdmin.Add(mediaId, paperPrintModeObj);
                                }
                            }
                            break;
                        }

                    default:
                        return MediaMgtResult.ModifyFailed;
                }
            }
            catch
            {
                // Exceptions from the printer call or the local updates give ModifyFailed.
                return MediaMgtResult.ModifyFailed;
            }
            return MediaMgtResult.Success;
        }

        public MediaMgtResult RemoveMedia(Guid mediaId)
        {
            // The print-mode entry is removed before any check, so it is gone even if the printer
            // cannot be reached.
            Model.PaperPrintModeAdmin.Remove(mediaId);

            if (_biDiOnlineStatus != BiDirInfoOnlineStatus.OnLine || !InitPaperObject(false) || Media.InstanceMediaList == null)
            {
                return MediaMgtResult.DeviceFailure;
            }

            // The printer entry is found by the paper's aliases or name and deleted by its printer
            // ID. Only PaperList is updated here; InstanceMediaList is left unchanged.
            HPZ_Medium item = Media.GetHPZMedium(mediaId);
            if (item == null)
            {
                return MediaMgtResult.NotFound;
            }

            try
            {
                mPaperObj.deleteCustomPaper(item.ID);

                lock (mMediaInkLock)
                {
                    Media.PaperList.Remove(item.Name);
                }
            }
            catch
            {
                return MediaMgtResult.ModifyFailed;
            }
            return MediaMgtResult.Success;
        }

        /// <summary>
        /// Updating works as delete plus add: the entry under the old name is deleted on the
        /// printer, then AddMedia creates it for mediaId. If the add fails, the old entry is
        /// already gone.
        /// </summary>
        public MediaMgtResult UpdateMedia(Guid mediaId, string origName)
        {
            if (_biDiOnlineStatus != BiDirInfoOnlineStatus.OnLine || !InitPaperObject(false) || Media.InstanceMediaList == null)
            {
                return MediaMgtResult.DeviceFailure;
            }

            HPZ_Medium medium = null;
            Media.InstanceMediaList.TryGetValue(origName, out medium);

            if (medium == null)
            {
                return MediaMgtResult.NotFound;
            }
            try
            {
                mPaperObj.deleteCustomPaper(medium.ID);

                lock (mMediaInkLock)
                {
                    Media.PaperList.Remove(medium.Name);
                }
            }
            catch
            {
                return MediaMgtResult.ModifyFailed;
            }

            return AddMedia(mediaId);
        }
        #endregion

        #region IInternalMeasDevPrinter

        public bool IsAutoCalibrationEnabled()
        {

            InternalMeasurementDevices? internalMeasurementDevice = GetInternalMeasurementDevices();
            // An unset device passes this test; only an explicit NoDevice disables
            // auto-calibration.
            if (internalMeasurementDevice.HasValue && internalMeasurementDevice.Value == InternalMeasurementDevices.NoDevice)
            {
                return false;
            }

            // Auto is what every connection type other than TCP/IP and USB reports, so such
            // connections disable auto-calibration.
            if (this.PrinterInstanceMeasDev == QUARORIO.CP.CaliContainers.MeasurementDeviceType.Auto)
            {
                return false;
            }

            if (base.PaperPool == null)
            {
                return false;
            }
            // Auto-calibration also requires a roll paper size.
            if (base.PaperPool.IsPaperSizeRoll(Media.PaperSize) == false)
            {
                return false;
            }

            return true;
        }

        public InternalMeasurementDevices? GetInternalMeasurementDevices()
        {
            InternalMeasurementDevices? retValue = null;
            // The device is read from this instance's own XML. A missing node, or a value
            // Enum.Parse rejects, gives null.
            String xmlConfig = GetXML();
            XmlDocument doc = new XmlDocument();

            doc.LoadXml(xmlConfig);
            String xmlMeasDevValue = XmlTool.ReadXmlNode(doc.DocumentElement, "Extra|PrinterSpecifics|MeasurementDevice|MeasurementDevice");
            if (string.IsNullOrEmpty(xmlMeasDevValue))
                return retValue;

            try
            {
                retValue = (InternalMeasurementDevices)Enum.Parse(typeof(InternalMeasurementDevices), xmlMeasDevValue);
            }
            catch (Exception)
            {
                return (InternalMeasurementDevices?)null;
            }
            return retValue;
        }

        #endregion

        #region IPaperMismatchSetting Members

        [QUARORIODisplay("Max. Iterations", "Auto Calibration", "The maximum number of auto calibration iterations.", Priority = 10, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "MaxIterations", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "MaxNumberOfAutoCaliIterations")] // 'Max. Iterations'; 'Auto Calibration'; 'The maximum number of auto calibration iterations'
        [QUARORIOEnumGroup("AutoCalibration")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "MaxCaliIterations")]
        public override int MaxCaliIterations
        {
            set
            {
                // Values below 1 are stored as 1; for example, 0 or -3 become 1.
                if (value < 1)
                {
                    mMaxCaliIterations = 1;
                }
                else
                {
                    mMaxCaliIterations = value;
                }
            }
            get
            {
                return mMaxCaliIterations;
            }
        }

        [QUARORIODisplay("Maximum dE for Pre-Linearization", "Auto Calibration", "The maximum dE for Pre-Linearization.", Priority = 10, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "MaxDeltaEForPreLin", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "MaxDeltaEForPreLinearization")] // 'Maximum dE for Pre-Linearization'; 'Auto Calibration'; 'The maximum dE for Pre-Linearization'
        [QUARORIOEnumGroup("PreLinearization")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationMaxDeltaE")]
        public override double PreLinearizationMaxDeltaE
        {
            set
            {
                // Negative dE values are stored as 0.
                if (value < 0)
                {
                    mMaxPreLinDeltaE = 0;
                }
                else
                {
                    mMaxPreLinDeltaE = value;
                }
            }
            get
            {
                return mMaxPreLinDeltaE;
            }
        }

        [QUARORIODisplay("Maximum Average dE for Pre-Linearization", "Auto Calibration", "The average dE for Pre-Linearization.", Priority = 10, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "MaxAverageDeltaEForPreLin", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "AverageDeltaEForPreLinearization")] // 'Average dE for Pre-Linearization'; 'Auto Calibration'; 'The average dE for Pre-Linearization'
        [QUARORIOEnumGroup("PreLinearization")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationAverageDeltaE")]
        public override double PreLinearizationAverageDeltaE
        {
            set
            {
                // Negative average dE values are stored as 0.
                if (value < 0)
                {
                    mAveragePreLinDeltaE = 0;
                }
                else
                {
                    mAveragePreLinDeltaE = value;
                }
            }
            get
            {
                return mAveragePreLinDeltaE;
            }
        }

        [QUARORIODisplay("Maintenance Function", "Auto Calibration", "AutoCali Wizard maintenance function.", SourceName = "GetMaintenanceFct", Priority = 5, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "MaintencanceFct_MaintenanceFuction", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "MaintencanceFct_MaintenanceFuctionDescription")] // Maintenance Function; Auto Calibration; AutoCali Wizard maintenance function.
        [QUARORIOEnumGroup("AutoCalibration")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "MaintenanceFunction")]
        public MaintenanceFunctions MaintenanceFct
        {
            get
            {
                return _maintenanceFct;
            }
            set
            {
                _maintenanceFct = value;
            }
        }

        /// <summary>
        /// Source for the MaintenanceFct choice: no function or one of three printer functions.
        /// </summary>
        public QUARORIOPropertyItemCollection GetMaintenanceFct(Object target, PropertyInfo property)
        {
            var propCol = new QUARORIOPropertyItemCollection {
				new QUARORIOPropertyItem(Resources.MaintencanceFct_No, MaintenanceFunctions.No),
				new QUARORIOPropertyItem(Resources.AlignPrintHeads, MaintenanceFunctions.F305_HPColorCaliProc), // Align print heads
				new QUARORIOPropertyItem(Resources.HPColorCalibration, MaintenanceFunctions.F330_HPColorCali), // HP Color Calibration
				new QUARORIOPropertyItem(Resources.CalibratePaperAdvance, MaintenanceFunctions.F331_PostScanRLOptCali) // Calibrate paper advance
			};
            return propCol;
        }

        #endregion

        #region IPrinterJobAccounting Members

        /// <summary>
        /// TCP/IP always supports job accounting. USB supports it only while the bridge exposes an
        /// embedded web server address, which is checked under the job lock.
        /// </summary>
        public override bool IsJobAccountingSupported()
        {
            if (CurrentConnection != null)
            {
                switch (CurrentConnection.ConnectType)
                {
                    case ConnectionType.TcpIp:
                        return true;
                    case ConnectionType.USB:
                        lock (_jobACLock)
                        {
                            if (!String.IsNullOrEmpty(this._usbToTcpData.ip_EmbeddedWebServer))
                            {
                                return true;
                            }
                            return false;
                        }
                    default:
                        return false;
                }
            }
            else
            {
                return false;
            }
        }

        public override IQuarorioResult GetJobAccount(Guid aJobGuid, out double mediaUsage_SqrM, out double totalInkUsage_ml)
        {
            // Both outputs are 0 unless the lookup succeeds. USB queries go to the bridge's web
            // server as address:port.
            mediaUsage_SqrM = 0;
            totalInkUsage_ml = 0;
            if (CurrentConnection != null)
            {
                switch (CurrentConnection.ConnectType)
                {
                    case ConnectionType.TcpIp:
                        {
                            PrinterTcpipConnection tcpConnection = (PrinterTcpipConnection)CurrentConnection;
                            return this.DoGetJobAccountOverTCPIP(tcpConnection.TcpIpAddress, aJobGuid, out mediaUsage_SqrM, out totalInkUsage_ml);
                        }
                    case ConnectionType.USB:
                        {
                            String ipAddressPortString = String.Format("{0}:{1}", this._usbToTcpData.ip_EmbeddedWebServer, this._usbToTcpData.port_EmbeddedWebServer);
                            return DoGetJobAccountOverTCPIP(ipAddressPortString, aJobGuid, out mediaUsage_SqrM, out totalInkUsage_ml);
                        }
                    default:
                        return QuarorioResultFactory.GetErrorFromException (new Exception("HPZSeriesBase.IPrinterJobAccounting.GetJobAccount(..) not available for connection type " + CurrentConnection.ConnectType.ToString()));
                }
            }
            else
            {
                return QuarorioResultFactory.GetErrorFromException (new Exception("HPZSeriesBase.IPrinterJobAccounting.GetJobAccount(..) no connection information avalaible"));
            }
            
        }

        private IQuarorioResult DoGetJobAccountOverTCPIP(String thePrinterIP, Guid aJobGuid, out double mediaUsage_SqrM, out double totalInkUsage_ml)
        {
            // The lock serialises queries. The first answer per GUID is cached in the cache
            // created with size 5, and later calls return it without a request.
            lock (_jobACLock)
            {
                JobAccountingValues existingJobAccountVal = null;
                if (_jobAccountingValues.TryGetValue(aJobGuid, out existingJobAccountVal))
                {
                    mediaUsage_SqrM = existingJobAccountVal.MediaUsage_SqrM;
                    totalInkUsage_ml = existingJobAccountVal.TotalInkUsage_ml;
                    return QuarorioResultFactory.GetSuccess();
                }

                mediaUsage_SqrM = 0;
                totalInkUsage_ml = 0;
                remoteAccess.I_HP_JobAccounting_HTTP jobAc = new remoteAccess.CJobAccounting();
                try
                {
                    jobAc.loadAccountingInfo(thePrinterIP);
                    // The printer is queried with the GUID's upper-case text.
                    jobAc.getAccountingInfoForGUID(aJobGuid.ToString().ToUpper(), ref mediaUsage_SqrM, ref totalInkUsage_ml);
                }
                catch (Exception ex)
                {
                    // Failures return an error result and are not cached, so the next call asks
                    // the printer again.
                    return QuarorioResultFactory.GetErrorFromException (ex);
                }
                _jobAccountingValues.InsertValue(aJobGuid, new JobAccountingValues(mediaUsage_SqrM, totalInkUsage_ml));

                return QuarorioResultFactory.GetSuccess();
            }
        }

        #endregion

        #region helper classes

        /// <summary>
        /// Holds the two usage values of one job for the accounting cache.
        /// </summary>
        protected class JobAccountingValues
        {
            private double _mediaUsage_SqrM;
            private double _totalInkUsage_ml;

            public JobAccountingValues(double theMediaUsage_SqrM, double theTotalInkUsage_ml)
            {
                _mediaUsage_SqrM = theMediaUsage_SqrM;
                _totalInkUsage_ml = theTotalInkUsage_ml;
            }

            public double MediaUsage_SqrM
            {
                get
                {
                    return _mediaUsage_SqrM;
                }
                set
                {
                    _mediaUsage_SqrM = value;
                }
            }

            public double TotalInkUsage_ml
            {
                get
                {
                    return _totalInkUsage_ml;
                }
                set
                {
                    _totalInkUsage_ml = value;
                }
            }
        }
        #endregion

        public void StartAndWaitForEndOfAdvancedColorCalibration()
        {
            // Printer-side colour calibration runs only when the current print mode is not the
            // QUARORIO driver mode. With no current paper it counts as a QUARORIO mode and is
            // skipped.
            var isPaperQuarorioPrintmode = CurrentPrintmodeConfigurationForCalisetCasted.IsCurrentPrintmodeForPaperQuarorio(Media.CurrentPaper);

            // Nothing happens without a calibration helper.
            if (_iHPZ_AdvancedColorCalibration != null && ! isPaperQuarorioPrintmode)
            {
                // Colour profile number sent with the start request: 1 for the HPZ6200 model, 2
                // for all others.
                int colorProfileNoStartRequest = 2;
                if (this is HPZ6200)
                {
                    colorProfileNoStartRequest = 1;
                }
                _iHPZ_AdvancedColorCalibration.StartColorCalibration(colorProfileNoStartRequest);

                // call advanced color cali here and wait until the printing system receives the new cmm file
                System.Threading.Thread.Sleep(1 * 60 * 1000); // wait 60 secs because after this the printign system is prepared
                // Blocks the calling thread with no upper limit, polling every 30 s until the
                // helper reports the end.
                while (true)
                {
                    if (_iHPZ_AdvancedColorCalibration.HasColorCalibrationEnded())
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(30 * 1000);
                }
            }
        }

        /// <summary>
        /// Typed views of the base objects, made with as; each one is null when the base object is
        /// of another type.
        /// </summary>
        protected HPZSeriesBase.PrinterModelCapabilities Model
        {
            get
            {
                return base.Model as HPZSeriesBase.PrinterModelCapabilities;
            }
        }

        public IMediaConfiguration Media
        {
            get
            {
                return base.Media as IMediaConfiguration;
            }
        }

        protected HPZSeriesBase.PrintmodeConfigurationForCaliset CurrentPrintmodeConfigurationForCalisetCasted
        {
            get
            {
                return base.CurrentPrintmodeConfigurationForCaliset as HPZSeriesBase.PrintmodeConfigurationForCaliset;
            }
        }
    }
}
