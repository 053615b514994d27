/*
 * Defines the workflow's file-output and print parameter objects and how they round-trip through
 * XML. FileOutProcessingStep holds one output step: its name, a list of standards with priorities
 * and optional property conditions, and optional image-save settings. WorkflowFileOutParams keeps
 * an ordered list of steps and relays each step's change event as FileOutChangedEvent.
 * WorkflowPrintParams bundles a standard, two raw pre-processing XML holders and printer-specific
 * XML into a Print element. Each class parses its own fragment of the XML. The container classes
 * pass child fragments as OuterXml strings and insert the saved children with WriteRaw.
 */
using System;
using System.Diagnostics;
using System.Xml;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CPTypes.Workflow
{
	/// <summary>
	/// holds FileOut processing RIP step for step management between GUI and processing service
	/// </summary>
	public class FileOutProcessingStep : ParamsBase
    {
        #region fileOutProcessingStep members

        /// <summary>
        /// These initial values are repeated in Reset, and most of them also serve as fallbacks in
        /// LoadFromXML. If you change one without the others, a freshly built step will differ from
        /// one loaded from XML that lacks the element. For example, ImageIndex is 2 in all three
        /// places.
        /// </summary>
        string _stepName = string.Empty;
        int _imageIndex = 2;
        int _sharpness3D = 0;
        /// <summary>
        /// Always holds at least one entry: the constructor adds it and Reset trims back to it.
        /// LoadFromXML and Validate therefore index [0] as the primary standard without checking
        /// the count.
        /// </summary>
        WorkflowStandardCollection _standards;
        bool _saveImage = false;
        OutFileFormats _imageFormat = OutFileFormats.pdftTIFF;
        int _jpgQuality = 1;
        int _tiffComression = 1;
        int _epsCoding = 0;
        bool _autoResolution = true;
        double _resoulution = 12.0;
        ResolutionUnit _resoulutionUnit = ResolutionUnit.dpi;
        bool _nameSameAsInput = true;
        string _prefix = "__";
        string _name = string.Empty;
        string _sufix = string.Empty;
        bool _autoNumber = true;
        bool _overwrite = false;
        string _destinationFolder = string.Empty;
        bool _createInputFolderStructure = false;
        #endregion

        #region fileOutProcessingStep constructors
        public FileOutProcessingStep()
        {
            // A single default WorkflowStandards is added right away so that _standards[0] exists
            // before any load or validation.
            _standards = new WorkflowStandardCollection();
            _standards.Add(new WorkflowStandards());

            //events
            _standards.ListChanged += new global::System.ComponentModel.ListChangedEventHandler(_standards_ListChanged);
        }
        #endregion

        #region fileOutProcessingStep properties
		public string StepName
		{
			get
			{
				return this._stepName;
			}
			set
			{
				// Each setter compares before assigning. Re-assigning the current value raises no
				// FileOutStepChangedEvent, and a real change raises it exactly once. Every setter
				// in this class follows this pattern.
				if (this._stepName != value)
				{
					this._stepName = value;
					if (FileOutStepChangedEvent != null)
						FileOutStepChangedEvent(this);
				}
			}
		}


        public int ImageIndex
        {
            get
            {
                return this._imageIndex;
            }
            set
            {
                if (this._imageIndex != value)
                {
                    this._imageIndex = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public int Sharpness3D
        {
            get
            {
                return this._sharpness3D;
            }
            set
            {
                if (this._sharpness3D != value)
                {
                    this._sharpness3D = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// Has no setter, so the collection and the ListChanged subscription made in the
        /// constructor last for the step's whole lifetime. Changes to the list reach listeners
        /// through _standards_ListChanged rather than through a property setter.
        /// </summary>
        public WorkflowStandardCollection Standards
        {
            get
            {
                return this._standards;
            }
        }


        /// <summary>
        /// Decides whether SaveToXML writes the ImageSave element at all. While it is false, the
        /// image settings below stay in memory but are not serialised, so they return to their
        /// defaults on the next load.
        /// </summary>
        public bool SaveImage
        {
            get
            {
                return this._saveImage;
            }
            set
            {
                if (this._saveImage != value)
                {
                    this._saveImage = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }


        public OutFileFormats ImageFormat
        {
            get
            {
                return this._imageFormat;
            }
            set
            {
                if (this._imageFormat != value)
                {
                    this._imageFormat = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public int JpgQuality
        {
            get
            {
                return this._jpgQuality;
            }
            set
            {
                if (this._jpgQuality != value)
                {
                    this._jpgQuality = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }


        public int TiffComression
        {
            get
            {
                return this._tiffComression;
            }
            set
            {
                if (this._tiffComression != value)
                {
                    this._tiffComression = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public int EpsCoding
        {
            get
            {
                return this._epsCoding;
            }
            set
            {
                if (this._epsCoding != value)
                {
                    this._epsCoding = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public bool AutoResolution
        {
            get
            {
                return this._autoResolution;
            }
            set
            {
                if (this._autoResolution != value)
                {
                    this._autoResolution = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// Together with ResoulutionUnit this defaults to 12.0 dpi. The pair is only used when
        /// ImageSave is written, and AutoResolution defaults to true.
        /// </summary>
        public double Resoulution
        {
            get
            {
                return this._resoulution;
            }
            set
            {
                if (this._resoulution != value)
                {
                    this._resoulution = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public ResolutionUnit ResoulutionUnit
        {
            get
            {
                return this._resoulutionUnit;
            }
            set
            {
                if (this._resoulutionUnit != value)
                {
                    this._resoulutionUnit = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public bool NameSameAsInput
        {
            get
            {
                return this._nameSameAsInput;
            }
            set
            {
                if (this._nameSameAsInput != value)
                {
                    this._nameSameAsInput = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public string Prefix
        {
            get
            {
                return this._prefix;
            }
            set
            {
                if (this._prefix != value)
                {
                    this._prefix = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (this._name != value)
                {
                    this._name = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public string Sufix
        {
            get
            {
                return this._sufix;
            }
            set
            {
                if (this._sufix != value)
                {
                    this._sufix = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public bool AutoNumber
        {
            get
            {
                return this._autoNumber;
            }
            set
            {
                if (this._autoNumber != value)
                {
                    this._autoNumber = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public bool Overwrite
        {
            get
            {
                return this._overwrite;
            }
            set
            {
                if (this._overwrite != value)
                {
                    this._overwrite = value;

                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public string DestinationFolder
        {
            get
            {
                return this._destinationFolder;
            }
            set
            {
                if (this._destinationFolder != value)
                {
                    this._destinationFolder = value;
                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }

        public bool CreateInputFolderStructure
        {
            get
            {
                return this._createInputFolderStructure;
            }
            set
            {
                if (this._createInputFolderStructure != value)
                {
                    this._createInputFolderStructure = value;
                    if (FileOutStepChangedEvent != null)
                        FileOutStepChangedEvent(this);
                }
            }
        }
        #endregion

        #region ParamsBase
        /// <summary>
        /// Calls Reset first, so the result replaces rather than merges: fields missing from the
        /// XML fall back to defaults, and extra standards from an earlier load are dropped. Fields
        /// are assigned to their backing fields directly, not through the setters, so per-field
        /// events are not raised. A single FileOutStepChangedEvent is raised at the end on success.
        /// </summary>
        override public bool LoadFromXML(string strXML)
		{
			Reset();

			XmlDocument doc = new XmlDocument();
			XmlNode node = null;

			try
			{
                // Malformed text makes LoadXml throw an XmlException. The handler below catches it
                // and returns false without raising the event, and the step is left at the
                // defaults Reset gave it.
                doc.LoadXml(strXML);
                node = doc.DocumentElement;
                // A missing root is only traced. The method still reaches the end and returns
                // true, with all fields at their reset defaults.
                if (node == null)
                {
                    Trace.WriteLine(global::System.String.Format("{0}: {1}: {2}", this.GetType().ToString(), "LoadFromXML", "node is null"));
                }
                else
                {
                    // The step name comes from the Name element directly under the root. The Name
                    // element inside ImageSave is a different value and feeds _name.
                    _stepName = XmlTool.ReadXmlNode(node, "Name");
                    _imageIndex = XmlTool.ReadXmlNodeInt(node, "ImageIndex", 2);
                    _sharpness3D = XmlTool.ReadXmlNodeInt(node, "Sharpness3D", 0);

                    string tmpStr;
                    // Only the first Standard element is found by lookup. The loop below reaches
                    // the others by walking NextSibling while the element name stays Standard, so
                    // any other element between Standard elements ends the list. For example,
                    // Standard, Standard, ImageSave gives entry 0 plus one added entry, and the
                    // loop stops at ImageSave.
                    XmlNode nodesub = XmlTool.GetXmlNode(node, @"Standard");
                    if (nodesub == null)
                    {
                        Trace.WriteLine(global::System.String.Format("{0}: {1}: {2}", this.GetType().ToString(), "LoadFromXML", "standard node is null"));
                    }
                    else
                    {
                        // The first Standard overwrites entry 0 and reads only its ID and
                        // priority; its propertyID and value are not read. An unparsable
                        // standardID makes XmlConvert.ToGuid throw a FormatException. That is not
                        // an XmlException, so it passes the handler below and reaches the caller.
                        this._standards[0].ID = XmlConvert.ToGuid(XmlTool.ReadXmlNode(nodesub, "standardID"));
                        this._standards[0].Priority = XmlTool.ReadXmlNodeInt(nodesub, "priority", 0);
                        nodesub = nodesub.NextSibling;
                        while (nodesub != null && nodesub.Name == "Standard")
                        {
                            WorkflowStandards std = new WorkflowStandards();
                            std.ID = XmlConvert.ToGuid(XmlTool.ReadXmlNode(nodesub, "standardID"));
                            std.Priority = XmlTool.ReadXmlNodeInt(nodesub, "priority", 0);
                            tmpStr = XmlTool.ReadXmlNode(nodesub, "propertyID");
                            // propertyID and value are optional for additional standards. When
                            // they are absent, the new entry keeps its defaults, and Validate then
                            // rejects that entry.
                            if (tmpStr != String.Empty)
                            {
                                std.PropertyID = XmlConvert.ToGuid(tmpStr);
                            }
                            tmpStr = XmlTool.ReadXmlNode(nodesub, "value");
                            if (tmpStr != String.Empty)
                            {
                                std.PropertyValue = tmpStr;
                            }

                            _standards.Add(std);
                            nodesub = nodesub.NextSibling;
                        }
                    }

                    nodesub = XmlTool.GetXmlNode(node, @"ImageSave");
                    // The presence of an ImageSave element is enough to switch SaveImage on.
                    // Without it, _saveImage keeps the false that Reset set.
                    if (nodesub != null)
                    {
                        this._saveImage = true;
                        tmpStr = XmlTool.ReadXmlNode(nodesub, "ImageFormat");
                        // Enum.Parse ignores case, so "PDFTTIFF" reads as pdftTIFF. An empty or
                        // unknown name throws an ArgumentException, which the XmlException handler
                        // does not catch.
                        this._imageFormat = (OutFileFormats)Enum.Parse(typeof(OutFileFormats), tmpStr, true);
                        this._jpgQuality = XmlTool.ReadXmlNodeInt(nodesub, "JpgQuality", 1);
                        this._tiffComression = XmlTool.ReadXmlNodeInt(nodesub, "TiffCompression", 1);
                        this._epsCoding = XmlTool.ReadXmlNodeInt(nodesub, "EpsCoding", 0);
                        this._autoResolution = XmlTool.ReadXmlNodeBool(nodesub, "AutoResolution", true);
                        this._resoulution = XmlTool.ReadXmlNodeDouble(nodesub, "Resolution", 12.0d);
                        tmpStr = XmlTool.ReadXmlNode(nodesub, "ResolutionUnit");
                        // Unlike ImageFormat, an empty ResolutionUnit is skipped, so a missing
                        // element keeps the reset value of dpi.
                        if (tmpStr != String.Empty)
                        {
                            this._resoulutionUnit = (ResolutionUnit)Enum.Parse(typeof(ResolutionUnit), tmpStr, true);
                        }
                        this._nameSameAsInput = XmlTool.ReadXmlNodeBool(nodesub, "NameSameAsInput", true);
                        this._prefix = XmlTool.ReadXmlNode(nodesub, "Prefix");
                        this._name = XmlTool.ReadXmlNode(nodesub, "Name");
                        this._sufix = XmlTool.ReadXmlNode(nodesub, "Sufix");
                        this._autoNumber = XmlTool.ReadXmlNodeBool(nodesub, "AutoNumber", true);
                        this._overwrite = XmlTool.ReadXmlNodeBool(nodesub, "Overwrite", false);
                        this._destinationFolder = XmlTool.ReadXmlNode(nodesub, "DestinationFolder");
                        this._createInputFolderStructure = XmlTool.ReadXmlNodeBool(nodesub, "CreateInputFolderStructure", false);
                    }
                }
			}
			catch(XmlException e)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "LoadFromXML", e.Message));
				return false;
			}

			// Reached only on the success path, including the case with no root element. One
			// notification covers the whole load.
			if (FileOutStepChangedEvent != null)
				FileOutStepChangedEvent(this);

			return true;
		}

		/// <summary>
		/// Writes a ProcessingSteps root, which is the element name
		/// WorkflowFileOutParams.LoadFromXML looks for. It contains Name, ImageIndex and
		/// Sharpness3D, then one Standard per list entry in list order, then ImageSave only when
		/// _saveImage is set. strXML is assigned only after the writer completes, so on an
		/// XmlException the caller's string is unchanged.
		/// </summary>
		override public bool SaveToXML(ref string strXML)
		{
			try
			{
                using (XmlTextWriterString xmlWriter = new XmlTextWriterString())
                {
                    xmlWriter.WriteStartElement("ProcessingSteps");
                    xmlWriter.WriteElementString("Name", _stepName);
                    xmlWriter.WriteElementString("ImageIndex", _imageIndex.ToString());
                    xmlWriter.WriteElementString("Sharpness3D", _sharpness3D.ToString());

                    for (int i = 0; i < _standards.Count; i++)
                    {
                        WorkflowStandards std = _standards[i];

                        xmlWriter.WriteStartElement("Standard");
                        xmlWriter.WriteElementString("standardID", std.ID.ToString());
                        xmlWriter.WriteElementString("priority", std.Priority.ToString());

                        // Guid.Empty and an empty PropertyValue are treated as unset and are left
                        // out of the output, matching the optional reads in LoadFromXML.
                        if (std.PropertyID != Guid.Empty)
                        {
                            xmlWriter.WriteElementString("propertyID", std.PropertyID.ToString());
                        }
                        if (std.PropertyValue != String.Empty)
                        {
                            xmlWriter.WriteElementString("value", std.PropertyValue);
                        }

                        xmlWriter.WriteEndElement();
                    }
                    if (this._saveImage)
                    {
                        xmlWriter.WriteStartElement("ImageSave");
                        // Enums and bools are written with ToString, for example "pdftTIFF" and
                        // "True". The case-insensitive Enum.Parse and the bool reads in
                        // LoadFromXML accept these forms back.
                        xmlWriter.WriteElementString("ImageFormat", this._imageFormat.ToString());
                        xmlWriter.WriteElementString("JpgQuality", this._jpgQuality.ToString());
                        xmlWriter.WriteElementString("TiffCompression", this._tiffComression.ToString());
                        xmlWriter.WriteElementString("EpsCoding", this._epsCoding.ToString());
                        xmlWriter.WriteElementString("AutoResolution", this._autoResolution.ToString());
                        xmlWriter.WriteElementString("Resolution", this._resoulution.ToString());
                        xmlWriter.WriteElementString("ResolutionUnit", this._resoulutionUnit.ToString());
                        xmlWriter.WriteElementString("NameSameAsInput", this._nameSameAsInput.ToString());
                        xmlWriter.WriteElementString("Prefix", this._prefix);
                        xmlWriter.WriteElementString("Name", this._name);
                        xmlWriter.WriteElementString("Sufix", this._sufix);
                        xmlWriter.WriteElementString("AutoNumber", this._autoNumber.ToString());
                        xmlWriter.WriteElementString("Overwrite", this._overwrite.ToString());
                        xmlWriter.WriteElementString("DestinationFolder", this._destinationFolder);
                        xmlWriter.WriteElementString("CreateInputFolderStructure", this._createInputFolderStructure.ToString());
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();
                    strXML = xmlWriter.GetXml();
                }
			}
			catch(XmlException e)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "SaveToXML", e.Message));
				return false;
			}

			return true;
		}

        /// <summary>
        /// Returns false at the first rule broken. Entry 0 needs a non-empty ID. Every additional
        /// standard needs an ID, a PropertyID and a non-empty PropertyValue. When images are saved,
        /// a name is required unless NameSameAsInput is set, and the destination folder must be
        /// non-empty and exist. Example: SaveImage true, NameSameAsInput false and Name empty gives
        /// false even if the folder exists.
        /// </summary>
        override public bool Validate()
        {

            if (_standards[0].ID == Guid.Empty)
            {
                 return false;
            }

            // Starts at 1 because entry 0 is the primary standard and has no property-condition
            // requirement.
            for (int i = 1; i < _standards.Count; i++)
            {
                WorkflowStandards std = _standards[i];

                if (std.ID == Guid.Empty)
                    return false;
                if (std.PropertyID == Guid.Empty)
                    return false;
                if (std.PropertyValue == String.Empty)
                    return false;
            }

            if (this._saveImage)
            {
                if (!_nameSameAsInput && this._name == String.Empty)
                    return false;
                // Directory.Exists checks the file system at the moment of the call. The same
                // settings can therefore validate on one machine, or at one time, and fail at
                // another.
                if (this._destinationFolder == string.Empty || !global::System.IO.Directory.Exists(this._destinationFolder))
                    return false;


            }


            return true;
        }
		#endregion

		#region fileOutProcessingStep private methods
		/// <summary>
		/// Restores the values the field initialisers give, except for the standards list. That
		/// list is trimmed to its first entry, which stays in place with only its ID cleared.
		/// </summary>
		private void Reset()
		{
			this._stepName = string.Empty;
			this._imageIndex = 2;
			this._sharpness3D = 0;

			this._standards[0].ID = Guid.Empty;
			// Removes at index 1 repeatedly until one entry is left, keeping the rule that index 0
			// always exists.
			while (this._standards.Count > 1)
			{
				this._standards.RemoveAt(1);
			}

			this._saveImage = false;
			this._imageFormat = OutFileFormats.pdftTIFF;
			this._jpgQuality = 1;
			this._tiffComression = 1;
			this._epsCoding = 0;
			this._autoResolution = true;
			this._resoulution = 12.0;
			this._resoulutionUnit = ResolutionUnit.dpi;
			this._nameSameAsInput = true;
			this._prefix = "__";
			this._name = string.Empty;
			this._sufix = string.Empty;
			this._autoNumber = true;
			this._overwrite = false;
			this._destinationFolder = string.Empty;
            this._createInputFolderStructure = false;
		}
		#endregion

		#region GUI events triggers
		/// <summary>
		/// Turns any change to the standards list into a step change, so list edits reach
		/// WorkflowFileOutParams the same way property edits do.
		/// </summary>
		private void _standards_ListChanged(object sender, global::System.ComponentModel.ListChangedEventArgs e)
		{
            if (FileOutStepChangedEvent != null)
				FileOutStepChangedEvent(this);
		}
		#endregion

        #region Events
        /// <summary>
        /// fired when any FileOutProcessingStep parameter changed
        /// </summary>
        public event ParamsChangedDelegate FileOutStepChangedEvent;
        #endregion
    }
}


namespace QUARORIO.CPTypes.Workflow
{

	/// <summary>
	/// holds all FileOutProcessingStep parameters for GUI and processing service
	/// </summary>
	public class WorkflowFileOutParams : ParamsBase
    {

        #region workflowFileOutParams members
        // invoked by derived classes ... members should use wrapper functions to disable this firing
        private bool _fireChangedEvent = true;


        /// <summary>
        /// the collection containing the FileOut processing steps.
        /// </summary>
        private global::System.Collections.ArrayList _baseList = new global::System.Collections.ArrayList();

        /// <summary>
        /// Written as the Plugged attribute of the FileOut element on save. LoadFromXML does not
        /// assign it, so it keeps its current value across a load.
        /// </summary>
        private bool _plugged = false;
        #endregion

        #region workflowFileOutParams constructors
        public WorkflowFileOutParams()
        {
        }
        #endregion

        #region workflowFileOutParams properties and indexers
        /// <summary>
        /// Affects only step events relayed through value_FileOutStepChangedEvent. Add, RemoveAt
        /// and LoadFromXML raise FileOutChangedEvent whatever this flag says.
        /// </summary>
        public bool FireChangedEvent
        {
            get
            {
                return this._fireChangedEvent;
            }
            set
            {
                this._fireChangedEvent = value;
            }
        }

        public bool Plugged
        {
            get
            {
                return this._plugged;
            }
            set
            {
                this._plugged = value;
            }
        }
        /// <summary>
        /// Casts from the untyped ArrayList. The setter stores the new step without changing event
        /// subscriptions: the replaced step stays subscribed and the new one is not. Only steps
        /// added through Add relay their changes.
        /// </summary>
        public FileOutProcessingStep this[int index]
        {
            get
            {
                return (FileOutProcessingStep)this._baseList[index];
            }
            set
            {
                this._baseList[index] = value;

            }
        }
        #endregion

        #region workflowFileOutParams methods
        /// <summary>
        /// Subscribes to the step's event, then appends it. The returned index is the Count before
        /// the append, so adding to a list of two steps returns 2. A null argument throws at the
        /// subscription, before anything is added.
        /// </summary>
        public int Add(FileOutProcessingStep value)
        {
            //register for FileOutStepChangedEvent
            value.FileOutStepChangedEvent += new ParamsChangedDelegate(value_FileOutStepChangedEvent);

            int index = this._baseList.Add(value);

            if( FileOutChangedEvent != null )
				FileOutChangedEvent(this);

            return index;
        }

        public void RemoveAt(int index)
        {
            // An index at or beyond Count is ignored without notice. A negative index passes this
            // check, and the lookup below throws an ArgumentOutOfRangeException.
            if (this._baseList.Count <= index)
            {
                return;
            }

            //deregister FileOutStepChangedEvent
            ((FileOutProcessingStep)this._baseList[index]).FileOutStepChangedEvent -= new ParamsChangedDelegate(value_FileOutStepChangedEvent);

            this._baseList.RemoveAt(index);

            if( FileOutChangedEvent != null )
				FileOutChangedEvent(this);
        }
        #endregion

        #region workflowFileOutParams properties
        /// <summary>
        /// Gets the number of processing steps actually contained.
        /// </summary>
        public int Count
        {
            get
            {
                return this._baseList.Count;
            }
        }
        #endregion

        #region workflowFileOutParams events
        /// <summary>
        /// fired when the processing steps or any of them changed
        /// </summary>
        public event ParamsChangedDelegate FileOutChangedEvent;
        #endregion

        #region workflowFileOutParams ParamsBase
        /// <summary>
        /// Clears the list, then builds one step from each consecutive ProcessingSteps element
        /// under the root. Each step is added through Add, which raises FileOutChangedEvent per
        /// step, and one more raise follows at the end. For example, three steps give four raises.
        /// Malformed XML returns false with the list already cleared.
        /// </summary>
        override public bool LoadFromXML(string strXML)
        {
			Reset();

			XmlDocument doc = new XmlDocument();
			
			try
			{
				doc.LoadXml(strXML);

				// Found the same way as Standard in FileOutProcessingStep: the first match is
				// looked up, and later ones are reached by sibling walking, which stops at the
				// first element with another name.
				XmlNode node = XmlTool.GetXmlNode(doc.DocumentElement, "ProcessingSteps");
				while( node != null && node.Name == "ProcessingSteps" )
				{
					FileOutProcessingStep proc = new FileOutProcessingStep();
					// Each step reparses its own OuterXml. On the first failing step the method
					// returns false, and steps loaded before it stay in the list.
					if( !proc.LoadFromXML(node.OuterXml) )
					{
						Trace.WriteLine("Wrong FileOut XML");
						return false;
					}

					Add(proc);
					node = node.NextSibling;
				}
			}
			catch(XmlException ex)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType(), "LoadFromXML", ex.Message));
				return false;
			}

			if( FileOutChangedEvent != null )
				FileOutChangedEvent(this);

			return true;
		}

		override public bool SaveToXML(ref string strXML)
		{
			try
			{
                using (XmlTextWriterString xmlWriter = new XmlTextWriterString())
                {
                    xmlWriter.WriteStartElement("FileOut");
                    // Produces the FileOut element. The steps are written in list order, so index
                    // order is preserved in the XML.
                    xmlWriter.WriteAttributeString("Plugged", _plugged.ToString());

                    for (int i = 0; i < this.Count; i++)
                    {
                        string processStep = String.Empty;
                        // One failing step aborts the whole save. The using block still disposes
                        // the writer, and strXML keeps its previous value.
                        if (!this[i].SaveToXML(ref processStep))
                        {
                            return false;
                        }

                        // WriteRaw inserts the step's text unescaped, so each step's SaveToXML
                        // output must itself be one well-formed element.
                        xmlWriter.WriteRaw(processStep);
                    }

                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();
                    strXML = xmlWriter.GetXml();
                }
			}
			catch(XmlException e)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "SaveToXML", e.Message));
				return false;
			}

			return true;
		}
        /// <summary>
        /// An empty list is invalid. Otherwise each step is validated in order, and the first
        /// failure decides the result.
        /// </summary>
        override public bool Validate()
        {
            if (this._baseList.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < this._baseList.Count; i++)
            {
                if (!((FileOutProcessingStep)this._baseList[i]).Validate())
                {
                    return false;
                }


            }

            return true;
        }
        #endregion

        #region workflowFileOutParams private methods
        private void Reset()
        {
            this._baseList.Clear();
        }
        #endregion

        #region workflowFileOutParams GUI events triggers
        private void value_FileOutStepChangedEvent(object sender)
        {
            if (_fireChangedEvent)
            {
                if (FileOutChangedEvent != null)
                    FileOutChangedEvent(this);
            }
        }
        #endregion

    }
}


namespace QUARORIO.CPTypes.Workflow
{

	/// <summary>
    /// holds printing ColorManagement parameters for GUI and processing service
	/// </summary>
	public class WorkflowPrintParams : ParamsBase
    {
        #region workflowPrintParams members
        //invoked by derived classes ... members should use wrapper functions to disable this firing
        private bool _fireChangedEvent = true;

        /// <summary>
        /// These parts are created with the instance and exposed only through getters, so callers
        /// change them in place rather than replacing them.
        /// </summary>
        private WorkflowStandard _standard = new WorkflowStandard();
        private PrinterParams _printerPar = new PrinterParams();

        //Xml attribute Plugged
        private bool _plugged = false;

        /// <summary>
        /// Both holders are loaded and saved whatever LwSameAsCt says. The flag itself is only
        /// stored and written, and LoadFromXML defaults it to true.
        /// </summary>
        private ParamsWorkflowXmlHolder _preProcessingCT = new ParamsWorkflowXmlHolder();
        private bool _lwSameAsCt = true;
        private ParamsWorkflowXmlHolder _preProcessingLW = new ParamsWorkflowXmlHolder();
        #endregion

        #region workflowPrintParams constructors
        public WorkflowPrintParams()
        {
        }
        #endregion

        #region workflowPrintParams public methods and properties

        public event ParamsChangedDelegate PrintChangedEvent;

        public WorkflowStandard Standard
        {
            get
            {
                return this._standard;
            }
        }

        public bool Plugged
        {
            get
            {
                return this._plugged;
            }
            set
            {
                this._plugged = value;
            }
        }

        public bool FireChangedEvent
        {
            get
            {
                return this._fireChangedEvent;
            }
            set
            {
                this._fireChangedEvent = value;
            }
        }

        public PrinterParams PrinterPar
        {
            get
            {
                return this._printerPar;
            }
        }

        public ParamsWorkflowXmlHolder PreProcessingCT
        {
            get
            {
                return this._preProcessingCT;
            }
        }

        public bool LwSameAsCt
        {
            get
            {
                return this._lwSameAsCt;
            }
            set
            {
                this._lwSameAsCt = value;
            }
        }

        public ParamsWorkflowXmlHolder PreProcessingLW
        {
            get
            {
                return this._preProcessingLW;
            }
        }
        #endregion

        #region workflowPrintParams ParamsBase
        /// <summary>
        /// Reset below does nothing, so this load overlays the current state. An element missing
        /// from the new XML leaves the previous value in place; for example, without PrinterExtra
        /// the old ParametersXml stays. The PrintChangedEvent is raised once after a successful
        /// parse.
        /// </summary>
        override public bool LoadFromXML(string strXML)
        {
			Reset();

			XmlDocument doc = new XmlDocument();
			XmlNode node = null;

			try
			{
				doc.LoadXml(strXML);

				node = doc.DocumentElement;
				if( node == null )
				{
					Trace.WriteLine("print node is null");
				}
				else
				{
					// The '|'-separated path reaches Standard inside ColorManagement. Its OuterXml
					// is passed to WorkflowStandard to parse, and only a trace line is written
					// when it is missing.
					XmlNode nodesub = XmlTool.GetXmlNode(node, "ColorManagement|Standard");
					if(nodesub == null)
					{
						Trace.WriteLine("standard node is null");
					}
					else
					{
						_standard.LoadFromXML(nodesub.OuterXml);
					}

					// The string read here is stored unchanged and later written back with
					// WriteRaw inside PreProcessingCT. The profiles fragment is never parsed by
					// this class.
					this._preProcessingCT.Xml = XmlTool.GetXmlNodeString(node, @"ColorManagement|PreProcessingCT|Profiles");
					this._lwSameAsCt = XmlTool.ReadXmlNodeBool(node, @"ColorManagement|LwSameAsCt", true);
					this._preProcessingLW.Xml = XmlTool.GetXmlNodeString(node, @"ColorManagement|PreProcessingLW|Profiles");

					// PrinterExtra is looked up directly under the root, beside ColorManagement,
					// which is where SaveToXML writes ParametersXml.
					XmlNode prt = XmlTool.GetXmlNode(node, "PrinterExtra");
					if(prt != null)
					{
                        this._printerPar.ParametersXml = prt.OuterXml;
					}
				}

			}
			catch(XmlException e)
			{
				Trace.WriteLine(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "LoadFromXML", e.Message));
				return false;
			}

			if( PrintChangedEvent != null )
				PrintChangedEvent(this);

			return true;
		}

		/// <summary>
		/// Produces a Print element with a Plugged attribute, containing ColorManagement and then
		/// the raw printer XML. ColorManagement holds the standard's XML, PreProcessingCT,
		/// LwSameAsCt and PreProcessingLW, in that order.
		/// </summary>
		override public bool SaveToXML(ref string strXML)
		{
			try
			{
                using (XmlTextWriterString xmlWriter = new XmlTextWriterString())
                {
                    xmlWriter.WriteStartElement("Print");
                    xmlWriter.WriteAttributeString("Plugged", this._plugged.ToString());
                    xmlWriter.WriteStartElement("ColorManagement");
                    string colorMgmt = String.Empty;
                    this._standard.SaveToXML(ref colorMgmt);
                    xmlWriter.WriteRaw(colorMgmt);
                    xmlWriter.WriteStartElement("PreProcessingCT");
                    xmlWriter.WriteRaw(_preProcessingCT.Xml);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteElementString("LwSameAsCt", _lwSameAsCt.ToString());
                    xmlWriter.WriteStartElement("PreProcessingLW");
                    xmlWriter.WriteRaw(_preProcessingLW.Xml);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();

                    // Written after ColorManagement is closed, so the printer XML becomes its
                    // sibling. With the default empty string nothing is added.
                    xmlWriter.WriteRaw(this._printerPar.ParametersXml);

                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();
                    strXML = xmlWriter.GetXml();
                }
			}
			catch(XmlException e)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "SaveToXML", e.Message));
				return false;
			}

			return true;
		}

        /// <summary>
        /// Always true: none of the print parameters are checked here.
        /// </summary>
        override public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Builds a Control element from the standard's XML plus Printer, PrinterType, a fixed
        /// isOneBit of "true", and isAllCustom. For example, a standard whose ID is Guid.Empty
        /// gives isAllCustom "true". On an XmlException the error is traced and an empty string is
        /// returned instead of partial XML.
        /// </summary>
        public string GetControlsXml()
        {
            string result = string.Empty;

            try
            {
                using (XmlTextWriterString xmlWriter = new XmlTextWriterString())
                {
                    xmlWriter.WriteStartElement("Control");

                    string standardXml = string.Empty;
                    this._standard.SaveToXML(ref standardXml);
                    xmlWriter.WriteRaw(standardXml);
                    xmlWriter.WriteElementString("Printer", this._standard.Printer.ToString());
                    xmlWriter.WriteElementString("PrinterType", this._standard.PrinterType.ToString());
                    xmlWriter.WriteElementString("isOneBit", "true");
                    xmlWriter.WriteElementString("isAllCustom", this._standard.ID == Guid.Empty ? "true" : "false");

                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();
                    result = xmlWriter.GetXml();
                }
            }
            catch (XmlException e)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "GetControlsXml", e.Message));
            }

            return result;

        }
        #endregion

        #region workflowPrintParams private methods
        /// <summary>
        /// Intentionally leaves every field alone, which is why LoadFromXML keeps values the new
        /// XML does not mention.
        /// </summary>
        private void Reset()
        {
        }
        #endregion
    }
}


namespace QUARORIO.CPTypes.Workflow
{
	/// <summary>
	/// holds printer-specific printing parameters for GUI and processing service
	/// </summary>
    public class PrinterParams
    {
        #region printerParams members
        /// <summary>
        /// Opaque printer-specific XML. WorkflowPrintParams fills it from the PrinterExtra element
        /// and writes it back raw, and it is empty by default.
        /// </summary>
        private string parametersXml = string.Empty;
        #endregion

        #region printerParams constructors
        public PrinterParams()
        {
        }
        #endregion

        #region printerParams properties

        public string ParametersXml
        {
            set
            {
                this.parametersXml = value;
            }
            get
            {
                return this.parametersXml;
            }
        }


        #endregion
    }
}


namespace QUARORIO.CPTypes.Workflow
{
	/// <summary>
	/// helper class for passing data with event delegate scheme
	/// </summary>
	public class EmbeddedIccHelper
	{
		#region EmbeddedIccHelper members
		private string fileName = string.Empty;
		private string properties = string.Empty;
		#endregion

		#region EmbeddedIccHelper constructor
		/// <summary>
		/// Stores both strings exactly as given, null included. The setters allow either one to be
		/// replaced after construction.
		/// </summary>
		public EmbeddedIccHelper(string fileName, string properties)
		{
			this.fileName = fileName;
			this.properties = properties;
		}
		#endregion

		#region EmbeddedIccHelper properties
		public string FileName
		{
			get
			{
				return this.fileName;
			}
            set
            {
                this.fileName = value;
            }
		}

		public string Properties
		{
			get
			{
				return this.properties;
			}
            set
            {
                this.properties = value;
            }
		}
		#endregion
	}
}
