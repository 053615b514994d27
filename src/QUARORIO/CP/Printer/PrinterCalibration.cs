using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using QUARORIO.Tools.XML;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Printers;
using QUARORIO.BasicTypes.States;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Represents a printer in the mPrinterCaliList
    /// </summary>
    [QUARORIOXmlSerializable(NodeName = "PrinterCalibrations")]
    public class PrinterCali
    {
        /// <summary>
        /// Default false.
        /// </summary>
        private bool _isCustom;
        /// <summary>
        /// Enabled by default, so the calibration check runs until switched off.
        /// </summary>
        private bool _caliCheckEnabled = true;
        /// <summary>
        /// Cleared whenever LastCalibrationDate actually changes. There is no other automatic
        /// reset.
        /// </summary>
        private bool _caliOutdated;

        /// <summary>
        /// ID stays Guid.Empty here. Only the parameterless Create() assigns a new one.
        /// </summary>
        public PrinterCali()
        {
        }

        /// <summary>
        /// The IsCustom property description to be used by the property grid and gmgattributes.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties", NodeName = "IsCustom")]
        public bool IsCustom
        {
            get { return _isCustom; }
            set { _isCustom = value; }
        }

        /// <summary>
        /// The CaliCheckEnabled property description to be used by the property grid and gmgattributes.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties", NodeName = "CaliCheckEnabled")]
        public bool CaliCheckEnabled
        {
            get { return _caliCheckEnabled; }
            set { _caliCheckEnabled = value; }
        }

        /// <summary>
        /// The Id property description to be used by the property grid and gmgattributes.
        /// </summary>
        Guid id = Guid.Empty;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration", NodeName = "ID")]
        public Guid ID
        {
            get { return id; }
            set { id = value; if (id == value) return; id = value; }
        }

        /// <summary>
        /// The Printer property description to be used by the property grid and gmgattributes.
        /// </summary>
        Guid printer = Guid.Empty;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration", NodeName = "Printer")]
        public Guid Printer
        {
            get { return printer; }
            set { if (printer == value) return; printer = value; }
        }

        /// <summary>
        /// The PrinterCaliContainerDetail property description to be used by the property grid and gmgattributes.
        /// </summary>
        Guid caliContainerDetail = Guid.Empty;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration", NodeName = "CaliContainerDetailID")]
        public Guid CaliContainerDetail
        {
            get
            {
                return caliContainerDetail;
            }
            set
            {
                if (caliContainerDetail == value) return;
                caliContainerDetail = value;
            }
        }

        /// <summary>
        /// The LastCalibrationDate property description to be used by the property grid and gmgattributes.
        /// </summary>
        DateTime lastCalibrationDate = DateTime.MinValue;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties", NodeName = "LastCalibrationDate")]
        public DateTime LastCalibrationDate
        {
            get
            {
                return lastCalibrationDate;
            }
            set
            {
                // no change does nothing
                if (lastCalibrationDate == value) return;

                // Only a changed date gets this far. Setting the same date again leaves the
                // outdated flag as it was.
                lastCalibrationDate = value;
                // With no separate prelinearization (NONE), the prelinearization date follows the
                // calibration date. LastPrelinearizationDate then reports this value.
                if (_printerCaliSeparatPrelinearization.PrelinType == PreLinType.None)
                {
                    _printerCaliSeparatPrelinearization.LastLinearizationDate = value;
                }

                // reset the outdated
                _caliOutdated = false;
            }
        }

        /// <summary>
        /// Check if calibration has already been done once.
        /// </summary>
        [XmlIgnore]
        public bool HasCalibratedOnce
        {
            get
            {
                DateTime maxDate = lastCalibrationDate;

                // True only for dates strictly after InitialCalibrationDate. The default MinValue
                // and exactly 2000-01-01 12:00 both count as never calibrated.
                return maxDate > InitialCalibrationDate;
            }
        }

        /// <summary>
        /// The LastPrelinearizationDate property description to be used by the property grid and gmgattributes.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties", NodeName = "LastPrelinearizationDate")]
        public DateTime LastPrelinearizationDate
        {
            // No field of its own: the date lives in the prelinearization object. Replacing
            // PrinterCaliSeparatPrelinearization therefore replaces this date too.
            get { return _printerCaliSeparatPrelinearization.LastLinearizationDate; }
            set
            {
                if (_printerCaliSeparatPrelinearization.LastLinearizationDate == value) return;

                _printerCaliSeparatPrelinearization.LastLinearizationDate = value;
            }
        }

        /// <summary>
        /// The CalibrationOutdated property description to be used by the property grid and gmgattributes.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties", NodeName = "CalibrationOutdated")]
        public bool CalibrationOutdated
        {
            get { return _caliOutdated; }
            set
            {
                if (_caliOutdated == value) return;

                _caliOutdated = value;
            }
        }

        /// <summary>
        /// The LastCalibrationDateString property description to be used by the property grid and gmgattributes.
        /// </summary>
        public string LastCalibrationDateString
        {
            // Display only and not serialized. The "g" pattern follows the current culture, so the
            // text differs between machines.
            get { return lastCalibrationDate.ToString("g", System.Globalization.DateTimeFormatInfo.CurrentInfo); }
        }

        /// <summary>
        /// The Checksum property description to be used by the property grid and gmgattributes.
        /// </summary>
        int checksum = -1;
        /// <summary>
        /// -1 until a checksum is assigned.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties", NodeName = "Checksum")]
        public int Checksum
        {
            get { return checksum; }
            set { if (checksum == value) return; checksum = value; }
        }

        /// <summary>
        /// Property for the last measured peak DeltaE
        /// </summary>
        private double _deltaEPeakMeasured = Double.MaxValue;
        /// <summary>
        /// Results start at Double.MaxValue and keep it until set. Unlike most setters here, these
        /// store every value without a change check.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "DeltaEPeakMeasured")]
        public double DeltaEPeakMeasured
        {
            get { return _deltaEPeakMeasured; }
            set { _deltaEPeakMeasured = value; }
        }

        /// <summary>
        /// Property for the last measured average DeltaE
        /// </summary>
        private double _deltaEAverageMeasured = Double.MaxValue;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "DeltaEAverageMeasured")]
        public double DeltaEAverageMeasured
        {
            get { return _deltaEAverageMeasured; }
            set { _deltaEAverageMeasured = value; }
        }

        /// <summary>
        /// Property for the last measured peak DeltaL
        /// </summary>
        private double _deltaLPeakMeasured = Double.MaxValue;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "DeltaLPeakMeasured")]
        public double DeltaLPeakMeasured
        {
            get { return _deltaLPeakMeasured; }
            set { _deltaLPeakMeasured = value; }
        }

        /// <summary>
        /// Property for the last measured average DeltaL
        /// </summary>
        private double _deltaLAverageMeasured = Double.MaxValue;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "DeltaLAverageMeasured")]
        public double DeltaLAverageMeasured
        {
            get { return _deltaLAverageMeasured; }
            set { _deltaLAverageMeasured = value; }
        }

        /// <summary>
        /// Property for the last measured peak DeltaLW.
        /// </summary>
        private double _deltaLWPeakMeasured = Double.MaxValue;

        /// <summary>
        /// The PrinterCalibration|Properties|LastResults.DeltaLWPeakMeasured element.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "DeltaLWPeakMeasured")]
        public double DeltaLWPeakMeasured
        {
            get { return _deltaLWPeakMeasured; }
            set
            {
                // Any assignment, even Double.MaxValue, forces PrelinType to CUSTOM and copies the
                // value into the prelinearization. HasSeparatPrelinearization then returns true,
                // and LastCalibrationDate stops updating the prelinearization date.
                _deltaLWPeakMeasured = value;

                // set the type to a custom
                _printerCaliSeparatPrelinearization.PrelinType = PreLinType.CUSTOM;

                // set the measured value in the prelin
                _printerCaliSeparatPrelinearization.DeltaLWPeakMeasured = value;
            }
        }


        /// <summary>
        /// Property for the last measured average DeltaLW
        /// </summary>
        private double _deltaLWAverageMeasured = Double.MaxValue;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "DeltaLWAverageMeasured")]
        public double DeltaLWAverageMeasured
        {
            get { return _deltaLWAverageMeasured; }
            set
            {
                // Same side effect as DeltaLWPeakMeasured: the type becomes CUSTOM and the value
                // is mirrored.
                _deltaLWAverageMeasured = value;

                // set the type to a custom
                _printerCaliSeparatPrelinearization.PrelinType = PreLinType.CUSTOM;

                // set the measured value in the prelin
                _printerCaliSeparatPrelinearization.DeltaLWAverageMeasured = value;
            }
        }

        /// <summary>
        /// Property for the last target peak DeltaE
        /// </summary>
        private double _deltaEPeakTarget = Double.MaxValue;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "DeltaEPeakTarget")]
        public double DeltaEPeakTarget
        {
            get { return _deltaEPeakTarget; }
            set { _deltaEPeakTarget = value; }
        }

        /// <summary>
        /// Property for the last target average DeltaE
        /// </summary>
        private double _deltaEAverageTarget = Double.MaxValue;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "DeltaEAverageTarget")]
        public double DeltaEAverageTarget
        {
            get { return _deltaEAverageTarget; }
            set { _deltaEAverageTarget = value; }
        }

        /// <summary>
        /// Property for the last target peak DeltaL
        /// </summary>
        private double _deltaLPeakTarget = Double.MaxValue;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "DeltaLPeakTarget")]
        public double DeltaLPeakTarget
        {
            get { return _deltaLPeakTarget; }
            set { _deltaLPeakTarget = value; }
        }

        /// <summary>
        /// Property for the last target average DeltaL
        /// </summary>
        private double _deltaLAverageTarget = Double.MaxValue;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "DeltaLAverageTarget")]
        public double DeltaLAverageTarget
        {
            get { return _deltaLAverageTarget; }
            set { _deltaLAverageTarget = value; }
        }

        /// <summary>
        /// Property for the last target peak DeltaLW.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "DeltaLWPeakTarget")]
        public double DeltaLWPeakTarget
        {
            // No field here: the target is read from and written to the prelinearization object.
            // It is serialized both under LastResults and inside SeparatPrelinearization.
            get { return _printerCaliSeparatPrelinearization.DeltaLWPeakTarget; }
            set { _printerCaliSeparatPrelinearization.DeltaLWPeakTarget = value; }
        }


        /// <summary>
        /// Property for the last target average DeltaLW
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "DeltaLWAverageTarget")]
        public double DeltaLWAverageTarget
        {
            get { return _printerCaliSeparatPrelinearization.DeltaLWAverageTarget; }
            set { _printerCaliSeparatPrelinearization.DeltaLWAverageTarget = value; }
        }

        /// <summary>
        /// Property for the index in the PrinterCaliList of the PrintCaliQueue
        /// </summary>
        int _index = -1;
        /// <summary>
        /// Written under the node name "index", not LastResultsIndex. -1 until set.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration|Properties|LastResults", NodeName = "index")]
        public int LastResultsIndex
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// A container for the separat prelinearization. That member holds a new, empty linearization by default.
        /// </summary>
        private PrinterLinearization _printerCaliSeparatPrelinearization = new PrinterLinearization();

        /// <summary>
        /// Access a separat prelinearizing values.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration", NodeName = "SeparatPrelinearization")]
        public PrinterLinearization PrinterCaliSeparatPrelinearization
        {
            get { return _printerCaliSeparatPrelinearization; }
            set { _printerCaliSeparatPrelinearization = value; }
        }

        /// <summary>
        /// That method check separat prelinearization due to the type. Type other than NONE means that prelinearing
        /// data has been performed.
        /// </summary>
        /// <returns>That method return true if prelinearizing is separate otherwise false.</returns>
        public bool HasSeparatPrelinearization()
        {
            // Any type other than NONE, including CUSTOM set by the DeltaLW setters, counts as
            // separate.
            if (_printerCaliSeparatPrelinearization.PrelinType != PreLinType.None)
                return true;
            return false;
        }

        /// <summary>
        /// The Calibration property description to be used by the property grid and gmgattributes.
        /// </summary>
        string calibration = string.Empty;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration", NodeName = "Calibration")]
        public string Calibration
        {
            get { return calibration; }
            set { if (calibration == value) return; calibration = value; }
        }

        /// <summary>
        /// The Paper property description to be used by the property grid and gmgattributes.
        /// </summary>
        Guid paperType = Guid.Empty;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration", NodeName = "PaperType")]
        public Guid PaperType
        {
            get { return paperType; }
            set { if (paperType == value) return; paperType = value; }
        }

        /// <summary>
        /// The Hardware Resolution property description to be used by the property grid and gmgattributes.
        /// Stores in XML format
        /// </summary>
        private string hardware = string.Empty;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration", NodeName = "Hardware", IsSubXML = true)]
        public string Hardware
        {
            get { return hardware; }
            set { if (hardware == value) return; hardware = value; }
        }

        /// <summary>
        /// The Settings property description to be used by the property grid and gmgattributes.
        /// Stores in XML format
        /// </summary>
        private string settings = string.Empty;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration", NodeName = "Settings", IsSubXML = true)]
        public string Settings
        {
            get { return settings; }
            set { if (settings == value) return; settings = value; }
        }

        /// <summary>
        /// The Measurement property description to be used by the property grid and gmgattributes.
        /// Stores in XML format
        /// </summary>
        private string measurementProperties = string.Empty;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterCalibration", NodeName = "MeasurementProperties", IsSubXML = true)]
        public string MeasurementProperties
        {
            get { return measurementProperties; }
            set { if (measurementProperties == value) return; measurementProperties = value; }
        }

        /// <summary>
        /// The Measurement Device.
        /// </summary>
        public MeasurementDevice Measurement
        {
            // Every read builds a new device from the stored string. Changes to the returned
            // device do not alter MeasurementProperties.
            get { return MeasurementDeviceFactory.CreateDevice(this.measurementProperties); }
        }


        // SET XML

        public bool SetXml(string serXml)
        {
            // Null or empty input returns false and leaves every field untouched.
            if (string.IsNullOrEmpty(serXml))
                return false;

            // A bare fragment such as "<PrinterCalibration>…</PrinterCalibration>" gets the utf-16
            // declaration and the xsi/xsd declarations and attributes removed. It is then wrapped
            // as "<PrinterCalibrations>…</PrinterCalibrations>", the root that the class attribute
            // names. The removal matches exact text only, so a declaration with another encoding
            // stays in place.
            if (!serXml.Contains("<PrinterCalibrations"))
            {
                serXml = serXml.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "");
                serXml = serXml.Replace("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", "");
                serXml = serXml.Replace("xsi:type=\"xsd:string\"", ""); // get rid off this annoying code
                serXml = "<PrinterCalibrations>" + serXml + "</PrinterCalibrations>";
            }

            // False when FillObject cannot fill this instance from the wrapped XML.
            if (!QUARORIOXmlSerializableAttribute.FillObject(serXml, this))
                return false;

            return true;
        }

        public string GetXml()
        {
            // The output is rooted at <PrinterCalibrations>, as named by the class attribute.
            return QUARORIOXmlSerializableAttribute.GetXML(this);
        }

        /// <summary>
        /// returns a nonlist-xml of itself
        /// </summary>
        public string GetSinlgeXml()
        {
            // Drops everything before the first "<PrinterCalibration>", including the declaration
            // and the root tag, plus the closing root tag. The exact match skips
            // "<PrinterCalibrations>" because its next character is 's'. SetXml rewraps the
            // resulting fragment.
            string xml = GetXml();
            int pos = xml.IndexOf("<PrinterCalibration>");

            xml = xml.Substring(pos, xml.Length - pos);

            xml = xml.Replace("</PrinterCalibrations>", "");

            return xml;
        }
        /// <summary>
        /// Create a PrinterCali instance from the given XML
        /// </summary>
        /// <param name="xml">The XML representing the instance.</param>
        /// <returns>The PrinterCali instance.</returns>
        public static PrinterCali Create(string xml)
        {
            // Returns null when SetXml rejects the XML. ID comes from the XML and otherwise stays
            // Guid.Empty.
            PrinterCali printerCalibration = new PrinterCali();

            // Populate the instance with the XML
            if (!printerCalibration.SetXml(xml))
            {
                return null;
            }

            return printerCalibration;
        }

        /// <summary>
        /// Create an empty instance of this class.
        /// </summary>
        /// <returns>Returns a new PrinterCali instance.</returns>
        public static PrinterCali Create()
        {
            // A fresh random ID, unlike the constructor.
            return new PrinterCali { ID = Guid.NewGuid() };
        }

        /// <summary>
        /// That is the initial calibration date for printer.
        /// </summary>
        [XmlIgnore]
        public static DateTime InitialCalibrationDate
        {
            // A new instance on each read. It is the threshold used by HasCalibratedOnce.
            get { return new DateTime(2000, 01, 01, 12, 0, 0); }
        }
    }


    /// <summary>
    /// THat is a class prepared for holding prelinearization value for a printer.
    /// </summary>
    [QUARORIOXmlSerializable(NodeName = "PrinterLinearizations")]
    public class PrinterLinearization
    {
        /// <summary>
        /// MinValue until a date is assigned. Only real changes are stored.
        /// </summary>
        private DateTime _lastPrelinDate = DateTime.MinValue;
        private PreLinType _prelinType = PreLinType.None;

        /// <summary>
        /// A description for LastLinearizationDate property. A serializer will use that description 
        /// to save and restore the property value.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterLinearization|Properties", NodeName = "LastLinearizationDate")]
        public DateTime LastLinearizationDate
        {
            get { return _lastPrelinDate; }
            set
            {
                if (_lastPrelinDate == value) return;

                _lastPrelinDate = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodePath = "PrinterLinearization|Properties", NodeName = "PrelinType")]
        public PreLinType PrelinType
        {
            get { return _prelinType; }

            set { _prelinType = value; }
        }

        /// <summary>
        /// Property for the last target peak DeltaLW
        /// </summary>
        private double _deltaLWPeakTarget = Double.MaxValue;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterLinearization|Properties|LastResults", NodeName = "DeltaLWPeakTarget")]
        public double DeltaLWPeakTarget
        {
            get { return _deltaLWPeakTarget; }
            set { _deltaLWPeakTarget = value; }
        }

        /// <summary>
        /// Property for the last target average DeltaLW
        /// </summary>
        private double _deltaLWAverageTarget = Double.MaxValue;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterLinearization|Properties|LastResults", NodeName = "DeltaLWAverageTarget")]
        public double DeltaLWAverageTarget
        {
            get { return _deltaLWAverageTarget; }
            set { _deltaLWAverageTarget = value; }
        }

        /// <summary>
        /// Property for the last measured peak DeltaLW
        /// </summary>
        private double _deltaLWPeakMeasured = -1;
        /// <summary>
        /// Measured values default to -1 here, while PrinterCali defaults them to Double.MaxValue.
        /// The two are synced only when PrinterCali's DeltaLW setters run.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterLinearization|Properties|LastResults", NodeName = "DeltaLWPeakMeasured")]
        public double DeltaLWPeakMeasured
        {
            get { return _deltaLWPeakMeasured; }
            set { _deltaLWPeakMeasured = value; }
        }

        /// <summary>
        /// Property for the last measured average DeltaLW
        /// </summary>
        private double _deltaLWAverageMeasured = -1;
        [QUARORIOXmlSerializeProperty(NodePath = "PrinterLinearization|Properties|LastResults", NodeName = "DeltaLWAverageMeasured")]
        public double DeltaLWAverageMeasured
        {
            get { return _deltaLWAverageMeasured; }
            set { _deltaLWAverageMeasured = value; }
        }
    }


    /// <summary>
    /// Represents a collection of printers
    /// </summary>
    public class PrinterCaliColection : List<PrinterCali>
    {
        public bool SetXml(string serXml)
        {
            bool ret = true;

            // Cleared first, so empty or rejected input leaves an empty list rather than the
            // earlier entries.
            Clear();

            if (string.IsNullOrEmpty(serXml))
                return false;

            try
            {
                XmlDocument mCalibrationListXMLDoc = new XmlDocument();
                mCalibrationListXMLDoc.LoadXml(serXml);

                // Starts at the first PrinterCalibration node and walks its siblings. It stops at
                // the first sibling with another name, so entries after such a node are ignored.
                for (XmlNode node = XmlTool.GetXmlNode(mCalibrationListXMLDoc.DocumentElement, "PrinterCalibration"); node != null && node.Name == "PrinterCalibration"; node = node.NextSibling)
                {
                    PrinterCali printerCalibration = new PrinterCali();

                    // A failing entry is logged and skipped. The others are still added, but the
                    // result becomes false.
                    if (!printerCalibration.SetXml(node.OuterXml))
                    {
                        System.Diagnostics.Trace.WriteLine("Failed to deserialize PrinterCalibration instance.");
                        ret = false;
                    }
                    else
                    {
                        this.Add(printerCalibration);
                    }
                }
            }
            catch (XmlException exc)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "SetXml", exc.Message));
                // Malformed XML empties the list, including entries added before the error.
                Clear();
                return false;
            }

            return ret;
        }

        /// <summary>
        /// Create a complete Xml for this calibration list.
        /// </summary>
        /// <returns>Not empty string if XML properly generated, otherwise empty string.</returns>
        public string GetXml()
        {
            // Each entry's single fragment goes under one root. An empty list gives
            // "<PrinterCalibrations></PrinterCalibrations>", which SetXml reads back as an empty
            // list.
            string xml = "<PrinterCalibrations>";
            this.ForEach(p => xml += p.GetSinlgeXml());
            xml += "</PrinterCalibrations>";

            return xml;
        }
    }
}
