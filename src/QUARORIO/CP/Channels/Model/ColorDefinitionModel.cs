using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.Profile;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.Types;
using QUARORIO.ColorDomain;
using System.Xml.Serialization;

namespace QUARORIO.CP.Channels.Model
{
    /// <summary>
    /// Contains definitions of a channel which are used for proofing process.
    /// </summary>
    /// <seealso cref="IColorDefinitionAdmin" />
    /// <seealso cref="IColorDefinition" />
    /// <seealso cref="ICloneable" />
    /// <seealso cref="IComparable" />
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class ColorDefinitionModel : IColorDefinitionAdmin, IColorDefinition, ICloneable, IComparable
    {
        #region Member variables
        //colorName constants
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

        private Guid _spotColorDetailID;
        private StandardProofControlFilter _preferredFilter;
        private bool _isPreferredFilterUnsupported;


        private QUARORIO.BasicTypes.Types.ChannelType _channelColor;
        private IList<ColorVal> _colorVal;
        private string _gradation;
        private string _colorName;
        private SpotCombineType _combineType;
        private double _opacity;
        private bool _withColorProfile;
        private bool _withPrinterCalibration;
        private string _dotGainNode;
        private int _printOrder;
        private bool _foundInDB;
        private string _spotColorGamut;
        private bool _isSpotColorOptimized;
        private string _spotColorDbSetUIName;
        private string _spotColorDbSetName;
        private string _spotColorDbPath;
        private SpotDbType _spotColorDbType;
        private ColorDefinition.colorType _colorType;
        /// <summary>
        /// Starts at Unknown for definitions built without a source; the copy constructor
        /// overwrites it.
        /// </summary>
        private DeviceType _deviceType = DeviceType.UNKNOWN;
        private Lab _targetLab;
        private string _valueNode;
        #endregion

        #region Constructors
        /// <summary>
        /// Copy constructor: the ColorVal entries are cloned one by one so the lists are not
        /// shared. A null source list stays null.
        /// </summary>
        public ColorDefinitionModel(IColorDefinitionAdmin colorDefinition)
        {
            _channelColor = colorDefinition.ChannelColor;
            if (colorDefinition.ColorVal != null)
            {
                this._colorVal = new List<ColorVal>();
                foreach (ColorVal val in colorDefinition.ColorVal)
                {
                    this._colorVal.Add(val.Clone());
                }
            }
            else
            {
                this._colorVal = null;
            }
            _gradation = colorDefinition.Gradation;
            _colorName = colorDefinition.ColorName;
            _combineType = colorDefinition.CombineType;
            _opacity = colorDefinition.Opacity;
            _withColorProfile = colorDefinition.WithColorProfile;
            _withPrinterCalibration = colorDefinition.WithPrinterCalibration;
            _dotGainNode = colorDefinition.DotGainNode;
            _printOrder = colorDefinition.PrintOrder;
            _foundInDB = colorDefinition.FoundInDB;
            _preferredFilter = colorDefinition.PreferredFilter;
            _isPreferredFilterUnsupported = colorDefinition.IsPreferredFilterUnsupported;
            _isSpotColorOptimized = colorDefinition.IsSpotColorOptimized;

            // Fills the spot database fields, including names, path and type, from the source.
            // These are not copied directly here.
            ChannelDefinitionHelper.FillSpotColorInfo(this, colorDefinition);

            _colorType = colorDefinition.ColorType;
            _deviceType = colorDefinition.DeviceType;
            // A missing target Lab is replaced with the values (-1, -129, -129), so a copied
            // definition never has a null TargetLab, while a default one does.
            if (colorDefinition.GetTargetLab() != null)
                this._targetLab = new Lab(colorDefinition.GetTargetLab().L, colorDefinition.GetTargetLab().a, colorDefinition.GetTargetLab().b);
            else
                this._targetLab = new Lab(-1, -129, -129);
            this._valueNode = colorDefinition.ValueNode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorDefinitionModel"/> class.
        /// </summary>
        public ColorDefinitionModel()
        {
            _colorType = ColorDefinition.colorType.CHANNEL;
            _channelColor = ChannelType.Unknown;
            _colorName = "";
            _combineType = SpotCombineType.KEEP;
            _opacity = 0;
            _withColorProfile = false;
            _withPrinterCalibration = false;
            _colorVal = null;
            _targetLab = null;
            _valueNode = string.Empty;
            // -1 marks a print order that has not been assigned.
            _printOrder = -1;
            _gradation = "";
            _foundInDB = false;
            _dotGainNode = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorDefinitionModel"/> class.
        /// </summary>
        /// <param name="chColor">Channel Type.</param>
        /// <param name="printOrder">Channel printorder.</param>
        public ColorDefinitionModel(ChannelType chColor, int printOrder)
        {
            _colorType = ColorDefinition.colorType.CHANNEL;
            ChannelColor = chColor;
            _colorName = "";
            _combineType = SpotCombineType.KEEP;
            _opacity = 0;
            _withColorProfile = false;
            // Spot and transparent spot channels are calibrated on the printer by default; all
            // other types are not.
            if (chColor == ChannelType.Spot || chColor == ChannelType.TransparentSpot)
                _withPrinterCalibration = true;
            else
                _withPrinterCalibration = false;
            _targetLab = null;
            _valueNode = string.Empty;
            _printOrder = printOrder;
            _gradation = "";
            _foundInDB = false;
            _dotGainNode = string.Empty;
            // Component values come from the channel type; the name is then derived from it, so
            // ChannelColor must be set first.
            _colorVal = ChannelDefinitionHelper.GetColorVals(chColor);
            SetName();            
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the channel color.
        /// </summary>
        /// <value>The color of the channel.</value>
        public QUARORIO.BasicTypes.Types.ChannelType ChannelColor
        {
            get
            {
                return _channelColor;
            }
            set
            {
                _channelColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the color.
        /// <para>
        /// These values depend on the color space of the input image. For example, if the color space of the input CMYK value contains 4 
        /// components, the size of the array of the values has to be 4 also.
        /// </para>
        /// <para>
        /// The IColorDefinition implementing class doesn't validate if the count of the parameter values is correct 
        /// and it's not responsible for this validation.       
        /// </para>
        /// </summary>
        /// <value>The color val.</value>
        public IList<ColorVal> ColorVal
        {
            get
            {
                return _colorVal;
            }
            set
            {
                _colorVal = value;
            }
        }

        /// <summary>
        /// Gets or sets the color curve of the image.
        /// </summary>
        /// <value>The gradation.</value>
        public string Gradation
        {
            get
            {
                return _gradation;
            }
            set
            {
                _gradation = value;
            }
        }

        public string ChannelTypeString
        {
            get
            {
                return _channelColor.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the name of the channel.
        /// </summary>
        /// <value>The name of the color.</value>
        public string ColorName
        {
            get
            {
                return _colorName;
            }
            set
            {
                _colorName = value;
            }
        }

        /// <summary>
        /// Gets the multi ICC name.
        /// </summary>
        /// <value>The multi ICC name.</value>
        public string MultiICCName
        {
            get
            {
                // Split into at most 3 parts, so the name keeps its inner spaces. For example,
                // "Multi ICC: Proof A" gives "Proof A".
                char[] splitChar = {' '};
                string[] nameParts = _colorName.Split(splitChar, 3);
                // Trim drops the prefix's trailing space, so the first two words must equal "Multi
                // ICC:" exactly. A null _colorName throws here.
                if (nameParts.Length == 3 && nameParts[0] + " " + nameParts[1] == "Multi ICC: ".Trim())
                {
                    return nameParts[2];
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is multi ICC.
        /// </summary>
        /// <value><c>true</c> if this instance is multi ICC; otherwise, <c>false</c>.</value>
        public bool IsMultiICC
        {
            get
            {
                char[] splitChar = { ' ' };
                // Uses the same parse as MultiICCName; true exactly when that returns a
                // non-empty-prefix match.
                string[] nameParts = _colorName.Split(splitChar, 3);
                if (nameParts.Length == 3 && nameParts[0] + " " + nameParts[1] == "Multi ICC: ".Trim())
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the combine type for the color.
        /// </summary>
        /// <value>The type of the combine.</value>
        public SpotCombineType CombineType
        {
            get
            {
                return _combineType;
            }
            set
            {
                _combineType = value;
            }
        }

        /// <summary>
        /// Gets or sets the Opacity of a spot color. 
        /// </summary>
        /// <value>The opacity.</value>
        public double Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                _opacity = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether with color profile.
        /// </summary>
        /// <value><c>true</c> if with color profile; otherwise, <c>false</c>.</value>
        public bool WithColorProfile
        {
            get
            {
                return _withColorProfile;
            }
            set
            {
                _withColorProfile = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether with printer calibration.
        /// </summary>
        /// <value><c>true</c> if with printer calibration; otherwise, <c>false</c>.</value>
        public bool WithPrinterCalibration
        {
            get
            {
                return _withPrinterCalibration;
            }
            set
            {
                _withPrinterCalibration = value;
            }
        }

        /// <summary>
        /// Gets or sets the dot gain node.
        /// </summary>
        /// <value>The dot gain node.</value>
        public string DotGainNode
        {
            get
            {
                return _dotGainNode;
            }
            set
            {
                _dotGainNode = value;
            }
        }

        /// <summary>
        /// Gets or sets the print order.
        /// </summary>
        /// <value>The print order.</value>
        public int PrintOrder
        {
            get
            {
                return _printOrder;
            }
            set
            {
                _printOrder = value;
            }
        }

        public string SpotColorDbSetUIName
        {
            get
            {
                return _spotColorDbSetUIName;
            }
            set
            {
                _spotColorDbSetUIName = value;
            }
        }

        public string SpotColorDbSetName
        {
            get
            {
                return _spotColorDbSetName;
            }
            set
            {
                _spotColorDbSetName = value;
            }
        }
        /// <summary>
        /// Gets or sets the name of the database.
        /// </summary>
        /// <value>The name of the database.</value>
        public string SpotColorDbPath
        {
            get
            {
                return _spotColorDbPath;
            }
            set
            {
                _spotColorDbPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the data base.
        /// </summary>
        /// <value>The type of the data base.</value>
        public SpotDbType SpotColorDbType
        {
            get
            {
                return _spotColorDbType;
            }
            set
            {
                _spotColorDbType = value;
            }
        }

        /// <summary>
        /// Gets or sets the spot color gamut.
        /// </summary>
        /// <value>The spot color gamut.</value>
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
        /// Gets or sets the spot color detail ID.
        /// </summary>
        /// <value>The spot color detail ID.</value>
        public Guid SpotColorDetailID
        {
            get
            {
                return _spotColorDetailID;
            }
            set
            {
                _spotColorDetailID = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [found in DB].
        /// </summary>
        /// <value><c>true</c> if [found in DB]; otherwise, <c>false</c>.</value>
        public bool FoundInDB
        {
            get
            {
                return _foundInDB;
            }
            set
            {
                _foundInDB = value;
            }
        }

        /// <summary>
        /// Get or set the type of the color.
        /// </summary>
        /// <value>The type of the color.</value>
        public ColorDefinition.colorType ColorType
        {
            get
            {
                return _colorType;
            }
            set
            {
                _colorType = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        /// <value>The type of the device.</value>
        [XmlIgnore]
        public DeviceType DeviceType
        {
            get
            {
                return _deviceType;
            }
            set
            {
                _deviceType = value;
            }
        }

        /// <summary>
        /// Gets or sets the preferred filter.
        /// </summary>
        /// <value>The preferred filter.</value>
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

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ColorDefinitionModel"/>
        /// is unsupported preferred filter.
        /// </summary>
        /// <value><c>true</c> if this instance is unsupported preferred filter; otherwise, <c>false</c>.</value>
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
        /// Gets the target lab.
        /// </summary>
        /// <returns>Returns the Lab color.</returns>
        public Lab GetTargetLab()
        {
            return _targetLab;
        }

        /// <summary>
        /// Gets or sets the target lab.
        /// </summary>
        /// <value>The target lab.</value>
        public Lab TargetLab
        {
            get
            {
                return _targetLab;
            }
            set
            {
                _targetLab = value;
            }
        }

        /// <summary>
        /// Gets or sets the value node.
        /// </summary>
        /// <value>The value node.</value>
        public string ValueNode
        {
            get
            {
                return _valueNode;
            }
            set
            {
                _valueNode = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is spot color optimized].
        /// </summary>
        /// <value><c>true</c> if [is spot color optimized]; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool IsSpotColorOptimized
        {
            get
            {
                return _isSpotColorOptimized;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// determines, if a color definition is equal to this color definition
        /// </summary>
        /// <seealso cref="ColorDefinitionModel"/>
        /// <param name="other">color definition to compare with.</param>
        /// <returns><b>true</b>, if color definitions are equal, otherwise <b>false</b></returns>
        public bool IsEqual(IColorDefinitionAdmin other)
        {
            // Equals is not overridden here, so this is reference equality unless the other
            // object's type says otherwise.
            if(this.Equals(other) == false)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Returns the deep copy of this object.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return new ColorDefinitionModel(this);
        }

        /// <seealso cref="ColorDefinitionModel"/>
        /// <exception cref="ArgumentException">object is not a ColorDefinitionModel</exception>
        /// <returns>
        /// A 32-bit signed integer that indicates the relative order of the objects being compared.
        /// The return value has the following meanings: 
        /// Value - Meaning 
        /// 
        /// Less than zero: This object is less than the parameter.
        ///     
        /// Zero: This object is equal to parameter. 
        ///     
        /// Greater than zero: This object is greater than parameter
        /// </returns>
        public int CompareTo(object obj)
        {
            // Only ColorDefinitionModel instances compare; any other type, or null, throws
            // ArgumentException.
            ColorDefinitionModel cDef = obj as ColorDefinitionModel;
            if(cDef != null)
            {
                // Ordered by the < and > operators; when neither holds the definitions are equal,
                // as IsEqual defines it.
                if (this < cDef)
                {
                    return -1;
                }
                if (this > cDef)
                {
                    return 1;
                }
                return 0;
            }
            else
            {
                throw new ArgumentException("object is not a ColorDefinitionModel");
            }
        }

        public bool IsEqual(ColorDefinitionModel other)
        {
            // Equality here means neither orders before the other: same channel type and, for
            // Spot, the same print order. All other fields are ignored.
            if (this < other || this > other)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether ColorDefinitionModel colDef1 is smaller than ColorDefinitionModel colDef2.
        /// </summary>
        /// <param name="colDef1">The col def1.</param>
        /// <param name="colDef2">The col def2.</param>
        /// <returns>
        /// 	<c>true</c> if [is preceding] [the specified col def1]; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator <(ColorDefinitionModel colDef1, ColorDefinitionModel colDef2)
        {
            // Orders by the enum value of the channel type. Print order only breaks ties between
            // two Spot channels; for other equal types neither operator returns true. Null
            // operands throw.
            if (colDef1.ChannelColor < colDef2.ChannelColor)
            {
                return true;
            }
            if (colDef1.ChannelColor == ChannelType.Spot && colDef2.ChannelColor == ChannelType.Spot)
            {
                if (colDef1.PrintOrder < colDef2.PrintOrder)
                {
                    return true;
                }
            }


            return false;
        }

        /// <summary>
        /// Determines whether ColorDefinitionModel colDef1 is greater than ColorDefinitionModel colDef2.
        /// </summary>
        /// <param name="colDef1">The col def1.</param>
        /// <param name="colDef2">The col def2.</param>
        /// <returns>
        /// 	<c>true</c> if [is succeeding] [the specified col def1]; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator >(ColorDefinitionModel colDef1, ColorDefinitionModel colDef2)
        {
            if (colDef1.ChannelColor > colDef2.ChannelColor)
            {
                return true;
            }
            if (colDef1.ChannelColor == ChannelType.Spot && colDef2.ChannelColor == ChannelType.Spot)
            {
                if (colDef1.PrintOrder > colDef2.PrintOrder)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the name.
        /// </summary>
        private void SetName()
        {
            // Maps each channel type to its fixed English name. Types not listed get an empty
            // name.
            switch (ChannelColor)
            {
                case QUARORIO.BasicTypes.Types.ChannelType.A:
                    this._colorName = A_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.B:
                    this._colorName = B_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.Black:
                    this._colorName = BLACK_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.BlackTransparency:
                    this._colorName = BLACK_TRANS_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.Blue:
                    this._colorName = BLUE_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.Cyan:
                    this._colorName = CYAN_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.CyanTransparency:
                    this._colorName = CYAN_TRANS_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.Gray:
                    this._colorName = GRAY_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.Green:
                    this._colorName = GREEN_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.L:
                    this._colorName = L_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.Magenta:
                    this._colorName = MAGENTA_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.MagentaTransparency:
                    this._colorName = MAGENTA_TRANS_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.Mask:
                    this._colorName = MASK_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.Red:
                    this._colorName = RED_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.Spot:
                    this._colorName = SPOT_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.TransparentSpot:
                    this._colorName = SPOT_TRANS_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.Transparency:
                    this._colorName = TRANS_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.Unknown:
                    this._colorName = UNKNOWN_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.Yellow:
                    this._colorName = YELLOW_STR;
                    break;
                case QUARORIO.BasicTypes.Types.ChannelType.YellowTransparency:
                    this._colorName = YELLOW_TRANS_STR;
                    break;
                default:
                    this._colorName = string.Empty;
                    break;
            }
        }

        #endregion
    }
}
