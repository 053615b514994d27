using System.Xml.Serialization;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// How an OpenColor output condition was made: the calibration set's name and version, its
    /// calibration rules (and the customized ones) and the printer/paper bindings it was printed
    /// with. Sent with a new output condition and read back when one is installed.
    /// </summary>
    public class OutputConditionContext
    {
        [XmlElement(ElementName = "calibrationSetName")]
        public string CalibrationSetName;

        [XmlElement(ElementName = "calibrationSetVersion")]
        public string CalibrationSetVersion;

        [XmlElement(ElementName = "calibrationRulesXml")]
        public string CalibrationRulesXml;

        [XmlElement(ElementName = "customCalibrationRulesXml")]
        public string CustomCalibrationRulesXml;

        [XmlArray(ElementName = "printerCalisetBindings")]
        [XmlArrayItem(ElementName = "printerCalisetBinding")]
        public PrinterCalisetBindingXml[] PrinterCalisetBindingXmls;
    }
}
