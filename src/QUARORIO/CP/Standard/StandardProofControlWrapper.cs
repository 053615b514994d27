/*
 * Holds one proof-control standard in memory and reads it from or writes it to an XML file whose
 * root element is Standard. The file covers identity, measurement conditions, delta E tolerances,
 * an optional quantile, spot-color and ISO settings, reference patches with target Lab values, and
 * evaluation rules. LoadStandard parses the file into an XmlDocument and hands the root to
 * ReadXML, which walks every node in one forward pass, fills the fields and raises flags for the
 * required elements. Both reading and saving chain a CRC over the text of most values, starting
 * from UInt32.MaxValue and following element order, so a file written by SaveStandard yields the
 * same sum when read back. ReadXML compares that sum only when asked, and pads the rule list with
 * null entries up to six, which the rule accessors then see.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Xml;

using System.Globalization;
using QUARORIO.Types.Enums;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.Tools.CRC;

namespace QUARORIO.CP.Standard
{
    /// <summary>
    /// StandardPath ties loading and saving together: LoadStandard records the path it reads, and
    /// SaveStandard writes back to that same path unless the property is changed in between.
    /// </summary>
    public class StandardProofControlWrapper
    {
        #region Const Values

        //Write Formate Culture
        private const string Standard_WriteFormat = "{0:F2}";
        private const string Standard_WriteCulture = "en-US";

        //Xml Tag name

        private const string Standard_StartElement = "Standard";
        private const string Standard_GUID = "GUID";
        private const string Standard_Name = "Name";
        private const string Standard_Description = "StandardDesc";
        private const string Standard_AdditionalDesc = "AdditionalDesc";

        //Xml Tag Name for measurement descriptions

        private const string Standard_MeasurementDesc = "MeasurementDesc";
        private const string Standard_Light = "Light";
        private const string Standard_Light_D65 = "D65";
        private const string Standard_Angle = "Angle";
        private const string Standard_Angle_TenDegrees = "tenDegrees";
        private const string Standard_Filter = "Filter";
        private const string Standard_Filter_UVCut = "UVCut";
        private const string Standard_Filter_M0 = "M0";
        private const string Standard_Filter_M1 = "M1";
        private const string Standard_Filter_M2 = "M2";
        private const string Standard_Backing = "Backing";
        private const string Standard_MeasurementDeviceCS = "MeasurementDeviceCS";
        private const string Standard_Backing_Black = "black";
        private const string Standard_Backing_Self = "self";

        //Xml Tag name for general rule

        private const string Standard_Analysis = "Analysis";
        private const string Standard_Max_dE = "Max_dE";
        private const string Standard_Avg_dE = "Avg_dE";
        private const string Standard_Quantile = "Quantile";
        /// <summary>
        /// SpotColorGeneralRule is written only as a wrapper; the reader never matches it and
        /// instead picks up the two elements inside it, because the outer loop matches names at any
        /// depth.
        /// </summary>
        private const string SpotColor_General_Rule = "SpotColorGeneralRule";
        private const string SpotColor_Analysis = "SpotColor_Analysis";
        private const string SpotColor_Max_dE = "SpotColor_Max_dE";
        private const string ISONorm_Version = "IsoNormVersion";

        /// <summary>
        /// These public defaults are not applied by the constructor, which sets dE and 1.0; of
        /// them, only the spot-color maximum is used in this class, as a field initializer.
        /// </summary>
        public const AnalysisType Standard_AnalysisType = AnalysisType.dE00;
        public const double Standard_AvgDeltaE = 2.5;
        public const double Standard_MaxDeltaE = 5.0;

        public const AnalysisType Standard_SpotColorAnalysis = AnalysisType.dE00;
        public const double Standard__SpotColorMaxDeltaE = 2.5;

        //Xml Tag Name about Patch

        private const string Standard_Patch = "Patch";
        private const string Standard_Ink = "Ink";

        /// <summary>
        /// These one-letter tags are shared by patch ink values and by the Fields of a rule.
        /// </summary>
        private const string Standard_Cyan = "C";
        private const string Standard_Magenta = "M";
        private const string Standard_Yellow = "Y";
        private const string Standard_Black = "K";

        //New Channel Tages
        private const string Standard_Channel5 = "Channel_5";
        private const string Standard_Channel6 = "Channel_6";
        private const string Standard_Channel7 = "Channel_7";
        private const string Standard_Channel8 = "Channel_8";
        private const string Standard_MultiChannel = "Channel_{0}";

        //LAB
        private const string Standard_L = "L";
        private const string Standard_a = "a";
        private const string Standard_b = "b";

        //Xml Tag Name about Rules
        private const string Standard_Rules = "Rules";
        private const string Standard_RuleName = "RuleName";
        private const string Standard_Text = "Text";
        private const string Standard_Culture = "Culture";
        private const string Standard_RuleType = "RuleType";
        private const string Standard_Criteria = "Criteria";
        private const string Standard_Fields = "Fields";

        //Xml Tag Name about Check Sum
        private const string Standard_CheckSum = "Checksum";

        public const int Standard_Quantile_Percent = 95;

        #endregion

        #region Private member

        private Guid _id;
        private string _name;
        private string _standardDesc;
        private string _additionalDesc;
        /// <summary>
        /// The file SaveStandard writes to; LoadStandard sets it even when the load then fails.
        /// </summary>
        private string _standardPath;
        private Light _light;
        private Angle _angle;
        private AnalysisType _analysis;
        /// <summary>
        /// None means no spot-color block is written on save; a load sets it only when
        /// SpotColor_Analysis is present.
        /// </summary>
        private AnalysisType _spotColorAnalysis = AnalysisType.None;
        private double _maxDeltaE; // MaxDeltaE;
        private double _avgDeltaE; //DeltaE
        private double _spotColorMaxDeltaE = Standard__SpotColorMaxDeltaE;
        /// <summary>
        /// The list reference is fixed, but entries can be null after a load, because ReadXML pads
        /// it to six.
        /// </summary>
        private readonly List<RuleOfStandard> _ruleList;
        /// <summary>
        /// The sum found in the last loaded file; SaveStandard computes a fresh sum and does not
        /// update this field.
        /// </summary>
        private uint _readChecksum;
        private StandardProofControlFilter _filter;
        private StandardProofControlBacking _backing;
        /// <summary>
        /// Counts patches accepted during the current load and is kept separately from
        /// _patches.Count.
        /// </summary>
        private int _noPatches;
        private List<PatchOfStandard> _patches;
        private DeviceTypeForMeasurementDataWrapper _msrDeviceCS;
        /// <summary>
        /// Set by a load when a Quantile element is present; it decides whether SaveStandard writes
        /// the quantile at all.
        /// </summary>
        private bool _quantileChecked;
        private double _quantile;

        /// <summary>
        /// None means no IsoNormVersion element is written on save.
        /// </summary>
        private ISONormVersionEnum _isoNormVersion = ISONormVersionEnum.None;
        #endregion

        /// <summary>
        /// Starts with D50, two-degree angle, dE analysis, 1.0 for both tolerances, non-UV filter,
        /// white backing and no patches until setters or a load replace them.
        /// </summary>
        public StandardProofControlWrapper()
        {

            _light = Light.D50;
            _angle = Angle.TwoDegrees;
            _analysis = AnalysisType.dE;
            _maxDeltaE = 1.0;
            _avgDeltaE = 1.0;
            _id = new Guid();
            _ruleList = new List<RuleOfStandard>();
            _filter = StandardProofControlFilter.NonUV;
            _backing = StandardProofControlBacking.White;
            _noPatches = 0;
			_patches = new List<PatchOfStandard>();

        }

        #region Public Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string StandardDesc
        {
            get { return _standardDesc; }
            set { _standardDesc = value; }
        }

        public string AdditionalDesc
        {
            get { return _additionalDesc; }
            set {_additionalDesc = value; }
        }

        public string StandardPath
        {
            get { return _standardPath; }
            set { _standardPath = value; }
        }

        public Light Light
        {
            get { return _light; }
            set { _light = value; }
        }

        public Angle Angle
        {
            get { return _angle; }
            set { _angle = value; }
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
            set { _avgDeltaE = value;}
        }

        /// <summary>
        /// Exposes the sum stored in the file as last loaded, whether or not the comparison against
        /// the computed sum was enforced.
        /// </summary>
        public uint ReadChecksum
        {
            get { return _readChecksum; }
        }

        public StandardProofControlFilter Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        public StandardProofControlBacking Backing
        {
            get { return _backing; }
            set{_backing = value;}
        }

        /// <summary>
        /// The setter changes only the counter; SaveStandard writes whatever is in Patches
        /// regardless of this value.
        /// </summary>
        public int NoPatches
        {
            get { return _noPatches; }
            set { _noPatches = value;}
        }

        /// <summary>
        /// Setting this to anything other than None makes SaveStandard emit the spot-color block
        /// with SpotColorMaxDeltaE.
        /// </summary>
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

        //
        // ISO New Specifications
        //
        public ISONormVersionEnum ISONormVersion
        {
            get { return _isoNormVersion; }
            set { _isoNormVersion = value; }
        }

        /// <summary>
        /// SaveStandard and SetManualPatchLab both work on the list held here, so replacing it
        /// changes what they see.
        /// </summary>
        public List<PatchOfStandard> Patches
        {
            get { return _patches; }
            set { _patches = value; }
        }

        public DeviceTypeForMeasurementDataWrapper MsrDeviceCS
        {
            get { return _msrDeviceCS; }
            set { _msrDeviceCS = value;  }
        }

        /// <summary>
        /// Must be true for Quantile to be saved; a load turns it on when a Quantile element is
        /// found.
        /// </summary>
        public bool QuantileChecked
        {
            get { return _quantileChecked; }
            set { _quantileChecked = value;}
        }

        /// <summary>
        /// A load stores the whole-number part only, e.g. "95.50" in the file gives 95.
        /// </summary>
        public double Quantile
        {
            get { return _quantile; }
            set { _quantile = value; }
        }

        #endregion

        #region rule handling
        /// <summary>
        /// Appends without checks, so null entries are accepted; SaveStandard skips null entries.
        /// </summary>
        public void AddRule(RuleOfStandard rule)
        {
            _ruleList.Add(rule);           
        }

        /// <summary>
        /// After a load this includes the null padding, so it is at least six even for a file with
        /// fewer rules.
        /// </summary>
        public int GetNoRules()
        {
            return _ruleList.Count;
        }

        public void DeleteAllRules()
        {
            _ruleList.Clear();
        }

        /// <summary>
        /// Returns false instead of throwing when the index is outside 0 to Count - 1.
        /// </summary>
        public bool DeleteRule(int index)
        {
            if (index < 0 || index >= _ruleList.Count)
            {
                return false;
            }

            _ruleList.RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Returns null both for an index out of range and for a padding slot, so a null result
        /// does not by itself mean the index was invalid.
        /// </summary>
        public RuleOfStandard GetRule(int index)
        {
            if (index < 0 || index >= _ruleList.Count)
            {
                return null;
            }

            return _ruleList[index];
        }

        /// <summary>
        /// The index must be within 0 to Count - 1, otherwise RemoveAt throws
        /// ArgumentOutOfRangeException; removing and inserting at the same index keeps the rule's
        /// position in the list.
        /// </summary>
        public void UpdateRule(int index, RuleOfStandard rule)
        {
            _ruleList.RemoveAt(index);
            _ruleList.Insert(index, rule);
        }
        #endregion

        #region Load Standard

        /// <summary>
        /// Returns false with the exception message when parsing or any value conversion inside
        /// ReadXML throws, e.g. an invalid Guid, number or enum name; returns false with an empty
        /// message when the file parses but lacks required parts; checkChk decides whether a
        /// checksum mismatch also rejects the file.
        /// </summary>
        public bool LoadStandard(string filename, out string errorMessage, bool checkChk)
        {
            // Set before loading, so even after a failed load SaveStandard would write to this
            // file.
            _standardPath = filename;
            errorMessage = string.Empty;
            try
            {
                //open xml file        
                XmlDocument doc = new XmlDocument();
                doc.Load(filename);
                XmlElement root = doc.DocumentElement;

                // ReadXML is called only from here, so its exceptions are always caught by the
                // handler below.
                return ReadXML(checkChk, root);

            }
            catch (System.Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Fields are changed as elements are met, so a load that returns false can leave the
        /// instance partly updated.
        /// </summary>
        private bool ReadXML(bool checkChk, XmlNode root)
        {
            // The node reader visits every node beneath the root in document order, which is why
            // elements are matched by name wherever they are nested and why the checksum depends
            // on element order.
            XmlNodeReader nodeReader = new XmlNodeReader(root);

            //Checksum
            UInt32 checksum = UInt32.MaxValue;

            //these are some flags for loading the file.<standard>, the first tag in the xml, must have
            //all the tags defined below, for the standard to be valid.
            bool flagStartelement = false;
            // Each flag marks a required element; AdditionalDesc, Quantile, IsoNormVersion,
            // spot-color values, MeasurementDeviceCS and rules have no flag and may be absent.
            bool flagid = false;
            bool flagname = false;
            bool flagdesc = false;
            bool flagAnalysis = false;
            bool flagMaxDeltaE = false;
            bool flagAvqDeltaE = false;
            bool flagChecksum = false;
            bool flagMeasurementDesc = false;

            // Only the patch counter is reset; patches and rules the instance already holds are
            // kept, and newly read ones are appended after them.
            _noPatches = 0;

            // Each matching branch reads the element's text node and then its end tag; the Read at
            // the top of the loop then moves to whatever follows.
            while (nodeReader.Read())
            {

                // This test stands apart from the chain below, but a node named Standard cannot
                // match any later branch, so nothing else runs for it.
                if (nodeReader.Name == Standard_StartElement && nodeReader.NodeType == XmlNodeType.Element)
                {
                    flagStartelement = true;
                }

                if (nodeReader.Name == Standard_GUID && nodeReader.NodeType == XmlNodeType.Element)
                {
                    //Read to gets the Element 
                    nodeReader.Read();

                    _id = XmlConvert.ToGuid(nodeReader.Value);
                    // The raw text is hashed rather than the parsed Guid, so the sum depends on
                    // the exact characters in the file.
                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                    flagid = true;
                    nodeReader.Read();
                }
                else if (nodeReader.Name == Standard_Name && nodeReader.NodeType == XmlNodeType.Element)
                {
                    nodeReader.Read();
                    _name = nodeReader.Value;
                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                    flagname = true;
                    nodeReader.Read();
                }
                else if (nodeReader.Name == Standard_Description && nodeReader.NodeType == XmlNodeType.Element)
                {
                    // An empty element such as <StandardDesc/> has no text node and no end tag, so
                    // reading ahead would land on the next element; continuing lets the outer loop
                    // carry on from here.
                    if (nodeReader.IsEmptyElement)
                    {
                        _standardDesc = string.Empty;
                        flagdesc = true;
                        continue;
                    }
                    nodeReader.Read();
                    // The description is not hashed, so editing it does not change the checksum.
                    _standardDesc = nodeReader.Value;
                    flagdesc = true;
                    nodeReader.Read();
                }
                else if (nodeReader.Name == Standard_AdditionalDesc && nodeReader.NodeType == XmlNodeType.Element)
                {
                    nodeReader.Read();
                    // Like the description, this text is not part of the checksum.
                    _additionalDesc = nodeReader.Value;
                    nodeReader.Read();
                }
                else if (nodeReader.Name == Standard_MeasurementDesc && nodeReader.NodeType == XmlNodeType.Element)
                {
                    bool flag_Light = false;
                    bool flag_Angle = false;
                    bool flag_Filter = false;
                    bool flag_Backing = false;

                    // Steps inside MeasurementDesc; the inner loop runs until the closing
                    // MeasurementDesc tag, and a None node type, which means the reader has run
                    // out of input, stops it early.
                    nodeReader.Read();
                    while (nodeReader.Name != Standard_MeasurementDesc || nodeReader.NodeType != XmlNodeType.EndElement)
                    {
                        if (nodeReader.NodeType == XmlNodeType.None) break;

                        if (nodeReader.Name == Standard_Light && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            // The text is hashed before conversion, matching SaveStandard, which
                            // hashes the ToString form it writes.
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            _light = LightConvert.ToEnum(nodeReader.Value);
                            flag_Light = true;
                            nodeReader.Read();
                        }
                        else if (nodeReader.Name == Standard_Angle && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            _angle = AngleConvert.ToEnum(nodeReader.Value);
                            flag_Angle = true;
                            nodeReader.Read();
                        }
                        else if (nodeReader.Name == Standard_Filter && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            StandardProofControlFilterTypeConverter filterTypeConverter = new StandardProofControlFilterTypeConverter();
                            // The converter is given no context and no culture, and its result is
                            // cast straight to the filter enum.
                            _filter = (StandardProofControlFilter)filterTypeConverter.ConvertFrom(null, null, nodeReader.Value);
                            flag_Filter = true;
                            nodeReader.Read();
                        }
                        else if (nodeReader.Name == Standard_Backing && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            StandardProofControlBackingTypeConverter backingTypeConverter = new StandardProofControlBackingTypeConverter();
                            _backing = (StandardProofControlBacking)backingTypeConverter.ConvertFrom(null, null, nodeReader.Value);
                            flag_Backing = true;
                            nodeReader.Read();
                        }
                        else if (nodeReader.Name == Standard_MeasurementDeviceCS && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            // Optional; a file without it leaves _msrDeviceCS as it was.
                            nodeReader.Read();
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            _msrDeviceCS = MeasurementDeviceCS.ToEnum(nodeReader.Value);
                            nodeReader.Read();
                        }
                        // Advances past the end tag left by a matched branch, or past any node no
                        // branch matched.
                        nodeReader.Read();
                    }
                    // The measurement description counts as present only when all four required
                    // children were found.
                    if (flag_Light && flag_Angle && flag_Filter && flag_Backing) flagMeasurementDesc = true;                    
                }
                else if (nodeReader.Name == Standard_Analysis && nodeReader.NodeType == XmlNodeType.Element)
                {
                    nodeReader.Read();
                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                    _analysis = AnalysisConvert.ToEnum(nodeReader.Value);     
                    flagAnalysis = true;
                    nodeReader.Read();
                }
                else if (nodeReader.Name == Standard_Max_dE && nodeReader.NodeType == XmlNodeType.Element)
                {
                    nodeReader.Read();
                    // XmlConvert reads the invariant form written by SaveStandard, e.g. "5.00"
                    // gives 5.0.
                    _maxDeltaE = XmlConvert.ToDouble(nodeReader.Value);
                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                    flagMaxDeltaE = true;
                    nodeReader.Read();
                }
                else if (nodeReader.Name == Standard_Quantile && nodeReader.NodeType == XmlNodeType.Element)
                {
                    nodeReader.Read();
                    _quantileChecked = true;
                    // Cast to int before storing, so "95.50" becomes 95, while the checksum below
                    // still covers the full text "95.50".
                    _quantile = (int)XmlConvert.ToDouble(nodeReader.Value);
                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                    nodeReader.Read();
                }
                else if (nodeReader.Name == ISONorm_Version && nodeReader.NodeType == XmlNodeType.Element)
                {
                    nodeReader.Read();
                    _isoNormVersion = ISONormVersionConvert.ToEnum(nodeReader.Value);
                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                    nodeReader.Read();
                }


                //
                // SpotColor 
                //
                else if (nodeReader.Name == SpotColor_Analysis && nodeReader.NodeType == XmlNodeType.Element)
                {
                    nodeReader.Read();
                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                    _spotColorAnalysis = AnalysisConvert.ToEnum(nodeReader.Value);
                    nodeReader.Read();
                }
                else if (nodeReader.Name == SpotColor_Max_dE && nodeReader.NodeType == XmlNodeType.Element)
                {
                    nodeReader.Read();
                    _spotColorMaxDeltaE = XmlConvert.ToDouble(nodeReader.Value);
                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                    nodeReader.Read();
                }

                else if (nodeReader.Name == Standard_Avg_dE && nodeReader.NodeType == XmlNodeType.Element)
                {
                    nodeReader.Read();
                    _avgDeltaE = XmlConvert.ToDouble(nodeReader.Value);
                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                    flagAvqDeltaE = true;
                    nodeReader.Read();
                }
                else if (nodeReader.Name == Standard_Patch && nodeReader.NodeType == XmlNodeType.Element)
                {
                    // flagChNumber counts channel values and flagLab counts L, a and b; both
                    // decide below whether the patch is kept.
                    int flagChNumber = 0;
                    int flagLab = 0;

                    PatchOfStandard newPatch = new PatchOfStandard();
                    nodeReader.Read();
                    // The Ink wrapper and its end tag match no branch and pass through the Read at
                    // the end of the loop.
                    while (nodeReader.Name != Standard_Patch || nodeReader.NodeType != XmlNodeType.EndElement)
                    {
                        if (nodeReader.NodeType == XmlNodeType.None) break;

                        //read Cyan ink value   
                        if (nodeReader.Name == Standard_Cyan && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            // No second Read here; the Read at the end of the loop steps past the
                            // text node, and the end tag that follows matches no branch.
                            newPatch.Ink.SetInkValue(ChannelType.Cyan, XmlConvert.ToDouble(nodeReader.Value));
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flagChNumber++;
                        }
                        //read Magenta ink value   
                        else if (nodeReader.Name == Standard_Magenta && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            newPatch.Ink.SetInkValue(ChannelType.Magenta, XmlConvert.ToDouble(nodeReader.Value));
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flagChNumber++;
                        }
                        //read Yellow ink value   
                        else if (nodeReader.Name == Standard_Yellow && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            newPatch.Ink.SetInkValue(ChannelType.Yellow, XmlConvert.ToDouble(nodeReader.Value));
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flagChNumber++;
                        }
                        //read Black ink value   
                        else if (nodeReader.Name == Standard_Black && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            newPatch.Ink.SetInkValue(ChannelType.Black, XmlConvert.ToDouble(nodeReader.Value));
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flagChNumber++;
                        }

                        //
                        // Multichannel Package
                        //

                        //read value of channel 5 ink value   
                        else if (nodeReader.Name == Standard_Channel5 && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            // Extra channels are stored under their element name, so Channel_5 to
                            // Channel_8 keep their identity inside the ink object.
                            newPatch.Ink.SetInkValue(ChannelType.MultiChannel, Standard_Channel5, XmlConvert.ToDouble(nodeReader.Value)); 
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flagChNumber++;
                        }
                        //read value of channel 6 ink value   
                        else if (nodeReader.Name == Standard_Channel6 && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            newPatch.Ink.SetInkValue(ChannelType.MultiChannel, Standard_Channel6, XmlConvert.ToDouble(nodeReader.Value));
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flagChNumber++;
                        }
                        //read value of channel 7 ink value  
                        else if (nodeReader.Name == Standard_Channel7 && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            newPatch.Ink.SetInkValue(ChannelType.MultiChannel, Standard_Channel7, XmlConvert.ToDouble(nodeReader.Value));
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flagChNumber++;
                        }
                        //read value of channel 8 ink value  
                        else if (nodeReader.Name == Standard_Channel8 && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            newPatch.Ink.SetInkValue(ChannelType.MultiChannel, Standard_Channel8, XmlConvert.ToDouble(nodeReader.Value));
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flagChNumber++;
                        }

                        //read L value
                        else if (nodeReader.Name == Standard_L && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            // Fills the patch's target colour; duplicates overwrite the value but
                            // still raise the count.
                            newPatch.Target.L = XmlConvert.ToDouble(nodeReader.Value);
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flagLab ++;
                        }
                        //read a value
                        else if (nodeReader.Name == Standard_a && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            newPatch.Target.a = XmlConvert.ToDouble(nodeReader.Value);
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flagLab++;
                        }
                        //read b value
                        else if (nodeReader.Name == Standard_b && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            newPatch.Target.b = XmlConvert.ToDouble(nodeReader.Value);
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flagLab++;
                        }

                        nodeReader.Read();
                    }

                    // C, M, Y, K plus L, a, b gives 4 and 3 and the patch is kept; CMYK with
                    // Channel_5 and Channel_6 gives 6; a patch missing b gives 2 Lab values and is
                    // dropped silently, though its values have already been hashed.
                    if (flagLab == 3 && flagChNumber >= 4 && flagChNumber <= 8)
                    {                        
                        _patches.Add(newPatch);
                        _noPatches++;
                    }
                }
                else if (nodeReader.Name == Standard_Rules && nodeReader.NodeType == XmlNodeType.Element)
                {
                    bool flag_RuleNames = false;
                    bool flag_RuleType = false;
                    bool flag_Criteria = false;
                    bool flag_Fields = false;

                    nodeReader.Read();

                    // Each Rules element builds one rule object; its names, type, criteria and
                    // fields are filled as the inner loop meets them.
                    RuleOfStandard rule = new RuleOfStandard();
                    // The rule inherits the standard-level analysis read so far, so the top-level
                    // Analysis element must come before the rules for this default to reflect the
                    // file; SaveStandard writes it in that order.
                    rule.Analysis = _analysis;

                    // Runs until the closing Rules tag; every inner branch leaves the reader where
                    // the Read at the end of this loop can move on.
                    while (nodeReader.Name != Standard_Rules || nodeReader.NodeType != XmlNodeType.EndElement)
                    {
                        if (nodeReader.NodeType == XmlNodeType.None) break;

                        //reading RuleName
                        if (nodeReader.Name == Standard_RuleName && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            // Rule names and cultures are not hashed, so renaming a rule keeps the
                            // checksum valid.
                            NameCulture names = new NameCulture();

                            // Entered while still on the RuleName start tag, which matches neither
                            // Text nor Culture, so the first Read below steps inside.
                            while (nodeReader.Name != Standard_RuleName || nodeReader.NodeType != XmlNodeType.EndElement)
                            {
                                if (nodeReader.NodeType == XmlNodeType.None) break;

                                if (nodeReader.Name == Standard_Text && nodeReader.NodeType == XmlNodeType.Element)
                                {
                                    nodeReader.Read();
                                    names.Name = nodeReader.Value;
                                    // Moves onto the closing Text tag so the following Read
                                    // reaches the next element.
                                    nodeReader.Read();      //</Text>
                                }
                                else if (nodeReader.Name == Standard_Culture && nodeReader.NodeType == XmlNodeType.Element)
                                {
                                    nodeReader.Read();
                                    // Leaves the reader on the culture text; the Read below moves
                                    // on to the closing Culture tag.
                                    names.Culture = nodeReader.Value;
                                }

                                // Stops on the closing RuleName tag so the Read in the enclosing
                                // loop steps past it.
                                if (nodeReader.Name == Standard_RuleName && nodeReader.NodeType == XmlNodeType.EndElement) break;

                                nodeReader.Read();
                            }
                            rule.RuleNames.Add(names);

                            flag_RuleNames = true;
                        }
                        else if (nodeReader.Name == Standard_RuleType && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();

                            // Rule types are read through their own XML converter, while
                            // SaveStandard writes the enum's ToString form.
                            rule.RuleType = RuleTypeConvert.XMLToEnum(nodeReader.Value);

                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flag_RuleType = true;
                            nodeReader.Read();
                        }
                        else if (nodeReader.Name == Standard_Criteria && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            rule.Criteria = XmlConvert.ToDouble(nodeReader.Value);
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flag_Criteria = true;
                            nodeReader.Read();
                        }
                        else if (nodeReader.Name == Standard_Analysis && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();
                            // Parsing ignores case and throws for an unknown name, which
                            // LoadStandard reports as a failed load.
                            rule.Analysis = (AnalysisType)Enum.Parse(typeof(AnalysisType), nodeReader.Value, true);
                            checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                            flag_Criteria = true;
                            nodeReader.Read();
                        }
                        else if (nodeReader.Name == Standard_Fields && nodeReader.NodeType == XmlNodeType.Element)
                        {
                            nodeReader.Read();

                            // Every Fields element must supply all four CMYK values; Channel_5 to
                            // Channel_8 are taken when present but are not required.
                            bool flagC = false, flagM = false, flagY = false, flagK = false;
                            PCIMultiColorIndex tempMCI = new PCIMultiColorIndex();

                            while (nodeReader.Name != Standard_Fields || nodeReader.NodeType != XmlNodeType.EndElement)
                            {
                                if (nodeReader.NodeType == XmlNodeType.None) break;

                                if (nodeReader.Name == Standard_Cyan && nodeReader.NodeType == XmlNodeType.Element)
                                {
                                    nodeReader.Read();
                                    tempMCI.SetInkValue(ChannelType.Cyan, XmlConvert.ToDouble(nodeReader.Value));
                                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                                    flagC = true;
                                    nodeReader.Read();
                                }
                                else if (nodeReader.Name == Standard_Magenta && nodeReader.NodeType == XmlNodeType.Element)
                                {
                                    nodeReader.Read();
                                    tempMCI.SetInkValue(ChannelType.Magenta, XmlConvert.ToDouble(nodeReader.Value));
                                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                                    flagM = true;
                                    nodeReader.Read();
                                }
                                else if (nodeReader.Name == Standard_Yellow && nodeReader.NodeType == XmlNodeType.Element)
                                {
                                    nodeReader.Read();
                                    tempMCI.SetInkValue(ChannelType.Yellow, XmlConvert.ToDouble(nodeReader.Value));
                                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                                    flagY = true;
                                    nodeReader.Read();
                                }
                                else if (nodeReader.Name == Standard_Black && nodeReader.NodeType == XmlNodeType.Element)
                                {
                                    nodeReader.Read();
                                    tempMCI.SetInkValue(ChannelType.Black, XmlConvert.ToDouble(nodeReader.Value));
                                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                                    flagK = true;
                                    nodeReader.Read();
                                }

                                //
                                // Multichannel Package
                                //

                                else if (nodeReader.Name == Standard_Channel5 && nodeReader.NodeType == XmlNodeType.Element)
                                {
                                    nodeReader.Read();
                                    tempMCI.SetInkValue(ChannelType.MultiChannel, Standard_Channel5, XmlConvert.ToDouble(nodeReader.Value));
                                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                                    nodeReader.Read();
                                }
                                else if (nodeReader.Name == Standard_Channel6 && nodeReader.NodeType == XmlNodeType.Element)
                                {
                                    nodeReader.Read();
                                    tempMCI.SetInkValue(ChannelType.MultiChannel, Standard_Channel6, XmlConvert.ToDouble(nodeReader.Value));
                                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                                    nodeReader.Read();
                                }
                                else if (nodeReader.Name == Standard_Channel7 && nodeReader.NodeType == XmlNodeType.Element)
                                {
                                    nodeReader.Read();
                                    tempMCI.SetInkValue(ChannelType.MultiChannel, Standard_Channel7, XmlConvert.ToDouble(nodeReader.Value));
                                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                                    nodeReader.Read();
                                }
                                else if (nodeReader.Name == Standard_Channel8 && nodeReader.NodeType == XmlNodeType.Element)
                                {
                                    nodeReader.Read();
                                    tempMCI.SetInkValue(ChannelType.MultiChannel, Standard_Channel8, XmlConvert.ToDouble(nodeReader.Value));
                                    checksum = CRC.GetCRCChecksum(checksum, nodeReader.Value.ToCharArray(), (UInt32)nodeReader.Value.Length);
                                    nodeReader.Read();
                                }

                                nodeReader.Read();
                            }
                            // A Fields element missing any of C, M, Y or K ends the rule loop at
                            // once, which leaves the rule incomplete.
                            flag_Fields = (flagC && flagM && flagY && flagK);

                            if (!flag_Fields)
                            {
                                break;
                            }
                            // A rule can hold several Fields entries; each complete one is
                            // appended in file order.
                            rule.Fields.Add(tempMCI);
                        }
                        nodeReader.Read();
                    }
                    // A complete rule is added; an incomplete one ends the whole read, and in
                    // files laid out as SaveStandard writes them the Checksum element comes after
                    // the rules, so the load then fails.
                    if (flag_RuleNames && flag_RuleType && flag_Criteria && flag_Fields)
                    {
                        AddRule(rule);
                    }
                    else
                    {
                        break;
                    }
                }

                else if (nodeReader.Name == Standard_CheckSum && nodeReader.NodeType == XmlNodeType.Element)
                {
                    nodeReader.Read();
                    // Parsed as a decimal unsigned integer; a value outside the range of UInt32
                    // throws and ends the load.
                    _readChecksum = Convert.ToUInt32(nodeReader.Value);
                    flagChecksum = true;
                    nodeReader.Read();
                }
            }

            // Required parts are checked in this order, and each failure returns false without
            // setting an error message.
            if (!flagStartelement)
            {
                return false;
            }
            if (!flagid)
            {
                return false;
            }
            if (!flagname)
            {
                return false;
            }
            if (!flagdesc)
            {
                return false;
            }
            if (!flagMeasurementDesc)
            {
                return false;
            }
            if (!flagAnalysis)
            {
                return false;
            }
            if (!flagMaxDeltaE)
            {
                return false;
            }
            if (!flagAvqDeltaE)
            {
                return false;
            }
            // At least one patch must have passed the channel and Lab count checks.
            if (_noPatches == 0)
            {
                return false;
            }
            if (!flagChecksum)
            {
                return false;
            }

            // With checkChk true any change to a hashed value, e.g. Max_dE edited from "5.00" to
            // "4.00", rejects the file; with checkChk false the mismatch is ignored, but
            // ReadChecksum still holds the stored sum.
            if (_readChecksum != checksum && checkChk)
            {
                return false;
            }

            /* Source: Analysis Rule and Result Reporting.doc 
			     * Standard must contain at least 6 Rules.
				 * Add null rules to standard wrapper. 
				*/
            while (_ruleList.Count < 6) _ruleList.Add(null);

            // By here the rule list holds at least six entries; a file with two rules yields two
            // rules followed by four null entries.
            return true;
        }

        #endregion

        #region Save Standard
        /// <summary>
        /// Overwrites the file at StandardPath and computes the checksum from the current field
        /// values; any exception, such as a null name or an unusable path, is caught and returns
        /// false with its message.
        /// </summary>
        public bool SaveStandard(out string errorMessage)
        {
            bool success = false;
            errorMessage = string.Empty;
            try
            {
                //Checksum
                UInt32 checksum = UInt32.MaxValue;
                // Used for every numeric value so the text always has a '.' decimal separator and
                // two decimals.
                CultureInfo enUsculture = new CultureInfo(Standard_WriteCulture);

                // The writer is disposed when the block ends, even if writing throws partway
                // through.
                using (XmlTextWriter writer = new XmlTextWriter(_standardPath, Encoding.UTF8))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement(Standard_StartElement);

                    // The Guid's standard text form, which XmlConvert.ToGuid accepts on read.
                    String Data = _id.ToString();
                    writer.WriteElementString(Standard_GUID, Data);
                    checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                    writer.WriteElementString(Standard_Name, _name);
                    // A null name throws here, which the catch turns into a failed save.
                    checksum = CRC.GetCRCChecksum(checksum, _name.ToCharArray(), (UInt32)_name.Length);

                    // Written but not hashed, matching the reader, which skips the description
                    // when summing.
                    writer.WriteElementString(Standard_Description, _standardDesc);

                    // Omitted when null or empty, so the saved file never contains an empty
                    // AdditionalDesc element.
                    if (!string.IsNullOrEmpty(_additionalDesc))
                    {
                        writer.WriteElementString(Standard_AdditionalDesc, _additionalDesc);
                    }

                    //Write measurement description
                    writer.WriteStartElement(Standard_MeasurementDesc);

                    // Enum values go out as their ToString text, and that same text is what gets
                    // hashed; the reader converts it back through the matching converter.
                    Data = _light.ToString();
                    writer.WriteElementString(Standard_Light, Data);
                    checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                    Data = _angle.ToString();
                    writer.WriteElementString(Standard_Angle, Data);
                    checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                    Data = _filter.ToString();
                    writer.WriteElementString(Standard_Filter, Data);
                    checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                    Data = _backing.ToString();
                    writer.WriteElementString(Standard_Backing, Data);
                    checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                    // Always written, even though the reader treats this element as optional.
                    Data = _msrDeviceCS.ToString();
                    writer.WriteElementString(Standard_MeasurementDeviceCS, Data);
                    checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                    writer.WriteEndElement();

                    Data = _analysis.ToString();
                    writer.WriteElementString(Standard_Analysis, Data);
                    checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                    // Formatted with two decimals, so 5 is written and hashed as "5.00".
                    Data = string.Format(enUsculture, Standard_WriteFormat, _maxDeltaE);
                    writer.WriteElementString(Standard_Max_dE, Data);
                    checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                    Data = string.Format(enUsculture, Standard_WriteFormat, _avgDeltaE);
                    writer.WriteElementString(Standard_Avg_dE, Data);
                    checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                    // Written with two decimals, although a later load keeps only the whole-number
                    // part.
                    if (_quantileChecked)
                    {
                        Data = string.Format(enUsculture, Standard_WriteFormat, _quantile);
                        writer.WriteElementString(Standard_Quantile, Data);
                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                    }

                    // The wrapper element is opened and closed here only; its two children are
                    // hashed in the same order the reader meets them.
                    if (_spotColorAnalysis != AnalysisType.None)
                    {
                        writer.WriteStartElement(SpotColor_General_Rule);
                        Data = _spotColorAnalysis.ToString();
                        writer.WriteElementString(SpotColor_Analysis, Data);
                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                        Data = string.Format(enUsculture, Standard_WriteFormat, _spotColorMaxDeltaE);
                        writer.WriteElementString(SpotColor_Max_dE, Data);
                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                        writer.WriteEndElement();
                    }

                    // Written after the spot-color block; the reader hashes in document order, so
                    // both sides add this value to the sum at the same point.
                    if (_isoNormVersion != ISONormVersionEnum.None)
                    {
                        Data = _isoNormVersion.ToString();
                        writer.WriteElementString(ISONorm_Version, Data);
                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                    }
                    // Writing Patch
                    foreach (PatchOfStandard patch in _patches)
                    {
                        // One Patch element per entry in _patches, whatever NoPatches holds.
                        writer.WriteStartElement(Standard_Patch);

                        // Groups the channel values; the reader ignores this wrapper and reads its
                        // children directly.
                        writer.WriteStartElement(Standard_Ink);

                        Data = string.Format(enUsculture, Standard_WriteFormat, patch.Ink.GetInkValue(ChannelType.Cyan));
                        writer.WriteElementString(Standard_Cyan, Data);
                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                        Data = string.Format(enUsculture, Standard_WriteFormat, patch.Ink.GetInkValue(ChannelType.Magenta));
                        writer.WriteElementString(Standard_Magenta, Data);
                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                        Data = string.Format(enUsculture, Standard_WriteFormat, patch.Ink.GetInkValue(ChannelType.Yellow));
                        writer.WriteElementString(Standard_Yellow, Data);
                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                        Data = string.Format(enUsculture, Standard_WriteFormat, patch.Ink.GetInkValue(ChannelType.Black));
                        writer.WriteElementString(Standard_Black, Data);
                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                        //Ad Multichannel Support
                        int noAdditionalMC = patch.Ink.GetNumberOfAdditionalMultiChannels();
                        // Extra channels are written by count in fixed order, e.g. a count of 2
                        // writes Channel_5 and Channel_6, which the reader then counts as six
                        // channel values; a count above four still writes only four.
                        if (noAdditionalMC > 0)
                        {
                            Data = string.Format(enUsculture, Standard_WriteFormat, patch.Ink.GetInkValue(ChannelType.MultiChannel, Standard_Channel5));
                            writer.WriteElementString(Standard_Channel5, Data);
                            checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                        }
                        if (noAdditionalMC > 1)
                        {
                            Data = string.Format(enUsculture, Standard_WriteFormat, patch.Ink.GetInkValue(ChannelType.MultiChannel, Standard_Channel6));
                            writer.WriteElementString(Standard_Channel6, Data);
                            checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                        }
                        if (noAdditionalMC > 2)
                        {
                            Data = string.Format(enUsculture, Standard_WriteFormat, patch.Ink.GetInkValue(ChannelType.MultiChannel, Standard_Channel7));
                            writer.WriteElementString(Standard_Channel7, Data);
                            checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                        }
                        if (noAdditionalMC > 3)
                        {
                            Data = string.Format(enUsculture, Standard_WriteFormat, patch.Ink.GetInkValue(ChannelType.MultiChannel, Standard_Channel8)); writer.WriteElementString(Standard_Channel8, Data);
                            checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                        }
                        // Closes Ink; the Lab target follows outside it but still inside Patch.
                        writer.WriteEndElement();

                        Data = string.Format(enUsculture, Standard_WriteFormat, patch.Target.L);
                        writer.WriteElementString(Standard_L, Data);
                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                        Data = string.Format(enUsculture, Standard_WriteFormat, patch.Target.a);
                        writer.WriteElementString(Standard_a, Data);
                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                        Data = string.Format(enUsculture, Standard_WriteFormat, patch.Target.b);
                        writer.WriteElementString(Standard_b, Data);
                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                        // Closes the Patch element begun at the top of this loop.
                        writer.WriteEndElement();
                    }


                    // Writing rules
                    foreach (RuleOfStandard rule in _ruleList)
                    {
                        // Null entries, such as the padding added by a load, are skipped and leave
                        // nothing in the file.
                        if (rule != null)
                        {
                            writer.WriteStartElement(Standard_Rules);

                            // When a rule has exactly one name with a culture, an extra RuleName
                            // with the same text and an empty culture is written first, so
                            // reloading gives that rule two names.
                            if ((rule.RuleNames.Count == 1) && (!string.IsNullOrEmpty(rule.RuleNames[0].Culture)))
                            {

                                writer.WriteStartElement(Standard_RuleName);

                                Data = rule.RuleNames[0].Name;
                                writer.WriteElementString(Standard_Text, Data);

                                Data = string.Empty;
                                writer.WriteElementString(Standard_Culture, Data);

                                writer.WriteEndElement();
                            }

                            // Every name is written with its culture; neither is hashed, matching
                            // the reader.
                            foreach (NameCulture temp in rule.RuleNames)
                            {
                                writer.WriteStartElement(Standard_RuleName);

                                Data = temp.Name;
                                writer.WriteElementString(Standard_Text, Data);

                                Data = temp.Culture;
                                writer.WriteElementString(Standard_Culture, Data);

                                writer.WriteEndElement();
                            }

                            // Hashed in the order the reader meets these elements: rule type,
                            // analysis, criteria, then field values.
                            Data = rule.RuleType.ToString();
                            writer.WriteElementString(Standard_RuleType, Data);
                            checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                            // Written by name, which the reader parses back case-insensitively
                            // into the rule's analysis.
                            Data = rule.Analysis.ToString();
                            writer.WriteElementString(Standard_Analysis, Data);
                            checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);

                            Data = string.Format(enUsculture, Standard_WriteFormat, rule.Criteria);
                            writer.WriteElementString(Standard_Criteria, Data);
                            checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                            // One Fields element per entry, each holding its channel values in the
                            // order they are stored.
                            foreach (PCIMultiColorIndex mci in rule.Fields)
                            {
                                writer.WriteStartElement(Standard_Fields);

                                // The element name for an extra channel comes from its stored
                                // name; the reader recognises Channel_5 to Channel_8.
                                foreach (ColorVal cVal in mci.InkValues)
                                {
                                    if (cVal.ChType == ChannelType.Cyan)
                                    {
                                        Data = string.Format(enUsculture, Standard_WriteFormat, mci.GetInkValue(ChannelType.Cyan));
                                        writer.WriteElementString(Standard_Cyan, Data);
                                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                                    }
                                    else if (cVal.ChType == ChannelType.Magenta)
                                    {
                                        Data = string.Format(enUsculture, Standard_WriteFormat, mci.GetInkValue(ChannelType.Magenta));
                                        writer.WriteElementString(Standard_Magenta, Data);
                                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                                    }
                                    else if (cVal.ChType == ChannelType.Yellow)
                                    {
                                        Data = string.Format(enUsculture, Standard_WriteFormat, mci.GetInkValue(ChannelType.Yellow));
                                        writer.WriteElementString(Standard_Yellow, Data);
                                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                                    }
                                    else if (cVal.ChType == ChannelType.Black)
                                    {
                                        Data = string.Format(enUsculture, Standard_WriteFormat, mci.GetInkValue(ChannelType.Black));
                                        writer.WriteElementString(Standard_Black, Data);
                                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                                    }
                                    else if (cVal.ChType == ChannelType.MultiChannel)
                                    {
                                        Data = string.Format(enUsculture, Standard_WriteFormat, mci.GetInkValue(ChannelType.MultiChannel, cVal.SpotcolorName));
                                        writer.WriteElementString(cVal.SpotcolorName, Data);
                                        checksum = CRC.GetCRCChecksum(checksum, Data.ToCharArray(), (UInt32)Data.Length);
                                    }
                                }
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                    }

                    // Written last and not part of its own sum; the reader needs it to be present
                    // for the load to succeed.
                    writer.WriteElementString(Standard_CheckSum, checksum.ToString());
                    writer.WriteEndElement();

                    writer.WriteEndDocument();
                    writer.Flush();
                    // Closing inside the using block completes the file before success is set;
                    // Dispose at the end of the block runs again afterwards.
                    writer.Close();
                    // Reached only when every write succeeded, since any exception skips straight
                    // to the catch.
                    success = true;
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            // False here means an exception occurred, and errorMessage carries its text.
            return success;
        }
        #endregion


        /// <summary>
        /// The index must be within Patches, otherwise the list indexer throws
        /// ArgumentOutOfRangeException; the new Lab enters the checksum only when SaveStandard next
        /// runs.
        /// </summary>
        public void SetManualPatchLab(int patchIndex, Lab lab)
        {
            _patches[patchIndex].ChangeTargetLab(lab);
        }
    }
}
