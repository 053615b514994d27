/*
 * Holds the JV-33 media settings of an advanced paper: feed speed, stand-by and off times, three
 * heater temperatures and the absorption fan, each exposed as a displayed, XML-serialized
 * property. The setters clamp input: anything below -1 is stored as -1, and the three heaters are
 * also capped at 50. CopyData reads the same seven values from any source that implements the
 * JV-33 properties interface, after the base data has been copied. Clone builds a new instance
 * through the UI-frontend copy constructor. Absorbability supplies the choices shown for the
 * absorption fan.
 */
using System;
using System.Reflection;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Mimaki.JV33.Api;
using QUARORIO.PrnShared.Mimaki.JV33.CpAction;
using QUARORIO.Printers.Adapter;
using QUARORIO.Printers.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers.Mimaki.JV33
{
    /// <summary>
    /// Printer specific class for advanced paper definition.
    /// </summary>
    internal class MimakiJV33AdvancedPaper : AdapterAdvancedPaper, IMiJvCpAdvancedPaperProperties, IAdvancedPaperWithParent, IAdvancedPaperLegacy
    {
        /// <summary>
        /// The seven fields below start at 0. The setters keep them at -1 or above, but CopyData
        /// writes them directly without that check.
        /// </summary>
        private int _mediaFeedSpeed;
        private int _standbyTime;
        private int _offTime;
        private int _preHeater;
        private int _printHeater;
        private int _postHeater;
        /// <summary>
        /// Unlike the others, this field has no clamp in its setter. The display offers only 1 to 4
        /// through Absorbability.
        /// </summary>
        private int _absorptionFan;

        /// <summary>
        /// Constructor to initialize an object with specific paper type.
        /// </summary>
        public MimakiJV33AdvancedPaper() : base(Guid.Empty)
        {
        }
        
        /// <summary>
        /// Constructor to initialize an object with specific paper type.
        /// </summary>
        public MimakiJV33AdvancedPaper(Guid paperType) : base(paperType)
        {
        }
        
        /// <summary>
        /// Constructor to initialize a common cp8 object
        /// </summary>
        public MimakiJV33AdvancedPaper(Guid paperType, IcpAdvancedPaper orig) : base(paperType, orig)
        {
        }

        /// <summary>
        ///     Creates a new custom paper info update object.
        /// </summary>
        /// <param name="paperType">
        ///     Contains the paper type GUID
        /// </param>
        /// <param name="orig">
        ///     The original ICpAdvancedPaper object
        /// </param>
        /// <remarks>
        ///     This is a copy constructor which can be used to convert data instances from
        ///     different frameworks.
        /// </remarks>
        public MimakiJV33AdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig) : base(paperType, orig)
        {
        }

        /// <summary>
        /// Absorption power for the paper
        /// </summary>
        [QUARORIODisplay("Absorption fan", "Print Settings", "Sets the absorbability of the absorption fan 1(low) ... 4(high)",
             Priority = 2, ContainsDefaultValue = true,
             ResourceType = typeof(Resources), SourceName = "Absorbability", UpdatePropertyName = "AbsorptionFan",
             DisplayNameSearchValue = "AbsorptionFan", CategoryNameSearchValue = "AdvancedPaper",
             DisplayDescriptionSearchValue = "AbsorptionFanDescription")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "AbsorptionFan")]
        public int AbsorptionFan
        {
            get
            {
                return this._absorptionFan;
            }

            set
            {
                // Stores any value as given. Limiting it to 1 to 4 depends on the choices from
                // Absorbability.
                this._absorptionFan = value;
            }
        }

        /// <summary>
        /// the feed speed on the roll
        /// </summary>
        [QUARORIODisplay("Media Feed Speed", "Media Feed Settings", "Media Feed Speed",
             Priority = 3, ContainsDefaultValue = true,
             ResourceType = typeof(Resources), UpdatePropertyName = "MediaFeedSpeed",
             DisplayNameSearchValue = "MediaFeedSpeed", CategoryNameSearchValue = "AdvancedPaper",
             DisplayDescriptionSearchValue = "MediaFeedSpeedDescription")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "MediaFeedSpeed")]
        public int MediaFeedSpeed
        {
            get
            {
                return this._mediaFeedSpeed;
            }

            set
            {
                // Any value below -1 becomes -1, so -1 is the lowest value stored. For example, -7
                // becomes -1, while -1 and 0 are kept.
                if (value < -1)
                {
                    this._mediaFeedSpeed = -1;
                    return;
                }

                this._mediaFeedSpeed = value;
            }
        }
        /// <summary>
        /// stand-by time for the printer
        /// </summary>
        [QUARORIODisplay("Stand-by time mode in minute", "Adjust and Set Heater Temperature", "Sets the stand-by time setting mode.",
             Priority = 5, ContainsDefaultValue = true,
             ResourceType = typeof(Resources), UpdatePropertyName = "StandbyTime",
             DisplayNameSearchValue = "Standbytimemode", CategoryNameSearchValue = "AdvancedPaper",
             DisplayDescriptionSearchValue = "StandbytimemodeDescription")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "StandbyTime")]
        public int StandbyTime
        {
            get
            {
                return this._standbyTime;
            }

            set
            {
                // Same lower clamp as MediaFeedSpeed: -3 is stored as -1. There is no upper bound.
                if (value < -1)
                {
                    this._standbyTime = -1;
                    return;
                }

                this._standbyTime = value;
            }
        }
        /// <summary>
        /// OFF time for the printer after standby
        /// </summary>
        [QUARORIODisplay("OFF time mode in minute", "Adjust and Set Heater Temperature", "Sets the stand-by time in one-minute increment.",
             Priority = 6, ContainsDefaultValue = true,
             ResourceType = typeof(Resources), UpdatePropertyName = "OffTime",
             DisplayNameSearchValue = "OFFtimemode", CategoryNameSearchValue = "AdvancedPaper",
             DisplayDescriptionSearchValue = "OFFtimemodeDescription")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "OffTime")]
        public int OffTime
        {
            get
            {
                return this._offTime;
            }

            set
            {
                // Same lower clamp, no upper bound. For example, 120 minutes is stored unchanged.
                if (value < -1)
                {
                    this._offTime = -1;
                    return;
                }

                this._offTime = value;
            }
        }
        /// <summary>
        /// pre head temperature parameter
        /// </summary>
        [QUARORIODisplay("Pre-heater temperature in centigrade (°C)", "Adjust and Set Heater Temperature", "This parameter specifies the temperature of the pre-heater in centigrade (°C).",
             Priority = 7, ContainsDefaultValue = true,
             ResourceType = typeof(Resources), UpdatePropertyName = "PreHeater",
             DisplayNameSearchValue = "Preheatertemperature", CategoryNameSearchValue = "AdvancedPaper",
             DisplayDescriptionSearchValue = "PreheatertemperatureDescription")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "PreHeater")]
        public int PreHeater
        {
            get
            {
                return this._preHeater;
            }

            set
            {
                // The lower clamp is checked first, then the cap at 50. For example, -4 becomes
                // -1, 60 becomes 50 and 45 is kept.
                if (value < -1)
                {
                    this._preHeater = -1;
                    return;
                }

                if (value > 50)
                {
                    this._preHeater = 50;
                    return;
                }

                this._preHeater = value;
            }
        }

        /// <summary>
        /// print head temperature parameter
        /// </summary>
        [QUARORIODisplay("Print heater temperature in centigrade (°C)", "Adjust and Set Heater Temperature", "Specifies the temperature of the print heater in centigrade (°C).",
             Priority = 8, ContainsDefaultValue = true,
             ResourceType = typeof(Resources), UpdatePropertyName = "PrintHeater",
             DisplayNameSearchValue = "Printheatertemperature", CategoryNameSearchValue = "AdvancedPaper",
             DisplayDescriptionSearchValue = "PrintheatertemperatureDescription")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "PrintHeater")]
        public int PrintHeater
        {
            get
            {
                return this._printHeater;
            }

            set
            {
                // Same range as PreHeater, -1 to 50. For example, 51 is stored as 50.
                if (value < -1)
                {
                    this._printHeater = -1;
                    return;
                }

                if (value > 50)
                {
                    this._printHeater = 50;
                    return;
                }

                this._printHeater = value;
            }
        }

        /// <summary>
        /// post head temperature parameter
        /// </summary>
        [QUARORIODisplay("Post-heater temperature in centigrade (°C)", "Adjust and Set Heater Temperature", "Specifies the after heater temperature in centigrade (°C).",
             Priority = 9, ContainsDefaultValue = true,
             ResourceType = typeof(Resources), UpdatePropertyName = "PostHeater",
             DisplayNameSearchValue = "Postheatertemperature", CategoryNameSearchValue = "AdvancedPaper",
             DisplayDescriptionSearchValue = "PostheatertemperatureDescription")]
        [QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "PostHeater")]
        public int PostHeater
        {
            get
            {
                return this._postHeater;
            }

            set
            {
                // Same range as the other heaters: values outside -1 to 50 are pulled to the
                // nearest bound.
                if (value < -1)
                {
                    this._postHeater = -1;
                    return;
                }

                if (value > 50)
                {
                    this._postHeater = 50;
                    return;
                }

                this._postHeater = value;
            }
        }

        /// <summary>
        ///     Parent paper.
        /// </summary>
        [QUARORIODisplay("Parent Paper", "Advanced", "The paper to derive the print modes from.",
             SourceName = "GetParentPapers",
             Priority = 1,
             ResourceType = typeof(Localized.Resources.Properties.Resources), DisplayNameSearchValue = "ParentPaper",
             CategoryNameSearchValue = "Advanced", DisplayDescriptionSearchValue = "PaperToDerivePrintModes")]
        [QUARORIOEnumGroup("AdvancedParentPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "ParentPaper")]
        public override Guid ParentPaper
        {
            get
            {
                return base.ParentPaper;
            }
            set
            {
                // An unchanged value returns early, so the base setter runs only on a real change.
                if (base.ParentPaper == value)
                {
                    return;
                }
                base.ParentPaper = value;
            }
        }

        /// <summary>
        ///     Copies data from another instance to this one.
        /// </summary>
        /// <param name="from">
        ///     The instance from which to copy the data.
        /// </param>
        public override void CopyData(IAdvancedPaperLegacy from)
        {
            // The base copy runs first, so a source without the JV-33 interface still passes on
            // its common paper data.
            base.CopyData(from);

            IMiJvCpAdvancedPaperProperties p = from as IMiJvCpAdvancedPaperProperties;
            // A source without the JV-33 properties leaves the seven local fields as they were.
            if (p == null)
            {
                return;
            }
            // Fields are assigned directly instead of through the setters, so out-of-range values
            // from the source are not clamped. For example, a PreHeater of 80 stays 80.
            _mediaFeedSpeed = p.MediaFeedSpeed;
            _standbyTime = p.StandbyTime;
            _offTime = p.OffTime;
            _preHeater = p.PreHeater;
            _printHeater = p.PrintHeater;
            _postHeater = p.PostHeater;
            _absorptionFan = p.AbsorptionFan;
        }

        /// <summary>
        /// <see cref="ICloneable"/>
        /// </summary>
        public override object Clone()
        {
            // The cast picks the IcpAdvancedPaperUiFrontend copy constructor instead of the
            // IcpAdvancedPaper one, and the current paper type is passed on.
            return new MimakiJV33AdvancedPaper(base.PaperType, (IcpAdvancedPaperUiFrontend)this);
        }

        /// <summary>
        /// Absorption fan values
        /// </summary>
        /// <returns></returns>
        public QUARORIOPropertyItemCollection Absorbability(object target, PropertyInfo property)
        {
            // This method is named as SourceName on AbsorptionFan's display attribute. It maps
            // four localized levels to the values 1 (lowest) through 4 (high).
            return new QUARORIOPropertyItemCollection
                {
                    {Localized.Resources.Properties.Resources.Lowest, 1},
                    {Localized.Resources.Properties.Resources.Low, 2},
                    {Localized.Resources.Properties.Resources.Middle, 3},
                    {Localized.Resources.Properties.Resources.High, 4},
                };
        }
    }
}
