/*
 * Holds the contone, dot-proof, ICC characterization and output profile paths for a proofing
 * setup, along with stored checksums and a measure mode, and checks them against the profile files
 * on disk. The path, checksum, measure mode and date setters raise ParamsChangedEvent when their
 * value changes. SetXml and the VariablePathString wrappers write fields directly and raise
 * nothing. Validate chains the existence, type and licence checks. The checksum, print mode, media
 * and printer family checks are separate calls that take the active calibrations, printer types
 * and media. Each file check asks WrapperFactorySingleton for a fresh profile info object, and the
 * color space methods fill nullable fields exposed by the getters at the end.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.CaliContainers;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.CPTypes.ColorProcessing
{
    /// <summary>
    /// Represent properties of MXN profiles and MXD profiles
    /// </summary>
    [QUARORIOXmlSerializable(NodeName = "MXNProfile")]
    [XmlRoot("MXNProfile")]
    public class MxnProperties : IValidate, IMxnProperties, IMXN, IProfileBase
    {
        #region members

        /// <summary>
        /// Marks whether this profile set is active. GetXml returns an empty string while it is
        /// false, and MxnExist passes whatever the paths hold while it is false.
        /// </summary>
        bool _inUse = false;
        /// <summary>
        /// Plain flag with no change event. Its property carries XmlIgnore and no QUARORIO
        /// attribute.
        /// </summary>
        private bool _isUseNextGenProfiles;
        /// <summary>
        /// Nothing in this class assigns it after this initializer, so ProfileType reports
        /// MxnProfile for every instance.
        /// </summary>
        private ProfileType _profileType = ProfileType.MxnProfile;

        /// <summary>
        /// The four paths start as empty strings. Most checks below treat a null or empty path as
        /// no profile and pass rather than fail.
        /// </summary>
        string _contoneProfile = string.Empty;
        string _dotProofProfile = string.Empty;
        string _iccCharacterizationProfile = string.Empty;
        string _outputProfile = string.Empty;

        /// <summary>
        /// Stored checksums that ContoneChecksumCheck and DotProofChecksumCheck compare with the
        /// file's current checksum. GetChecksum refreshes them and writes 0 for an empty path.
        /// </summary>
        uint _checkSumDotProof = 0;
        uint _checkSumContone = 0;

        /// <summary>
        /// Starts at DateTime.MinValue. The setter raises the event only on a real change.
        /// </summary>
        DateTime _lastChangeDate = DateTime.MinValue;
		/// <summary>
		/// When true, IccCharacterizationEmpty reports failure for an empty ICC characterization
		/// path, which makes Validate return false.
		/// </summary>
		bool _mustHaveIccChar = false;

		/// <summary>
		/// Holds the enum's default value until GetMxnMeasureMode or the setter assigns it.
		/// </summary>
		private StandardProofControlFilter _mxnMeasureMode;

        #endregion

        #region constructors

        /// <summary>
        /// Leaves InUse false, so GetXml returns an empty string until SetXml succeeds or InUse is
        /// set.
        /// </summary>
        public MxnProperties()
		{
        }

        /// <summary>
        /// Constructor with inputXml
        /// </summary>
        /// <param name="inputXml"></param>
        public MxnProperties(string inputXml)
        {
            // The result of SetXml is discarded here, so a failed fill does not stop construction.
            // Only InUse then shows whether the input was read.
            this.SetXml(inputXml);
        }
        #endregion
        #region events

        /// <summary>
        /// Declared as a public delegate field rather than an event. Outside code can therefore
        /// assign it with = and replace every subscriber, or invoke it directly.
        /// </summary>
        [XmlIgnore]
        public EventHandler<EventArgsEx> ParamsChangedEvent;

        #endregion

        #region properties
        [XmlIgnore]
        public bool InUse
        {
            get { return _inUse; }
            set
            {
                // Setting the same value is a no-op, so repeated assignments raise nothing.
                if (_inUse == value)
                    return;

                _inUse = value;
                // Only the change to true notifies listeners; switching InUse off is silent.
                if (_inUse)
                {
                    ParamsChanged();
                }
            }
        }

        /// <summary>
        /// Has no change event, so toggling it never raises ParamsChangedEvent.
        /// </summary>
        [XmlIgnore]
        public bool IsUseNextGenProfiles
        {
            get { return _isUseNextGenProfiles; }

            set { _isUseNextGenProfiles = value; }
        }

        [XmlIgnore]
        public ProfileType ProfileType
        {
            get { return _profileType; }
        }
        #endregion

        #region methods

        /// <summary>
        /// Goes through the property setters, so each path that was not already empty raises
        /// ParamsChangedEvent once. InUse going to false raises nothing. The output path,
        /// checksums, measure mode and date keep their values.
        /// </summary>
        public void Clear()
        {
            ContoneProfile = String.Empty;
            DotProofProfile = String.Empty;
            ICCCharacterizationProfile = String.Empty;
            InUse = false;
        }

        /// <summary>
        /// Null or empty input counts as success and marks the profile unused, which matches what
        /// GetXml produces for an unused profile. A failed fill returns false with InUse false. Any
        /// fields FillObject set before failing are not reset here.
        /// </summary>
        public bool SetXml(string serXml)
        {
            if (string.IsNullOrEmpty(serXml))
            {
                _inUse = false;
                return true;
            }

            // InUse is written through the field, not the property, so loading raises no event
            // from the InUse flag itself.
            if (!QUARORIOXmlSerializableAttribute.FillObject(serXml, this))
            {
                _inUse = false;
                return false;
            }
            // Only a successful fill marks the profile as in use.
            _inUse = true;
            return true;
        }

        #endregion

        #region XmlSerializeProps

        /// <summary>
        /// XmlIgnore keeps XmlSerializer off this property. The QUARORIO serializer writes it under
        /// the Contone node, the same name XmlSerializer uses for ContoneProfileVariable.
        /// </summary>
        [XmlIgnore]
        [QUARORIOXmlSerializeProperty(NodeName = "Contone", Convert = true)]
        public string ContoneProfile
        {
            get { return _contoneProfile; }
            set
            {
                // The equality guard keeps a reassignment of the same path from raising
                // ParamsChangedEvent. String == is ordinal and case-sensitive, so 'A.icc' and
                // 'a.icc' count as different.
                if (_contoneProfile == value)
                    return;
                _contoneProfile = value;
                ParamsChanged();
            }
        }

        /// <summary>
        /// Same guarded setter pattern as ContoneProfile, stored under the DotProof node for the
        /// QUARORIO serializer.
        /// </summary>
        [XmlIgnore]
        [QUARORIOXmlSerializeProperty(NodeName = "DotProof", Convert = true)]
        public string DotProofProfile
        {
            get { return _dotProofProfile; }
            set
            {
                if (_dotProofProfile == value)
                    return;
                _dotProofProfile = value;
                ParamsChanged();
            }
        }

        /// <summary>
        /// Path checked by IccCharacterizationExist and IccCharacterizationCheckType. It may not be
        /// empty when MustHaveIccChar is true.
        /// </summary>
        [XmlIgnore]
        [QUARORIOXmlSerializeProperty(NodeName = "ICCCharacterization", Convert = true)]
        public string ICCCharacterizationProfile
        {
            get { return _iccCharacterizationProfile; }
            set
            {
                if (_iccCharacterizationProfile == value)
                    return;
                _iccCharacterizationProfile = value;
                ParamsChanged();
            }
        }

        /// <summary>
        /// Checksum recorded for the contone file. ContoneChecksumCheck compares it with the
        /// current file, and GetChecksum(true) overwrites it.
        /// </summary>
        [XmlIgnore]
        [QUARORIOXmlSerializeProperty(NodeName = "ContoneCheckSum", Convert = true)]
        public uint CheckSumContone
        {
            get { return _checkSumContone; }
            set
            {
                if (_checkSumContone == value)
                    return;
                _checkSumContone = value;
                ParamsChanged();
            }
        }

        /// <summary>
        /// Checksum recorded for the dot-proof file. DotProofChecksumCheck compares it with the
        /// current file, and GetChecksum(false) overwrites it.
        /// </summary>
        [XmlIgnore]
        [QUARORIOXmlSerializeProperty(NodeName = "DotProofCheckSum", Convert = true)]
        public uint CheckSumDotProof
        {
            get { return _checkSumDotProof; }
            set
            {
                if (_checkSumDotProof == value)
                    return;
                _checkSumDotProof = value;
                ParamsChanged();
            }
        }

        /// <summary>
        /// Filled by GetMxnMeasureMode from whichever profile path it reads. The equality guard
        /// keeps repeated loads of the same mode from raising the event.
        /// </summary>
        [XmlIgnore]
        [QUARORIOXmlSerializeProperty(NodeName = "MxnMeasureMode", Convert = true)]
        public StandardProofControlFilter MxnMeasureMode
        {
            get { return _mxnMeasureMode; }
            set
            {
                if (_mxnMeasureMode == value)
                    return;
                _mxnMeasureMode = value;
                ParamsChanged();
            }
        }

        /// <summary>
        /// The output path is stored and serialized, but no check in this class reads it.
        /// </summary>
        [XmlIgnore]
        [QUARORIOXmlSerializeProperty(NodeName = "Output", Convert = true)]
        public string OutputProfile
        {
            get { return _outputProfile; }
            set
            {
                if (_outputProfile == value)
                    return;
                _outputProfile = value;
                ParamsChanged();
            }
        }

		/// <summary>
		/// Unlike the properties above, this one has no XmlIgnore, so XmlSerializer includes it as
		/// an element.
		/// </summary>
		public DateTime LastChangeDate
		{
            get { return _lastChangeDate; }
            set
            {
                if (_lastChangeDate == value)
                    return;
                _lastChangeDate = value;
                ParamsChanged();
            }
        }

        /// <summary>
        /// XmlSerializer reads and writes the Contone node through this wrapper, while the QUARORIO
        /// serializer uses ContoneProfile under the same node name. Both share _contoneProfile. The
        /// setter writes the field directly, so deserializing skips the equality check and raises
        /// no ParamsChangedEvent. The getter builds a new wrapper on every read, so changing the
        /// returned object does not change this profile.
        /// </summary>
        [XmlElement("Contone")]
        public VariablePathString ContoneProfileVariable
        {
            get
            {
                return new VariablePathString(_contoneProfile, true);
            }
            set
            {
                _contoneProfile = value.Path;
            }
        }

        /// <summary>
        /// Same pairing as ContoneProfileVariable, for the DotProof node and _dotProofProfile: a
        /// new wrapper on each read and a direct field write with no ParamsChangedEvent.
        /// </summary>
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

        /// <summary>
        /// Same pairing for the ICCCharacterization node and _iccCharacterizationProfile.
        /// </summary>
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
        /// Same pairing for the Output node and _outputProfile.
        /// </summary>
        [XmlElement("Output")]
        public VariablePathString OutputProfileVariable
        {
            get
            {
                return new VariablePathString(_outputProfile, true);
            }
            set
            {
                _outputProfile = value.Path;
            }
        }

        #endregion XmlSerializeProps

        #region IValidate Members

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure. MxnExist comes first, then
        /// the existence, type and licence of a non-empty contone path, then the same three for the
        /// dot-proof path, then the required-ICC rule and the ICC path's existence and type.
        /// Checksums, print modes, media and printer families are not part of Validate and need
        /// their own calls.
        /// </summary>
        public bool Validate()
        {
            // Example: InUse true with both contone and dot-proof empty fails here before any file
            // is touched.
            if (!MxnExist())
                return false;

            if (!string.IsNullOrEmpty(ContoneProfile))
            {
                //exist
                if (!ContoneExist())
                    return false;

                //check type
                if (!ContoneCheckType())
                    return false;

                //check licences
                if (!ContoneCheckLicences())
                    return false;
            }

            if (!string.IsNullOrEmpty(DotProofProfile))
            {
                //exist
                if (!DotProofExist())
                    return false;

                //check type
                if (!DotProofCheckType())
                    return false;

                //check licences
                if (!DotProofCheckLicences())
                    return false;
            }

            // IccCharacterizationEmpty returns true to mean failure: MustHaveIccChar is set and
            // the ICC path is empty.
            if (IccCharacterizationEmpty())
                return false;

            // The ICC characterization profile gets no licence check, only existence and type.
            if (!string.IsNullOrEmpty(ICCCharacterizationProfile))
            {
                //exist
                if (!IccCharacterizationExist())
                    return false;

                //check type
                if (!IccCharacterizationCheckType())
                    return false;
            }
            
            return true;
        }

        [XmlIgnore]
        public bool MustHaveIccChar
        {
            get { return _mustHaveIccChar; }
            set { _mustHaveIccChar = value; }
        }

        /// <summary>
        /// An unused profile always passes. An active one needs at least one of the contone or
        /// dot-proof paths; the ICC and output paths do not count.
        /// </summary>
        public bool MxnExist()
        {
            if (!InUse)
                return true;

            if (
                (string.IsNullOrEmpty(ContoneProfile)) &&
                (string.IsNullOrEmpty(DotProofProfile)))
                return false;

            return true;
        }

        public bool ContoneEmpty()
        {
            return string.IsNullOrEmpty(ContoneProfile);
        }

        /// <summary>
        /// An empty path passes, so this fails only for a non-empty path that File.Exists does not
        /// find. File.Exists also returns false for a directory or a path that cannot be accessed.
        /// </summary>
        public bool ContoneExist()
        {
            if (string.IsNullOrEmpty(ContoneProfile))
                return true;

            if (!File.Exists(ContoneProfile))
                return false;

            return true;
        }

        /// <summary>
        /// Reads the file's profile info and requires a valid MXN profile that is not flagged as
        /// MXD. DotProofCheckType requires the MXD flag instead, which separates the two slots.
        /// </summary>
        public bool ContoneCheckType()
        {
            if (string.IsNullOrEmpty(ContoneProfile))
                return true;

            // Every check builds its own info object and reads the file again; no result is kept
            // between calls.
            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(ContoneProfile))
                return false;

            // Licence checking is switched off on the info object before IsValid is read, the
            // opposite setting to ContoneCheckLicences.
            profileInfo.OutParams.MakeProfileLicCheck = false;
            if (!profileInfo.OutParams.IsValid)
                return false;

            if (profileInfo.OutParams.TypeOfProfile != ProfileType.MxnProfile)
               return false;

            if (!profileInfo.OutParams.IccInfo.IsMxn)
                return false;

            if (profileInfo.OutParams.IccInfo.IsMxd)
                return false;

            return true;
        }

        /// <summary>
        /// Reads the profile on a fresh info object and turns the licence check flag on. It then
        /// requires both IsValid and HasValidLic.
        /// </summary>
        public bool ContoneCheckLicences()
        {
            if (string.IsNullOrEmpty(ContoneProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(ContoneProfile))
                return false;

            profileInfo.OutParams.MakeProfileLicCheck = true;
            if (!profileInfo.OutParams.IsValid)
                return false;

            if (!profileInfo.OutParams.HasValidLic)
                return false;

            return true;
        }

        /// <summary>
        /// Compares the file's current checksum with the stored CheckSumContone. A file that cannot
        /// be read fails; an empty path passes.
        /// </summary>
        public bool ContoneChecksumCheck()
        {
            if (string.IsNullOrEmpty(ContoneProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(ContoneProfile))
                return false;

            return profileInfo.OutParams.GetChecksum() == CheckSumContone;
        }

        /// <summary>
        /// Considers activated calibrations only. For each one, it tests whether any binding pairs
        /// an active printer type and an active paper type that the profile lists with a print mode
        /// string the profile lists. If the inner test then finds none of that calibration's print
        /// modes in the profile, printModes receives the profile's print mode names and the method
        /// returns false. An unreadable path, invalid info, or a profile with an empty printer,
        /// media or print mode list returns true with an empty printModes.
        /// </summary>
        public bool ContonePrintModeCheck(IEnumerable<CaliContainer> caliContainers, IEnumerable<Guid> activePrinterTypes, IEnumerable<Guid> activeMedia, out string printModes)
        {
            printModes = string.Empty;
            if (string.IsNullOrEmpty(ContoneProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(ContoneProfile))
            {
                // A profile that cannot be read passes here, whereas ContonePrinterFamilyCheck
                // returns false in the same case.
                return true;
            }

            if (profileInfo.OutParams != null)
                if (profileInfo.OutParams.IsValid)
                    if (profileInfo.OutParams.IccInfo.Printers.Count > 0 && profileInfo.OutParams.IccInfo.Media.Count > 0 && profileInfo.OutParams.IccInfo.PrintModes.Count > 0)
                    {
                        // Calibrations whose ActivationStatus is not Activated are skipped.
                        foreach (var calibration in caliContainers.Where(c => c.ActivationStatus == ActivationStatus.Activated))
                        {
                            if (calibration.Bindings.Any(binding => activePrinterTypes.Contains(binding.PrinterType) && profileInfo.OutParams.IccInfo.Printers.ContainsKey(binding.PrinterType) &&
                                                                  activeMedia.Contains(binding.PaperType) && profileInfo.OutParams.IccInfo.Media.ContainsKey(binding.PaperType) &&
                                                                  profileInfo.OutParams.IccInfo.PrintModes.ContainsKey(binding.GetPrintModeString())))
                            {
                                if (!calibration.Bindings.Any(binding => profileInfo.OutParams.IccInfo.PrintModes.ContainsKey(binding.GetPrintModeString())))
                                {
                                    // Joins the dictionary values with comma separators. For
                                    // values 'A', 'B', 'C', the counter yields i = 0 and 1, both
                                    // below Count - 1 = 2, so the result is 'A, B, C' with no
                                    // trailing comma.
                                    var i = 0;
                                    foreach (var p in profileInfo.OutParams.IccInfo.PrintModes.Values)
                                        printModes += p + (i++ < (profileInfo.OutParams.IccInfo.PrintModes.Count - 1) ? ", " : "");

                                    return false;
                                }
                            }
                        }
                    }
            return true;
        }

        /// <summary>
        /// Same structure as ContonePrintModeCheck, but the inner test looks for a binding whose
        /// paper type is active and listed in the profile's Media. On failure, printMedia lists
        /// every media name the profile carries.
        /// </summary>
        public bool ContoneMediaCheck(IEnumerable<CaliContainer> caliContainers, IEnumerable<Guid> activePrinterTypes, IEnumerable<Guid> activeMedia, out string printMedia)
        {
            printMedia = string.Empty;
            if (string.IsNullOrEmpty(ContoneProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(ContoneProfile))
            {
                return true;
            }

            if (profileInfo.OutParams != null)
                if (profileInfo.OutParams.IsValid)
                    if (profileInfo.OutParams.IccInfo.Printers.Count > 0 && profileInfo.OutParams.IccInfo.Media.Count > 0 && profileInfo.OutParams.IccInfo.PrintModes.Count > 0)
                    {
                        foreach (var calibration in caliContainers.Where(c => c.ActivationStatus == ActivationStatus.Activated))
                        {
                            if (calibration.Bindings.Any(binding => activePrinterTypes.Contains(binding.PrinterType) && profileInfo.OutParams.IccInfo.Printers.ContainsKey(binding.PrinterType) &&
                                                                  activeMedia.Contains(binding.PaperType) && profileInfo.OutParams.IccInfo.Media.ContainsKey(binding.PaperType) &&
                                                                  profileInfo.OutParams.IccInfo.PrintModes.ContainsKey(binding.GetPrintModeString())))
                            {
                                if (!calibration.Bindings.Any(binding => activeMedia.Contains(binding.PaperType) && profileInfo.OutParams.IccInfo.Media.ContainsKey(binding.PaperType)))
                                {
                                    var i = 0; 
                                    foreach (var p in profileInfo.OutParams.IccInfo.Media.Values)
                                        printMedia += p + (i++ < (profileInfo.OutParams.IccInfo.Media.Count - 1) ? ", " : "");

                                    return false;
                                }
                            }
                        }
                    }
            return true;
        }

        /// <summary>
        /// Same structure again, with the inner test on active printer types listed in the
        /// profile's Printers. On failure, printerFamilies lists the profile's printer names.
        /// </summary>
        public bool ContonePrinterFamilyCheck(IEnumerable<CaliContainer> caliContainers, IEnumerable<Guid> activePrinterTypes, IEnumerable<Guid> activeMedia, out string printerFamilies)
        {
            printerFamilies = string.Empty;
            if (string.IsNullOrEmpty(ContoneProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(ContoneProfile))
            {
                // Unlike the print mode and media checks, a profile that cannot be read fails this
                // check.
                return false;
            }

            if (profileInfo.OutParams != null)
                if (profileInfo.OutParams.IsValid)
                    if (profileInfo.OutParams.IccInfo.Printers.Count > 0 && profileInfo.OutParams.IccInfo.Media.Count > 0 && profileInfo.OutParams.IccInfo.PrintModes.Count > 0)
                    {
                        foreach (var calibration in caliContainers.Where(c => c.ActivationStatus == ActivationStatus.Activated))
                        {
                            if (calibration.Bindings.Any(binding => activePrinterTypes.Contains(binding.PrinterType) && profileInfo.OutParams.IccInfo.Printers.ContainsKey(binding.PrinterType) &&
                                                                  activeMedia.Contains(binding.PaperType) && profileInfo.OutParams.IccInfo.Media.ContainsKey(binding.PaperType) &&
                                                                  profileInfo.OutParams.IccInfo.PrintModes.ContainsKey(binding.GetPrintModeString())))
                            {
                                if (!calibration.Bindings.Any(binding => activePrinterTypes.Contains(binding.PrinterType) && profileInfo.OutParams.IccInfo.Printers.ContainsKey(binding.PrinterType)))
                                {
                                    var i = 0; 
                                    foreach (var p in profileInfo.OutParams.IccInfo.Printers.Values)
                                        printerFamilies += p + (i++ < (profileInfo.OutParams.IccInfo.Printers.Count - 1) ? ", " : "");

                                    return false;
                                }
                            }
                        }
                    }

            return true;
        }

        /// <summary>
        /// Returns true when the dot-proof path is null or empty, the same test ContoneEmpty
        /// applies to the contone path.
        /// </summary>
        public bool DotProofEmpty()
        {
            if (string.IsNullOrEmpty(DotProofProfile))
                return true;

            return false;
        }

        /// <summary>
        /// An empty path passes; otherwise the file must exist on disk.
        /// </summary>
        public bool DotProofExist()
        {
            if (string.IsNullOrEmpty(DotProofProfile))
                return true;

            if (!File.Exists(DotProofProfile))
                return false;

            return true;
        }

        /// <summary>
        /// Requires a valid MXN profile that also carries the MXD flag, the reverse of
        /// ContoneCheckType's last test, so a contone file placed in this slot fails.
        /// </summary>
        public bool DotProofCheckType()
        {
            if (string.IsNullOrEmpty(DotProofProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(DotProofProfile))
                return false;

            profileInfo.OutParams.MakeProfileLicCheck = false;
            if (!profileInfo.OutParams.IsValid)
                return false;

            if (profileInfo.OutParams.TypeOfProfile != ProfileType.MxnProfile)
                return false;

            if (!profileInfo.OutParams.IccInfo.IsMxn)
                return false;

            if (!profileInfo.OutParams.IccInfo.IsMxd)
                return false;

            return true;
        }

        /// <summary>
        /// Turns the licence flag on; IsValid and HasValidLic must then both hold.
        /// </summary>
        public bool DotProofCheckLicences()
        {
            if (string.IsNullOrEmpty(DotProofProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(DotProofProfile))
                return false;

            profileInfo.OutParams.MakeProfileLicCheck = true;
            if (!profileInfo.OutParams.IsValid)
                return false;

            if (!profileInfo.OutParams.HasValidLic)
                return false;

            return true;
        }

        /// <summary>
        /// An empty path passes and an unreadable file fails. Otherwise the file checksum must
        /// equal CheckSumDotProof.
        /// </summary>
        public bool DotProofChecksumCheck()
        {
            if (string.IsNullOrEmpty(DotProofProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(DotProofProfile))
                return false;

            return profileInfo.OutParams.GetChecksum() == CheckSumDotProof;
        }

        /// <summary>
        /// Dot-proof counterpart of ContonePrintModeCheck, with the same matching rules over
        /// activated calibrations and the same comma-joined list on failure.
        /// </summary>
        public bool DotProofPrintModeCheck(IEnumerable<CaliContainer> caliContainers, IEnumerable<Guid> activePrinterTypes, IEnumerable<Guid> activeMedia, out string printModes)
        {
            printModes = string.Empty;
            if (string.IsNullOrEmpty(DotProofProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(DotProofProfile))
            {
                return true;
            }

            if (profileInfo.OutParams != null)
                if (profileInfo.OutParams.IsValid)
                    if (profileInfo.OutParams.IccInfo.Printers.Count > 0 && profileInfo.OutParams.IccInfo.Media.Count > 0 && profileInfo.OutParams.IccInfo.PrintModes.Count > 0)
                    {
                        foreach (var calibration in caliContainers.Where(c => c.ActivationStatus == ActivationStatus.Activated))
                        {
                            if (calibration.Bindings.Any(binding => activePrinterTypes.Contains(binding.PrinterType) && profileInfo.OutParams.IccInfo.Printers.ContainsKey(binding.PrinterType) &&
                                                                  activeMedia.Contains(binding.PaperType) && profileInfo.OutParams.IccInfo.Media.ContainsKey(binding.PaperType) &&
                                                                  profileInfo.OutParams.IccInfo.PrintModes.ContainsKey(binding.GetPrintModeString())))
                            {
                                if (!calibration.Bindings.Any(binding => profileInfo.OutParams.IccInfo.PrintModes.ContainsKey(binding.GetPrintModeString())))
                                {
                                    var i = 0;
                                    foreach (var p in profileInfo.OutParams.IccInfo.PrintModes.Values)
                                        printModes += p + (i++ < (profileInfo.OutParams.IccInfo.PrintModes.Count - 1) ? ", " : "");

                                    return false;
                                }
                            }
                        }
                    }
            return true;
        }

        /// <summary>
        /// Dot-proof counterpart of ContoneMediaCheck. The inner test sits directly under the outer
        /// if without braces, which gives the same control flow.
        /// </summary>
        public bool DotProofMediaCheck(IEnumerable<CaliContainer> caliContainers, IEnumerable<Guid> activePrinterTypes, IEnumerable<Guid> activeMedia, out string printMedia)
        {
            printMedia = string.Empty;
            if (string.IsNullOrEmpty(DotProofProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(DotProofProfile))
            {
                return true;
            }

            if (profileInfo.OutParams != null)
                if (profileInfo.OutParams.IsValid)
                    if (profileInfo.OutParams.IccInfo.Printers.Count > 0 && profileInfo.OutParams.IccInfo.Media.Count > 0 && profileInfo.OutParams.IccInfo.PrintModes.Count > 0)
                    {
                        foreach (var calibration in caliContainers.Where(c => c.ActivationStatus == ActivationStatus.Activated))
                        {
                            if (calibration.Bindings.Any(binding => activePrinterTypes.Contains(binding.PrinterType) && profileInfo.OutParams.IccInfo.Printers.ContainsKey(binding.PrinterType) &&
                                                                  activeMedia.Contains(binding.PaperType) && profileInfo.OutParams.IccInfo.Media.ContainsKey(binding.PaperType) &&
                                                                  profileInfo.OutParams.IccInfo.PrintModes.ContainsKey(binding.GetPrintModeString())))
                            
                                if (!calibration.Bindings.Any(binding => activeMedia.Contains(binding.PaperType) && profileInfo.OutParams.IccInfo.Media.ContainsKey(binding.PaperType)))
                                {
                                    var i = 0;
                                    foreach (var p in profileInfo.OutParams.IccInfo.Media.Values)
                                        printMedia += p + (i++ < (profileInfo.OutParams.IccInfo.Media.Count - 1) ? ", " : "");

                                    return false;
                                }                            
                        }
                    }
            return true;
        }

        /// <summary>
        /// Dot-proof counterpart of ContonePrinterFamilyCheck; an unreadable profile fails here as
        /// well.
        /// </summary>
        public bool DotProofPrinterFamilyCheck(IEnumerable<CaliContainer> caliContainers, IEnumerable<Guid> activePrinterTypes, IEnumerable<Guid> activeMedia, out string printerFamilies)
        {
            printerFamilies = string.Empty;
            if (string.IsNullOrEmpty(DotProofProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(DotProofProfile))
            {
                return false;
            }

            if (profileInfo.OutParams != null) 
                if (profileInfo.OutParams.IsValid)
                    if (profileInfo.OutParams.IccInfo.Printers.Count > 0 && profileInfo.OutParams.IccInfo.Media.Count > 0 && profileInfo.OutParams.IccInfo.PrintModes.Count > 0)
                    {
                        foreach (var calibration in caliContainers.Where(c => c.ActivationStatus == ActivationStatus.Activated))
                        {
                            if (calibration.Bindings.Any(binding => activePrinterTypes.Contains(binding.PrinterType) && profileInfo.OutParams.IccInfo.Printers.ContainsKey(binding.PrinterType) &&
                                                                  activeMedia.Contains(binding.PaperType) && profileInfo.OutParams.IccInfo.Media.ContainsKey(binding.PaperType) &&
                                                                  profileInfo.OutParams.IccInfo.PrintModes.ContainsKey(binding.GetPrintModeString())))
                                if (!calibration.Bindings.Any(binding => activePrinterTypes.Contains(binding.PrinterType) && profileInfo.OutParams.IccInfo.Printers.ContainsKey(binding.PrinterType)))
                                {
                                    var i = 0;
                                    foreach (var p in profileInfo.OutParams.IccInfo.Printers.Values)
                                        printerFamilies += p + (i++ < (profileInfo.OutParams.IccInfo.Printers.Count -1) ? ", " : "");

                                    return false;
                                }                            
                        }
                    }

            return true;
        }

        /// <summary>
        /// Despite its name, this acts as a rule. It returns true only when MustHaveIccChar is set
        /// and the ICC path is null or empty, and always returns false when MustHaveIccChar is
        /// false.
        /// </summary>
        public bool IccCharacterizationEmpty()
        {
			if (_mustHaveIccChar && string.IsNullOrEmpty(ICCCharacterizationProfile))
                return true;

            return false;
        }

        /// <summary>
        /// An empty path passes; otherwise File.Exists decides.
        /// </summary>
        public bool IccCharacterizationExist()
        {
            if (string.IsNullOrEmpty(ICCCharacterizationProfile))
                return true;

            if (!File.Exists(ICCCharacterizationProfile))
                return false;

            return true;
        }

        /// <summary>
        /// Requires a readable, valid profile whose type is ICCProfile. The MXN and MXD flags are
        /// not examined for this slot.
        /// </summary>
        public bool IccCharacterizationCheckType()
        {
            if (string.IsNullOrEmpty(ICCCharacterizationProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(ICCCharacterizationProfile))
                return false;

            profileInfo.OutParams.MakeProfileLicCheck = false;
            if (!profileInfo.OutParams.IsValid)
                return false;

            if (profileInfo.OutParams.TypeOfProfile != ProfileType.ICCProfile)
                return false;

            return true;
        }

        /// <summary>
        /// Clears both contone color space fields first, so both getters return null after an empty
        /// path or a failed read. On success, the input space comes from the profile and the output
        /// is fixed to CMYK.
        /// </summary>
        public bool GetContoneColorSpace()
        {
            m_contoneInputCS = null;
            m_contoneOutputCS = null;
            if (string.IsNullOrEmpty(ContoneProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(ContoneProfile))
                return false;

            m_contoneInputCS = profileInfo.OutParams.IccInfo.CS;
            m_contoneOutputCS = ColorSpace.csCMYK;
            return true;
        }

        /// <summary>
        /// Same pattern for the dot-proof fields: reset both to null, then take the input space
        /// from the file and fix the output to CMYK.
        /// </summary>
        public bool GetDotProofColorSpace()
        {
            m_dotproofInputCS = null;
            m_dotproofOutputCS = null;
            if (string.IsNullOrEmpty(DotProofProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(DotProofProfile))
                return false;

            m_dotproofInputCS = profileInfo.OutParams.IccInfo.CS;
            m_dotproofOutputCS = ColorSpace.csCMYK;
            return true;
        }

        /// <summary>
        /// Only one field here; CaracterizationCS is null after an empty path or a failed read.
        /// </summary>
        public bool GetIccCharacterizationColorSpace()
        {
            m_iccCaractCS = null;
            if (string.IsNullOrEmpty(ICCCharacterizationProfile))
                return true;

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(ICCCharacterizationProfile))
                return false;

            m_iccCaractCS = profileInfo.OutParams.IccInfo.CS;
            return true;
        }

        /// <summary>
        /// getContone picks the slot: true reads ContoneProfile into CheckSumContone, false reads
        /// DotProofProfile into CheckSumDotProof. Example: getContone false with an empty dot-proof
        /// path sets CheckSumDotProof to 0 and returns true. The setter raises ParamsChangedEvent
        /// only if the old value was not 0.
        /// </summary>
        public bool GetChecksum(bool getContone)
        {
            var path = getContone ? ContoneProfile : DotProofProfile;
            if (string.IsNullOrEmpty(path))
            {
                if (getContone)
                    CheckSumContone = 0;
                else
                    CheckSumDotProof = 0;

                return true;
            }

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            // A failed read leaves the stored checksum unchanged and returns false.
            if (!profileInfo.GetProfileInfo(path))
                return false;

            if (getContone)
                CheckSumContone = profileInfo.OutParams.GetChecksum();
            else
                CheckSumDotProof = profileInfo.OutParams.GetChecksum();

            return true;
        }

        /// <summary>
        /// retrive the mode of proof (double dot or normal thresholding) - Grayscale or TAC proof
        /// </summary>
        /// <returns></returns>
        public bool GetMxnMeasureMode()
        {
            // The contone path takes precedence; the dot-proof path is read only when contone is
            // empty. Example: with contone empty and dot-proof set, the measure mode comes from
            // the dot-proof file.
            var path = ContoneProfile;
            if (string.IsNullOrEmpty(path))
                path = DotProofProfile;

            if (string.IsNullOrEmpty(path))
            {
                // With no path at all, the mode becomes NotDefined and the call still succeeds.
                MxnMeasureMode = StandardProofControlFilter.NotDefined;

                return true;
            }

            var profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            if (!profileInfo.GetProfileInfo(path))
                return false;

            // A readable file whose type is not MxnProfile also yields NotDefined rather than a
            // failure.
            if (profileInfo.OutParams.TypeOfProfile == ProfileType.MxnProfile)
                MxnMeasureMode = profileInfo.OutParams.IccInfo.MeasuringMode;
            else 
                MxnMeasureMode = StandardProofControlFilter.NotDefined;

            return true;
        }

        /// <summary>
        /// Mirror of SetXml: an unused profile serializes to an empty string, which SetXml reads
        /// back as success with InUse false.
        /// </summary>
        public string GetXml()
        {
            if (!_inUse)
                return string.Empty;

            return QUARORIOXmlSerializableAttribute.GetXML(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Private method for params change call back
        /// </summary>
        void ParamsChanged()
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // test and the call cannot cause a NullReferenceException.
            var handler = ParamsChangedEvent;
            if (handler != null)
            {
                handler(this, EventArgsEx.Empty);
            }
        }
        
        #endregion

        #region ColorSpace helpers

        /// <summary>
        /// Filled only by the Get...ColorSpace methods above. These fields stay null until those
        /// methods run, and each run resets its own fields before reading.
        /// </summary>
        private ColorSpace? m_contoneInputCS;
        private ColorSpace? m_contoneOutputCS;
        private ColorSpace? m_dotproofInputCS;
        private ColorSpace? m_dotproofOutputCS;
        private ColorSpace? m_iccCaractCS;

        public ColorSpace? ContoneInputCS
        {
            get { return m_contoneInputCS; }
        }

        public ColorSpace? ContoneOutputCS
        {
            get { return m_contoneOutputCS; }
        }

        public ColorSpace? DotProofInputCS
        {
            get { return m_dotproofInputCS; }
        }

        public ColorSpace? DotProofOutputCS
        {
            get { return m_dotproofOutputCS; }
        }

        public ColorSpace? CaracterizationCS
        {
            get { return m_iccCaractCS; }
        }

        #endregion
    }
}
