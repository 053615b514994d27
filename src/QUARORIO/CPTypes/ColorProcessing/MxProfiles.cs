using System;
using System.Xml.Serialization;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Tools.XML;

namespace QUARORIO.CPTypes.ColorProcessing
{
    /// <summary>
    /// Holds the contone, dot-proof and characterisation profile paths for MX. It has no output
    /// profile, and its setters raise no change notification.
    /// </summary>
    [Serializable()]
	[QUARORIOXmlSerializable(NodeName = "MX")]
    [XmlRoot("MX")]
    public class MxProfiles : SyncItemBase, IMX, IProfileBase
	{
		#region private class fields

		private string _contoneProfile = string.Empty;
		private string _dotProofProfile = string.Empty;
		private string _iccCharacterizationProfile = string.Empty;
        private bool _inUse;
        private ProfileType _profileType;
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
        }
        #endregion
        
        #region class constructors

		/// <summary>
		/// 
		/// Class constructor
        /// 
		/// </summary>
		public MxProfiles()
		{
		}

		#endregion

        #region class methods

        /// <summary>
        /// Empties the three paths and marks the object unused.
        /// </summary>
        public void Clear()
        {
            ContoneProfile = string.Empty;
            DotProofProfile = string.Empty;
            ICCCharacterizationProfile = string.Empty;
            InUse = false;
        }

        /// <summary>
        /// 
        /// Sets the MX specific properties from a xml string    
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

        #endregion

        #region IMXProperties interface implementation

        /// <summary>
        /// 
        /// The path to the contone ICC profile
        /// 
        /// </summary>
		[XmlIgnore]
        [QUARORIOXmlSerializeProperty(NodeName = "Contone", Convert = true)]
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


        // interface IMX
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
