/*
 * Describes one Mutoh print mode, read from the "PrintMode" XML element, with many raw string
 * settings and several derived values. Resolutions default to 1440 by 1440 and are serialized as
 * ScanResolution and FeedResolution. Setting OutputChannels also sets InputChannels. ColorMode
 * drives Gloss and HasExtraWhite, and five output channels turn on HasExtraGloss and
 * UseLinearization. ResolutionId packs both resolutions into one long. MutohPrinting uses it to
 * group and match modes.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Mutoh.Api;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    [System.Xml.Serialization.XmlRoot(ElementName = "PrintMode", Namespace = "MutohVJ")]
    public class MutohPrintMode : global::QUARORIO.PrnShared.Printer.PrintMode, ICapChannelConfig, IMutohBasePrintMode
    {
        public string JobType;
        public string DotType;
        public string DotSizeDefinition;

        private string _uvLamp;
        private string _uvLampPosition;
        private string _uvLampPowerControl;
        private string _uvLampEnable;
        /// <summary>
        /// This is the upper bound that ValidateScanSped clamps to.
        /// </summary>
        public int ScanSpeed;
        public int ScanSpeedMax;
        private string _stepFeed;
        public string FeedSpeed;
        public string PassesPerLine;
        public string FeedLines;
        public int Overprint;
        public string PassMask;
        public string NozzleMask;
        public string PlaneMask;
        public string PlaneAllocation;
        private double _scanInterval;
        private int _dryingTime;
        public string ChannelConfig;
        private MutohColorModeEnum _colorMode;
        private bool _reverse;

        public MutohPrintMode()
        {
            // These defaults apply only when the XML leaves out ScanResolution or FeedResolution.
            HorizontalResolution = 1440;
            VerticalResolution = 1440;
        }

        public string UVLamp { get { return _uvLamp; } set { _uvLamp = value; } }

        public string UVLampPosition { get { return _uvLampPosition; } set { _uvLampPosition = value; } }

        public string UVLampPowerControl { get { return _uvLampPowerControl; } set { _uvLampPowerControl = value; } }

        public string UVLampEnable { get { return _uvLampEnable; } set { _uvLampEnable = value; } }

        /// <summary>
        /// Both the getter and the setter normalize the value. Only the exact string "OFF" stays
        /// "OFF". Null, "off" or any other text reads and stores as "ON".
        /// </summary>
        public string StepFeed { get { return _stepFeed == null || !_stepFeed.Equals("OFF") ? "ON" : "OFF"; } set { _stepFeed = value != null && value.Equals("OFF") ? "OFF" : "ON"; } }

        public double ScanInterval { get { return _scanInterval; } set { _scanInterval = value; } }

        public int DryingTime { get { return _dryingTime; } set { _dryingTime = value; } }

        public MutohColorModeEnum ColorMode { get { return _colorMode; } set { _colorMode = value; } }

        /// <summary>
        /// Returns the same value as the ColorMode property.
        /// </summary>
        public MutohColorModeEnum GetColorMode()
        {
            return ColorMode;
        }

        /// <summary>
        /// Returns true if a gloss ink is used for this color mode
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Gloss
        {
            get
            {
                // True for every matte, gloss and emboss mode, single or doubled. This includes
                // the CMYK-prefixed matte variants.
                return _colorMode == MutohColorModeEnum.CMYKMatte ||
                       _colorMode == MutohColorModeEnum.Matte ||
                       _colorMode == MutohColorModeEnum.Gloss ||
                       _colorMode == MutohColorModeEnum.Emboss ||
                       _colorMode == MutohColorModeEnum.CMYKMatteMatte ||
                       _colorMode == MutohColorModeEnum.MatteMatte ||
                       _colorMode == MutohColorModeEnum.GlossGloss ||
                       _colorMode == MutohColorModeEnum.EmbossEmboss;
            }
        }

        /// <summary>
        /// Returns true if this color mode has a second gloss color (in 5 channel mode)
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool HasExtraGloss
        {
            get
            {
                // Needs both conditions. A gloss mode with four output channels gives false.
                return OutputChannels == 5 && Gloss;
            }
        }

        /// <summary>
        /// Returns true if this color mode has extra white
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool HasExtraWhite
        {
            get
            {
                // Only these four modes have a second white.
                return _colorMode == MutohColorModeEnum.CMYKWhiteWhite ||
                       _colorMode == MutohColorModeEnum.WhiteWhiteCMYK ||
                       _colorMode == MutohColorModeEnum.WhiteWhite ||
                       _colorMode == MutohColorModeEnum.WhiteWhiteReverse;
            }
        }



        /// <summary>
        /// The XML names follow the print axes: horizontal is the scan direction and vertical is
        /// the feed direction.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "ScanResolution")]
        public override int HorizontalResolution
        {
            get { return base.HorizontalResolution; }
            set { base.HorizontalResolution = value; }
        }

        [System.Xml.Serialization.XmlElement(ElementName = "FeedResolution")]
        public override int VerticalResolution
        {
            get { return base.VerticalResolution; }
            set { base.VerticalResolution = value; }
        }

        public override int OutputChannels
        {
            get
            {
                return base.OutputChannels;
            }
            set
            {
                // Setting OutputChannels keeps InputChannels equal to it. Code that later sets
                // InputChannels on its own can make the two differ.
                base.OutputChannels = value;
                // also set InputChannels !!
                base.InputChannels = value;
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public override bool UseLinearization
        {
            // Derived from the channel count rather than stored. It is true only with exactly five
            // output channels.
            get { return OutputChannels == 5; }
        }
        
        public bool Reverse
        {
            get { return _reverse; }
            set { _reverse = value; }
        }

        public int BitPerPixel
        {
            // An alias for OutputBitDepth, exposed under the name used in the mode data.
            get { return OutputBitDepth; }
            set { OutputBitDepth = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ICapExternalFile ConfigFile
        {
            get
            { // create new extern file only if resource name are not null
                // Each read creates a new ExternalFile object, so callers should not expect to get
                // the same instance twice.
                return ChannelConfig != null ? new global::QUARORIO.PrnShared.Printer.ExternalFile(ChannelConfig) : null;
            }
        }

        /// <summary>
        /// Creates a hash specific to this mode from the resolution.
        /// This is an unique id, because horizontal as vertical resolution 
        /// will never exceed INT MaxValue. The 32 highest bits are occupied by 
        /// horizontal res, the 32 lowest bits by the vertical resolution.
        /// This is used as Key to obtain all modes supporting this resolution.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public long ResolutionId
        {
            get
            {
                // For example, 1440 horizontal and 720 vertical give 1440 × 2^32 + 720 =
                // 6184752906960. The uint cast keeps a vertical value inside the low 32 bits
                // without sign extension.
                return ((long)HorizontalResolution) << 32 | (uint)VerticalResolution;
            }
        }

        /// <summary>
        /// Validates the scan speed within 150 <= scanSpeed <= ScanSpeedMax
        /// </summary>
        /// <param name="scanSpeed"></param>
        public void ValidateScanSped(ref int scanSpeed)
        {
            // The order matters: Max raises the value to 150, then Min caps it at ScanSpeedMax.
            // With a maximum of 600, 100 becomes 150, 800 becomes 600 and 300 stays 300. A maximum
            // below 150 wins over the floor.
            scanSpeed = Math.Max(scanSpeed, 150);
            scanSpeed = Math.Min(scanSpeed, ScanSpeedMax);
        }

        private Guid GenerateGuid(int a, short b, short c)
        {
            byte[] d = new byte[8];
            return new Guid(a,b,c,d);
        }
    }
}
