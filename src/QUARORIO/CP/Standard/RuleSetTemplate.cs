/*
 * Defines a rule-set template made of global colour-difference limits plus a list of rules, and
 * stores it in XML with a CRC checksum. Each rule carries its names per culture, a type, an
 * analysis, a criterion and a list of ink-value fields. LoadTemplate and SaveTemplate hand the
 * work to XmlSerializer, which calls the IXmlSerializable methods ReadXml and WriteXml. Each text
 * value is fed into a running CRC in document order, so a read reproduces the written checksum
 * only if the elements come in the same order with the same text. After loading, callers use
 * CheckChecksum to compare the stored and recomputed values.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.Types.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Crc = QUARORIO.Tools.CRC.CRC;

namespace QUARORIO.CP.Standard
{
    /// <summary>
    /// Holds a rule name together with the culture string it belongs to. RuleOfStandard.Name
    /// compares that culture string with the thread's current UI culture.
    /// </summary>
    public class NameCulture
    {
        #region Members

        private string _name;

        private string _culture;

        #endregion

        #region Types

        #region Constructor

        public NameCulture()
        {
        }

        /// <summary>
        /// Neither argument is checked, so null name or culture values are kept as given.
        /// </summary>
        public NameCulture(string name, string culture)
        {
            _name = name;
            _culture = culture;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }


        public string Culture
        {
            get { return _culture; }
            set { _culture = value; }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// One rule of a template: its names for each culture, type, analysis, numeric criterion and
    /// the ink fields it applies to.
    /// </summary>
    public class RuleOfStandard
    {
        #region Members

        private List<NameCulture> _ruleNames;

        private RuleType _ruleType;
        private double _criteria;
        private List<PCIMultiColorIndex> _fields;

        private AnalysisType _analysis;

        #endregion

        #region Types

        #region Constructor

        /// <summary>
        /// Both lists start out empty rather than null, so ReadXml can add to RuleNames and Fields
        /// on a new instance straight away.
        /// </summary>
        public RuleOfStandard()
        {
            _fields = new List<PCIMultiColorIndex>();
            _ruleNames = new List<NameCulture>();
        }

        #endregion

        #region Properties


        public List<NameCulture> RuleNames
        {
            get { return _ruleNames; }
            set { _ruleNames = value; }
        }

        public RuleType RuleType
        {
            get { return _ruleType; }
            set { _ruleType = value; }
        }


        public double Criteria
        {
            get { return _criteria; }
            set { _criteria = value; }
        }


        public AnalysisType Analysis
        {
            get { return _analysis; }
            set { _analysis = value; }
        }

        public List<PCIMultiColorIndex> Fields
        {
            get { return _fields; }
            set { _fields = value; }
        }

        /// <summary>
        /// Resolves the name for the current UI culture, falling back to the first entry. With
        /// entries ("Rot","de-DE") and ("Red","en-US") and UI culture en-US, the first pass sets
        /// "Rot" and the second pass matches, giving "Red". Under fr-FR the result stays "Rot", and
        /// with no entries it is the empty string.
        /// </summary>
        public string Name
        {
            get
            {
                string ruleName = string.Empty;

                // Culture names are compared as exact strings, so "en" does not match an entry
                // stored as "en-US".
                string currentCulture = Thread.CurrentThread.CurrentUICulture.ToString();
                bool first = true;
                foreach (NameCulture name in _ruleNames)
                {
                    // The first entry becomes the fallback. It is set before the culture test so
                    // that a match on the first entry also ends the loop.
                    if (first)
                    {
                        first = false;
                        ruleName = name.Name;
                    }
                    if (name.Culture == currentCulture)
                    {
                        ruleName = name.Name;
                        break;
                    }
                }
                return ruleName;
            }
            set
            {
                string newName = value;
                // The setter writes only the entry for the current UI culture and leaves names for
                // other cultures unchanged.
                string currentCulture = Thread.CurrentThread.CurrentUICulture.ToString();
                
                int i = 0;
                for (; i < RuleNames.Count; i++)
                {
                    if (_ruleNames[i].Culture == currentCulture)
                    {
                        _ruleNames[i].Name = newName;
                        break;
                    }
                }
                // The index reaching Count means no entry matched, so a new name is appended for
                // the current culture. Setting a name under a new culture therefore grows the list
                // by one.
                if (i >= _ruleNames.Count)
                {
                    _ruleNames.Add(new NameCulture(newName, currentCulture));
                }
            }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// The XmlRoot name "RuleSetTemplate" is also the end-element name that ReadXml's outer loop
    /// stops on, so the two must stay in step.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("RuleSetTemplate")]
    public class RuleSetTemplate : IXmlSerializable
    {
        #region Members

        private Guid _creator = Guid.Empty;

        private string _name = string.Empty;
        
        /// <summary>
        /// Starts as an empty list that ReadXml appends to.
        /// </summary>
        private List<Guid> _wedgeID = new List<Guid>();

        [XmlElement(IsNullable = false)]
        private double? _quantile = null;


        /// <summary>
        /// These defaults stay in place for any element a file leaves out, since ReadXml assigns
        /// only the fields whose elements it finds.
        /// </summary>
        private AnalysisType _analysis = AnalysisType.dE00;
        private double _maxDeltaE = 5d;
        private double _avgDeltaE = 2.5;

        /// <summary>
        /// None also means WriteXml leaves out both spot-colour elements, and on reading they then
        /// keep these defaults.
        /// </summary>
        private AnalysisType _spotColorAnalysis = AnalysisType.None;
        private double _spotColorMaxDeltaE = 2.5;

        private List<RuleOfStandard> _ruleList = new List<RuleOfStandard>();

        #endregion

        #region Types

        #region Serializing

        /// <summary>
        /// tmpChecksum is the CRC recomputed while reading, and readChecksum is the value taken
        /// from the Checksum element. Both start at uint.MaxValue, so CheckChecksum on a new,
        /// unread instance returns true.
        /// </summary>
        private uint tmpChecksum = uint.MaxValue;
        private uint readChecksum = uint.MaxValue;

        #endregion

        #region Constructor

        public RuleSetTemplate()
        {
        }

        #endregion

        #region Properties

        public Guid Creator
        {
            get { return _creator; }
            set { _creator = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<Guid> WedgeID
        {
            get { return _wedgeID; }
            set { _wedgeID = value; }
        }

        public double? Quantile
        {
            get { return _quantile; }
            set { _quantile = value; }
        }

        public AnalysisType Analysis
        {
            get { return _analysis; }
            set { _analysis = value; }
        }

        public double MaxDeltaE
        {
            get { return _maxDeltaE; }
            set { _maxDeltaE = value; }
        }

        public double AvgDeltaE
        {
            get { return _avgDeltaE; }
            set { _avgDeltaE = value; }
        }

        public AnalysisType SpotColorAnalysis
        {
            get { return _spotColorAnalysis; }
            set { _spotColorAnalysis = value; }
        }

        public double SpotColorMaxDeltaE
        {
            get { return _spotColorMaxDeltaE; }
            set { _spotColorMaxDeltaE = value; }
        }

        public List<RuleOfStandard> RuleList
        {
            get { return _ruleList; }
            set { _ruleList = value; }
        }

        #endregion

        #region Common

        /// <summary>
        /// Deserializes a template from a file path. errorMessage is only ever set to empty. Parse
        /// errors and bad values surface as exceptions from the serializer, and the checksum is not
        /// tested here, so callers need to call CheckChecksum themselves.
        /// </summary>
        public static RuleSetTemplate LoadTemplate(string file, out string errorMessage)
        {
            errorMessage = string.Empty;
            XmlSerializer serializer = new XmlSerializer(typeof(RuleSetTemplate));

            XmlTextReader reader = new XmlTextReader(file);
            reader.Namespaces = true;
            // With DTD processing prohibited and no resolver, a document that contains a DTD
            // raises an XmlException, and no external entities are fetched.
            reader.DtdProcessing = DtdProcessing.Prohibit;
            reader.XmlResolver = null;
            // The using block disposes the reader even when Deserialize throws.
            using (reader)
            {
                return (RuleSetTemplate)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Writes this template to the file through XmlSerializer, which calls WriteXml for the
        /// element content. An existing file is overwritten. errorMessage is only ever set to
        /// empty, and I/O errors propagate as exceptions.
        /// </summary>
        public void SaveTemplate(string file, out string errorMessage)
        {
            errorMessage = string.Empty;
            XmlSerializer serializer = new XmlSerializer(typeof(RuleSetTemplate));

            using (TextWriter writer = new StreamWriter(file))
            {
                serializer.Serialize(writer, this);

                writer.Close();
            }
        }
        #endregion

        #endregion

        #region IXmlSerializable Members
        /// <summary>
        /// True when the checksum read from the file equals the CRC recomputed over the values
        /// read. The result is meaningful only after ReadXml has run on this instance.
        /// </summary>
        public bool CheckChecksum()
        {
            return (readChecksum == tmpChecksum);
        }

        /// <summary>
        /// Returning null is the usual choice for IXmlSerializable implementations, since no schema
        /// is published for this type.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Walks the document node by node. Each recognised element with content is handled by
        /// reading its text node, converting the value, adding the raw text to the CRC, and reading
        /// once more onto the end element. The loop's trailing Read then moves past that end
        /// element. Unknown nodes, whitespace and empty elements are skipped one Read at a time.
        /// Nested blocks such as Rules, Rule, RuleNames and Fields run their own loops until their
        /// own end element, so the inner Name and Analysis elements are never seen by the outer
        /// branches.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // The CRC restarts from the same uint.MaxValue seed that WriteXml uses, so the two
            // computations are comparable.
            tmpChecksum = uint.MaxValue;
            // A file without a Checksum element leaves readChecksum at 0. CheckChecksum then fails
            // unless the recomputed CRC happens to be 0.
            readChecksum = 0;

            reader.MoveToContent();
            // Stops on the template's own end element. The EOF test ends the loop on a truncated
            // document instead of spinning.
            while ((!(reader.Name == "RuleSetTemplate" && reader.NodeType == System.Xml.XmlNodeType.EndElement)) && (!reader.EOF))
            {
                if (reader.Name == "Creator" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                {
                    reader.Read();
                    // XmlConvert.ToGuid throws FormatException on text that is not a GUID, and
                    // that aborts the whole load.
                    _creator = XmlConvert.ToGuid(reader.Value);

                    // The CRC covers the raw text as read, not the converted value. So "5" and
                    // "5.0" give different checksums even though both parse to the same double.
                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                    reader.Read();
                }
                else if (reader.Name == "Name" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                {
                    reader.Read();
                    _name = reader.Value;

                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                    reader.Read();
                }
                else if (reader.Name == "WedgeIDs" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                {
                    // Entered while still on the WedgeIDs start element. Its first pass matches
                    // nothing and just advances, and the loop ends on the WedgeIDs end element.
                    while ((!(reader.Name == "WedgeIDs" && reader.NodeType == XmlNodeType.EndElement)) && (!reader.EOF))
                    {
                        if (reader.Name == "WedgeID" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                        {
                            reader.Read();
                            // IDs are appended to whatever _wedgeID already holds.
                            _wedgeID.Add(XmlConvert.ToGuid(reader.Value));
                            tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);

                            reader.Read();
                        }
                        reader.Read();
                    }
                }
                else if (reader.Name == "Analysis" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                {
                    reader.Read();
                    // Enum names are matched ignoring case, so "de00" parses. Text that names no
                    // AnalysisType member throws ArgumentException.
                    _analysis = (AnalysisType)Enum.Parse(typeof(AnalysisType), reader.Value, true);

                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                    reader.Read();
                }
                else if (reader.Name == "Max_dE" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                {
                    reader.Read();
                    _maxDeltaE = XmlConvert.ToDouble(reader.Value);

                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                    reader.Read();
                }
                else if (reader.Name == "Avg_dE" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                {
                    reader.Read();
                    _avgDeltaE = XmlConvert.ToDouble(reader.Value);

                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                    reader.Read();
                }
                else if (reader.Name == "Quantile" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                {
                    reader.Read();
                    // The mere presence of a Quantile element turns _quantile from null into a
                    // value.
                    _quantile = XmlConvert.ToDouble(reader.Value);

                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                    reader.Read();
                }
                else if (reader.Name == "SpotColor_Analysis" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                {
                    reader.Read();
                    _spotColorAnalysis = (AnalysisType)Enum.Parse(typeof(AnalysisType), reader.Value, true);

                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                    reader.Read();
                }
                else if (reader.Name == "SpotColor_Max_dE" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                {
                    reader.Read();
                    _spotColorMaxDeltaE = XmlConvert.ToDouble(reader.Value);

                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                    reader.Read();
                }
                else if (reader.Name == "Rules" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                {
                    // next rule
                    reader.Read();
                    // Reads Rule children until the Rules end element. Each Rule builds one
                    // RuleOfStandard, which is added to _ruleList only once its end element is
                    // reached.
                    while ((!(reader.Name == "Rules" && reader.NodeType == XmlNodeType.EndElement)) && (!reader.EOF))
                    {
                        if (reader.Name == "Rule" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                        {
                            RuleOfStandard rule = new RuleOfStandard();
                            reader.Read();
                            // Inside a rule, the branches for RuleNames, RuleType, Criteria,
                            // Analysis and Fields may appear in any order. The CRC still takes
                            // their text in the order they appear.
                            while ((!(reader.Name == "Rule" && reader.NodeType == XmlNodeType.EndElement)) && (!reader.EOF))
                            {
                                if (reader.Name == "RuleNames" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                {
                                    // next rulenames
                                    reader.Read();
                                    while ((!(reader.Name == "RuleNames" && reader.NodeType == XmlNodeType.EndElement)) && (!reader.EOF))
                                    {
                                        if (reader.Name == "RuleName" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                        {
                                            // Name and Culture start as empty strings, so a
                                            // RuleName that lacks one of them still adds an entry
                                            // with that part empty.
                                            NameCulture ruleNameCulture = new NameCulture(string.Empty, string.Empty);
                                            // Begins on the RuleName start element itself, so its
                                            // first pass only advances the reader.
                                            while ((!(reader.Name == "RuleName" && reader.NodeType == XmlNodeType.EndElement)) && (!reader.EOF))
                                            {
                                                if (reader.Name == "Name" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                                {
                                                    reader.Read();
                                                    ruleNameCulture.Name = reader.Value;

                                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                                    reader.Read();
                                                }
                                                else if (reader.Name == "Culture" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                                {
                                                    reader.Read();
                                                    ruleNameCulture.Culture = reader.Value;

                                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                                    reader.Read();
                                                }
                                                reader.Read();
                                            }
                                            // Every RuleName block adds an entry, including the
                                            // extra culture-less one that WriteXml can emit.
                                            rule.RuleNames.Add(ruleNameCulture);
                                        }
                                        reader.Read();
                                    }
                                }
                                else if (reader.Name == "RuleType" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                {
                                    reader.Read();
                                    rule.RuleType = (RuleType)Enum.Parse(typeof(RuleType), reader.Value, true);

                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                    reader.Read();
                                }
                                else if (reader.Name == "Criteria" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                {
                                    reader.Read();
                                    rule.Criteria = XmlConvert.ToDouble(reader.Value);

                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                    reader.Read();
                                }
                                else if (reader.Name == "Analysis" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                {
                                    reader.Read();
                                    rule.Analysis = (AnalysisType)Enum.Parse(typeof(AnalysisType), reader.Value, true);

                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                    reader.Read();
                                }
                                else if (reader.Name == "Fields" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                {
                                    // next field
                                    reader.Read();
                                    while ((!(reader.Name == "Fields" && reader.NodeType == XmlNodeType.EndElement)) && (!reader.EOF))
                                    {
                                        if (reader.Name == "Field" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                        {
                                            // channelNumber counts how many channel elements this
                                            // Field contained, and that count decides below
                                            // whether the field is kept.
                                            PCIMultiColorIndex field = new PCIMultiColorIndex();
                                            double ink = 0;
                                            int channelNumber = 0;
                                            while ((!(reader.Name == "Field" && reader.NodeType == XmlNodeType.EndElement)) && (!reader.EOF))
                                            {
                                                // Each of C, M, Y, K and Channel_5 to Channel_8 is
                                                // stored through SetInkValue and counted once. The
                                                // four extended channels are keyed by their element
                                                // names.
                                                if (reader.Name == "C" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                                {
                                                    reader.Read();
                                                    ink = XmlConvert.ToDouble(reader.Value);
                                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                                    reader.Read();

                                                    field.SetInkValue(ChannelType.Cyan, ink);
                                                    channelNumber++;
                                                }
                                                else if (reader.Name == "M" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                                {
                                                    reader.Read();
                                                    ink = XmlConvert.ToDouble(reader.Value);
                                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                                    reader.Read();

                                                    field.SetInkValue(ChannelType.Magenta, ink);
                                                    channelNumber++;
                                                }
                                                else if (reader.Name == "Y" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                                {
                                                    reader.Read();
                                                    ink = XmlConvert.ToDouble(reader.Value);
                                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                                    reader.Read();

                                                    field.SetInkValue(ChannelType.Yellow, ink);
                                                    channelNumber++;
                                                }
                                                else if (reader.Name == "K" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                                {
                                                    reader.Read();
                                                    ink = XmlConvert.ToDouble(reader.Value);
                                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                                    reader.Read();

                                                    field.SetInkValue(ChannelType.Key, ink);
                                                    channelNumber++;
                                                }
                                                else if (reader.Name == "Channel_5" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                                {
                                                    reader.Read();
                                                    ink = XmlConvert.ToDouble(reader.Value);
                                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                                    reader.Read();

                                                    field.SetInkValue(ChannelType.ExtendedChannel, "Channel_5", ink);
                                                    channelNumber++;
                                                }
                                                else if (reader.Name == "Channel_6" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                                {
                                                    reader.Read();
                                                    ink = XmlConvert.ToDouble(reader.Value);
                                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                                    reader.Read();

                                                    field.SetInkValue(ChannelType.ExtendedChannel, "Channel_6", ink);
                                                    channelNumber++;
                                                }
                                                else if (reader.Name == "Channel_7" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                                {
                                                    reader.Read();
                                                    ink = XmlConvert.ToDouble(reader.Value);
                                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                                    reader.Read();

                                                    field.SetInkValue(ChannelType.ExtendedChannel, "Channel_7", ink);
                                                    channelNumber++;
                                                }
                                                else if (reader.Name == "Channel_8" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                                                {
                                                    reader.Read();
                                                    ink = XmlConvert.ToDouble(reader.Value);
                                                    tmpChecksum = Crc.GetCRCChecksum(tmpChecksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                                    reader.Read();
                                                    

                                                    field.SetInkValue(ChannelType.ExtendedChannel, "Channel_8", ink);
                                                    channelNumber++;
                                                }
                                                // Also moves past the end element of the channel
                                                // just read, and steps over nodes that match no
                                                // branch.
                                                reader.Read();
                                            }
                                            // 4 = first 4 channels (CMYKChannels) OR Former PCI type
                                            if (channelNumber >= 4 && channelNumber <= 8)
                                            {
                                                // Fields with fewer than 4 or more than 8 channel
                                                // elements are dropped without an error. A field
                                                // with C, M, Y and K gives 4 and is kept, while one
                                                // with only C, M and Y gives 3 and is discarded.
                                                // Their text has already gone into the CRC.
                                                rule.Fields.Add(field);
                                            }
                                        }
                                            // next fields
                                        reader.Read();
                                    }
                                    
                                }
                                // Moves on to the next child of Rule. Nested blocks leave the
                                // reader on their own end element, and this Read steps past it.
                                reader.Read();
                            }
                            // The rule is added after its end element is reached, even if it ended
                            // up with no names or fields.
                            _ruleList.Add(rule);
                        }
                        // next rules
                        reader.Read();
                    }
                }
                else if (reader.Name == "Checksum" && (reader.NodeType == XmlNodeType.Element) && (!reader.IsEmptyElement))
                {
                    reader.Read();
                    // The checksum is stored as decimal text. Convert.ToUInt32 throws on anything
                    // outside the uint range, and it is not added to the CRC itself.
                    readChecksum = Convert.ToUInt32(reader.Value);
                    reader.Read();
                }

                // next Element
                reader.Read();
            }
            // Steps past the RuleSetTemplate end element, so the caller's reader is left after
            // this object's content.
            reader.Read();

        }

        /// <summary>
        /// Writes only the child elements, because XmlSerializer has already opened the root
        /// element. Each value's text goes into the running CRC in the same order it is written,
        /// and the final value is appended as the Checksum element.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Uses the same seed as ReadXml, so reading an unchanged file recomputes this same
            // value.
            uint crc = uint.MaxValue;

            string val = XmlConvert.ToString(_creator);
            writer.WriteElementString("Creator", val);
            crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

            val = _name;
            writer.WriteElementString("Name", val);
            crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);
            
            writer.WriteStartElement("WedgeIDs");
            foreach (Guid wedgeid in _wedgeID)
            {
                // Guid.ToString gives the same lower-case hyphenated form that XmlConvert.ToString
                // produces for a GUID, and ReadXml parses it back with XmlConvert.ToGuid.
                val = wedgeid.ToString();
                writer.WriteElementString("WedgeID", val);

                crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);
            }
            writer.WriteEndElement(); 

            // Quantile is written after WedgeIDs and before Analysis. ReadXml does not depend on
            // element order, but the CRC does, so the two orders must stay matched.
            if (_quantile.HasValue)
            {
                val = XmlConvert.ToString(_quantile.Value);
                writer.WriteElementString("Quantile", val);

                crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);
            }
            
            val = _analysis.ToString();
            writer.WriteElementString("Analysis", val);
            crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);
            
            val = XmlConvert.ToString(_maxDeltaE);
            writer.WriteElementString("Max_dE", val);
            crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

            val = XmlConvert.ToString(_avgDeltaE);
            writer.WriteElementString("Avg_dE", val);
            crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

            // Both spot-colour elements are written together only for an analysis other than None.
            // When they are absent, the reader keeps its None and 2.5 defaults.
            if (_spotColorAnalysis != AnalysisType.None)
            {
                val = _spotColorAnalysis.ToString();
                writer.WriteElementString("SpotColor_Analysis", val);
                crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

                val = XmlConvert.ToString(_spotColorMaxDeltaE);
                writer.WriteElementString("SpotColor_Max_dE", val);
                crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);
            }

            writer.WriteStartElement("Rules");

            foreach (RuleOfStandard rule in _ruleList)
            {
                writer.WriteStartElement("Rule");

                writer.WriteStartElement("RuleNames");
                // prevent splitting the rulename by culture into different rulenames that results in not showing it in the UI
                if (rule.RuleNames.Count == 1 && !string.IsNullOrEmpty(rule.RuleNames[0].Culture))
                {
                    writer.WriteStartElement("RuleName");

                    val = rule.RuleNames[0].Name;
                    writer.WriteElementString("Name", val);
                    crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

                    // The empty culture is written but not added to the CRC, which matches the
                    // rule applied to empty cultures in the loop below.
                    val = string.Empty;
                    writer.WriteElementString("Culture", val);
                    
                    writer.WriteEndElement();
                }
                foreach (NameCulture ruleName in rule.RuleNames)
                {
                    writer.WriteStartElement("RuleName");

                    val = ruleName.Name;
                    writer.WriteElementString("Name", val);
                    crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

                    val = ruleName.Culture;
                    writer.WriteElementString("Culture", val);
                    // An empty or null culture contributes nothing to the CRC, so a culture-less
                    // name changes the checksum only through its Name text.
                    if (!string.IsNullOrEmpty(val))
                    {
                        crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);
                    }
                    
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                
                val = rule.RuleType.ToString();
                writer.WriteElementString("RuleType", val);
                crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

                val = rule.Analysis.ToString();
                writer.WriteElementString("Analysis", val);
                crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

                val = XmlConvert.ToString(rule.Criteria);
                writer.WriteElementString("Criteria", val);
                crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

                writer.WriteStartElement("Fields");

                // C, M, Y and K are always written, so every saved field carries at least 4
                // channel elements. ReadXml needs at least 4 to keep a field.
                foreach (PCIMultiColorIndex field in rule.Fields)
                {
                    writer.WriteStartElement("Field");

                    val = XmlConvert.ToString(field.GetInkValue(ChannelType.Cyan));
                    writer.WriteElementString("C", val);
                    crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

                    val = XmlConvert.ToString(field.GetInkValue(ChannelType.Magenta));
                    writer.WriteElementString("M", val);
                    crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

                    val = XmlConvert.ToString(field.GetInkValue(ChannelType.Yellow));
                    writer.WriteElementString("Y", val);
                    crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

                    val = XmlConvert.ToString(field.GetInkValue(ChannelType.Key));
                    writer.WriteElementString("K", val);
                    crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);

                    // Writes only as many extended channels as the field reports, up to four. A
                    // field with two extra channels, for example, writes Channel_5 and Channel_6
                    // and gives 6 channel elements on reading.
                    int numberOfCustomChannels = field.GetNumberOfAdditionalMultiChannels();
                    if (numberOfCustomChannels > 0)
                    {
                        val = XmlConvert.ToString(field.GetInkValue(ChannelType.ExtendedChannel, "Channel_5"));
                        writer.WriteElementString("Channel_5", val);
                        crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);
                    }
                    if (numberOfCustomChannels > 1)
                    {
                        val = XmlConvert.ToString(field.GetInkValue(ChannelType.ExtendedChannel, "Channel_6"));
                        writer.WriteElementString("Channel_6", val);
                        crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);
                    }
                    if (numberOfCustomChannels > 2)
                    {
                        val = XmlConvert.ToString(field.GetInkValue(ChannelType.ExtendedChannel, "Channel_7"));
                        writer.WriteElementString("Channel_7", val);
                        crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);
                    }
                    if (numberOfCustomChannels > 3)
                    {
                        val = XmlConvert.ToString(field.GetInkValue(ChannelType.ExtendedChannel, "Channel_8"));
                        writer.WriteElementString("Channel_8", val);
                        crc = Crc.GetCRCChecksum(crc, val.ToCharArray(), (uint)val.Length);
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            // The checksum is written as plain decimal text after Rules, which is the form ReadXml
            // parses with Convert.ToUInt32.
            writer.WriteElementString("Checksum", crc.ToString());
            // Stores the written CRC as readChecksum on this instance, so CheckChecksum afterwards
            // compares it against tmpChecksum.
            readChecksum = crc;
        }

       
        #endregion
    }
}
