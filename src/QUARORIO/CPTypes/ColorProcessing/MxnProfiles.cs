using System;
using System.Xml.Serialization;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Tools.XML;

namespace QUARORIO.CPTypes.ColorProcessing
{
    /// <summary>
    /// Holds the contone, dot-proof, characterisation and output profile paths for MXN, plus a
    /// change date and the next-gen flag. Setters raise no change notification.
    /// </summary>
    [Serializable()]
    [QUARORIOXmlSerializable(NodeName = "MXN")]
    [XmlRoot("MXN")]
    public class MxnProfiles : SyncItemBase, IMXN, IProfileBase
	{
		#region private class fields

		private string _contoneProfile = string.Empty;
		private string _dotProofProfile = string.Empty;
		private string _iccCharacterizationProfile = string.Empty;
		private string _outputProfile = string.Empty;
        private bool _inUse;      
        /// <summary>
        /// Stays at DateTime.MinValue until assigned; neither Clear nor SetXml with empty input
        /// resets it.
        /// </summary>
        private DateTime _lastChangeDate = DateTime.MinValue;
        private ProfileType _profileType = ProfileType.MxnProfile;
        private bool _isUseNextGenProfiles = false;
		#endregion

        #region public fields
        /// <summary>
        /// 
        /// Defines if a profile is in use or not
        /// 
        /// </summary>
        public bool InUse
        {
            get
            {
                return _inUse;
            }
            set
            {
                if (_inUse != value)
                    _inUse = value;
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
        
        #region class constructors

		/// <summary>
		/// 
		/// Class constructor
		/// 
		/// </summary>
		public MxnProfiles()
		{
		}

		#endregion

        #region class methods

        /// <summary>
        /// 
        /// Sets the MXN specific properties from a xml string    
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
            // A null or empty string marks the object unused and still counts as success. The
            // profile fields keep their previous values.
            if (string.IsNullOrEmpty(serXml))
            {
                _inUse = false;
                return true;
            }

            // A failed fill also marks the object unused, so GetXml then returns an empty string.
            if (!QUARORIOXmlSerializableAttribute.FillObject(serXml, this))
            {
                _inUse = false;
                return false;
            }
            _inUse = true;
            return true;
        }

        /// <summary>
        /// Empties the four paths and marks the object unused. LastChangeDate and
        /// IsUseNextGenProfiles keep their values.
        /// </summary>
        public void Clear()
        {
            ContoneProfile = string.Empty;
            DotProofProfile = string.Empty;
            ICCCharacterizationProfile = string.Empty;
            OutputProfile = string.Empty;
            InUse = false;
        }
        #endregion

        #region IMXNProperties interface implementation

        /// <summary>
        /// 
        /// The path to the contone ICC profile
        /// 
        /// </summary>
		[XmlIgnore]
		[QUARORIOXmlSerializeProperty(NodeName="Contone", Convert = true)] 
		public string ContoneProfile
		{
			get 
			{
				return _contoneProfile;
			}
			set 
			{
                if(_contoneProfile != value)
					_contoneProfile = value;
			}
		}

        /// <summary>
        /// 
        /// The path to the dot proof ICC profile
        /// 
        /// </summary>
		[XmlIgnore]
        [QUARORIOXmlSerializeProperty(NodeName = "DotProof", Convert = true)]
		public string DotProofProfile
		{
			get 
			{
				return _dotProofProfile;
			}
			set 
			{
                if(_dotProofProfile != value)
					_dotProofProfile = value;
			}
		}

        /// <summary>
        /// 
        /// The path to the ICC characterization profile
        /// 
        /// </summary>
		[XmlIgnore]
        [QUARORIOXmlSerializeProperty(NodeName = "ICCCharacterization", Convert = true)]
		public string ICCCharacterizationProfile
		{
			get 
			{
				return _iccCharacterizationProfile;
			}
			set
			{
                if(_iccCharacterizationProfile != value)
					_iccCharacterizationProfile = value;
			}
		}

        /// <summary>
        /// 
        /// Gets or sets the output profile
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
        /// Gets or sets the last time the profile was modified
        /// 
        /// </summary>
		public DateTime LastChangeDate
        {
            // Public get and set without XmlIgnore, so XmlSerializer writes and reads this value.
            // It has no QUARORIOXmlSerializeProperty attribute, unlike the profile paths.
            get
            {
                return _lastChangeDate;
            }
            set
            {
                if(_lastChangeDate != value)
                    _lastChangeDate = value;
            }
        }

        /// <summary>
        /// Used for the serializer with VarPath type for
        /// ContoneProfile
        /// </summary>
        [XmlElement("Contone")]
        public VariablePathString ContoneProfileVariable
        {
            set
            {
                // XmlSerializer uses this path and writes the field directly. value must not be
                // null; its Path is stored as is.
                _contoneProfile = value.Path;
            }
            get
            {
                // A new wrapper is built on each read, so changing it does not change
                // _contoneProfile.
                return new VariablePathString(_contoneProfile, true);
            }
        }

        /// <summary>
        /// Used for the serializer with VarPath type for
        /// DotProofProfile
        /// </summary>
        [XmlElement("DotProof")]
        public VariablePathString DotProofProfileVariable
        {
            set
            {
                _dotProofProfile = value.Path;
            }
            get
            {
                return new VariablePathString(_dotProofProfile, true);
            }
        }

        /// <summary>
        /// Used for the serializer with VarPath type for
        /// ICCCharacterizationProfile
        /// </summary>
        [XmlElement("ICCCharacterization")]
        public VariablePathString ICCCharacterizationProfileVariable
        {
            set
            {
                _iccCharacterizationProfile = value.Path;
            }
            get
            {
                return new VariablePathString(_iccCharacterizationProfile, true);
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
        /// Public, settable and without XmlIgnore, so XmlSerializer includes it, though it has no
        /// QUARORIOXmlSerializeProperty attribute. Clear leaves it unchanged.
        /// </summary>
        public bool IsUseNextGenProfiles
        {
            get
            {
                return _isUseNextGenProfiles;
            }
            set
            {
                _isUseNextGenProfiles = value;
            }
        }
        // interface IMXN
        /// <summary>
        /// Gets the xml string representing this instance
        /// </summary>
        /// <returns>An xml string representing this instance</returns>
        public string GetXml
        (
        )
        {
            // An unused object serializes to an empty string, which SetXml reads back as unused,
            // so the in-use state survives a round trip.
            if(!_inUse)
                return string.Empty;
            else
                return QUARORIOXmlSerializableAttribute.GetXML(this);
        }
        #endregion
    }
}
