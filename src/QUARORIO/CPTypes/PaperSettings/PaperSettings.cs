using System;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using QUARORIO.Tools.XML;
using QUARORIO.Tools;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CPTypes.PaperSettings
{
    [Serializable(), XmlRoot("PaperSizeType")]
    public class Paper
    {
        readonly Guid _id = Guid.Empty;
        readonly Guid _typeID = Guid.Empty;
        readonly Guid _sizeID = Guid.Empty;
        /// <summary>
        /// All three IDs are fixed at construction. There is no parameterless constructor and no
        /// setter.
        /// </summary>
        public Paper(Guid id, Guid typeID, Guid sizeID)
        {
            _id = id;
            _typeID = typeID;
            _sizeID = sizeID;
        }
        public Guid ID
        {
            get { return _id; }
        }
        public Guid  TypeID
        {
            get { return _typeID; }
        }
        public Guid SizeID
        {
            get { return _sizeID; }
        }
    }

    #region PaperSizeSettings Class
    [Serializable(), XmlRoot("PaperSize")]
	public class PaperSizeSettings 
	{
		public PaperSizeSettings()
		{
		}

		public PaperSizeSettings(Guid id,string name, bool roll, double width, double height, Guid unit)
		{
			_id = id;
			_name = name;
			_roll = roll;
			_width = width;
			_height = height;
			_unit = unit;
		}
		
		#region Properties
		public Guid ID
		{
			get{return _id;}
			set{_id=value;}
		}
		public string Name
		{
			get{ return _name;}
			set{_name = value;}
		}

		public bool Roll
		{
			get{return _roll;}
			set{_roll=value;}
		}
		
		public bool UserDefined
		{
			get{return _userDef;}
			set{_userDef=value;}
		}

		public bool InUse
		{
			get{return _inUse;}
			set{_inUse=value;}
		}

		public bool ReadOnly
		{
			get
			{
				// Editable only when user defined and not in use.
				return (!_userDef || _inUse);
			}
		}

		public double Width
		{
			get{return _width;}
			set{_width=value;}
		}

		public double Height
		{
			get{return _height;}
			set{_height=value;}
		}

		public Guid Unit
		{
			get{return _unit;}
			set{_unit=value;}
		}

		public int IndexInList
		{
			get{return _indexInList;}
			set{_indexInList = value;}
		}

		#endregion

        /// <summary>
        /// Compares the two objects
        /// </summary>
        /// <param name="toCompare">The object to compare with this</param>
        /// <returns>true if differ, else false</returns>
        public bool IsSame(PaperSizeSettings toCompare)
        {
            // Returns true when any of these differ, despite the name. UserDefined, InUse and
            // IndexInList are not compared, and sizes use exact double equality.
            if (ID != toCompare.ID ||
                Name != toCompare.Name ||
                Roll != toCompare.Roll ||
                Width != toCompare.Width ||
                Height != toCompare.Height ||
                Unit != toCompare.Unit)
            {
                return true;
            }
            return false;
        }
     
		public class CompareSizes : IComparer<PaperSizeSettings>
		{
			#region IComparer Members

			public int Compare(PaperSizeSettings x, PaperSizeSettings y)
			{
				// Orders by width only. The difference is scaled by 100 and truncated, so widths
				// closer than 0.01 compare equal: 21.0 vs 29.7 gives -870, and 21.0 vs 21.005
				// gives 0.
				return  (int)((x.Width - y.Width)*100);
			}

			#endregion
		}
		#region Overrides
		public override bool Equals(object o)
		{
			// Equality and hash code stay by reference; IsSame compares content.
			return base.Equals (o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		public override string ToString()
		{
			return _name;
		}
		#endregion

		#region Members
		private Guid _id = Guid.Empty;
		private string _name = string.Empty;
		private bool _roll;
		private bool _userDef=false;
		private bool _inUse = false;

		private int _indexInList=-1;
		
		private double _width;
		private double _height;
		
		private Guid _unit = Guid.Empty;
		#endregion
		


		#region XMl parse
		public bool LoadFromXml(string strXml)
		{
			
			try
			{	
				XmlDocument xdoc = new XmlDocument();
				xdoc.LoadXml(strXml);
                XmlNode xn = xdoc.DocumentElement;

				// A malformed ID or Unit makes XmlConvert.ToGuid throw FormatException, which the
				// XmlException handler does not catch. Fields are assigned in order, so a failure
				// part way through leaves the earlier fields already changed.
				_id = XmlConvert.ToGuid(XmlTool.ReadXmlNode(xn, "ID"));			
				_name = XmlTool.ReadXmlNode(xn, "Name");
				_roll = XmlTool.ReadXmlNodeBool(xn, "Roll", false);
				_width = XmlTool.ReadXmlNodeDouble(xn, "Width", 0.0);			
				_height = XmlTool.ReadXmlNodeDouble(xn, "Height", 0.0);
				_unit = XmlConvert.ToGuid(XmlTool.ReadXmlNode(xn, "Unit"));	
				_inUse = XmlTool.ReadXmlNodeBool(xn, "InUse", false);
				_userDef = XmlTool.ReadXmlNodeBool(xn, "UserDefined", false);
			}
			catch(XmlException ex)
			{
				// Write the Error Log
				global::System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "LoadFromXml", ex.Message));
				return false;
			}

			
			return true;
		}
		/// <summary>
		/// Get XML of size
		/// </summary>
		/// <returns> XML </returns>
		public string GetXml()
		{
			using (XmlTextWriterString stringWriter = new XmlTextWriterString())
			{
				// Write the standard media-type XML
				stringWriter.WriteStartElement("PaperSize");
				stringWriter.WriteElementString("ID", _id.ToString());

				stringWriter.WriteElementString("Name", _name.ToString());
			
				stringWriter.WriteElementString("Roll", _roll.ToString());
			
				// XmlConvert keeps the decimal point independent of the current culture.
				stringWriter.WriteElementString("Width", XmlConvert.ToString(_width));
				stringWriter.WriteElementString("Height", XmlConvert.ToString(_height));
				stringWriter.WriteElementString("Unit", _unit.ToString());
				// InUse is not written, so a round trip through LoadFromXml resets it to false.
				stringWriter.WriteElementString("UserDefined", _userDef.ToString());					
				stringWriter.WriteEndElement();
				stringWriter.Close();
				return stringWriter.GetXml();
			}
		}
		#endregion
	}
	#endregion 

	#region PaperTypeClass
    /// <summary>
    /// Class representing a paper type
    /// </summary>
    [ Serializable(), XmlRoot("PaperType")]
	public class PaperTypeClass : IEntity
	{
		#region " Members "

		private Guid _id = Guid.Empty; 
		private string _name = string.Empty; 
        private string _newName = string.Empty;
		private bool _newNameInUse = false;
		private bool _userDef = true; 
		private bool _inUse=false;
        /// <summary>
        /// Whether the paper is part of an installed profile
        /// </summary>
		public bool InUse
		{
			get{return _inUse;}
			set{_inUse=value;}
		}

		private int _priority;
		/// <summary>
		/// Priority for PaperType
		/// </summary>
		public int Priority
		{
			get
			{return _priority;}
			set
			{_priority = value;}
		}

		private List<string> _aliases = null; 
		private string _installationVersion = "0"; 
		private DateTime _installationDate = new DateTime(2000, 1, 1);
		private ActivationStatus _activationStatus;
        private Dictionary<Guid, PaperSizeSettings> _sizes = new Dictionary<Guid, PaperSizeSettings>();
        /// <summary>
        /// List of valid PaperSize IDs for this paper type
        /// </summary>
        public Dictionary<Guid, PaperSizeSettings> Sizes
        {
            get { return _sizes; }
            set { _sizes = value; }
        }
		private Guid _creator;

        private static readonly Guid s_assemblyPaperCreator = new Guid("{72a2e4f9-2802-4c2a-9940-4928a13c4240}");
        /// <summary>
        /// Paper defined whitin the assembly
        /// </summary>
        public static Guid AssemblyCreatorID
        {
            get
            {
                return s_assemblyPaperCreator;
            }
        }

        private static readonly Guid s_quarorioCreator = new Guid("{BD1A98C5-4DF2-4a41-A79B-553FB8938B34}");
        /// <summary>
        /// Paper defined by QUARORIO
        /// </summary>
        static public Guid QuarorioCreatorID
        {
            get
            {
                return s_quarorioCreator;
            }
        }

		string _accountName;
		#endregion

		#region " ToString "
		/// <summary>
		/// Overrides the system ToString returning name
		/// </summary>
		/// <returns>name of paper type</returns>
		public override string ToString()
		{
			return _name;
		}
		#endregion
		#region " Properties "

		/// <summary>
		/// Gets/sets the Paper-Type ID
		/// </summary>
		public Guid ID
		{
			get {return _id;}
			set {_id = value;}
		}
        /// <summary>
        /// Gets the currently effective paper name
        /// </summary>
        public string Name
        {
            get
            {
                // The new name applies only when it is switched on and non-empty; otherwise the
                // original name is returned.
                if (_newNameInUse && !string.IsNullOrEmpty(_newName))
                    return _newName;
                else
                    return _name;
            }
        }
        /// <summary>
        /// The original paper name
        /// </summary>
        public string OrgPaperName
        {
            set { _name = value; }
            get { return _name; }
        }
        /// <summary>
        /// The new paper name
        /// </summary>
        public string NewPaperName
        {
            set { _newName = value; }
            get { return _newName; }
        }
        /// <summary>
        /// Whether to use the new paper name
        /// </summary>
        public bool NewPaperNameInUse
        {
            set
            {
                _newNameInUse = value;
            }
            get
            {
                return _newNameInUse;
            }
        }

        /// <summary>
        /// Gets/sets the Alias list 
        /// </summary>
        public List<string> Aliases 
		{
			get {return _aliases;}
			set {_aliases = value;}
		}
		/// <summary>
		/// Gets/sets the UserDefined property
		/// </summary>
		public bool UserDefined 
		{
			get {return _userDef;}
			set {_userDef = value;}
		}

		/// <summary>
		/// Gets the ReadOnly property. A local paper type can be read only
		/// </summary>
		public bool ReadOnly 
		{
			get 
			{
				return (_inUse || !_userDef);
			}
		}

        /// <summary>
        /// Gets/sets the TALVOTO Version number
        /// </summary>
        public string InstallationVersion
		{
			get {return _installationVersion;}
			set {_installationVersion = value;}
		}

	/// <summary>
	/// Gets/sets the TALVOTO installation Date
	/// </summary>
	public DateTime InstallationDate
	{
	    get { return _installationDate; }
		set {_installationDate = value;}
	}

		/// <summary>
		/// Gets or sets the activation status.
		/// </summary>
		/// <value>The activation status.</value>
		public ActivationStatus ActivationStatus
		{
			get {return _activationStatus;}
			set {_activationStatus = value;}
		}

		/// <summary>
		/// Gets/sets the owner of the user defined paper. This guid will contain the QUARORIO user id
		/// It's possible to use the DMP to save user defined paper in the AICON database, so
		/// this field is used to find all the papers defined by the same user. This field is equal
		/// to Guid.Empty to papers included in the printer cxf file or added by the admin.s
		/// </summary>
		public Guid Creator
		{
			get {return _creator;}
			set {_creator = value;}
		}

		/// <summary>
		/// Gets or sets the name of the account.
		/// </summary>
		/// <value>The name of the account.</value>
		public string AccountName
		{
			get {return _accountName;}
			set {_accountName = value;}
		}
		
		#endregion
	
		#region " Methods "

		/// <summary>
		/// Sets Paper Type name and aliases
		/// </summary>
		/// <param name="concatenatedNames">Paper Types names concatenated with ';'</param>
		/// <returns>false if <paramref name="concatenatedNames"/> is null or emtpy else true</returns>
		public bool SetNameAndAliasesFromConcatenatedString(string concatenatedNames)
		{
			// Null counts as empty, and empty entries are dropped. "A;;B;" gives name "A" and
			// aliases ["B"], while ";;" clears both and returns false. Aliases stay null, not
			// empty, when only one name is given.
			string[] names = (concatenatedNames ?? string.Empty).Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);

			if (names==null||names.Length==0)
			{
				_name = string.Empty;
				_aliases = null;
				return false;
			}
			_name = names[0];
			if (names.Length == 1)
			{
				_aliases = null;
			}
			else
			{
				_aliases = new List<string>(names.Length - 1);
				for (int i = 1; i < names.Length; i++)
				{
					_aliases.Add(names[i]);
				}
			}
			return true;

		}

		/// <summary>
		/// Sets Paper Type aliases
		/// </summary>
		/// <param name="concatenatedNames">Paper Types names concatenated with ';'</param>
		public void SetAliasesFromConcatenatedString(string concatenatedNames)
		{
			// concatenatedNames must not be null here, unlike in
			// SetNameAndAliasesFromConcatenatedString.
			string[] names = concatenatedNames.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);

			if (names==null||names.Length==0)
			{
				
				_aliases = null;
				return;
			}


			_aliases = new List<string>(names);


		}
		#endregion

        /// <summary>
        /// Create the paper settings XML
        /// </summary>
        /// <param name="printerTypes">The different printer types</param>
        /// <returns>XML</returns>
		public string GetXML(GUIControlingElement[] printerTypes)
        {
            XmlDataDocument xmlDoc = new XmlDataDocument();

			xmlDoc.LoadXml("<PaperType/>");

            //Adds all Properties to the XML
            AddPaperTypesPropertiesToXML(xmlDoc);

            XmlNode sizesNode = xmlDoc.CreateNode(XmlNodeType.Element, "PaperSizes", ""); 
            sizesNode.InnerXml = string.Empty;

			if (_sizes != null)
			{
				foreach (KeyValuePair< Guid, PaperSizeSettings > kvp in _sizes)
				{
					XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, "PaperSizeID", "");
					node.InnerText = kvp.Key.ToString();
					sizesNode.AppendChild(node);
				}
			}


            XmlNode printerTypesNode = xmlDoc.CreateNode(XmlNodeType.Element, "PrinterTypes", "");
            printerTypesNode.InnerXml = string.Empty;

			if (printerTypes != null)
			{
				foreach(GUIControlingElement element in printerTypes)
				{
					XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, "PrinterTypeID", "");
					node.InnerText = element.id.ToString();
					printerTypesNode.AppendChild(node);
				}
			}


            xmlDoc.DocumentElement.AppendChild( sizesNode );
            xmlDoc.DocumentElement.AppendChild( printerTypesNode );
            // Returns only the root's children, so the caller gets sibling elements without a
            // PaperType wrapper. Only size IDs are written, not the size settings.
            return xmlDoc.DocumentElement.InnerXml;
		}
		/// <summary>
		/// Helper method for PaperType Creation. Parses the PaperType class and creates their XML values
		/// </summary>
		/// <param name="xmlDoc">The XmlDocument in which to save the values</param>
        private void AddPaperTypesPropertiesToXML(XmlDataDocument xmlDoc)
        {
            XmlNode objIDNode = xmlDoc.CreateNode(XmlNodeType.Element, "ID", "");
            objIDNode.InnerText = _id.ToString();

            XmlNode objNNode = xmlDoc.CreateNode(XmlNodeType.Element, "Name", ""); 
            // The original name is written, not the effective Name. NewPaperName,
            // NewPaperNameInUse and InUse are not exported.
            objNNode.InnerText = _name;

            XmlNode objUDNode = xmlDoc.CreateNode(XmlNodeType.Element, "UserDefined", "");
            objUDNode.InnerText = _userDef.ToString();

            XmlNode objCreatorNode = xmlDoc.CreateNode(XmlNodeType.Element, "Creator", "");
			objCreatorNode.InnerText = _creator.ToString();

            XmlNode objPriorityNode = xmlDoc.CreateNode(XmlNodeType.Element, "Priority", "");
            objPriorityNode.InnerText = _priority.ToString();

            string allNames = string.Empty; 
			if (_aliases != null)
			{
				for(int j = 0; j<_aliases.Count; j++)
				{
					allNames += _aliases[j] + ";";
				}

			}
		
            XmlNode objAliasesNode = xmlDoc.CreateNode(XmlNodeType.Element, "Aliases", ""); 
            // Aliases are joined with ';' and the outer separators are trimmed, so ["B","C"] gives
            // "B;C", the form the concatenated-string setters split.
            objAliasesNode.InnerText = allNames.Trim(';');

            XmlNode objTALVOTOVersionNode = xmlDoc.CreateNode(XmlNodeType.Element, "InstallationVersion", "");
            objTALVOTOVersionNode.InnerText = _installationVersion;

            XmlNode objAccountNameNode = xmlDoc.CreateNode(XmlNodeType.Element, "AccountName", "");
            objAccountNameNode.InnerText = _accountName;

            XmlNode objTALVOTODateNode = xmlDoc.CreateNode(XmlNodeType.Element, "InstallationDate", "");
            // The invariant culture keeps the date text the same on every machine.
            objTALVOTODateNode.InnerText = _installationDate.ToString(CultureInfo.InvariantCulture);

            XmlNode objStatusNode = xmlDoc.CreateNode(XmlNodeType.Element, "ActivationStatus", "");
            objStatusNode.InnerText = _activationStatus.ToString();

            xmlDoc.DocumentElement.InnerXml = 
                objIDNode.OuterXml +
                objNNode.OuterXml +
                objUDNode.OuterXml +
                objCreatorNode.OuterXml +
                objPriorityNode.OuterXml +
                objAliasesNode.OuterXml +
                objTALVOTOVersionNode.OuterXml +
                objTALVOTODateNode.OuterXml +
                objStatusNode.OuterXml + 
                objAccountNameNode.OuterXml;
        }

        /// <summary>
        /// Created for sorting the PaperTypes to prefer the QUARORIO papers.
        /// The paper sizes don't have to be sorted here,
        /// because we get them from the DB in sorted order
        /// </summary>
        public class PaperComparerQuarorioFirst : IComparer<PaperTypeClass>
        {
            #region IComparer<PaperTypeClass> Members
            const string _quarorioStr = "QUARORIO";
            const string _talvotoStr = "TALVOTO"; 
            string _compareStr = _quarorioStr;

            /// <summary>
            /// True makes the TALVOTO keyword decide the order inside the QUARORIO group; false
            /// restores the QUARORIO keyword.
            /// </summary>
            public void SetFFGSOEM(bool talvotoOem)
            {
                if (talvotoOem)
                    _compareStr = _talvotoStr;
                else
                    _compareStr = _quarorioStr;
            }

            #region IComparer<PaperTypeClass> Members

            public int Compare(PaperTypeClass x, PaperTypeClass y)
            {
                // Papers with the QUARORIO creator ID come first. Within that group, names
                // containing the keyword (upper-cased) come before the rest. Ties and all other
                // papers fall back to a culture-sensitive comparison of the effective Name. For
                // example: QUARORIO-created "Quarorio Gloss", then QUARORIO-created "Matte", then
                // other creators' papers by name.
                if (x.Creator == PaperTypeClass.QuarorioCreatorID && y.Creator == PaperTypeClass.QuarorioCreatorID)
                {
                    if (x.Name.ToUpper().Contains(_compareStr) && !y.Name.ToUpper().Contains(_compareStr))
                        return -1;
                    else if (!x.Name.ToUpper().Contains(_compareStr) && y.Name.ToUpper().Contains(_compareStr))
                        return 1;
                    else
                        return x.Name.CompareTo(y.Name);
                }
                else if (x.Creator == PaperTypeClass.QuarorioCreatorID && y.Creator != PaperTypeClass.QuarorioCreatorID)
                    return -1;
                else if (x.Creator != PaperTypeClass.QuarorioCreatorID && y.Creator == PaperTypeClass.QuarorioCreatorID)
                    return 1;
                else
                    return x.Name.CompareTo(y.Name);

            }

            #endregion
            #endregion
        }
    }
    #endregion
}
