using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Tools.XML;

namespace QUARORIO.CPTypes.Classes.JobTicket
{
    /// <summary>
    /// Root of a job ticket: one process definition plus the images to proof. The constructor
    /// creates both, so callers can add images without null checks.
    /// </summary>
    public class JobTicket
    {
        /// <summary>
        /// Constructor, perform the object initialization.
        /// </summary>
        public JobTicket()
        {
            Images = new global::System.Collections.Generic.List<Image>();
            ProcessDefinition = new ProcessDefinition();
        }

        /// <summary>
        /// Gets or sets the process definition
        /// </summary>
        public ProcessDefinition ProcessDefinition { get; set; }
        /// <summary>
        /// Gets or sets the images iformation.
        /// </summary>
        public global::System.Collections.Generic.List<Image> Images { get; set; }
    }

    /// <summary>
    /// Serialized with XmlSerializer. The ShouldSerializeX methods below are found by name, and
    /// when one returns false its element is left out entirely.
    /// </summary>
    [global::System.Serializable]
    public class ProcessDefinition
    {

        /// <summary>
        /// Gets or sets a value indicating whether print order is perscribed in proof file.
        /// </summary>
        public bool IsPrintOrderSetInProofFile { get; set; }

        /// <summary>
        /// Order Info
        /// </summary>
        public string Order { get; set; }

        /// <summary>
        /// Job Identifier
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Job Name
        /// </summary>
        public string JobName { get; set; }

        /// <summary>
        /// Job Priority
        /// </summary>
        public int JobPriority { get; set; }

        /// <summary>
        /// Gets or sets the color management information.
        /// </summary>                
        [global::System.Xml.Serialization.XmlElement(IsNullable = true)]
        public ColorManagement ColorManagement { get; set; }

        /// <summary>
        /// Gets or sets the sharpening information.
        /// </summary>                
        [global::System.Xml.Serialization.XmlElement(IsNullable = true)]
        public Sharpening Sharpening { get; set; }

        /// <summary>
        /// With IsNullable = true, a null Sharpening would otherwise be written as an xsi:nil
        /// element. Returning false drops the element instead.
        /// </summary>
        public bool ShouldSerializeSharpening()
        {
            return this.Sharpening != null;
        }

        /// <summary>
        /// Same handling as Sharpening: when no output device is set, the element is omitted rather
        /// than written as nil.
        /// </summary>
        [global::System.Xml.Serialization.XmlElement(IsNullable = true)]
        public OutputDevice OutputDevice { get; set; }

        public bool ShouldSerializeOutputDevice()
        {
            return this.OutputDevice != null;
        }

        /// <summary>
        /// Gets or sets the SpotColor set information.
        /// </summary>                
        [global::System.Xml.Serialization.XmlArray(ElementName = "SpotSets")]
        [global::System.Xml.Serialization.XmlArrayItem(ElementName = "SpotColorSet", Type = typeof(SpotColorSet))]
        public global::System.Collections.Generic.List<SpotColorSet> SpotSets { get; set; }

        /// <summary>
        /// Measure Set information.
        /// </summary>                
        [global::System.Xml.Serialization.XmlArray(ElementName = "SpotMeasureSets")]
        [global::System.Xml.Serialization.XmlArrayItem(ElementName = "SpotMeasure", Type = typeof(SpotMeasure))]
        public global::System.Collections.Generic.List<SpotMeasure> SpotMeasureSets { get; set; }

        /// <summary>
        /// Gets or sets the color channel mapping.
        /// </summary>
        [global::System.Xml.Serialization.XmlElement(IsNullable = true)]
        public ChannelMappingRuleEntity ChannelMappingRule { get; set; }

        /// <summary>
        /// Gets the collection of colour gradation mappings per colour attribute config
        /// </summary>
        [global::System.Xml.Serialization.XmlArray(ElementName = "ColorGradationMapping")]
        [global::System.Xml.Serialization.XmlArrayItem(ElementName = "ColorGradationMappingDetail", Type = typeof(ColorGradationMappingDetail))]
        public global::System.Collections.Generic.List<ColorGradationMappingDetail> ColorGradationMapping { get; set; }

        /// <summary>
        /// Gets or sets the PrintingFunction
        /// </summary>
        [global::System.Xml.Serialization.XmlElement(IsNullable = true)]
        public PrintingFunction PrintingFunction { get; set; }

        /// <summary>
        /// Gets or sets the Proof Control
        /// </summary>
        [global::System.Xml.Serialization.XmlElement(IsNullable = true)]
        public ProofControl ProofControlValidation { get; set; }

        /// <summary>
        /// Omits ProofControlValidation when it is null instead of writing a nil element.
        /// </summary>
        public bool ShouldSerializeProofControlValidation()
        {
            return ProofControlValidation != null;
        }

        /// <summary>
        /// IsNullable = false means a null RemoteSite is simply not written.
        /// </summary>
        [global::System.Xml.Serialization.XmlElement(IsNullable = false)]
        public RemoteSite RemoteSite { get; set; }

        /// <summary>
        /// Gets or sets the Channel Mapping Rule ID
        /// </summary>
        [global::System.Xml.Serialization.XmlElement(IsNullable = false)]
        public global::System.Guid ChannelMappingRuleID { get; set; }

        /// <summary>
        /// Don't serialize ChannelMappingRuleID for default "Process CMYK Inks"
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeChannelMappingRuleID()
        {
            // Guid.Empty marks the default mapping, so the ID is written only for an explicitly
            // chosen rule.
            return ChannelMappingRuleID != global::System.Guid.Empty;
        }

        /// <summary>
        /// Gets or sets the Channel Mapping Rule Name
        /// </summary>
        [global::System.Xml.Serialization.XmlElement(IsNullable = false)]
        public string ChannelMappingRuleName { get; set; }

        /// <summary>
        /// Gets or sets the print copies.
        /// </summary>
        public int PrintOrder { get; set; }
    }

    /// <summary>
    /// Print options for the job. Crop and Scale are written only when they are set.
    /// </summary>
    [global::System.Serializable]
    public class PrintingFunction
    {
        public bool HeldBeforePrint { get; set; }

        public string Pages { get; set; }

        [global::System.Xml.Serialization.XmlElement(IsNullable = true)]
        public Crop Crop { get; set; }

        /// <summary>
        /// ShouldSerializeCrop
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeCrop()
        {
            // A null Crop leaves the element out of the ticket.
            return this.Crop != null;
        }

        [global::System.Xml.Serialization.XmlElement(IsNullable = true)]
        public Scale Scale { get; set; }

        /// <summary>
        /// ShouldSerializeScale
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeScale()
        {
            // A null Scale leaves the element out of the ticket.
            return this.Scale != null;
        }

        public int Copies { get; set; }
    }

    [global::System.Serializable]
    public class Scale
    {
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
    }

    [global::System.Serializable]
    public class Crop
    {
        public double Left { get; set; }
        public double Right { get; set; }
        public double Top { get; set; }
        public double Bottom { get; set; }
    }

    [global::System.Serializable]
    public class ColorManagement
    {

        /// <summary>
        /// Gets or sets the Standard name.
        /// </summary>
        public string StandardName { get; set; }

        /// <summary>
        /// Gets or sets the Standard ID.
        /// </summary>
        public global::System.Guid StandardId { get; set; }

        /// <summary>
        /// An unset StandardId (Guid.Empty) is not written. Such a ticket carries only the
        /// standard's name, version and profile fields.
        /// </summary>
        public bool ShouldSerializeStandardId()
        {
            return StandardId != global::System.Guid.Empty;
        }
        /// <summary>
        /// Gets or sets the Standard version.
        /// </summary>
        public string StandardVersion { get; set; }

        /// <summary>
        /// Gets or sets the profile name.
        /// </summary>
        public string ProfileName { get; set; }

        /// <summary>
        /// Gets or sets the cleanup flag.
        /// </summary>
        public bool CleanupProfileFile { get; set; }
    }

    /// <summary>
    /// Every numeric setting starts at -1, not 0. A fresh instance therefore differs from one where
    /// zero was set explicitly.
    /// </summary>
    [global::System.Serializable]
    public class Sharpening : QUARORIO.Types.ISharpening
    {
        /// <summary>
        /// Gets or sets the sharpness for current job.
        /// </summary>
        public  QUARORIO.Types.SharpnessMethodType CurrentSharpness
        {
            get { return _currentSharpness; }
            set { _currentSharpness = value; }
        }

        /// <summary>
        /// Gets or sets the RGB sharpness.
        /// </summary>
        public int SharpnessRGB
        {
            get { return _sharpnessRGB; }
            set { _sharpnessRGB = value; }
        }

        /// <summary>
        /// Gets or sets the CMYK sharpness.
        /// </summary>
        public int SharpnessCMYK
        {
            get { return _sharpnessCMYK; }
            set { _sharpnessCMYK = value; }
        }

        /// <summary>
        /// Gets or sets the CMYK unsharp amount.
        /// </summary>
        public int UnsharpAmountCMYK
        {
            get { return _unsharpAmountCMYK; }
            set { _unsharpAmountCMYK = value; }
        }

        /// <summary>
        /// Gets or sets the CMYK unsharp radius.
        /// </summary>
        public double UnsharpRadiusCMYK
        {
            get { return _unsharpRadiusCMYK; }
            set { _unsharpRadiusCMYK = value; }
        }

        /// <summary>
        /// Gets or sets the CMYK unsharp threshold.
        /// </summary>
        public int UnsharpThresholdCMYK
        {
            get { return _unsharpThresholdCMYK; }
            set { _unsharpThresholdCMYK = value; }
        }

        /// <summary>
        /// Gets or sets the RGB unsharp amount.
        /// </summary>
        public int UnsharpAmountRGB
        {
            get { return _unsharpAmountRGB; }
            set { _unsharpAmountRGB = value; }
        }

        /// <summary>
        /// Gets or sets the RGB unsharp radius.
        /// </summary>
        public double UnsharpRadiusRGB
        {
            get { return _unsharpRadiusRGB; }
            set { _unsharpRadiusRGB = value; }
        }

        /// <summary>
        /// Gets or sets the RGB unsharp threshold.
        /// </summary>
        public int UnsharpThresholdRGB
        {
            get { return _unsharpThresholdRGB; }
            set { _unsharpThresholdRGB = value; }
        }

        /// <summary>
        /// Compares all nine settings field by field, the two doubles included, using ==. other
        /// must not be null. A new setting must be added here too, or two differing objects will
        /// compare equal.
        /// </summary>
        public bool IsEqualTo(QUARORIO.Types.ISharpening other)
        {
            return (_currentSharpness == other.CurrentSharpness &&
                   _sharpnessCMYK == other.SharpnessCMYK &&
                   _sharpnessRGB == other.SharpnessRGB &&
                   _unsharpAmountCMYK == other.UnsharpAmountCMYK &&
                   _unsharpRadiusCMYK == other.UnsharpRadiusCMYK &&
                   _unsharpThresholdCMYK == other.UnsharpThresholdCMYK &&
                   _unsharpAmountRGB == other.UnsharpAmountRGB &&
                   _unsharpRadiusRGB == other.UnsharpRadiusRGB &&
                   _unsharpThresholdRGB == other.UnsharpThresholdRGB);
        }

        /// <summary>
        /// With no initializer, CurrentSharpness holds the enum value 0 until it is set.
        /// </summary>
        private QUARORIO.Types.SharpnessMethodType _currentSharpness;
        private int _sharpnessRGB = -1;
        private int _sharpnessCMYK = -1;
        private int _unsharpAmountCMYK = -1;
        private double _unsharpRadiusCMYK = -1;
        private int _unsharpThresholdCMYK = -1;
        private int _unsharpAmountRGB = -1;
        private double _unsharpRadiusRGB = -1;
        private int _unsharpThresholdRGB = -1;
    }

    /// <summary>
    /// XmlInclude lets a SpotColorSetItem held in a List&lt;SpotColorSet&gt; serialize with an
    /// xsi:type marker instead of being rejected by XmlSerializer.
    /// </summary>
    [global::System.Serializable]
    [global::System.Xml.Serialization.XmlInclude(typeof(SpotColorSetItem))]
    public class SpotColorSet
    {
        /// <summary>
        /// Gets or sets the name of the spot color set..
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the priority for the current spot color set.
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// Gets or sets the gradiation path
        /// </summary>
        public string GradationPath { get; set; }
    }

    /// <summary>
    /// Path and InternalName are public fields, which XmlSerializer writes the same way as
    /// properties.
    /// </summary>
    public class SpotColorSetItem : SpotColorSet
    {
        public string Path;
        public string InternalName;
    }

    [global::System.Serializable]
    public class SpotMeasure : QUARORIO.Caching.Interfaces.ISpotMeasure
    {
        public int Index { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
    }

    /// <summary>
    /// PrinterPaperId is Guid.Empty until set and is always written when an OutputDevice is
    /// present.
    /// </summary>
    [global::System.Serializable]
    public class OutputDevice
    {
        /// <summary>
        /// Gets or sets the printer paper id .
        /// </summary>
        public global::System.Guid PrinterPaperId { get; set; }

        /// <summary>
        /// Gets or sets the expected printer device.
        /// </summary>
        public string ExpectedPrinterDevice { get; set; }
    }

    /// <summary>
    /// Files is created in the constructor, so an Image read from XML without files still has an
    /// empty list.
    /// </summary>
    public class Image
    {
        /// <summary>
        /// Constructor, performs partial ancestor object initialization.
        /// </summary>
        public Image() : base()
        {
            Files = new global::System.Collections.Generic.List<File>();
        }

        /// <summary>
        /// Gets or sets the ticket files.
        /// </summary>
        public global::System.Collections.Generic.List<File> Files { get; set; }

        /// <summary>
        /// Gets or sets the image identifier.
        /// </summary>
        public string Identifier { get; set; }

        ///<summary>
        ///Gets or sets the PatternID
        /// </summary>
        public global::System.Guid PatternId { get; set; }

        /// <summary>
        /// PatternId is written only when it is not Guid.Empty.
        /// </summary>
        public bool ShouldSerializePatternId()
        {
            return PatternId != global::System.Guid.Empty;
        }
    }

    public class File
    {
        /// <summary>
        /// Gets or sets the file name
        /// </summary>
        public string FileName { get; set; }
    }

    public class ProofControl
    {
        public string FilePathName { get; set; }
    }

    /// <summary>
    /// Settings for handing a job to another site. All of them are written whenever
    /// ProcessDefinition.RemoteSite is not null.
    /// </summary>
    public class RemoteSite
    {
        public string FtpServerUrl { get; set; }
        public int FtpPort { get; set; }
        public string FtpUserName { get; set; }
        public string FtpPassword { get; set; }
        public string FtpTargetDirectory { get; set; }
        public string NetworkLocation { get; set; }
        public global::System.Guid RemoteSiteID { get; set; }
        public string RemoteSiteName { get; set; }
        public string TargetPrinter { get; set; }
        public bool ExportJobForRemoteProofing { get; set; }
        public bool PrintOnLocalPrinterBeforeExporting { get; set; }
    }

    /// <summary>
    /// Colour Gradation mapping details
    /// </summary>
    [global::System.Serializable]
    public class ColorGradationMappingDetail
    {
        /// <summary>
        /// Gets or sets the name of the colour.
        /// </summary>
        public string ColorName { get; set; }

        /// <summary>
        /// Gets or sets the gradiation path
        /// </summary>
        public string GradationPath { get; set; }
    }
}
