using System;
using System.Xml.Serialization;
using QUARORIO.BasicTypes;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;

namespace QUARORIO.CPTypes.ColorProcessing
{
    /// <summary>
    /// Holds the ICC input and output profile paths, intent, engine and embedded flag. Unlike
    /// IccProperties, its setters raise no change notification and it does no validation.
    /// </summary>
    [Serializable()]
    [QUARORIOXmlSerializable(NodeName = "ICC")]
    [XmlRoot("ICC")]
    public class IccProfiles : SyncItemBase, IICC, IProfileBase
    {
        #region private class fields

        private bool _useEmbeddedIcc;
        private string _inputProfile = string.Empty;
        private string _outputProfile = string.Empty;
        /// <summary>
        /// Clear resets the intent and the engine to these same declared defaults.
        /// </summary>
        private ICCRenderingIntent _renderingIntent = ICCRenderingIntent.icAbsoluteColorimetric;
        private bool _inUse;
        private ICCEngine _engine = ICCEngine.GMGICC;
        private ProfileType _profileType = ProfileType.ICCProfile;

        #endregion

        #region public fields

        /// <summary>
        /// 
        /// Defines if a profile is in use or not
        /// 
        /// </summary>
        public bool InUse
        {
            set
            {
                if (_inUse != value)
                    _inUse = value;
            }
            get
            {
                return _inUse;
            }
        }
                /// <summary> 
        /// 
        /// The type of profile
        /// 
        /// </summary>
        [XmlIgnore]
        public ProfileType ProfileType
        {
            get
            {
                return _profileType;
            }
            set
            {
                _profileType = value;
            }
        }
        

        #endregion

        #region constructors

        /// <summary>
        /// 
        /// Class constructor
        /// 
        /// </summary>
        public IccProfiles()
        {
        }

        #endregion

        #region class methods
        /// <summary>
        /// This method is used to clear whole ICC properties
        /// </summary>
        public void Clear()
        {
            // Restores every serialized field to its declared default. ProfileType is left as it
            // was.
            InputProfile = string.Empty;
            InUse = false;
            OutputProfile = string.Empty;
            RenderingIntent = ICCRenderingIntent.icAbsoluteColorimetric;
            Engine = ICCEngine.GMGICC;
            UseEmbeddedICC = false;
        }

        /// <summary>
        /// 
        /// Sets the ICC properties from a xml string
        /// 
        /// </summary>
        /// <param name="serXml">
        /// 
        /// An xml string
        /// 
        /// </param>
        /// <returns>
        /// 
        /// True if the properties were set succesfully, otherwise false
        /// 
        /// </returns>
        public bool SetXml
        (
            string serXml
        ) 
        {
            // A null or empty string means nothing is configured. The object is marked unused and
            // the call still succeeds, but the profile fields keep their previous values.
            if(string.IsNullOrEmpty(serXml))
            {
                _inUse = false;
                return true;
            }

            // A failed fill also marks the object unused, so GetXml then returns an empty string
            // for it.
            if(!QUARORIOXmlSerializableAttribute.FillObject(serXml, this))
            {
                _inUse = false;
                return false;
            }
            _inUse = true;
            return true;
        }

        #endregion

        #region IIccProperties interface implementation

        /// <summary>
        /// 
		/// The path of the input profile
		/// 
		/// </summary>
		[XmlIgnore]
		[QUARORIOXmlSerializeProperty(NodeName = "Input", Convert = true)]
		public string InputProfile
		{
			get 
			{
				return _inputProfile;
			}
			set 
			{
                if(_inputProfile != value)
				    _inputProfile = value;
			}
		}

        /// <summary>
        /// 
        /// The UseEmbeddedIcc flag
        /// 
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "UseEmbeddedIcc")]
        public bool UseEmbeddedICC
        {
            get
            {
                return _useEmbeddedIcc;
            }
            set
            {
                if (_useEmbeddedIcc != value)
                    _useEmbeddedIcc = value;
            }
        }

        /// <summary>
        /// 
		/// The path of the output profile
		/// 
		/// </summary>
		[XmlIgnore]
		[QUARORIOXmlSerializeProperty(NodeName = "Output", Convert = true)]
		public string OutputProfile
		{
			get 
			{
				return _outputProfile;
			}
			set 
			{
                if(_outputProfile != value)
				    _outputProfile = value;
			}
		}

        /// <summary>
        /// 
		/// The rendering intent
		/// 
		/// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "RenderingIntent")]
		public ICCRenderingIntent RenderingIntent
		{
			get 
			{
				return _renderingIntent;
			}
			set 
			{
                if(_renderingIntent != value)
				    _renderingIntent = value;
			}
		}
        
        
        /// <summary>
        /// 
		/// The ICC engine to be used by the builder
		/// 
		/// </summary>
        [XmlIgnore]
        public ICCEngine Engine
        {
            get
            {
                return _engine;
            }
            set
            {
                _engine = value;
            }
        }

        /// <summary>
        /// Used for the serializer with VarPath type for
        /// InputProfile
        /// </summary>
        [XmlElement("Input")]
        public VariablePathString InputProfileVariable
        {
            set
            {
                // XmlSerializer uses this path and writes the field directly. value must not be
                // null; its Path is stored as is.
                _inputProfile = value.Path;
            }
            get
            {
                // A new wrapper is built on each read, so changing the returned object does not
                // change _inputProfile.
                return new VariablePathString(_inputProfile, true);
            }
        }

        /// <summary>
        /// Used for the serializer with VarPath type for
        /// OutputProfile
        /// </summary>
        [XmlElement("Output")]
        public VariablePathString OutputProfileVariable
        {
            set
            {
                _outputProfile = value.Path;
            }
            get
            {
                return new VariablePathString(_outputProfile, true);
            }
        }

        /// <summary>
        /// Serializer friendly way to compute the `_engine`
        /// </summary>
        [XmlElement("Engine")]
        public string EngineString
        {
            set
            {
                try
                {
                    ICCEngine tmp = ICCEngine.GMGICC;
                    // "Logo" and "Windows" are never parsed and always become GMGICC. Other names
                    // are matched ignoring case.
                    if (value != "Logo" && value != "Windows")
                    {
                        Enum.TryParse(value, true, out tmp);
                    }
                    _engine = tmp;
                }
                catch(Exception expt)
                {
                    _engine = ICCEngine.GMGICC;
                    global::BasicTools.Logging.Logging.LogException(expt);
                }                
            }
            get
            {
                // Written as the enum name, which the setter reads back ignoring case. The field is
                // copied first: Mono loads no field address of an object in another context.
                ICCEngine engine = _engine;
                return engine.ToString();
            }
        }
        
        // interface IICC
        /// <summary>
        /// Gets the xml string representing this object
        /// </summary>
        /// <returns>An xml string representing this object</returns>
        public string GetXml
        (
        )
        {
            // An unused object serializes to an empty string, and SetXml reads that back as
            // unused, so the in-use state survives a round trip.
            if(!_inUse)
                return string.Empty;
            else
                return QUARORIOXmlSerializableAttribute.GetXML(this);
        }

		#endregion
    }
}
