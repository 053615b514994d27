/*
 * Describes one Mimaki print mode as public fields plus overrides of the base PrintMode. The
 * resolution properties are serialized under swapped element names: HorizontalResolution as
 * "YResolution" and VerticalResolution as "XResolution". InputChannels is derived from
 * OutputChannels rather than stored. BitPerPixel is a byte view of OutputBitDepth, which the
 * constructor sets to 1.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki
{
    public class MiPrintMode : global::QUARORIO.PrnShared.Printer.PrintMode
    {
        #region Members for all printer products
        public MiColorModeEnum ColorMode;
        public string JobType;
        public sbyte DotType;
        public byte DotSize;
        public sbyte AutoCut;
        public sbyte AdditionalColorPatern;
        public sbyte AbsobtionFan;
        public sbyte OverPaint;
        public byte BandDivision;
        public byte WaveShape;
        public sbyte LogicalSeek;
        public sbyte RefreshLevel;
        public sbyte BiDirectionalPrinting;
        public sbyte DryingPerScan;
        public sbyte DryingPerFile;
        public sbyte MediaAjustDirection;
        public sbyte MediaAjustLevel;
        public byte HighSpeed;
        public byte HeadUnit;
        /// <summary>
        /// Protected so subclasses can work with the backing field behind the virtual Reverse
        /// property.
        /// </summary>
        protected bool _reverse;
        #endregion

        #region Constructors

        public MiPrintMode()
        {
            // A new mode defaults to 1 output bit per pixel.
            OutputBitDepth = 1;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The XML element name is YResolution even though the property is horizontal. Renaming
        /// either element changes which value is read from existing files.
        /// </summary>
        [XmlElement(ElementName = "YResolution")]
        public override int HorizontalResolution
        {
            get { return base.HorizontalResolution; }
            set { base.HorizontalResolution = value; }
        }

        [XmlElement(ElementName = "XResolution")]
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
                base.OutputChannels = value;
            }
        }

        public override int InputChannels
        {
            get
            {
                // The stored base value is ignored here. For example, 4 or 6 output channels give
                // 4 input channels, while 7 or more give 5.
                return OutputChannels < 7 ? 4 : 5;
            }
            set
            {
                // The setter writes the base value, but the getter above never reads it back.
                base.InputChannels = value;
            }
        }

        public byte BitPerPixel
        {
            // OutputBitDepth is cast to byte, so a value above 255 would wrap.
            get { return (byte)OutputBitDepth; }
            set { OutputBitDepth = value; }
        }

        public virtual bool Reverse
        {
            get { return _reverse; }
            set { _reverse = value; }
        }
        #endregion Properties
    }
}
