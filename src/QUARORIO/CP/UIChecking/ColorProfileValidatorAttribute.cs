/*
 * Validates that a file path names a usable color profile. The name-pattern and existence checks
 * come from FileValidatorAttribute, with this class supplying a default extension pattern, and
 * IsInterpretable is overridden to query a profile-info object. The profile type and extension
 * found by the last check are kept in fields and exposed through TypeOfProfile and ExtensionType,
 * so they describe only the most recent file checked.
 */
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;

namespace QUARORIO.CP.UIChecking
{
    /// <summary>
    /// Summary description for ProfileValidatorAttribute.
    /// </summary>
    public sealed class ColorProfileValidatorAttribute : FileValidatorAttribute, IValidateProfile
    {
        #region Private Fields

        /// <summary>
        /// Created once per attribute instance by the wrapper factory and reused by every
        /// IsInterpretable call; its OutParams are read only after GetProfileInfo has run for the
        /// current file.
        /// </summary>
        private QUARORIO.CPTypes.Interfaces.IProfileCOMInfo _profileInfo;

        private ProfileExtensionType? _extType;
        private ProfileType? _profileType;
        #endregion
        #region Public Properties

        public ProfileExtensionType? ExtensionType 
        {
            get
            {
                return _extType;
            }
            set
            {
                this._extType = value;
            }
        }

        public ProfileType? TypeOfProfile
        {
            get
            {
                return _profileType;
            }
        }
        #endregion
        #region Constructors & Destructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public ColorProfileValidatorAttribute()
            : base()
        {
            _profileInfo = QUARORIO.CPTypes.WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            // Used only when FileExtensions is empty; with the base class's IgnoreCase match,
            // "a.MX4X" passes while "a.icc" fails.
            _regExtension = @"^.+\.((mx3)|(mx3x)|(mx4)|(mx4x)|(mx5))$";
        }

        #endregion

        #region Methods

        protected override bool IsInterpretable(string fileName)
        {
            // Resetting first means a rejected file leaves both properties null instead of values
            // from an earlier file.
            _profileType = null;
            _extType = null;

            // If the query itself fails, the file is rejected with both properties still null.
            if (!_profileInfo.GetProfileInfo(fileName))
            {
                return false;
            }
            
            if (_profileInfo.OutParams.IsValid)
            {
                // The type is recorded before the info checks, so an MxProfile whose MxInfo is
                // null ends with TypeOfProfile set, ExtensionType null and a false result.
                _profileType = _profileInfo.OutParams.TypeOfProfile;

                if (_profileType == ProfileType.MxProfile && _profileInfo.OutParams.MxInfo != null)
                {
                    _extType = _profileInfo.OutParams.MxInfo.Extension;
                    return true;
                }
                else if (_profileType == ProfileType.ICCProfile && _profileInfo.OutParams.IccInfo != null)
                {
                    _extType = _profileInfo.OutParams.IccInfo.Extension;
                    return true;
                }
                else if (_profileType == ProfileType.MxnProfile && _profileInfo.OutParams.IccInfo != null)
                {
                    // MxN profiles take their extension from IccInfo, but are accepted only as one
                    // of the two variants checked below.
                    _extType = _profileInfo.OutParams.IccInfo.Extension;
                    // if it is "Contone MxN Profile" or "DotProof MxD Profile" then "return true"
                    return IsValidContoneMxnProfile() || IsValidDotProofMxdProfile();
                }
            }
            // Reached when OutParams is not valid or the type has no matching info object.
            return false;
        }

        /// <summary>
        /// True only for an MxN profile whose IccInfo has IsMxn set, IsMxd clear and IsMxnExt true;
        /// the type and null checks are repeated so the method stands on its own.
        /// </summary>
        private bool IsValidContoneMxnProfile()
        {
            if (_profileType == ProfileType.MxnProfile && _profileInfo.OutParams.IccInfo != null &&
               (_profileInfo.OutParams.IccInfo.IsMxn && !_profileInfo.OutParams.IccInfo.IsMxd) 
               && _profileInfo.OutParams.IccInfo.IsMxnExt == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirrors the method above but needs IsMxd and IsMxdExt set; since the two require
        /// opposite IsMxd values, at most one of them can pass.
        /// </summary>
        private bool IsValidDotProofMxdProfile()
        {
            if (_profileType == ProfileType.MxnProfile && _profileInfo.OutParams.IccInfo != null &&
               (_profileInfo.OutParams.IccInfo.IsMxn && _profileInfo.OutParams.IccInfo.IsMxd) 
               && _profileInfo.OutParams.IccInfo.IsMxdExt == true)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
