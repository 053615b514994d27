/*
 * Custom paper settings that add a print heater and a dryer, each made of a mode plus a
 * temperature clamped to a fixed range. Each mode is exposed twice: as a string property that the
 * UI and the XML serializer use, parsed to and from the enum, and as an enum property marked
 * XmlIgnore. The display attributes refer to methods here by name. GetHeaterMode fills the mode
 * combo, the IsXNotCustom checks lock a temperature unless its mode is Custom, and the Min, Max
 * and Default methods supply the limits. The CopyData overloads pull the four values from another
 * paper settings object or from a paper capability.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Roland.Api.VersaCamm;
using QUARORIO.PrnShared.Roland.VersaCamm.Capabilities;
using QUARORIO.Printers.Roland.Versa;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
namespace QUARORIO.Printers.Roland.VersaCamm
{
    internal class RolandVsAdvancedPaper : RolandAdvancedPaper, IRlCpAdvancedPaperProperties
    {
        #region Contants
        /// <summary>
        /// Dryer range is 30 to 50 with a default of 45; the setter and the limit methods both read
        /// these constants.
        /// </summary>
        private const int DryerTemperatureDegreeMinConst = 30;
        private const int DryerTemperatureDegreeMaxConst = 50;
        private const int DryerTemperatureDegreeDefaultConst = 45;

        /// <summary>
        /// Print heater range is 30 to 45 with a default of 35, which is narrower than the dryer
        /// range.
        /// </summary>
        private const int PrintHeaterTemperatureDegreeMinConst = 30;
        private const int PrintHeaterTemperatureDegreeMaxConst = 45;
        private const int PrintHeaterTemperatureDegreeDefaultConst = 35;
        #endregion

        /// <summary>
        /// No constructor assigns the modes, so they start at the enum's zero value until set or
        /// copied.
        /// </summary>
        private RlHeaterMode _printHeaterMode;
        /// <summary>
        /// Starts at the default of 35. A field initializer does not go through the clamping
        /// setter.
        /// </summary>
        private int _heaterTempDegree = PrintHeaterTemperatureDegreeDefaultConst;
        
        private RlHeaterMode _dryerMode;
        private int _dryerTempDegree = DryerTemperatureDegreeDefaultConst;

        /// <summary>
        /// Passes Guid.Empty to the base as the paper type.
        /// </summary>
        public RolandVsAdvancedPaper() : base(Guid.Empty)
        {
        }

        public RolandVsAdvancedPaper(Guid paperType) : base(paperType)
        {
        }

        public RolandVsAdvancedPaper(Guid paperType, IcpAdvancedPaper orig) : base(paperType, orig)
        {
        }

        public RolandVsAdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig) : base(paperType, orig)
        {
        }

        [QUARORIODisplay("Print Heater Temperature",
            "Custom Paper Settings", 
            "Print Heater Temperature", 
            Priority = 5,
            ResourceType = typeof(Resources),
            SourceName = nameof(GetHeaterMode), 
            UpdatePropertyName = nameof(PrintHeaterTemperatureDegree),
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayNameSearchValue = "PrinterHeater",
            DisplayDescriptionSearchValue = "PrinterHeater_Desc")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "PrintHeaterActive")]
        [Instance("PrinterTypePaper")]
        public string PrintHeaterModeDisplay
        {
            // ToString gives the enum member name, which is the same form GetHeaterMode uses for
            // its item values.
            get => _printHeaterMode.ToString();
            // Enum.Parse is case-sensitive here and throws on null or on a name that is not an
            // RlHeaterMode member, so only member names such as "Custom" are accepted.
            set => _printHeaterMode = (RlHeaterMode) Enum.Parse(typeof(RlHeaterMode), value);
        }

        /// <summary>
        /// Enum view of the same field as PrintHeaterModeDisplay; XmlIgnore keeps standard XML
        /// serialization from writing it, while the string property is stored as PrintHeaterActive.
        /// </summary>
        [XmlIgnore]
        public RlHeaterMode PrintHeaterMode
        {
            get => _printHeaterMode;
            set => _printHeaterMode = value;
        }

        [QUARORIODisplay("Print Heater Temperature",
            "Custom Paper Settings", 
            "Print Heater Temperature", 
            Priority = 4,
            ResourceType = typeof(Resources), 
            ReadOnlySource = nameof(IsPrintHeaterNotCustom),
            MinimumValueMethod = nameof(PrintHeaterTemperatureDegreeMin),
            MaximumValueMethod = nameof(PrintHeaterTemperatureDegreeMax),
            DefaultValueMethod = nameof(PrintHeaterTemperatureDegreeDefault),
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayNameSearchValue = "PrinterHeaterTemperature",
            DisplayDescriptionSearchValue = "PrinterHeaterTemperature_Desc")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "PrintHeaterTemperatureDegree")]
        [Instance("PrinterTypePaper")]
        public int PrintHeaterTemperatureDegree
        {
            get => _heaterTempDegree;
            // Stores the value first, then overwrites it if it is out of range. For example, 50
            // becomes 45, 20 becomes 30, and 40 is kept. Only one of the two checks can fire for a
            // given value.
            set
            {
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
        /// Returns the limit as an invariant-culture string; the attribute names this method, and
        /// the Max and Default methods, in MinimumValueMethod, MaximumValueMethod and
        /// DefaultValueMethod.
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

        [QUARORIODisplay("Dryer Temperature",
            "Custom Paper Settings", 
            "Dryer Temperature", 
            Priority = 3,
            ResourceType = typeof(Resources), 
            SourceName = nameof(GetHeaterMode), 
            UpdatePropertyName = nameof(DryerTemperatureDegree),
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayNameSearchValue = "Dryer",
            DisplayDescriptionSearchValue = "Dryer_Desc")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "DryerActive")]
        [Instance("PrinterTypePaper")]
        public string DryerModeDisplay
        {
            get => _dryerMode.ToString();
            // Same parsing rules as PrintHeaterModeDisplay: a null or unknown name throws.
            set => _dryerMode = (RlHeaterMode)Enum.Parse(typeof(RlHeaterMode), value);
        }

        [XmlIgnore]
        public RlHeaterMode DryerMode
        {
            get => _dryerMode;
            set => _dryerMode = value;
        }

        [QUARORIODisplay("Dryer Temperature",
            "Custom Paper Settings", 
            "Dryer Temperature", 
            Priority = 2,
            ResourceType = typeof(Resources), 
            ReadOnlySource = nameof(IsDryerNotCustom),
            MinimumValueMethod = nameof(DryerTemperatureDegreeMin),
            MaximumValueMethod = nameof(DryerTemperatureDegreeMax),
            DefaultValueMethod = nameof(DryerTemperatureDegreeDefault),
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayNameSearchValue = "DryerTemperature",
            DisplayDescriptionSearchValue = "DryerTemperature_Desc")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "DryerTemperatureDegree")]
        [Instance("PrinterTypePaper")]
        public int DryerTemperatureDegree
        {
            get => _dryerTempDegree;
            // Clamps to 30 through 50 in the same way as the print heater setter. For example, 55
            // becomes 50, 10 becomes 30, and 45 is kept.
            set
            {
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

        /// <summary>
        /// Dryer limits as invariant-culture strings, referenced by name from the
        /// DryerTemperatureDegree attribute.
        /// </summary>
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
 
        /// <summary>
        /// Overrides the base feed speed default with 16 for this paper type.
        /// </summary>
        protected override int PaperFeedSpeedDefault => 16;

        #region Combo Values

        /// <summary>
        /// Each item pairs a localized caption with an enum member name, the exact string the
        /// Display setters parse. The items appear in the order Default, Custom, Off.
        /// </summary>
        public QUARORIOPropertyItemCollection GetHeaterMode(object target, PropertyInfo property)
        {
            var result = new QUARORIOPropertyItemCollection
            {
                {Resources.PrinterDefaultSettings, RlHeaterMode.Default.ToString()},
                {Resources.Custom, RlHeaterMode.Custom.ToString()},
                {Resources.Main_Off, RlHeaterMode.Off.ToString()}
            };

            return result;
        }

        /// <summary>
        /// ReadOnlySource for the print heater temperature: it is true for every mode except
        /// Custom. Both parameters are ignored.
        /// </summary>
        public bool IsPrintHeaterNotCustom(object target, PropertyInfo property)
        {
            return _printHeaterMode != RlHeaterMode.Custom;
        }

        /// <summary>
        /// Same rule for the dryer temperature: it is editable only while the dryer mode is Custom.
        /// </summary>
        public bool IsDryerNotCustom(object target, PropertyInfo property)
        {
            return _dryerMode != RlHeaterMode.Custom;
        }

        #endregion

        /// <summary>
        /// The base copy runs first. The heater and dryer fields are copied only when the source
        /// implements IRlCpAdvancedPaperProperties; otherwise they keep their current values.
        /// </summary>
        public override void CopyData(IAdvancedPaperLegacy @from)
        {
            base.CopyData(@from);
            if (from is IRlCpAdvancedPaperProperties)
            {
                var iRlCpAdvancedPaperProperties = from as IRlCpAdvancedPaperProperties;

                PrintHeaterMode = iRlCpAdvancedPaperProperties.PrintHeaterMode;
                // Goes through the clamping setter, so an out-of-range source temperature such as
                // 60 is stored as 45.
                PrintHeaterTemperatureDegree = iRlCpAdvancedPaperProperties.PrintHeaterTemperatureDegree;

                DryerMode = iRlCpAdvancedPaperProperties.DryerMode;
                DryerTemperatureDegree = iRlCpAdvancedPaperProperties.DryerTemperatureDegree;
            }
        }

        /// <summary>
        /// Copies from a paper capability; only an RlPaper source supplies heater data, and any
        /// other type gets just the base copy.
        /// </summary>
        public override void CopyData(ICapPaper @from)
        {
            base.CopyData(@from);
            if (from is RlPaper)
            {
                var printerPaper = from as RlPaper;

                PrintHeaterMode = printerPaper.PrintHeaterMode;
                // The capability's PrintHeaterTemperature and DryerTemperature map onto the degree
                // properties, and the setters clamp them to 30–45 and 30–50.
                PrintHeaterTemperatureDegree = printerPaper.PrintHeaterTemperature;

                DryerMode = printerPaper.DryerMode;
                DryerTemperatureDegree = printerPaper.DryerTemperature;
            }
        }
    }
}
