/*
 * Holds the complete parameter set of a hotfolder workflow: top-level attributes (name, ID,
 * status, description, general unit) plus one sub-parameter object per stage, with a plugged flag
 * for label marker, file out, image processing, print and cleanup. LoadFromXML reads a Hotfolder
 * element and hands each stage element's XML to that stage object's LoadFromXML; SaveToXML writes
 * the attributes and appends each stage's own XML, first copying the plugged flags into the stage
 * objects. Validate combines name uniqueness against UsedNames, a required output stage, the
 * plugged stages' own checks and backup-path checks. Setters raise ParamsChangedEvent only on a
 * real change and only while FireChangedEvent is true; edits made directly on the stage objects
 * are not reported by this class.
 */
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;

namespace QUARORIO.CPTypes.Workflow
{
    public class ParamsWorkflow : ParamsBase
    {
        #region definitions

        /// <summary>
        /// When false, setters and LoadFromXML still update the fields but ParamsChangedEvent is
        /// not raised, so several changes can be made without one notification per change.
        /// </summary>
        private bool _fireChangedEvent = true;

        //Attributes
        private string _name = string.Empty;
        /// <summary>
        /// Each new instance gets a fresh GUID; LoadFromXML replaces it only when the XML has a
        /// non-empty ID element, so loading XML without an ID keeps this generated value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private HotfolderStatus _mainStatus;
        private string _description = string.Empty;
        private LengthUnit _genUnit;

        //Definitions
        private WorkflowInputParams _inputParams = new WorkflowInputParams();
        /// <summary>
        /// Constructor defaults: label, cleanup, image processing and print start plugged and file
        /// out unplugged; loading XML replaces all five with the Plugged attributes, which default
        /// to false when absent.
        /// </summary>
        private bool _pluggedLabel = true;
        private WorkflowLabelsParams _labelParams = new WorkflowLabelsParams();
        private bool _pluggedCleanUp = true;
        private WorkflowCleanUpParams _cleanUpParams = new WorkflowCleanUpParams();
        private bool _pluggedFileOut = false;
        private WorkflowFileOutParams _fileOutParams = new WorkflowFileOutParams();
        private bool _pluggedImageProc = true;
        private WorkflowImageProcParams _imageProcParams = new WorkflowImageProcParams();
        /// <summary>
        /// Optimized placement has no plugged flag of its own: SaveToXML and Validate both use
        /// _pluggedImageProc for it.
        /// </summary>
        private WorkflowOptiPlacParams _optiPlacParams = new WorkflowOptiPlacParams();
        private bool _pluggedPrint = true;
        private WorkflowPrintParams _printParams = new WorkflowPrintParams();

        /// <summary>
        /// Null by default, which makes Validate skip the duplicate-name check; when set, its keys
        /// are matched against the lowercased workflow name.
        /// </summary>
        private Dictionary<string, string> _usedNames;

        #endregion

        #region Hotfolder Paramserter set

        /// <summary>
        /// indicates wether event are fired when parameter changes are done
        /// </summary>
        public bool FireChangedEvent
        {
            get { return _fireChangedEvent; }
            set { _fireChangedEvent = value; }
        }

        /// <summary>
        /// Input parameters
        /// </summary>
        public WorkflowInputParams InputParams
        {
            // Returns the live object; changes made through it, or through the other read-only
            // stage properties, do not raise ParamsChangedEvent.
            get { return _inputParams; }
        }

        /// <summary>
        /// Holds the state of the LabelMarker
        /// True if plugged otherwise False
        /// </summary>
        public bool PluggedLabel
        {
            get { return _pluggedLabel; }
            set
            {
                // Assigning the current value returns here, so a no-op set raises no event; every
                // setter in this class follows the same pattern.
                if (_pluggedLabel == value)
                {
                    return;
                }

                _pluggedLabel = value;
                if (_fireChangedEvent && ParamsChangedEvent != null)
                {
                    ParamsChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// LabelMarker parameters
        /// </summary>
        public WorkflowLabelsParams LabelParams
        {
            get { return _labelParams; }
        }

        /// <summary>
        /// Holds the state of the CleanUp
        /// True if plugged otherwise False
        /// </summary>
        public bool PluggedCleanUp
        {
            get { return _pluggedCleanUp; }
            set
            {
                if (_pluggedCleanUp == value)
                {
                    return;
                }

                _pluggedCleanUp = value;
                if (_fireChangedEvent && ParamsChangedEvent != null)
                {
                    ParamsChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// cleanup parameters
        /// </summary>
        public WorkflowCleanUpParams CleanUpParams
        {
            get { return _cleanUpParams; }
            // Unlike the other stage properties this one can be replaced; the new object is what
            // SaveToXML, Validate and the backup checks use afterwards, and replacing it raises no
            // event.
            set { _cleanUpParams = value; }
        }

        /// <summary>
        /// Holds the state of the FileOut
        /// True if plugged otherwise False
        /// </summary>
        public bool PluggedFileOut
        {
            get { return _pluggedFileOut; }
            set
            {
                if (_pluggedFileOut == value)
                {
                    return;
                }

                _pluggedFileOut = value;
                if (_fireChangedEvent && ParamsChangedEvent != null)
                {
                    ParamsChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// fileout parameters
        /// </summary>
        public WorkflowFileOutParams FileOutParams
        {
            get { return _fileOutParams; }
        }

        /// <summary>
        /// Holds the state of the ImageProc
        /// True if plugged otherwise False
        /// </summary>
        public bool PluggedImageProc
        {
            get { return _pluggedImageProc; }
            set
            {
                if (_pluggedImageProc == value)
                {
                    return;
                }

                _pluggedImageProc = value;
                if (_fireChangedEvent && ParamsChangedEvent != null)
                {
                    ParamsChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// image processing parameters
        /// </summary>
        public WorkflowImageProcParams ImageProcParams
        {
            get { return _imageProcParams; }
        }

        /// <summary>
        /// optimized placement parameters
        /// </summary>
        public WorkflowOptiPlacParams OptiPlacParams
        {
            get { return _optiPlacParams; }
        }

        /// <summary>
        /// Holds the state of the Print
        /// True if plugged otherwise False
        /// </summary>
        public bool PluggedPrint
        {
            get { return _pluggedPrint; }
            set
            {
                if (_pluggedPrint == value)
                {
                    return;
                }

                _pluggedPrint = value;
                if (_fireChangedEvent && ParamsChangedEvent != null)
                {
                    ParamsChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// print parameters
        /// </summary>
        public WorkflowPrintParams PrintParams
        {
            get { return _printParams; }
        }

        /// <summary>
        /// Names already taken by other workflows, keyed in lowercase; the caller must leave this
        /// workflow's own name out, since Validate rejects any name found here.
        /// </summary>
        public Dictionary<string, string> UsedNames
        {
            get { return _usedNames; }
            set { _usedNames = value; }
        }
        #endregion

        #region ParamsHotfolder  Get and Set

        /// <summary>
        /// Name of the hotfolder
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                if (_fireChangedEvent && ParamsChangedEvent != null)
                {
                    ParamsChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// External Id of the hotfolder
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set
            {
                if (_id == value)
                {
                    return;
                }

                _id = value;
                if (_fireChangedEvent && ParamsChangedEvent != null)
                {
                    ParamsChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// The status is persisted as the enum member name in a State element and parsed back
        /// case-insensitively.
        /// </summary>
        public HotfolderStatus MainStatus
        {
            get { return _mainStatus; }
            set
            {
                if (_mainStatus == value)
                {
                    return;
                }

                _mainStatus = value;
                if (_fireChangedEvent && ParamsChangedEvent != null)
                {
                    ParamsChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// Description of the hotfolder
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description == value)
                {
                    return;
                }

                _description = value;
                if (_fireChangedEvent && ParamsChangedEvent != null)
                {
                    ParamsChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// General unit (e.g. for finish dimensions)
        /// </summary>
        public LengthUnit GenUnit
        {
            get { return _genUnit; }
            set
            {
                if (_genUnit == value)
                {
                    return;
                }

                _genUnit = value;
                if (_fireChangedEvent && ParamsChangedEvent != null)
                {
                    ParamsChangedEvent(this);
                }
            }
        }


        #endregion

        #region ParamsHotfolder Functions

        /// <summary>
        /// Raised with this instance as argument by the setters and once at the end of a successful
        /// LoadFromXML; SaveToXML and Validate never raise it.
        /// </summary>
        public event ParamsChangedDelegate ParamsChangedEvent;

        /// <summary>
        /// Fills current parameters with data from the XML-string
        /// </summary>
        /// <param name="strXML">XML to be used for data gathering</param>
        /// <returns>Success</returns>
        public override bool LoadFromXML(string strXML)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode xmlnode = null;

            try
            {
                xmlDoc.LoadXml(strXML);
                xmlnode = xmlDoc.DocumentElement;

                if (xmlnode == null)
                {
                    return false;
                }

                // The Hotfolder element may be the root or sit elsewhere; XmlTool.GetXmlNode is
                // asked for it starting at the root, and not finding it fails the load.
                if (xmlnode.Name != "Hotfolder")
                {
                    xmlnode = XmlTool.GetXmlNode(xmlnode, "Hotfolder");
                    //check if xmlnode found
                    if (xmlnode == null)
                    {
                        return false;
                    }
                }

                //Atributes
                _name = XmlTool.ReadXmlNode(xmlnode, "Name");
                // Name and Description are written to the fields directly rather than through the
                // setters, so no per-field events fire; one event is raised after all sections
                // load.
                _description = XmlTool.ReadXmlNode(xmlnode, "Description");

                string strID = XmlTool.ReadXmlNode(xmlnode, "ID");
                // Empty ID, State or GeneralUnit values leave the current field values in place; a
                // malformed GUID or unknown enum name throws and ends in the catch below with
                // false.
                if (strID.Length > 0)
                {
                    _id = XmlConvert.ToGuid(strID);
                }

                string strState = XmlTool.ReadXmlNode(xmlnode, "State");
                if (strState.Length > 0) _mainStatus = (HotfolderStatus)Enum.Parse(typeof(HotfolderStatus), strState, true);

                string strGenUnit = XmlTool.ReadXmlNode(xmlnode, "GeneralUnit");
                if (strGenUnit.Length > 0)
                {
                    _genUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), strGenUnit, true);
                }

                //Definitions
                //Input parameters
                string strInput = XmlTool.GetXmlNodeString(xmlnode, "Input");
                // The input section is loaded without the empty-string check used for later
                // sections, so its own LoadFromXML decides whether missing Input XML is
                // acceptable, and its failure aborts the load.
                if (!_inputParams.LoadFromXML(strInput))
                {
                    return false;
                }

                // Plugged comes from an attribute of the stage element and defaults to false, so
                // XML without a LabelMarker element leaves the label stage unplugged even though
                // the constructor default is true.
                _pluggedLabel = XmlTool.ReadXmlNodeAttributeBool(xmlnode, "LabelMarker", "Plugged", false);
                string strLabel = XmlTool.GetXmlNodeString(xmlnode, "LabelMarker");
                // An empty section string skips the stage's LoadFromXML and keeps its current
                // values; a failed stage load returns false with the fields read so far already
                // overwritten and no event raised.
                if (strLabel != string.Empty && !_labelParams.LoadFromXML(strLabel))
                {
                    return false;
                }

                _pluggedFileOut = XmlTool.ReadXmlNodeAttributeBool(xmlnode, "FileOut", "Plugged", false);
                string strFileOut = XmlTool.GetXmlNodeString(xmlnode, "FileOut");
                if (strFileOut != string.Empty && !_fileOutParams.LoadFromXML(strFileOut))
                {
                    return false;
                }

                //Image processing parameters
                _pluggedImageProc = XmlTool.ReadXmlNodeAttributeBool(xmlnode, "ImageProcessing", "Plugged", false);
                string strImageProc = XmlTool.GetXmlNodeString(xmlnode, "ImageProcessing");
                if (strImageProc != string.Empty && !_imageProcParams.LoadFromXML(strImageProc))
                {
                    return false;
                }

                //Optimize placement parameters
                string strOptiPlac = XmlTool.GetXmlNodeString(xmlnode, "OptimizedPlacement");
                // No Plugged attribute is read for this stage; its plugged state is taken from
                // image processing when saving.
                if (strOptiPlac != string.Empty && !_optiPlacParams.LoadFromXML(strOptiPlac))
                {
                    return false;
                }

                //Print parameters
                _pluggedPrint = XmlTool.ReadXmlNodeAttributeBool(xmlnode, "Print", "Plugged", false);
                string strPrint = XmlTool.GetXmlNodeString(xmlnode, "Print");
                if (strPrint != string.Empty && !_printParams.LoadFromXML(strPrint))
                {
                    return false;
                }

                //Clean up parameters
                _pluggedCleanUp = XmlTool.ReadXmlNodeAttributeBool(xmlnode, "AfterProcessing", "Plugged", false);
                // Cleanup is stored in an element named AfterProcessing, which is also where its
                // Plugged attribute is read from.
                string strCleanUp = XmlTool.GetXmlNodeString(xmlnode, "AfterProcessing");
                if (strCleanUp != string.Empty && !_cleanUpParams.LoadFromXML(strCleanUp))
                {
                    return false;
                }

                // Reached only when every section loaded, so listeners get one notification for a
                // complete load.
                if (_fireChangedEvent && ParamsChangedEvent != null)
                {
                    ParamsChangedEvent(this);
                }

            }
            catch (Exception e)
            {
                // Malformed XML, bad GUIDs, unknown enum names and exceptions thrown by stage
                // loaders are logged through Trace and reported as false.
                Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "LoadFromXML", e.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gathers current parameters and writes them into a XML-string
        /// </summary>
        /// <param name="strXML">Return value as XML string</param>
        /// <returns>Success</returns>
        public override bool SaveToXML(ref string strXML)
        {
            // Any false return below leaves strXML untouched, because it is assigned only after
            // the whole document has been written and the writer closed.
            XmlTextWriterString writer = new XmlTextWriterString();

            writer.WriteStartDocument();
            writer.WriteStartElement("Hotfolder");

            //Attributes
            if (_name != string.Empty)
            {
                // Empty Name and Description are omitted, whereas ID, GeneralUnit and State are
                // always written.
                writer.WriteElementString("Name", _name);
            }

            if (_description != string.Empty)
            {
                writer.WriteElementString("Description", _description);
            }

            // Guid.ToString gives the hyphenated form that XmlConvert.ToGuid reads back; enum
            // ToString gives the member name that LoadFromXML parses case-insensitively.
            writer.WriteElementString("ID", _id.ToString());
            writer.WriteElementString("GeneralUnit", _genUnit.ToString());
            writer.WriteElementString("State", _mainStatus.ToString());


            //Input parameters
            string strInput = string.Empty;
            // WriteRaw inserts each stage's string unescaped and unchecked, so the Hotfolder
            // document is well-formed only if every stage returns a well-formed element; stages
            // are written in the same order LoadFromXML reads them.
            if (!_inputParams.SaveToXML(ref strInput))
            {
                return false;
            }
            writer.WriteRaw(strInput);


            //Label parameters
            _labelParams.Plugged = _pluggedLabel;
            // Each stage's Plugged is set from this class's flag just before it serializes, so the
            // value set through PluggedLabel and its siblings is what reaches the Plugged
            // attribute that LoadFromXML reads back; the stage objects keep these values even if a
            // later stage fails.
            string strLabel = string.Empty;
            if (!_labelParams.SaveToXML(ref strLabel))
            {
                return false;
            }
            writer.WriteRaw(strLabel);

            //FileOut parameters
            _fileOutParams.Plugged = _pluggedFileOut;
            string strFileOut = string.Empty;
            if (!_fileOutParams.SaveToXML(ref strFileOut))
            {
                return false;
            }
            writer.WriteRaw(strFileOut);

            //Image processing parameters
            _imageProcParams.Plugged = _pluggedImageProc;
            string strImageProc = string.Empty;
            if (!_imageProcParams.SaveToXML(ref strImageProc))
            {
                return false;
            }
            writer.WriteRaw(strImageProc);

            //Optimized placement parameters
            string strOptiPlac = string.Empty;
            _optiPlacParams.Plugged = _pluggedImageProc;
            if (!_optiPlacParams.SaveToXML(ref strOptiPlac))
            {
                return false;
            }
            writer.WriteRaw(strOptiPlac);

            //Print parameters
            _printParams.Plugged = _pluggedPrint;
            string strPrint = string.Empty;
            if (!_printParams.SaveToXML(ref strPrint))
            {
                return false;
            }
            writer.WriteRaw(strPrint);

            //Clean up parameters
            _cleanUpParams.Plugged = _pluggedCleanUp;
            string strCleanUp = string.Empty;
            if (!_cleanUpParams.SaveToXML(ref strCleanUp))
            {
                return false;
            }
            writer.WriteRaw(strCleanUp);

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            strXML = writer.GetXml();

            return true;
        }

        /// <summary>
        /// Checks wether the current parameters can be used for a hotfolder
        /// </summary>
        public override bool Validate()
        {
            // Checks run in order and the first failure returns false with no reason given: name
            // present, name unused, an output stage plugged, input valid, each plugged stage
            // valid, and neither backup destination equal to the input path.
            if (string.IsNullOrEmpty(_name))
            {
                return false;
            }

            // ToLower is culture-sensitive, so keys must be lowercased the same way; for example
            // the name "Proofs" is rejected when the dictionary has the key "proofs".
            if (_usedNames != null && _usedNames.ContainsKey(_name.ToLower()))
            {
                return false;
            }

            // At least one of print or file out must be plugged; with both unplugged validation
            // fails.
            if (!PluggedPrint && !PluggedFileOut)
            {
                return false;
            }

            // Input is validated unconditionally because it has no plugged flag.
            if (!_inputParams.Validate())
            {
                return false;
            }

            if (PluggedLabel && !_labelParams.Validate())
            {
                return false;
            }

            if (PluggedFileOut && !_fileOutParams.Validate())
            {
                return false;
            }

            if (PluggedImageProc && !_imageProcParams.Validate())
            {
                return false;
            }

            // Placement is validated only while image processing is plugged, matching the flag it
            // is saved with.
            if (PluggedImageProc && !_optiPlacParams.Validate())
            {
                return false;
            }

            if (PluggedPrint && !_printParams.Validate())
            {
                return false;
            }

            if (PluggedCleanUp && !_cleanUpParams.Validate())
            {
                return false;            
            }

            if (InputSameAsImageBackup())
            {
                return false;
            }

            if( InputSameAsNonImageBackup())
            {
                return false;
            }
                
            return true;
        }

        /// <summary>
        /// Compares only the cleanup plugged flag and the cleanup parameters' non-image settings;
        /// all other settings are ignored, and a null pw throws NullReferenceException.
        /// </summary>
        public bool EqualNonImages(ParamsWorkflow pw)
        {


            if (PluggedCleanUp != pw.PluggedCleanUp)
            {
                return false;
            }

            if (!CleanUpParams.IsEqualNonImages(pw.CleanUpParams))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// True only when cleanup is plugged, the input path is non-empty, image backup is on and
        /// the backup destination equals the input path ignoring case; the comparison is textual,
        /// so "C:\In" and "C:\In\" count as different.
        /// </summary>
        public bool InputSameAsImageBackup()
        {
            if (PluggedCleanUp && !string.IsNullOrEmpty(_inputParams.Path) && _cleanUpParams.BackupImages
                && string.Compare(_inputParams.Path, _cleanUpParams.ImageBackupDest, true) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same test for the non-image backup destination, but without requiring a non-empty input
        /// path.
        /// </summary>
        public bool InputSameAsNonImageBackup()
        {
            if (PluggedCleanUp && _cleanUpParams.BackupNonImages
                && string.Compare(_inputParams.Path, _cleanUpParams.NonImageBackupDest, true) == 0)
            {
                return true;
            }

            return false;
        }



        #endregion

    }
}
