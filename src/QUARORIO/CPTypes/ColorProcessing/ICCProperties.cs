using System;
using System.IO;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;

namespace QUARORIO.CPTypes.ColorProcessing
{
    /// <summary>
    /// The change-tracking, validating form of the ICC settings. Setters of the paths, intent,
    /// embedded flag and in-use flag raise ParamsChangedEvent; Engine and ProfileType do not.
    /// </summary>
    [QUARORIOXmlSerializable(NodeName = "ICC")]
    [XmlRoot("ICC")]
    public class IccProperties : IValidate, IIccProperties, IICC, IProfileBase
    {
        #region class eventHandlers

        /// <summary>
        /// This is a public delegate field rather than an event. Assigning it with = replaces every
        /// subscriber, and any holder can invoke it.
        /// </summary>
        [XmlIgnore]
        public EventHandler<EventArgsEx> ParamsChangedEvent;

        #endregion

        #region private class fields

        private bool _useEmbeddedIcc;
        private string _inputProfile = string.Empty;
        private string _outputProfile = string.Empty;
        private ICCRenderingIntent _renderingIntent = ICCRenderingIntent.icAbsoluteColorimetric;
        private bool _inUse;
        private ICCEngine _engine = ICCEngine.GMGICC;
        private ProfileType _profileType = ProfileType.ICCProfile;

        /// <summary>
        /// Filled only by GetInputColorSpace. Null means it has not been read or there is no input
        /// path.
        /// </summary>
        [XmlIgnore]
        private ColorSpace? _inputCS;
        /// <summary>
        /// Set by GetOutputColorSpace and also by a passing IccOutputCheckType.
        /// </summary>
        [XmlIgnore]
        private ColorSpace? _outputCS;

        #endregion

        #region public fields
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
        

        /// <summary>
        /// 
        /// Defines if profiles properties are in use or not.
        /// 
        /// </summary>
        [XmlIgnore]
        public bool InUse
        {
            get
            {
                return _inUse;
            }
            set
            {
                // A notification is raised only when switching on; switching off is silent.
                if (_inUse == value) return;

                _inUse = value;

                if (_inUse) ParamsChanged();
            }
        }

        /// <summary> 
        /// Gets the color space of input profile
        /// </summary>
        public ColorSpace? InputCS
        {
            get
            {
                return _inputCS;
            }
        }

        /// <summary> 
        /// Gets the color space of output profile
        /// </summary>
        public ColorSpace? OutputCS
        {
            get
            {
                return _outputCS;
            }
        }
        #endregion

        #region constructors

        /// <summary>
        /// 
        /// Class constructor
        /// 
        /// </summary>
        public IccProperties()
        {
        }

        /// <summary>
        /// 
        /// Class constructor that will create a new IccProperties
        /// object based on an xml string
        /// 
        /// </summary>
        /// <param name="inputXml">
        /// 
        /// An xml string
        /// 
        /// </param>
        public IccProperties
        (
            string inputXml
        )
        {
            // This runs before any handler can be attached, so nothing is notified. The result is
            // discarded, so a bad string just leaves the object unused.
            SetXml(inputXml);
        }

        #endregion
        #region public class methods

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
            // Writes _inUse directly rather than through InUse, so neither branch raises
            // ParamsChangedEvent for the in-use change.
            if(string.IsNullOrEmpty(serXml))
            {
                _inUse = false;
                return true;
            }

            if(!QUARORIOXmlSerializableAttribute.FillObject(serXml, this))
            {
                _inUse = false;
                return false;
            }
            _inUse = true;
            return true;
        }

        /// <summary>
        /// This method is used to clear whole ICC properties
        /// </summary>
        public void Clear()
        {
            // Order matters for notification. Clearing the input still fires while the object is
            // in use, then InUse goes false. A changed output path still fires, because that
            // setter does not look at InUse. Intent, engine and UseEmbeddedICC are left unchanged.
            InputProfile = string.Empty;
            InUse = false;
            OutputProfile = string.Empty;
        }

        #endregion

        #region IIccProperties interface implementation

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
                if (_useEmbeddedIcc == value) return;

                _useEmbeddedIcc = value;

                ParamsChanged();
            }
        }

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
                if (_inputProfile == value) return;

                _inputProfile = value;

                ParamsChanged();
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
                if (_outputProfile == value) return;

                _outputProfile = value;

                ParamsChanged();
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
                if (_renderingIntent == value) return;

                _renderingIntent = value;
                
                ParamsChanged();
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
                // The serializer path writes the field directly and skips ParamsChanged. value
                // must not be null.
                _inputProfile = value.Path;
            }
            get
            {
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
            get { return _engine.ToString(); }
            set
            {
                try
                {
                    // Matching ignores case. Null, empty or unknown names throw, and the engine
                    // falls back to GMGICC.
                    _engine = (ICCEngine)Enum.Parse(typeof(ICCEngine), value, true);
                }
                catch (Exception)
                {
                    _engine = ICCEngine.GMGICC;
                }
            }
        }

        #endregion

        #region IValidate interface implementation

        /// <summary>
        /// 
        /// This method check if this object is valid
        /// 
        /// </summary>
        /// <returns>true if this object is valid (if valid then can be saved), false otherwise</returns>
        public bool Validate()
        {
            return Validate(false);
        }

        public bool Validate(bool checkOutput)
        {
            // An object not in use is always valid, whatever its paths hold.
            if (!InUse) return true;

            // input profile is mandatory 
            if (string.IsNullOrEmpty(InputProfile)) return false;

            // Existence is checked before the file is opened through ProfileCOMInfo.
            if (!File.Exists(InputProfile)) return false;

            if (!IccInputCheckType()) return false;

            // output profile in not mandatory
            if (!string.IsNullOrEmpty(OutputProfile) || checkOutput)
            {
                // With checkOutput true, an empty output path fails here, because File.Exists
                // returns false for an empty or null string.
                if (!File.Exists(OutputProfile)) return false;

                if (!IccOutputCheckType()) return false;
            }

            return true;
        }

        #endregion

        #region public class methods

        /// <summary>
        /// 
        /// This method check if the input profile is of Icc type
        /// 
        /// </summary>
        /// <returns>true if everything is ok, otherwise false</returns>
        public bool IccInputCheckType()
        {
            // An empty path counts as passing. Validate rejects an empty input path before it
            // calls this.
            if (string.IsNullOrEmpty(InputProfile)) return true;

            ProfileCOMInfo profileInfo =
                WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            if (!profileInfo.GetProfileInfo(InputProfile)) return false;

            profileInfo.OutParams.MakeProfileLicCheck = false;

            if (!profileInfo.OutParams.IsValid) return false;

            // Only ICC profiles pass; any other profile type the reader reports fails the check.
            if (profileInfo.OutParams.TypeOfProfile != ProfileType.ICCProfile) return false;

            return true;
        }

        /// <summary>
        /// 
        /// This method check if the Output profile is of Icc type
        /// 
        /// </summary>
        /// <returns>true if everything is ok, otherwise false</returns>
        public bool IccOutputCheckType()
        {
            if (string.IsNullOrEmpty(OutputProfile)) return true;

            ProfileCOMInfo profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            if (!profileInfo.GetProfileInfo(OutputProfile)) return false;

            profileInfo.OutParams.MakeProfileLicCheck = false;

            if (!profileInfo.OutParams.IsValid) return false;
            if (profileInfo.OutParams.TypeOfProfile != ProfileType.ICCProfile) return false;

            // A passing check also caches the output colour space, so OutputCS is set without a
            // separate GetOutputColorSpace call.
            _outputCS = profileInfo.OutParams.IccInfo.CS;

            return true;
        }

        /// <summary>
        /// 
        /// Tries to get the color space of input profile
        /// 
        /// </summary>
        /// <returns>true if everything is ok, otherwise false</returns>
        public bool GetInputColorSpace()
        {
            // Cleared first so that a failed or empty read never leaves the previous colour space
            // behind.
            _inputCS = null;

            if (string.IsNullOrEmpty(InputProfile)) return true;

            ProfileCOMInfo profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            if (!profileInfo.GetProfileInfo(InputProfile)) return false;

            _inputCS = profileInfo.OutParams.IccInfo.CS;
            return true;
        }

        /// <summary>
        /// 
        /// Tries to get the color space of output profile
        /// 
        /// </summary>
        /// <returns>true if everything is ok, otherwise false</returns>
        public bool GetOutputColorSpace()
        {
            // Cleared first so that a failed or empty read never leaves the previous colour space
            // behind.
            _outputCS = null;

            if (string.IsNullOrEmpty(OutputProfile)) return true;

            ProfileCOMInfo profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            if (!profileInfo.GetProfileInfo(OutputProfile)) return false;

            _outputCS = profileInfo.OutParams.IccInfo.CS;
            return true;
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
            if(!_inUse)
                return string.Empty;
            else
                return QUARORIOXmlSerializableAttribute.GetXML(this);
        }

        #endregion

        private void ParamsChanged()
        {
            // Copied to a local so that a handler removed on another thread between the null test
            // and the call cannot cause a null invoke.
            EventHandler<EventArgsEx> handler = ParamsChangedEvent;
            if (handler != null)
                handler(this, EventArgsEx.Empty);
        }
    }
}
