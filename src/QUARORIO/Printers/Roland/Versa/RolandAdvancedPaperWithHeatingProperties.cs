/*
 * Holds Roland paper settings that add a print heater and a dryer to RolandAdvancedPaper, each as
 * a mode (RlHeaterMode) plus a temperature in degrees. Each mode is exposed twice: a string
 * property that carries the display and XML attributes, and an enum property marked XmlIgnore for
 * use in code, both backed by the same field. The display attributes tie the members together by
 * name: GetHeaterMode supplies the mode choices, the Min/Max/Default methods give the temperature
 * bounds, and IsPrintHeaterNotCustom and IsDryerNotCustom make a temperature read-only unless its
 * mode is Custom. The temperature setters clamp to fixed ranges, and both CopyData overloads
 * assign through those setters, so copied values are clamped as well.
 */
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Roland.Api;
using QUARORIO.PrnShared.Roland.VersaCamm.Capabilities;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;

namespace QUARORIO.Printers.Roland.Versa
{
    /// <summary>
    /// The print heater and the dryer share one mode choice list and one clamping pattern; only
    /// their temperature ranges and defaults differ.
    /// </summary>
    internal class RolandAdvancedPaperWithHeatingProperties : RolandAdvancedPaper
    {
        /// <summary>
        /// The dryer range is 30 to 50 with a default of 45. The setter clamps to these values, and
        /// the DryerTemperatureDegree Min, Max and Default methods report them.
        /// </summary>
        private const int DryerTemperatureDegreeMinConst = 30;
        private const int DryerTemperatureDegreeMaxConst = 50;
        private const int DryerTemperatureDegreeDefaultConst = 45;

        /// <summary>
        /// The print heater range is 30 to 45 with a default of 35, so its top is 5 degrees below
        /// the dryer's.
        /// </summary>
        private const int PrintHeaterTemperatureDegreeMinConst = 30;
        private const int PrintHeaterTemperatureDegreeMaxConst = 45;
        private const int PrintHeaterTemperatureDegreeDefaultConst = 35;

        private RlHeaterMode _printHeaterMode;
        /// <summary>
        /// Starts at the default, so a new instance reports 35 until a value is set or copied in.
        /// </summary>
        private int _heaterTempDegree = PrintHeaterTemperatureDegreeDefaultConst;

        private RlHeaterMode _dryerMode;
        /// <summary>
        /// Starts at the dryer default of 45.
        /// </summary>
        private int _dryerTempDegree = DryerTemperatureDegreeDefaultConst;

        /// <summary>
        /// Passes Guid.Empty as the paper type to the base class.
        /// </summary>
        public RolandAdvancedPaperWithHeatingProperties()
            : base(Guid.Empty)
        {
        }
        public RolandAdvancedPaperWithHeatingProperties(Guid paperType)
            : base(paperType)
        {
        }

        public RolandAdvancedPaperWithHeatingProperties(Guid paperType, IcpAdvancedPaper orig)
            : base(paperType,orig)
        {
        }

        public RolandAdvancedPaperWithHeatingProperties(Guid paperType, IcpAdvancedPaperUiFrontend orig)
            : base(paperType, orig)
        {
        }

        #region PrintHeater Properties

        /// <summary>
        /// SourceName and UpdatePropertyName refer to GetHeaterMode and
        /// PrintHeaterTemperatureDegree by name, so renaming either member means changing these
        /// strings as well.
        /// </summary>
        [QUARORIODisplay("Print Heater Temperature", "Custom Paper Settings", "Print Heater Temperature", Priority = 5, ResourceType = typeof(Resources),
        SourceName = "GetHeaterMode", UpdatePropertyName = "PrintHeaterTemperatureDegree", CategoryNameSearchValue = "AdvancedPaper", DisplayNameSearchValue = "PrinterHeater", DisplayDescriptionSearchValue = "PrinterHeater_Desc")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "PrintHeaterActive")]
        [Instance("PrinterTypePaper")]
        public string PrintHeaterModeDisplay
        {
            get
            {
                // Stored in XML as the enum name under PrintHeaterActive. Text that does not parse
                // becomes Default.
                return _printHeaterMode.ToString();
            }
            set
            {
                RlHeaterMode rlHeaterMode;
                // Enum.TryParse here is case-sensitive and also accepts numeric text, which parses
                // to that number even if no member has it. Null or an unknown name falls back to
                // Default.
                _printHeaterMode = Enum.TryParse(value, out rlHeaterMode) ? rlHeaterMode : RlHeaterMode.Default;
            }
        }

        /// <summary>
        /// Enum view of the same field for use in code such as CopyData. XmlIgnore keeps it out of
        /// XmlSerializer output, so the mode is written only once, through PrintHeaterModeDisplay.
        /// </summary>
        [XmlIgnore]
        public RlHeaterMode PrintHeaterMode
        {
            get
            {
                return _printHeaterMode;
            }
            set
            {
                _printHeaterMode = value;
            }
        }

        /// <summary>
        /// ReadOnlySource names IsPrintHeaterNotCustom. The Min, Max and Default method names point
        /// at the string-returning methods below.
        /// </summary>
        [QUARORIODisplay("Print Heater Temperature",
        "Custom Paper Settings", "Print Heater Temperature", Priority = 4, ResourceType = typeof(Resources), ReadOnlySource = "IsPrintHeaterNotCustom",
        MinimumValueMethod = "PrintHeaterTemperatureDegreeMin", MaximumValueMethod = "PrintHeaterTemperatureDegreeMax", DefaultValueMethod = "PrintHeaterTemperatureDegreeDefault", CategoryNameSearchValue = "AdvancedPaper", DisplayNameSearchValue = "PrinterHeaterTemperature", DisplayDescriptionSearchValue = "PrinterHeaterTemperature_Desc")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "PrintHeaterTemperatureDegree")]
        [Instance("PrinterTypePaper")]
        public int PrintHeaterTemperatureDegree
        {
            get
            {
                return _heaterTempDegree;
            }
            set
            {
                // The value is stored first and then replaced if it is out of range: 60 becomes
                // 45, 20 becomes 30, and 40 stays 40. Because the two ranges do not overlap, at
                // most one replacement applies.
                _heaterTempDegree = value;

                if (value > PrintHeaterTemperatureDegreeMaxConst)
                {
                    _heaterTempDegree = PrintHeaterTemperatureDegreeMaxConst;
                }

                if (value < PrintHeaterTemperatureDegreeMinConst)
                {
                    _heaterTempDegree = PrintHeaterTemperatureDegreeMinConst;
                }
            }
        }


        /// <summary>
        /// Formats with the invariant culture, so the bound reads the same under any UI culture.
        /// </summary>
        public string PrintHeaterTemperatureDegreeMin()
        {
            return PrintHeaterTemperatureDegreeMinConst.ToString(CultureInfo.InvariantCulture);
        }

        public string PrintHeaterTemperatureDegreeMax()
        {
            return PrintHeaterTemperatureDegreeMaxConst.ToString(CultureInfo.InvariantCulture);
        }

        public string PrintHeaterTemperatureDegreeDefault()
        {
            return PrintHeaterTemperatureDegreeDefaultConst.ToString(CultureInfo.InvariantCulture);
        }
        #endregion

        #region Dryer Properties

        /// <summary>
        /// Follows the same pattern as the print heater mode, but is stored under DryerActive and
        /// names DryerTemperatureDegree as the property to update.
        /// </summary>
        [QUARORIODisplay("Dryer Temperature",
        "Custom Paper Settings", "Dryer Temperature", Priority = 3, ResourceType = typeof(Resources), SourceName = "GetHeaterMode", UpdatePropertyName = "DryerTemperatureDegree", CategoryNameSearchValue = "AdvancedPaper", DisplayNameSearchValue = "Dryer", DisplayDescriptionSearchValue = "Dryer_Desc")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "DryerActive")]
        [Instance("PrinterTypePaper")]
        public string DryerModeDisplay
        {
            get
            {
                // Stored as the enum name under DryerActive. Text that does not parse becomes
                // Default.
                return _dryerMode.ToString();
            }
            set
            {
                RlHeaterMode rlHeaterMode;
                // Parses the same way as the print heater mode: null or unmatched text yields
                // Default.
                _dryerMode = Enum.TryParse(value, out rlHeaterMode) ? rlHeaterMode : RlHeaterMode.Default;
            }
        }

        [XmlIgnore]
        public RlHeaterMode DryerMode
        {
            get
            {
                return _dryerMode;
            }
            set
            {
                _dryerMode = value;
            }
        }

        /// <summary>
        /// This value is read-only unless DryerMode is Custom, as reported by IsDryerNotCustom.
        /// </summary>
        [QUARORIODisplay("Dryer Temperature",
        "Custom Paper Settings", "Dryer Temperature", Priority = 2, ResourceType = typeof(Resources), ReadOnlySource = "IsDryerNotCustom",
        MinimumValueMethod = "DryerTemperatureDegreeMin", MaximumValueMethod = "DryerTemperatureDegreeMax", DefaultValueMethod = "DryerTemperatureDegreeDefault", CategoryNameSearchValue = "AdvancedPaper", DisplayNameSearchValue = "DryerTemperature", DisplayDescriptionSearchValue = "DryerTemperature_Desc")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "DryerTemperatureDegree")]
        [Instance("PrinterTypePaper")]
        public int DryerTemperatureDegree
        {
            get
            {
                return _dryerTempDegree;
            }
            set
            {
                // Clamped to the 30 to 50 range: 55 becomes 50, and 25 becomes 30.
                _dryerTempDegree = value;

                if (value > DryerTemperatureDegreeMaxConst)
                {
                    _dryerTempDegree = DryerTemperatureDegreeMaxConst;
                }

                if (value < DryerTemperatureDegreeMinConst)
                {
                    _dryerTempDegree = DryerTemperatureDegreeMinConst;
                }
            }
        }


        public string DryerTemperatureDegreeMin()
        {
            return DryerTemperatureDegreeMinConst.ToString(CultureInfo.InvariantCulture);
        }

        public string DryerTemperatureDegreeMax()
        {
            return DryerTemperatureDegreeMaxConst.ToString(CultureInfo.InvariantCulture);
        }

        public string DryerTemperatureDegreeDefault()
        {
            return DryerTemperatureDegreeDefaultConst.ToString(CultureInfo.InvariantCulture);
        }
        #endregion

        /// <summary>
        /// Overrides the base default paper feed speed for papers of this class.
        /// </summary>
        protected override int PaperFeedSpeedDefault
        {
            get
            {
                return 16;
            }
        }

        /// <summary>
        /// Builds a new list on each call with three entries: printer default, Custom and Off. The
        /// entry values are enum names, which matches what the display-string setters parse. The
        /// target and property arguments are not used.
        /// </summary>
        public QUARORIOPropertyItemCollection GetHeaterMode(object target, PropertyInfo property)
        {
            QUARORIOPropertyItemCollection hashtable = new QUARORIOPropertyItemCollection();
            hashtable.Add(new QUARORIOPropertyItem(Resources.PrinterDefaultSettings, RlHeaterMode.Default.ToString()));
            hashtable.Add(new QUARORIOPropertyItem(Resources.Custom, RlHeaterMode.Custom.ToString()));
            hashtable.Add(new QUARORIOPropertyItem(Resources.Main_Off, RlHeaterMode.Off.ToString()));

            return hashtable;
        }

        /// <summary>
        /// Returns true for Default and Off, so the print heater temperature is editable only in
        /// Custom mode. The arguments are not used.
        /// </summary>
        public bool IsPrintHeaterNotCustom(object target, PropertyInfo property)
        {
            return _printHeaterMode != RlHeaterMode.Custom;
        }

        /// <summary>
        /// Same check as the print heater, applied to the dryer mode.
        /// </summary>
        public bool IsDryerNotCustom(object target, PropertyInfo property)
        {
            return _dryerMode != RlHeaterMode.Custom;
        }

        /// <summary>
        /// Base data is copied first. Heater values come across only if the source also implements
        /// IRlCpAdvancedPaperWithHeatingProperties; otherwise this instance keeps its current
        /// heater settings.
        /// </summary>
        public override void CopyData(IAdvancedPaperLegacy from)
        {
            base.CopyData(from);
            if (from is IRlCpAdvancedPaperWithHeatingProperties)
            {
                IRlCpAdvancedPaperWithHeatingProperties rlcpAdvancedPaperWithHeatingProperties = (from as IRlCpAdvancedPaperWithHeatingProperties);

                this.PrintHeaterMode = rlcpAdvancedPaperWithHeatingProperties.PrintHeaterMode;
                // Goes through the clamping setter, so an out-of-range source temperature is
                // stored as the nearest bound.
                this.PrintHeaterTemperatureDegree = rlcpAdvancedPaperWithHeatingProperties.PrintHeaterTemperatureDegree;
                this.DryerMode = rlcpAdvancedPaperWithHeatingProperties.DryerMode;
                this.DryerTemperatureDegree = rlcpAdvancedPaperWithHeatingProperties.DryerTemperatureDegree;
            }
        }

        /// <summary>
        /// Works like the other overload, but for capability papers: only an Rl2Paper supplies
        /// heater values, read from its PrintHeaterTemperature and DryerTemperature properties and
        /// clamped by the setters.
        /// </summary>
        public override void CopyData(ICapPaper from)
        {
            base.CopyData(from);

            if (from is Rl2Paper)
            {
                Rl2Paper rl2Paper = from as Rl2Paper;
                PrintHeaterMode = rl2Paper.PrintHeaterMode;
                PrintHeaterTemperatureDegree = rl2Paper.PrintHeaterTemperature;
                DryerMode = rl2Paper.DryerMode;
                DryerTemperatureDegree = rl2Paper.DryerTemperature;
            }
        }
    }
}
