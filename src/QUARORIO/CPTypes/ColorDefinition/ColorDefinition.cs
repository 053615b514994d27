/*
 * Models one ink or channel of a color setup: its channel kind, display name, process or spot
 * values, Lab target, blending settings, XPath nodes and spot color database details, and carries
 * it between XML, copies and sorted lists. Stored XML goes through the static Convert first, which
 * tags each element with the concrete class to load and, when white-process channels appear,
 * applies an XSLT from resources. Setting ChannelColor fills default values and names for CMYK and
 * RGB channels and clears the Lab target, so constructors and copies assign it before the fields
 * that should override those defaults. IsDifferent compares content field by field, while
 * CompareTo, IsEqual and the < and > operators only order by channel kind and, between spot
 * channels, by print order. CutColorDefinition extends it with cut settings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BasicTools;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.Properties;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Xml;
using QUARORIO.ColorDomain;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.ColorDefinition
{
    /// <summary>
    /// Marked for runtime serialization; the XML form is shaped by the member attributes below,
    /// with the value list carried by ColorsSerialize rather than ColorVal.
    /// </summary>
    [Serializable]
    public class ColorDefinition : SyncItemBase, ICloneable, IColorDefinitionAdmin, IComparable
    {
        /// <summary>
        /// Fixed labels that SetName assigns to the color name for each channel kind; they are
        /// plain English text, not resources.
        /// </summary>
        private const string A_STR = "a";
        private const string B_STR = "b";
        private const string BLACK_STR = "Black";
        private const string BLACK_TRANS_STR = "Black transparency";
        private const string BLUE_STR = "Blue";
        private const string CYAN_STR = "Cyan";
        private const string CYAN_TRANS_STR = "Cyan transparency";
        private const string GRAY_STR = "Gray";
        private const string GREEN_STR = "Green";
        private const string L_STR = "L";
        private const string MAGENTA_STR = "Magenta";
        private const string MAGENTA_TRANS_STR = "Magenta transparency";
        private const string MASK_STR = "Mask";
        private const string RED_STR = "Red";
        private const string SPOT_STR = "Spot";
        private const string SPOT_TRANS_STR = "Spot transparency";
        private const string TRANS_STR = "Transparency";
        private const string UNKNOWN_STR = "Unknown";
        private const string WHITE_STR = "White";
        private const string WHITE_INV_STR = "White inverted";
        private const string YELLOW_STR = "Yellow";
        private const string YELLOW_TRANS_STR = "Yellow transparency";
        private const string WHITE_PROCESS_STR = "White process";

        /// <summary>
        /// Not considered by IsDifferent; Reset clears it and the copy constructor takes it from
        /// the source.
        /// </summary>
        private bool _foundInDB;
        private string _gradation;
        protected ChannelType _color;
        protected colorType _colorType;
        protected string _colorName;
        protected SpotCombineType _combineType;
        protected double _opacity;
        protected bool _withColorProfile;
        protected bool _withPrinterCalibration;
        /// <summary>
        /// Per-channel values, null after the parameterless constructor; the process kinds fill it
        /// with four CMYK entries using 100 as full strength, or three RGB entries using 255.
        /// </summary>
        private IList<ColorVal> _colorVal;
        /// <summary>
        /// When null, GetTargetLab derives a Lab from the CMYK values instead; the ChannelColor
        /// setter resets it to null on every change of kind.
        /// </summary>
        protected Lab _targetLab;
        private string _dotGainNode;

        private string _spotColorDbSetUIName;
        private string _spotColorDbSetName;
        private string _spotColorDbPath;
        private SpotDbType _spotColorDbType;
        private string _spotColorGamut;
        private Guid _spotColorDetailID;
        private string _valueNode;

        /// <summary>
        /// The initializer -1 is overwritten with -1024 by the parameterless constructor, which
        /// every other constructor chains to, so -1024 is the value until PrintOrder is set.
        /// </summary>
        private int _printOrder = -1;
        private DeviceType _deviceType = DeviceType.UNKNOWN;
        private StandardProofControlFilter _preferredFilter;
        private bool _isPreferredFilterUnsupported;
        private bool _isSpotColorOptimized;


        /// <summary>
        /// Entry point for stored XML text: first adds assembly and type attributes to each
        /// ColorDefinition element, then runs the white-process stylesheet on the result; a null
        /// xml throws when Contains is called on it.
        /// </summary>
        public static string Convert(string xml)
        {
            return ConvertWhiteProcess(ColorDefinition.ConvertColorDefinition(xml));
        }

        private static string ConvertColorDefinition(string xml)
        {
            string transformed = xml;
            // Text that already carries an assembly attribute is taken as converted and returned
            // unchanged, which keeps a second call from adding the attributes twice.
            if (xml.Contains("<ColorDefinition assembly"))
            {
                return transformed;
            }
            // The xsi:type attributes are removed because the class to load is named by the type
            // attribute added below instead.
            transformed = xml.Replace("xsi:type=\"CutColorDefinition\"", string.Empty);
            transformed = transformed.Replace("xsi:type=\"ColorDefinition\"", string.Empty);
            // Splitting on the tag start leaves entry 0 as the text before the first element and
            // each later entry as an element body without its opening characters, which the loop
            // puts back.
            string[] entries = transformed.Split(new string[] { "<ColorDefinition" }, StringSplitOptions.None);
            transformed = string.Empty;
            for (int i = 0; i < entries.Length; i++)
            {
                if (i == 0)
                {
                    transformed += entries[i];
                }
                else
                {
                    // An empty or absent CutDescription marks a plain definition; a CutDescription
                    // with content selects CutColorDefinition.
                    if(entries[i].Contains("<CutDescription/>") || !entries[i].Contains("<CutDescription"))
                    {
                        // Example: "<ColorDefinition><ColorName>Cyan</ColorName>" becomes
                        // "<ColorDefinition assembly="CPTypes"
                        // type="QUARORIO.CPTypes.ColorDefinition.ColorDefinition"><ColorName>Cyan</ColorName>".
                        // Removing xsi:type leaves blanks behind, so no separator is needed after
                        // the type here.
                        entries[i] = "<ColorDefinition assembly=\"CPTypes\" type=\"QUARORIO.CPTypes.ColorDefinition.ColorDefinition\"" + entries[i];
                    }
                    else
                    {
                        // Here a space follows the type attribute, separating it from whatever the
                        // element body begins with.
                        entries[i] = "<ColorDefinition assembly=\"CPTypes\" type=\"QUARORIO.CPTypes.ColorDefinition.CutColorDefinition\" " + entries[i];
                    }
                    // Entries are joined back in their original order, so only the opening tags
                    // change.
                    transformed += entries[i];
                }
            }
                                                     
            return transformed;
        }

        /// <summary>
        /// Runs the compiled stylesheet only when the text mentions ch_white_process; text without
        /// that marker is returned as is and skips the XSLT.
        /// </summary>
        private static string ConvertWhiteProcess(string xml)
        {
            if (xml.Contains("ch_white_process"))
            {
                return ColorDefinitionXmlProcessor.TransformOnLoad(xml);
            }
            return xml;
        }

        #region Constructor
        /// <summary>
        /// Sets the defaults every other constructor starts from: an Unknown channel with no values
        /// and no Lab target, additive combine type, zero opacity, printer calibration on and color
        /// profile off. Because the kind is Unknown here, a later ChannelColor assignment of any
        /// other kind counts as a change and runs the setter's defaults.
        /// </summary>
        public ColorDefinition()
        {
            this._colorType = colorType.fromDB;
            this._color = ChannelType.Unknown;
            this._colorName = "";
            this._combineType = SpotCombineType.ctAdd;
            this._opacity = 0;
            this._withColorProfile = false;
            this._withPrinterCalibration = true;
            this._colorVal = null;
            this._targetLab = null;
            this._valueNode = String.Empty;
            this._printOrder = -1024;
            this._gradation = "";
            this._foundInDB = false;
            this._dotGainNode = string.Empty;
            this._spotColorDetailID = Guid.Empty;
        }

        /// <summary>
        /// Builds a definition for one channel kind. Example: Magenta gives colorType process,
        /// values C0 M100 Y0 K0 and the name Magenta, while Gray gives a single Black 100 entry and
        /// keeps colorType fromDB.
        /// </summary>
        public ColorDefinition(ChannelType chColor, int printOrder)
            : this()
        {
            ChannelColor = chColor;
            // The setter above has already filled values for CMYK and RGB kinds; this fresh list
            // drops those, so the switch below leaves one set of entries, not two.
            this._colorVal = new List<ColorVal>();
            switch (chColor)
            {
                case ChannelType.Cyan:
                    this._colorType = colorType.process;
                    _colorVal.Add(new ColorVal(ChannelType.Cyan, 100));
                    _colorVal.Add(new ColorVal(ChannelType.Magenta, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Yellow, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Black, 0));
                    break;
                case ChannelType.Magenta:
                    this._colorType = colorType.process;
                    _colorVal.Add(new ColorVal(ChannelType.Cyan, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Magenta, 100));
                    _colorVal.Add(new ColorVal(ChannelType.Yellow, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Black, 0));
                    break;
                case ChannelType.Yellow:
                    this._colorType = colorType.process;
                    _colorVal.Add(new ColorVal(ChannelType.Cyan, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Magenta, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Yellow, 100));
                    _colorVal.Add(new ColorVal(ChannelType.Black, 0));
                    break;
                case ChannelType.Black:
                    this._colorType = colorType.process;
                    _colorVal.Add(new ColorVal(ChannelType.Cyan, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Magenta, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Yellow, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Black, 100));
                    break;
                case ChannelType.Gray:
                    _colorVal.Add(new ColorVal(ChannelType.Black, 100));
                    break;
                case ChannelType.Red:
                    this._colorType = colorType.process;
                    _colorVal.Add(new ColorVal(ChannelType.Red, 255));
                    _colorVal.Add(new ColorVal(ChannelType.Green, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Blue, 0));
                    break;
                case ChannelType.Green:
                    this._colorType = colorType.process;
                    _colorVal.Add(new ColorVal(ChannelType.Red, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Green, 255));
                    _colorVal.Add(new ColorVal(ChannelType.Blue, 0));
                    break;
                case ChannelType.Blue:
                    this._colorType = colorType.process;
                    _colorVal.Add(new ColorVal(ChannelType.Red, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Green, 0));
                    _colorVal.Add(new ColorVal(ChannelType.Blue, 255));
                    break;
                case ChannelType.White:
//Named Colors && White Inverted: color values will be updated later
                    break;
                case ChannelType.Spot:
//Spot: color values will be updated later
                    break;
                // SpotTransparency, Mask and Transparency, like White and Spot, keep an empty
                // value list, as do kinds not listed in the switch.
                case ChannelType.SpotTransparency:
                    break;
                case ChannelType.Mask:
                    break;
                case ChannelType.Transparency:
                    break;
                }
            // Sets the fixed name for the kind, or an empty name for kinds SetName does not list,
            // such as White.
            SetName();
        }

        /// <summary>
        /// Copies another definition through the interface. Order matters: ChannelColor is assigned
        /// first because its setter can overwrite colorType, values and name and clears the Lab
        /// target when the kind changes; the later assignments of ColorType, ColorName, the values
        /// and TargetLab then replace whatever it produced.
        /// </summary>
        public ColorDefinition(IColorDefinitionAdmin source)
            : this()
        {
            this._foundInDB = source.FoundInDB;
            this.ChannelColor = source.ChannelColor;
            this.ColorType = source.ColorType;
            this.ColorName = source.ColorName;
            this.CombineType = source.CombineType;
            this.Opacity = source.Opacity;
            this.WithColorProfile = source.WithColorProfile;
            this.WithPrinterCalibration = source.WithPrinterCalibration;
            this.SpotColorDetailID = source.SpotColorDetailID;
            this.PreferredFilter = source.PreferredFilter;
            this.IsPreferredFilterUnsupported = source.IsPreferredFilterUnsupported;
            // Each value is copied through its Clone method into a new list; a null source list
            // gives an empty list, not null.
            this._colorVal = new List<ColorVal>();
            if (source.ColorVal != null)
            {
                foreach (ColorVal col in source.ColorVal)
                {
                    this._colorVal.Add(col.Clone() as ColorVal);
                }
            }
            this.TargetLab = source.TargetLab;
            this.ValueNode = source.ValueNode;
            this.PrintOrder = source.PrintOrder;
            this.DotGainNode = source.DotGainNode;
            ChannelDefinitionHelper.FillSpotColorInfo(this, source);
            this.SpotColorGamut = source.SpotColorGamut;
            this.DeviceType = source.DeviceType;
            // IsMultiICC reads the name copied above; a Multi ICC name drops the gradation, any
            // other name keeps the source's.
            if(IsMultiICC)
            {
                Gradation = string.Empty;
            }
            else
            {
                Gradation = source.Gradation;
            }
        }
        #endregion

        #region Properties
        public bool FoundInDB
        {
            get
            {
                return this._foundInDB;
            }
            set
            {
                this._foundInDB = value;
            }
        }

        /// <summary>
        /// Cleared by the copy constructor when the name is a Multi ICC name, and emptied by Reset.
        /// </summary>
        public string Gradation
        {
            get
            {
                return this._gradation;
            }
            set
            {
                this._gradation = value;
            }
        }
        /// <summary>
        /// Freely settable, but the ChannelColor setter and the kind constructor overwrite it with
        /// process for CMYK and RGB kinds.
        /// </summary>
        public colorType ColorType
        {
            get
            {
                return this._colorType;
            }
            set
            {
                this._colorType = value;
            }
        }
        /// <summary>
        /// Only a real change of kind runs this logic; assigning the same kind keeps values, name
        /// and Lab target. CMYK kinds get a 100 entry for their own channel and zero for the other
        /// three, RGB kinds a 255 entry and two zeros, and all of them get colorType process and
        /// their fixed name. Every other kind only clears the Lab target and keeps the current
        /// values, type and name.
        /// </summary>
        public ChannelType ChannelColor
        {
            get
            {
                return this._color;
            }
            set
            {
                if (this._color != value)
                {
                    this._color = value;
                    this._targetLab = null;
                    if (this._color == ChannelType.Cyan)
                    {
                        this._colorType = colorType.process;
                        this._colorVal = new List<ColorVal>();
                        _colorVal.Add(new ColorVal(ChannelType.Cyan, 100)); 
                        _colorVal.Add(new ColorVal(ChannelType.Magenta, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Yellow, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Black, 0));
                        SetName();
                    }
                    else if (this._color == ChannelType.Magenta)
                    {
                        this._colorType = colorType.process;
                        this._colorVal = new List<ColorVal>();
                        _colorVal.Add(new ColorVal(ChannelType.Cyan, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Magenta, 100));
                        _colorVal.Add(new ColorVal(ChannelType.Yellow, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Black, 0));
                        SetName();
                    }
                    else if (this._color == ChannelType.Yellow)
                    {
                        this._colorType = colorType.process;
                        this._colorVal = new List<ColorVal>();
                        _colorVal.Add(new ColorVal(ChannelType.Cyan, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Magenta, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Yellow, 100));
                        _colorVal.Add(new ColorVal(ChannelType.Black, 0));
                        SetName();
                    }
                    else if (this._color == ChannelType.Black)
                    {
                        this._colorType = colorType.process;
                        this._colorVal = new List<ColorVal>();
                        _colorVal.Add(new ColorVal(ChannelType.Cyan, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Magenta, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Yellow, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Black, 100));
                        SetName();
                    }
                    else if (this._color == ChannelType.Red)
                    {
                        this._colorType = colorType.process;
                        this._colorVal = new List<ColorVal>();
                        _colorVal.Add(new ColorVal(ChannelType.Red, 255));
                        _colorVal.Add(new ColorVal(ChannelType.Green, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Blue, 0));
                        SetName();
                    }
                    else if (this._color == ChannelType.Green)
                    {
                        this._colorType = colorType.process;
                        this._colorVal = new List<ColorVal>();
                        _colorVal.Add(new ColorVal(ChannelType.Red, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Green, 255));
                        _colorVal.Add(new ColorVal(ChannelType.Blue, 0));
                        SetName();
                    }
                    else if (this._color == ChannelType.Blue)
                    {
                        this._colorType = colorType.process;
                        this._colorVal = new List<ColorVal>();
                        _colorVal.Add(new ColorVal(ChannelType.Red, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Green, 0));
                        _colorVal.Add(new ColorVal(ChannelType.Blue, 255));
                        SetName();
                    }
                    else if (this._color == ChannelType.White)
                    {
                        //Named Colors affected, white values will be updated later
                    }
                    else if (this._color == ChannelType.Spot)
                    {
                        //Spot, white values will be updated later
                    }
                    else if (this._color == ChannelType.SpotTransparency)
                    {
                        //SpotTransparency
                    }
                    else if (this._color == ChannelType.Mask)
                    {
                        //Mask
                    }
                    else if (this._color == ChannelType.Transparency)
                    {
                        //Transparency
                    }
                }
            }
        }

        [XmlIgnore]
        public string ChannelTypeString
        {
            get
            {
                // Computed from the channel kind and excluded from XML, so it needs no setter.
                return _color.ToString();
            }
        }

        public string ColorName
        {
            get
            {
                return this._colorName;
            }
            set
            {
                // A null value throws at the Contains check below. Each doubled pair of the Multi
                // ICC prefix is collapsed, so "Multi ICC: Multi ICC: Press" is stored as "Multi
                // ICC: Press".
                this._colorName = value;

                //fix Multi ICC names
                if(this._colorName.Contains("Multi ICC: Multi ICC: "))
                {
                    this._colorName = this._colorName.Replace("Multi ICC: Multi ICC: ", "Multi ICC: ");
                }
            }
        }

        /// <summary>
        /// Splits the name at its first two spaces into at most three parts; when the first two are
        /// "Multi" and "ICC:", the rest is returned. Example: "Multi ICC: Press A" gives "Press A",
        /// while "Multi ICC:" alone has only two parts and gives an empty string, as does any other
        /// name.
        /// </summary>
        public string MultiICCName
        {
            get
            {
                char[] token = { ' ' };
                string[] arrResult = this._colorName.Split(token, 3);
                if (arrResult.Length == 3)
                {
                    if(arrResult[0] + " " +arrResult[1] == "Multi ICC: ".Trim())
                    {
                        return arrResult[2];
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same three-part test as MultiICCName, so it is true whenever a third part
        /// exists, even an empty one, as for "Multi ICC: " with a trailing space.
        /// </summary>
        public bool IsMultiICC
        {
            get
            {
                char[] token = { ' ' };
                string[] arrResult = this._colorName.Split(token, 3);
                
                if (arrResult.Length == 3)
                {
                    if (arrResult[0] + " " + arrResult[1] == "Multi ICC: ".Trim())
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public SpotCombineType CombineType
        {
            get
            {
                return this._combineType;
            }
            set
            {
                this._combineType = value;
            }
        }

        public double Opacity
        {
            get
            {
                return this._opacity;
            }
            set
            {
                this._opacity = value;
            }
        }

        public bool WithColorProfile
        {
            get
            {
                return this._withColorProfile;
            }
            set
            {
                this._withColorProfile = value;
            }
        }

        public bool WithPrinterCalibration
        {
            get
            {
                return this._withPrinterCalibration;
            }
            set
            {
                this._withPrinterCalibration = value;
            }
        }

        /// <summary>
        /// Excluded from XML because XmlSerializer cannot handle an interface-typed member; the
        /// list travels through ColorsSerialize instead. The setter keeps the given list itself, so
        /// a caller holding it sees later changes such as Reset clearing it.
        /// </summary>
        [XmlIgnore]
        [SyncParentIgnore]
        public IList<ColorVal> ColorVal
        {
            get
            {
                return this._colorVal;
            }
            set
            {
                this._colorVal = value;
            }
        }

        /// <summary>
        /// Serialized as the Colors element. The getter wraps the current list in a new serializer
        /// object on each call, and the setter adopts the Node list of the deserialized wrapper, so
        /// a null wrapper throws.
        /// </summary>
        [XmlElement("Colors")]
        [SyncParentIgnore]
        public CollectionInterfaceSerializer<IList<ColorVal>, ColorVal> ColorsSerialize
        {
            get
            {
                return new CollectionInterfaceSerializer<IList<ColorVal>, ColorVal>(this._colorVal);
            }
            set
            {
                this._colorVal = value.Node;
            }
        }

        /// <summary>
        /// Excluded from XML, so a deserialized definition keeps UNKNOWN until set; the copy
        /// constructor does copy it.
        /// </summary>
        [XmlIgnore]
        public DeviceType DeviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }

        public StandardProofControlFilter PreferredFilter
        {
            get
            {
                return _preferredFilter;
            }
            set
            {
                _preferredFilter = value;
            }
        }

        public bool IsPreferredFilterUnsupported
        {
            get
            {
                return _isPreferredFilterUnsupported;
            }
            set
            {
                _isPreferredFilterUnsupported = value;
            }
        }

        /// <summary>
        /// Returns the stored target when one is set. Otherwise converts the first Cyan, Magenta,
        /// Yellow and Black values through ColorTool.CMYK2Lab into a new Lab on each call without
        /// storing it, so TargetLab stays null; definitions lacking any of the four, such as RGB
        /// ones, get null. Example: a Cyan definition converts C100 M0 Y0 K0.
        /// </summary>
        public Lab GetTargetLab()
        {
            if (this._targetLab == null)
            {
                CMYK cmykVal = GetCMYK();
                if (cmykVal != null)
                {
                    double lab_L, labA, labB;
                    ColorTool.CMYK2Lab(cmykVal.c, cmykVal.m, cmykVal.y, cmykVal.k, out lab_L, out labA, out labB);
                    return new Lab(lab_L, labA, labB);
                }
            }
            return this._targetLab;
        }

        /// <summary>
        /// Raw stored target, null when none was set; unlike GetTargetLab it never derives one.
        /// </summary>
        public Lab TargetLab
        {
            get
            {
                return this._targetLab;
            }
            set
            {
                this._targetLab = value;
            }
        }

        /// <summary>
        /// XPATH where the XML value for this Color can be found
        /// </summary>
        public string ValueNode
        {
            get
            {
                return this._valueNode;
            }
            set
            {
                this._valueNode = value;
            }
        }

        /// <summary>
        /// the number of time this spot color is printed on the paper. Reference - the process cyan - should have value of 0.
        /// </summary>
        public int PrintOrder
        {
            get
            {
                return this._printOrder;
            }
            // Besides the channel kind, the only value the ordering operators read, and only
            // between two Spot definitions; IsDifferent ignores it.
            set
            {
                this._printOrder = value;
            }
        }

        /// <summary>
        /// XPATH where the XML value for this color dot gain can be found
        /// </summary>
        public string DotGainNode
        {
            get
            {
                return this._dotGainNode;
            }
            set
            {
                this._dotGainNode = value;
            }
        }

        [XmlElement("SpotColorDbSetUIName")]
        public string SpotColorDbSetUIName
        {
            get
            {
                return this._spotColorDbSetUIName;
            }
            set
            {
                this._spotColorDbSetUIName = value;
            }
        }

        [XmlElement("SpotColorDbSetName")]
        public string SpotColorDbSetName
        {
            get
            {
                return this._spotColorDbSetName;
            }
            set
            {
                this._spotColorDbSetName = value;
            }
        }

        [XmlElement("SpotColorDbPath")]
        public string SpotColorDbPath
        {
            get
            {
                return this._spotColorDbPath;
            }
            set
            {
                this._spotColorDbPath = value;
            }
        }

        public SpotDbType SpotColorDbType
        {
            get
            {
                return this._spotColorDbType;
            }
            set
            {
                this._spotColorDbType = value;
            }
        }

        [XmlElement("SpotColorDetailID")]
        public Guid SpotColorDetailID 
        { 
            get
            {
                return this._spotColorDetailID;
            }
            set
            {
                this._spotColorDetailID = value;
            }
        }
        
        /// <summary>
        /// IsNullable makes a null gamut appear as an element marked nil instead of being left out
        /// of the XML.
        /// </summary>
        [XmlElement("SpotColorGamut", IsNullable = true)]
        public string SpotColorGamut
        {
            get
            {
                return _spotColorGamut;
            }
            set
            {
                _spotColorGamut = value;
            }
        }

        /// <summary>
        /// Excluded from XML and settable only from inside this assembly.
        /// </summary>
        [XmlIgnore]
        public bool IsSpotColorOptimized
        {
            get
            {
                return _isSpotColorOptimized;
            }
            internal set
            {
                _isSpotColorOptimized = value;
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Reports whether any compared field differs, returning at the first difference. Values
        /// are compared by position, so the same entries in another order count as different, and
        /// doubles are compared exactly. PrintOrder, FoundInDB, SpotColorDbSetUIName,
        /// SpotColorGamut, DeviceType, the filter settings and IsSpotColorOptimized are not
        /// compared. A null argument throws.
        /// </summary>
        public bool IsDifferent(ColorDefinition colDef)
        {
            // Both lists null counts as equal; only this side having a list is a difference.
            if (colDef.ColorVal == null)
            {
                if (this.ColorVal != null)
                {
                    return true;
                }
            }
            else if (ColorValsDiffer(colDef.ColorVal, this.ColorVal))
            {
                return true;
            }
            if (colDef.ChannelColor != this.ChannelColor)
            {
                return true;
            }
            if (colDef.ColorName != this.ColorName)
            {
                return true;
            }
            if (colDef.ColorType != this.ColorType)
            {
                return true;
            }
            if (colDef.CombineType != this.CombineType)
            {
                return true;
            }
            if (colDef.Opacity != this.Opacity)
            {
                return true;
            }
            // Lab targets are compared as stored, not through GetTargetLab, so a stored target
            // equal to the derived one still differs from a null one.
            if (colDef.TargetLab == null)
            {
                if (this.TargetLab != null)
                {
                    return true;
                }
            }
            else
            {
                if (this.TargetLab == null)
                {
                    return true;
                }
                if (colDef.TargetLab.L != this.TargetLab.L)
                {
                    return true;
                }
                if (colDef.TargetLab.a != this.TargetLab.a)
                {
                    return true;
                }
                if (colDef.TargetLab.b != this.TargetLab.b)
                {
                    return true;
                }
            }
            if (colDef.ValueNode != this.ValueNode)
            {
                return true;
            }
            if (colDef.WithColorProfile != this.WithColorProfile)
            {
                return true;
            }
            if (colDef.WithPrinterCalibration != this.WithPrinterCalibration)
            {
                return true;
            }
            if (colDef.Gradation != this.Gradation)
            {
                return true;
            }
            if (colDef.DotGainNode != this.DotGainNode)
            {
                return true;
            }
            if (colDef.SpotColorDbPath != this.SpotColorDbPath)
            {
                return true;
            }
            if (colDef.SpotColorDbSetName != this.SpotColorDbSetName)
            {
                return true;
            }
            if (colDef.SpotColorDbType != this.SpotColorDbType)
            {
                return true;
            }
            if (colDef.SpotColorDetailID != this.SpotColorDetailID)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns settings to defaults for reuse, but keeps channel kind, name, print order, dot
        /// gain node, spot database type, gamut, device type and filter settings. The combine type
        /// becomes Undefined, not the constructor's ctAdd, and the value list is emptied in place
        /// rather than replaced, so any other holder of the same list sees it cleared.
        /// </summary>
        public void Reset()
        {
            this._colorType = colorType.fromDB;
            this._foundInDB = false;
            this._gradation = string.Empty;
            this._combineType = SpotCombineType.Undefined;
            this._opacity = 0;
            this._withColorProfile = false;
            this._withPrinterCalibration = true;
            if (this._colorVal != null)
            {
                this._colorVal.Clear();
            }
            this._targetLab = null;
            this._valueNode = string.Empty;
            this._spotColorDbSetUIName = string.Empty;
            this._spotColorDbSetName = string.Empty;
            this._spotColorDbPath = string.Empty;
            this._spotColorDetailID = Guid.Empty;
        }

        public override string ToString()
        {
            // Spot kinds append the database set name through the CommaDelimiterFormat resource; a
            // null set name leaves nothing after the delimiter, since String.Format writes null
            // arguments as empty.
            if (this._color == ChannelType.Spot || this._color == ChannelType.SpotTransparency)
            {
                return String.Format(Resources.CommaDelimiterFormat, this._colorName, this.SpotColorDbSetName);
            }
            else
            {
                return this._colorName;
            }
        }

        /// <summary>
        /// Goes through the copy constructor, so the copy is always a plain ColorDefinition, even
        /// when called on a CutColorDefinition, and carries no cut settings.
        /// </summary>
        public object Clone()
        {
            return new ColorDefinition(this);
        }

        /// <summary>
        /// Returns 0 when neither definition orders before the other, -1 when this one orders first
        /// and 1 otherwise. Anything that is not a ColorDefinition, null included, throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is ColorDefinition)
            {
                ColorDefinition other = (ColorDefinition)obj;
                if (this.IsEqual(other))
                {
                    return 0;
                }
                return (this < other) ? -1 : 1;
            }
            throw new ArgumentException("object is not a ColorDefinition");
        }

        /// <summary>
        /// Equality here means neither orders before the other, so two Cyan definitions with
        /// different values or names are equal, as are two Spot definitions with the same
        /// PrintOrder.
        /// </summary>
        public bool IsEqual(ColorDefinition other)
        {
            if ((this < other) || (this > other))
                return false;
            return true;
        }

        /// <summary>
        /// Orders first by the numeric value of ChannelColor; only when both are Spot does a lower
        /// PrintOrder come first. Example: a Spot with PrintOrder 2 is less than a Spot with
        /// PrintOrder 5, while two Magenta definitions are never less than each other. A null
        /// operand throws.
        /// </summary>
        public static bool operator <(ColorDefinition colDef1, ColorDefinition colDef2)
        {
            if (colDef1.ChannelColor < colDef2.ChannelColor)
            {
                return true;
            }
            if (
                colDef1.ChannelColor == ChannelType.Spot &&
                colDef2.ChannelColor == ChannelType.Spot &&
                colDef1.PrintOrder < colDef2.PrintOrder
                )
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Mirror of the less-than operator with both comparisons reversed, so for any two
        /// definitions at most one of the two operators is true.
        /// </summary>
        public static bool operator >(ColorDefinition colDef1, ColorDefinition colDef2)
        {
            if (colDef1.ChannelColor > colDef2.ChannelColor)
            {
                return true;
            }
            if (
                colDef1.ChannelColor == ChannelType.Spot &&
                colDef2.ChannelColor == ChannelType.Spot &&
                colDef1.PrintOrder > colDef2.PrintOrder
                )
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Takes list1 as non-null, which IsDifferent checks before calling. A null list2 or a
        /// different count is a difference; otherwise entries are compared pairwise by channel kind
        /// and value.
        /// </summary>
        private static bool ColorValsDiffer(IList<ColorVal> list1, IList<ColorVal> list2)
        {
            if (list2 == null || list1.Count != list2.Count)
            {
                return true;
            }
            for (int i = 0; i < list1.Count; i++)
            {
                if (list1[i].ChType != list2[i].ChType || list1[i].ChannelValue != list2[i].ChannelValue)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Takes the first value found for each of Cyan, Magenta, Yellow and Black and ignores
        /// repeats and other channels; returns null when the list is null or any of the four is
        /// missing. Example: a Red definition has only Red, Green and Blue entries, so the result
        /// is null.
        /// </summary>
        private CMYK GetCMYK()
        {
            CMYK cmykVal = null;
            if (this._colorVal != null)
            {
                double? cyan = null;
                double? magenta = null;
                double? yellow = null;
                double? black = null;
                foreach (ColorVal item in this._colorVal)
                {
                    if ((item.ChType == ChannelType.Cyan) && (!cyan.HasValue))
                    {
                        cyan = item.ChannelValue;
                    }
                    else if ((item.ChType == ChannelType.Magenta) && (!magenta.HasValue))
                    {
                        magenta = item.ChannelValue;
                    }
                    else if ((item.ChType == ChannelType.Yellow) && (!yellow.HasValue))
                    {
                        yellow = item.ChannelValue;
                    }
                    else if ((item.ChType == ChannelType.Black) && (!black.HasValue))
                    {
                        black = item.ChannelValue;
                    }
                }
                if ((cyan.HasValue) && (magenta.HasValue) && (yellow.HasValue) && (black.HasValue))
                {
                    cmykVal = new CMYK((double)cyan, (double)magenta, (double)yellow, (double)black);
                }
            }
            return cmykVal;
        }
        /// <summary>
        /// Overwrites the name with a fixed English label for the channel kind; kinds not in the
        /// switch, such as White, get an empty name.
        /// </summary>
        private void SetName()
        {
            switch (this.ChannelColor)
            {
                case ChannelType.A:
                    this._colorName = A_STR;
                    break;
                case ChannelType.B:
                    this._colorName = B_STR;
                    break;
                case ChannelType.Black:
                    this._colorName = BLACK_STR;
                    break;
                case ChannelType.BlackTransparency:
                    this._colorName = BLACK_TRANS_STR;
                    break;
                case ChannelType.Blue:
                    this._colorName = BLUE_STR;
                    break;
                case ChannelType.Cyan:
                    this._colorName = CYAN_STR;
                    break;
                case ChannelType.CyanTransparency:
                    this._colorName = CYAN_TRANS_STR;
                    break;
                case ChannelType.Gray:
                    this._colorName = GRAY_STR;
                    break;
                case ChannelType.Green:
                    this._colorName = GREEN_STR;
                    break;
                case ChannelType.L:
                    this._colorName = L_STR;
                    break;
                case ChannelType.Magenta:
                    this._colorName = MAGENTA_STR;
                    break;
                case ChannelType.MagentaTransparency:
                    this._colorName = MAGENTA_TRANS_STR;
                    break;
                case ChannelType.Mask:
                    this._colorName = MASK_STR;
                    break;
                case ChannelType.Red:
                    this._colorName = RED_STR;
                    break;
                case ChannelType.Spot:
                    this._colorName = SPOT_STR;
                    break;
                case ChannelType.SpotTransparency:
                    this._colorName = SPOT_TRANS_STR;
                    break;
                case ChannelType.Transparency:
                    this._colorName = TRANS_STR;
                    break;
                case ChannelType.Unknown:
                    this._colorName = UNKNOWN_STR;
                    break;
                case ChannelType.Yellow:
                    this._colorName = YELLOW_STR;
                    break;
                case ChannelType.YellowTransparency:
                    this._colorName = YELLOW_TRANS_STR;
                    break;
                default:
                    this._colorName = string.Empty;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// The fixed Guid gives the enum a stable identity for COM interop. Members take numbers in
        /// declared order from fromDB = 0, and spot, Spot and SPOT are separate members that differ
        /// only in case.
        /// </summary>
        [global::System.Runtime.InteropServices.Guid("76443C07-6E6E-4035-9C59-803DB1AEFA12")]
        public enum colorType
        {
            fromDB,
            free,
            process,
            freeLab,
            basicColor,
            CHANNEL,
            TINT,
            ThreeColor,
            None,
            Unavailable,
            Lab,
            spot,
            Spot,
            CIE_L_A_B___SPOT_COLOR,
            CMYK,
            DeviceLink,
            ICC,
            Original,
            SpotColor,
            Undefined,
            CIELAB,
            CMYKDef,
            ColorValue,
            Custom,
            Get,
            ICCGray,
            LabDef,
            Multi,
            ProcessDef,
            REGULAR,
            SPOT,
            SPOT_COLOR,
            chromatic,
            defaultColor,
            gloss,
            spotColor,
            white,
            whiteSpot,
        }

        /// <summary>
        /// Holds the white-process stylesheet, compiled once by the static constructor from the
        /// ColorDefinitionProcessor resource on first use and shared by all later calls.
        /// </summary>
        private class ColorDefinitionXmlProcessor : XmlProcessor
        {
            private static readonly global::System.Xml.Xsl.XslCompiledTransform _transformer;
            static ColorDefinitionXmlProcessor()
            {
                _transformer = InitTransformer(Resources.ColorDefinitionProcessor);
            }

            /// <summary>
            /// Transforms the whole XML text with the shared stylesheet through the base class
            /// helper.
            /// </summary>
            public static string TransformOnLoad(String content)
            {
                return XmlProcessor.Transform(content, _transformer);
            }
        }
    }
}
