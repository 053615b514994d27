/*
 * Describes a JV print mode and a paper-to-print-mode link as XML-serializable data. MiJvPrintMode
 * adds device fields to the shared PrintMode, forwards resolution and output channels to the base,
 * and derives InputChannels from OutputChannels rather than storing it. MiPaperPrintModes pairs
 * one paper Guid with the Guids of the print modes allowed on that paper.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki.JV33
{
    [XmlRoot(ElementName = "PrintMode", Namespace = "Mimaki")]
    public class MiJvPrintMode : PrintMode
    {
        public MiColorModeEnum ColorMode;
        public string JobType;
        /// <summary>
        /// Protected, so XmlSerializer skips the field itself; it is read and written through the
        /// public Reverse property instead.
        /// </summary>
        protected   bool _reverse;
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
        
        public MiJvPrintMode()
        {
            // Starts each mode, including those the serializer creates, at one output bit per
            // channel.
            OutputBitDepth = 1;
        }

        /// <summary>
        /// Puts the resolution elements in the PrnTypes namespace rather than the Mimaki namespace
        /// of the root.
        /// </summary>
        [XmlElement( Namespace = "PrnTypes" )]
        public override int HorizontalResolution
        {
            get { return base.HorizontalResolution; }
            set { base.HorizontalResolution = value; }
        }
        [XmlElement( Namespace = "PrnTypes" )]
        public override int VerticalResolution
        {
            get { return base.VerticalResolution; }
            set { base.VerticalResolution = value; }
        }
        public override int OutputChannels
        {
            get { return base.OutputChannels; }
            set { base.OutputChannels = value; }
        }
        [XmlIgnore]
        public override int InputChannels
        {
            // Ignores the stored base value: 6 output channels give 4, 7 give 5, and 0 also gives
            // 4.
            get{ return OutputChannels < 7 ? 4 : 5; } // For 6 color - 4 ink values, for 7 color - 5 ink values
            set { base.InputChannels = value; }
        }
        public virtual bool Reverse
        {
            get { return _reverse; }
            set { _reverse = value; }
        }
        [XmlIgnore]
        public virtual bool Gloss
        {
            get { return false; }
        }
    }

    /// <summary>
    /// The PrintModeIds array is written as repeated PrintModeId elements with no wrapping element.
    /// </summary>
    [XmlRoot(ElementName = "PaperPrintModes", Namespace = "Mimaki")]
    public class MiPaperPrintModes
    {
        public System.Guid PaperId;
        [XmlElement(ElementName="PrintModeId")]
        public System.Guid[] PrintModeIds;
    }
}
