/*
 * XML-serialization classes for the "RolandLEC2" capability description: a manufacturer holds
 * models, and each model holds ink sets, papers, print modes and rotary configurations. The
 * overridden array properties keep their values in the base classes. They exist so that XmlElement
 * attributes can name the derived element types, which makes XmlSerializer build Rl2PrinterModel,
 * Rl2InkSet, Rl2Paper and Rl2PrintMode objects. A paper turns its raw heater and dryer text into a
 * mode and a temperature, and a print mode derives its gloss and white flags from its color mode.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    #region Printer

    [XmlRoot(ElementName = "Manufacturer", Namespace = "RolandLEC2")]
    [Serializable]
    public class Rl2Manufacturer : Manufacturer
    {
        /// <summary>
        /// Each &lt;Model&gt; element under the manufacturer is read as an Rl2PrinterModel; the
        /// values stay in the base Models array.
        /// </summary>
        [XmlElement(ElementName = "Model", Type = typeof(Rl2PrinterModel))]
        public override Model[] Models
        {
            get { return base.Models; }
            set { base.Models = value; }
        }
    }

    [XmlRoot(ElementName = "Model", Namespace = "RolandLEC2")]
    public class Rl2PrinterModel : Model
    {
        private RotaryConfig[] _rotaryConfigurations;

        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        [XmlElement(ElementName = "InkSet", Type = typeof(Rl2InkSet))]
        public override InkSet[] InkSets
        {
            get { return base.InkSets; }
            set { base.InkSets = value; }
        }

        [XmlElement(ElementName = "Paper", Type = typeof(Rl2Paper))]
        public override Paper[] Papers
        {
            get { return base.Papers; }
            set { base.Papers = value; }
        }

        /// <summary>
        /// The Printing classes that name Rl2Manufacturer skip every print mode that is not an
        /// Rl2PrintMode, so their lookups depend on this mapping.
        /// </summary>
        [XmlElement(ElementName = "PrintMode", Type = typeof(Rl2PrintMode))]
        public override PrintMode[] PrintModes
        {
            get { return base.PrintModes; }
            set { base.PrintModes = value; }
        }

        /// <summary>
        /// Unlike the other arrays, this one is stored in this class. Each &lt;RotaryConfig&gt;
        /// element sits directly under &lt;Model&gt; with no wrapper element and becomes one array
        /// entry.
        /// </summary>
        [XmlElement(ElementName = "RotaryConfig", Type = typeof(RotaryConfig))]
        public RotaryConfig[] RotaryConfigurations
        {
            get { return _rotaryConfigurations; }
            set { _rotaryConfigurations = value; }
        }
    }

    #endregion

    #region Paper

    [XmlRoot(ElementName = "Paper", Namespace = "RolandLEC2")]
    public class Rl2Paper : RlPaperBase
    {
        /// <summary>
        /// Raw text as read from XML: an integer, "OFF", or anything else; the properties below
        /// classify it.
        /// </summary>
        private string _heater;
        private string _dryer;

        public string Heater
        {
            get { return _heater; }
            set { _heater = value; }
        }
        [XmlIgnore]
        public Roland.Api.RlHeaterMode PrintHeaterMode
        {
            get
            {
                // Order matters: text that parses as an Int32 is Custom, then the exact,
                // case-sensitive "OFF" is Off. Null, empty or other text such as "off" falls to
                // Default.
                int tempvalue;
                if (Int32.TryParse(_heater, out tempvalue))
                    return Roland.Api.RlHeaterMode.Custom;
                if (_heater == "OFF")
                    return Roland.Api.RlHeaterMode.Off;

                return Roland.Api.RlHeaterMode.Default;
            }
        }

        [XmlIgnore]
        public int PrintHeaterTemperature
        {
            // Gives the parsed number only in Custom mode, e.g. "40" gives 40; "OFF" or null gives
            // 30. Parse only sees text that TryParse has already accepted.
            get { return PrintHeaterMode == Roland.Api.RlHeaterMode.Custom ? Int32.Parse(_heater) : 30; } 
        }

        public string Dryer
        {
            get { return _dryer; }
            set { _dryer = value; }
        }
        [XmlIgnore]
        public Roland.Api.RlHeaterMode DryerMode
        {
            get
            {
                int tempvalue;
                // Same classification as PrintHeaterMode, applied to the dryer text.
                if (Int32.TryParse(_dryer, out tempvalue))
                    return Roland.Api.RlHeaterMode.Custom;
                if (_dryer == "OFF")
                    return Roland.Api.RlHeaterMode.Off;

                return Roland.Api.RlHeaterMode.Default;
            }
        }

        [XmlIgnore]
        public int DryerTemperature
        {
            // e.g. "60" gives 60; "OFF", null or other non-numeric text gives 45.
            get { return DryerMode == Roland.Api.RlHeaterMode.Custom ? Int32.Parse(_dryer) : 45; } 
        }

        [XmlIgnore]
        public String HeaterTemperature
        {
            // Joins the raw strings, not the derived temperatures: Heater "40" and Dryer "OFF"
            // give "40,OFF", and a null part becomes empty, as in ",OFF".
            get { return string.Format("{0},{1}", Heater, Dryer); }
        }
    }

    #endregion
    #region PrintMode

    [XmlRoot(ElementName = "PrintMode", Namespace = "RolandLEC2")]
    public class Rl2PrintMode : RlPrintModeBase, IRlBasePrintMode, QUARORIO.PrnShared.Api.Capabilities.IPmCapAdditionalPrintModes
    {
        private string _uvLamp;
        private string _uvLampPosition;
        private string _uvLampPowerControl;
        private string _uvLampEnable;
        private string _stepFeed;
        private double _scanInterval;
        private int _dryingTime;
        private RlColorModeEnum _colorMode;
        private Guid[] _additionalPrintModes;
        /// <summary>
        /// Starts as "OFF", so the value stays "OFF" when &lt;ReversePrint&gt; is absent;
        /// deserialization only sets the elements it finds.
        /// </summary>
        private string _reversePrintRoland = "OFF";

        public string UVLamp
        {
            get { return _uvLamp; }
            set { _uvLamp = value; }
        }
        
        public string UVLampPosition
        {
            get { return _uvLampPosition; }
            set { _uvLampPosition = value; }
        }

        public string UVLampPowerControl
        {
            get { return _uvLampPowerControl; }
            set { _uvLampPowerControl = value; }
        } 

        public string UVLampEnable
        {
            get { return _uvLampEnable; }
            set { _uvLampEnable = value; }
        }

        public string StepFeed
        {
            // Only the exact text "OFF" means off; null, empty or any other text reads as "ON".
            // The setter stores the same normalized value, so after a set the field holds only
            // "ON" or "OFF", and a never-set null field also reads "ON".
            get { return (_stepFeed == null || !_stepFeed.Equals("OFF")) ? "ON" : "OFF"; }
            set { _stepFeed = (value != null && value.Equals("OFF")) ? "OFF" : "ON"; }
        }

        public double ScanInterval
        {
            get { return _scanInterval; }
            set { _scanInterval = value;}
        }

        public int DryingTime
        {
            get { return _dryingTime; }
            set { _dryingTime = value; }
        }

        public RlColorModeEnum ColorMode
        {
            get { return _colorMode; }
            set { _colorMode = value; }
        }

        /// <summary>
        /// Hides the base method rather than overriding it. Only calls made through an Rl2PrintMode
        /// reference get this value; calls through a base-typed reference run the base version.
        /// </summary>
        public new RlColorModeEnum GetColorMode()
        {
            return _colorMode;
        }

        /// <summary>
        /// Each repeated &lt;AdditionalPrintModeId&gt; element, with no wrapper, becomes one Guid
        /// in the array.
        /// </summary>
        [XmlElement(ElementName = "AdditionalPrintModeId")]
        public Guid[] AdditionalPrintModes
        {
            get { return _additionalPrintModes; }
            set { _additionalPrintModes = value; }
        }

        [XmlElement(ElementName = "ReversePrint")]
        public string ReversePrintRoland
        {
            get { return _reversePrintRoland; }
            set { _reversePrintRoland = value; }
        }

        [XmlIgnore]
        public Boolean Gloss
        {
            get
            {
                // True for eight color modes: the matte, gloss and emboss modes, single and
                // doubled. The white modes and all others give false.
                return _colorMode == RlColorModeEnum.CMYKMatte || _colorMode == RlColorModeEnum.Matte || _colorMode == RlColorModeEnum.Gloss || _colorMode == RlColorModeEnum.Emboss ||
                    _colorMode == RlColorModeEnum.CMYKMatteMatte || _colorMode == RlColorModeEnum.MatteMatte || _colorMode == RlColorModeEnum.GlossGloss || _colorMode == RlColorModeEnum.EmbossEmboss;
            }
        }

        [XmlIgnore]
        public override Boolean HasExtraGloss
        {
            get
            {
                // Needs both exactly five output channels and a gloss-type color mode; e.g. Gloss
                // with four channels gives false.
                if (OutputChannels == 5)
                    return Gloss;
                return false;
            }
        }

        [XmlIgnore]
        public override Boolean HasExtraWhite
        {
            get
            {
                // Unlike HasExtraGloss, this ignores OutputChannels; it is true only for the four
                // white color modes listed.
                return _colorMode == RlColorModeEnum.CMYKWhiteWhite || _colorMode == RlColorModeEnum.WhiteWhiteCMYK || _colorMode == RlColorModeEnum.WhiteWhite || _colorMode == RlColorModeEnum.WhiteWhiteReverse;
            }
        }

    }
    #endregion
    #region RotaryConfig

    /// <summary>
    /// Record pairing an integer Diameter with two nozzle mask strings and a pass mask, read from
    /// &lt;RotaryConfig&gt; elements under a model.
    /// </summary>
    [XmlRoot(ElementName = "RotaryConfig", Namespace = "RolandLEC2")]
    public class RotaryConfig
    {
        private int _diameter;
        private string _nozzleMask_A;
        private string _nozzleMask_B;
        private int _passMask;

        public int Diameter
        {
            get { return _diameter; }
            set { _diameter = value; }
        }
        public string NozzleMask_A
        {
            get { return _nozzleMask_A; }
            set { _nozzleMask_A = value; }
        }

        public string NozzleMask_B
        {
            get { return _nozzleMask_B; }
            set { _nozzleMask_B = value; }
        }

        public int PassMask
        {
            get { return _passMask; }
            set { _passMask = value; }
        }
    }

    #endregion
}
