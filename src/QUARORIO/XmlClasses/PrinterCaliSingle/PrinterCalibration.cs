/*
 * Maps a PrinterCalibration XML document onto classes that XmlSerializer reads and writes. The
 * root class holds the calibration's plain text fields, three members captured as whole XmlElement
 * nodes, the measurement properties and a Properties block. Properties keeps each flag as the text
 * of its element and pairs some of them with a bool property that the serializer ignores, so only
 * the text field ever reaches the XML. LastResults carries measured and target delta figures as
 * doubles plus an index: non-numeric text in one of those elements makes deserialization throw,
 * while an absent element leaves the value at 0.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace QUARORIO.XmlClasses.PrinterCaliSingle
{
    /// <remarks>
    /// One PrinterCalibration element. Hardware and Settings are kept as the XML they hold, so a
    /// calibration read and written again keeps them unchanged.
    /// </remarks>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class PrinterCalibration {

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ID { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Printer { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CaliContainerDetailID { get; set; }

        /// <remarks>The printer linearisation as the calibration writes it (an element).</remarks>
        [XmlAnyElementAttribute("SeparatPrelinearization")]
        public XmlElement SeparatPrelinearization { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Calibration { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PaperType { get; set; }

        /// <remarks/>
        [XmlAnyElementAttribute("Hardware")]
        public XmlElement Hardware { get; set; }

        /// <remarks/>
        [XmlAnyElementAttribute("Settings")]
        public XmlElement Settings { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public QUARORIO.XmlClasses.MeasurementProperties.MeasurementProperties MeasurementProperties { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrinterCalibrationProperties Properties { get; set; }
    }

    /// <remarks>
    /// Flags are read without regard to case ("True" and "true").
    /// </remarks>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public class PrinterCalibrationProperties {

        /// <remarks/>
        [XmlElementAttribute("IsCustom", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IsCustomText { get; set; }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool IsCustom {
            // Computed from IsCustomText on every access rather than cached, so the bool always
            // matches the most recently deserialized or assigned text.
            get {
                // Only the word true, in any casing, yields true. For example "TRUE" gives true,
                // while null (element absent), an empty string, "1" or "yes" all give false.
                return string.Equals(IsCustomText, "true", StringComparison.OrdinalIgnoreCase);
            }
            // Assigning the bool replaces the stored text, so a value read from XML as "True" is
            // written back as "true" once it has been set through this property.
            set {
                // The setter always writes lowercase, a form the getter's case-insensitive
                // comparison also accepts, so a value set here reads back unchanged.
                IsCustomText = value ? "true" : "false";
            }
        }

        /// <remarks/>
        [XmlElementAttribute("CaliCheckEnabled", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CaliCheckEnabledText { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LastCalibrationDate { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LastPrelinearizationDate { get; set; }

        /// <remarks/>
        [XmlElementAttribute("CalibrationOutdated", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CalibrationOutdatedText { get; set; }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool CalibrationOutdated {
            // Uses the same text-backed scheme as IsCustom, but over CalibrationOutdatedText; the
            // serializer sees only that string.
            get {
                // An absent CalibrationOutdated element leaves the text null, which reads as
                // false, so a calibration without the element counts as not outdated.
                return string.Equals(CalibrationOutdatedText, "true", StringComparison.OrdinalIgnoreCase);
            }
            // Setting false stores the explicit text "false" instead of leaving it null, so after
            // any assignment the element is serialized even if the source XML lacked it.
            set {
                // Writes the same lowercase literals as the IsCustom setter, so both flags produce
                // consistent element text.
                CalibrationOutdatedText = value ? "true" : "false";
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Checksum { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrinterCalibrationPropertiesLastResults LastResults { get; set; }
    }

    /// <remarks/>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public class PrinterCalibrationPropertiesLastResults {

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeltaEPeakMeasured { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeltaEAverageMeasured { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeltaLPeakMeasured { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeltaLAverageMeasured { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeltaEPeakTarget { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeltaEAverageTarget { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeltaLPeakTarget { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeltaLAverageTarget { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeltaLWPeakMeasured { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeltaLWAverageMeasured { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeltaLWPeakTarget { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DeltaLWAverageTarget { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int index { get; set; }
    }
}
