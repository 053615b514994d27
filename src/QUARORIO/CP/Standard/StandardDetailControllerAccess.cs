/*
 * Wraps one StandardDetail for editing. It keeps a working copy of its version, decides read-only
 * state, and exposes the related calibration containers through a proxy over the system container
 * pool. It converts the detail's stored XML into MX, ICC and MXN property objects, where an ICC
 * input profile ending in .mxn is moved into the MXN side. Saving writes those objects back, saves
 * the related containers, adds or updates the detail in a Standard, and then applies the version
 * and, when the override is set, the creator. It can also find duplicate details in another
 * standard and redirect CGATS profile paths to identical files that existing standards already
 * use.
 */
using System;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;

namespace QUARORIO.CP.Standard
{
    [Log("Standard")]
    public class StandardDetailControllerAccess : global::BasicTools.TraceBase<StandardDetailControllerAccess>, QUARORIO.CP.Controller.IStandardDetailControllerAccess
    {
        //---protected field define---//
        protected QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        /// <summary>
        /// When true, details flagged IsQUARORIO become editable, and Save stamps the detail with
        /// the QUARORIO creator ID.
        /// </summary>
        public bool _overrideReadOnlyForQUARORIOStandards;
        /// <summary>
        /// May be null. IsReadOnly then reports true and no container proxy exists, but most other
        /// members still dereference it.
        /// </summary>
        protected StandardDetail _standardDetail;
        //--------------------------//

        //---private field define---//
        private string _version = string.Empty;
        /// <summary>
        /// Created only when a detail is given, so Save, HasMxcCaliSets and HasStandardDuplicate
        /// need a non-null detail.
        /// </summary>
        private CaliContainers.Interfaces.ICaliContainerCancelableCollection _relatedCaliContainers;
        //--------------------------//

        //---public constructor---//
        public StandardDetailControllerAccess(QUARORIO.CPTypes.System.ICPSystem system, StandardDetail detail, bool overrideReadOnlyForQUARORIOStandards = false)
        {
            _cpSystem = system;
            _standardDetail = detail;
            _overrideReadOnlyForQUARORIOStandards = overrideReadOnlyForQUARORIOStandards;

            // The version is copied once here; Version edits stay local until Save writes them
            // back to the detail.
            if (_standardDetail != null)
            {
                _version = _standardDetail.Version;
                _relatedCaliContainers = new CaliContainers.CaliContainerCancelableCollectionProxy(_cpSystem.SystemPools.CaliContainers, _standardDetail);
            }
        }
        //----------------------//

        //---internal functions---//
        internal virtual void Init()
        {
            // Gives an existing detail with no version the default "V1"; with a null detail the
            // version stays empty.
            if (_standardDetail != null&&string.IsNullOrEmpty(_version))
                _version = "V1";
        }

        internal Guid ID
        {
            get { return _standardDetail.ID; }
        }

        internal Guid ParentID
        {
            get
            {
                return _standardDetail.ParentID;
            }
        }
        //------------------------//

        //---public members---//
        public bool IsReadOnly
        {
            get
            {
                // Example: with IsQUARORIO true and the override false this is true; turning the
                // override on makes the same detail editable.
                return _standardDetail == null || (!_overrideReadOnlyForQUARORIOStandards && _standardDetail.IsQUARORIO);
            }
        }

        /// <summary>
        /// The base class always reports false; subclasses may override it.
        /// </summary>
        public virtual bool IsOpenColorStandardV1
        {
            get { return false; }
        }

        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                // Reading still works on a read-only detail; only changes are rejected, with an
                // ArgumentException.
                if (IsReadOnly)
                    throw new ArgumentException("Version change not allowed");

                _version = value;
            }
        }

        /// <summary>
        /// Exposes the same proxy object as an editable collection; it is null when there is no
        /// detail.
        /// </summary>
        public CaliContainers.Interfaces.ICaliContainerEditableCollection RelatedCaliContainers
        {
            get { return _relatedCaliContainers; }
        }
        //---------------------//

        internal MxnProperties CreateMxnProperties()
        {
            // When the stored ICC input profile ends in .mxn (any case), the MXN settings come
            // from that ICC entry, with the input profile used as contone profile. Otherwise they
            // are parsed from the detail's MXNProfile XML. CreateIccProperties blanks the ICC side
            // in the same case, so the profile appears only once.
            MxnProperties result = new MxnProperties();
            IccProperties iccProfiles = new IccProperties();
            iccProfiles.SetXml(_standardDetail.ICC);

            if (!string.IsNullOrEmpty(iccProfiles.InputProfile) &&
                iccProfiles.InputProfile.ToLowerInvariant().EndsWith(@".mxn"))
            {
                result.ContoneProfile = iccProfiles.InputProfile;
                result.OutputProfile = iccProfiles.OutputProfile;
                result.InUse = iccProfiles.InUse;
            }
            else
            {
                result.SetXml(_standardDetail.MXNProfile);
            }
            return result;
        }

        internal void Save(Standard standard, MxProperties mx, IccProperties icc, MxnProperties mxn)
        {
            // The XML must be written into the detail before the common Save, because that Save
            // adds or updates the detail in the standard.
            _standardDetail.ICC = icc.GetXml();
            _standardDetail.MX = mx.GetXml();
            _standardDetail.MXNProfile = mxn.GetXml();

            Save(standard);
        }

        internal virtual void Save(Standard standard)
        {
            // The related containers are saved before the detail is added to or updated in the
            // standard.
            _relatedCaliContainers.Save();
            if (standard.ContainsDetail(_standardDetail))
            {
                standard.UpdateDetail(_cpSystem.SystemPools.CaliContainers, _standardDetail);
            }
            else
            {
                standard.AddDetail(_cpSystem.SystemPools.CaliContainers, _standardDetail);
            }
            // The version and creator are set on the detail only after the add or update call.
            _standardDetail.Version = _version;

            if (_overrideReadOnlyForQUARORIOStandards)
            {
                _standardDetail.Creator = Standard.QUARORIOCreatorID;
            }
        }

        /// <summary>
        /// Reports a duplicate when a different detail of the given standard matches this detail's
        /// version and related container IDs. An unknown standard or an empty version always gives
        /// false.
        /// </summary>
        internal bool HasStandardDuplicate(Guid standardID)
        {
            var standardToCheck = _cpSystem.SystemPools.StdPool.GetStandard(standardID);

            if (standardToCheck != null)
            {
                if (string.IsNullOrEmpty(_version))
                    return false;

                foreach (var detail in standardToCheck.GetDetails())
                {
                    // Skipping the detail's own ID keeps a detail from counting as its own
                    // duplicate; the ID comparison needs a non-null detail.
                    if (detail.ID != ID && detail.Equals(_version, ((ICaliContainerCollection)_relatedCaliContainers).GetCaliContainers().ConvertAll<Guid>((CP.CaliContainers.CaliContainer c) => { return c.ID; })))
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        internal IccProperties CreateIccProperties()
        {
            // An .mxn input profile is represented by CreateMxnProperties instead, so an empty ICC
            // set is returned for it.
            var iccProfiles = new IccProperties(_standardDetail.ICC);
            if (!string.IsNullOrEmpty(iccProfiles.InputProfile) && iccProfiles.InputProfile.ToLowerInvariant().EndsWith(@".mxn"))
            {
                return new IccProperties();
            }
            return iccProfiles;
        }

        /// <summary>
        /// MustHaveIccChar is always derived from the detail's IsQUARORIO flag and replaces
        /// whatever the stored XML held.
        /// </summary>
        internal MxProperties CreateMxProperties()
        {
            MxProperties mx = new MxProperties();
            mx.SetXml(_standardDetail.MX);

            //QUARORIO Standard: only with characterization as measurement target supported
            mx.MustHaveIccChar = _standardDetail.IsQUARORIO;

            return mx;
        }

        /// <summary>
        /// handles MX eval: check for already existing identical CGATS files 
        /// 
        /// (needed because the file import works on the basis of CGATS file names whereas here the CGATS file path as such matters, potential issue/error source: creation/update of the MX file content (in the database)
        /// </summary>
        public void CheckExistingMx()
        {
            // These TraceIf checks only log; execution carries on and later dereferences would
            // still fail.
            TraceIf(_standardDetail == null, TraceLevels.Error, @"QUARORIOStandardSettingsDialog.CheckExistingMx: missing standard detail instance for standard settings dialog");

            Standard[] standards = _cpSystem.SystemPools.StdPool.Get();
            TraceIf(standards == null, TraceLevels.Error, @"QUARORIOStandardSettingsDialog.CheckExistingMx: failed to retrieve standards from standard pool");

            MxProperties mxProperties = null;
            try
            {
                mxProperties = new MxProperties(_standardDetail.MX);
            }
            catch (Exception e)
            {
                Trace(e, @"QUARORIOStandardSettingsDialog.CheckExistingMx: Exception while parsing MX properties Xml of given detail");
                throw e;
            }
            // These flags make only the first matching standard supply each path.
            bool foundSameContone = false;
            bool foundSameDotProof = false;
            TraceIf(mxProperties.ContoneProfile == null, TraceLevels.Error, @"QUARORIOStandardSettingsDialog.CheckExistingMx: contone profile name is null");
            TraceIf(mxProperties.DotProofProfile == null, TraceLevels.Error, @"QUARORIOStandardSettingsDialog.CheckExistingMx: dotproof profile name is null");
            // Only file names are compared, not folders. Example: new contone D:\import\a.txt with
            // checksum 42 and an existing E:\store\a.txt with checksum 42 replace the new path
            // with E:\store\a.txt.
            string newContoneName = GetFileNameSafe(mxProperties.ContoneProfile);
            string newDotProofName = GetFileNameSafe(mxProperties.DotProofProfile);

            // Every standard in the pool is scanned, but only its first detail is compared.
            foreach (Standard current in standards)
            {
                TraceIf(current == null, TraceLevels.Error, @"QUARORIOStandardSettingsDialog.CheckExistingMx: missing standard instance in standard list");
                TraceIf(current.GetFirstDetail() == null, TraceLevels.Error, @"QUARORIOStandardSettingsDialog.CheckExistingMx: missing standard detail instance in standard list");
                MxProperties currentMxProperties = null;
                try
                {
                    currentMxProperties = new MxProperties(current.GetFirstDetail().MX);
                }
                catch (Exception e)
                {
                    Trace(e, @"QUARORIOStandardSettingsDialog.CheckExistingMx: Exception while parsing MX properties Xml of current standard");
                    throw e;
                }
                TraceIf(currentMxProperties.ContoneProfile == null, TraceLevels.Error, @"QUARORIOStandardSettingsDialog.CheckExistingMx: contone profile name is null in current standard");
                TraceIf(currentMxProperties.DotProofProfile == null, TraceLevels.Error, @"QUARORIOStandardSettingsDialog.CheckExistingMx: dotproof profile name is null in current standard");

                // Contone
                if (currentMxProperties.CheckSumContone != 0 && currentMxProperties.CheckSumContone == mxProperties.CheckSumContone && GetFileNameSafe(currentMxProperties.ContoneProfile) == newContoneName && !foundSameContone)
                {
                    mxProperties.ContoneProfile = currentMxProperties.ContoneProfile;
                    foundSameContone = true;
                }
                // Dotproof
                if (currentMxProperties.CheckSumDotProof != 0 && currentMxProperties.CheckSumDotProof == mxProperties.CheckSumDotProof && GetFileNameSafe(currentMxProperties.DotProofProfile) == newDotProofName && !foundSameDotProof)
                {
                    mxProperties.DotProofProfile = currentMxProperties.DotProofProfile;
                    foundSameDotProof = true;
                }
            }

            string mxXml = string.Empty;
            try
            {
                mxXml = mxProperties.GetXml();
            }
            catch (Exception e)
            {
                Trace(e, @"QUARORIOStandardSettingsDialog.CheckExistingMx: Exception while creating new MX properties Xml");
                throw e;
            }

            //save modified MX CGATS file names
            _standardDetail.MX = mxXml;
        }

        /// <summary>
        /// Path.GetFileName returns null for a null path. Exceptions from invalid paths are traced
        /// and turned into an empty string, so the comparisons above never throw here.
        /// </summary>
        private string GetFileNameSafe(string fullPath)
        {
            try
            {
                return System.IO.Path.GetFileName(fullPath);
            }
            catch (Exception e)
            {
                Trace(e, @"GetFileNameSafe");
            }
            return string.Empty;
        }


        /// <summary>
        /// True as soon as any binding of any related container requires the Measured calibration
        /// type, resolved through the printer type pool; a binding with no resolved type does not
        /// count.
        /// </summary>
        public bool HasMxcCaliSets()
        {
            foreach (QUARORIO.CP.CaliContainers.CaliContainer c in _relatedCaliContainers.GetCaliContainers())
            {
                if (Array.Exists(c.Bindings, (QUARORIO.CP.CaliContainers.CaliContainer.Binding binding) =>
                    {
                        var calType = binding.GetRequiredCalibrationType(_cpSystem.SystemPools.PrinterTypePool);
                        return calType.HasValue && calType.Value == QUARORIO.CP.Printer.CaliType.Measured;
                    }))
                    return true;
            }
            return false;
        }
    }
}
