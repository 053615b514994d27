/*
 * Holds one calibration container: metadata, calibration rule XML, measurement details keyed by ID
 * and printer-and-paper bindings keyed by ID. Attached details and bindings point back to the
 * container, and most changes go through ParamsChanged, which raises CaliContainerChangedEvent
 * while FireEvents is true. GetXml writes the attribute-serialized properties and appends Bindings
 * and Details nodes. SetXml reads them back and also accepts an older layout with one binding
 * stored on the container node itself. Copies and clones round-trip through that XML, and Validate
 * requires exactly one master binding per printer and paper pair.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using QUARORIO.BasicTypes.Interfaces;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.DeviceCalibration;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.CP.Standard;

namespace QUARORIO.CP.CaliContainers
{
    /// <summary>
    /// CaliContainer , contains
    /// Details,
    /// every Detail is a combination of measureing device, initial calibration and gamut settings,
    /// Bindings
    /// every Binding is a combination of a printer type and a paper type
    /// if the container is not for internal uses, it has also information of the container creator
    /// </summary>
    [QUARORIOLabel("Printer Calibration Settings", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "PrinterCalibrationSettings")]
    [QUARORIOXmlSerializable(NodeName = "CaliContainers")]
    [Log("CaliContainer")]
    public partial class CaliContainer : IValidate, IEquatable<CaliContainer>, IEntity
    {
        #region Fields

        private const string CALI_CONTAINER_STR = "CaliContainer";
        /// <summary>
        /// Used by Clone to wrap the extracted CaliContainer node in the root element that SetXml
        /// expects.
        /// </summary>
        private const string START_XML_CALI_CONTAINER_STR = "<CaliContainers>";
        private const string END_XML_CALI_CONTAINER_STR = "</CaliContainers>";

        /// <summary>
        /// The GetDefaultBinding overloads without NG return null unless this is Activated.
        /// </summary>
        private ActivationStatus _activationStatus;
        /// <summary>
        /// Null means not yet computed. HasQUARORIOQuality fills it, and SetCalibrationRulesXml
        /// clears it when either rule string changes.
        /// </summary>
        private bool? _hasQUARORIOQuality;
        private Guid _id = Guid.Empty;
        private string _name = string.Empty;
        private string _version = string.Empty;
        private string _printerICC = string.Empty;
        private string _description = string.Empty;
        private string _ruleXml = string.Empty;
        private string _customizedRuleXml = string.Empty;
        /// <summary>
        /// Keyed by detail ID; details attached through this class have ParentCaliContainer set to
        /// this container.
        /// </summary>
        private Dictionary<Guid, CaliContainerDetail> _details = new Dictionary<Guid, CaliContainerDetail>();
        private Guid _creator = Guid.Empty;
        /// <summary>
        /// When false, ParamsChanged stays silent, but state still changes.
        /// </summary>
        private bool _fireEvents = true;
        /// <summary>
        /// Keyed by each binding's ID at the time it was added.
        /// </summary>
        private Dictionary<Guid, Binding> _bindings = new Dictionary<Guid, Binding>();
        private string _installationVersion = "0";
        private DateTime _installationDate = new DateTime(2000, 1, 1);
        private string _accountName = string.Empty;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// A new container starts with one empty master binding under a fresh ID, so Bindings is
        /// not empty right after construction; SetXml discards that binding when loading.
        /// </summary>
        public CaliContainer()
        {
            Binding newBinding = new Binding();
            newBinding.ID = Guid.NewGuid();
            newBinding.IsMaster = true;
            AddBindingIntern(newBinding);
        }

        public CaliContainer(CaliContainer original)
        {
            // Copies by XML round trip. This constructor does not run the default one, so no
            // placeholder binding is created. Event handlers and FireEvents are not copied, and
            // all IDs stay the same as in the original.
            string xml = original.GetXml();
            SetXml(xml);
        }

        #endregion Constructors

        #region Properties

        [QUARORIOXmlSerializeProperty(NodePath = "CaliContainer", NodeName = "ID")]
        public Guid ID
        {
            get { return _id; }
            set
            {
                // Each setter below compares first and returns early, so only a real change
                // reaches ParamsChanged.
                if (_id == value)
                {
                    return;
                }

                _id = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "CaliContainer", NodeName = "AccountName")]
        public string AccountName
        {
            get { return _accountName; }
            set
            {
                if (_accountName == value)
                {
                    return;
                }

                _accountName = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "CaliContainer", NodeName = "InstallationVersion")]
        public string InstallationVersion
        {
            get { return _installationVersion; }
            set
            {
                if (_installationVersion == value)
                {
                    return;
                }

                _installationVersion = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "CaliContainer", NodeName = "InstallationDate")]
        public DateTime InstallationDate
        {
            get { return _installationDate; }
            set
            {
                if (_installationDate == value)
                {
                    return;
                }

                _installationDate = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "CaliContainer", NodeName = "Creator")]
        public Guid Creator
        {
            get { return _creator; }
            set
            {
                if (_creator == value)
                {
                    return;
                }

                _creator = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "CaliContainer", NodeName = "Name")]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "CaliContainer", NodeName = "Version")]
        public string Version
        {
            get { return _version; }
            set
            {
                if (_version == value)
                {
                    return;
                }
                _version = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "CaliContainer", NodeName = "ActivationStatus")]
        public ActivationStatus ActivationStatus
        {
            get { return _activationStatus; }
            // Unlike the other setters, this one neither compares nor calls ParamsChanged.
            set { _activationStatus = value; }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "CaliContainer", NodeName = "PrinterICC")]
        public string PrinterICC
        {
            get { return _printerICC; }
            set
            {
                if (_printerICC == value)
                {
                    return;
                }
                _printerICC = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "CaliContainer", NodeName = "Description")]
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description == value)
                {
                    return;
                }
                _description = value;
                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "CaliContainer", NodeName = "CalibrationRules", IsSubXML = true)]
        public string CalibrationRules
        {
            get
            {
                string xml;
                // The getter merges the stored rule string and the customized rule string into one
                // XML string on every read; the setter splits such a string back into its two
                // parts.
                QUARORIO.DeviceCalibration.CalibrationRules.MergeXmlElements(_ruleXml, _customizedRuleXml, out xml);
                return xml;
            }
            set
            {
                string ruleXml, customizedRuleXml;
                QUARORIO.DeviceCalibration.CalibrationRules.SplitXmlElement(value, out ruleXml, out customizedRuleXml);
                // Goes through SetCalibrationRulesXml so the cached quality flag is cleared; this
                // path raises no ParamsChanged.
                SetCalibrationRulesXml(ruleXml, customizedRuleXml);
            }
        }

        public CaliContainerDetail[] Details
        {
            get
            {
                // Returns a deduplicated view in which details for which SameMeasurement is true
                // collapse to one, keeping the one the > operator ranks higher. Two details for
                // the same device, the second ranking higher, leave one entry: the second. The
                // array is rebuilt on every read, and its order follows the dictionary's
                // enumeration.
                List<CaliContainerDetail> calicontainerDetailsList = new List<CaliContainerDetail>();
                CaliContainerDetail[] caliContainerDetails;

                foreach (CaliContainerDetail detail in _details.Values)
                {
                    bool containsDetail = true;

                    for (int i = 0; i < calicontainerDetailsList.Count; i++)
                    {
                        CaliContainerDetail containedDetail = calicontainerDetailsList[i];

                        if (containedDetail != null)
                        {
                            if (detail.SameMeasurement(containedDetail))
                            {
                                // Replaces in place, so the surviving detail keeps the position of
                                // the first one seen for that measurement.
                                if(detail > containedDetail)
                                {
                                    calicontainerDetailsList[i] = detail;
                                }

                                containsDetail = false;
                                break;
                            }
                        }
                    }

                    if (containsDetail)
                    {
                        calicontainerDetailsList.Add(detail);
                    }
                }

                caliContainerDetails = new CaliContainerDetail[calicontainerDetailsList.Count];
                calicontainerDetailsList.CopyTo(caliContainerDetails, 0);
                return caliContainerDetails;
            }
        }

        /// <summary>
        /// Exposes the live dictionary, not a copy; edits through it skip ParamsChanged and the
        /// parent assignment that AddDetail performs.
        /// </summary>
        public Dictionary<Guid, CaliContainerDetail> DetailList { get { return _details; } }
        public bool IsQUARORIOCaliContainer { get { return Creator == QUARORIO.CP.Standard.Standard.QUARORIOCreatorID; } }
        
        public bool FireEvents
        {
            get { return _fireEvents; }
            set { _fireEvents = value; }
        }

        public Binding[] Bindings
        {
            get
            {
                // A fresh array on each call, so callers may sort or change it without touching
                // the dictionary; the Binding objects themselves are shared.
                Binding[] bindingsArr = new Binding[_bindings.Count];
                _bindings.Values.CopyTo(bindingsArr, 0);
                return bindingsArr;
            }
        }

        public Guid AddBinding(Binding newBinding)
        {
            // A binding already attached to a container is refused. An ID already present makes
            // Dictionary.Add throw ArgumentException.
            if (newBinding.ParentCaliContainer != null)
            {
                throw new ArgumentException("Binding seems to be already linked to a caliset");
            }

            AddBindingIntern(newBinding);
            ParamsChanged();
            return newBinding.ID;
        }

        public void RemoveBinding(Binding bindingToRemove)
        {
            // Removes by the binding's current ID and detaches it; ParamsChanged fires even if
            // nothing was removed.
            RemoveBindingIntern(bindingToRemove);
            ParamsChanged();
        }

        public bool ContainsDetailForInternalMeasurementDevice
        {
            get
            {
                // Only these four device types count as internal here.
                foreach (CaliContainerDetail detail in _details.Values)
                {
                    if (detail.Measurement.DeviceType == MeasurementDeviceType.InternalMeasDevHP
                    || detail.Measurement.DeviceType == MeasurementDeviceType.InternalMeasDevEpson
                    || detail.Measurement.DeviceType == MeasurementDeviceType.InternalMeasDevEpson2
                    || detail.Measurement.DeviceType == MeasurementDeviceType.InternalMeasDevCanon)
                        return true;
                }
                return false;
            }
        }

        public bool ContainsDetailForExternalMeasurementDevice
        {
            get
            {
                // Uses the device's own IsInternalMeasurementDevice test rather than the four-type
                // list above.
                return new List<CaliContainerDetail>(_details.Values).Exists(d => !d.Measurement.IsInternalMeasurementDevice());
            }
        }

        #endregion Properties


        #region Events

        public event EventHandler CaliContainerChangedEvent;

        #endregion Events


        #region Methods

        public bool HasQUARORIOQuality
        {
            get 
            {
                if (_hasQUARORIOQuality == null)
                {
                    // Rules that do not implement ICalibrationRulesCheck count as lacking the
                    // quality, and the reason text filled in by the check is discarded.
                    ICalibrationRules rules = CalibrationRulesFactory.CreateEx(_ruleXml, _customizedRuleXml);
                    if (rules is ICalibrationRulesCheck)
                    {
                        ICalibrationRulesCheck check = rules as ICalibrationRulesCheck;
                        string reason = String.Empty;
                        _hasQUARORIOQuality = check.HasQUARORIOQuality(ref reason);
                    }
                    else
                    {
                        _hasQUARORIOQuality = false;
                    }
                }

                return (_hasQUARORIOQuality == true);
            }
        }

        /// <summary>
        /// Set the XML RuleSet
        /// </summary>
        public void SetCalibrationRulesXml(string ruleXml, string customizedRuleXml)
        {
            if ((_ruleXml != ruleXml) || (_customizedRuleXml != customizedRuleXml))
            {
                _hasQUARORIOQuality = null;
            }

            _ruleXml = ruleXml;
            _customizedRuleXml = customizedRuleXml;
        }

        /// <summary>
        /// Retrieve the XML RuleSet
        /// </summary>
        public void GetCalibrationRulesXml(out string ruleXml, out string customizedRuleXml)
        {
            ruleXml = _ruleXml;
            customizedRuleXml = _customizedRuleXml;
        }

        /// <summary>
        /// Deep copy of caliset including new guid
        /// </summary>
        public CaliContainer Copy()
        {
            // CopyContent already renews the detail and binding IDs, and this also gives the
            // container a new ID. The copy has no event handlers yet, so the ID change notifies no
            // one.
            CaliContainer copy = CopyContent();
            copy.ID = System.Guid.NewGuid();

            return copy;
        }

        public CaliContainer CopyContent()
        {
            // Keeps the container ID but gives every detail and binding a new one, so the copy
            // shares no child IDs with the original.
            CaliContainer copy = new CaliContainer(this);
            copy.ChangeDetailsIDs();
            copy.ChangeBindingIDs();
            return copy;
        }

        public CaliContainer Clone()
        {
            // Starts from a fresh container; its placeholder master binding is removed when SetXml
            // clears the bindings.
            CaliContainer clone = new CaliContainer();
            string xmlOriginal = GetXml();

            // GetXml returns an empty string when it fails, and Clone then returns null.
            if (String.IsNullOrEmpty(xmlOriginal))
            {
                return null;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlOriginal);
                // Only the CaliContainer node is kept and rewrapped in a new CaliContainers root,
                // because SetXml reads from the root that contains that node. Unlike Copy, this
                // keeps all IDs.
                XmlNode baseNode = XmlTool.GetXmlNode(doc.DocumentElement, CALI_CONTAINER_STR);

                if (!clone.SetXml(START_XML_CALI_CONTAINER_STR + baseNode.OuterXml + END_XML_CALI_CONTAINER_STR))
                {
                    return null;
                }
            }
            catch (XmlException x)
            {
                Trace.WriteLine("CaliContainer clone failed: " + x.Message);
                return null;
            }

            return clone;
        }

        private void ChangeBindingIDs()
        {
            try
            {
                // A new dictionary is built because entries are keyed by ID; changing IDs in place
                // would leave them under their old keys.
                Dictionary<Guid, Binding> newBindings = new Dictionary<Guid, Binding>();

                foreach (Binding value in _bindings.Values)
                {
                    // The copy constructor does not carry the parent over, so it is set here. The
                    // ID is set before the parent, so that change raises no event.
                    Binding newBinding = new Binding(value);
                    newBinding.ID = Guid.NewGuid();
                    newBinding.ParentCaliContainer = this;
                    newBindings.Add(newBinding.ID, newBinding);
                }

                _bindings = newBindings;
            }
            catch (Exception e)
            {
                GenericTrace.StaticTrace(this, e, "ChangeBindingIDs");
                throw;
            }
        }

        private void ChangeDetailsIDs()
        {
            try
            {
                Dictionary<Guid, CaliContainerDetail> newDetails = new Dictionary<Guid, CaliContainerDetail>();

                foreach (CaliContainerDetail details in _details.Values)
                {
                    // Same pattern as ChangeBindingIDs: a fresh copy, a new ID, the parent set,
                    // and a new dictionary keyed by the new ID.
                    CaliContainerDetail newDetail = new CaliContainerDetail(details);
                    newDetail.ID = Guid.NewGuid();
                    newDetail.ParentCaliContainer = this;
                    newDetails.Add(newDetail.ID, newDetail);
                }

                _details = newDetails;
            }
            catch (Exception e)
            {
                GenericTrace.StaticTrace(this, e, "ChangeDetailsIDs");
                throw;
            }
        }

        public void RemoveDetail(Guid id)
        {
            // A missing ID is ignored, but ParamsChanged fires either way.
            if (_details.ContainsKey(id))
            {
                _details.Remove(id);
            }

            ParamsChanged();
        }

        public Guid AddDetail(MeasurementDeviceType measurementDeviceType, bool uvFilter, string initialCalibration, string gamutFile,
            string softwareFilter)
        {
            CaliContainerDetail newDetail = new CaliContainerDetail();
            newDetail.ID = Guid.NewGuid();
            // The device comes from MeasurementDeviceFactory, and the software filter is set on it
            // through Measurement after UpdateMeasurement.
            newDetail.UpdateMeasurement(MeasurementDeviceFactory.CreateDevice(measurementDeviceType, uvFilter));
            newDetail.InitialCalibration = initialCalibration;
            newDetail.GamutFile = gamutFile;
            newDetail.Measurement.SoftwareFilter = softwareFilter;
            newDetail.ParentCaliContainer = this;
            _details.Add(newDetail.ID, newDetail);

            ParamsChanged();
            return newDetail.ID;
        }

        public void AddDetail(CaliContainerDetail newDetail)
        {
            // Details attached elsewhere are refused. An empty ID gets a new one, and an ID
            // already present makes Dictionary.Add throw ArgumentException before the event is
            // raised.
            if (newDetail.ParentCaliContainer != null)
            {
                throw new ArgumentException("Detail seems to be already linked to a caliset");
            }

            if (newDetail.ID == Guid.Empty)
            {
                newDetail.ID = Guid.NewGuid();
            }
            newDetail.ParentCaliContainer = this;
            _details.Add(newDetail.ID, newDetail);

            ParamsChanged();
        }

        public bool UpdateDetail(Guid id, MeasurementDeviceType measurementDeviceType, bool uvFilter, string initialCalibration, string gamutFile, string softwareFilter)
        {
            // An unknown ID returns false with no event; otherwise the detail keeps its ID and
            // gets a new measurement device.
            if (!_details.ContainsKey(id))
            {
                return false;
            }

            CaliContainerDetail detail = _details[id];
            detail.UpdateMeasurement(MeasurementDeviceFactory.CreateDevice(measurementDeviceType, uvFilter));
            detail.InitialCalibration = initialCalibration;
            detail.GamutFile = gamutFile;
            detail.Measurement.SoftwareFilter = softwareFilter;
            ParamsChanged();
            return true;
        }

        public bool ContainsPaperType(Guid paperTypeId)
        {
            foreach (Binding binding in _bindings.Values)
            {
                if (binding.PaperType.Equals(paperTypeId))
                {
                    return true;
                }
            }

            return false;
        }

        public bool ContainsPrinterType(Guid printerTypeId)
        {
            foreach (Binding binding in _bindings.Values)
            {
                if (binding.PrinterType.Equals(printerTypeId))
                {
                    return true;
                }
            }

            return false;
        }

        public bool ContainsPrinterPaperType(Guid printerTypeId, Guid paperTypeId)
        {
            foreach (Binding binding in _bindings.Values)
            {
                if (binding.PrinterType.Equals(printerTypeId))
                {
                    if (binding.PaperType.Equals(paperTypeId))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool ContainsBinding(Guid bindingId)
        {
            foreach (Binding binding in _bindings.Values)
            {
                if (binding.ID.Equals(bindingId))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsPrinterPaperTypeSupported(Guid printerType, Guid paperType)
        {
            // Printer and paper are checked independently. With one binding for printer A on paper
            // X and another for printer B on paper Y, printer A with paper Y returns true;
            // ContainsPrinterPaperType and the hash overload below require both in one binding.
            if (!ContainsPrinterType(printerType))
            {
                return false;
            }

            if (!ContainsPaperType(paperType))
            {
                return false;
            }

            return true;
        }

        public bool IsPrinterPaperTypeSupported(PrinterPaperTypeHash printerPaperType)
        {
            List<PrinterPaperTypeHash> printerPaperTypeHashes = GetSupportedPrinterPaperTypes();
            // Relies on PrinterPaperTypeHash equality through List.Contains, and the list is
            // rebuilt on each call.
            return printerPaperTypeHashes.Contains(printerPaperType);
        }

        public List<Guid> GetSupportedPrinterTypes()
        {
            List<Guid> result = new List<Guid>();

            // Collects distinct printer types in the order they are first met while enumerating
            // the dictionary.
            foreach (Binding binding in _bindings.Values)
            {
                if (!result.Contains(binding.PrinterType))
                {
                    result.Add(binding.PrinterType);
                }
            }

            return result;
        }

        public List<Guid> GetSupportedPaperTypes()
        {
            List<Guid> result = new List<Guid>();

            foreach (Binding binding in _bindings.Values)
            {
                if (!result.Contains(binding.PaperType))
                {
                    result.Add(binding.PaperType);
                }
            }

            return result;
        }

        public List<PrinterPaperTypeHash> GetSupportedPrinterPaperTypes()
        {
            List<PrinterPaperTypeHash> list = new List<PrinterPaperTypeHash>();
            GetSupportedPrinterPaperTypes(list);

            return list;
        }

        public void GetSupportedPrinterPaperTypes(List<PrinterPaperTypeHash> list)
        {
            foreach (Binding binding in _bindings.Values)
            {
                PrinterPaperTypeHash hash = binding.GetPrinterPaperTypeHash();
                // Appends to the caller's list without clearing it and skips hashes already
                // present, so one list can collect pairs from several containers.
                if (!list.Contains(hash))
                {
                    list.Add(hash);
                }
            }
        }

        public bool IsProcessCalibrationSupported(IColorProcessCalibration process)
        {
            // Uses the independent printer and paper checks, not a combined pair match.
            return IsPrinterPaperTypeSupported(process.PrinterTypeID, process.PaperTypeID);
        }

        public bool Validate()
        {
            if (string.IsNullOrEmpty(Version) || _details.Count == 0 || _bindings.Count == 0)
            {
                // When any of the three problems is present, all of them are traced before the
                // method returns false.
                GenericTrace.StaticTraceIf(string.IsNullOrEmpty(Version), this, TraceLevels.Warning, "Empty version");
                GenericTrace.StaticTraceIf(_details.Count == 0, this, TraceLevels.Warning, "Details not found");
                GenericTrace.StaticTraceIf(_bindings.Count == 0, this, TraceLevels.Warning, "Bindings not found");
                return false;
            }

            // An empty PrinterICC is allowed; a set one must name an existing file.
            if (!string.IsNullOrEmpty(PrinterICC) && !File.Exists(PrinterICC))
            {
                GenericTrace.StaticTrace(this, TraceLevels.Warning, "PrinterICC does not exists " + PrinterICC);
                return false;
            }

            List<string> keyList = new List<string>();
            foreach (CaliContainerDetail detail in _details.Values)
            {
                if (!detail.Validate())
                {
                    return false;
                }

                // The key joins device type, UV filter and software filter as text, so
                // InternalMeasDevHP with True and an empty filter gives "InternalMeasDevHPTrue".
                // Two details with the same key fail validation.
                string detailKey = detail.Measurement.DeviceType.ToString() + detail.Measurement.UVFilter.ToString() + detail.Measurement.SoftwareFilter;
                if (keyList.Contains(detailKey))
                {
                    GenericTrace.StaticTrace(this, TraceLevels.Warning, "Duplicate measurement device: " + detailKey);
                    return false;
                }

                keyList.Add(detailKey);
            }

            foreach (Binding binding in _bindings.Values)
            {
                if (!binding.Validate())
                {
                    return false;
                }
            }

            Binding[] bindingArray = new Binding[_bindings.Values.Count];
            _bindings.Values.CopyTo(bindingArray, 0);
            // Sorting with PayloadComparer groups bindings by printer and then paper, with each
            // group's master first, then orders by hardware and settings. The walk below then only
            // needs to compare neighbours.
            Array.Sort(bindingArray, new Binding.PayloadComparer());

            Binding lastBinding = null;
            foreach (Binding currentBinding in bindingArray)
            {
                if (lastBinding != null)
                {
                    // Equal apart from the master flag means two bindings share printer, paper,
                    // hardware and settings.
                    if (Binding.ComparePayloadExceptMaster(lastBinding, currentBinding) == 0)
                    {
                        GenericTrace.StaticTrace(this, TraceLevels.Warning, "Duplicate binding");
                        return false;
                    }
                    else if (Binding.ComparePrinterAndPaper(lastBinding, currentBinding) == 0)
                    {
                        // Masters sort first in a group, so a master that follows another binding
                        // of the same printer and paper means that group has two masters.
                        if (currentBinding.IsMaster)
                        {
                            GenericTrace.StaticTrace(this, TraceLevels.Warning, "Duplicate master binding");
                            return false;
                        }
                    }
                    else if (!currentBinding.IsMaster)
                    {
                        // Reached when a new printer and paper group starts, and that group's
                        // first binding must be its master. For the sorted bindings (A,X,master),
                        // (A,X,non-master), (A,Y,non-master), this fails at the third.
                        GenericTrace.StaticTrace(this, TraceLevels.Warning, "No master binding 1");
                        return false;
                    }
                }
                else if (!currentBinding.IsMaster)
                {
                    // The first binding in sorted order opens the first group, so it must be a
                    // master too.
                    GenericTrace.StaticTrace(this, TraceLevels.Warning, "No master binding 2");
                    return false;
                }

                lastBinding = currentBinding;
            }

            return true;
        }

        public bool SetXml(string caliContainerXmlString)
        {
            // Null or empty input returns false and leaves the container unchanged.
            if (string.IsNullOrEmpty(caliContainerXmlString))
            {
                return false;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(caliContainerXmlString);
                XmlNode caliContainerNode = doc.DocumentElement;
                // Only XmlException is turned into false; the InvalidOperationException thrown for
                // a bad binding node propagates to the caller.
                return SetXml(caliContainerNode);
            }
            catch (XmlException e)
            {
                GenericTrace.StaticTrace(this, e, "SetXml: ERROR: Wrong CaliContainer Xml.");
                return false;
            }
        }

        public bool SetXml(XmlNode caliContainerXmlNode)
        {
            XmlNode detailNode;

            if (caliContainerXmlNode == null)
            {
                return false;
            }

            // Fills the attribute-marked properties first; a false result stops loading before
            // bindings or details are touched.
            if (!QUARORIOXmlSerializableAttribute.FillObject(caliContainerXmlNode, this))
            {
                return false;
            }

            // Existing bindings, including the constructor's placeholder, are detached and dropped
            // before reading.
            RemoveAllBindingsIntern();
            XmlNode caliContainerDetailNode = XmlTool.GetXmlNode(caliContainerXmlNode, CALI_CONTAINER_STR);
            Binding lastUsedCaliSetBindingVersion13 = new Binding();
            // Reads binding fields straight from the CaliContainer node, the older layout in which
            // one binding lived there. If anything was found it becomes a master binding, with an
            // ID assigned if it had none.
            lastUsedCaliSetBindingVersion13.SetXml(caliContainerDetailNode);

            // CaliSetBinding version 13
            if (!lastUsedCaliSetBindingVersion13.IsEmpty)
            {
                lastUsedCaliSetBindingVersion13.IsMaster = true;
                AddBindingIntern(lastUsedCaliSetBindingVersion13);
            }

            // caliset binding version 14+
            XmlNode nodeBindings = XmlTool.GetXmlNode(caliContainerXmlNode, "CaliContainer|Bindings");
            if (nodeBindings != null)
            {
                foreach (XmlNode bindingNode in nodeBindings.ChildNodes)
                {
                    Binding caliSetBinding = new Binding();
                    
                    if (!caliSetBinding.SetXml(bindingNode))
                    {
                        // A binding node that fails to load abandons the load; properties and the
                        // bindings read so far stay as already set.
                        throw new InvalidOperationException();
                    }

                    AddBindingIntern(caliSetBinding);
                }
            }

            // caliset details
            try
            {
                detailNode = XmlTool.GetXmlNode(caliContainerXmlNode, "CaliContainer|Details|Detail");
                if (detailNode == null)
                {
                    // Without a Details/Detail node, existing details are left as they were and
                    // the load counts as successful.
                    return true;
                }

                _details.Clear();
                // Walks siblings only while they are named Detail, so the first sibling with
                // another name ends the loop. Details that fail to load or repeat an ID are traced
                // and skipped, and the load still succeeds.
                for (; detailNode != null && detailNode.Name == "Detail"; detailNode = detailNode.NextSibling)
                {
                    CaliContainerDetail caliSetDetail = new CaliContainerDetail();
                    if (caliSetDetail.SetXml(detailNode))
                    {
                        if (!_details.ContainsKey(caliSetDetail.ID))
                        {
                            _details.Add(caliSetDetail.ID, caliSetDetail);
                            // The parent is set only on details that were actually added.
                            caliSetDetail.ParentCaliContainer = this;
                        }
                        else
                        {
                            GenericTrace.StaticTrace(this, TraceLevels.Error, "ERROR: CaliContainer - detail duplicated");
                        }
                    }
                    else
                    {
                        GenericTrace.StaticTrace(this, TraceLevels.Error, "ERROR: Wrong CaliContainer detail Xml");
                    }
                }
            }
            catch (XmlException e)
            {
                GenericTrace.StaticTrace(this, e, "ERROR: Wrong CaliContainer Xml.");
                return false;
            }

            return true;
        }

        public string GetXml()
        {
            // The attribute serializer writes the container's marked properties. Bindings and
            // details carry no such attribute, so they are appended below into a re-parsed copy.
            string caliContainerString = QUARORIOXmlSerializableAttribute.GetXML(this);

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(caliContainerString);
                XmlNode caliContainerNode = XmlTool.GetXmlNode(doc.DocumentElement, CALI_CONTAINER_STR);

                // Creates the Bindings node under the CaliContainer node; SetXml reads it back
                // through the CaliContainer|Bindings path.
                XmlNode bindingNode = XmlTool.CreateXmlNode(caliContainerNode, "Bindings");

                foreach (Binding binding in _bindings.Values)
                {
                    string bindingXML = binding.GetXml();

                    if (XmlTool.AppendXmlNode(bindingNode, bindingXML) == null)
                    {
                        // A binding that cannot be appended throws InvalidOperationException,
                        // which the XmlException handler below does not catch.
                        throw new InvalidOperationException();
                    }
                }

                // caliset details
                XmlNode detailsNode = XmlTool.CreateXmlNode(caliContainerNode, "Details");
                if (detailsNode == null)
                {
                    // Unlike binding failures, detail failures return an empty string after
                    // tracing.
                    GenericTrace.StaticTrace(this, TraceLevels.Error, "ERROR: CaliContainer GetXml()");
                    return string.Empty;
                }

                foreach (CaliContainerDetail detail in _details.Values)
                {
                    string detailXml = detail.GetXml();
                    if (XmlTool.AppendXmlNode(detailsNode, detailXml) == null)
                    {
                        GenericTrace.StaticTrace(this, TraceLevels.Error, "ERROR: CaliContainer GetXml()");
                        return string.Empty;
                    }
                }

                // The result is the whole document including its root element, the form that
                // SetXml(string) reads.
                caliContainerString = doc.OuterXml;
            }
            catch (XmlException e)
            {
                GenericTrace.StaticTrace(this, e, "GetXml");
                return string.Empty;
            }


            return caliContainerString;
        }

        public List<MeasurementDevice> GetMeasurementDevices()
        {
            // Each read of Details rebuilds the deduplicated array, so this method builds it up to
            // three times; Contains relies on MeasurementDevice equality.
            if(Details == null || Details.Length == 0)
            {
                return new List<MeasurementDevice>();
            }

            List<MeasurementDevice> measurement = new List<MeasurementDevice>();
            foreach(var detail in Details)
            {
                if(!measurement.Contains(detail.Measurement))
                {
                    measurement.Add(detail.Measurement);
                }
            }

            return measurement;
        }

        public Binding GetMasterBinding(Guid printerTypeId, Guid paperTypeId)
        {
            Binding result = null;

            foreach (Binding binding in _bindings.Values)
            {
                if (binding.PaperType == paperTypeId && binding.PrinterType == printerTypeId && binding.IsMaster)
                {
                    // If more than one master matches, the error is traced and the last one found
                    // is returned.
                    GenericTrace.StaticTraceIf(result != null, this, TraceLevels.Error, "More than one master binding per Printer/PaperType");
                    result = binding;
                }
            }

            return result;
        }

        public List<Binding> GetMasterBindings()
        {
            List<Binding> result = new List<Binding>();

            foreach (Binding binding in _bindings.Values)
            {
                if (binding.IsMaster)
                {
                    result.Add(binding);
                }
            }

            return result;
        }

        public Binding GetBinding(Guid printerTypeId, Guid paperTypeId, string hardwareXml)
        {
            Binding result = null;

            foreach (Binding binding in _bindings.Values)
            {
                // The hardware XML is compared as an exact string, so two bindings whose hardware
                // XML differs only in formatting do not match.
                if (binding.PaperType == paperTypeId && binding.PrinterType == printerTypeId && binding.Hardware == hardwareXml)
                {
                    GenericTrace.StaticTraceIf(result != null, this, TraceLevels.Error, "More than one binding with same parameters");
                    result = binding;
                }
            }

            return result;
        }

        public Binding GetDefaultBinding(Guid printerType)
        {
            // An inactive container offers no default; the NG overloads skip this check.
            if (ActivationStatus != ActivationStatus.Activated)
            {
                return null;
            }

            return GetDefaultBindingNG(printerType);
        }

        public Binding GetDefaultBindingNG(Guid printerType)
        {
            Binding ret = null;

            // Returns the first master for the printer type on any paper, or, if there is none,
            // the first matching non-master in dictionary order.
            foreach (Binding binding in this.Bindings)
            {
                if (binding.PrinterType == printerType)
                {
                    if(binding.IsMaster)
                    {
                        return binding; // most preferable
                    }

                    if (ret == null) // no master found, use non master
                    {
                        ret = binding;
                    }
                }
            }
            return ret;
        }

        public Binding GetDefaultBinding(Guid printerTypeId, Guid paperTypeId)
        {
            // Guid.Empty as the proposal skips the ID match.
            return GetDefaultBinding(Guid.Empty, printerTypeId, paperTypeId);
        }

        public Binding GetDefaultBindingNG(Guid printerTypeId, Guid paperTypeId)
        {
            return GetDefaultBindingNG(Guid.Empty, printerTypeId, paperTypeId);
        }

        public Binding GetDefaultBinding(Guid defaultBindingProposal, Guid printerTypeId, Guid paperTypeId)
        {
            if (ActivationStatus != ActivationStatus.Activated)
            {
                return null;
            }

            return GetDefaultBindingNG(defaultBindingProposal, printerTypeId, paperTypeId);
        }

        public Binding GetDefaultBindingNG(Guid defaultBindingProposal, Guid printerTypeId, Guid paperTypeId)
        {
            Binding resultMaster = null;
            Binding resultNotMaster = null;

            foreach (Binding binding in this.Bindings)
            {
                if(binding.PrinterType != printerTypeId || binding.PaperType != paperTypeId)
                {
                    continue;
                }

                // A proposal that names a binding of the requested printer and paper wins
                // outright. Guid.Empty or no match falls back to the first master, then the first
                // non-master.
                if (defaultBindingProposal != Guid.Empty)
                {
                    if (binding.ID == defaultBindingProposal)
                    {
                        return binding;
                    }
                }

                if (resultMaster == null && binding.IsMaster)
                {
                    resultMaster = binding;
                }
                else if (resultNotMaster == null)
                {
                    resultNotMaster = binding;
                }
            }

            if (resultMaster != null)
            {
                return resultMaster; // most preferable
            }

            return resultNotMaster;
        }

        public ICalibrationRules GetCalibrationRules()
        {
            return CalibrationRulesFactory.CreateEx(_ruleXml, _customizedRuleXml);
        }

        public override string ToString()
        {
            // Name, version and activation status on the first line, then one line per detail and
            // one per binding.
            string result = _name + " " + _version + " " + _activationStatus.ToString() + Environment.NewLine;

            foreach (CaliContainerDetail detail in _details.Values)
            {
                result += detail.ToString() + Environment.NewLine;
            }

            foreach (Binding binding in _bindings.Values)
            {
                result += binding.ToString() + Environment.NewLine;
            }

            return result;
        }

        internal void ParamsChanged()
        {
            // The sender is this container and the EventArgs argument is null, so handlers must
            // not read it.
            if (_fireEvents && CaliContainerChangedEvent != null)
            {
                CaliContainerChangedEvent(this, null);
            }
        }

        private void AddBindingIntern(Binding newBinding)
        {
            // Empty IDs get a fresh one. The parent is assigned only after Dictionary.Add
            // succeeds, so a duplicate ID leaves the binding detached.
            if (newBinding.ID == Guid.Empty)
            {
                newBinding.ID = Guid.NewGuid();
            }
            
            _bindings.Add(newBinding.ID, newBinding);
            newBinding.ParentCaliContainer = this;
        }

        private void RemoveBindingIntern(Binding binding)
        {
            // Detaching first means later edits to the removed binding no longer raise this
            // container's event.
            binding.ParentCaliContainer = null;
            _bindings.Remove(binding.ID);
        }

        private void RemoveAllBindingsIntern()
        {
            foreach (Binding binding in _bindings.Values)
            {
                // Detached so that old binding objects held elsewhere stop notifying this
                // container.
                binding.ParentCaliContainer = null;
            }
            _bindings.Clear();
        }

        #endregion Methods
        #region IEquatable<CaliContainer> Members

        public bool Equals(CaliContainer other)
        {
            // Equality covers ID, trimmed version and the set of printer and paper pairs only;
            // names, details, hardware and settings are ignored.
            if (ID != other.ID)
            {
                return false;
            }

            if (this.Version.Trim() != other.Version.Trim())
            {
                return false;
            }

            List<PrinterPaperTypeHash> myTypes = this.GetSupportedPrinterPaperTypes();
            List<PrinterPaperTypeHash> otherTypes = other.GetSupportedPrinterPaperTypes();
            // Both lists hold distinct pairs, so equal counts plus every pair of the other
            // container being supported here mean the two sets are the same.
            if (myTypes.Count != otherTypes.Count)
            {
                return false;
            }
            foreach (PrinterPaperTypeHash hash in otherTypes)
            {
                if (!IsPrinterPaperTypeSupported(hash))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
