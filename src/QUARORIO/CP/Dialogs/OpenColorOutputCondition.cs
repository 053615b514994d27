using System;
using System.Xml.Serialization;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// An output condition on the OpenColor server: a calibration set made there for one printer
    /// type and paper type, with the files it consists of (calibration, gamuts, printer ICC
    /// profile), the measurement device it was measured with and how it was made. Its name is the
    /// calibration set's name and version joined as GetName joins them.
    /// </summary>
    [XmlRoot("outputCondition")]
    public class OpenColorOutputCondition
    {
        private const string NameVersionSeparator = " - ";

        [XmlElement(ElementName = "id")]
        public Guid ID;

        [XmlElement(ElementName = "name")]
        public string Name;

        [XmlElement(ElementName = "userComment")]
        public string Comment;

        [XmlElement(ElementName = "lastChange")]
        public DateTime LastChangeTime;

        [XmlElement(ElementName = "printerTypeID")]
        public OpenColorNamedXmlNode<Guid> PrinterType;

        [XmlElement(ElementName = "paperTypeID")]
        public OpenColorNamedXmlNode<Guid> PaperType;

        [XmlElement(ElementName = "calibration")]
        public string Calibration;

        [XmlElement(ElementName = "fullGamut")]
        public string FullGamut;

        [XmlElement(ElementName = "gamut")]
        public string Gamut;

        [XmlElement(ElementName = "printerICC")]
        public string PrinterICC;

        [XmlElement(ElementName = "measurement")]
        public OutputConditionMeasurement Measurement;

        [XmlElement(ElementName = "creationParameters")]
        public OutputConditionContext creationParameters;

        /// <summary>
        /// The name of the output condition of a calibration set with this name and version.
        /// </summary>
        public static string GetName(string name, string version)
        {
            return name + NameVersionSeparator + version;
        }

        /// <summary>
        /// What the output condition is for, as shown to the user: its printer type and paper type.
        /// </summary>
        public string GetDependencyString()
        {
            string printer = PrinterType != null ? PrinterType.Name : string.Empty;
            string paper = PaperType != null ? PaperType.Name : string.Empty;
            return printer + " / " + paper;
        }
    }
}
