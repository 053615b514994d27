/*
 * Holds one measurement result together with its job, image, calibration and profile details, and
 * fills itself from XML through LoadFromXml. The parser walks the document with an XmlNodeReader,
 * matches elements by the constant names declared at the top, and writes straight into the backing
 * fields. It fills in MeasurementParameters values, one PatchOfMeasurement per Patches element,
 * the raw MeasurementData element as text, and a device kind derived by substring tests on the
 * Device text. The properties expose those fields unchanged, and the constructor's defaults remain
 * for anything the document lacks.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using QUARORIO.Types.Enums;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.Measurement
{
    public class MeasurementProofControlWrapper
    {

        /// <summary>
        /// Composite format with two fixed decimals, so 52.456 is written as 52.46, paired with a
        /// culture name whose decimal separator is a point.
        /// </summary>
        internal const string Measurement_WriteFormat = "{0:F2}";
        internal const string Measurement_WriteCulture = "en-US";
        internal const string Measurement_StartElement = "Measurement";
        internal const string Measurement_Patches = "Patches";
        internal const string Measurement_Color = "Color";
        internal const string Measurement_Data = "MeasurementData";
        /// <summary>
        /// Lower-case element names of the three Lab components, read inside each Patches element.
        /// </summary>
        internal const string measurement_L = "L";
        internal const string measurement_a = "a";
        internal const string measurement_b = "b";
        internal const string Measurement_Row = "Row";
        internal const string Measurement_Column = "Column";
        internal const string Measurement_MeasurementParams = "MeasurementParams";
        internal const string Measurement_Light = "Light";
        internal const string Measurement_Angle = "Angle";
        internal const string Measurement_Filter = "Filter";
        internal const string Measurement_Backing = "Backing";
        internal const string Measurement_Device = "Device";
        internal const string Measurement_DateTime = "DateTime";
        internal const string Measurement_AdditionalInfo = "AdditionalInfo";
        internal const string Measurement_User = "User";
        internal const string Measurement_Comment = "Comment";
        internal const string Measurement_Printer = "Printer";


        internal const string measurementInternalDeviceHP = "Hewlett-Packard";//<Device>Hewlett-Packard_CP2000 Spectrophotometer 1.00</Device> 
        internal const string measurementInternalDeviceEpson = "X-Rite";//<Device>X-Rite_ILS30 0000010E, COM5, 9600</Device>

        internal const string measurementInternalDeviceEpsonDetailILS20 = "ILS20";
        internal const string measurementInternalDeviceEpsonDetailILS30 = "ILS30";
        /// <summary>
        /// This text contains the value of measurementInternalDeviceEpson, so LoadFromXml must test
        /// this constant before that one.
        /// </summary>
        internal const string measurementInternalDeviceCanon = "Canon X-Rite";

        internal const string Measurement_CMYK_c = "c";
        internal const string Measurement_CMYK_m = "m";
        internal const string Measurement_CMYK_y = "y";
        internal const string Measurement_CMYK_k = "k";

        #region Members

        /// <summary>
        /// The constructor sets this to the creation time; it is replaced only when a DateTime
        /// element is read.
        /// </summary>
        private DateTime _dateTime;
        private MeasurementParameters _measurementParams;
        /// <summary>
        /// The parser only appends to this list and never clears it, so patches accumulate across
        /// repeated LoadFromXml calls on one instance.
        /// </summary>
        private List<PatchOfMeasurement> _patches;
        /// <summary>
        /// Both device fields start as Unknown and change only when a Device element is read.
        /// </summary>
        private InternalMeasurementDevice _internalMeasurementDevice;
        private InternalMeasurementDeviceDetail _internalMeasurementDeviceDetail;

        private String _jobID;
        private String _imageName;
        private String _imageID;
        private String _jobName;


        private String _calibration;
        /// <summary>
        /// Stays empty unless the document has a MeasurementData element; the parser never writes
        /// IndexChannelXml.
        /// </summary>
        private String _measurementDataXml = string.Empty;
        private String _indexChannelXml = string.Empty;
        private ProfileBaseType _profileBase;
        private string _profile;


        #endregion
        #region CTORs

        /// <summary>
        /// LoadFromXml writes into _measurementParams and _patches directly, so both must be
        /// non-null when it runs; they are created here.
        /// </summary>
        public MeasurementProofControlWrapper()
        {
            _dateTime = System.DateTime.Now;
            _measurementParams = new MeasurementParameters();
            _patches = new System.Collections.Generic.List<PatchOfMeasurement>();
            _internalMeasurementDevice = InternalMeasurementDevice.Unknown;
            _internalMeasurementDeviceDetail = InternalMeasurementDeviceDetail.Unknown;
        }

        #endregion

        #region Properties

        public string Calibration
        {
            get { return _calibration; }
            set { _calibration = value; }
        }

        public string Profile
        {
            get { return _profile; }
            set { _profile = value; }
        }

        public ProfileBaseType ProfileTypeBase
        {
            get { return _profileBase; }
            set { _profileBase = value; }
        }

        public string ImageName
        {
            get
            {
                return _imageName;
            }

            set
            {
                _imageName = value;
            }
        }

        public string ImageID
        {
            get
            {
                return _imageID;
            }

            set
            {
                _imageID = value;
            }
        }

        public string JobName
        {
            get
            {
                return _jobName;
            }

            set
            {
                _jobName = value;
            }
        }

        public String JobID
        {
            get { return _jobID; }
            set { _jobID = value; }
        }

        public DateTime DateTime
        {
            get { return _dateTime; }
            set { _dateTime = value; }
        }

        public MeasurementParameters MeasurementParams
        {
            get { return _measurementParams; }
            set { _measurementParams = value; }
        }

        public List<PatchOfMeasurement> Patches
        {
            get { return _patches; }
            set { _patches = value; }
        }



        public InternalMeasurementDevice InternalDevice
        {
            get { return _internalMeasurementDevice; }
            set { _internalMeasurementDevice = value; }
        }

        public InternalMeasurementDeviceDetail InternalDeviceDetail
        {
            get { return _internalMeasurementDeviceDetail; }
            set { _internalMeasurementDeviceDetail = value; }
        }

        public String MeasurementDataXml
        {
            get { return _measurementDataXml; }
            set { _measurementDataXml = value; }
        }

        public String IndexChannelXml
        {
            get { return _indexChannelXml; }
            set { _indexChannelXml = value; }
        }
        #endregion




        /// <summary>
        /// Reads a measurement document and returns false with a resource message when parameters
        /// or patches are missing or parsing throws. Elements are matched by name at any depth.
        /// The date and the measurement parameters must hold exactly one text node, because the
        /// code reads once to the value and once to the end tag. Fields set before a failure are
        /// not reset.
        /// </summary>
        public Boolean LoadFromXml(String measurementXml, out string errorMessage)
        {
            Boolean isValid = true;
            errorMessage = string.Empty;

            try
            {
                bool loadedMeasurementParams = false;
                bool loadedPatches = false;

                XmlDocument xmlDoc = new XmlDocument();
                // Malformed XML throws here and ends in the general catch below, which returns the
                // unknown-error message.
                xmlDoc.LoadXml(measurementXml);
                // Reading starts at the root element, so the loop visits the root itself and then
                // every descendant in document order.
                using (XmlNodeReader nReader = new XmlNodeReader(xmlDoc.DocumentElement))
                {
                    // ReadElementContentAsString and ReadOuterXml already leave the reader on the
                    // node after the element's end tag. exitRead makes the next loop test skip
                    // Read once, so that node still gets examined. For example, with
                    // <JobID>7</JobID><JobName>x</JobName>, the reader sits on JobName's start tag
                    // after the first read. An extra Read would step into JobName's text, and
                    // JobName would be lost.
                    bool exitRead = false;
                    while (exitRead || nReader.Read())
                    {
                        exitRead = false;
                        if (nReader.Name == Measurement_DateTime && nReader.NodeType == XmlNodeType.Element)
                        {
                            nReader.Read(); // to value
                            // Parsed with the current culture. On failure the value is the time of
                            // this load, not the constructor's time.
                            if (!System.DateTime.TryParse(nReader.Value, out _dateTime))
                            {
                                _dateTime = System.DateTime.Now;
                            }
                            nReader.Read(); // to EndElement
                        }
                        else if (nReader.Name == "JobID" && nReader.NodeType == XmlNodeType.Element)
                        {
                            JobID = nReader.ReadElementContentAsString();
                            exitRead = true;
                        }
                        else if (nReader.Name == "JobName" && nReader.NodeType == XmlNodeType.Element)
                        {
                            JobName = nReader.ReadElementContentAsString();
                            exitRead = true;
                        }
                        else if (nReader.Name == "ImageID" && nReader.NodeType == XmlNodeType.Element)
                        {
                            ImageID = nReader.ReadElementContentAsString();
                            exitRead = true;
                        }
                        else if (nReader.Name == "ImageName" && nReader.NodeType == XmlNodeType.Element)
                        {
                            ImageName = nReader.ReadElementContentAsString();
                            exitRead = true;
                        }

                        else if (nReader.Name == "Calibration" && nReader.NodeType == XmlNodeType.Element)
                        {
                            this.Calibration = nReader.ReadElementContentAsString();
                            exitRead = true;
                        }
                        else if (nReader.Name == "Profile" && nReader.NodeType == XmlNodeType.Element)
                        {
                            this.Profile = nReader.ReadElementContentAsString();
                            exitRead = true;
                        }
                        else if (nReader.Name == "ProfileTypeBase" && nReader.NodeType == XmlNodeType.Element)
                        {
                            // On failure TryParse writes the enum's default into the field, and
                            // the next line then overwrites it with Unknown. Matching here is
                            // case-sensitive, and a plain integer string is accepted as that
                            // numeric enum value.
                            if (!Enum.TryParse<ProfileBaseType>(nReader.ReadElementContentAsString(), out _profileBase))
                            {
                                this.ProfileTypeBase = ProfileBaseType.Unknown;
                            }
                            exitRead = true;
                        }

                        else if (nReader.Name == Measurement_MeasurementParams && nReader.NodeType == XmlNodeType.Element)
                        {
                            Boolean foundLight = false;
                            Boolean foundAngle = false;
                            Boolean foundFilter = false;
                            Boolean foundBacking = false;
                            Boolean foundDevice = false;

                            // Steps off the MeasurementParams start tag. The inner loop then runs
                            // until that element's end tag and reads the five settings in any
                            // order.
                            nReader.Read();
                            while (!(nReader.Name == Measurement_MeasurementParams && nReader.NodeType == XmlNodeType.EndElement))
                            {
                                // At end of input the reader reports NodeType None, so this break
                                // stops the loop if the end tag never arrives.
                                if (nReader.NodeType == XmlNodeType.None) //EOF
                                    break;

                                if (nReader.Name == Measurement_Light && nReader.NodeType == XmlNodeType.Element)
                                {
                                    nReader.Read(); // to value
                                    // Enum.Parse ignores case. Text naming no value throws
                                    // ArgumentException, which is not caught here, so the whole
                                    // load ends with the unknown-error message rather than the
                                    // parameters message.
                                    _measurementParams.Light = (QUARORIO.Types.Enums.Light)Enum.Parse(typeof(QUARORIO.Types.Enums.Light), nReader.Value, true);
                                     
                                    foundLight = true;
                                    nReader.Read(); // to EndElement
                                }
                                else if (nReader.Name == Measurement_Angle && nReader.NodeType == XmlNodeType.Element)
                                {
                                    nReader.Read(); // to value
                                    _measurementParams.Angle = (QUARORIO.Types.Enums.Angle)Enum.Parse(typeof(QUARORIO.Types.Enums.Angle), nReader.Value, true);
                                    foundAngle = true;
                                    nReader.Read(); // to EndElement
                                }
                                else if (nReader.Name == Measurement_Filter && nReader.NodeType == XmlNodeType.Element)
                                {
                                    nReader.Read(); // to value
                                    _measurementParams.Filter = (QUARORIO.CPTypes.Types.StandardProofControlFilter)Enum.Parse(typeof(QUARORIO.CPTypes.Types.StandardProofControlFilter), nReader.Value, true);
                                    foundFilter = true;
                                    nReader.Read(); // to EndElement
                                }
                                else if (nReader.Name == Measurement_Backing && nReader.NodeType == XmlNodeType.Element)
                                {
                                    nReader.Read(); // to value
                                    _measurementParams.Backing = (QUARORIO.CPTypes.Types.StandardProofControlBacking)Enum.Parse(typeof(QUARORIO.CPTypes.Types.StandardProofControlBacking), nReader.Value, true);
                                    foundBacking = true;
                                    nReader.Read(); // to EndElement
                                }
                                else if (nReader.Name == Measurement_Device && nReader.NodeType == XmlNodeType.Element)
                                {
                                    nReader.Read(); // to value
                                    // Keeps the full device text as is; the device kind below is
                                    // derived from it.
                                    _measurementParams.Device = nReader.Value;
                                    foundDevice = true;
                                    //detect device
                                    _internalMeasurementDeviceDetail = InternalMeasurementDeviceDetail.Unknown;

                                    // Order matters: measurementInternalDeviceCanon contains
                                    // measurementInternalDeviceEpson as a substring, so testing
                                    // the latter first would put such a device in the wrong kind.
                                    if (nReader.Value.Contains(measurementInternalDeviceCanon))
                                    {//Canon
                                        _internalMeasurementDevice = InternalMeasurementDevice.Canon_XRite;
                                    }
                                    else if (nReader.Value.Contains(measurementInternalDeviceEpson))
                                    {//Epson
                                        _internalMeasurementDevice = InternalMeasurementDevice.Epson_XRite;

                                        // The ILS20 constant is tested before the ILS30 one; text
                                        // containing neither leaves the detail Unknown.
                                        if (nReader.Value.Contains(measurementInternalDeviceEpsonDetailILS20))
                                        {
                                            _internalMeasurementDeviceDetail = InternalMeasurementDeviceDetail.ILS20;
                                        }
                                        else if (nReader.Value.Contains(measurementInternalDeviceEpsonDetailILS30))
                                        {
                                            _internalMeasurementDeviceDetail = InternalMeasurementDeviceDetail.ILS30;
                                        }
                                    }
                                    else if (nReader.Value.Contains(measurementInternalDeviceHP))
                                    { //HP
                                        _internalMeasurementDevice = InternalMeasurementDevice.HP_Gretag;
                                    }

                                    nReader.Read(); // to EndElement
                                }

                                // Advances past the current node; after a handled setting, this
                                // leaves that setting's end tag.
                                nReader.Read();
                            }



                            // All five settings must appear inside this element, and repeats
                            // simply overwrite earlier values. Once any MeasurementParams element
                            // sets the flag, it stays true.
                            if (foundLight && foundAngle && foundFilter && foundBacking && foundDevice)
                            {
                                loadedMeasurementParams = true;
                            }
                        }
                        else if (nReader.Name == Measurement_Data && nReader.NodeType == XmlNodeType.Element)
                        {


                            // Stores the whole element, its own tags included, as a string without
                            // parsing its contents.
                            _measurementDataXml = nReader.ReadOuterXml();
                            exitRead = true;

                        }
                        else if (nReader.Name == Measurement_Patches && nReader.NodeType == XmlNodeType.Element)
                        {
                            // A single patch object per Patches element means each element
                            // contributes at most one entry. Repeated L, a or b children overwrite
                            // the stored value, but each one still adds to the count.
                            int patchDataCount = 0;
                            Boolean foundRow = false;
                            Boolean foundColumn = false;

                            PatchOfMeasurement patch = new PatchOfMeasurement();

                            nReader.Read();
                            while (!(nReader.Name == Measurement_Patches && nReader.NodeType == XmlNodeType.EndElement))
                            {
                                if (nReader.NodeType == XmlNodeType.None) //EOF
                                    break;


                                if (nReader.Name == measurement_L && nReader.NodeType == XmlNodeType.Element)
                                {
                                    nReader.Read(); // to value
                                    try
                                    {
                                        // XmlConvert uses the invariant XML number format, so
                                        // "52.3" parses while "52,3" throws FormatException. That
                                        // exception is not an ArgumentException, so this catch
                                        // skips it and the outer handler ends the load.
                                        patch.Lab.L = XmlConvert.ToDouble(nReader.Value);
                                        patchDataCount++;
                                    }
                                    catch (ArgumentException)
                                    { }
                                    nReader.Read(); // to EndElement
                                }
                                else if (nReader.Name == measurement_a && nReader.NodeType == XmlNodeType.Element)
                                {
                                    nReader.Read(); // to value
                                    try
                                    {
                                        patch.Lab.a = XmlConvert.ToDouble(nReader.Value);
                                        patchDataCount++;
                                    }
                                    catch (ArgumentException)
                                    { }
                                    nReader.Read(); // to EndElement
                                }
                                else if (nReader.Name == measurement_b && nReader.NodeType == XmlNodeType.Element)
                                {
                                    nReader.Read(); // to value
                                    try
                                    {
                                        patch.Lab.b = XmlConvert.ToDouble(nReader.Value);
                                        patchDataCount++;
                                    }
                                    catch (ArgumentException)
                                    {
                                    }

                                    nReader.Read(); // to EndElement
                                }
                                else if (nReader.Name == Measurement_Row && nReader.NodeType == XmlNodeType.Element)
                                {
                                    nReader.Read(); // to value
                                    // Non-integer text throws here and ends the load through the
                                    // outer handler.
                                    patch.Position.Row = XmlConvert.ToInt32(nReader.Value);
                                    nReader.Read(); // to EndElement
                                    foundRow = true;
                                }
                                else if (nReader.Name == Measurement_Column && nReader.NodeType == XmlNodeType.Element)
                                {
                                    nReader.Read(); // to value
                                    patch.Position.Column = XmlConvert.ToInt32(nReader.Value);
                                    nReader.Read(); // to EndElement
                                    foundColumn = true;
                                }

                                nReader.Read();
                            }

                            // Needs exactly three successful Lab reads plus a row and a column.
                            // With L, a, b, Row and Column present the count is 3 and the patch is
                            // kept. With b missing the count is 2 and the patch is dropped without
                            // an error. Dropped patches don't fail the load as long as some other
                            // patch was kept.
                            if (patchDataCount == 3 && foundRow && foundColumn)
                            {
                                _patches.Add(patch);
                                loadedPatches = true;
                            }
                        }
                    }
                }

                // When both checks fail, the patches message is assigned second, so it is the one
                // returned.
                if (!loadedMeasurementParams)
                {
                    errorMessage = CPTypes.Properties.Resources.ProofControlEvaluation_Evaluate_MeasurementLoad_MeasurementParamsError;
                    isValid = false;
                }
                if (!loadedPatches)
                {
                    errorMessage = CPTypes.Properties.Resources.ProofControlEvaluation_Evaluate_MeasurementLoad_PatchesError;
                    isValid = false;
                }
            }
            catch (Exception)
            {
                // Any exception from parsing ends up here, including the enum and number
                // conversions above.
                errorMessage = CPTypes.Properties.Resources.ProofControlEvaluation_Evaluate_EntitiesLoad_UnknownError;
                isValid = false;
            }

            return isValid;
        }
    }
}
