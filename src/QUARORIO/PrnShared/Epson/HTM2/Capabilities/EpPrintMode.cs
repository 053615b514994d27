/*
 * Describes one Epson print mode as loaded from EpsonSCS XML and derives processing choices from
 * it. The output channel count decides whether the mode is a Quarorio mode (9, 10 or 11 channels).
 * That flag, together with the proof type, picks the calibration type, the processing resolution
 * and which external gradation and distortion files apply. ColorMode drives the derived layer
 * count, the layer order and the white and metallic flags. The forwarding overrides of
 * OutputChannels and the two resolutions add nothing except an XML namespace for their elements.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.HTM2.Capabilities
{
    [XmlRoot(ElementName = "PrintMode", Namespace = "EpsonSCS")] 
    public class EpPrintMode : PrintMode, ICapChannelConfig
    {
        // Members
        private int _printModeIndex;
        /// <summary>
        /// Halftone resolutions. They replace the print resolution in processing only for contone
        /// proofs in Quarorio modes.
        /// </summary>
        private int _htResolutionH;
        private int _htResolutionV;
        private EpColorModeEnum _colorMode;
        private bool _reverse;
        /// <summary>
        /// Text handed to ExternalFile by ConfigFile; a null value means there is no channel
        /// configuration file.
        /// </summary>
        public string ChannelConfig;

        /// <summary>
        /// The ink densities start at 100 and stay at 100 when the XML omits their elements,
        /// because XmlSerializer sets only the elements it finds.
        /// </summary>
        private int _inkDensity = 100;               // Ink Density        
        private int _inkDensityWhite = 100;          // Ink Density White
        private int _inkDensityMetal = 100;          // Ink Density Metallic

        /// <summary>
        /// Every new instance starts with OutputBitDepth 2.
        /// </summary>
        public EpPrintMode() { OutputBitDepth = 2; }

        #region overridden: PrintMode
        [XmlElement(Namespace = "PrnTypes")]
        public override int OutputChannels { get { return base.OutputChannels; } set { base.OutputChannels = value; } }
        [XmlElement(Namespace = "PrnTypes")]
        public override int HorizontalResolution { get { return base.HorizontalResolution; } set { base.HorizontalResolution = value; } }
        [XmlElement(Namespace = "PrnTypes")]
        public override int VerticalResolution { get { return base.VerticalResolution; } set { base.VerticalResolution = value; } }

        public override int InputChannels
        {
            get
            {
                // Maps output channels to input channels as follows: 4 gives 4, 5 gives 5, 9 gives
                // 6, and 10 and 11 both give 7. Any other count, including 0, falls back to 4.
                switch (OutputChannels)
                {
                    case 4: return 4;
                    case 5: return 5;
                    case 9: return 6;
                    case 10: return 7;
                    case 11: return 7;                    
                    default: return 4;
                }
            }
        }

        public override bool QuarorioPrintMode
        {
            get { return OutputChannels == 9 || OutputChannels == 10 || OutputChannels == 11; }
        }

        public override ProfileExtensionType RequiredCaliType
        {
            // Quarorio modes require Mxc calibration data; all other modes require Mx4.
            get { return (QuarorioPrintMode ? ProfileExtensionType.Mxc : ProfileExtensionType.Mx4); }
        }

        public override int ProcessingChainVersion(ProofType forProofStyle)
        {
            // Returns 0 for every proof type.
            return 0;
        }

        public override double ProcessingResolutionDpi(ProofType forProofStyle)
        {
            // The condition reads as (proof is ContoneProof and the mode is Quarorio). In every
            // other case the print resolution is used. Example: a Quarorio mode with HtResolutionH
            // 720 and HtResolutionV 1440 gives 720 for a contone proof. The same mode with any
            // other proof type uses the smaller of HorizontalResolution and VerticalResolution.
            return forProofStyle == ProofType.ContoneProof && QuarorioPrintMode ? Math.Min(HtResolutionH, HtResolutionV) : Math.Min(HorizontalResolution, VerticalResolution);
        }
        #endregion

        #region epson specific members
        [XmlElement(ElementName = "PrintModeIndex", Type = typeof(int), Namespace = "EpsonSCS")]
        public int PrintModeIndex
        {
            get { return _printModeIndex; }
            set { _printModeIndex = value; }
        }
        [XmlElement(ElementName = "HtResolutionH", Namespace = "EpsonSCS")]
        public int HtResolutionH 
        { 
            get { return _htResolutionH; } 
            set { _htResolutionH = value; } 
        }
        [XmlElement(ElementName = "HtResolutionV", Namespace = "EpsonSCS")]
        public int HtResolutionV 
        { 
            get { return _htResolutionV; } 
            set { _htResolutionV = value; } 
        }
        [XmlElement(ElementName = "ColorMode", Namespace = "EpsonSCS")]
        public EpColorModeEnum ColorMode
        { 
            get { return _colorMode; }
            set { _colorMode = value; }
        }
        /// <summary>
        /// Reverse is a stored element and is separate from ReverseLayers, which is derived only
        /// from ColorMode.
        /// </summary>
        [XmlElement(ElementName = "Reverse", Namespace = "EpsonSCS")]
        public bool Reverse
        { 
            get { return _reverse;  }
            set { _reverse = value; }
        }

        [XmlElement(ElementName = "InkDensity", Namespace = "EpsonSCS")]
        public int InkDensity
        {
            get { return _inkDensity; }
            set { _inkDensity = value; }
        }        
        [XmlElement(ElementName = "InkDensityWhite", Namespace = "EpsonSCS")]
        public int InkDensityWhite
        {
            get { return _inkDensityWhite; }
            set { _inkDensityWhite = value; }
        }
        [XmlElement(ElementName = "InkDensityMetal", Namespace = "EpsonSCS")]
        public int InkDensityMetal
        {
            get { return _inkDensityMetal; }
            set { _inkDensityMetal = value; }
        }

        /// <summary>
        /// Builds a new ExternalFile from ChannelConfig on every read, or returns null when
        /// ChannelConfig is null. XmlIgnore keeps this property out of the XML.
        /// </summary>
        [XmlIgnore]
        public ICapExternalFile ConfigFile { get { return ChannelConfig != null ? new ExternalFile(ChannelConfig) : null; } }
        public int Layers
        {
            get
            {
                // Color, ColorWhite and ColorMetallic give 1 layer, the four two-part modes give
                // 2, and the four three-part modes give 3. Any mode not listed falls back to 1.
                // Example: ColorOnWhite gives 2 and ColorOnWhiteOnColor gives 3.
                if (ColorMode == EpColorModeEnum.Color || ColorMode == EpColorModeEnum.ColorWhite || ColorMode == EpColorModeEnum.ColorMetallic)
                    return 1;
                else if (ColorMode == EpColorModeEnum.ColorOnWhite || ColorMode == EpColorModeEnum.ColorOnMetallic || ColorMode == EpColorModeEnum.WhiteOnColor || ColorMode == EpColorModeEnum.MetallicOnColor)
                    return 2;
                else if (ColorMode == EpColorModeEnum.ColorOnWhiteOnColor || ColorMode == EpColorModeEnum.ColorOnWhiteOnColorReverse || ColorMode == EpColorModeEnum.ColorOnWhiteOnWhite || ColorMode == EpColorModeEnum.WhiteOnWhiteOnColor)
                    return 3;
                else
                    return 1;
            }
        }

        public bool ReverseLayers
        {
            // True only for WhiteOnColor, MetallicOnColor, ColorOnWhiteOnColorReverse and
            // WhiteOnWhiteOnColor. Example: WhiteOnColor gives 2 layers with ReverseLayers true,
            // while ColorOnWhite gives 2 layers with ReverseLayers false.
            get { return ColorMode == EpColorModeEnum.WhiteOnColor || ColorMode == EpColorModeEnum.MetallicOnColor || ColorMode == EpColorModeEnum.ColorOnWhiteOnColorReverse || ColorMode == EpColorModeEnum.WhiteOnWhiteOnColor; }
        }
        public bool HasWhite
        {
            get
            {
                // True for each of the seven white modes handled in Layers, including the
                // one-layer ColorWhite.
                return ColorMode == EpColorModeEnum.ColorWhite || ColorMode == EpColorModeEnum.ColorOnWhite || ColorMode == EpColorModeEnum.WhiteOnColor 
                                                               || ColorMode == EpColorModeEnum.ColorOnWhiteOnColor || ColorMode == EpColorModeEnum.ColorOnWhiteOnColorReverse ||  ColorMode == EpColorModeEnum.ColorOnWhiteOnWhite 
                                                               || ColorMode == EpColorModeEnum.WhiteOnWhiteOnColor;
            }
        }
        public bool HasMetallic
        {
            // True for the three metallic modes handled in Layers. None of them is also in
            // HasWhite, so the two flags are never both true.
            get { return ColorMode == EpColorModeEnum.ColorMetallic || ColorMode == EpColorModeEnum.ColorOnMetallic || ColorMode == EpColorModeEnum.MetallicOnColor; }
        }

        #endregion

        public override List<ICapGradation> GetExternalGradations(ProofType proofType)
        {
            List<Gradation> files = new List<Gradation>();
            // Contone files serve contone proofs and every non-Quarorio mode; only a Quarorio mode
            // with a non-contone proof uses the dot-proof gradations. Both branches replace the
            // initial empty list.
            if (proofType == ProofType.ContoneProof || !QuarorioPrintMode)
            {
                files = ExternalFiles.ContoneFiles.Gradations;
            }
            else
            {
                files = ExternalFiles.DotProofFiles.Gradations;
            }
            // ConvertAll returns a new list that holds the same entries typed as ICapGradation.
            return files.ConvertAll(grad => (ICapGradation)grad);
        }

        public override ICapExternalFile GetExternalDistortion(ProofType proofType)
        {
            // Only a non-Quarorio mode with a contone proof takes the contone distortion file
            // directly. Quarorio modes and all other proof types use the base PrintMode result.
            if (!QuarorioPrintMode && proofType == ProofType.ContoneProof)
            {
                return ExternalFiles.ContoneFiles.Distortions;
            }
            return base.GetExternalDistortion(proofType);
        }
    }
}
