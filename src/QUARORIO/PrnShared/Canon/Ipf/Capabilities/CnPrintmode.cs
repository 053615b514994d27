/*
 * Holds one Canon print mode as XML-serializable settings on top of the shared PrintMode base, and
 * converts its quality and optimisation enums to and from the numeric codes the printer side uses.
 * Whether the mode counts as a Quarorio mode depends only on OutputBitDepth being 1, and that
 * choice decides whether the resolution getters return the stored values or the adjustable
 * processing resolution. The processing resolution lives per instance, while the channel config
 * fallback is one static value shared by every instance in the process. ConfigFile reads that
 * static value whenever the instance has no ChannelConfig of its own.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Canon.Ipf.Capabilities
{
    [XmlRoot(ElementName = "PrintMode", Namespace = "Canon")]
    public class CnPrintMode : PrintMode, ICnPrintMode, ICapChannelConfig
    {
        /// <summary>
        /// A public field, so the XML serializer writes it like a property; left null, ConfigFile
        /// falls back to DefaultChannelConfig.
        /// </summary>
        public string ChannelConfig;

        private const double DpResolutionDpi = 1200;
        private static string _defaultChannelConfig;

        /// <summary>
        /// Feeds both ProcessingResolutionDpi and the resolution getters of non-Quarorio modes; the
        /// int cast there truncates, so 600.9 is reported as 600.
        /// </summary>
        private double _defaultResolution = 600;

        private CnOptimizedLevel _optimizedLevel = CnOptimizedLevel.Image;
        private CnQuality _quality = CnQuality.High;
        private short _passMode = 1;

        /// <summary>
        /// These 600 dpi values are only returned once OutputBitDepth is 1; before that the getters
        /// return _defaultResolution.
        /// </summary>
        public CnPrintMode()
        {
            HorizontalResolution = 600;
            VerticalResolution = 600;
        }

        [XmlElement(Namespace = "PrnTypes")]
        public override int HorizontalResolution
        {
            get
            {
                // Non-Quarorio modes (bit depth other than 1) always report the processing
                // resolution, not the stored value.
                if (!QuarorioPrintMode)
                {
                    return (int)_defaultResolution;
                }
                return base.HorizontalResolution;
            }
            // The setter always stores into the base, even when the getter ignores it, so the
            // value shows up again if the bit depth later becomes 1.
            set
            {
                base.HorizontalResolution = value;
            }
        }

        [XmlElement(Namespace = "PrnTypes")]
        public override int VerticalResolution
        {
            get
            {
                if (!QuarorioPrintMode)
                {
                    return (int)_defaultResolution;
                }
                return base.VerticalResolution;
            }
            set
            {
                base.VerticalResolution = value;
            }
        }


        /// <summary>
        /// Only forwards to the base; the override exists to put the element in the PrnTypes XML
        /// namespace.
        /// </summary>
        [XmlElement(Namespace = "PrnTypes")]
        public override int OutputChannels
        {
            get
            {
                return base.OutputChannels;
            }
            set
            {
                base.OutputChannels = value;
            }
        }

        public CnOptimizedLevel OptimizedLevel
        {
            get
            {
                return _optimizedLevel;
            }
            set
            {
                _optimizedLevel = value;
            }
        }

        public CnQuality Quality
        {
            get
            {
                return _quality;
            }
            set
            {
                _quality = value;
            }
        }

        [XmlIgnore]
        public CnBidir BiDirId
        {
            get
            {
                // Only BiDirection.ON maps to Bidir; every other BiDir value reports Unidir.
                if (BiDir == BiDirection.ON)
                {
                    return CnBidir.Bidir;
                }
                return CnBidir.Unidir;
            }
        }

        public short PassMode
        {
            get
            {
                return _passMode;
            }
            set
            {
                _passMode = value;
            }
        }

        [XmlIgnore]
        public virtual ushort PrintQuality
        {
            get
            {
                // Maps the quality to the media-library code: High 4, Normal 2, anything else 1.
                // Setting an unknown code gives Draft.
                return (ushort)(
                   Quality == CnQuality.High ? 4 :
                   Quality == CnQuality.Normal ? 2 : 1);
            }
            set
            {
                Quality =
                   value == 4 ? CnQuality.High :
                   value == 2 ? CnQuality.Normal : CnQuality.Draft;
            }
        }

        [XmlIgnore]
        public virtual ushort OptimizeFlag
        {
            get
            {
                // Optimisation codes: Image 4, Linedrawing 2, anything else 1. Setting an unknown
                // code gives Office.
                return (ushort)(
                   OptimizedLevel == CnOptimizedLevel.Image ? 4 :
                   OptimizedLevel == CnOptimizedLevel.Linedrawing ? 2 : 1);
            }
            set
            {
                OptimizedLevel =
                   value == 4 ? CnOptimizedLevel.Image :
                   value == 2 ? CnOptimizedLevel.Linedrawing : CnOptimizedLevel.Office;
            }
        }

        [XmlIgnore]
        public ICapExternalFile ConfigFile
        {
            // A per-mode channel config wins; otherwise the process-wide default is used.
            get { return new ExternalFile(ChannelConfig ?? DefaultChannelConfig); }
        }

        /// <summary>
        /// Excluded from XML, so a deserialized mode starts with Guid.Empty here.
        /// </summary>
        [XmlIgnore]
        public Guid OriginalId { get; set; }

        /// <summary>
        /// Always 0 in this class; subclasses can override it.
        /// </summary>
        public virtual ushort InputResolutionId
        {
            get { return 0; }
        }

        public override int InputChannels
        {
            // Eleven output channels take 7 input channels; any other count takes 4.
            get { return OutputChannels == 11 ? 7 : 4; }
        }

        public override bool QuarorioPrintMode
        {
            // Drives both resolution getters, so changing OutputBitDepth changes which resolution
            // they report.
            get { return OutputBitDepth == 1; }
        }

        public override bool UseLinearization
        {
            get { return false; }
        }

        public override int ProcessingChainVersion(ProofType forProofStyle)
        {
            return 1;
        }

        public override double ProcessingResolutionDpi(ProofType forProofStyle)
        {
            // Dot proofs always process at 1200 dpi; other proof types use the adjustable
            // default, 600 unless set.
            return forProofStyle == ProofType.DotProof ? DpResolutionDpi : _defaultResolution;
        }

        /// <summary>
        /// Also changes what HorizontalResolution and VerticalResolution return for non-Quarorio
        /// modes: after setting 300 with bit depth 2, both report 300, while dot proofs still
        /// process at 1200.
        /// </summary>
        public void SetProcessingResolutionDpi(double value)
        {
            _defaultResolution = value;
        }

        /// <summary>
        /// Static, so the first non-null value set anywhere applies to every instance without its
        /// own ChannelConfig; assigning null beforehand changes nothing.
        /// </summary>
        public static string DefaultChannelConfig
        {
            get { return _defaultChannelConfig; }
            set
            {
                // Write-once: only the first non-null assignment takes effect and later values are
                // ignored.
                if (_defaultChannelConfig == null)
                {
                    _defaultChannelConfig = value;
                }
            }
        }
    }
}
