/*
 * Represents one pairing of a printer type and a paper type inside a CaliContainer, together with
 * its hardware and settings XML strings and a master flag. Each serialized property setter that
 * changes a value forwards to the owning container's ParamsChanged, so edits made after the
 * binding is attached raise that container's change event. Static comparers order bindings by
 * printer, paper, master flag, hardware and settings, and the container's Validate uses them to
 * find duplicate bindings and missing masters. Through the printer-type pool a binding becomes a
 * PrinterCalisetBinding, from which the required calibration type, channel support and a suggested
 * name are derived.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.CaliContainers
{
    public partial class CaliContainer
    {
        /// <summary>
        /// CaliContainer.Binding, contains the combination of a printer type and a paper type
        /// </summary>
        [QUARORIOLabel("Calibration Container Binding", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "CalibrationContainerBinding")]
        [QUARORIOXmlSerializable(NodeName = "Binding")]
        [Log("CaliContainer")]
        public class Binding : IValidate
        {
            /// <summary>
            /// Used as a format for joining two name parts. Formatted with two empty strings, it
            /// also gives the " - " token that GenerateCaliBindingName searches for.
            /// </summary>
            private const string NameSeparator = "{0} - {1}";

            #region Constructors

            /// <summary>
            /// Leaves ID as Guid.Empty; CaliContainer.AddBindingIntern assigns a fresh ID when such
            /// a binding is added.
            /// </summary>
            public Binding()
            {}

            /// <summary>
            /// Gives the binding a new ID but leaves Name empty. Fields are written directly, so no
            /// change event is raised.
            /// </summary>
            public Binding(Guid printerType, Guid paperType, string hardware, string settings, bool isMaster)
            {
                _id = Guid.NewGuid();
                _printerType = printerType;
                _hardware = hardware;
                _paperType = paperType;
                _settings = settings;
                _isMaster = isMaster;
            }

            /// <summary>
            /// Copy constructor,
            /// if new instance is to be added to Bindings[],
            /// one have to change the ID.
            /// This ID is meant to be uniqe within the Binding[]
            /// </summary>
            public Binding(Binding original)
            {
                // Copies the ID and every payload field but not ParentCaliContainer, so the copy
                // starts detached. Fields are written directly and raise no change event.
                _id = original.ID;
                _printerType = original.PrinterType;
                _hardware = original.Hardware;
                _paperType = original.PaperType;
                _settings = original.Settings;
                _isMaster = original.IsMaster;
                _name = original.Name;
            }

            #endregion Constructors

            #region Properties

            private bool _isMaster = false;
            /// <summary>
            /// Set by the owning container when the binding is added and cleared on removal; while
            /// it is null, ParamsChanged does nothing.
            /// </summary>
            private CaliContainer _parentCaliContainer = null;

            public CaliContainer ParentCaliContainer
            {
                get { return _parentCaliContainer; }
                set { _parentCaliContainer = value; }
            }

            [QUARORIOXmlSerializeProperty(NodeName = "ID")]
            public Guid ID
            {
                get { return _id; }
                set
                {
                    // The container's binding dictionary is keyed by the ID the binding had when
                    // it was added, and this setter does not rekey it; ChangeBindingIDs rebuilds
                    // the dictionary instead of relying on this setter.
                    if (_id != value)
                    {
                        _id = value;
                        ParamsChanged();
                    }
                }
            }

            [QUARORIOXmlSerializeProperty(NodeName = "Name")]
            public string Name
            {
                get { return _name; }
                set
                {
                    // As in every setter here, the event goes out only when the value actually
                    // differs, so assigning the same value is silent.
                    if (_name != value)
                    {
                        _name = value;
                        ParamsChanged();
                    }
                }
            }

            [QUARORIOXmlSerializeProperty(NodeName = "PrinterType")]
            public Guid PrinterType
            {
                get { return _printerType; }
                set
                {
                    if (_printerType != value)
                    {
                        _printerType = value;

                        ParamsChanged();
                    }
                }
            }

            [QUARORIOXmlSerializeProperty(NodeName = "PaperType")]
            public Guid PaperType
            {
                get { return _paperType; }
                set
                {
                    if (_paperType != value)
                    {
                        _paperType = value;

                        ParamsChanged();
                    }
                }
            }

            [QUARORIOXmlSerializeProperty(NodeName = "Hardware", IsSubXML = true)]
            public string Hardware
            {
                get { return _hardware; }
                set
                {
                    if (_hardware != value)
                    {
                        _hardware = value;

                        ParamsChanged();
                    }
                }
            }

            [QUARORIOXmlSerializeProperty(NodeName = "Settings", IsSubXML = true)]
            public string Settings
            {
                get { return _settings; }
                set
                {
                    if (_settings != value)
                    {
                        _settings = value;

                        ParamsChanged();
                    }
                }
            }

            [QUARORIOXmlSerializeProperty(NodeName = "IsMaster")]
            public bool IsMaster
            {
                get { return _isMaster; }
                set
                {
                    if (_isMaster != value)
                    {
                        _isMaster = value;

                        ParamsChanged();
                    }
                }
            }

            public bool IsEmpty
            {
                get
                {
                    // ID, Name and IsMaster are ignored, so a binding with only those set still
                    // counts as empty. CaliContainer.SetXml uses this to tell whether the older
                    // single-binding layout held any data.
                    return _paperType == Guid.Empty &&
                           _printerType == Guid.Empty &&
                           string.IsNullOrEmpty(_hardware) &&
                           string.IsNullOrEmpty(_settings);
                }
            }

            #endregion Properties

            #region Methods

            /// <summary>
            /// checks if the parameter "printer" ist using the same printer type and printer paper type.
            /// </summary>
            public bool IsPrinterSupported(QUARORIO.CP.Printer.PrinterBase printer)
            {
                // Matches on both the printer's type ID and the paper type of its loaded media;
                // hardware and settings are not considered.
                if (this.PaperType == printer.Media.PaperType &&
                    this.PrinterType == printer.PrinterTypeID)
                {
                    return true;
                }

                return false;
            }

            public PrinterPaperTypeHash GetPrinterPaperTypeHash()
            {
                // Carries only printer and paper type, so the container can list supported pairs
                // without regard to hardware or settings.
                return new PrinterPaperTypeHash(this._printerType, this._paperType);
            }

            /// <summary>
            /// compares by printer and by paper
            /// returns 0 if identical
            /// </summary>
            /// <param name="x">object 1</param>
            /// <param name="y">object 2</param>
            public static int ComparePrinterAndPaper(Binding x, Binding y)
            {
                // Orders by printer type and falls back to paper type only on a tie, using Guid
                // ordering rather than names.
                int nr = x.PrinterType.CompareTo(y.PrinterType);
                if (nr == 0)
                {
                    nr = x.PaperType.CompareTo(y.PaperType);
                }
                return nr;
            }

            /// <summary>
            /// compares all elements except ID using ComparePrinterAndPaper
            /// returns 0 if identical
            /// </summary>
            public static int ComparePayload(Binding x, Binding y)
            {
                int nr = CaliContainer.Binding.ComparePrinterAndPaper(x, y);
                if (nr == 0)
                {
                    // Negated because bool.CompareTo puts false before true. For a master x and a
                    // non-master y, true.CompareTo(false) is 1 and the negation gives -1, so
                    // masters come first within each printer and paper group.
                    nr = -x.IsMaster.CompareTo(y.IsMaster);
                }
                if (nr == 0)
                {
                    nr = x.Hardware.CompareTo(y.Hardware);
                }
                if (nr == 0)
                {
                    nr = x.Settings.CompareTo(y.Settings);
                }
                return nr;
            }

            /// <summary>
            /// Same order as ComparePayload without the master flag. A master and a non-master with
            /// equal printer, paper, hardware and settings therefore compare as 0, which the
            /// container's Validate reports as a duplicate.
            /// </summary>
            public static int ComparePayloadExceptMaster(Binding x, Binding y)
            {
                int nr = CaliContainer.Binding.ComparePrinterAndPaper(x, y);
                if (nr == 0)
                {
                    nr = x.Hardware.CompareTo(y.Hardware);
                }
                if (nr == 0)
                {
                    nr = x.Settings.CompareTo(y.Settings);
                }
                return nr;
            }

            /// <summary>
            /// compares all elements using ComparePrinterAndPaper
            /// returns 0 if identical
            /// </summary>
            public static int CompareAll(Binding x, Binding y)
            {
                // The ID decides first, so the result is 0 only when the IDs match and
                // ComparePayload also returns 0.
                int nr = x.ID.CompareTo(y.ID);
                if (nr == 0)
                {
                    nr = CaliContainer.Binding.ComparePayload(x, y);
                }
                return nr;
            }

            #endregion Methods

            private Guid _id = Guid.Empty;
            private string _name = string.Empty;
            private Guid _printerType = Guid.Empty;
            private Guid _paperType = Guid.Empty;
            private string _hardware = string.Empty;
            private string _settings = string.Empty;

            #region Comparer
            /// <summary>
            /// Adapts ComparePayload to IComparer so that Array.Sort can use it in
            /// CaliContainer.Validate.
            /// </summary>
            public class PayloadComparer : IComparer<Binding>
            {
                public int Compare(Binding x, Binding y)
                {
                    return ComparePayload(x, y);
                }
            }
            #endregion

            #region XMl
            public bool SetXml(string caliContainerBindingXmlString)
            {
                // Null or empty input returns false without touching the binding.
                if (string.IsNullOrEmpty(caliContainerBindingXmlString))
                {
                    return false;
                }

                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(caliContainerBindingXmlString);
                    // The root element itself is passed on as the binding node.
                    XmlNode caliContainerBindingNode = doc.DocumentElement;

                    return SetXml(caliContainerBindingNode);
                }
                catch (XmlException e)
                {
                    // Parse errors are traced and turned into false.
                    GenericTrace.StaticTrace(this, e, "SetXml: ERROR: Wrong CaliContainer binding Xml");
                    return false;
                }
            }

            public bool SetXml(XmlNode caliContainerBindingXmlNode)
            {
                if (caliContainerBindingXmlNode == null)
                {
                    return false;
                }

                // Fills the properties marked for XML serialization from the node; setters that
                // change a value raise the parent's event if a parent is already set.
                if (!QUARORIOXmlSerializableAttribute.FillObject(caliContainerBindingXmlNode, this))
                {
                    return false;
                }

                return true;
            }

            public string GetXml()
            {
                // Output comes from the serialization attributes on the class and its properties;
                // ParentCaliContainer and IsEmpty carry none, so they are not written.
                string result = QUARORIOXmlSerializableAttribute.GetXML(this);

                return result;
            }
            #endregion

            public override string ToString()
            {
                // Name, printer-type GUID and paper-type GUID, separated by spaces.
                return _name + " " + this._printerType + ' ' + this.PaperType;
            }

            public bool Validate()
            {
                // Checks stop at the first failure, and only that one is traced; Name and IsMaster
                // are not checked.
                if (_id == Guid.Empty)
                {
                    GenericTrace.StaticTrace(this, TraceLevels.Warning, "Binding Guid is empty");
                    return false;
                }

                if (_paperType == Guid.Empty)
                {
                    GenericTrace.StaticTrace(this, TraceLevels.Warning, "Binding PaperType Guid is empty");
                    return false;
                }

                if (_printerType == Guid.Empty)
                {
                    GenericTrace.StaticTrace(this, TraceLevels.Warning, "Binding PrinterType Guid is empty");
                    return false;
                }

                if (string.IsNullOrEmpty(_hardware))
                {
                    GenericTrace.StaticTrace(this, TraceLevels.Warning, "Hardware is empty");
                    return false;
                }

                if (string.IsNullOrEmpty(_settings))
                {
                    GenericTrace.StaticTrace(this, TraceLevels.Warning, "Settings is empty");
                    return false;
                }

                return true;
            }

            private void ParamsChanged()
            {                
                // Forwards to the owning container, whose ParamsChanged raises
                // CaliContainerChangedEvent if events are enabled; a detached binding raises
                // nothing.
                CaliContainer ccontainer = this.ParentCaliContainer;
                if (ccontainer != null)
                {
                    ccontainer.ParamsChanged();
                }
            }

            /// <summary>
            /// parse the hardware config XML for the element "SupportsWhite" (which is mandatory if white is supported)
            /// </summary>
            public bool IsWhiteSupported
            {
                get
                {
                    // An empty hardware string means no white support and is not parsed. A
                    // non-empty one must be well-formed XML, since LoadXml throws XmlException
                    // otherwise and nothing here catches it.
                    if (!string.IsNullOrEmpty(this._hardware))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(this._hardware);
                        // descendant:: evaluated from the document node finds the first
                        // SupportsWhite element at any depth.
                        XmlNode whiteNode = doc.SelectSingleNode(@"descendant::SupportsWhite");
                        if (whiteNode != null && !string.IsNullOrEmpty(whiteNode.InnerText))
                        {
                            // Only the exact, case-sensitive text "Mandatory" counts; any other
                            // text gives false.
                            if (whiteNode.InnerText == "Mandatory")
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }

            public CaliType? GetRequiredCalibrationType(IPrinterTypePool printerTypePool)
            {
                PrinterCalisetBinding pcBinding = this.GetPrinterCalisetBinding(printerTypePool);
                if (pcBinding != null)
                {
                    // When GetPrinterCalisetBinding returns null, because of a missing pool, an
                    // empty type GUID or a failed load, this method returns null instead of a
                    // calibration type.
                    return pcBinding.CurrentPrintmodeConfigurationForCaliset.GetRequiredCalibrationType();
                }
                return null;
            }

            public PrinterCalisetBinding GetPrinterCalisetBinding(IPrinterTypePool printerTypePool)
            {
                // Both type GUIDs must be set; if either is empty, every caller of this method
                // falls back to its own failure value.
                if (printerTypePool != null && this.PrinterType != Guid.Empty && this.PaperType != Guid.Empty)
                {
                    // A new PrinterCalisetBinding is created on each call, so AreChannelsSupported
                    // and GenerateCaliBindingName each rebuild it from the stored strings.
                    PrinterCalisetBinding result = printerTypePool.CreatePrinterCalisetBindingFromType(this.PrinterType);
                    if (result != null)
                    {
                        // Loads paper type, hardware and settings into the printer-specific
                        // object; if that fails, the partly filled object is dropped and null is
                        // returned.
                        if (result.SetXml(this.PaperType, this.Hardware, this.Settings))
                        {
                            return result;
                        }
                    }
                }
                return null;
            }

            public bool AreChannelsSupported(IPrinterTypePool printerTypePool, IEnumerable<IChannel> channels)
            {
                // A null channel list counts as unsupported before any pool lookup.
                if (channels == null)
                {
                    return false;
                }
                PrinterCalisetBinding pcBinding = this.GetPrinterCalisetBinding(printerTypePool);
                if (pcBinding == null)
                {
                    return false;
                }
                return pcBinding.CurrentPrintmodeConfigurationForCaliset.AreChannelsSupported(channels);
            }


            public string GenerateCaliBindingName(IPrinterTypePool printerTypePool)
            {
                PrinterCalisetBinding pcBinding = this.GetPrinterCalisetBinding(printerTypePool);
                if (pcBinding == null)
                {
                    return string.Empty;
                }
                
                // The printer-specific prefix is the starting point, and the container name and
                // version are appended below.
                string suggestedName = pcBinding.CurrentPrintmodeConfigurationForCaliset.RecommendedCaliSetPrefix();

                if (!string.IsNullOrEmpty(ParentCaliContainer.Name))
                {
                    string containerName = ParentCaliContainer.Name;

                    // Strip out the " - xxxx"
                    int separatorIndex = ParentCaliContainer.Name.LastIndexOf(string.Format(NameSeparator, string.Empty, string.Empty));
                    // LastIndexOf finds the last " - ". For container "Glossy - 2" it is at index
                    // 6, so containerName becomes "Glossy". A match at index 0 is not stripped,
                    // which keeps the name from becoming empty.
                    if (separatorIndex > 0)
                    {
                        containerName = ParentCaliContainer.Name.Substring(0, separatorIndex);
                    }

                    // The container name is appended only when neither string contains the other,
                    // ignoring case. Prefix "Matte" with container "Glossy" gives "Matte -
                    // Glossy"; prefix "Glossy HQ" with container "Glossy" stays "Glossy HQ".
                    if (!suggestedName.ToLower().Contains(containerName.ToLower()) &&
                        !containerName.ToLower().Contains(suggestedName.ToLower()))
                    {
                        suggestedName = string.Format(NameSeparator, suggestedName, containerName);
                    }
                }

                if (!string.IsNullOrEmpty(ParentCaliContainer.Version))
                {
                    // The version is appended last, so "Matte - Glossy" with version "3" becomes
                    // "Matte - Glossy - 3".
                    suggestedName = string.Format(NameSeparator, suggestedName, ParentCaliContainer.Version);
                }

                return suggestedName;
            }

            /// <summary>
            /// parse the setting string for the print mode. used to detect white calibration (closed white RGB)
            /// </summary>
            public string GetPrintModeString()
            {
                // _settings must hold well-formed XML; an empty or malformed string makes LoadXml
                // throw XmlException, and it is not caught here.
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(this._settings);
                // The path is relative to the document node, so it matches only when Settings is
                // the root element.
                XmlNode modeNode = doc.SelectSingleNode(@"Settings/PrinterSpecifics/PrintMode");
                if (modeNode != null)
                {
                    return modeNode.InnerText.ToLower(); // rgb or cmyk
                }
                return string.Empty;
            }
        }
    }
}
