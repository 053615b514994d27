/*
 * Holds one colour-processing standard: a standard detail ID, name, version, ISO norm version,
 * proof type and three profile objects (mx, icc and mxn), of which the code keeps at least one
 * flagged InUse at many entry points. Values arrive through the copy constructor, through
 * SetFromStandardDetail (which builds a temporary instance from a StandardDetail and copies its
 * fields across) or through the XML setters MxSerialize, IccSerialize and MxnSerialize. Each XML
 * setter calls SetMX, SetICC or SetMXN, and an in-use profile there calls SetTypeOfProfile, which
 * calls Clear on the other two. Equality compares profile fields, proof type, ID and name, while
 * the hash uses only the ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using BasicTools.Logging;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Properties;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;
using QUARORIO.Types.Enums;

namespace QUARORIO.CP.Standard
{
    /// <summary>
    /// UsedProfile and TypeOfProfile read the InUse flags in the fixed order mx, icc, mxn, so when
    /// several profiles are flagged the first one in that order wins.
    /// </summary>
    [Serializable]
    public class ColorProcessStandard : SyncItemBase, IColorProcessStandard, IComparable
    {
        /// <summary>
        /// DoesProfilePathContainsDirectoryOfOpenColorProfiles looks for this folder name inside an
        /// mxn profile path to decide whether older data belongs to the OpenColor standard type.
        /// </summary>
        public const string OpenColorProfilesReservedFolderName = "QUARORIO_JobContainer";

        /// <summary>
        /// Starts at 1, so a new instance falls into case 1 of CurentProofOutputNotSupported, which
        /// checks the ContoneProfile path; cases 0 and 2 are the other values that method handles.
        /// </summary>
        private int _proofType = 1;
        private string _standardName = string.Empty;
        private string _standardVersion = string.Empty;
        /// <summary>
        /// Guid.Empty is treated as "no standard selected". SetStandardDetailInternal turns it into
        /// the custom standard name, and IsAnyStandardUsed reports false for it.
        /// </summary>
        private Guid _standardDetailID = Guid.Empty;
        private ISONormVersionEnum _isoNormVersion = ISONormVersionEnum.None;
        /// <summary>
        /// The constructor creates the three profile objects, and most methods then use them
        /// without a null check, so replacing them through the public setters with null breaks
        /// those methods.
        /// </summary>
        private IMXN _mxnProfile;
        private IICC _iccProfile;
        private IMX _mxProfile;
        private StandardType _typeOfStandardDefinition;

        /// <summary>
        /// The mx profile is flagged InUse from the start so that a fresh instance already has one
        /// active profile and UsedProfile does not return null.
        /// </summary>
        public ColorProcessStandard()
        {
            _mxProfile = new MxProfiles();
            _iccProfile = new IccProfiles();
            _mxnProfile = new MxnProfiles();
            _mxProfile.InUse = true;
        }

        /// <summary>
        /// Copies every scalar field and each profile field by field into the fresh objects from
        /// this(), so the new instance does not share profile objects with the source.
        /// </summary>
        public ColorProcessStandard(IColorProcessStandard source) : this()
        {
            StandardDetailID = source.StandardDetailID;
            StandardName = source.StandardName;
            StandardVersion = source.StandardVersion;
            _isoNormVersion = source.ISONormVersion;
            ProofType = source.ProofType;
            TypeOfStandardDefinition = source.TypeOfStandardDefinition;
            
            // First throws InvalidOperationException if the source's Profiles has no entry of the
            // requested ProfileType, so the source must expose all three kinds.
            IMX mxProfile = source.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;
            IICC iccProfile = source.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
            IMXN mxnProfile = source.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;

            _mxProfile.ContoneProfile = mxProfile.ContoneProfile;
            _mxProfile.DotProofProfile = mxProfile.DotProofProfile;
            _mxProfile.ICCCharacterizationProfile = mxProfile.ICCCharacterizationProfile;
            _mxProfile.InUse = mxProfile.InUse;

            _iccProfile.Engine = iccProfile.Engine;
            _iccProfile.InputProfile = iccProfile.InputProfile;
            _iccProfile.InUse = iccProfile.InUse;
            _iccProfile.OutputProfile = iccProfile.OutputProfile;
            _iccProfile.RenderingIntent = iccProfile.RenderingIntent;
            _iccProfile.UseEmbeddedICC = iccProfile.UseEmbeddedICC;

            _mxnProfile.ContoneProfile = mxnProfile.ContoneProfile;
            _mxnProfile.DotProofProfile = mxnProfile.DotProofProfile;
            _mxnProfile.ICCCharacterizationProfile = mxnProfile.ICCCharacterizationProfile;
            _mxnProfile.OutputProfile = mxnProfile.OutputProfile;
            _mxnProfile.LastChangeDate = mxnProfile.LastChangeDate;
            _mxnProfile.InUse = mxnProfile.InUse;
            _mxnProfile.IsUseNextGenProfiles = mxnProfile.IsUseNextGenProfiles;

            // The source may have no profile in use; falling back to mx keeps at least one profile
            // active.
            if (!_mxProfile.InUse && !_iccProfile.InUse && !_mxnProfile.InUse)
            {
                _mxProfile.InUse = true;
            }
        }

        #region Public Property

        public Guid StandardDetailID
        {
            get
            {
                return _standardDetailID;
            }
            set
            {
                if (_standardDetailID != value)
                {
                    _standardDetailID = value;
                }
            }
        }

        public string StandardName
        {
            get
            {
                return _standardName;
            }
            set
            {
                _standardName = value;
           }
        }

        public string StandardVersion
        {
            get
            {
                return _standardVersion;
            }
            set
            {
                _standardVersion = value;
            }
        }

        public ISONormVersionEnum ISONormVersion
        {
            get
            {
                return _isoNormVersion;
            }
            set
            {
                _isoNormVersion = value;
            }
        }

        public int ProofType
        {
            get
            {
                return _proofType;
            }
            set
            {
                _proofType = value;
            }
        }

        /// <summary>
        /// Returns the type of the first in-use profile, or the mx profile's type when none is in
        /// use. Setting it goes through SetTypeOfProfile, which clears the other two profiles.
        /// </summary>
        public ProfileType TypeOfProfile
        {
            get
            {
                IProfileBase activeProfile = UsedProfile;
                if (activeProfile == null)
                    return _mxProfile.ProfileType;
                else
                    return activeProfile.ProfileType;
            }
            set
            {
                SetTypeOfProfile(value);
            }
        }

        public StandardType TypeOfStandardDefinition 
        {
            get 
            {
                return _typeOfStandardDefinition;
            }
            set 
            {
                _typeOfStandardDefinition = value;
            }
        }
        
        #endregion

        #region profile public property

        /// <summary>
        /// Builds a new list on every call, always in the order mx, icc, mxn, so callers that look
        /// up an entry with First by ProfileType find it regardless of position.
        /// </summary>
        [XmlIgnore]
        [SyncParentIgnore]
        public ReadOnlyCollection<IProfileBase> Profiles
        {
            get
            {
                List<IProfileBase> profileList = new List<IProfileBase>
                {
                    _mxProfile,
                    _iccProfile,
                    _mxnProfile
                };

                return profileList.AsReadOnly();
            }
        }

        /// <summary>
        /// XmlIgnore because this object is written and read through MxSerialize; the same holds
        /// for ICCProfile and MxnProfile below.
        /// </summary>
        [XmlIgnore]
        public IMX MxProfile
        {
            get
            {
                return _mxProfile;
            }
            set
            {
                _mxProfile = value;
            }
        }

        [XmlIgnore]
        public IICC ICCProfile
        {
            get
            {
                return _iccProfile;
            }
            set
            {
                _iccProfile = value;
            }
        }

        [XmlIgnore]
        public IMXN MxnProfile
        {
            get
            {
                return _mxnProfile;
            }
            set
            {
                _mxnProfile = value;
            }
        }

        /// <summary>
        /// Checks the flags in priority order mx, icc, mxn. For example, if both icc and mxn are
        /// InUse, the icc profile is returned. Returns null when no flag is set.
        /// </summary>
        [XmlIgnore]
        [SyncParentIgnore]
        public IProfileBase UsedProfile
        {
            get
            {
                if (_mxProfile.InUse)
                {
                    return _mxProfile;
                }
                else if (_iccProfile.InUse)
                {
                    return _iccProfile;
                }
                else if (_mxnProfile.InUse)
                {
                    return _mxnProfile;
                }

                return null;
            }
        }

        #endregion

        #region IColorProcessStandard Methods

        /// <summary>
        /// Loads the settings of the given standard detail into this instance. It looks first in
        /// customStandard when one is given, and then through the request. Passing the ID already
        /// set returns success without reloading.
        /// </summary>
        public IQuarorioResult SetFromStandardDetail(IColorProcessRequest colorProcessRequest, Guid standardDetailID, Standard customStandard = null)
        {
            return SetStandardDetailInternal(colorProcessRequest, standardDetailID, customStandard);
        }

        /// <summary>
        /// Forces a reload even when standardDetailID matches the current one, so profile paths are
        /// refreshed from the stored detail. In this mode the proof type is not adjusted.
        /// </summary>
        public IQuarorioResult SetFromStandardDetailWithForceProfilePathsUpdate(IColorProcessRequest colorProcessRequest, Guid standardDetailID)
        {
            return SetStandardDetailInternal(colorProcessRequest, standardDetailID, null, true);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Call order: repair the in-use flags, short-circuit on an unchanged ID, handle
        /// Guid.Empty, load the detail, copy names and profiles, repair the flags again, and only
        /// then store the new ID.
        /// </summary>
        private IQuarorioResult SetStandardDetailInternal(IColorProcessRequest colorProcessRequest, Guid standardDetailID, Standard customStandard, bool forced = false)
        {
            bool mxInUse = false;
            bool iccInUse = false;
            bool mxnInUse = false;
            if (_mxProfile != null)
            {
                mxInUse = _mxProfile.InUse;
            }
            if (_iccProfile != null)
            {
                iccInUse = _iccProfile.InUse;
            }
            if (_mxnProfile != null)
            {
                mxnInUse = _mxnProfile.InUse;
            }

            //make sure one color processing  is set to in use
            if (!mxInUse && !iccInUse && !mxnInUse)
            {
                // When no flag is set, the first profile whose paths look complete becomes active.
                // Mx needs a contone or dot-proof path; icc needs an output path plus an input
                // path or UseEmbeddedICC; mxn needs a contone or dot-proof path. For example, icc
                // with UseEmbeddedICC true and an output path set, alongside an empty mx profile,
                // activates icc. If none qualify, all flags stay false.
                if (!string.IsNullOrEmpty(_mxProfile.ContoneProfile) || !string.IsNullOrEmpty(_mxProfile.DotProofProfile))
                {
                    _mxProfile.InUse = true;
                }
                else if ((!string.IsNullOrEmpty(_iccProfile.InputProfile) || _iccProfile.UseEmbeddedICC) && !string.IsNullOrEmpty(_iccProfile.OutputProfile))
                {
                    _iccProfile.InUse = true; 
                }
                else if (!string.IsNullOrEmpty(_mxnProfile.ContoneProfile) || !string.IsNullOrEmpty(_mxnProfile.DotProofProfile))
                {
                    _mxnProfile.InUse = true;
                }
            }

            // If already set so noting has to be done.
            if (_standardDetailID == standardDetailID && !forced)
            {
                // The flag repair above still runs on this early exit, so even an unchanged
                // standard leaves with a repaired active profile.
                return QuarorioResultFactory.GetSuccess();
            }

            // Guid.Empty selects the custom standard: name and version are reset and the type
            // becomes Profile. The profile settings are left untouched, and no request is needed.
            if (standardDetailID == Guid.Empty)
            {
                StandardDetailID = standardDetailID;
                StandardVersion = string.Empty;
                StandardName = Resources.CustomStandardName;
                TypeOfStandardDefinition = StandardType.Profile;
                return QuarorioResultFactory.GetSuccess();
            }

            // Reached only for a non-empty ID, because loading the detail needs the request.
            if (colorProcessRequest == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ApplicationException("There is no IColorProcessRequest system object"));
            }

            // make from standard detail definition the color process standard object
            IColorProcessStandard colorProcessStandard;
            // A failed load returns an error result of type SucceededWithWarning and leaves this
            // instance, including its ID, unchanged.
            if (!MakeColorProcessFromStandardDetail(colorProcessRequest, standardDetailID, customStandard, out colorProcessStandard).Succeeded)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.SucceededWithWarning);
            }

            // ProofType is deliberately not copied here; it is handled by the
            // CurentProofOutputNotSupported check below.
            _standardName = colorProcessStandard.StandardName;
            _standardVersion = colorProcessStandard.StandardVersion;
            _typeOfStandardDefinition = colorProcessStandard.TypeOfStandardDefinition;
            _isoNormVersion = colorProcessStandard.ISONormVersion;

            // Profiles from a ColorProcessStandard built by BuildFromStandardDetail always
            // contains one entry of each type, so these First calls find a match.
            IProfileBase mxProp = colorProcessStandard.Profiles.First(item => item.ProfileType == ProfileType.MxProfile);
            IProfileBase iccProp = colorProcessStandard.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile);
            IProfileBase mxnProp = colorProcessStandard.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile);

            IMX importedMx = mxProp as IMX;
            IICC importedIcc = iccProp as IICC;
            IMXN importedMxn = mxnProp as IMXN;

            // The current proof type is replaced by the standard's only when the imported active
            // profile lacks the path that proof type needs. For example, with ProofType 1 and an
            // imported mx in use with an empty ContoneProfile, ProofType takes the detail's
            // ProofStyle; otherwise the caller's choice is kept. Forced reloads never change it.
            if (CurentProofOutputNotSupported(importedMx, importedMxn) && !forced)
            {
                ProofType = colorProcessStandard.ProofType;
            }

            // The imported InUse flags are copied together with the paths, so the active profile
            // follows the standard and not the previous state.
            _mxProfile.ContoneProfile = importedMx.ContoneProfile;
            _mxProfile.DotProofProfile = importedMx.DotProofProfile;
            _mxProfile.InUse = importedMx.InUse;
            _mxProfile.ICCCharacterizationProfile = importedMx.ICCCharacterizationProfile;


            _iccProfile.InputProfile = importedIcc.InputProfile;
            _iccProfile.UseEmbeddedICC = importedIcc.UseEmbeddedICC;
            _iccProfile.OutputProfile = importedIcc.OutputProfile;
            _iccProfile.RenderingIntent = importedIcc.RenderingIntent;
            _iccProfile.InUse = importedIcc.InUse;
            _iccProfile.Engine = importedIcc.Engine;

            _mxnProfile.ContoneProfile = importedMxn.ContoneProfile;
            _mxnProfile.DotProofProfile = importedMxn.DotProofProfile;
            _mxnProfile.InUse = importedMxn.InUse;
            _mxnProfile.IsUseNextGenProfiles = importedMxn.IsUseNextGenProfiles;
            _mxnProfile.LastChangeDate = importedMxn.LastChangeDate;
            _mxnProfile.ICCCharacterizationProfile = importedMxn.ICCCharacterizationProfile;
            _mxnProfile.OutputProfile = importedMxn.OutputProfile;

            // make sure we have one used color processing
            // even if the existing detail has no color processing info set in
            if (!_mxProfile.InUse && !_iccProfile.InUse && !_mxnProfile.InUse)
            {
                // Guards against a stored detail that leaves every flag false after the copy, so
                // UsedProfile keeps returning a profile.
                _mxProfile.InUse = true;
            }

            // The ID is stored only after every field has been copied. Any earlier return leaves
            // the old ID, so a later call with the same ID is not skipped by the unchanged-ID
            // check.
            StandardDetailID = standardDetailID;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Produces a fresh ColorProcessStandard for the ID and returns success only when one was
        /// built. It also fills in the ISO norm version from the parent standard's proof-control
        /// files.
        /// </summary>
        private IQuarorioResult MakeColorProcessFromStandardDetail(IColorProcessRequest colorProcessRequest, Guid standardDetailId, Standard importedStandard, out IColorProcessStandard colorProcessStandard)
        {
            colorProcessStandard = null;
            StandardDetail foundStandardDetail = null;

            //search in extracted imported profisle
            if (importedStandard != null)
            {
                // A detail found in the supplied custom standard takes precedence over one
                // available through the request.
                foundStandardDetail = importedStandard.GetDetail(standardDetailId);
                if (foundStandardDetail != null)
                {
                    colorProcessStandard = BuildFromStandardDetail(foundStandardDetail);
                }
            }

            //search in lake
            if (colorProcessStandard == null)
            {
                // Also reached when customStandard contains the ID but building from it produced
                // nothing; the request is then asked for the same ID.
                foundStandardDetail = colorProcessRequest.GetStandardDetail(standardDetailId);
                if (foundStandardDetail != null)
                {
                    colorProcessStandard = BuildFromStandardDetail(foundStandardDetail);
                }
            }

            if (colorProcessStandard != null && foundStandardDetail != null)
            {
                Standard standard = foundStandardDetail.ParentStandard;
                if (standard != null)
                {
                    try
                    {
                        // Loads each proof-control file in turn, and the first one with a
                        // non-empty Standard/IsoNormVersion node sets the version and ends the
                        // loop. If no file has the node, the version stays at the None value set
                        // by the default constructor.
                        foreach (StandardProofControl proofControl in standard.StdProofControl.Values)
                        {
                            System.Xml.XmlDocument standardDocument = new System.Xml.XmlDocument();
                            standardDocument.Load(proofControl.FilePathName);
                            System.Xml.XmlNode isoNormVersionNode = standardDocument.SelectSingleNode("Standard/IsoNormVersion");
                            if (isoNormVersionNode != null && !string.IsNullOrEmpty(isoNormVersionNode.InnerText))
                            {
                                colorProcessStandard.ISONormVersion = ISONormVersionConvert.ToEnum(isoNormVersionNode.InnerText);
                                break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A missing or malformed file is logged and ends the search, but the
                        // detail still counts as found, so the overall result stays successful.
                        Logging.LogException(e);
                    }
                }
            }

            // Null here means the ID was found in neither source.
            if (colorProcessStandard == null)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Maps a stored StandardDetail onto a new instance. A non-empty MXN string marks an
        /// OpenColor standard with only the mxn profile active. Otherwise the MX, ICC and
        /// MXNProfile XML are parsed into a Profile-type standard.
        /// </summary>
        private IColorProcessStandard BuildFromStandardDetail(StandardDetail foundStandardDetail)
        {
            ColorProcessStandard colorProcessStandard = new ColorProcessStandard();

            colorProcessStandard.StandardDetailID = foundStandardDetail.ID;
            colorProcessStandard.StandardName = foundStandardDetail.ParentStandard.Name;
            colorProcessStandard.StandardVersion = foundStandardDetail.Version;

            IMX mxProfile = colorProcessStandard.MxProfile;
            IICC iccProfile = colorProcessStandard.ICCProfile;
            IMXN mxnProfile = colorProcessStandard.MxnProfile;

            // for open color standards
            if (!String.IsNullOrEmpty(foundStandardDetail.MXN))
            {
                // LoadXml throws on malformed MXN content, and this method does not catch that
                // exception.
                System.Xml.XmlDocument foundStandardDetailMXNDoc = new System.Xml.XmlDocument();
                foundStandardDetailMXNDoc.LoadXml(foundStandardDetail.MXN);
                System.Xml.XmlNode useDotProofProjectNode = foundStandardDetailMXNDoc.SelectSingleNode("//UseDotProofProject");
                bool useDotProofProject;
                bool.TryParse(useDotProofProjectNode?.InnerText, out useDotProofProject);

                // OpenColor details take no profile paths from the detail here; they only switch
                // the active profile to mxn.
                colorProcessStandard.TypeOfStandardDefinition = StandardType.OpenColor;

                mxProfile.InUse = false;
                iccProfile.InUse = false;
                mxnProfile.InUse = true;
            }
            // for profile based standards and ecg
            else
            {
                colorProcessStandard.TypeOfStandardDefinition = StandardType.Profile;
                // The ICC XML is parsed into a separate object first, so its input path can be
                // inspected before anything is written to the real icc profile.
                mxProfile.SetXml(foundStandardDetail.MX);
                IccProfiles iccClone = new IccProfiles();
                iccClone.SetXml(foundStandardDetail.ICC);

                // An icc input path ending in .mxn, compared case-insensitively (for example
                // "Paper.MXN"), is moved into the mxn profile as its contone path together with
                // the output path and InUse flag. The icc profile keeps its defaults and
                // MXNProfile is not read.
                if (!string.IsNullOrEmpty(iccClone.InputProfile) && iccClone.InputProfile.ToLowerInvariant().EndsWith(".mxn"))
                {
                    mxnProfile.InUse = iccClone.InUse;
                    mxnProfile.ContoneProfile = iccClone.InputProfile;
                    mxnProfile.OutputProfile = iccClone.OutputProfile;
                }
                else
                {
                    iccProfile.SetXml(foundStandardDetail.ICC);
                    mxnProfile.SetXml(foundStandardDetail.MXNProfile);
                }
            }

            // Setting TypeOfProfile calls SetTypeOfProfile, which calls Clear on the two inactive
            // profiles and sets InUse on the chosen one. The result is a single active profile
            // selected by the mx, icc, mxn priority.
            if (mxProfile.InUse)
            {
                colorProcessStandard.TypeOfProfile = ProfileType.MxProfile;
            }
            else if (iccProfile.InUse)
            {
                colorProcessStandard.TypeOfProfile = ProfileType.ICCProfile;
            }
            else if (mxnProfile.InUse)
            {
                colorProcessStandard.TypeOfProfile = ProfileType.MxnProfile;
            }
            else // all settings are disabled, try to guess one
            {
                // for the time being default to mx
                colorProcessStandard.TypeOfProfile = ProfileType.MxProfile;
                // SetTypeOfProfile has already set this flag; the assignment restates it.
                mxProfile.InUse = true;
            }

            // The detail's ProofStyle becomes the proof type that SetStandardDetailInternal may
            // copy when the current one is not supported.
            colorProcessStandard.ProofType = foundStandardDetail.ProofStyle;

            return colorProcessStandard;
        }

        /// <summary>
        /// Returns true when the current _proofType needs a profile path that the imported active
        /// profile lacks. Only one of mx or mxn is examined, with mx taking priority.
        /// </summary>
        private bool CurentProofOutputNotSupported(IMX mxProfile, IMXN mxnProfile)
        {
            bool res = false;
            bool mxInUse = false;
            bool mxnInUse = false;

            // With neither profile given there is nothing to check, so the current proof type
            // counts as supported.
            if (mxProfile == null && mxnProfile == null)
            {
                return res;
            }

            // This is else-if, so an in-use mxn is ignored whenever mx is in use.
            if (mxProfile != null && mxProfile.InUse)
            {
                mxInUse = true;
            }
            else if (mxnProfile != null && mxnProfile.InUse)
            {
                mxnInUse = true;
            }

            switch (_proofType)
            {
                case 0:
                    // Proof type 0 needs a dot-proof path. For example, an mx in use with an empty
                    // DotProofProfile yields true. && binds tighter than ||, so each side tests
                    // one profile.
                    if (mxInUse && string.IsNullOrEmpty(mxProfile.DotProofProfile) || (mxnInUse && string.IsNullOrEmpty(mxnProfile.DotProofProfile)))
                    {
                        res = true;
                    }
                    break;
                case 1:
                    // Proof type 1 needs a contone path on the active profile.
                    if (mxInUse && string.IsNullOrEmpty(mxProfile.ContoneProfile) || mxnInUse && string.IsNullOrEmpty(mxnProfile.ContoneProfile))
                    {
                        res = true;
                    }
                    break;
                // Proof type 2 requires no path, so it always counts as supported, and so does any
                // value not listed here.
                case 2:
                    break;
            }

            return res;
        }

        /// <summary>
        /// Used by the MX XML setter. It copies the mx fields, and an in-use result clears the icc
        /// and mxn profiles through SetTypeOfProfile.
        /// </summary>
        private void SetMX(IMX mx)
        {
            if (mx == null)
            {
                return;
            }

            _mxProfile.ContoneProfile = mx.ContoneProfile;
            _mxProfile.DotProofProfile = mx.DotProofProfile;
            _mxProfile.ICCCharacterizationProfile = mx.ICCCharacterizationProfile;
            _mxProfile.InUse = mx.InUse;

            if (_mxProfile.InUse)
            {
                SetTypeOfProfile(ProfileType.MxProfile);
            }
        }

        /// <summary>
        /// Used by the ICC XML setter. An icc entry whose input path ends in .mxn is stored in the
        /// mxn profile instead, matching the mapping in BuildFromStandardDetail.
        /// </summary>
        private void SetICC(IICC icc)
        {
            if (icc == null)
            {
                return;
            }

            // Only the contone, output and InUse values move to mxn; engine, rendering intent and
            // embedded-ICC settings are dropped for this case.
            if (!string.IsNullOrEmpty(icc.InputProfile) && icc.InputProfile.ToLowerInvariant().EndsWith(".mxn"))
            {
                _mxnProfile.ContoneProfile = icc.InputProfile;
                _mxnProfile.OutputProfile = icc.OutputProfile;
                _mxnProfile.InUse = icc.InUse;

                if (_mxnProfile.InUse)
                {
                    SetTypeOfProfile(ProfileType.MxnProfile);
                    // An mxn profile reached through an .mxn icc input still needs its standard
                    // type derived, exactly as in SetMXN.
                    CheckAndSetTypeOfStandardForBackwardCompatibilityAndMxnProfileObject();
                }
            }
            else
            {
                _iccProfile.Engine = icc.Engine;
                _iccProfile.InputProfile = icc.InputProfile;
                _iccProfile.InUse = icc.InUse;
                _iccProfile.OutputProfile = icc.OutputProfile;
                _iccProfile.RenderingIntent = icc.RenderingIntent;
                _iccProfile.UseEmbeddedICC = icc.UseEmbeddedICC;

                if (_iccProfile.InUse)
                {
                    SetTypeOfProfile(ProfileType.ICCProfile);
                }
            }
        }

        /// <summary>
        /// Used by the MXN XML setter. It copies all mxn fields, and if the profile is in use it
        /// clears the other two and derives the standard type.
        /// </summary>
        private void SetMXN(IMXN mxn)
        {
            if (mxn == null)
            {
                return;
            }

            _mxnProfile.ContoneProfile = mxn.ContoneProfile;
            _mxnProfile.DotProofProfile = mxn.DotProofProfile;
            _mxnProfile.ICCCharacterizationProfile = mxn.ICCCharacterizationProfile;
            _mxnProfile.OutputProfile = mxn.OutputProfile;
            _mxnProfile.LastChangeDate = mxn.LastChangeDate;
            _mxnProfile.InUse = mxn.InUse;
            _mxnProfile.IsUseNextGenProfiles = mxn.IsUseNextGenProfiles;

            if (_mxnProfile.InUse)
            {
                SetTypeOfProfile(ProfileType.MxnProfile);
                CheckAndSetTypeOfStandardForBackwardCompatibilityAndMxnProfileObject();
            }
        }

        /// <summary>
        /// Makes the given type the active profile by calling Clear on the other two and setting
        /// its InUse flag. A ProfileType value outside these three cases changes nothing, and any
        /// exception is logged rather than thrown.
        /// </summary>
        private void SetTypeOfProfile(ProfileType profileType)
        {
            try
            {
                switch (profileType)
                {
                    case ProfileType.MxProfile:
                        _iccProfile.Clear();
                        _mxnProfile.Clear();
                        _mxProfile.InUse = true;
                        break;
                    case ProfileType.ICCProfile:
                        _mxProfile.Clear();
                        _mxnProfile.Clear();
                        _iccProfile.InUse = true;
                        break;
                    case ProfileType.MxnProfile:
                        _mxProfile.Clear();
                        _iccProfile.Clear();
                        _mxnProfile.InUse = true;
                        break;
                }
            }
            catch (Exception exc)
            {
                Logging.LogException(exc);
            }
        }

        /// <summary>
        /// Falls back to the == operator, so equality is by field values and not by reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == (object)this) return true;
            if (obj is ColorProcessStandard && this == (ColorProcessStandard)obj) return true;

            return false;
        }

        /// <summary>
        /// == requires equal StandardDetailID values, so equal instances always produce the same
        /// hash even though the other compared fields are left out.
        /// </summary>
        public override int GetHashCode()
        {
            return _standardDetailID.GetHashCode();
        }

        /// <summary>
        /// Returns 0 for instances that are equal under == and 1 for anything else, including null
        /// or another type, so it detects equality but gives no ordering.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (obj is ColorProcessStandard && this == (ColorProcessStandard)obj)
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Otherwise the listed fields must match,
        /// including LastChangeDate; icc Engine, mxn OutputProfile, StandardVersion, ISONormVersion
        /// and TypeOfStandardDefinition are not compared.
        /// </summary>
        public static bool operator ==(ColorProcessStandard colorProcessStandard1, ColorProcessStandard colorProcessStandard2)
        {
            if (ReferenceEquals(colorProcessStandard1, null) && ReferenceEquals(colorProcessStandard2, null)) return true;
            if (!ReferenceEquals(colorProcessStandard1, null) && !ReferenceEquals(colorProcessStandard2, null))
            {
                IMX mx1 = colorProcessStandard1.MxProfile;
                IICC icc1 = colorProcessStandard1.ICCProfile;
                IMXN mxn1 = colorProcessStandard1.MxnProfile;
                IMX mx2 = colorProcessStandard2.MxProfile;
                IICC icc2 = colorProcessStandard2.ICCProfile;
                IMXN mxn2 = colorProcessStandard2.MxnProfile;

                // If either instance has a null profile, the two are reported as unequal even when
                // both lack the same profile.
                if (icc1 != null && icc2 != null && mx1 != null && mx2 != null && mxn1 != null && mxn2 != null)
                {
                    if (icc1.InputProfile == icc2.InputProfile && icc1.InUse == icc2.InUse &&
                    icc1.OutputProfile == icc2.OutputProfile && icc1.RenderingIntent == icc2.RenderingIntent &&
                    icc1.UseEmbeddedICC == icc2.UseEmbeddedICC && mx1.ContoneProfile == mx2.ContoneProfile &&
                    mx1.DotProofProfile == mx2.DotProofProfile && mx1.ICCCharacterizationProfile == mx2.ICCCharacterizationProfile &&
                    mx1.InUse == mx2.InUse && mxn1.ContoneProfile == mxn2.ContoneProfile && mxn1.DotProofProfile == mxn2.DotProofProfile &&
                    mxn1.ICCCharacterizationProfile == mxn2.ICCCharacterizationProfile && mxn1.LastChangeDate == mxn2.LastChangeDate &&
                    mxn1.InUse == mxn2.InUse && mxn1.IsUseNextGenProfiles == mxn2.IsUseNextGenProfiles &&
                    colorProcessStandard1.ProofType == colorProcessStandard2.ProofType && colorProcessStandard1.StandardDetailID == colorProcessStandard2.StandardDetailID &&
                    colorProcessStandard1.StandardName == colorProcessStandard2.StandardName)
                    {
                        return true;
                    }
                    return false;
                }

                return false;
            }
            return false;
        }

        public static bool operator !=(ColorProcessStandard colorProcessStandard1, ColorProcessStandard colorProcessStandard2)
        {
            return !(colorProcessStandard1 == colorProcessStandard2);
        }

        #endregion

        #region XML Serialization

        /// <summary>
        /// The get side wraps the live profile for writing. On reading, the setter receives the
        /// wrapped Node and goes through SetMX, so XmlSerializer never replaces the profile object
        /// itself.
        /// </summary>
        [XmlElement("MX")]
        public InterfaceSerializer<IMX> MxSerialize
        {
            get
            {
                return new InterfaceSerializer<IMX>(_mxProfile);
            }
            set
            {
                // Each in-use profile read here clears the other two. When the elements arrive in
                // the written order MX, ICC, MXN, the last in-use one read ends up active.
                SetMX(value.Node);
            }
        }

        [XmlElement("ICC")]
        public InterfaceSerializer<IICC> IccSerialize
        {
            get
            {
                return new InterfaceSerializer<IICC>(_iccProfile);
            }
            set
            {
                SetICC(value.Node);
            }
        }

        [XmlElement("MXN")]
        public InterfaceSerializer<IMXN> MxnSerialize
        {
            get
            {
                return new InterfaceSerializer<IMXN>(_mxnProfile);
            }
            set
            {
                SetMXN(value.Node);
            }
        }

        #endregion

        #region Backward Compatibility

        /// <summary>
        /// Fills in the standard type for in-use mxn data whose type is still Profile. OpenColor is
        /// chosen when a standard ID is set and the mxn paths are empty or lie under the reserved
        /// folder; otherwise the type stays Profile. The result depends on _standardDetailID
        /// already being set when the mxn data is applied; with an empty ID it stays Profile.
        /// </summary>
        private void CheckAndSetTypeOfStandardForBackwardCompatibilityAndMxnProfileObject()
        {
            if (IsTypeOfStandardDefinitionSameAsDefault())
            {
                if (MxnProfileObjectIsFromOpenColorUseCase())
                {
                    _typeOfStandardDefinition = StandardType.OpenColor;
                }
                else
                {
                    _typeOfStandardDefinition = StandardType.Profile;
                }
            }
        }

        /// <summary>
        /// Example: with a non-empty standard ID and a ContoneProfile such as
        /// "...\QUARORIO_JobContainer\a.mxn", this returns true. The same path with Guid.Empty
        /// returns false.
        /// </summary>
        private bool MxnProfileObjectIsFromOpenColorUseCase()
        {
            bool result = false;
            if (IsAnyStandardUsed())
            {
                if (DoesMxnProfileObjectContainNoProfilePath(_mxnProfile) ||
                    DoesProfilePathContainsDirectoryOfOpenColorProfiles(_mxnProfile.ContoneProfile) ||
                    DoesProfilePathContainsDirectoryOfOpenColorProfiles(_mxnProfile.DotProofProfile))
                {
                    result = true;
                }
            }
            return result;
        }

        private bool IsAnyStandardUsed()
        {
            return _standardDetailID != Guid.Empty;
        }

        private bool IsTypeOfStandardDefinitionSameAsDefault()
        {
            return _typeOfStandardDefinition == StandardType.Profile;
        }

        /// <summary>
        /// True only when both paths are null or empty. OpenColor details built by
        /// BuildFromStandardDetail leave these paths unset, which is why empty paths count as
        /// OpenColor.
        /// </summary>
        private static bool DoesMxnProfileObjectContainNoProfilePath(IMXN mxnProfile)
        {
            return string.IsNullOrEmpty(mxnProfile.ContoneProfile) && string.IsNullOrEmpty(mxnProfile.DotProofProfile);
        }

        /// <summary>
        /// Uses string.Contains, which is an ordinal, case-sensitive match, so the folder name must
        /// appear exactly as in the constant. A null path returns false.
        /// </summary>
        private static bool DoesProfilePathContainsDirectoryOfOpenColorProfiles(string profilePath)
        {
            return profilePath != null && profilePath.Contains(OpenColorProfilesReservedFolderName);
        }

        #endregion
    }
}
