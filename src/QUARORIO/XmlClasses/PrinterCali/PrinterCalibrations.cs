/*
 * Maps the PrinterCalibrations root element for XmlSerializer; it only holds the list of
 * calibrations, each typed by PrinterCaliSingle.PrinterCalibration.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace QUARORIO.XmlClasses.PrinterCali
{
    /// <remarks>
    /// The PrinterCalibrations XML of a printer calibration (see QUARORIO.CP.Printer.PrinterCali):
    /// one or more PrinterCalibration elements.
    /// </remarks>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class PrinterCalibrations {

        /// <summary>
        /// XmlElement is used rather than XmlArray, so each PrinterCalibration element sits
        /// directly under the root, with no wrapper element.
        /// </summary>
        private PrinterCaliSingle.PrinterCalibration[] printerCalibrationField;

        /// <remarks/>
        [XmlElementAttribute("PrinterCalibration", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrinterCaliSingle.PrinterCalibration[] PrinterCalibration {
            get {
                return this.printerCalibrationField;
            }
            set {
                this.printerCalibrationField = value;
            }
        }
    }
}
