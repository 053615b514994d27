/*
 * Print mode for this printer family, filled mostly by XML serialization, with the two resolutions
 * mapped to the ScanResolution and FeedResolution elements. Derived read-only values are computed
 * from the stored settings on every access and are not serialized: the linearization flag, the
 * external channel file and the packed resolution key.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.Tools.XML;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Roland
{
    [XmlRoot(ElementName = "PrintMode", Namespace = "Roland")]
    public class RlPrintModeBase : PrintMode, ICapChannelConfig
    {
        private bool _reverse;

        public string JobType;
        public string DotType;
        public string DotSizeDefinition;
        public int ScanSpeed;
        public int ScanSpeedMax;
        public string FeedSpeed;
        public string PassesPerLine;
        public string FeedLines;
        public int Overprint;
        public string PassMask;
        public string NozzleMask;
        public string PlaneMask;
        public string PlaneAllocation;
        public string ChannelConfig;

        public RlPrintModeBase()
        {
            // A new mode starts at 1440 by 1440 until serialized values overwrite it.
            HorizontalResolution = 1440;
            VerticalResolution = 1440;
        }

        #region Property
        [XmlElement(ElementName = "ScanResolution")]
        public override int HorizontalResolution
        {
            get { return base.HorizontalResolution; }
            set { base.HorizontalResolution = value; }
        }
        [XmlElement(ElementName = "FeedResolution")]
        public override int VerticalResolution
        {
            get { return base.VerticalResolution; }
            set { base.VerticalResolution = value; }
        }

        public override int OutputChannels
        {
            get { return base.OutputChannels; }
            set 
            { 
                // Setting the output channels also sets the input channels to the same count, so
                // after this setter runs the two are equal.
                base.OutputChannels = value;
                base.InputChannels = value;
            }
        }

        [XmlIgnore]
        public override bool UseLinearization
        {
            // Linearization is reported only when the output channel count equals the ChromaLC
            // value of RlOutputChannels.
            get { return OutputChannels == (int)RlOutputChannels.ChromaLC; }
        }
        
        public bool Reverse
        {
            get { return _reverse; }
            set { _reverse = value; }
        }

        public int BitPerPixel
        {
            get { return OutputBitDepth; }
            set { OutputBitDepth = value; }
        }

        [XmlIgnore]
        public ICapExternalFile ConfigFile
        {
            get
            {
                // A new ExternalFile is built from the stored name on every read. With no
                // ChannelConfig the result is null.
                return ChannelConfig == null ? null : new ExternalFile(ChannelConfig);
            }
        }

        [XmlIgnore]
        public long ResolutionId
        {
            get
            {
                // Horizontal goes in the upper 32 bits and vertical in the lower 32, read as
                // unsigned. For 1440 by 1440 this gives 1440 × 4294967296 + 1440 = 6184752907680.
                return ((long)HorizontalResolution << 32) + (uint)VerticalResolution;
            }
        }
        
        [XmlIgnore]
        public virtual bool HasExtraGloss
        {
            get { return false; }
        }

        [XmlIgnore]
        public virtual bool HasExtraWhite
        {
            get { return false; }
        }

        public void ValidateScanSped(ref int scanSpeed)
        {
            // Clamps to at least 150 and then to at most ScanSpeedMax, so with a maximum of 400,
            // 100 becomes 150 and 500 becomes 400. Because the upper bound is applied last, a
            // ScanSpeedMax below 150 wins.
            scanSpeed = Math.Max(scanSpeed, 150);
            scanSpeed = Math.Min(scanSpeed, ScanSpeedMax);
        }

        private Guid GenerateGuid(int data1, short data2, short data3)
        {
            var data4 = new byte[8];
            return new Guid(data1, data2, data3, data4);

        }
        #endregion
    }
}
