/*
 * Abstract base for printer instances. It keeps the printer's identity, its current connection, a
 * sorted list of error messages and network-quality statistics. It also owns a set of part objects
 * that PrinterFactoryUtil builds in the constructor from the runtime printer type: model
 * capabilities, hardware configuration, media configuration, print mode configuration and job
 * settings. SetError and ClearError maintain the message list under a lock and raise
 * ErrorStateChanged and ErrorSetCleared. CheckBiDiConnectionConditions either pings a TCP/IP
 * printer or opens a USB device, counts consecutive failures and feeds the result back into both
 * the error list and the network-quality state. SetEnvironment must be called before any member
 * that reads the pools, ProductInfo or the environment's PrinterID, because those members
 * dereference the environment without a null check.
 */
namespace QUARORIO.CP.Printer
{
    #region -- Includes --
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    using global::BasicTools;
    using global::BasicTools.Logging;

    using QUARORIO.BasicTools;
    using QUARORIO.BasicTypes;
    using QUARORIO.BasicTypes.LimitedQueue;
    using QUARORIO.BasicTypes.States;
    using QUARORIO.CP.CaliContainers;
    using QUARORIO.CPTypes.Printer.Cutting;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.JobTemplate;
    using QUARORIO.CPTypes.Printer;
    using QUARORIO.CPTypes.PaperSettings;
    using QUARORIO.CPTypes.Properties;
    using QUARORIO.CPTypes.ProductInfo;
    using QUARORIO.Printers.IntegratedMeasurementDevices;
    using QUARORIO.Tools.Attributes;
    using QUARORIO.Tools.XML;
    using QUARORIO.Util.Interfaces;
    using QUARORIO.CPTypes.System;
    using QUARORIO.Caching.Interfaces;
    using System.Net.NetworkInformation;
    using System.Net;
    using QUARORIO.CPTypes.QuarorioResult;
    using QUARORIO.Tools;
    using System.Security.Cryptography;
    using System.Text;
    using System.Data;

    #endregion


    /// <summary>
    /// The attributes drive XML persistence under the node "Printer", the logging category, and the
    /// FactoryProductVariant lookups. PrinterModelCapabilities later resolves those lookups against
    /// PrinterClassType. The class is abstract because GetConnectionList has no base
    /// implementation, and several parts such as PrintmodeConfigurationForCaliset and JobSettings
    /// are abstract too.
    /// </summary>
    [QUARORIOXmlSerializable(NodeName = "Printer")]
    [Log("Printer")]
    [FactoryProductVariant(typeof(PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(InstanceConfigurationForCaliset), typeof(InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(MediaConfiguration), typeof(MediaConfiguration))]
    [FactoryProductVariant(typeof(IAdvancedPaper), typeof(AdvancedPaperBase))]
    public abstract class PrinterBase : TraceBase<PrinterBase>, IBiDirPrinterInfoBase, IPrinterMaintenance, IPrinterJobAccounting, IErrorMessageSink, IDisposable, IPrinterBaseInfo
    {
        /// <summary>
        /// Values used as DeserializationOrder on the serialized part properties. Sorted ascending,
        /// hardware (-900) comes before paper (-800), paper comes before print mode (-500), and
        /// print mode comes before job settings (-400). The two positive entries sort after every
        /// negative entry, which is what the note on PrinterInstanceSettings requires.
        /// </summary>
        public enum DeserializationSequence
        {
            InstanceConfig = -900,
            Paper = -800,
            UseAdvancedPaperSettings = -700,
            AdvancedPaperSettings = -600, //custom
            Printmode = -500,
            JobSettings = -400,
            WorkflowSettings = -300,

            PrinterInstanceSettings = 900, // must be greater than all items for printerinstance
            PrinterInstance = 1000,
        }

        #region -- Constants --

        private const string INVALID_IP_STR = "0.0.0.0";
        private const string EMPTY_STR = "-";
        /// <summary>
        /// Composite format string for the unreachable-printer log line. Its arguments are the
        /// printer name, the local host address and the printer's IP address, in that order.
        /// </summary>
        private const string CONNECTIONFAILED_STR = "{0}: Ping Connection failed! Host: {1}, Printer: {2}";
        /// <summary>
        /// Number of consecutive failed pings that is still tolerated. The counter must exceed this
        /// value, so the sixteenth failure in a row is the one that switches the printer to
        /// NoConnection.
        /// </summary>
        private const int MAX_BIDI_OFFLINE_COUNT = 15;

        #endregion

        #region -- Delegates --

        public event EventHandler<EventArgs> ConnectionTypeChanged;
        public event EventHandler<ErrorMsgEventArgs> ErrorSetCleared;
        public event EventHandler<PrinterErrorMessageEventArgs> ErrorStateChanged;
        public event EventHandler<EventArgs> NetworkQualityChanged;
        public event EventHandler<PrinterErrorMessageEventArgs> PrinterErrorStateChanged;

        #endregion

        #region -- Private Member --

        /// <summary>
        /// Set to NoError whenever CurrentConnection is assigned, and otherwise changed only by
        /// SetPingReactTime. NetworkQualityChanged is raised whenever the value moves.
        /// </summary>
        private NetworkQuality _networkQualityState;
        private PrinterNetworkQualityLog _networkQualityLog = new PrinterNetworkQualityLog();

        private LoadedMediaStatus _loadedMediaStatus;
        private string _loadedMediaStateHeader = string.Empty;
        private string _loadedMediaStateText = string.Empty;

        protected bool _isDuplicate;

        private Guid _id = Guid.NewGuid();
        private string _name = string.Empty;
        private string _comment = string.Empty;
        /// <summary>
        /// Guards _errorMessages and every read or write of it. SetError, ClearError and
        /// SwitchToError rely on the list staying sorted with the default string comparer so that
        /// List.BinarySearch returns correct positions.
        /// </summary>
        private readonly object _errorLock = new object();
        private QueueStatus _printerStatus = QueueStatus.Offline;
        /// <summary>
        /// Holds error and info texts, unique and sorted. The same string always identifies the
        /// same condition, so callers must pass the exact text to clear what they set earlier.
        /// </summary>
        private List<string> _errorMessages = new List<string>();
        /// <summary>
        /// Cache filled on the first call to GetConnectionTypes and never rebuilt afterwards.
        /// </summary>
        private QUARORIOPropertyItemCollection _conTypes;
        private string _labelXml;
        private string _stripXml;
        private PrinterFactoryUtil.IPrinterBaseEnvironment _environment;
        /// <summary>
        /// Created once in the constructor. The individual part fields below are copies of its
        /// members, so Parts and the part properties expose the same objects.
        /// </summary>
        private readonly PrinterFactoryUtil.IPrinterParts _parts;

        #region -- Connection --

        /// <summary>
        /// May be null when GetConnectionList returns nothing. Validate and
        /// GetConnectionDescription treat null as an invalid connection or an empty description.
        /// </summary>
        protected IPrinterConnectionBase _currentConnection;

        #endregion

        #region -- Extra for network online status --

        protected object _biDiLock = new object();
        /// <summary>
        /// Consecutive failed pings. It is read and written back under _biDiLock in
        /// CheckBiDiConnectionConditions, and reset to zero by the first successful ping.
        /// </summary>
        protected int _biDiOfflineCount;
        /// <summary>
        /// Running mean of successful ping round-trip times in milliseconds, taken over at most the
        /// last 100 samples (see SetPingReactTime).
        /// </summary>
        protected double _pingReactTime;
        /// <summary>
        /// Number of samples in _pingReactTime, capped at 100 so that newer pings keep shifting the
        /// mean.
        /// </summary>
        protected int _pingCount;
        /// <summary>
        /// Total number of ping timeouts since this instance was created. It is only ever
        /// incremented and is shown by GetPingTimeOut.
        /// </summary>
        protected int _pingTimeOut;
        /// <summary>
        /// The last ten successful round-trip times. NetworkStable averages them to decide between
        /// PingDelay and a stable network.
        /// </summary>
        protected LimitedQueue<long> _pingDelayQueue = new LimitedQueue<long>(10);
        /// <summary>
        /// Created lazily on the first ping of a TCP/IP printer and ended by
        /// DisposeStatusAndInkUpdateTimer.
        /// </summary>
        protected PrinterConnectionWatch _connectionWatch;
        protected BiDirInfoOnlineStatus _biDiOnlineStatus;

        #endregion

        #region -- Extra for file simulation --

        protected bool _enableFileOutSimulation;

        #endregion

        #region -- Extra for Caliset --

        private readonly PrinterModelCapabilities _model;
        private InstanceConfigurationForCaliset _instanceConfigurationForCaliset;
        private MediaConfiguration _media;
        private PrintmodeConfigurationForCaliset _printmodeConfigurationForCaliset;
        private JobSettings _jobSettings;

        #endregion

        /// <summary>
        /// Starts at initializing. CheckBiDiConnectionConditions does nothing until this becomes
        /// ready.
        /// </summary>
        private PrinterInitStatus mInitState = PrinterInitStatus.initializing;

        /// <summary>
        /// Per-instance key under which this object's pings are logged in _connectionWatch. The
        /// same key ends that log.
        /// </summary>
        private Guid _uniqueGuid = Guid.NewGuid();

        protected Guid _calibrationJobTID = JobTemplateIDs.DefaultCalibrationJobTID; //standard builtin jobtemplate

        protected Guid _autoCalibrationJobTID = JobTemplateIDs.DefaultAutoCalibrationJobTID; //standard builtin jobtemplate

        /// <summary>
        /// Default output resolution for file simulation. The property setter keeps it strictly
        /// positive.
        /// </summary>
        protected double _fileSimulationResDPI = 300;

        protected string _fileSimulationOutputPath = SoftwareSuiteEnvironment.GetAppDataPathForSuite();

        #endregion

        #region -- Constructor --

        /// <summary>
        /// Builds the parts for the concrete printer type through this.GetType(), so every derived
        /// printer receives the part variants registered for its own class.
        /// </summary>
        protected PrinterBase()
        {
            _parts = PrinterFactoryUtil.CreatePrinterParts(this.GetType());
            _model = _parts.Model;
            _instanceConfigurationForCaliset = _parts.InstanceConfigurationForCaliset;
            _media = _parts.Media;
            _printmodeConfigurationForCaliset = _parts.PrintmodeConfigurationForCaliset;
            _jobSettings = _parts.JobSettings;

            // Picks the first available connection as the default. GetConnectionList is abstract
            // and is called here from the base constructor, so a derived override runs before the
            // derived constructor body has set any of that class's fields.
            if (_currentConnection == null)
            {
                List<IPrinterConnectionBase> Connections = GetConnectionList();
                if (_currentConnection == null && Connections != null && Connections.Count > 0)
                {
                    // Only the first entry becomes current, and ConnectionTypeChanged is not
                    // raised here because the field is assigned directly.
                    _currentConnection = Connections[0];
                }
            }
            // Marks the media part as a normal instance, so GetPaperType lists papers from the
            // pool instead of only the currently selected paper type.
            _media.IsInstanceForActivationDlg = false;
        }

        #endregion
        public PrinterFactoryUtil.IPrinterParts Parts { get { return _parts; } }
        #region -- Properties --

        public Guid CalibrationJobTID
        {
            get { return _calibrationJobTID; }
        }

        public Guid AutoCalibrationJobTID
        {
            get { return _autoCalibrationJobTID; }
        }

        public NetworkQuality NetworkQualityState
        {
            get { return _networkQualityState; }
        }

        public PrinterNetworkQualityLog NetworkQualityLog
        {
            get { return _networkQualityLog; }
        }

        public LoadedMediaStatus LoadedMediaState
        {
            get { return _loadedMediaStatus; }
            set { _loadedMediaStatus = value; }
        }

        public string LoadedMediaStateHeader
        {
            get { return _loadedMediaStateHeader; }
            set { _loadedMediaStateHeader = value; }
        }

        public string LoadedMediaStateText
        {
            get { return _loadedMediaStateText; }
            set { _loadedMediaStateText = value; }
        }

        /// <summary>
        /// Stores the shared pools, the ProductInfo and the printer ID holder. PrinterPool,
        /// PaperPool, Units, ProductInfo, ResetJobSettings, SetXML and OnPrinterErrorStateChanged
        /// all read through this object, so it must be set first.
        /// </summary>
        public void SetEnvironment(PrinterFactoryUtil.IPrinterBaseEnvironment environment)
        {
            _environment = environment;
        }

        /// <summary>
        /// Each pool accessor forwards to the environment on every read; nothing is cached in the
        /// printer.
        /// </summary>
        protected IPrinterPool PrinterPool
        {
            get { return _environment.PrinterPool; }
        }

        public IPrinterPaperPool PrinterPaperPool
        {
            get { return _environment.PrinterPaperPool; }
        }

        protected IPaperPool PaperPool
        {
            get { return _environment.PaperPool; }
        }

        protected IPrinterTypePool PrinterTypePool
        {
            get { return _environment.PrinterTypePool; }
        }

        protected IUnitPool Units
        {
            get { return _environment.Units; }
        }

        /// <summary>
        /// Read from the media part, which receives the settings from its own environment in
        /// MediaConfiguration.SetEnvironment.
        /// </summary>
        public PrinterTypeSettings PrinterTypeSettings
        {
            get { return Media.PrinterTypeSettings; }
        }

        public bool IsDuplicate
        {
            get { return _isDuplicate; }
            set { _isDuplicate = value; }
        }

        /// <summary>
        /// Serialized as ID. SetXML copies the loaded value into the environment so that
        /// PrinterErrorStateChanged reports the same ID.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "ID")]
        public virtual Guid PrinterID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        [QUARORIODisplay("Name", "Basic", "Name of the printer.", Priority = 10, ResourceType = typeof(Resources), DisplayNameSearchValue = "Name", CategoryNameSearchValue = "Basic", DisplayDescriptionSearchValue = "NameOfPrinter")]
        [QUARORIOEnumGroup("Basic")]
        [QUARORIOXmlSerializeProperty(NodeName = "Name")]
        public string PrinterName
        {
            get
            {
                return _name;
            }
            // A null name is stored as an empty string and anything else is trimmed. Example: "
            // Proofer 1 " is stored as "Proofer 1". Validate rejects the empty result.
            set
            {
                if (value == null)
                {
                    _name = string.Empty;
                }
                else
                {
                    _name = value.Trim();
                }
            }
        }

        /// <summary>
        /// Comes from the model part, which takes it from the QUARORIOId attribute of the printer
        /// class. It has no setter, so the type cannot be changed through this property.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Type", NodeName = "ID")]
        public Guid PrinterTypeID
        {
            get { return Model.PrinterTypeID; }
        }

        [QUARORIODisplay("Type", "Basic", "The type of the printer.", ResourceType = typeof(Resources), DisplayNameSearchValue = "Type", CategoryNameSearchValue = "Basic", DisplayDescriptionSearchValue = "TypeOfPrinter")]
        [QUARORIOXmlSerializeProperty(NodePath = "Type", NodeName = "Name")]
        public string PrinterTypeName
        {
            get { return Model.PrinterTypeName; }
        }

        public Licenses License
        {
            get { return Model.License; }
        }

        /// <summary>
        /// Types without a license requirement return at once and leave the error list unchanged.
        /// Otherwise the printer passes if ProductInfo already knows its ID or a cookie for the
        /// license can be reserved now. The supplied text is then cleared or set as an Error, so
        /// the same text must be passed on every call for the two paths to match.
        /// </summary>
        public void CheckLicense(string errorMessage)
        {
            if (License == Licenses.LCS_NO_LICENSE)
            {
                return;
            }
            if (!ProductInfo.CheckPrinter(PrinterID) && !ProductInfo.ReservePrinterCookie((uint)License, PrinterID))
            {
                SetError(ErrorType.Error, errorMessage);
            }
            else
            {
                ClearError(ErrorType.Error, errorMessage);
            }
        }

        [QUARORIODisplay("Comment", "Basic", "The comment for the printer.", ResourceType = typeof(Resources), DisplayNameSearchValue = "Comment", CategoryNameSearchValue = "Basic", DisplayDescriptionSearchValue = "CommentOfPrinter")]
        [QUARORIOEnumGroup("Basic")]
        [QUARORIOXmlSerializeProperty]
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                if (value == null)
                {
                    _comment = string.Empty;
                }
                else
                {
                    _comment = value;
                }
            }
        }

        /// <summary>
        /// Every assignment calls StatusUpdated, even when the value is unchanged. CopyData writes
        /// the field directly and therefore skips that hook.
        /// </summary>
        public QueueStatus PrinterStatus
        {
            get { return _printerStatus; }
            set 
            { 
                _printerStatus = value;
                StatusUpdated();
            }
        }

        public int PrinterErrorCount
        {
            get
            {
                lock (_errorLock)
                {
                    return _errorMessages.Count;
                }
            }
        }

        /// <summary>
        /// Raised once at the end of CheckErrorState. The event argument carries the ID stored in
        /// the environment, which SetXML keeps in sync with PrinterID.
        /// </summary>
        private void OnPrinterErrorStateChanged()
        {
            if (PrinterErrorStateChanged != null)
            {
                PrinterErrorStateChanged(this, new PrinterErrorMessageEventArgs(_environment.PrinterID));
            }
        }

        private void OnNetworkQualityChanged()
        {
            if (NetworkQualityChanged != null)
            {
                NetworkQualityChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Getter: joins the sorted messages with "\n" and drops the trailing separator, so ["Door
        /// open", "Ink empty"] becomes "Door open\nInk empty" and an empty list becomes "". Setter:
        /// splits on "\n", drops empty pieces, sorts, and swaps in a new list under the lock. The
        /// setter raises no events.
        /// </summary>
        public string PrinterErrorMessagesString
        {
            get
            {
                string ret = string.Empty;
                lock (_errorLock)
                {
                    if (_errorMessages.Count > 0)
                    {
                        foreach (string msg in _errorMessages) ret += msg + "\n";
                        ret = ret.Remove(ret.Length - 1);
                    }
                }
                return ret;
            }
            set
            {
                List<string> newList = null;

                if (!string.IsNullOrEmpty(value))
                {
                    string[] lst = value.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    if (lst != null)
                    {
                        // Sorting here restores the invariant that SetError and ClearError need
                        // for BinarySearch, whatever order the incoming text had.
                        Array.Sort(lst);
                        newList = new List<string>(lst);
                    }
                }

                // A null or empty value results in an empty list rather than a null list, so later
                // lock-protected reads never see null.
                if (newList == null)
                {
                    newList = new List<string>();
                }

                lock (_errorLock)
                {
                    _errorMessages = newList;
                }
            }
        }
        /// <summary>
        /// Searches the sorted list, so "first" means the first match in sort order. It returns an
        /// empty string, never null, when nothing matches.
        /// </summary>
        public string GetFirstMatchingPrinterErrorMessage(Predicate<string> match)
        {
            lock (_errorLock)
            {
                return _errorMessages.Find(match) ?? String.Empty;
            }
        }

        [QUARORIOEnumGroup("Label")]
        [QUARORIOXmlSerializeProperty(NodePath = "LabelXml", NodeName = "Label", IsSubXML = true)]
        public string LabelXml
        {
            get { return _labelXml; }
            set { _labelXml = value; }
        }

        [QUARORIOEnumGroup("JobStrip")]
        [QUARORIOXmlSerializeProperty(NodePath = "StripXml", NodeName = "DefaultJobStripList", IsSubXML = true)]
        public string StripXml
        {
            get { return _stripXml; }
            set { _stripXml = value; }
        }

        protected IProductInfo ProductInfo
        {
            get { return _environment.ProductInfo; }
        }

        #region -- Connection --

        /// <summary>
        /// Persisted as the connection's ToString text. On load the setter looks that text up in
        /// GetConnectionList. When nothing matches, null is assigned through CurrentConnection,
        /// which leaves the printer without a connection.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Common", NodeName = "Connection")]
        public string Connection
        {
            get
            {
                if (_currentConnection != null)
                {
                    return _currentConnection.ToString();
                }
                return string.Empty;
            }
            set
            {
                CurrentConnection = GetConnection(value);
            }
        }

        [QUARORIODisplay("Type", "Connection", "Printer connection", Priority = 10, SourceName = "GetConnectionTypes", ResourceType = typeof(Resources), DisplayNameSearchValue = "Type", CategoryNameSearchValue = "Connection", DisplayDescriptionSearchValue = "PrinterConnection")]
        [QUARORIOEnumGroup("ConnectionType")]
        public virtual IPrinterConnectionBase CurrentConnection
        {
            get
            {
                return _currentConnection;
            }
            // Every assignment resets the network quality to NoError and raises
            // NetworkQualityChanged, even if the connection itself stays the same. The stored
            // connection is replaced, and ConnectionTypeChanged raised, only when going from null
            // to something, from something to null, or when the GetDescription texts differ.
            set
            {
                _networkQualityState = NetworkQuality.NoError;
                OnNetworkQualityChanged();

                if (_currentConnection == null)
                {
                    _currentConnection = value;
                    if (ConnectionTypeChanged != null && _currentConnection != null)
                    {
                        ConnectionTypeChanged(this, new EventArgs());
                    }
                }
                else if (value == null)
                {
                    _currentConnection = value;
                    if (ConnectionTypeChanged != null)
                    {
                        ConnectionTypeChanged(this, new EventArgs());
                    }
                }
                else if (_currentConnection.GetDescription() != value.GetDescription())
                {
                    _currentConnection = value;
                    if (ConnectionTypeChanged != null)
                    {
                        ConnectionTypeChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Calls GetConnectionList on each read; whether the same instances come back depends on
        /// the derived printer.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Common", IsSubXML = true, IsOptional = true)]
        public List<IPrinterConnectionBase> ConnectionTypes
        {
            get
            {
                return GetConnectionList();
            }
        }

        /// <summary>
        /// Builds the drop-down source once. Proofer, Spooler and TcpIp connections get localized
        /// names, and any other type shows its ToString. Later changes in what GetConnectionList
        /// returns are not reflected in the cached collection.
        /// </summary>
        public QUARORIOPropertyItemCollection GetConnectionTypes(object target, PropertyInfo property)
        {
            if (_conTypes == null)
            {
                _conTypes = new QUARORIOPropertyItemCollection();

                foreach (IPrinterConnectionBase cType in ConnectionTypes)
                {
                    string displayName;
                    switch (cType.ConnectType)
                    {
                        case ConnectionType.Proofer:
                            displayName = Resources.Enum_ConnectionType_Proofer;
                            break;
                        case ConnectionType.Spooler:
                            displayName = Resources.Enum_ConnectionType_Spooler;
                            break;
                        case ConnectionType.TcpIp:
                            displayName = Resources.Enum_ConnectionType_TcpIp;
                            break;
                        default:
                            displayName = cType.ToString();
                            break;
                    }
                    _conTypes.Add(displayName, cType);
                }
            }

            return _conTypes;
        }

        public abstract List<IPrinterConnectionBase> GetConnectionList();

        /// <summary>
        /// Only meaningful for TCP/IP connections. A mean below 1 ms is shown with the zero text.
        /// Otherwise the mean is rounded half up by adding 0.5 before truncating, so 12.5 ms shows
        /// as 13 and 12.4 ms as 12. Other connection types show "-".
        /// </summary>
        public string GetPingDelayTime()
        {
            if (CurrentConnection is PrinterTcpipConnection)
            {
                if (_pingReactTime < 1)
                {
                    return string.Format(Resources.AvgPingTime, _pingCount, Resources.AvgPingTimeZero);    
                }
                else
                {
                    int time = (int)(_pingReactTime + 0.5);
                    return string.Format(Resources.AvgPingTime, _pingCount, time);
                }                
            }
            else
            {
                return "-";
            }
        }

        /// <summary>
        /// Shows the total number of ping timeouts for TCP/IP connections and "-" for all others.
        /// </summary>
        public string GetPingTimeOut()
        {
            if (CurrentConnection is PrinterTcpipConnection)
            {
                return string.Format(Resources.PingTimeOut, _pingTimeOut);
            }
            else
            {
                return "-";
            }
        }

        /// <summary>
        /// Returns an empty string when there is no current connection.
        /// </summary>
        public string GetConnectionDescription()
        {
            string ret = string.Empty;
            if (_currentConnection != null)
            {
                ret = _currentConnection.GetDescription();
            }
            return ret;
        }

        #endregion -- Connection --

        #region -- File simulation --

        [QUARORIODisplay("Enable", "Print to file", "Enable file out simulation", Priority = 8)]
        [QUARORIOEnumGroup("PrintToFile")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics|FileOutSimulation", NodeName = "Enabled")]
        public bool EnableFileOutSimulation
        {
            get { return _enableFileOutSimulation; }
            set { _enableFileOutSimulation = value; }
        }

        [QUARORIODisplay("Resolution (dpi)", "Print to file", "Output file resolution in dpi", Priority = 8)]
        [QUARORIOEnumGroup("PrintToFileEx")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics|FileOutSimulation", NodeName = "ResolutionDPI")]
        public double FileSimulationResDPI
        {
            // Zero or negative values are ignored without an error, so the previous resolution
            // stays in effect.
            get { return _fileSimulationResDPI; }
            set
            {
                if (value <= 0)
                {
                    return;
                }
                _fileSimulationResDPI = value;
            }
        }

        [Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
        [QUARORIODisplay("Output Path", "Print to file", "Output path", Priority = 8)]
        [QUARORIOEnumGroup("PrintToFileEx")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics|FileOutSimulation", NodeName = "OutputPath")]
        public string FileSimulationOutputPath
        {
            get { return _fileSimulationOutputPath; }
            // Null, empty or non-existing directories are ignored without an error. The default
            // stays the suite's application data path until a valid directory is assigned.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                if (!Directory.Exists(value))
                {
                    return;
                }
                _fileSimulationOutputPath = value;
            }
        }

        #endregion

        /// <summary>
        /// Base printers report no built-in measurement device; derived printers override this.
        /// </summary>
        public virtual MeasurementDeviceType PrinterInstanceMeasDev
        {
            get { return MeasurementDeviceType.None; }
        }

        /// <summary>
        /// The base getter returns 0 and the setter discards its value, so a value loaded from XML
        /// is kept only by printers that override this property. The same holds for the two
        /// PreLinearization properties below.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "MaxCaliIterations")]
        public virtual int MaxCaliIterations
        {
            get { return 0; }
            set { }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationMaxDeltaE")]
        public virtual double PreLinearizationMaxDeltaE
        {
            get { return 0; }
            set { }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationAverageDeltaE")]
        public virtual double PreLinearizationAverageDeltaE
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Base printers report loaded media as always available.
        /// </summary>
        public virtual bool IsLoadedMediaAvailable()
        {
            return true;
        }

        #endregion

        #region -- Virtual Functions --

        /// <summary>
        /// Adds a message once. When the text is already present the method returns before any
        /// event is raised, including ErrorSetCleared. Otherwise it inserts at the BinarySearch
        /// complement, which keeps the list sorted.
        /// </summary>
        public void SetError(ErrorType type, string msg)
        {
            lock (_errorLock)
            {
                int index = _errorMessages.BinarySearch(msg);
                if (index >= 0)
                {
                    return;
                }

                _errorMessages.Insert(~index, msg);

                // Raised inside the lock, so handlers run while _errorLock is held. Handler
                // exceptions are traced and do not stop the method.
                if (ErrorStateChanged != null)
                {
                    try
                    {
                        ErrorStateChanged(this, new PrinterErrorMessageEventArgs(_id));
                    }
                    #region -- Catch --
                    catch (Exception ex)
                    {
                        Trace(ex, "Failed to send email with printer error!");
                    }
                    #endregion
                }
            }

            // only send event for Errors or warnings, informational messages are only here to better describe problems
            if (type == ErrorType.Error || type == ErrorType.Warning)
            {
                // Only Error and Warning types raise ErrorSetCleared, carrying the whole joined
                // list. Messages added with any other type, such as the NoError calibration hint,
                // only change the list.
                FireErrorEvent(new ErrorMsgEventArgs(type, PrinterErrorMessagesString));
            }
        }

        /// <summary>
        /// Removes a message and then reports the new state. A text that is not present returns
        /// without any event. The event object is built under the lock but raised after releasing
        /// it.
        /// </summary>
        public void ClearError(ErrorType type, string msg)
        {
            ErrorMsgEventArgs args = null;
            lock (_errorLock)
            {
                int index = _errorMessages.BinarySearch(msg);
                if (index < 0)
                {
                    return;
                }
                
                _errorMessages.RemoveAt(index);
                
                // The remaining list is reported with the given type unless it is empty or holds
                // only the needs-calibration hint. Example: clearing "Door open" from ["Door
                // open", needs-calibration] leaves just the hint, so a NoError event with empty
                // text is sent.
                if (_errorMessages.Count > 1 || (_errorMessages.Count == 1 && (_errorMessages[0] != Resources.Printer_NeedsCalibration)))
                {
                    args = new ErrorMsgEventArgs(type, PrinterErrorMessagesString);
                }
                else
                {
                    // this only signals a change in error messages, no sorting or mapping implied
                    args = new ErrorMsgEventArgs(ErrorType.NoError, string.Empty);
                }
            }
            FireErrorEvent(args);
        }

        /// <summary>
        /// Does nothing, and raises no event, when the list is already empty. Otherwise it empties
        /// the list and announces NoError through CleanUpErrors. ErrorStateChanged is not raised
        /// here.
        /// </summary>
        public void ClearAllErrors()
        {
            // there cannot be any error messages in this case, Printer has to be ready
            if (_errorMessages.Count > 0)
            {
                lock (_errorLock)
                {
                    _errorMessages.Clear();
                }

                CleanUpErrors();
            }
        }

        /// <summary>
        /// Sends a NoError event with empty text. Exceptions thrown by handlers are logged and not
        /// rethrown.
        /// </summary>
        public void CleanUpErrors()
        {
            try
            {
                FireErrorEvent(new ErrorMsgEventArgs(ErrorType.NoError, string.Empty));
            }
            #region -- Catch --
            catch (Exception e)
            {
                Logging.Log(e);
            }

            #endregion
        }

        /// <summary>
        /// A printer is valid only when its name is non-empty, does not start with a space, and its
        /// current connection exists and validates itself.
        /// </summary>
        public virtual bool Validate()
        {
            bool isValid = true;
            if (PrinterName == string.Empty || PrinterName[0] == ' ')
            {
                isValid = false;
            }
            else
            {
                isValid = CurrentConnection != null && CurrentConnection.Validate();
            }

            return isValid;
        }

        /// <summary>
        /// copy helper method
        /// uses CopyData(PrinterBase from) to copy needed data for cloning printer
        /// </summary>
        /// <param name="from">printer object to copy data from</param>
        public virtual void CopyData(PrinterBase from)
        {
            // These three go through the virtual setters, which in the base class discard the
            // value; only derived printers that override them really copy them.
            MaxCaliIterations = from.MaxCaliIterations;
            PreLinearizationAverageDeltaE = from.PreLinearizationAverageDeltaE;
            PreLinearizationMaxDeltaE = from.PreLinearizationMaxDeltaE;

            // Assigns the field directly, so StatusUpdated is not called for the copy.
            _printerStatus = from.PrinterStatus;
            // Copies the errors by joining them to text and splitting them again. That re-sorts
            // the list and raises no error events on the copy.
            PrinterErrorMessagesString = from.PrinterErrorMessagesString;

            // Carries over the activation-dialog flag so the copy's paper-type list shows the same
            // choices as the source's.
            Media.IsInstanceForActivationDlg = from.Media.IsInstanceForActivationDlg;
        }

        /// <summary>
        /// Get the GUID for a service that is associated with a printer. This will allow the CP Server to
        /// find the associated service and assign imposition files to it.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "ResponsibleService")]
        public string GetResponsibleService
        {
            get
            {
                // Serialized under ResponsibleService. The base ResponsibleService returns null;
                // derived printers supply the service GUID text.
                return ResponsibleService;
            }
        }

        protected virtual string ResponsibleService
        {
            get { return null; }
        }

        /// <summary>
        /// Hook called from the PrinterStatus setter on every assignment.
        /// </summary>
        protected virtual void StatusUpdated()
        {
            //implemented where needed
        }

        /// <summary>
        /// Ends this instance's log in the connection watch if a ping ever created one. Dispose
        /// relies on this method.
        /// </summary>
        public virtual void DisposeStatusAndInkUpdateTimer()
        {
            if (_connectionWatch != null)
            {
                _connectionWatch.EndLog(_uniqueGuid);
            }
        }

        #region -- Virtual and protected members for network online status --

        /// <summary>
        /// USB printers must override this. CheckBiDiConnectionConditions calls it for USB
        /// connections whenever it checks, and the base version throws.
        /// </summary>
        protected virtual bool OpenDeviceByUSB(ref string initXML)
        {
            throw new NotImplementedException("OpenDeviceByUSB is not implemented for this printer");
        }

        protected virtual void RecognizeAndSetMeasurementDeviceAndFilter() { }

        protected virtual void RecognizeAndSetMeasurementDeviceAndFilterWithRetry() { }

        #region -- Protected Functions --

        /// <summary>
        /// Keeps at most one hardware error from the fixed set of seven. The message for the
        /// reported status is set first, then the other six are cleared, and each change may raise
        /// its own ErrorSetCleared.
        /// </summary>
        protected void CheckErrorState(PrinterErrorStatus errorStatus)
        {
            switch (errorStatus)
            {
                case PrinterErrorStatus.BlockingError:
                    SetError(ErrorType.Error, Resources.PrinterError_Blocking);

                    ClearError(ErrorType.Error, Resources.PrinterError_DoorOpen);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkEmpty);
                    ClearError(ErrorType.Error, Resources.PrinterError_MediaOut);
                    ClearError(ErrorType.Error, Resources.PrinterError_PenMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_Unknown);
                    break;
                case PrinterErrorStatus.DoorOpen:
                    SetError(ErrorType.Error, Resources.PrinterError_DoorOpen);

                    ClearError(ErrorType.Error, Resources.PrinterError_Blocking);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkEmpty);
                    ClearError(ErrorType.Error, Resources.PrinterError_MediaOut);
                    ClearError(ErrorType.Error, Resources.PrinterError_PenMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_Unknown);
                    break;
                case PrinterErrorStatus.InkEmpty:
                    SetError(ErrorType.Error, Resources.PrinterError_InkEmpty);

                    ClearError(ErrorType.Error, Resources.PrinterError_Blocking);
                    ClearError(ErrorType.Error, Resources.PrinterError_DoorOpen);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_MediaOut);
                    ClearError(ErrorType.Error, Resources.PrinterError_PenMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_Unknown);
                    break;
                case PrinterErrorStatus.InkMissing:
                    SetError(ErrorType.Error, Resources.PrinterError_InkMissing);

                    ClearError(ErrorType.Error, Resources.PrinterError_Blocking);
                    ClearError(ErrorType.Error, Resources.PrinterError_DoorOpen);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkEmpty);
                    ClearError(ErrorType.Error, Resources.PrinterError_MediaOut);
                    ClearError(ErrorType.Error, Resources.PrinterError_PenMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_Unknown);
                    break;
                case PrinterErrorStatus.MediaOut:
                    SetError(ErrorType.Error, Resources.PrinterError_MediaOut);

                    ClearError(ErrorType.Error, Resources.PrinterError_Blocking);
                    ClearError(ErrorType.Error, Resources.PrinterError_DoorOpen);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkEmpty);
                    ClearError(ErrorType.Error, Resources.PrinterError_PenMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_Unknown);
                    break;
                case PrinterErrorStatus.MissingPen:
                    SetError(ErrorType.Error, Resources.PrinterError_PenMissing);

                    ClearError(ErrorType.Error, Resources.PrinterError_Blocking);
                    ClearError(ErrorType.Error, Resources.PrinterError_DoorOpen);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkEmpty);
                    ClearError(ErrorType.Error, Resources.PrinterError_MediaOut);
                    ClearError(ErrorType.Error, Resources.PrinterError_Unknown);
                    break;
                case PrinterErrorStatus.Unknown:
                    SetError(ErrorType.Error, Resources.PrinterError_Unknown);

                    ClearError(ErrorType.Error, Resources.PrinterError_Blocking);
                    ClearError(ErrorType.Error, Resources.PrinterError_DoorOpen);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkEmpty);
                    ClearError(ErrorType.Error, Resources.PrinterError_MediaOut);
                    ClearError(ErrorType.Error, Resources.PrinterError_PenMissing);                    
                    break;
                // NoError and any status not listed above clear all seven hardware messages. They
                // also clear the unreachable-printer message, which the other branches leave
                // untouched.
                default:
                    ClearError(ErrorType.Error, Resources.Connection_PrinterUnreachable);

                    ClearError(ErrorType.Error, Resources.PrinterError_Blocking);
                    ClearError(ErrorType.Error, Resources.PrinterError_DoorOpen);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_InkEmpty);
                    ClearError(ErrorType.Error, Resources.PrinterError_MediaOut);
                    ClearError(ErrorType.Error, Resources.PrinterError_PenMissing);
                    ClearError(ErrorType.Error, Resources.PrinterError_Unknown);
                    break;
            }
            // Raised once after all changes, whichever branch ran.
            OnPrinterErrorStateChanged();
        }

        /// <summary>
        /// Makes one extended status the only message. It uses the enum item's label as the text.
        /// When that text is already present it returns false and changes nothing. Otherwise it
        /// empties the list (sending a NoError event), adds the text as an Error and returns true.
        /// </summary>
        protected bool SwitchToError(PrinterExtendedErrorStatus errorStatusEx)
        {
            bool retVal = true;
            string errString = QUARORIOLabelAttribute.GetLabelForEnumItem(errorStatusEx);
            lock (_errorLock)
            {
                retVal = _errorMessages.BinarySearch(errString) >= 0;
            }
            if (retVal)
            {
                return false;
            }
            ClearAllErrors();
            SetError(ErrorType.Error, errString);
            return true;
        }
        /// <summary>
        /// Raises ErrorSetCleared synchronously on the calling thread; exceptions from handlers
        /// pass on to the caller.
        /// </summary>
        protected void FireErrorEvent(ErrorMsgEventArgs e)
        {
            if (ErrorSetCleared != null)
            {
                ErrorSetCleared(this, e);
            }
        }


        #endregion

        #region -- Private Functions --

        /// <summary>
        /// Finds the connection whose ToString equals the stored text exactly. The first match
        /// wins, and null is returned when the list is null or nothing matches.
        /// </summary>
        private IPrinterConnectionBase GetConnection(string iType)
        {
            List<IPrinterConnectionBase> connections = GetConnectionList();
            if (connections == null)
            {
                return null;
            }
            foreach (IPrinterConnectionBase con in connections)
            {
                if (con.ToString() == iType)
                {
                    return con;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks whether the printer can be reached and updates the online state, the failure
        /// counter and the unreachable message. The counter and the previous status are copied
        /// under _biDiLock, the slow ping or USB open runs outside the lock, and the new values are
        /// written back under the lock at the end.
        /// </summary>
        protected BiDirInfoStatus CheckBiDiConnectionConditions(bool doPing)
        {
            int offLineCount = 0;
            BiDirInfoStatus retVal = BiDirInfoStatus.Unknown;
            BiDirInfoOnlineStatus myOldOnlineStatus = BiDirInfoOnlineStatus.Unknown;
            BiDirInfoOnlineStatus myNewOnlineStatus = BiDirInfoOnlineStatus.OnLine;

            lock (_biDiLock)
            {
                // Before the printer is ready it returns Unknown without touching the counter, the
                // status or the error list.
                if (InitStatus != PrinterInitStatus.ready)
                {
                    return retVal;
                }
                offLineCount = _biDiOfflineCount;
                myOldOnlineStatus = _biDiOnlineStatus;
            }

            if (CurrentConnection is PrinterTcpipConnection)
            {
                PrinterTcpipConnection myCon = (PrinterTcpipConnection)CurrentConnection;
                // Connection data that fails validation marks the printer OffLine with
                // ConnectionDataInvalid, and no ping is sent.
                if (!CurrentConnection.Validate())
                {
                    myNewOnlineStatus = BiDirInfoOnlineStatus.OffLine;
                    retVal = BiDirInfoStatus.ConnectionDataInvalid;
                }
                else
                {
                    retVal = BiDirInfoStatus.Available;
                    // A ping is sent only when asked for, or when the previous check ended in
                    // NoConnection. Once unreachable, every call pings until a reply succeeds.
                    // Without a ping the new status keeps its initial OnLine value.
                    if (doPing || myOldOnlineStatus == BiDirInfoOnlineStatus.NoConnection)
                    {
                        bool myError = false;
                        long delayTime = 0;
                        try
                        {
                            using (Ping myPing = new Ping())
                            {
                                // Waits at most 2000 ms. A reply with any status other than
                                // Success counts as a failure, and an exception counts as a
                                // failure with a delay of 0.
                                PingReply reply = myPing.Send(myCon.TcpIpAddress, 2000);
                                myError = reply.Status != IPStatus.Success;
                                delayTime = reply.RoundtripTime;
                            }
                        }
                        catch (Exception e)
                        {
                            Logging.LogException(e);
                            myError = true;
                            delayTime = 0;
                        }

                        SetPingReactTime(delayTime, myError);

                        if (_connectionWatch == null)
                        {
                            _connectionWatch = new PrinterConnectionWatch(_name, myCon.TcpIpAddress);
                        }

                        // Every ping, successful or not, is also logged in the connection watch
                        // under this instance's key.
                        _connectionWatch.LogPing(delayTime, myError, _uniqueGuid);

                        if (myError)
                        {
                            offLineCount++;
                        }
                        else
                        {
                            offLineCount = 0;
                        }

                        // Example: after fifteen failures in a row the counter is 15, and the next
                        // failure makes it 16. Because 16 > 15 the result turns into NoConnection
                        // and one log line is written for that failure.
                        if (offLineCount > MAX_BIDI_OFFLINE_COUNT)
                        {
                            myNewOnlineStatus = BiDirInfoOnlineStatus.NoConnection;
                            retVal = BiDirInfoStatus.NoConnection;
                            string hostStr = string.Empty;
                            string printerIPStr = string.Empty;

                            try
                            {
                                // The local host name is replaced by its first resolved address
                                // for the log line. Lookup errors are logged, and the line is
                                // still written with whatever values were gathered.
                                hostStr = Dns.GetHostName();

                                IPAddress[] ips = Dns.GetHostAddresses(hostStr);
                                if (ips != null)
                                {
                                    hostStr = ips[0].ToString();
                                }

                                printerIPStr = myCon.TcpIpAddress;
                            }
                            #region -- Catch --
                            catch (Exception e)
                            {
                                Logging.LogException(e);
                            }
                            #endregion
                            Logging.Log(string.Format(CONNECTIONFAILED_STR, PrinterName, hostStr, printerIPStr), ColorProofProductThread.PC, PrinterName + "_Connection");
                        }
                    }
                }
            }
            else if (CurrentConnection is PrinterUSBConnection)
            {
                // USB connections are identified by serial number; an empty serial number marks
                // the data as invalid.
                if (string.IsNullOrEmpty(((PrinterUSBConnection)CurrentConnection).SerialNr))
                {
                    myNewOnlineStatus = BiDirInfoOnlineStatus.OffLine;
                    retVal = BiDirInfoStatus.ConnectionDataInvalid;
                }
                else
                {
                    retVal = BiDirInfoStatus.Available;
                    if (doPing || myOldOnlineStatus == BiDirInfoOnlineStatus.NoConnection)
                    {
                        // For USB a single failed open is enough for NoConnection, and the failure
                        // counter is not used.
                        string initXML = GetInitXML();
                        if (!OpenDeviceByUSB(ref initXML))
                        {

                            myNewOnlineStatus = BiDirInfoOnlineStatus.NoConnection;
                            retVal = BiDirInfoStatus.NoConnection;
                        }
                    }
                }
            }
            else
            {
                myNewOnlineStatus = BiDirInfoOnlineStatus.OffLine;
                retVal = BiDirInfoStatus.UnsupportedComms;
            }

            // Only NoConnection sets the unreachable message. Every other result that gets this
            // far clears it, including invalid data and unsupported connection types.
            if (retVal == BiDirInfoStatus.NoConnection)
            {
                SetError(ErrorType.Error, Resources.Connection_PrinterUnreachable);
            }
            else
            {
                ClearError(ErrorType.Error, Resources.Connection_PrinterUnreachable);
            }
            // The counter is written back unchanged for non-TCP/IP connections and when no ping
            // was sent.
            lock (_biDiLock)
            {
                _biDiOnlineStatus = myNewOnlineStatus;
                _biDiOfflineCount = offLineCount;
            }

            return retVal;
        }

        /// <summary>
        /// Updates the ping statistics and the network quality. While the queue is paused or
        /// PrintStatus is Unknown, nothing is recorded and the quality falls back to NoError.
        /// PrintStatus in this class always returns Unknown, so the statistics only move for
        /// printers that override it.
        /// </summary>
        private void SetPingReactTime(long time, bool timeout)
        {
            NetworkQuality newNetworkState = NetworkQuality.NoError;
            if (PrinterStatus != QueueStatus.Paused && PrintStatus != PrinterStatusEnum.Unknown)
            {
                if (timeout)
                {
                    ++_pingTimeOut;
                    newNetworkState = NetworkQuality.PingTimeout;
                    _networkQualityLog.LogPingDelayEnd();
                    _networkQualityLog.LogPingTimeout();
                }
                else
                {
                    // Rolling mean over at most 100 samples. Example: with a mean of 20 ms over
                    // 100 samples and a new 120 ms reply, the count drops to 99, (20 × 99 + 120) /
                    // 100 gives 21 ms, and the count returns to 100.
                    if (_pingCount >= 100)
                    {
                        --_pingCount;
                    }
                    this._pingReactTime = (this._pingReactTime * this._pingCount) + time;
                    ++this._pingCount;
                    this._pingReactTime = this._pingReactTime / this._pingCount;

                    _pingDelayQueue.Enqueue(time);
                    // A successful ping can still mark the network as delayed when the recent
                    // average is too high; a stable average ends a delay period in the quality
                    // log.
                    if (!NetworkStable())
                    {
                        newNetworkState = NetworkQuality.PingDelay;
                        _networkQualityLog.LogPingDelayStart();
                    }
                    else
                    {
                        _networkQualityLog.LogPingDelayEnd();
                    }
                }

            }
            // NetworkQualityChanged is raised only when the state really changes.
            if (_networkQualityState != newNetworkState)
            {
                _networkQualityState = newNetworkState;
                OnNetworkQualityChanged();
            }
        }

        /// <summary>
        /// Averages the last (up to ten) successful delays and calls the network stable below 10
        /// ms. Example: 5, 5 and 30 ms average to about 13.3 ms, which counts as unstable. It is
        /// called only right after an enqueue, so the queue is never empty here.
        /// </summary>
        private bool NetworkStable()
        {
            double TimeSum = 0;
            foreach (long DelayTime in _pingDelayQueue)
            {
                TimeSum += DelayTime;
            }
            double AverageTime = TimeSum / _pingDelayQueue.Count;
            bool NetworkStable = AverageTime < 10;

            return NetworkStable;
        }

        #endregion

        /// <summary>
        /// Builds the PRN_REMOTE_INIT document that OpenDeviceByUSB receives. It always contains
        /// the type ID. Under SETTINGS it always writes the IP, port, USB and SNMP-enabled
        /// elements, with empty or false values when the current connection does not supply them.
        /// HOSTNAME and WIN_SPOOLER appear only for TCP/IP and spooler connections.
        /// </summary>
        protected string GetInitXML()
        {
            using (XmlTextWriterString myWriter = new XmlTextWriterString())
            {
                myWriter.WriteStartDocument();
                myWriter.WriteStartElement("PRN_REMOTE_INIT");
                myWriter.WriteElementString("PRN_TYPE_ID", this.PrinterTypeID.ToString());

                myWriter.WriteStartElement("SETTINGS");

                if (CurrentConnection is IPrinterSpoolerConnection)
                {
                    IPrinterSpoolerConnection myCon = CurrentConnection as IPrinterSpoolerConnection;
                    myWriter.WriteElementString("WIN_SPOOLER", myCon.Spooler);
                }

                if (CurrentConnection is PrinterTcpipConnection)
                {
                    PrinterTcpipConnection myCon = CurrentConnection as PrinterTcpipConnection;
                    myWriter.WriteElementString("IP_ADDRESS", myCon.TcpIpAddress);
                    myWriter.WriteElementString("PRN_PORT", myCon.TcpIpPort.ToString());
                    myWriter.WriteElementString("HOSTNAME", myCon.Hostname);
                }
                else
                {
                    myWriter.WriteElementString("IP_ADDRESS", string.Empty);
                    myWriter.WriteElementString("PRN_PORT", string.Empty);
                }

                if (CurrentConnection is PrinterUSBConnection)
                {
                    PrinterUSBConnection myCon = CurrentConnection as PrinterUSBConnection;
                    myWriter.WriteElementString("USB", "1");
                    myWriter.WriteElementString("USB_VENDOR_ID", myCon.VendorID);
                    myWriter.WriteElementString("USB_PRODUCT_ID", myCon.ProductID);
                    myWriter.WriteElementString("USB_PRINTER_SN", myCon.SerialNr);
                }
                else
                {
                    myWriter.WriteElementString("USB", "0");
                    myWriter.WriteElementString("USB_VENDOR_ID", string.Empty);
                    myWriter.WriteElementString("USB_PRODUCT_ID", string.Empty);
                    myWriter.WriteElementString("USB_PRINTER_SN", string.Empty);
                }

                // The SNMPv3 credentials are written only when that connection type has SNMPv3
                // enabled; otherwise only the false flag is written.
                if (CurrentConnection is PrinterTcpIpSnmpV3Connection)
                {
                    PrinterTcpIpSnmpV3Connection myCon = CurrentConnection as PrinterTcpIpSnmpV3Connection;
                    if (myCon.EnableSnmpV3)
                    {
                        myWriter.WriteElementString("SNMP_V3_ENABLED", "true");
                        myWriter.WriteElementString("SNMP_USERNAME", myCon.Username);
                        myWriter.WriteElementString("SNMP_AUTHENTICATION_ALGORITHM", myCon.AuthenticationAlgo.ToString());
                        myWriter.WriteElementString("SNMP_AUTHENTICATION_PASSWORD", myCon.AuthenticationPassword);
                        myWriter.WriteElementString("SNMP_ENCRYPTION_ALGORITHM", myCon.EncryptionAlgo.ToString());
                        myWriter.WriteElementString("SNMP_ENCRYPTION_PASSWORD", myCon.EncryptionPassword);
                        myWriter.WriteElementString("SNMP_CONTEXTNAME", myCon.ContextName);
                    }
                    else
                    {
                        myWriter.WriteElementString("SNMP_V3_ENABLED", "false");
                    }
                }
                else
                {
                    myWriter.WriteElementString("SNMP_V3_ENABLED", "false");
                }

                // Always 161, the standard SNMP port, whatever the connection type.
                myWriter.WriteElementString("SNMP_PORT", "161");

                myWriter.WriteEndElement();
                myWriter.WriteEndElement();
                myWriter.WriteEndDocument();

                return myWriter.GetXml();

            }
        }

        #endregion

        #region -- IPrinterMaintenance Members --

        /// <summary>
        /// Base printers support no maintenance. MaintenanceList returns null and ignores
        /// assignments.
        /// </summary>
        public virtual bool IsMaintenanceSupported()
        {
            return false;
        }

        public virtual List<PrinterMaintenanceBase> MaintenanceList
        {
            get { return null; }
            set {  }
        }
        #endregion

        #region -- IBiDirPrinterInfoBase Members --

        /// <summary>
        /// The bidirectional-info members below return Unknown, null or empty values; printers that
        /// support status readback override them.
        /// </summary>
        public virtual BiDirInfoStatus GetStatus()
        {
            return BiDirInfoStatus.Unknown;
        }

        public virtual BiDirInfoOnlineStatus GetOnLineStatus()
        {
            return BiDirInfoOnlineStatus.Unknown;
        }

        public virtual List<InkBiDirItem> GetInks()
        {
            return null;
        }

        public virtual List<BiDirItemBase> GetExtra()
        {
            return null;
        }

        public virtual List<PaperPathBiDirItem> GetPaperPaths()
        {
            return null;
        }

        public virtual List<PrintHeadBiDirItem> GetPrintHeads()
        {
            return null;
        }

        /// <summary>
        /// Called when InitStatus becomes ready and after every connection change once ready; the
        /// base version does nothing.
        /// </summary>
        public virtual void EstablishConnection()
        {

        }

        public virtual PrinterInitStatus InitStatus
        {
            get { return mInitState; }
            // Assigning ready subscribes OnConnectionTypeChanged, so later connection changes
            // re-establish the connection, and it connects right away. Other states are only
            // stored.
            set
            {
                mInitState = value;
                if (value == PrinterInitStatus.ready)
                {
                    ConnectionTypeChanged += OnConnectionTypeChanged;
                    EstablishConnection();
                }
            }
        }

        private void OnConnectionTypeChanged(object sender, EventArgs e)
        {
            EstablishConnection();
        }

        public virtual PrinterErrorStatus PrinterError
        {
            get { return PrinterErrorStatus.NoError; }
        }

        public virtual PrinterStatusEnum PrintStatus
        {
            get { return PrinterStatusEnum.Unknown; }
        }

        public virtual string PrinterMedium
        {
            get { return string.Empty; }
        }

        public virtual string PrinterMediumSize
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Copies the delegate to a local before the null check, and logs any exception a handler
        /// throws instead of passing it on.
        /// </summary>
        protected virtual void OnPrinterPaperSizeChanged(PritnerPaperSizeEventArgs e)
        {
            try
            {
                EventHandler<PritnerPaperSizeEventArgs> handler = PrinterPaperSizeChanged;

                if (handler != null)
                {
                    handler(this, e);
                }
            }
            catch (Exception e1)
            {
                Logging.LogException(e1);
            }
        }

        public event EventHandler<PritnerPaperSizeEventArgs> PrinterPaperSizeChanged;

        public virtual string PrinterSerialNumber
        {
            get { return string.Empty; }
        }

        public virtual string PrinterFirmwareVersion
        {
            get { return string.Empty; }
        }

        #endregion

        #region IPrinterJobAccounting Members

        public virtual bool IsJobAccountingSupported()
        {
            return false;
        }

        /// <summary>
        /// Job accounting is unavailable in the base class. Both usage values are set to zero and
        /// an error result naming the printer type is returned.
        /// </summary>
        public virtual IQuarorioResult GetJobAccount(Guid aJobGuid, out double mediaUsage_SqrM, out double totalInkUsage_ml)
        {
            mediaUsage_SqrM = 0;
            totalInkUsage_ml = 0;

            Exception ret = new Exception("PrinterBase.IPrinterJobAccounting.GetJobAccount(..) not available for printer type " + this.PrinterTypeName);
            return QuarorioResultFactory.GetErrorFromException(ret);
        }
        #endregion
        #region -- IPrinterBaseInfo Members --

        /// <summary>
        /// Base printers never report a paper mismatch.
        /// </summary>
        public virtual bool IsPaperMismatch()
        {
            return false;
        }

        #endregion

        #region -- Part Interfaces and base implementions --

        public PrinterModelCapabilities Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Serialized as the Hardware sub-document with the InstanceConfig order, so it is read
        /// before paper, print mode and job settings.
        /// </summary>
        [QUARORIODisplay("", "", "")] // for DocTableView
        [QUARORIOXmlSerializeProperty(NodeName = "Hardware", IsSubXML = true, IsOptional = true, DeserializationOrder = (int)DeserializationSequence.InstanceConfig)]
        public virtual InstanceConfigurationForCaliset CurrentInstanceConfigurationForCaliset
        {
            get { return _instanceConfigurationForCaliset; }
        }

        /// <summary>
        /// Serialized as the Paper sub-document. Its order comes right after the hardware and
        /// before print mode and job settings.
        /// </summary>
        [QUARORIODisplay("", "", "")] // for DocTableView
        [QUARORIOXmlSerializeProperty(NodeName = "Paper", IsSubXML = true, IsOptional = true, DeserializationOrder = (int)DeserializationSequence.Paper)]
        public IMediaConfiguration Media
        {
            get { return _media; }
        }

        [QUARORIODisplay("", "", "")] // for DocTableView
        [QUARORIOXmlSerializeProperty(NodeName = "Settings", IsSubXML = true, IsOptional = true, DeserializationOrder = (int)DeserializationSequence.Printmode)]
        public virtual PrintmodeConfigurationForCaliset CurrentPrintmodeConfigurationForCaliset
        {
            get { return _printmodeConfigurationForCaliset; }
        }

        [QUARORIODisplay("", "", "")] // for DocTableView
        [QUARORIOXmlSerializeProperty(NodePath = "Extra", NodeName = "JobSettings", IsSubXML = true, IsOptional = true, DeserializationOrder = (int)DeserializationSequence.JobSettings)]
        public virtual JobSettings CurrentJobSettings
        {
            get { return _jobSettings; }
        }

        #region Caliset

        /// <summary>
        /// Gives printers that implement ISerializeEventProvider a chance to prepare their state
        /// before the attribute-driven serializer walks the object.
        /// </summary>
        public string GetXML()
        {
            if (this is ISerializeEventProvider)
            {
                ((ISerializeEventProvider)this).BeforeSerialization();
            }
            return QUARORIOXmlSerializableAttribute.GetXML(this);
        }

        /// <summary>
        /// These helpers serialize a single part on its own, using the node names declared on each
        /// part class.
        /// </summary>
        public string GetHardwareXml()
        {
            return QUARORIOXmlSerializableAttribute.GetXML(this.CurrentInstanceConfigurationForCaliset);
        }

        public string GetSettingsXml()
        {
            return QUARORIOXmlSerializableAttribute.GetXML(this.CurrentPrintmodeConfigurationForCaliset);
        }

        public string GetJobSettingsXml()
        {
            return QUARORIOXmlSerializableAttribute.GetXML(new PrinterJobSettings.ExtraWrapper(CurrentJobSettings));
        }

        /// <summary>
        /// Creates a fresh job-settings part for this printer type from the type pool, serializes
        /// it, and fills that XML into the current part. Existing values are thereby overwritten
        /// with the type defaults while the instance stays the same. It returns whether the fill
        /// succeeded.
        /// </summary>
        public bool ResetJobSettings()
        {
            string emptyPrinterJobSettingsXml = QUARORIOXmlSerializableAttribute.GetXML(new PrinterJobSettings.ExtraWrapper(_environment.PrinterTypePool.CreatePrinterJobSettingsFromType(PrinterTypeID).CurrentJobSettings));
            return QUARORIOXmlSerializableAttribute.FillObject(emptyPrinterJobSettingsXml, new PrinterJobSettings.ExtraWrapper(CurrentJobSettings));
        }

        /// <summary>
        /// A null or empty string returns false and leaves the printer untouched. Otherwise the XML
        /// is transformed, filled into this object and its parts in DeserializationOrder, and then
        /// AfterDeserialization runs even when the fill reported failure.
        /// </summary>
        public virtual bool SetXML(string objectXML)
        {
            bool retVal = false;
            if (string.IsNullOrEmpty(objectXML))
            {
                return retVal;
            }

            string transformedXml = PrinterXmlProcessor.TransformXmlOnLoad(objectXML);
            retVal = QUARORIOXmlSerializableAttribute.FillObject(transformedXml, this);

            if (this is ISerializeEventProvider)
            {
                ((ISerializeEventProvider)this).AfterDeserialization();
            }

            // Publishes the loaded ID to the environment, which OnPrinterErrorStateChanged
            // reports.
            _environment.PrinterID = PrinterID;

            return retVal;
        }

        #endregion Caliset

        #endregion -- Part Interfaces and base implementions --

        /// <summary>
        /// Ends the connection-watch log; nothing else is released here.
        /// </summary>
        public virtual void Dispose()
        {
            DisposeStatusAndInkUpdateTimer();
        }


        #region PrinterModelCapabilities

        /// <summary>
        /// Per-type facts about a printer model. SetPrinterClassType reads the ID, label and
        /// license from the printer class's attributes, and the virtual members report capabilities
        /// that derived models override. The advanced-paper factory methods create variants
        /// registered for the same printer class.
        /// </summary>
        public class PrinterModelCapabilities
        {
            private PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment _environment;
            private Type _printerClassType;
            private Guid _printerTypeID;
            private string _printerTypeName = string.Empty;
            private Licenses _lic = Licenses.LCS_NO_LICENSE;
            /// <summary>
            /// Static, so all models share one standard ink domain unless they override
            /// InkColorDomain.
            /// </summary>
            private static IInkColorDomain _inkColorDomain = StandardInkColorDomain.Create();

            #region Registration Part

            /// <summary>
            /// Must be called before PrinterTypeID, PrinterTypeName, License or the factory methods
            /// are used, because they all depend on the class type and the values read from it.
            /// </summary>
            public void SetPrinterClassType(Type printerClassType)
            {
                _printerClassType = printerClassType;
                _printerTypeID = GetPrinterTypeID(printerClassType);
                _printerTypeName = GetPrinterTypeName(printerClassType);
                _lic = GetPrinterLicense(printerClassType);
            }

            public virtual void SetEnvironment(PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment environment)
            {
                _environment = environment;
            }

            #endregion

            /// <summary>
            /// Models that have a caliset directory must override this; the base version throws.
            /// </summary>
            public virtual string GetRelativePrinterCalisetDirectory()
            {
                throw new NotImplementedException("GetCalibrationDirectory is not implemented for this printer");
            }

            public string InstallationPath
            {
                get
                {
                    return Environment.InstallationPath;
                }
            }

            public Type PrinterClassType
            {
                get { return _printerClassType; }
            }

            public Guid PrinterTypeID
            {
                get { return _printerTypeID; }
            }

            public string PrinterTypeName
            {
                get { return _printerTypeName; }
            }

            public Licenses License
            {
                get { return _lic; }
            }

            public virtual IInkColorDomain InkColorDomain
            {
                get
                {
                    return _inkColorDomain;
                }
            }

            public virtual bool IsContoneAndDotProofImageSupported()
            {
                return false;
            }

            public virtual bool IsAdvancedPaperSupported()
            {
                return false;
            }

            public virtual bool HorizBorderlessWithoutVertical
            {
                get { return false; }
            }

            public virtual bool HaveCaliCreationWizard
            {
                get { return false; }
            }

            public virtual bool IsBiDirPrinter()
            {
                return false;
            }

            /// <summary>
            /// True exactly when the concrete model class implements ICuttingPrinterModel.
            /// </summary>
            public bool CutSupported
            {
                get { return this is ICuttingPrinterModel; }
            }

            public virtual MeasurementDeviceType PrinterTypeMeasDev
            {
                get
                {
                    return MeasurementDeviceType.None;
                }
            }

            public virtual IPrinterInternalMeasurementDeviceConstraints MeasureDeviceConstraints
            {
                get
                {
                    return null;
                }
            }

            public virtual PreLinType PrinterTypeNeedsPreLinForCalibration
            {
                get
                {
                    return PreLinType.None;
                }
            }

            public virtual double RipDefaultResolution
            {
                get { return 300.0; }
            }

            public virtual int RipDefaultAntialiasQuality
            {
                get { return 4; }
            }

            #region Basic Creation Interface
            /// <summary>
            /// Returns null when the model has no advanced paper. A container variant registered
            /// for the printer class is used when one exists; otherwise an IAdvancedPaper variant
            /// is created for an empty paper type and cast, which gives null if it is not a
            /// container.
            /// </summary>
            public IAdvancedPaperContainer CreateAdvancedPaperContainer()
            {
                if (!IsAdvancedPaperSupported())
                    return null;
                if (IsAdvancedPaperContainerDefined)
                    return FactoryProductVariantAttribute.CreateProductVariantFor<IAdvancedPaperContainer>(this.PrinterClassType);
                else
                    return FactoryProductVariantAttribute.CreateProductVariantFor<IAdvancedPaper>(this.PrinterClassType, Guid.Empty) as IAdvancedPaperContainer;
            }
            /// <summary>
            /// Same choice as the method above, but the new object is built from the given
            /// settings. The fallback path creates it for the settings' own paper type.
            /// </summary>
            public IAdvancedPaperContainer CreateAdvancedPaperContainer(AdvancedPaperBase settingsToClone)
            {
                if (!IsAdvancedPaperSupported())
                    return null;

                if (IsAdvancedPaperContainerDefined)
                    return FactoryProductVariantAttribute.CreateProductVariantFor<IAdvancedPaperContainer>(this.PrinterClassType, settingsToClone);
                else
                    return FactoryProductVariantAttribute.CreateProductVariantFor<IAdvancedPaper>(this.PrinterClassType, settingsToClone.PaperType, settingsToClone) as IAdvancedPaperContainer;
            }

            /// <summary>
            /// The UI front-end overloads return null for models without advanced paper, and null
            /// when the created variant is not an AdvancedPaperBase.
            /// </summary>
            public virtual AdvancedPaperBase CreateAdvancedPaperUiFrontend(Guid paperType)
            {
                if (!IsAdvancedPaperSupported())
                    return null;

                return FactoryProductVariantAttribute.CreateProductVariantFor<IAdvancedPaper>(this.PrinterClassType, paperType) as AdvancedPaperBase;
            }

            public virtual AdvancedPaperBase CreateAdvancedPaperUiFrontend(Guid paperType, AdvancedPaperBase orig)
            {
                if (!IsAdvancedPaperSupported())
                    return null;

                return FactoryProductVariantAttribute.CreateProductVariantFor<IAdvancedPaper>(this.PrinterClassType, paperType, orig) as AdvancedPaperBase;
            }

            public virtual AdvancedPaperBase CreateAdvancedPaperUiFrontend(Guid paperType, IAdvancedPaperContainer orig)
            {
                if (!IsAdvancedPaperSupported())
                    return null;

                return FactoryProductVariantAttribute.CreateProductVariantFor<IAdvancedPaper>(this.PrinterClassType, paperType, orig) as AdvancedPaperBase;
            }

            #endregion

            protected PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment Environment { get { return _environment; } }

            #region Private Member

            /// <summary>
            /// Guid.Empty when the printer class carries no QUARORIOId attribute.
            /// </summary>
            private static Guid GetPrinterTypeID(Type printerClassType)
            {
                QUARORIOIdAttribute id = QUARORIOAttribute.GetQUARORIOAttributeForType(printerClassType, typeof(QUARORIOIdAttribute)) as QUARORIOIdAttribute;

                if (id != null)
                {
                    return id.Id;
                }

                return Guid.Empty;
            }

            private static string GetPrinterTypeName(Type printerClassType)
            {
                // Falls back to an empty string when the class has no label.
                string res = QUARORIOLabelAttribute.GetLabelForType(printerClassType);

                if (res != null)
                {
                    return res;
                }

                return string.Empty;
            }

            /// <summary>
            /// A license is taken only when the attribute lists exactly one value and that value is
            /// defined in Licenses. Example: an attribute listing two licenses yields
            /// LCS_NO_LICENSE, which makes CheckLicense skip the check.
            /// </summary>
            public static Licenses GetPrinterLicense(Type printerClassType)
            {
                Licenses lic = Licenses.LCS_NO_LICENSE;
                QUARORIOLicenseAttribute license = QUARORIOAttribute.GetQUARORIOAttributeForType(printerClassType, typeof(QUARORIOLicenseAttribute)) as QUARORIOLicenseAttribute;

                if (license != null)
                {
                    uint[] licenses = license.Licenses;
                    if (licenses != null && licenses.Length == 1 && Enum.IsDefined(typeof(Licenses), licenses[0]))
                    {
                        lic = (Licenses)(licenses[0]);
                    }
                }


                return lic;
            }

            /// <summary>
            /// True when a container type is registered as a product variant for the printer class.
            /// </summary>
            private bool IsAdvancedPaperContainerDefined
            {
                get { return FactoryProductVariantAttribute.GetProductVariantTypeFor<IAdvancedPaperContainer>(PrinterClassType) != null; }
            }
            #endregion

        }

        #endregion

        #region InstanceConfiguration

        /// <summary>
        /// Hardware settings of one printer instance, serialized as the Hardware node. The base
        /// offers no ink choices; derived classes fill GetInks.
        /// </summary>
        [QUARORIOXmlSerializable("Hardware", HideClassTypeName = true)]
        public class InstanceConfigurationForCaliset
        {
            private PrinterFactoryUtil.IInstanceConfigurationEnvironment _environment;
            protected QUARORIOPropertyItemCollection _inks;
            /// <summary>
            /// -1 until a value is set or a derived GetInks picks one.
            /// </summary>
            protected int _ink = -1;

            public virtual void SetEnvironment(PrinterFactoryUtil.IInstanceConfigurationEnvironment environment)
            {
                _environment = environment;
            }

            [QUARORIODisplay("Ink Set", "Printer Settings", "The type of the inks.", SourceName = "GetInks", Priority = 6, ResourceType = typeof(Resources), DisplayNameSearchValue = "InkSet", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "TypeOfInks")]
            [QUARORIOEnumGroup("HardwareEx")]
            [QUARORIOXmlSerializeProperty(NodeName = "InkTypeIndex")]
            public virtual int InkSet
            {
                // Calls GetInks before returning, so a derived source can correct _ink to a valid
                // choice; the base GetInks returns null and changes nothing.
                get
                {
                    GetInks(this, null);
                    return _ink;
                }
                set
                {
                    _ink = value;
                }
            }

            /// <summary>
            /// Caches the ink collection on the first non-null result and retries on later calls
            /// while GetInks returns null. It returns the display name of the entry whose value
            /// equals InkSet, or an empty string when there is no such entry.
            /// </summary>
            public string GetInkDescription()
            {
                if (_inks == null)
                {
                    _inks = GetInks(this, null);
                    if (_inks == null)
                    {
                        return string.Empty;
                    }
                }

                int index = _inks.Find(InkSet);
                if (index < 0)
                {
                    return string.Empty;
                }

                return _inks[index].DisplayName;
            }

            public virtual bool HasPrimerInk()
            {
                return false;
            }

            public virtual QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                return null;
            }

            public PrinterFactoryUtil.IInstanceConfigurationEnvironment Environment
            {
                get { return _environment; }
            }
        }

        #endregion

        #region MediaConfiguration
        /// <summary>
        /// The media surface that the printer and JobSettings use, so code outside the media part
        /// never depends on the concrete MediaConfiguration.
        /// </summary>
        public interface IMediaConfiguration
        {
            Guid PaperID { get; set; }
            Guid PaperType { get; set; }
            Guid PaperSize { get; set; }
            bool IsInstanceForActivationDlg { get; set; }
            bool IsShowDeactivated { get; set; }
            bool NewPaperNameInUse { get; set; }
            bool IsPaperSizeRoll();
            string GetPaperTypeName();
            event EventHandler PaperTypeChanged;
            event EventHandler PaperSizeChanged;
            event EventHandler MarginsChanged;
            PaperOrientation PaperOrientation { get; set; }
            QUARORIOPropertyItemCollection GetPaperType(object target, PropertyInfo property);
            QUARORIOPropertyItemCollection GetPaperSize(object target, PropertyInfo property);
            QUARORIOPropertyItemCollection GetPaperOrientations(object target, PropertyInfo property);
            bool LockManualPaperSelection(object target, PropertyInfo property);
            PrinterTypeSettings PrinterTypeSettings { get; set; }
            PrinterDynamicalMarginOffset DynamicalMarginOffset { get; set; }
            bool HasHorizontalBorderlessForPaperType(Guid paperTypeId);
            bool HasHorizontalBorderlessForPaperSize(Guid paperSizeId);
            bool IsPaperTypeSupported(Guid paperTypeId);
            void SaveModelMediaToDb(bool forceAdvancedPaperSettingsUpdate);
            bool SyncPrinterAndDbMedias(ref Dictionary<MediaMgtResult, List<string>> dicReason2MediaNotLoadable);
            List<string> GetNativePapers();
            string GetParentPaperName();
        }

        /// <summary>
        /// Paper selection for one printer instance, serialized as the Paper node. Type and size
        /// are stored as IDs, while the combined Paper record is resolved lazily from them. The
        /// list methods act as UI sources and correct the current selection when it is missing from
        /// the list. The sync and upload helpers add printer-reported media to the paper database
        /// and assign it to this printer type.
        /// </summary>
        [QUARORIOXmlSerializable("Paper", HideClassTypeName = true)]
        public class MediaConfiguration : IMediaConfiguration
        {
            /// <summary>
            /// The PaperSize setter ignores this ID completely, leaving the current size unchanged.
            /// </summary>
            public static readonly Guid NewMediaSizeEntryID = new Guid("00000000-0000-0000-0000-000000000001");
            /// <summary>
            /// Shared placeholder used when the pool has no paper for the current type and size, so
            /// PaperID can still return an ID.
            /// </summary>
            private static readonly Paper s_EmptyPaper = new Paper(Guid.Empty, Guid.Empty, Guid.Empty);
            private PrinterFactoryUtil.IMediaConfigurationEnvironment _environment;

            private Paper _paper;
            private Guid _paperType = Guid.Empty;
            private Guid _paperSize = Guid.Empty;
            private PaperOrientation _paperOrientation;
            private PrinterTypeSettings _printerTypeSettings;
            protected IAdvancedPaper _advancedPaperSettings;
            private PrinterDynamicalMarginOffset _dynamicalMarginOffset = new PrinterDynamicalMarginOffset();

            /// <summary>
            /// Also pushes the type settings through the virtual PrinterTypeSettings setter, so
            /// overrides of PrinterTypeSettings_Set see the environment's settings.
            /// </summary>
            public virtual void SetEnvironment(PrinterFactoryUtil.IMediaConfigurationEnvironment environment)
            {
                _environment = environment;
                PrinterTypeSettings = environment.TypeSettings;
            }

            public bool IsInstanceForActivationDlg { get; set; }

            public bool IsShowDeactivated { get; set; }

            [QUARORIOXmlSerializeProperty(NodeName = "NewPaperNameInUse")]
            public bool NewPaperNameInUse { get; set; }

            [QUARORIOXmlSerializeProperty(NodeName = "ID")]
            public Guid PaperID
            {
                // Resolves the paper from model type, paper type and size on first read and caches
                // it until a type or size change clears the cache. When the pool has no match, the
                // placeholder's ID is returned.
                get
                {
                    if (_paper == null)
                    {
                        Paper p = Environment.PaperPool.GetPaper(Model.PrinterTypeID, _paperType, _paperSize);
                        if (p != null)
                        {
                            _paper = p;
                        }
                        else
                        {
                            _paper = s_EmptyPaper;
                        }
                    }
                    return _paper.ID;
                }
                // Derives type and size from the paper with that ID, setting type first and then
                // size. An unknown ID clears both to Guid.Empty. Each step can raise its change
                // event.
                set
                {
                    Paper p = Environment.PaperPool.GetPaper(value);

                    if (p != null)
                    {
                        PaperType = p.TypeID;
                        PaperSize = p.SizeID;
                    }
                    else
                    {
                        PaperType = Guid.Empty;
                        PaperSize = Guid.Empty;
                    }
                }
            }

            [QUARORIODisplay("Type", "Paper", "The type of paper media.", SourceName = "GetPaperType", Priority = 9, ResourceType = typeof(Resources), DisplayNameSearchValue = "Type", CategoryNameSearchValue = "Paper", DisplayDescriptionSearchValue = "TypeOfMedia", ReadOnlySource = "LockManualPaperSelection")]
            [QUARORIOEnumGroup("Hardware")]
            public virtual Guid PaperType
            {
                get
                {
                    return _paperType;
                }
                // PaperTypeChanged fires only for a different value. A cached paper of another
                // type is dropped so that PaperID resolves again.
                set
                {
                    if (value != _paperType)
                    {
                        _paperType = value;
                        OnPaperChanged(value);
                    }

                    if (_paper != null && _paper.TypeID != _paperType)
                    {
                        _paper = null;
                    }
                }
            }
            public event EventHandler PaperTypeChanged;

            [QUARORIODisplay("Size", "Paper", "The size of the media.", SourceName = "GetPaperSize", UpdatePropertyName = "PaperType", Priority = 8, ResourceType = typeof(Resources), DisplayNameSearchValue = "Size", CategoryNameSearchValue = "Paper", DisplayDescriptionSearchValue = "SizeOfMedia", ReadOnlySource = "LockManualPaperSelection")]
            [QUARORIOEnumGroup("Hardware")]
            public Guid PaperSize
            {
                get
                {
                    return _paperSize;
                }
                // Unlike PaperType, every assignment other than the ignored ID raises
                // PaperSizeChanged, even when the value is unchanged.
                set
                {
                    if (value != NewMediaSizeEntryID)
                    {
                        _paperSize = value;
                        if (_paper != null && _paper.SizeID != _paperSize)
                        {
                            _paper = null;
                        }
                        OnPaperSizeChanged(value);
                    }
                }
            }
            public event EventHandler PaperSizeChanged;
            public event EventHandler MarginsChanged;

            [QUARORIODisplay("Orientation", "Paper", "The orientation of the paper", SourceName = "GetPaperOrientations", UpdatePropertyName = "PaperPath", Priority = 8, ResourceType = typeof(Resources), DisplayNameSearchValue = "Orientation", CategoryNameSearchValue = "Paper", DisplayDescriptionSearchValue = "OrientationOfPaper", ReadOnlySource = "LockManualPaperSelection")]
            [QUARORIOEnumGroup("Hardware")]
            [QUARORIOXmlSerializeProperty(NodeName = "PaperOrientation")]
            public virtual PaperOrientation PaperOrientation
            {
                get
                {
                    return _paperOrientation;
                }
                // The orientation hook runs only on a real change. GetPaperOrientations writes the
                // field directly and so bypasses it.
                set
                {
                    if (_paperOrientation != value)
                    {
                        _paperOrientation = value;
                        OnPaperOrientationChanged(value);
                    }
                }
            }

            [QUARORIOXmlSerializeProperty(NodeName = "AdvancedPaperType")]
            public virtual string AdvancedPaperType
            {
                // Null for models without advanced paper. Otherwise it is the runtime type name of
                // a freshly created container, built on every read.
                get
                {
                    if (!Environment.Model.IsAdvancedPaperSupported())
                        return null;
                    else
                        return Environment.Model.CreateAdvancedPaperContainer().GetType().ToString();
                }
            }

            /// <summary>
            /// Lists paper types for the UI. In the activation dialog only the current type is
            /// listed, with the show-deactivated flag set all types for this printer are listed,
            /// and otherwise only activated ones. Each entry uses the new name when it is in use
            /// and non-empty, and the list is filtered by the derived class and sorted.
            /// </summary>
            public QUARORIOPropertyItemCollection GetPaperType(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();

                if (Environment.PaperPool == null)
                {
                    StaticTrace(TraceLevels.Error, "Paper pool not present in PrinterBase");
                    return ret;
                }

                PaperTypeClass[] papers = new PaperTypeClass[0];

                if (IsInstanceForActivationDlg)
                {
                    papers = new PaperTypeClass[1];
                    papers[0] = Environment.PaperPool.GetPaperType(PaperType);
                }
                else if (IsShowDeactivated)
                {
                    papers = Environment.PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(Environment.Model.PrinterTypeID);
                }
                else
                {
                    papers = Environment.PaperPool.GetActivatedPaperTypesArrayFilteredByPrinterType(Environment.Model.PrinterTypeID);
                }

                foreach (PaperTypeClass paperT in papers)
                {
                    string displayName = paperT.NewPaperNameInUse && !string.IsNullOrEmpty(paperT.NewPaperName)
                        ? paperT.NewPaperName
                        : paperT.OrgPaperName;

                    ret.Add(displayName, paperT.ID, paperT.Priority);
                }

                CustomizePaperList(ret);

                ret.Sort();

                // Reading the list can change the selection. A current type that is missing from
                // the list, or empty, is replaced by the first entry, which raises
                // PaperTypeChanged.
                if (ret.Count > 0 && ret.Find(PaperType) < 0)
                {
                    PaperType = (Guid)ret[0].ItemValue;
                }

                if (ret.Count > 0 && PaperType == Guid.Empty)
                {
                    PaperType = (Guid)ret[0].ItemValue;
                }
                return ret;
            }

            public virtual string GetParentPaperName()
            {
                return string.Empty;
            }

            /// <summary>
            /// Lists the sizes for the current paper type sorted by name, and returns an empty list
            /// when the pool is missing, the type is empty or the pool returns null. SortedList.Add
            /// throws when two sizes share a name.
            /// </summary>
            public QUARORIOPropertyItemCollection GetPaperSize(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();

                if (Environment.PaperPool == null)
                {
                    StaticTrace(TraceLevels.Error, "Paper pool not present in PrinterBase");
                    return ret;
                }

                if (PaperType == Guid.Empty)
                {
                    return ret;
                }

                PaperSizeSettings[] sizes = Environment.PaperPool.GetPaperSizesArrayFilteredByPrinterTypeAndPaperType(Model.PrinterTypeID, PaperType);

                if (sizes == null)
                {
                    StaticTrace(TraceLevels.Error, "Paper pool returns null.");
                    return ret;
                }

                SortedList<string, PaperSizeSettings> sortedList = new SortedList<string, PaperSizeSettings>();

                foreach (PaperSizeSettings ps in sizes)
                {
                    sortedList.Add(ps.Name, ps);
                }

                double largestRollWidth = 0.0;
                int largestRollIndex = -1;
                double largestSheetWidth = 0.0;
                int largestSheetIndex = -1;

                // Tracks the position in ret of the widest roll and of the widest sheet. The
                // comparison is strict, so with equal widths the size whose name sorts first wins.
                foreach (KeyValuePair<string, PaperSizeSettings> kvp in sortedList)
                {
                    PaperSizeSettings value = kvp.Value;

                    if (value.Roll && value.Width > largestRollWidth)
                    {
                        largestRollIndex = ret.Count;
                        largestRollWidth = value.Width;
                    }
                    else if (!value.Roll && value.Width > largestSheetWidth)
                    {
                        largestSheetIndex = ret.Count;
                        largestSheetWidth = value.Width;
                    }

                    ret.Add(value.Name, value.ID);
                }

                // A current size that is not offered is replaced, preferring the widest roll, then
                // the widest sheet. Example: rolls of 24 and 44 inches and an A4 sheet select the
                // 44-inch roll.
                if (ret.Count > 0 && ret.Find(PaperSize) < 0)
                {
                    if (largestRollIndex >= 0)
                    {
                        PaperSize = (Guid)ret[largestRollIndex].ItemValue;
                    }
                    else if (largestSheetIndex >= 0)
                    {
                        PaperSize = (Guid)ret[largestSheetIndex].ItemValue;
                    }
                    else
                    {
                        // with user test we want one sheet-size in cp demo!
                        PaperSize = (Guid)ret[1].ItemValue;
                    }
                }

                return ret;
            }

            /// <summary>
            /// Roll sizes, or sizes the pool does not know, offer only "none" and force the
            /// orientation to none. Sheets offer landscape and portrait and default to portrait.
            /// The field is written directly, so OnPaperOrientationChanged is not called.
            /// </summary>
            public virtual QUARORIOPropertyItemCollection GetPaperOrientations(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();

                PaperSizeSettings settings = Environment.PaperPool.GetPaperSizeSettings(_paperSize);
                if (settings == null || settings.Roll)
                {
                    ret.Add(Resources.None, PaperOrientation.none);
                    _paperOrientation = PaperOrientation.none;
                }
                else
                {
                    ret.Add(Resources.Landscape, PaperOrientation.Landscape);
                    ret.Add(Resources.Portrait, PaperOrientation.Portrait);

                    if (_paperOrientation != PaperOrientation.Landscape && _paperOrientation != PaperOrientation.Portrait)
                    {
                        _paperOrientation = PaperOrientation.Portrait;
                    }
                }

                return ret;
            }

            public virtual bool LockManualPaperSelection(object target, PropertyInfo property)
            {
                return false;
            }

            #region Paper-pool helpers

            /// <summary>
            /// The setter goes through the virtual PrinterTypeSettings_Set so derived media parts
            /// can react to new type settings.
            /// </summary>
            public PrinterTypeSettings PrinterTypeSettings { get { return _printerTypeSettings; } set { PrinterTypeSettings_Set(value); } }

            protected virtual void PrinterTypeSettings_Set(PrinterTypeSettings value)
            {
                _printerTypeSettings = value;
            }

            public PrinterDynamicalMarginOffset DynamicalMarginOffset
            {
                get { return _dynamicalMarginOffset; }
                set { _dynamicalMarginOffset = value; }
            }

            protected virtual List<string> GetNativePrinterPapers()
            {
                return null;
            }

            protected virtual List<string> GetAssemblyPrinterPapers()
            {
                return null;
            }

            /// <summary>
            /// Base media parts have nothing to save; printer-specific parts override this.
            /// </summary>
            public virtual void SaveModelMediaToDb(bool forceAdvancedPaperSettingsUpdate)
            {
                
            }

            public bool HasRoll
            {
                get { return Environment.TypeSettings.HasRoll; }
            }

            public bool HasSheet
            {
                get { return Environment.TypeSettings.HasSheet; }
            }

            /// <summary>
            /// A size whose name the pool cannot find, including Guid.Empty, counts as roll, as
            /// does any size the pool marks as roll.
            /// </summary>
            public bool IsPaperSizeRoll()
            {
                return string.IsNullOrEmpty(Environment.PaperPool.GetPaperSizeName(_paperSize)) || Environment.PaperPool.IsPaperSizeRoll(_paperSize);
            }

            /// <summary>
            /// Empty string when the type is unknown. Otherwise it is the new name when this
            /// instance uses it and it is non-empty, and the original name in all other cases.
            /// </summary>
            public string GetPaperTypeName()
            {
                PaperTypeClass paper = Environment.PaperPool.GetPaperType(_paperType);
                if (paper == null)
                {
                    return string.Empty;
                }

                if (NewPaperNameInUse && !string.IsNullOrEmpty(paper.NewPaperName))
                {
                    return paper.NewPaperName;
                }

                return paper.OrgPaperName;
            }

            /// <summary>
            /// The base accepts every paper type and size for borderless printing and support;
            /// derived parts restrict them.
            /// </summary>
            public virtual bool HasHorizontalBorderlessForPaperType(Guid paperTypeId)
            {
                return true;
            }

            public virtual bool HasHorizontalBorderlessForPaperSize(Guid paperSizeId)
            {
                return true;
            }

            public virtual bool IsPaperTypeSupported(Guid paperTypeId)
            {
                return true;
            }

            /// <summary>
            /// Runs inside GetPaperType before sorting and before the selection is corrected, so
            /// entries removed here can never stay selected.
            /// </summary>
            protected virtual void CustomizePaperList(QUARORIOPropertyItemCollection paperCollection)
            {
                //implement in derived class to remove unsupported media from the list
            }

            protected virtual void OnPaperChanged(Guid newPaperType)
            {
                if (PaperTypeChanged != null) PaperTypeChanged(this, EventArgs.Empty);

            }
            protected virtual void OnPaperSizeChanged(Guid newPaperSize)
            {
                if (PaperSizeChanged != null) PaperSizeChanged(this, EventArgs.Empty);
            }
            protected virtual void OnPaperOrientationChanged(PaperOrientation newPaperOrientation)
            {
                //implement in derived class
            }
            protected virtual void OnMarginsChanged()
            {
                if (MarginsChanged != null) MarginsChanged(this, EventArgs.Empty);
            }

            protected virtual IPrinterPaper CreatePaperAssignment(string mediaName, Guid mediaKey)
            {
                return null;
            }

            /// <summary>
            /// Splits a set of media IDs into papers that only need assigning and papers that must
            /// first be added to the database. It returns early when a pool is missing, the list is
            /// null or empty, the ID list has a different count, or the database has no paper
            /// types. The ID list serves only for that count check.
            /// </summary>
            protected void UploadMediasToDb(Dictionary<Guid, string> mediaList, List<string> hpIDs, bool forceAdvancedPaperSettingsUpdate)
            {
                if (Environment.PaperPool == null || Environment.PrinterPaperPool == null)
                {
                    return;
                }
                if (mediaList == null)
                {
                    return;
                }

                if (mediaList.Count <= 0)
                {
                    return;
                }
                if (hpIDs != null && mediaList.Count != hpIDs.Count)
                {
                    StaticTrace(TraceLevels.Error, "Internal Error: UploadMediasToDb - media list does not match hp ID list.");
                    return;
                }

                Dictionary<Guid, string> mediasToAssign = new Dictionary<Guid, string>();
                Dictionary<Guid, string> mediasToAddAndAssign = new Dictionary<Guid, string>();


                PaperTypeClass[] papersInDb = Environment.PaperPool.GetPaperTypesArray();

                if (papersInDb == null)
                {
                    StaticTrace(TraceLevels.Error, "Internal Error:  Database papers not found.");
                    return;
                }

                // get all assigned papers for this printer
                List<Guid> assignedPapers = Environment.PrinterPaperPool.GetAllPaperTypeIDsForPrinterType(Environment.Model.PrinterTypeID);
                // Entries with this fixed key are skipped in the loop below.
                Guid notFoundMediaKey = new Guid("{89994462-E470-49b1-BEF3-F6B80A3D04F0}");

                foreach (KeyValuePair<Guid, string> newMediaItem in mediaList)
                {
                    if (newMediaItem.Key == notFoundMediaKey)
                    {
                        continue;
                    }

                    Guid assignedMediaKey = Guid.Empty;

                    // if not forced try to find already assigned item in printerpaperpool
                    if (assignedPapers != null)
                    {
                        // List.Find returns Guid.Empty when no assigned ID matches, which is why
                        // the next check compares against Guid.Empty.
                        assignedMediaKey = assignedPapers.Find(x => x == newMediaItem.Key);
                    }

                    // we found it ...and are not forced, ignore it
                    if (assignedMediaKey != Guid.Empty && !forceAdvancedPaperSettingsUpdate)
                    {
                        continue;
                    }

                    // Media already in the database are only assigned. Unknown keys are queued to
                    // be created with their name string first.
                    PaperTypeClass paperToAssign = Array.Find(papersInDb, x => x.ID == newMediaItem.Key);

                    if (paperToAssign != null)
                    {
                        mediasToAssign.Add(paperToAssign.ID, newMediaItem.Value);
                    }
                    else
                    {
                        mediasToAddAndAssign.Add(newMediaItem.Key, newMediaItem.Value);
                    }
                }

                AddAndAssignMedias(mediasToAssign, mediasToAddAndAssign, null);
            }

            /// <summary>
            /// First creates papers for unknown media: each is deactivated, has the assembly
            /// creator, and takes its name and aliases from the concatenated string. Entries whose
            /// string cannot be parsed are not created. Sizes are copied from the default roll
            /// sizes when the type has rolls, otherwise from the default sheet sizes.
            /// </summary>
            private void AddAndAssignMedias(Dictionary<Guid, string> mediasToAssign, Dictionary<Guid, string> mediasToAddAndAssign, List<Guid> handledMedias)
            {
                if (mediasToAddAndAssign.Count > 0)
                {
                    Dictionary<Guid, PaperSizeSettings> defaultRollSizes = Environment.PaperPool.GetDefaultSizes(true);
                    Dictionary<Guid, PaperSizeSettings> defaultSheetSizes = Environment.PaperPool.GetDefaultSizes(false);

                    List<PaperTypeClass> papersToAssign = new List<PaperTypeClass>(mediasToAddAndAssign.Count);
                    foreach (KeyValuePair<Guid, string> toAdd in mediasToAddAndAssign)
                    {
                        PaperTypeClass p = new PaperTypeClass();
                        p.Creator = PaperTypeClass.AssemblyCreatorID;
                        p.ActivationStatus = ActivationStatus.Deactivated;

                        if (p.SetNameAndAliasesFromConcatenatedString(toAdd.Value))
                        {
                            p.ID = toAdd.Key;

                            if (HasRoll)
                            {
                                p.Sizes = new Dictionary<Guid, PaperSizeSettings>(defaultRollSizes);
                            }
                            else if (HasSheet)
                            {
                                p.Sizes = new Dictionary<Guid, PaperSizeSettings>(defaultSheetSizes);
                            }

                            papersToAssign.Add(p);
                        }
                    }

                    // Only a successful database update moves the new keys into the assignment
                    // set; on failure they are not assigned at all.
                    if (Environment.PaperPool.UpdatePapers(papersToAssign))
                    {
                        // and where fill into the list where the existing papers from the db have been added
                        foreach (KeyValuePair<Guid, string> newMediaItem in mediasToAddAndAssign)
                        {
                            mediasToAssign.Add(newMediaItem.Key, newMediaItem.Value);
                        }
                    }
                }

                // Second pass: builds the printer-paper records through CreatePaperAssignment
                // (null in the base, so nothing is written there), then assigns every key to this
                // printer type and reports the keys back through handledMedias.
                if (mediasToAssign.Count > 0)
                {
                    List<IPrinterPaper> newCalisetItems = new List<IPrinterPaper>();
                    foreach (KeyValuePair<Guid, string> newMediaItem in mediasToAssign)
                    {
                        IPrinterPaper newPaperAssignment = CreatePaperAssignment(newMediaItem.Value, newMediaItem.Key);
                        if (newPaperAssignment != null)
                        {
                            newCalisetItems.Add(newPaperAssignment);
                        }
                    }

                    if (newCalisetItems.Count > 0)
                    {
                        Environment.PrinterPaperPool.UpdatePrinterPaper(newCalisetItems, true);
                    }

                    // step 2: build assignment to printer
                    {
                        // One assignment per media key, for the model's printer type, with no
                        // advanced settings attached.
                        List<PrinterTypePaperAssignment> allMedias = new List<PrinterTypePaperAssignment>(mediasToAssign.Count);

                        foreach (KeyValuePair<Guid, string> newMediaItem in mediasToAssign)
                        {
                            allMedias.Add(new PrinterTypePaperAssignment(Environment.Model.PrinterTypeID, newMediaItem.Key, null));
                        }

                        // assign advanced printer settings
                        Environment.PrinterPaperPool.AssignPrinterTypesToPaperWithAdvSettingsAndUpdatePrinterPaperPool(allMedias, null);

                        if (handledMedias != null)
                        {
                            handledMedias.AddRange(mediasToAssign.Keys);
                        }
                    }
                }
            }

            public List<string> GetNativePapers()
            {
                return GetAssemblyPrinterPapers();
            }

            /// <summary>
            /// Brings the paper database in line with what a bidirectional printer reports.
            /// Non-bidirectional models, missing pools, and a NullReferenceException during that
            /// check return false; other exceptions are rethrown. On success it returns true.
            /// </summary>
            public virtual bool SyncPrinterAndDbMedias(ref Dictionary<MediaMgtResult, List<string>> dicReason2MediaNotLoadable)
            {
                try
                {
                    if (!Model.IsBiDirPrinter() || Environment.PaperPool == null || Environment.PrinterPaperPool == null)
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    if (e is NullReferenceException)
                    {
                        return false;
                    }
                    throw e;
                }

                PaperTypeClass[] papersInDb = Environment.PaperPool.GetPaperTypesArray();

                // siteseperate default papers (loaded from assembly, e.g. .xml or hardcoded)
                List<string> nativePrinterPapers = GetNativePrinterPapers();
                List<Guid> handledMediaID = new List<Guid>();

                if (nativePrinterPapers != null && nativePrinterPapers.Count > 0)
                {
                    Dictionary<Guid, string> mediasToAssign = new Dictionary<Guid, string>();
                    Dictionary<Guid, string> mediasToAddAndAssign = new Dictionary<Guid, string>();

                    // get all assigned papers for this printer
                    List<Guid> assignedPapers = Environment.PrinterPaperPool.GetAllPaperTypeIDsForPrinterType(Model.PrinterTypeID);

                    // move all nativePrinterPapers to a list of papers to assign or to add and assign
                    foreach (string lMediaStr in nativePrinterPapers)
                    {
                        // Each native name is matched against the papers already assigned to this
                        // printer type by name and aliases; matches are only marked as handled.
                        if (!string.IsNullOrEmpty(lMediaStr))
                        {
                            Guid assignedMediaKey = Guid.Empty;

                            // try to find already assigped item in printerpaperpool
                            // notice: lMediaStr stores orginal printer name, while assignedPaper 
                            //         stores orgPaperName, but that should match after scoring in CheckPaperNameAndAliases!
                            if (assignedPapers != null)
                            {
                                assignedMediaKey = assignedPapers.Find(x => Environment.PaperPool.CheckPaperNameAndAliases(x, lMediaStr));
                            }

                            // we found it ...mark as handled
                            if (assignedMediaKey != Guid.Empty)
                            {
                                handledMediaID.Add(assignedMediaKey);
                                continue;
                            }
                            else
                            {
                                // Names matching a database paper are assigned to it. Unknown
                                // names get a key from GetMediaGuid, or otherwise from a hash of
                                // the name, so the same name produces the same GUID on every run.
                                PaperTypeClass paperToAssign = Array.Find(papersInDb, x => Environment.PaperPool.CheckPaperNameAndAliases(x.ID, lMediaStr));
                                if (paperToAssign != null)
                                {
                                    // paper found assign it and handle in aidded list!
                                    mediasToAssign.Add(paperToAssign.ID, lMediaStr);
                                }
                                else
                                {
                                    // generate key - try to get GUID from .xml file
                                    Guid notFoundMediaKey = Guid.NewGuid();
                                    // The base GetMediaGuid returns false, so the hash path
                                    // decides; the random GUID remains only if the hash comes out
                                    // empty.
                                    if (!GetMediaGuid(lMediaStr, ref notFoundMediaKey)
                                        && !string.IsNullOrEmpty(lMediaStr))
                                    {
                                        Guid g = GetUnambiguousGuidForString(lMediaStr);
                                        if (g != Guid.Empty)
                                            notFoundMediaKey = g;
                                    }

                                    mediasToAddAndAssign.Add(notFoundMediaKey, lMediaStr);
                                }
                            }
                        }
                    }

                    AddAndAssignMedias(mediasToAssign, mediasToAddAndAssign, handledMediaID);
                }

                // siteseperate papers not natively found on printer
                IPrinterMediaMgt myMediaMgt = this as IPrinterMediaMgt;
                if (myMediaMgt != null)
                {
                    PaperTypeClass[] myPaperTypes = Environment.PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(Model.PrinterTypeID);
                    for (int i = 0; i < myPaperTypes.GetLength(0); i++)
                    {
                        Guid myId = myPaperTypes[i].ID;
                        if (!handledMediaID.Contains(myId))
                        {
                            MediaMgtResult res = myMediaMgt.AddMedia(myId);
                            if (dicReason2MediaNotLoadable != null)
                            {
                                FillUnloadableMediaList(myId, res, ref dicReason2MediaNotLoadable);
                            }
                        }
                    }
                }
                return true; // media has been loaded from .xml here
            }


            protected virtual bool GetMediaGuid(string mediaName, ref Guid paperID)
            {
                // get the id from native database that fits a name
                return false;
            }

            /// <summary>
            /// Hashes the UTF-8 bytes of the name with MD5 and uses the 16-byte digest directly as
            /// the GUID. Equal strings give equal GUIDs, and the length check falls back to
            /// Guid.Empty only if the digest is not 16 bytes.
            /// </summary>
            private Guid GetUnambiguousGuidForString(string inStr)
            {
                MD5CryptoServiceProvider p = new MD5CryptoServiceProvider();
                byte[] bb = Encoding.UTF8.GetBytes(inStr);
                byte[] cc = p.ComputeHash(bb);
                Guid retVal = Guid.Empty;
                if (cc.GetLength(0) == 16)
                {
                    retVal = new Guid(cc);
                }
                return retVal;
            }

            /// <summary>
            /// Success is not recorded. Failed and Unknown results are both filed under Failed,
            /// NoParentPaper is filed separately, and other results as well as media unknown to the
            /// pool are dropped.
            /// </summary>
            private void FillUnloadableMediaList(Guid MediaID, MediaMgtResult theMediaMgtResult, ref Dictionary<MediaMgtResult, List<string>> dicReason2MediaNotLoadable)
            {
                if (theMediaMgtResult == MediaMgtResult.Success)
                {
                    return;
                }

                PaperTypeClass myMediaTp = Environment.PaperPool.GetPaperType(MediaID);
                if (myMediaTp != null)
                {
                    switch (theMediaMgtResult)
                    {
                        case MediaMgtResult.Failed:
                        case MediaMgtResult.Unknown:
                            {
                                if (!dicReason2MediaNotLoadable.ContainsKey(MediaMgtResult.Failed))
                                {
                                    dicReason2MediaNotLoadable.Add(MediaMgtResult.Failed, new List<string>());
                                }
                                dicReason2MediaNotLoadable[MediaMgtResult.Failed].Add(myMediaTp.Name);
                                break;
                            }
                        case MediaMgtResult.NoParentPaper:
                            if (!dicReason2MediaNotLoadable.ContainsKey(MediaMgtResult.NoParentPaper))
                            {
                                dicReason2MediaNotLoadable.Add(MediaMgtResult.NoParentPaper, new List<string>());
                            }
                            dicReason2MediaNotLoadable[MediaMgtResult.NoParentPaper].Add(myMediaTp.Name);
                            break;
                    }
                }
            }
            #endregion

            /// <summary>
            /// Read through the environment, so it is only available after SetEnvironment.
            /// </summary>
            protected PrinterBase.PrinterModelCapabilities Model
            {
                get { return Environment.Model; }
            }

            protected PrinterFactoryUtil.IMediaConfigurationEnvironment Environment
            {
                get { return _environment; }
            }
        }

        #endregion

        #region PrintmodeConfiguration
        /// <summary>
        /// Print-mode part of a printer instance, serialized as the Settings node. Derived classes
        /// supply the mode and color choices and fill the resolution. The NeedsCalibration flag is
        /// mirrored into the printer's error list through the environment's message sink.
        /// </summary>
        [QUARORIOXmlSerializable("Settings", HideClassTypeName = true)]
        public abstract class PrintmodeConfigurationForCaliset
        {
            private PrinterFactoryUtil.IPrintmodeConfigurationEnvironment _environment;
            private Resolution _resolution = new Resolution();
            private Guid _printModeGuid = Guid.Empty;
            /// <summary>
            /// Starts true, but the setter reports only changes, so the calibration hint enters the
            /// error list only once the value has been set to false and back to true.
            /// </summary>
            private bool _needsCalibration = true;
            protected int _mode = -1;
            protected ColorModes _color;

            public virtual void SetEnvironment(PrinterFactoryUtil.IPrintmodeConfigurationEnvironment environment)
            {
                _environment = environment;
            }

            protected PrinterFactoryUtil.IPrintmodeConfigurationEnvironment Environment { get { return _environment; } }

            public virtual IInkColorDomain CurrentChoosenInkColorDomain
            {
                get
                {
                    return Environment.Model.InkColorDomain;
                }
            }

            public virtual bool AreChannelsSupported(IEnumerable<IChannel> channelCollection)
            {
                return false;
            }

            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "NeedsCalibration")]
            public bool NeedsCalibration
            {
                get
                {
                    return _needsCalibration;
                }
                // On a change, true adds the calibration hint to the sink with NoError type and
                // false removes it again. That type keeps SetError from raising ErrorSetCleared,
                // and ClearError treats a list holding only this hint as error-free.
                // NeedsCalibrationChanged follows.
                set
                {
                    if (_needsCalibration != value)
                    {
                        _needsCalibration = value;

                        if (_needsCalibration)
                        {
                            if (Environment != null && Environment.ErrorMessageSink != null)
                                Environment.ErrorMessageSink.SetError(ErrorType.NoError, Resources.Printer_NeedsCalibration);
                        }
                        else
                        {
                            if (Environment != null && Environment.ErrorMessageSink != null)
                                Environment.ErrorMessageSink.ClearError(ErrorType.NoError, Resources.Printer_NeedsCalibration);
                        }

                        if (NeedsCalibrationChanged != null)
                            NeedsCalibrationChanged(this, new EventArgs());
                    }

                }
            }
            public event EventHandler<EventArgs> NeedsCalibrationChanged;

            [QUARORIOEnumGroup("Settings")]
            [QUARORIOXmlSerializeProperty(NodeName = "Resolution")]
            public double Res
            {
                // Each read asks the derived SetResolution to fill the resolution object first.
                // The setter ignores values of zero or less and only replaces the number, never
                // the unit.
                get
                {
                    if (_resolution == null)
                    {
                        return 0;
                    }

                    SetResolution(ref _resolution);
                    return _resolution.Res;
                }
                set
                {
                    if (_resolution != null && value > 0.0)
                    {
                        _resolution.Res = value;
                    }
                }
            }

            [QUARORIOEnumGroup("Settings")]
            [QUARORIOXmlSerializeProperty(NodePath = "ResolutionUnit", NodeName = "ID")]
            public Guid UnitID
            {
                // Like Res, each read refreshes through SetResolution, and Guid.Empty assignments
                // are ignored.
                get
                {
                    if (_resolution == null)
                    {
                        return Guid.Empty;
                    }

                    SetResolution(ref _resolution);
                    return _resolution.UnitID;
                }
                set
                {
                    if (_resolution != null && value != Guid.Empty)
                    {
                        _resolution.UnitID = value;
                    }
                }
            }

            public abstract void SetResolution(ref Resolution resObj);

            [QUARORIODisplay("Resolution", "Printer Settings", "The resolution of the printer.", SourceName = "GetModes", Priority = 4, ResourceType = typeof(Resources), DisplayNameSearchValue = "Resolution", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "ResolutionOfPrinter")]
            [QUARORIOEnumGroup("Settings")]
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "PrintMode")]
            public virtual int PrintMode
            {
                // Calls GetModes before returning so a derived source can correct _mode, for
                // example through SetDefaultMode.
                get
                {
                    GetModes(this, null);
                    return _mode;
                }
                set
                {
                    SetPrintMode(value);
                }
            }
            /// <summary>
            /// Derived classes can override this to validate or react to a new mode; the base only
            /// stores it.
            /// </summary>
            protected virtual void SetPrintMode(int value)
            {
                _mode = value;
            }

            [QUARORIODisplay("Print Mode", "Printer Settings", "The print mode of the printer.", SourceName = "GetColors", UpdatePropertyName = "PrintMode", Priority = 8, ResourceType = typeof(Resources), DisplayNameSearchValue = "PrintMode", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "PrintModeOfPrinter")]
            [QUARORIOEnumGroup("Settings")]
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "ColorMode")]
            public virtual ColorModes ColorMode
            {
                get
                {
                    GetColors(this, null);
                    return _color;
                }
                set
                {
                    _color = value;
                }
            }

            public virtual Guid PrintModeGuid
            {
                get { return _printModeGuid; }
                set { _printModeGuid = value; }
            }

            public virtual bool HorizontalMirror
            {
                get { return false; }
            }

            /// <summary>
            /// Looks up the display name of the entry whose value equals the stored mode, and
            /// returns an empty string when nothing matches or GetModes returns null.
            /// </summary>
            public virtual string GetResolutionString()
            {
                string ret = string.Empty;

                QUARORIOPropertyItemCollection items = GetModes(null, null);

                if (items != null)
                {
                    foreach (QUARORIOPropertyItem t in items)
                    {
                        if ((int)t.ItemValue == _mode)
                        {
                            ret = t.DisplayName;
                            break;
                        }
                    }
                }

                return ret;
            }
            public abstract QUARORIOPropertyItemCollection GetModes(object target, PropertyInfo property);

            public abstract QUARORIOPropertyItemCollection GetColors(object target, PropertyInfo property);

            /// <summary>
            /// Ensures _mode names an offered mode. An unset mode (-1) or one that is not offered
            /// becomes the first entry, while a valid one is kept. Example: offered modes 2 and 5
            /// with _mode 7 give 2. A null or empty list changes nothing.
            /// </summary>
            protected void SetDefaultMode(QUARORIOPropertyItemCollection modes)
            {
                if (modes == null || modes.Count <= 0)
                {
                    return;
                }

                if (_mode == -1)
                {
                    _mode = (int)modes[0].ItemValue;
                    return;
                }

                foreach (QUARORIOPropertyItem t in modes)
                {
                    if ((int)t.ItemValue == _mode)
                    {
                        return;
                    }
                }

                _mode = (int)modes[0].ItemValue;
            }

            public virtual CaliType GetRequiredCalibrationType()
            {
                return CaliType.ctMX3;
            }

            private const string BOOLEAN_STR = "Boolean";
            private const string SPACE_STR = " ";
            private const string DASH_STR = " - ";
            /// <summary>
            /// Builds a readable prefix from the display properties of this part and the hardware
            /// part in the HardwareEx and Settings categories, joined with " - ". For each property
            /// it uses the short description if any, booleans as their name plus the On or Off
            /// text, choice lists as the chosen item's name, and otherwise the name followed by the
            /// raw value.
            /// </summary>
            public virtual string RecommendedCaliSetPrefix()
            {
                object[] targets = new object[] { this, Environment.InstanceConfiguration };
                string[] includeCategories = new string[] { "HardwareEx", "Settings" };
                string[] excludeCategories = new string[] { string.Empty };

                PropertyDescriptorCollection cProperties = new QUARORIOPropertyPage(targets, null, null, true, includeCategories, excludeCategories).GetProperties();
                StringBuilder retVal = new StringBuilder();

                foreach (QUARORIOPropertyDescriptor p in cProperties)
                {
                    if (p != null && p.Property != null && !p.Property.IgnoreShortDescription())
                    {
                        if (retVal.Length > 0)
                        {
                            retVal.Append(DASH_STR);
                        }

                        string shortDesc = p.Property.GetShortDescription();
                        if (!string.IsNullOrEmpty(shortDesc))
                        {
                            retVal.Append(shortDesc);
                            continue;
                        }

                        // Example: a Boolean property whose value is false and that has no short
                        // description appends its display name, a space and the Off text.
                        if (p.PropertyType.Name == BOOLEAN_STR)
                        {
                            retVal.Append(p.Property.DisplayName);
                            bool curVal = (bool)p.Property.PropertyValue;
                            retVal.Append(SPACE_STR);
                            retVal.Append(curVal ? Resources.On : Resources.Off);
                            continue;
                        }

                        QUARORIOPropertyItemCollection valueSourceList = p.Property.GetSource();
                        if (valueSourceList != null && valueSourceList.Count > 0)
                        {
                            int index = valueSourceList.Find(p.Property.PropertyValue);
                            if (index != -1)
                            {
                                QUARORIOPropertyItem propItem = valueSourceList[index];
                                retVal.Append(propItem.DisplayName);
                                continue;
                            }
                        }

                        retVal.Append(p.Property.DisplayName);
                        retVal.Append(SPACE_STR);
                        retVal.Append(p.Property.PropertyValue);
                    }
                }

                return retVal.ToString();
            }

            public virtual bool IsLinearizationForChannelSupported(IChannel channel)
            {
                //implement for different models
                return false;
            }

            public abstract bool IsDotProofAvailable();

            public abstract bool IsFormProofAvailable();

            /// <summary>
            /// The DisablePrelin application setting overrides the model and forces no
            /// pre-linearization.
            /// </summary>
            public PreLinType RequiredPrelinType
            {
                get
                {
                    if(QUARORIO.CPTypes.Properties.Settings.Default.DisablePrelin)
                        return PreLinType.None;

                    return RequiredPrelinTypeInternal;
                }
            }

            /// <summary>
            /// Defaults to the model's requirement; print modes can override it.
            /// </summary>
            protected virtual PreLinType RequiredPrelinTypeInternal
            {
                get
                {
                    return _environment.Model.PrinterTypeNeedsPreLinForCalibration;
                }
            }

            /// <summary>
            /// Converts the width of the given size to inches. It returns an error result and a
            /// width of 0 when the pool has no settings for that size.
            /// </summary>
            protected static IQuarorioResult GetPaperWidthInch(IPaperPool paperPool, IUnitPool units, Guid paperSize, out double currentPaperWidth)
            {
                currentPaperWidth = 0;
                var paperSizeSettings = paperPool.GetPaperSizeSettings(paperSize);
                if (paperSizeSettings == null)
                    return QuarorioResultFactory.GetCustomError(String.Format("Internal error: Failed to retrieve pape settings from DB for size: {0}", paperSize.ToString()));

                currentPaperWidth = units.ConvertLength(paperSizeSettings.Unit, units.GetLengthUnitID(QUARORIO.BasicTypes.Types.LengthUnit.inch), paperSizeSettings.Width);

                return QuarorioResultFactory.GetSuccess();
            }
        }

        #endregion

        #region JobSettings

        /// <summary>
        /// Job-related settings of a printer instance, serialized as JobSettings under Extra.
        /// Paper-path choices come from the derived class. Orientation and the manual-selection
        /// lock are read from the media part through the environment.
        /// </summary>
        [QUARORIOXmlSerializable("JobSettings", HideClassTypeName = true)]
        public abstract class JobSettings
        {
            public abstract QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property);

            private PrinterFactoryUtil.IJobSettingsEnvironment _environment;
            private bool _horizBorderless;
            private bool _vertBorderless;

            protected PaperPath _paperPath = PaperPath.Roll;

            public virtual void SetEnvironment(PrinterFactoryUtil.IJobSettingsEnvironment environment)
            {
                _environment = environment;
            }

            [QUARORIODisplay("Paper Path", "Advanced", "The path of the media on the printer.", SourceName = "GetPaperPathes", UpdatePropertyName = "PaperSize", Priority = 10, ResourceType = typeof(Resources), DisplayNameSearchValue = "PaperPath", CategoryNameSearchValue = "Advanced", DisplayDescriptionSearchValue = "PathOfMedia", ReadOnlySource = "LockManualPaperSelection")]
            [QUARORIOEnumGroup("Processing")]
            [QUARORIOXmlSerializeProperty(NodeName = "PaperPath")]
            public virtual PaperPath PaperPath
            {
                // Both the getter and the setter call GetPaperPathes so that a derived source can
                // correct _paperPath to a path valid for the current media.
                get
                {
                    GetPaperPathes(this, null);
                    return _paperPath;
                }
                set
                {
                    _paperPath = value;

                    // calls GetPaperPathes to ensure that selected PaperPath is correct
                    GetPaperPathes(this, null);
                }
            }
            /// <summary>
            /// Delegates to the media part so paper path and paper fields lock together.
            /// </summary>
            public bool LockManualPaperSelection(object target, PropertyInfo property)
            {
                return Media.LockManualPaperSelection(target, property);
            }

            [QUARORIOXmlSerializeProperty(NodePath = "Placeholder", NodeName = "HorzBorderless")]
            public bool HorizontalBorderless
            {
                get
                {
                    return _horizBorderless;
                }
                set
                {
                    // Routed through virtual setters so printers can reject or adjust borderless
                    // settings; the base stores the value unchanged.
                    HorizontalBorderlessSetter(value);
                }
            }
            protected virtual void HorizontalBorderlessSetter(bool value)
            {
                _horizBorderless = value;
            }

            [QUARORIOXmlSerializeProperty(NodePath = "Placeholder", NodeName = "VerticalBorderless")]
            public bool VerticalBorderless
            {
                get
                {
                    return _vertBorderless;
                }
                set
                {
                    VerticalBorderlessSetter(value);
                }
            }

            /// <summary>
            /// Written to XML under Placeholder from the media part's orientation. There is no
            /// setter, so the orientation itself is owned by the media part.
            /// </summary>
            [QUARORIOXmlSerializeProperty(NodePath = "Placeholder", NodeName = "PaperOrientation")]
            public PaperOrientation PaperOrientation
            {
                get
                {
                    return Media.PaperOrientation;
                }
            }

            protected virtual void VerticalBorderlessSetter(bool value)
            {
                _vertBorderless = value;
            }

            protected PrinterFactoryUtil.IJobSettingsEnvironment Environment
            {
                get { return _environment; }
            }

            /// <summary>
            /// Taken from the environment on every read, so SetEnvironment must have run first.
            /// </summary>
            protected PrinterBase.IMediaConfiguration Media
            {
                get { return _environment.Media; }
            }
        }

        #endregion
        
        #endregion
    }
}
