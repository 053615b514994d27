/*
 * Builds a print mode for Canon RGB printing from a CanonQualityAndRes record. It copies the
 * record's quality, direction, optimization and resolution values into the CnPrintMode base, and
 * keeps the output resolution, colour count and input resolution id privately. Those private
 * values feed the displayed Name, while OutputChannels always reports 3.
 */
using System;
using QUARORIO.BasicTypes.Types;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Canon.Ipf.Capabilities
{
    [System.Xml.Serialization.XmlRoot(ElementName = "PrintMode", Namespace = "Canon")]
    public class CnPrintModeCanonRgb : CnPrintMode
    {
        #region Constructor

        /// <summary>
        /// Every value comes straight from mode; the initial 7 in _outputChannels is replaced here
        /// by mode.OutputColors.
        /// </summary>
        public CnPrintModeCanonRgb(CanonQualityAndRes mode)
        {
            Id = mode.PrintModeId;
            OutputBitDepth = mode.RgbBits;
            OptimizedLevel = (CnOptimizedLevel)mode.OptimizeFlag;
            BiDir = (BiDirection)(mode.Bidir ? BiDirection.ON : BiDirection.OFF);
            PrintQuality = mode.PrintQuality;
            OptimizeFlag = mode.OptimizeFlag;
            PassMode = (short)(mode.DotPlacementAccuracy ? 0x08 : 0x00);
            VerticalResolution = mode.ResolutionVertical;
            HorizontalResolution = mode.ResolutionHorizontal;
            // An RgbBits of 0 selects an mptXCG calibration profile type; any other bit depth
            // selects ICC.
            RequiredCaliType = mode.RgbBits == 0 ? ProfileExtensionType.mptXCG : ProfileExtensionType.ICC;
            SetProcessingResolutionDpi(mode.ProcessingResolutionDpi);
            _outputResolutionId = (CnOutResolution)mode.OutputReso;
            _outputChannels = (short)mode.OutputColors;
            _inputResolutionId = mode.ResolutionID;
        }

        #endregion //Constructor
        #region Property

        /// <summary>
        /// The channel count in the name comes from OutputColors, not OutputChannels, so a mode
        /// that reports 3 channels is named "11c" when OutputColors is 11.
        /// </summary>
        public override string Name
        {
            get
            {
                return String.Format(CnPrintModeFormatConstStr, _outputChannels, ResName, BiDirName, OptLevelName, Quality.ToString());
            }
        }
        /// <summary>
        /// Fixed at 3 for RGB output; assignments are ignored.
        /// </summary>
        public override int OutputChannels
        {
            get { return 3; }
            set { }
        }
        public override bool QuarorioPrintMode { get { return false; } }
        public override ushort InputResolutionId { get { return _inputResolutionId; } }

        #endregion
        #region Private Property

        private string ResName
        {
            get
            {
                return QUARORIOLabelAttribute.GetLabelForEnumItem(_outputResolutionId);
            }
        }
        private string BiDirName
        {
            get
            {
                return QUARORIOLabelAttribute.GetLabelForEnumItem(BiDir);
            }
        }
        private string OptLevelName
        {
            get
            {
                return QUARORIOLabelAttribute.GetLabelForEnumItem(OptimizedLevel);
            }
        }

        #endregion
        #region Fields

        private const string CnPrintModeFormatConstStr = "Canon Driver – {0}c – {1} – {2} – {3} – {4}";
        private CnOutResolution _outputResolutionId;
        private ushort _inputResolutionId;
        private short _outputChannels = 7;

        #endregion
    }
}
