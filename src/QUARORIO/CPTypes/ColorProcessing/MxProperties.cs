/*
 * Holds up to three color profile paths (contone, dot proof and ICC characterization) for an MX
 * setting, with stored checksums for the first two, and checks those paths against the file system
 * and against profile data loaded through a ProfileCOMInfo from WrapperFactorySingleton.Factory.
 * SetXml and GetXml carry the object to and from XML, and the InUse flag decides both whether
 * anything is written and whether MxExist demands a profile. Validate chains the existence, type
 * and licence checks in a fixed order and stops at the first failure. The checksum and color-space
 * methods are separate from Validate; they load a profile again and store what they read in fields
 * that the properties at the end expose. Every check makes its own ProfileCOMInfo and loads the
 * file again, so no profile data is cached between calls.
 */
namespace QUARORIO.CPTypes.ColorProcessing
{
    using global::System;
    using global::System.IO;
    using global::System.Xml.Serialization;

    using QUARORIO.BasicTypes.Interfaces;
    using QUARORIO.CPTypes.Interfaces;
    using QUARORIO.CPTypes.Types;
    using QUARORIO.Tools.XML;

    /// <summary>
    /// Each profile path is stored once but serialized through two routes. The QUARORIO serializer
    /// uses the string properties, and XmlSerializer uses the VariablePathString properties. Both
    /// routes use the node names Contone, DotProof and ICCCharacterization. The string properties
    /// are XmlIgnore, so XmlSerializer writes each path only once.
    /// </summary>
    [QUARORIOXmlSerializable(NodeName = "MX"), XmlRoot("MX")]
    public class MxProperties : IValidate, IMxProperties, IMX, IProfileBase
    {
        /// <summary>
        /// Set by SetXml when XML fills the object and cleared by Clear; GetXml writes nothing and
        /// MxExist asks for no profile while it is false.
        /// </summary>
        private bool _inUse;
        private string _contoneProfile = string.Empty;
        private string _dotProofProfile = string.Empty;
        private string _iccCharacterizationProfile = string.Empty;
        /// <summary>
        /// Only IccCharacterizationEmpty reads this, making an ICC characterization path mandatory
        /// for Validate when true.
        /// </summary>
        private bool _mustHaveIccChar;
        private ProfileType _profileType;
        /// <summary>
        /// Written by GetChecksum and compared by the ChecksumCheck methods; 0 stands for an empty
        /// path.
        /// </summary>
        private uint _checkSumContone;
        private uint _checkSumDotProof;
        /// <summary>
        /// These caches stay null until the matching Get…ColorSpace call loads a profile, and each
        /// such call clears its own fields first.
        /// </summary>
        private ColorSpace? _contoneInputCS;
        private ColorSpace? _contoneOutputCS;
        private ColorSpace? _dotproofInputCS;
        private ColorSpace? _dotproofOutputCS;
        private ColorSpace? _iccCaractCS;

        public MxProperties()
		{
        }

        public MxProperties(string inputXml)
        {
            // SetXml's result is not kept here; a caller can tell empty or failed input by InUse
            // being false afterwards.
            SetXml(inputXml);
        }

        [XmlIgnore]
        public bool InUse
        {
            get
            {
                return _inUse;
            }
            set
            {
                if (_inUse != value)
                {
                    _inUse = value;
                }
            }
        }

        [XmlIgnore]
        public ProfileType ProfileType => _profileType;

        public void Clear()
        {
            // Only the three paths and InUse are reset; the checksums, MustHaveIccChar and the
            // cached color spaces keep their values.
            ContoneProfile = string.Empty;
            DotProofProfile = string.Empty;
            ICCCharacterizationProfile = string.Empty;
            InUse = false;
        }

        public bool SetXml(string serXml)
        {
            // Null or empty input means no MX is set rather than an error, so the object is marked
            // unused and true is returned; GetXml produces exactly this empty string for an unused
            // object.
            if (string.IsNullOrEmpty(serXml))
            {
                _inUse = false;
                return true;
            }

            // A parse that fails leaves InUse false and returns false; fields the parse may
            // already have written are not reset here.
            if (!QUARORIOXmlSerializableAttribute.FillObject(serXml, this))
            {
                _inUse = false;
                return false;
            }

            _inUse = true;
            return true;
        }

        /// <summary>
        /// The string property is the route the QUARORIO serializer takes; XmlIgnore keeps
        /// XmlSerializer on ContoneProfileVariable instead.
        /// </summary>
        [XmlIgnore, QUARORIOXmlSerializeProperty(NodeName = "Contone", Convert = true)]
        public string ContoneProfile
        {
            get
            {
                return _contoneProfile;
            }
            set
            {
                if (_contoneProfile != value)
                {
                    _contoneProfile = value;
                }
            }
        }

        [XmlIgnore, QUARORIOXmlSerializeProperty(NodeName = "DotProof", Convert = true)]
        public string DotProofProfile
        {
            get
            {
                return _dotProofProfile;
            }
            set
            {
                if (_dotProofProfile != value)
                {
                    _dotProofProfile = value;
                }
            }
        }

        [XmlIgnore, QUARORIOXmlSerializeProperty(NodeName = "ICCCharacterization", Convert = true)]
        public string ICCCharacterizationProfile
        {
            get
            {
                return _iccCharacterizationProfile;
            }
            set
            {
                if (_iccCharacterizationProfile != value)
                {
                    _iccCharacterizationProfile = value;
                }
            }
        }

        /// <summary>
        /// The checksums travel only through the QUARORIO serializer; with XmlIgnore and no
        /// VariablePathString twin, XmlSerializer does not write them.
        /// </summary>
        [XmlIgnore, QUARORIOXmlSerializeProperty(NodeName = "ContoneCheckSum", Convert = true)]
        public uint CheckSumContone
        {
            get
            {
                return _checkSumContone;
            }
            set
            {
                if (_checkSumContone != value)
                {
                    _checkSumContone = value;
                }
            }
        }

        [XmlIgnore, QUARORIOXmlSerializeProperty(NodeName = "DotProofCheckSum", Convert = true)]
        public uint CheckSumDotProof
        {
            get
            {
                return _checkSumDotProof;
            }
            set
            {
                if (_checkSumDotProof != value)
                {
                    _checkSumDotProof = value;
                }
            }
        }

        /// <summary>
        /// Not serialized by either route, so a caller must set it again after SetXml or
        /// XmlSerializer fills the object.
        /// </summary>
        [XmlIgnore]
        public bool MustHaveIccChar
        {
            get
            {
                return _mustHaveIccChar;
            }
            set
            {
                _mustHaveIccChar = value;
            }
        }

        [XmlElement("Contone")]
        public VariablePathString ContoneProfileVariable
        {
            get
            {
                // A new wrapper is built from the stored path on every read, so changes to a
                // returned instance do not reach the field.
                return new VariablePathString(_contoneProfile, true);
            }
            set
            {
                // Only the Path of the incoming wrapper is kept; the setter writes the field
                // directly and skips the ContoneProfile setter.
                _contoneProfile = value.Path;
            }
        }

        [XmlElement("DotProof")]
        public VariablePathString DotProofProfileVariable
        {
            get
            {
                return new VariablePathString(_dotProofProfile, true);
            }
            set
            {
                _dotProofProfile = value.Path;
            }
        }

        [XmlElement("ICCCharacterization")]
        public VariablePathString ICCCharacterizationProfileVariable
        {
            get
            {
                return new VariablePathString(_iccCharacterizationProfile, true);
            }
            set
            {
                _iccCharacterizationProfile = value.Path;
            }
        }

        /// <summary>
        /// Checks run in this order: MX presence, contone (file, type, licence), dot proof (file,
        /// type, licence), mandatory ICC presence, then ICC (file, type). An empty path skips its
        /// group. Checksums and printer calibration are not checked here. For example, with InUse
        /// true, a valid contone, an empty dot proof, MustHaveIccChar true and an empty ICC path,
        /// the mandatory ICC step returns false.
        /// </summary>
        public bool Validate()
        {
            // check if MX really exists
            if (!MxExist())
            {
                return false;
            }

            // check if contone is correct
            if (!string.IsNullOrEmpty(ContoneProfile))
            {
                if (!ContoneExist())
                {
                    return false;
                }

                if (!ContoneCheckType())
                {
                    return false;
                }

                if (!ContoneCheckLicences())
                {
                    return false;
                }
            }

            // check if dotproof is correct
            if (!string.IsNullOrEmpty(DotProofProfile))
            {
                if (!DotProofExist())
                {
                    return false;
                }

                if (!DotProofCheckType())
                {
                    return false;
                }

                if (!DotProofCheckLicences())
                {
                    return false;
                }
            }

            // check if we have the mandatory ICC char
            if (IccCharacterizationEmpty())
            {
                return false;
            }

            // check the ICC char
            if (!string.IsNullOrEmpty(ICCCharacterizationProfile))
            {
                if (!IccCharacterizationExist())
                {
                    return false;
                }

                if (!IccCharacterizationCheckType())
                {
                    return false;
                }
            }

            return true;
        }

        public bool MxExist()
        {
            // An unused MX needs no profile, so it passes; path checks later in Validate still run
            // for any non-empty path.
            if (!InUse)
            {
                return true;
            }

            // In use, at least one of contone or dot proof must be set; an ICC path alone does not
            // count.
            if (string.IsNullOrEmpty(ContoneProfile) && string.IsNullOrEmpty(DotProofProfile))
            {
                return false;
            }

            return true;
        }

        public bool ContoneEmpty()
        {
            return string.IsNullOrEmpty(ContoneProfile);
        }

        /// <summary>
        /// An empty path counts as existing, so only a set path that names no file fails.
        /// </summary>
        public bool ContoneExist()
        {
            if (string.IsNullOrEmpty(ContoneProfile))
            {
                return true;
            }

            if (!File.Exists(ContoneProfile))
            {
                return false;
            }

            return true;
        }

        public bool ContoneCheckType()
        {
            if (string.IsNullOrEmpty(ContoneProfile))
            {
                return true;
            }

            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(ContoneProfile))
            {
                return false;
            }

            // check if this contone profile has the correct type
            tempProfileCOMInfo.OutParams.MakeProfileLicCheck = false;
            if (!tempProfileCOMInfo.OutParams.IsValid)
            {
                return false;
            }

            if (tempProfileCOMInfo.OutParams.TypeOfProfile != ProfileType.MxProfile)
            {
                return false;
            }

            // A contone slot accepts either a contone RGB or a proof RGB MX profile; the dot proof
            // check accepts only contone RGB.
            if (tempProfileCOMInfo.OutParams.MxInfo.MXProfileType != MxProfileType.typContoneRGB && tempProfileCOMInfo.OutParams.MxInfo.MXProfileType != MxProfileType.typProofRGB)
            {
                return false;
            }

            return true;
        }

        public bool ContoneCheckPrinterCaliUsage()
        {
            if (string.IsNullOrEmpty(ContoneProfile))
            {
                return true;
            }

            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(ContoneProfile))
            {
                return true;
            }
            
            // uses printer calibration ?
            if (!tempProfileCOMInfo.OutParams.MxInfo.UsePrinterCalibration)
            {
                return false;
            }

            return true;
        }

        public bool ContoneCheckLicences()
        {
            if (string.IsNullOrEmpty(ContoneProfile))
            {
                return true;
            }

            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(ContoneProfile))
            {
                return false;
            }

            // check if this contone profile has a valid licence
            tempProfileCOMInfo.OutParams.MakeProfileLicCheck = true;
            if (!tempProfileCOMInfo.OutParams.IsValid)
            {
                return false;
            }

            if (!tempProfileCOMInfo.OutParams.HasValidLic)
            {
                return false;
            }

            return true;
        }

        public bool ContoneChecksumCheck()
        {
            if (string.IsNullOrEmpty(ContoneProfile))
            {
                return true;
            }

            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(ContoneProfile))
            {
                return false;
            }

            // Compares the checksum of the file as it is now with the value GetChecksum stored
            // earlier; a file changed since then, or a stored value of 0, fails unless the file's
            // checksum matches it.
            if (tempProfileCOMInfo.OutParams.GetChecksum() != CheckSumContone)
            {
                return false;
            }

            return true;
        }

        public bool DotProofEmpty()
        {
            return string.IsNullOrEmpty(DotProofProfile) ? true : false;
        }

        public bool DotProofExist()
        {
            if (string.IsNullOrEmpty(DotProofProfile))
            {
                return true;
            }

            if (!File.Exists(DotProofProfile))
            {
                return false;
            }

            return true;
        }

        public bool DotProofCheckType()
        {
            if (string.IsNullOrEmpty(DotProofProfile))
            {
                return true;
            }

            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(DotProofProfile))
            {
                return false;
            }

            // check if this dot proof profile has the correct type
            tempProfileCOMInfo.OutParams.MakeProfileLicCheck = false;
            if (!tempProfileCOMInfo.OutParams.IsValid)
            {
                return false;
            }

            if (tempProfileCOMInfo.OutParams.TypeOfProfile != ProfileType.MxProfile)
            {
                return false;
            }

            // Dot proof is stricter than contone: the profile must be contone RGB and also have
            // IsMx5Ext set.
            if (tempProfileCOMInfo.OutParams.MxInfo.MXProfileType != MxProfileType.typContoneRGB)
            {
                return false;
            }

            if (!tempProfileCOMInfo.OutParams.MxInfo.IsMx5Ext)
            {
                return false;
            }

            return true;
        }

        public bool DotProofCheckPrinterCaliUsage()
        {
            if (string.IsNullOrEmpty(DotProofProfile))
            {
                return true;
            }

            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(DotProofProfile))
            {
                return true;
            }

            // uses printer calibration ?
            if (!tempProfileCOMInfo.OutParams.MxInfo.UsePrinterCalibration)
            {
                return false;
            }

            return true;
        }

        public bool DotProofCheckLicences()
        {
            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            if (string.IsNullOrEmpty(DotProofProfile))
            {
                return true;
            }

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(DotProofProfile))
            {
                return false;
            }

            // check if this dot proof profile has a valid licence
            tempProfileCOMInfo.OutParams.MakeProfileLicCheck = true;
            if (!tempProfileCOMInfo.OutParams.IsValid)
            {
                return false;
            }

            if (!tempProfileCOMInfo.OutParams.HasValidLic)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Any empty dot proof path passes, whatever CheckSumDotProof holds.
        /// </summary>
        public bool DotProofChecksumCheck()
        {
            if (string.IsNullOrEmpty(DotProofProfile))
            {
                return true;
            }

            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(DotProofProfile))
            {
                return false;
            }

            if (tempProfileCOMInfo.OutParams.GetChecksum() != CheckSumDotProof)

            {
                return false;
            }

            return true;
        }

        public bool IccCharacterizationEmpty()
        {
            // && binds tighter than ?:, so the result is true only when the ICC path is mandatory
            // and missing; for example MustHaveIccChar false with an empty path gives false.
            return _mustHaveIccChar && string.IsNullOrEmpty(ICCCharacterizationProfile) ? true : false;
        }

        public bool IccCharacterizationExist()
        {
            if (string.IsNullOrEmpty(ICCCharacterizationProfile))
            {
                return true;
            }

            if (!File.Exists(ICCCharacterizationProfile))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only ProfileType.ICCProfile is accepted here, while the contone and dot proof checks
        /// want MxProfile.
        /// </summary>
        public bool IccCharacterizationCheckType()
        {
            if (string.IsNullOrEmpty(ICCCharacterizationProfile))
            {
                return true;
            }

            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(ICCCharacterizationProfile))
            {
                return false;
            }

            // check if this ICC profile has the correct type
            tempProfileCOMInfo.OutParams.MakeProfileLicCheck = false;
            if (!tempProfileCOMInfo.OutParams.IsValid)
            {
                return false;
            }

            if (tempProfileCOMInfo.OutParams.TypeOfProfile != ProfileType.ICCProfile)
            {
                return false;
            }

            return true;
        }

        public bool GetContoneColorSpace()
        {
            // Cleared before the empty-path and load checks, so an empty path or a failed load
            // leaves both values null rather than those from an earlier profile.
            _contoneInputCS = null;
            _contoneOutputCS = null;

            if (string.IsNullOrEmpty(ContoneProfile))
            {
                return true;
            }

            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(ContoneProfile))
            {
                return false;
            }

            // Input and output spaces come from the MX part of the loaded profile data.
            _contoneInputCS = tempProfileCOMInfo.OutParams.MxInfo.InputCS;
            _contoneOutputCS = tempProfileCOMInfo.OutParams.MxInfo.OutputCS;

            return true;
        }

        public bool GetDotProofColorSpace()
        {
            _dotproofInputCS = null;
            _dotproofOutputCS = null;

            if (string.IsNullOrEmpty(DotProofProfile))
            {
                return true;
            }

            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(DotProofProfile))
            {
                return false;
            }

            _dotproofInputCS = tempProfileCOMInfo.OutParams.MxInfo.InputCS;
            _dotproofOutputCS = tempProfileCOMInfo.OutParams.MxInfo.OutputCS;

            return true;
        }

        public bool GetIccCharacterizationColorSpace()
        {
            // Only one color space is cached for the ICC profile, read from IccInfo rather than
            // MxInfo.
            _iccCaractCS = null;
            if (string.IsNullOrEmpty(ICCCharacterizationProfile))
            {
                return true;
            }

            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(ICCCharacterizationProfile))
            {
                return false;
            }

            _iccCaractCS = tempProfileCOMInfo.OutParams.IccInfo.CS;
            return true;
        }

        /// <summary>
        /// getContone picks which path to read and which checksum to write: true for contone, false
        /// for dot proof.
        /// </summary>
        public bool GetChecksum(bool getContone)
        {
            string profile = getContone ? ContoneProfile : DotProofProfile;

            if (string.IsNullOrEmpty(profile))
            {
                // An empty path stores 0 and counts as success; for example GetChecksum(false)
                // with no dot proof sets CheckSumDotProof to 0.
                if (getContone)
                {
                    CheckSumContone = 0;
                }
                else
                {
                    CheckSumDotProof = 0;
                }

                return true;
            }

            ProfileCOMInfo tempProfileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            // check if we can load it
            if (!tempProfileCOMInfo.GetProfileInfo(profile))
            {
                return false;
            }

            if (getContone)
            {
                CheckSumContone = tempProfileCOMInfo.OutParams.GetChecksum();
            }
            else
            {
                CheckSumDotProof = tempProfileCOMInfo.OutParams.GetChecksum();
            }
            return true;
        }

        public string GetXml()
        {
            // An unused object produces an empty string, which SetXml turns back into an unused
            // object, so the pair round-trips.
            if (!_inUse)
            {
                return string.Empty;
            }

            return QUARORIOXmlSerializableAttribute.GetXML(this);
        }

        /// <summary>
        /// Null until GetContoneColorSpace loads a contone profile; it is not refreshed when
        /// ContoneProfile changes.
        /// </summary>
        public ColorSpace? ContoneInputCS => _contoneInputCS;

        public ColorSpace? ContoneOutputCS => _contoneOutputCS;

        public ColorSpace? DotProofInputCS => _dotproofInputCS;

        public ColorSpace? DotProofOutputCS => _dotproofOutputCS;

        /// <summary>
        /// Null until GetIccCharacterizationColorSpace loads the ICC characterization profile.
        /// </summary>
        public ColorSpace? CaracterizationCS => _iccCaractCS;
    }
}
