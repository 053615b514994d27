/*
 * Defines the data and event argument types used for output conditions, OpenColor charts, job
 * queue ordering and item selection. For measurement, OutputConditionMeasurement translates
 * between OpenColor device strings and MeasurementDeviceType, in both directions, inside the
 * XML-serialized OutputConditionCreationData. InkConfigs turns ink settings into a URL query
 * fragment. JobSortItem defines queue order by state rank, then priority, then creation time, and
 * JobSortItemComparer hands that order to sorting code. ItemSelection keeps the current selection
 * list, and its update methods report whether anything changed; the remaining event argument
 * classes mostly hold constructor values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.JobManager;


namespace QUARORIO.CPTypes.Interfaces
{

    #region Output conditions for Contone and Halftone datafiles

    /// <summary>
    /// XML-serialized measurement settings written with OpenColor device names; GetDevice and
    /// SetDevice convert between these three strings and the application's device types.
    /// </summary>
    public class OutputConditionMeasurement
    {
        [global::System.Xml.Serialization.XmlElement(ElementName = "device")]
        public string OpenColorDevice;
        [global::System.Xml.Serialization.XmlElement(ElementName = "subType")]
        public string OpenColorDeviceSubType;
        [global::System.Xml.Serialization.XmlElement(ElementName = "mode")]
        public string Mode;

        /// <summary>
        /// Builds a MeasurementDevice from the three strings. UVFilter is true only when Mode is
        /// exactly "M2", and device names are matched case-sensitively; a null or unknown name
        /// reaches the default case and throws ArgumentException. Example: device "X-Rite i1",
        /// subtype "i1Pro 2", mode "M1" gives XRiteEyeOneProV2, SoftwareFilter "M1" and UVFilter
        /// false.
        /// </summary>
        public MeasurementDevice GetDevice()
        {
            MeasurementDevice device = new MeasurementDevice();
            device.UVFilter = Mode == "M2";
            switch (OpenColorDevice)
            {
                case "X-Rite i1iO":
                    device.DeviceType = MeasurementDeviceType.GretagMacbethEyeOne_iO;
                    // For the i1iO the device type does not depend on the subtype; only subtype
                    // "i1Pro" clears the software filter, and any other subtype passes Mode
                    // through.
                    device.SoftwareFilter = OpenColorDeviceSubType == "i1Pro" ? string.Empty : Mode;
                    break;
                case "X-Rite i1iO Pro3":
                case "X-Rite i1iO3":
                    device.DeviceType = MeasurementDeviceType.XriteIO3;
                    device.SoftwareFilter = Mode;
                    break;
                case "X-Rite i1iSis":
                    // Only subtype "i1iSis 2" selects the second-generation type. The filter is
                    // cleared only for the exact subtype "i1iSis", so an unrecognized subtype
                    // yields GretagMacbethISis with Mode as its filter.
                    device.DeviceType = OpenColorDeviceSubType == "i1iSis 2" ? MeasurementDeviceType.GretagMacbethISis2 : MeasurementDeviceType.GretagMacbethISis;
                    device.SoftwareFilter = OpenColorDeviceSubType == "i1iSis" ? string.Empty : Mode;
                    break;
                case "X-Rite i1":
                    // Same pattern as the iSis: only "i1Pro 2" picks XRiteEyeOneProV2, only
                    // "i1Pro" clears the filter, and any other subtype gives GretagMacbethEyeOne
                    // while keeping Mode.
                    device.DeviceType = OpenColorDeviceSubType == "i1Pro 2" ? MeasurementDeviceType.XRiteEyeOneProV2 : MeasurementDeviceType.GretagMacbethEyeOne;
                    device.SoftwareFilter = OpenColorDeviceSubType == "i1Pro" ? string.Empty : Mode;
                    break;
                case "X-Rite i1 Pro3":
				case "X-Rite i13":
                    device.DeviceType = MeasurementDeviceType.XriteI13;
                    device.SoftwareFilter = Mode;
                    break;
                // Three spellings of the same instrument all map to one device type.
                case "MYIRO-9":
                case "Myiro-9":
                case "Konica Minolta FD-9":
                    device.DeviceType = MeasurementDeviceType.KonicaMinoltaFD9;
                    device.SoftwareFilter = Mode;
                    break;
                case "Barbieri Spectro LFP (Transmission)":
                case "Barbieri Spectro LFP (Reflection)":
                    // No SoftwareFilter is assigned here, so it keeps the value MeasurementDevice
                    // starts with. Transmission and reflection map to the same type, so the
                    // returned device does not say which one was named.
                    device.DeviceType = MeasurementDeviceType.BarbieriSpectroLFP;
                    break;
                default:
                    throw new ArgumentException("Device is not supported by OpenColor: "+OpenColorDevice);
            }
            return device;
        }

        /// <summary>
        /// Inverse of GetDevice: parses properties.Device as a MeasurementDeviceType name, then
        /// fills the three strings. Enum.Parse is case-sensitive and throws on null or unknown
        /// names. Round trip: GretagMacbethISis with UV on writes "X-Rite i1iSis", "i1iSis", "M2",
        /// and GetDevice turns that back into ISis with an empty filter and UVFilter true.
        /// </summary>
        public void SetDevice(QUARORIO.XmlClasses.MeasurementProperties.MeasurementProperties properties, bool hasSoftwareFilter)
        {
            MeasurementDeviceType device = (MeasurementDeviceType)Enum.Parse(typeof(MeasurementDeviceType), properties.Device);
            switch (device)
            {
                // The dummy device is written out as a real i1iO with i1Pro 2 in M0, so a later
                // GetDevice returns GretagMacbethEyeOne_iO rather than the dummy type.
                case MeasurementDeviceType.QUARORIODummyMeasureDevice:
                    OpenColorDevice = "X-Rite i1iO";
                    OpenColorDeviceSubType = "i1Pro 2";
                    Mode = "M0";
                    break;
                case MeasurementDeviceType.GretagMacbethEyeOne_iO:
                    OpenColorDevice = "X-Rite i1iO";
                    // hasSoftwareFilter picks between two encodings: subtype "i1Pro 2" with the
                    // stored filter as Mode, or subtype "i1Pro" with a mode derived from UV.
                    // GetDevice clears the filter only for the second one.
                    if (hasSoftwareFilter)
                    {
                        OpenColorDeviceSubType = "i1Pro 2";
                        Mode = properties.SoftwareFilter;
                    }
                    else
                    {
                        OpenColorDeviceSubType = "i1Pro";
                        // Devices without a software filter express UV only through Mode, as "M2"
                        // when UV is on and "M0" when it is off.
                        Mode = properties.Settings.UV ? "M2" : "M0";
                    }
                    break;
                case MeasurementDeviceType.GretagMacbethISis:
                    OpenColorDevice = "X-Rite i1iSis";
                    OpenColorDeviceSubType = "i1iSis";
                    Mode = properties.Settings.UV ? "M2" : "M0";
                    break;
                case MeasurementDeviceType.GretagMacbethISis2:
                    OpenColorDevice = "X-Rite i1iSis";
                    OpenColorDeviceSubType = "i1iSis 2";
                    Mode = properties.SoftwareFilter;
                    break;
                case MeasurementDeviceType.XRiteEyeOneProV2:
                    OpenColorDevice = "X-Rite i1";
                    OpenColorDeviceSubType = "i1Pro 2";
                    Mode = properties.SoftwareFilter;
                    break;
                case MeasurementDeviceType.GretagMacbethEyeOne:
                    OpenColorDevice = "X-Rite i1";
                    OpenColorDeviceSubType = "i1Pro";
                    Mode = properties.Settings.UV ? "M2" : "M0";
                    break;
                case MeasurementDeviceType.KonicaMinoltaFD9:
                    OpenColorDevice = "Konica Minolta FD-9";
                    // The subtype is set to an empty string here, and GetDevice does not read it
                    // for this device.
                    OpenColorDeviceSubType = "";
                    Mode = properties.SoftwareFilter;
                    break;
                case MeasurementDeviceType.XriteI13:
                    // The Pro3 devices are written with the "Pro3" spellings, which GetDevice
                    // accepts next to the "i13" and "iO3" names.
                    OpenColorDevice = "X-Rite i1 Pro3";
                    OpenColorDeviceSubType = "i1Pro 3";
                    Mode = properties.SoftwareFilter;
                    break;
                case MeasurementDeviceType.XriteIO3:
                    OpenColorDevice = "X-Rite i1iO Pro3";
                    OpenColorDeviceSubType = "i1Pro 3";
                    Mode = properties.SoftwareFilter;
                    break;
                case MeasurementDeviceType.BarbieriSpectroLFP:
                    // Barbieri is always written as the Reflection variant, whatever was measured.
                    OpenColorDevice = "Barbieri Spectro LFP (Reflection)";
                    OpenColorDeviceSubType = "";
                    Mode = properties.SoftwareFilter;
                    break;
                // Any enum value without a case throws, even though Enum.Parse accepted the name.
                default:
                    throw new ArgumentException("Device is not supported by OpenColor");
            }
        }
    }


    /// <summary>
    /// XML payload describing a new output condition, with element names set by the attributes. The
    /// constructor creates the print mode list, the creation parameters and the measurement, so
    /// callers can fill them without null checks; the other fields start null.
    /// </summary>
    public class OutputConditionCreationData
    {
        [global::System.Xml.Serialization.XmlElement(ElementName = "name")]
        public string Name;
        [global::System.Xml.Serialization.XmlElement(ElementName = "userComment")]
        public string Comment;
        [global::System.Xml.Serialization.XmlElement(ElementName = "printerTypeID")]
        public QUARORIO.CP.Dialogs.OpenColorNamedXmlNode<Guid> PrinterType;
        [global::System.Xml.Serialization.XmlElement(ElementName = "paperTypeID")]
        public QUARORIO.CP.Dialogs.OpenColorNamedXmlNode<Guid> PaperType;
        [global::System.Xml.Serialization.XmlArray(ElementName = "printModes")]
        [global::System.Xml.Serialization.XmlArrayItem(ElementName = "printMode")]
        public List<QUARORIO.CP.Dialogs.OpenColorNamedXmlNode<string>> PrintModes;
        [global::System.Xml.Serialization.XmlElement(ElementName = "measurement")]
        public OutputConditionMeasurement Measurment;
        /// <summary>
        /// Kept out of XML serialization, so only CGATSFile is written; this field lives in memory
        /// only.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore()]
        public string MeasuredCGATSData;
        [global::System.Xml.Serialization.XmlElement(ElementName = "cgatsFile")]
        public string CGATSFile;
        [global::System.Xml.Serialization.XmlElement(ElementName = "creationParameters")]
        public QUARORIO.CP.Dialogs.OutputConditionContext CreationParameters;
        public OutputConditionCreationData()
        {
            PrintModes = new List<QUARORIO.CP.Dialogs.OpenColorNamedXmlNode<string>>();
            CreationParameters = new QUARORIO.CP.Dialogs.OutputConditionContext();
            Measurment = new OutputConditionMeasurement();
        }
    }

    #endregion Output conditions for Contone and Halftone datafiles

    #region OPENCOLOR
    /// <summary>
    /// Plain holder of a path, a page number and two string lists; the constructor creates both
    /// lists empty, while Path stays null and PageNmber 0.
    /// </summary>
    public class OpenColorChart
    {
        public string Path;
        public int PageNmber;
        public List<string> Charts;
        public List<string> Templates;
        public OpenColorChart()
        {
            Templates = new List<string>();
            Charts = new List<string>();
        }
    }

    #endregion OPENCOLOR

    #region new External DIO classes

    /// <summary>
    /// Task options in which Blocked and HighRes default to true and taskFace stays null until
    /// assigned.
    /// </summary>
    public class ProfileTaskParams
    {
        public IProgress taskFace;
        public bool Blocked = true;
        public bool HighRes = true;
    }

    #endregion new External DIO classes

    #region JobSortList Class
    /// <summary>
    /// Holds CxF data for one image; IsImported is not set by the constructor, so it starts false.
    /// </summary>
    public class CxfData
    {
        public Guid ImageId { get; set; }
        public string Data { get; set; }
        public bool UseCxf { get; set; }
        public bool IsImported { get; set; }

        public CxfData(Guid imageId, string data, bool useCxf)
        {
            this.ImageId = imageId;
            this.Data = data;
            this.UseCxf = useCxf;
        }
    }

    public class InkConfig
    {
        public string Name { get; set; }
        public double RasterAngle { get; set; }
        public double RasterValue { get; set; }
    }

    public class InkConfigs
    {
        public List<InkConfig> inkconfig { get; set; }

        /// <summary>
        /// Builds the fragment "&amp;inkconfigs=" followed by a URL-encoded JSON array of the ink
        /// configs whose names appear, case-insensitively, among the lines of colorNames. A null
        /// colorNames or a null inkconfig list throws before any output is produced.
        /// </summary>
        public string ToQueryString(string colorNames)
        {
            // Accepts both CRLF and LF line endings and drops blank lines; entries are not
            // trimmed, so "Cyan " does not match "Cyan".
            string[] colorNamesArr = colorNames.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

            List<InkConfig> matching = new List<InkConfig>();
            foreach (InkConfig config in inkconfig)
            {
                // The first case-insensitive match wins, and its spelling is written back into
                // config.Name, which changes the InkConfig objects held by this list. Configs
                // without a match are left out, and the rest keep their order from inkconfig.
                string matchingColorName = colorNamesArr.FirstOrDefault(s => String.Equals(s, config.Name, StringComparison.OrdinalIgnoreCase));
                if (!string.IsNullOrEmpty(matchingColorName))
                {
                    config.Name = matchingColorName;
                    matching.Add(config);
                }
            }


            // Serializing a wrapper and removing the property prefix and closing brace leaves a
            // bare JSON array: {"inkconfig":[...]} becomes [...]. The check guards against cutting
            // characters from text of a different shape.
            string tempString = Newtonsoft.Json.JsonConvert.SerializeObject(new InkConfigs() { inkconfig = matching });
            if (tempString.StartsWith("{\"inkconfig\":") && tempString.EndsWith("}"))
            {
                tempString = tempString.Substring("{\"inkconfig\":".Length);
                tempString = tempString.Substring(0, tempString.Length - 1);
            }

            // URL-encoding keeps the brackets, quotes and spaces intact inside the query string;
            // with no matches the JSON "[]" becomes "&inkconfigs=%5b%5d".
            string json = HttpUtility.UrlEncode(tempString);
            return $"&inkconfigs={json}";
        }
    }
    #endregion JobSortItem Class

    #region JobCentricManager classes

    /// <summary>
    /// Names the jobs removed from one printer; the list is kept by reference, not copied.
    /// </summary>
    public class RemovedJobsEventArgs : EventArgs
    {
        public RemovedJobsEventArgs(List<Guid> removedJobs, Guid printerId)
        {
            RemovedJobs = removedJobs;
            PrinterId = printerId;
        }

        #region Public Properties

        public List<Guid> RemovedJobs { get; set; }
        public Guid PrinterId { get; set; }
        #endregion
    }

    /// <summary>
    /// Read-only result of reassigning jobs: the IDs that moved, the job arguments that did not,
    /// and whether the reassignment was manual. Both collections are kept by reference, so later
    /// changes made by the creator show through.
    /// </summary>
    public class ReassignJobsToPrinterResult : EventArgs
    {
        private ICollection<IJobManagerArgs> _unsuccessfulyReassigned;
        private ICollection<Guid> _successfulyReassigned;
        private bool _manualJobReassign;
        public ReassignJobsToPrinterResult(ICollection<Guid> successfulyReassigned,ICollection<IJobManagerArgs> unsuccessfulyReassigned, bool isManualJobReassign)
        {
            _unsuccessfulyReassigned = unsuccessfulyReassigned;
            _successfulyReassigned = successfulyReassigned;
            _manualJobReassign = isManualJobReassign;
        }

        #region Public Properties

        public ICollection<IJobManagerArgs> UnsuccessfulyReassigned
        {
            get { return _unsuccessfulyReassigned; }
        }
        
        public ICollection<Guid> SuccessfulyReassigned
        {
            get { return _successfulyReassigned; }
        }

        public bool ManualJobReassign
        {
            get { return _manualJobReassign; }
        }

        #endregion
    }

    /// <summary>
    /// With the parameterless constructor JobInfo stays null until it is set.
    /// </summary>
    public class QueueJobInfoEventArg : EventArgs
    {
        private QueuejobInfo _jobInfo;
        #region Constructor

        public QueueJobInfoEventArg()
        {
        }

        public QueueJobInfoEventArg(QueuejobInfo jobInfo)
        {
            _jobInfo = jobInfo;
        }

        #endregion

        #region Public Properties

        public QueuejobInfo JobInfo
        {
            get { return _jobInfo; }
            set { _jobInfo = value; }
        }

        #endregion
    }

    #region JobSortList Class

    /// <summary>
    /// Holds the information about the job
    /// </summary>
    public class JobSortItem : IComparable
    {
        #region Fields

        /// <summary>
        /// Defaults for an item built without arguments: priority 0, an empty ID and the Error
        /// state.
        /// </summary>
        private int _priority = 0;
        private Guid _jobID = Guid.Empty;
        private PrintStatus _jobState = PrintStatus.Error;
        /// <summary>
        /// Local time taken when the object is built; it is the final tie-breaker in CompareTo, so
        /// items whose CreationTime is never set sort by construction order.
        /// </summary>
        private DateTime _creationTime = DateTime.Now;
        private double _jobSize = 0;
        private QUARORIO.BasicTypes.Types.LengthUnit _jobUnit;

        #endregion

        #region Constructors

        public JobSortItem()
        {

        }
        public JobSortItem(Guid jobID)
        {
            _jobID = jobID;
        }
        public JobSortItem(Guid jobID, PrintStatus status)
            : this(jobID)
        {
            _jobState = status;
        }

        #endregion

        #region Properties

        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }
        public Guid JobID
        {
            get { return _jobID; }
            set { _jobID = value; }
        }
        public PrintStatus JobState
        {
            get { return _jobState; }
            set { _jobState = value; }
        }
        public DateTime CreationTime
        {
            get { return _creationTime; }
            set { _creationTime = value; }
        }
        public double JobSize
        {
            get { return _jobSize; }
            set {  _jobSize = value; }
        }
        public QUARORIO.BasicTypes.Types.LengthUnit JobUnit
        {
            get { return _jobUnit; }
            set {  _jobUnit = value; }
        }

        #endregion

        #region Compare Method

        /// <summary>
        /// Orders items by the rank of their state in listStatus, then by higher Priority first,
        /// then by earlier CreationTime first. Example: two Waiting items with priorities 5 and 2
        /// give -1 for the priority-5 item, so it sorts ahead, and a Ready item sorts before both
        /// because Ready ranks earlier. Passing null or another type throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            JobSortItem item = obj as JobSortItem;
            if (item == null)
            {
                throw new ArgumentException("Invalid object for comparing with JobSortItem instance!");
            }

            // The rank list is rebuilt on every call. Processing is added twice, and IndexOf
            // returns the first position, so it ranks 0. A state missing from the list gets index
            // -1 and sorts ahead of every listed state.
            List<PrintStatus> listStatus = new List<PrintStatus>();
            listStatus.Add(PrintStatus.Processing);
            listStatus.Add(PrintStatus.Nesting);
            listStatus.Add(PrintStatus.Processing);
            listStatus.Add(PrintStatus.Drying);
            listStatus.Add(PrintStatus.PrepareMeasuring);
            listStatus.Add(PrintStatus.Measuring);
            listStatus.Add(PrintStatus.Ready);
            listStatus.Add(PrintStatus.WaitForUserAction);
            listStatus.Add(PrintStatus.NestingCanceled);
            listStatus.Add(PrintStatus.NestingDeleted);
            listStatus.Add(PrintStatus.NestingPrinted);
            listStatus.Add(PrintStatus.Error);
            listStatus.Add(PrintStatus.Waiting);
            listStatus.Add(PrintStatus.Held);
            listStatus.Add(PrintStatus.HeldWaitngForConfig);
            listStatus.Add(PrintStatus.InRip);
            listStatus.Add(PrintStatus.Preprocessing);
            listStatus.Add(PrintStatus.Canceled);
            listStatus.Add(PrintStatus.WaitForFinish);
            listStatus.Add(PrintStatus.Finished);

            if (listStatus.IndexOf(this.JobState) < listStatus.IndexOf(item.JobState))
                return -1;

            if (listStatus.IndexOf(this.JobState) > listStatus.IndexOf(item.JobState))
                return 1;

            // A larger Priority number returns -1, so it sorts earlier.
            if (this.Priority > item.Priority)
                return -1;
            if (this.Priority < item.Priority)
                return 1;
            
            // Ties go to creation time in ascending order; identical times give 0.
            return this.CreationTime.CompareTo(item.CreationTime);
        }
        #endregion

    }
    #endregion
    
    /// <summary>
    /// Implements IComaper interface
    /// </summary>
    public class JobSortItemComparer : IComparer<JobSortItem>
    {
        /// <summary>
        /// Delegates to CompareTo, so a null secondItem throws ArgumentException and a null
        /// firstItem throws NullReferenceException.
        /// </summary>
        public int Compare(JobSortItem firstItem, JobSortItem secondItem)
        {
            return firstItem.CompareTo(secondItem);
        }
    }
    #endregion

    #region QueueStatisticInfo Class

    /// <summary>
    /// Holds general information about the jobs.
    /// </summary>
    public class QueuejobInfo
    {
        private int _jobsNumberAll;
        private int _jobsNumberWarning;
        private int _jobsNumberError;
        private double _jobsCoverageSquareValue;
        private QUARORIO.BasicTypes.Types.LengthUnit _jobsCoverageSquareUnit;

        #region Constructors

        public QueuejobInfo()
        {

        }

        /// <summary>
        /// The coverage value is stored next to its own unit, so JobsCoverageSquareValue has to be
        /// read together with JobsCoverageSquareUnit.
        /// </summary>
        public QueuejobInfo(int jobsNumberAll, int jobsNumberWarning, int jobsNumberError,
                          double jobsCoverageSquareMeter, QUARORIO.BasicTypes.Types.LengthUnit jobsCoverageSquareUnit)
        {
            _jobsNumberAll = jobsNumberAll;
            _jobsNumberWarning = jobsNumberWarning;
            _jobsNumberError = jobsNumberError;
            _jobsCoverageSquareValue = jobsCoverageSquareMeter;
            _jobsCoverageSquareUnit = jobsCoverageSquareUnit;
        }

        #endregion

        #region Properties

        public int JobsNumberAll
        {
            get { return _jobsNumberAll; }
            set { _jobsNumberAll = value; }
        }
        public int JobsNumberWarning
        {
            get { return _jobsNumberWarning; }
            set { _jobsNumberWarning = value; }
        }
        public int JobsNumberError
        {
            get { return _jobsNumberError; }
            set { _jobsNumberError = value; }
        }
        public double JobsCoverageSquareValue
        {
            get { return _jobsCoverageSquareValue; }
            set { _jobsCoverageSquareValue = value; }
        }
        public QUARORIO.BasicTypes.Types.LengthUnit JobsCoverageSquareUnit
        {
            get { return _jobsCoverageSquareUnit; }
            set { _jobsCoverageSquareUnit = value; }
        }

        #endregion
    }
    #endregion

    #region ItemOfJobList Class

    /// <summary>
    /// Stores a job
    /// </summary>
    public class ItemOfJobList
    {
        /// <summary>
        /// All three fields are readonly and set once by the constructor.
        /// </summary>
        public readonly Guid ID;
        public readonly QUARORIO.CPTypes.Types.FrameType FrameType;
        public readonly Guid WorkflowID;

        #region Constructors

        public ItemOfJobList(Guid id, QUARORIO.CPTypes.Types.FrameType frameType, Guid workflowID)
        {
            ID = id;
            FrameType = frameType;
            WorkflowID = workflowID;
        }
        #endregion
    }
    #endregion

    #region ItemSelection Class

    /// <summary>
    /// Keeps the current selection as an ordered list. The update methods return true only when the
    /// selection actually changed, except ClearSelection, which always returns true.
    /// UpdateSelection and ContainsEqualItems use SelectionItem equality through Contains and
    /// Remove, while Remove(Guid) and IsSelected compare the Guid property.
    /// </summary>
    public class ItemSelection : IItemSelection, IReadItemSelection
    {
        #region Members

        private List<QUARORIO.Selection.SelectionItem> m_Selection;

        #endregion

        #region Constructor

        public ItemSelection()
        {
            m_Selection = new List<QUARORIO.Selection.SelectionItem>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes only the first item with that Guid and does nothing when none matches.
        /// </summary>
        public void Remove(Guid guid)
        {
            QUARORIO.Selection.SelectionItem item = null;
            foreach (QUARORIO.Selection.SelectionItem selectionItem in m_Selection)
            {
                if (selectionItem.Guid == guid)
                {
                    item = selectionItem;
                    break;
                }
            }

            if (item != null)
                m_Selection.Remove(item);
        }

        /// <summary>
        /// Scans the whole list without stopping early and is true if any item carries the Guid.
        /// </summary>
        public bool IsSelected(Guid guid)
        {
            bool selected = false;
            foreach (QUARORIO.Selection.SelectionItem selectionItem in m_Selection)
            {
                if (selectionItem.Guid == guid)
                    selected = true;
            }

            return selected;
        }

        #endregion

        #region Interface Methods

        public IList<QUARORIO.Selection.SelectionItem> SelectionList
        {
            // Returns a new list each time, so callers cannot change the selection through it,
            // though the items themselves are shared.
            get { return new List<QUARORIO.Selection.SelectionItem>(m_Selection); }
        }

        /// <summary>
        /// Three cases: adding with multiSelect appends the item if it is missing; adding without
        /// multiSelect replaces the selection with this one item, unless it already is the only
        /// item; not adding removes it. Example: with {A,B}, a single add of A leaves {A} and
        /// returns true, and repeating it returns false.
        /// </summary>
        public bool UpdateSelection(QUARORIO.Selection.SelectionItem item, bool addToSelection, bool multiSelect)
        {
            if (addToSelection)
            {
                if (multiSelect)
                {
                    if (!m_Selection.Contains(item))
                    {
                        m_Selection.Add(item);
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    // Contains plus Count == 1 means the item is already the sole selection, so
                    // nothing changes.
                    if (m_Selection.Contains(item) && m_Selection.Count == 1)
                        return false;

                    m_Selection.Clear();
                    m_Selection.Add(item);
                    return true;
                }
            }

            // Reached only when addToSelection is false; multiSelect is ignored, and the result
            // tells whether the item was present.
            return m_Selection.Remove(item);
        }

        /// <summary>
        /// Replaces the whole selection and returns false, leaving it untouched, when items holds
        /// the same members. A null list empties the selection, and duplicates in items are copied
        /// in as they are.
        /// </summary>
        public bool UpdateSelection(IList<QUARORIO.Selection.SelectionItem> items)
        {
            if (ContainsEqualItems(items))
                return false;

            m_Selection.Clear();

            if (items != null)
                m_Selection.AddRange(items);

            return true;
        }

        public bool ClearSelection()
        {
            m_Selection.Clear();
            return true;
        }

        # endregion

        #region Private Methods

        /// <summary>
        /// Checks containment in both directions, so order and duplicates are ignored: {A,A} equals
        /// {A}, and {B,A} equals {A,B}. A null list counts as equal only to an empty selection.
        /// Each Contains scans a list, so the cost grows with the product of both lengths.
        /// </summary>
        private bool ContainsEqualItems(IList<QUARORIO.Selection.SelectionItem> items)
        {
            if (items == null)
            {
                if (m_Selection.Count == 0)
                    return true;
                else
                    return false;
            }

            foreach (QUARORIO.Selection.SelectionItem item in items)
            {
                if (!m_Selection.Contains(item))
                    return false;
            }

            foreach (QUARORIO.Selection.SelectionItem item in m_Selection)
            {
                if (!items.Contains(item))
                    return false;
            }

            return true;

        }

        #endregion

    }

    #endregion

    #region NextItemEventArgs Class

    public class NextItemEventArgs : EventArgs
    {
        /// <summary>
        /// The Guid attributes give the nested enums fixed identifiers for COM interop.
        /// </summary>
        [Guid("72BFA197-0089-4449-8A0E-4870B8D343BA")]
        public enum steps { line = 0, page, complete }

        /// <summary>
        /// Values count up from zero in declared order, so all is 4, NEXT_ITEM 5 and LAST_ITEM 6.
        /// </summary>
        [Guid("7DBE49D0-0C01-4bfc-B616-0F30A2BEC4E8")]
        public enum directions { up = 0, down, left, right, all, NEXT_ITEM, LAST_ITEM }

        #region Members

        private readonly directions m_Direction;
        private readonly steps m_Step;
        private readonly global::System.Windows.Forms.Keys m_Modifiers;

        #endregion

        #region Constructor

        /// <summary>
        /// Without an explicit step the request moves by one line.
        /// </summary>
        public NextItemEventArgs(directions direction, global::System.Windows.Forms.Keys modifiers)
        {
            m_Direction = direction;
            m_Step = steps.line;
            m_Modifiers = modifiers;
        }

        public NextItemEventArgs(directions direction, steps step, global::System.Windows.Forms.Keys modifiers)
        {
            m_Direction = direction;
            m_Step = step;
            m_Modifiers = modifiers;
        }

        #endregion

        #region Properties

        public directions Direction
        {
            get { return m_Direction; }
        }

        public steps Step
        {
            get { return m_Step; }
        }

        public global::System.Windows.Forms.Keys Modifiers
        {
            get { return m_Modifiers; }
        }

        #endregion

    }

    #endregion

    #region SelectionChangedEventArgs Class

    public class SelectionChangedEventArgs : EventArgs
    {
        #region Members

        private List<QUARORIO.Selection.SelectionItem> m_SelectedImages;

        #endregion

        #region Constructor

        public SelectionChangedEventArgs(IList<QUARORIO.Selection.SelectionItem> selectedImages)
        {
            // Copies the incoming list, so later changes to the caller's selection do not reach
            // this event; a null list throws ArgumentNullException. SelectedImages returns this
            // copy itself, so handlers share and can change it.
            m_SelectedImages = new List<QUARORIO.Selection.SelectionItem>(selectedImages);
        }

        #endregion

        #region Properties

        public List<QUARORIO.Selection.SelectionItem> SelectedImages
        {
            get { return m_SelectedImages; }
        }

        #endregion

    }

    #endregion

    #region PrinterInfoChangedEventArgs Class

    /// <summary>
    /// Holds differences rather than totals for job counts and coverage; nothing restricts the
    /// sign, so negative deltas are stored as given.
    /// </summary>
    public class PrinterInfoChangedEventArgs : EventArgs
    {
        #region Members

        private int _jobsNumberAllDelta;
        private int _jobsNumberWarningDelta;
        private int _jobsNumberErrorDelta;
        private double _jobsCoverageSquareMeterDelta;

        #endregion

        #region Constructor

        public PrinterInfoChangedEventArgs(int jobsNumberAllDelta, int jobsNumberWarningDelta,
                          int jobsNumberErrorDelta, double jobsCoverageSquareMeterDelta)
        {
            _jobsNumberAllDelta = jobsNumberAllDelta;
            _jobsNumberWarningDelta = jobsNumberWarningDelta;
            _jobsNumberErrorDelta = jobsNumberErrorDelta;
            _jobsCoverageSquareMeterDelta = jobsCoverageSquareMeterDelta;

        }

        #endregion

        #region Properties

        public int JobsNumberAllDelta
        {
            get { return _jobsNumberAllDelta; }
            set { _jobsNumberAllDelta = value; }
        }
        public int JobsNumberWarningDelta
        {
            get { return _jobsNumberWarningDelta; }
            set { _jobsNumberWarningDelta = value; }
        }
        public int JobsNumberErrorDelta
        {
            get { return _jobsNumberErrorDelta; }
            set { _jobsNumberErrorDelta = value; }
        }
        public double JobsCoverageSquareMeterDelta
        {
            get { return _jobsCoverageSquareMeterDelta; }
            set { _jobsCoverageSquareMeterDelta = value; }
        }

        #endregion
    }

    #endregion

    #region SelectEventArgs Class

    /// <summary>
    /// Reports a change to one item: whether it is now selected and whether the change came from a
    /// multi-select operation.
    /// </summary>
    public class SelectEventArgs : EventArgs
    {
        #region Members

        private QUARORIO.Selection.SelectionItem m_Item;
        private bool m_Selected;
        private bool m_IsMultiSelect;

        #endregion

        #region Constructor
        public SelectEventArgs(QUARORIO.Selection.SelectionItem item, bool selected, bool multiSelectOperation)
        {
            m_Item = item;
            m_Selected = selected;
            m_IsMultiSelect = multiSelectOperation;
        }

        #endregion

        #region Properties

        public QUARORIO.Selection.SelectionItem Item
        {
            get { return m_Item; }
        }

        public bool IsSelected
        {
            get { return m_Selected; }
        }

        public bool IsMultiSelectOperation
        {
            get { return m_IsMultiSelect; }
        }
        #endregion
    }

    #endregion

    /// <summary>
    /// Carries only the new collapsed state.
    /// </summary>
    public class CollapseEventArgs : EventArgs
    {
        private bool mCollapsed;

        #region Constructor

        public CollapseEventArgs(bool collapsed)
        {
            mCollapsed = collapsed;
        }
        #endregion

        #region Properties

        public bool IsCollapsed
        {
            get { return mCollapsed; }
        }
        #endregion
    }

    /// <summary>
    /// Carries a single item number as passed, with no range check.
    /// </summary>
    public class ItemCountEventArgs : EventArgs
    {
        private int mItemNr;

        #region Constructor

        public ItemCountEventArgs(int itemNr)
        {
            mItemNr = itemNr;
        }
        #endregion

        #region Properties

        public int ItemNumber
        {
            get { return mItemNr; }
        }       

        #endregion
    }

}
