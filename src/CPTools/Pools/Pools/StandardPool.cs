/*
 * Holds the standards and their details in memory, loaded in full from the common database layer
 * and swapped in as a new dictionary under a lock, so Refresh replaces everything at once. Reads
 * take a snapshot list through All and then filter it: standards with an empty context id are the
 * system ones, the rest belong to a context and are listed only by the context methods, although
 * lookups by id reach both. Changes are written through the GUI database layer first and touch the
 * in-memory pool only when that write succeeds. Detail queries report failure through result
 * objects and fill their out values with defaults first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The standards of the database with their details, read through the database layer and kept
    /// by id. Standards with a context id came with a job (its context) and are listed by the
    /// context methods only; the others are the system's. Writes go to the database first.
    /// </summary>
    public class StandardPool : IStandardPool
    {
        /// <summary>
        /// Supplies the database layers, the calibration set pool used to build helper lists and
        /// copies, and the printer pool for the installed printer types.
        /// </summary>
        private readonly StandardPoolEnvironment _env;
        private readonly object _lock = new object();
        /// <summary>
        /// Standard id to standard; Load replaces the reference and the write methods change the
        /// contents, always under _lock.
        /// </summary>
        private Dictionary<Guid, Standard> _standards = new Dictionary<Guid, Standard>();

        public StandardPool(StandardPoolEnvironment env)
        {
            _env = env;
            // The pool is filled in the constructor, so it can be queried at once.
            Load();
        }

        #region Loading

        private void Load()
        {
            var standards = new Dictionary<Guid, Standard>();
            // A null result from the database gives an empty pool.
            foreach (Standard standard in _env.Db.DBCommon.GetStandards() ?? new Standard[0])
            {
                // the printer type and paper type indexes of a standard come from the bindings of
                // the calibration sets of its details
                standard.RefreshHelperLists(_env.CaliContainerPool);
                // When two standards share an id, the one read last is kept.
                standards[standard.ID] = standard;
            }

            // The dictionary is built outside the lock and only the swap is locked, so readers
            // never see a half-filled pool.
            lock (_lock)
            {
                _standards = standards;
            }
        }

        public void Refresh()
        {
            // Rebuilds the pool from the database, so every standard is read again and its helper
            // lists are rebuilt.
            Load();
        }

        private List<Standard> All
        {
            get
            {
                lock (_lock)
                {
                    // Returns a copy of the values so callers can filter without holding the lock;
                    // the Standard objects themselves are shared with the pool.
                    return _standards.Values.ToList();
                }
            }
        }

        private List<Standard> System
        {
            // System standards are those whose context id is empty.
            get { return All.Where(s => s.ContextID == Guid.Empty).ToList(); }
        }

        private List<Standard> Context
        {
            get { return All.Where(s => s.ContextID != Guid.Empty).ToList(); }
        }

        private IEnumerable<StandardDetail> AllDetails
        {
            // Details of system and context standards alike, taken from a fresh snapshot each time
            // it is enumerated.
            get { return All.SelectMany(s => s.GetDetails()); }
        }

        private IEnumerable<StandardDetail> ContextDetails
        {
            get { return Context.SelectMany(s => s.GetDetails()); }
        }

        /// <summary>
        /// Activation filter for IsPrinterTypeSupported: only activated details make a printer type
        /// count as supported.
        /// </summary>
        private static readonly List<ActivationStatus> s_activated = new List<ActivationStatus> { ActivationStatus.Activated };

        /// <summary>
        /// The printer types of the installed printers.
        /// </summary>
        private List<Guid> InstalledPrinterTypes
        {
            get
            {
                // Asked of the printer pool on every use; a null list means no installed printers,
                // and then every installed-printer query returns nothing.
                return (_env.PrinterPool.GetAllInstalledPrinters() ?? new List<QUARORIO.CP.Printer.PrinterBase>())
                    .Select(p => p.PrinterTypeID).Distinct().ToList();
            }
        }

        private bool IsSupportedByInstalledPrinters(Standard standard)
        {
            // True when at least one installed printer type has an activated detail of the
            // standard.
            return InstalledPrinterTypes.Any(t => standard.IsPrinterTypeSupported(t, s_activated));
        }

        private static GUIControlingElement ToElement(Standard standard)
        {
            return new GUIControlingElement { id = standard.ID, name = standard.Name, description = standard.Description };
        }

        /// <summary>
        /// A copy of the standard with all its details, or with the given details only. The copy
        /// keeps the ids of the standard and its details.
        /// </summary>
        private Standard Copy(Standard source, IEnumerable<Guid> restrictedDetailIds, bool exportedStandard)
        {
            if (source == null)
                return null;

            var copy = new Standard();
            // A null source, or an UpdateFrom that returns false, gives null rather than a partial
            // copy.
            return copy.UpdateFrom(source, _env.CaliContainerPool, restrictedDetailIds) ? copy : null;
        }

        #endregion

        #region creating/updating/deleting

        public bool RemoveStandardWithNoDetails()
        {
            // The database removes first; when it reports failure the pool keeps all its
            // standards.
            if (!_env.Db.DBGUI.RemoveStandardWithNoDetails())
                return false;

            lock (_lock)
            {
                // Ids are collected into a list before removing, since the dictionary cannot
                // change while it is being enumerated.
                foreach (Guid id in _standards.Values.Where(s => s.GetDetails().Length == 0).Select(s => s.ID).ToList())
                    _standards.Remove(id);
            }

            return true;
        }

        /// <summary>
        /// A new standard starts with one detail.
        /// </summary>
        public Standard CreateStandard()
        {
            // The new standard gets a fresh id and is neither written to the database nor added to
            // the pool until UpdateStandardPool.
            Standard standard = new Standard { ID = Guid.NewGuid() };
            standard.AddNewDetail(_env.CaliContainerPool);
            return standard;
        }

        /// <summary>
        /// A standard made by QUARORIO is written too: it takes the custom details duplicated from
        /// its own, and it comes back with an import or an update.
        /// </summary>
        public bool UpdateStandardPool(Standard newStandard)
        {
            if (newStandard == null)
                return false;

            // Nothing is cached when the database write fails.
            if (!_env.Db.DBGUI.SetStandard(newStandard))
                return false;

            // Helper lists are rebuilt before the standard replaces any cached one with the same
            // id, so lookups by printer type and paper type follow the new details.
            newStandard.RefreshHelperLists(_env.CaliContainerPool);
            lock (_lock)
            {
                _standards[newStandard.ID] = newStandard;
            }

            return true;
        }

        /// <summary>
        /// Writes a standard whose upload data (creator, account, installation version) was set
        /// for the upload.
        /// </summary>
        public bool UpdateStandardPoolForGalvaFen(Standard standard)
        {
            // Unlike UpdateStandardPool, the helper lists are not rebuilt here; the standard is
            // cached as the caller passed it.
            if (standard == null || !_env.Db.DBGUI.SetStandard(standard))
                return false;

            lock (_lock)
            {
                _standards[standard.ID] = standard;
            }

            return true;
        }

        public bool UpdateStandardDetail(StandardDetail standardDetail, bool updateCalibrations = true)
        {
            if (!_env.Db.DBGUI.SetStandardDetail(standardDetail, updateCalibrations))
                return false;

            // The cached parent is changed in place; when the parent is not in the pool, only the
            // database changes.
            Standard parent = GetStandard(standardDetail.ParentID);
            if (parent != null)
                parent.UpdateDetail(_env.CaliContainerPool, standardDetail);
            return true;
        }

        public bool RemoveStandardWithoutValidation(Guid selStandard, Guid selStandardDetail)
        {
            // The detail is removed from the database first; on failure the pool is left as it is.
            if (!_env.Db.DBGUI.RemoveStandardDetailWithoutValidation(selStandardDetail))
                return false;

            Standard standard = GetStandard(selStandard);
            if (standard != null)
            {
                standard.RemoveDetail(_env.CaliContainerPool, selStandardDetail);
                // A standard whose last detail is gone is dropped from the pool.
                if (standard.GetDetails().Length == 0)
                {
                    lock (_lock)
                    {
                        _standards.Remove(selStandard);
                    }
                }
            }

            return true;
        }

        #endregion

        #region finding/extracting

        public StandardDetail GetStandardDetail(Guid standardDetailID)
        {
            return GetDetail(standardDetailID);
        }

        public IEnumerable<Standard> GetStandardsForInstalledPrinters()
        {
            // System standards only, each checked against all installed printer types.
            return System.Where(IsSupportedByInstalledPrinters).ToList();
        }

        public GUIControlingElement[] GetStandardsForInstalledPrinters(Guid outputTypeID)
        {
            // An output type that no installed printer has gives an empty array before any
            // standard is checked.
            if (!InstalledPrinterTypes.Contains(outputTypeID))
                return new GUIControlingElement[0];

            return System.Where(s => s.IsPrinterTypeSupported(outputTypeID, s_activated)).Select(ToElement).ToArray();
        }

        /// <summary>
        /// The standards with an activated detail for the printer type and paper type of the
        /// calibration that uses its calibration set.
        /// </summary>
        public GUIControlingElement[] GetStandardsForCalibration(IColorProcessCalibration colorProcessCalibration)
        {
            // A standard qualifies when one of its activated details for the calibration's printer
            // type and paper type lists the calibration's calibration set.
            return System.Where(s => s.GetActivatedDetails(colorProcessCalibration.PrinterTypeID, colorProcessCalibration.PaperTypeID)
                                      .Any(d => d.CaliContainerIDs.Contains(colorProcessCalibration.CaliContainerID)))
                         .Select(ToElement).ToArray();
        }

        public Standard[] GetStandards(Guid outputType)
        {
            // An empty output type lists every system standard.
            return System.Where(s => outputType == Guid.Empty || s.IsPrinterTypeSupported(outputType, s_activated)).ToArray();
        }

        public Standard[] Get()
        {
            return System.ToArray();
        }

        public List<Guid> GetDeactivatedDetailIDs()
        {
            // Covers context standards too, since AllDetails does.
            return AllDetails.Where(d => d.ActivationStatus == ActivationStatus.Deactivated).Select(d => d.ID).ToList();
        }

        public StandardDetail GetDetail(Guid id)
        {
            // Searches the details of every standard in turn; null when no detail has the id.
            return AllDetails.FirstOrDefault(d => d.ID == id);
        }

        public List<StandardDetail> GetDetail()
        {
            return AllDetails.ToList();
        }

        public Standard GetStandardCopy(Guid standardId, bool exportedStandard)
        {
            // GetStandard finds context standards too, so these copies are not limited to system
            // ones.
            return Copy(GetStandard(standardId), null, exportedStandard);
        }

        public Standard GetRestrictedStandardCopy(Guid standardId, Guid standardDetailId, bool exportedStandard)
        {
            return Copy(GetStandard(standardId), new[] { standardDetailId }, exportedStandard);
        }

        public Standard GetRestrictedStandardCopy(Guid standardId, List<Guid> standardDetailIds, bool exportedStandard)
        {
            return Copy(GetStandard(standardId), standardDetailIds, exportedStandard);
        }

        public Standard GetStandard(Guid selStandard)
        {
            lock (_lock)
            {
                Standard standard;
                // Lookup by id alone, system or context; null for an unknown id.
                return _standards.TryGetValue(selStandard, out standard) ? standard : null;
            }
        }

        public Standard GetStandardByName(string name)
        {
            // System standards only, by exact name; with several of the same name, the first in
            // the pool's enumeration order is returned.
            return System.FirstOrDefault(s => s.Name == name);
        }

        public Standard GetStandardIfSupportedByInstalledPrinters(Guid selStandard)
        {
            Standard standard = GetStandard(selStandard);
            // Null unless the standard exists, is a system standard and is supported by an
            // installed printer type.
            return standard != null && standard.ContextID == Guid.Empty && IsSupportedByInstalledPrinters(standard) ? standard : null;
        }

        public List<StandardDetail> DetailsUseCaliContainer(Guid selectedContainerID)
        {
            // Details without calibration set ids are skipped; system and context details are both
            // searched.
            return AllDetails.Where(d => d.CaliContainerIDs != null && d.CaliContainerIDs.Contains(selectedContainerID)).ToList();
        }

        public IQuarorioResult GetStandardIDForStdDetail(Guid stdDetailID, out Guid stdID)
        {
            return StandardIDForDetail(GetDetail(stdDetailID), stdDetailID, out stdID);
        }

        public IQuarorioResult GetStandardDetailInfo(Guid stdDetailID, out Guid stdID, out string stdName, out int proofType, out string version)
        {
            ActivationStatus active;
            // This overload reads the activation status but does not pass it back.
            return DetailInfo(GetDetail(stdDetailID), stdDetailID, out stdID, out stdName, out proofType, out active, out version);
        }

        public IQuarorioResult GetStandardDetailInfo(Guid stdDetailID, out Guid stdID, out string stdName, out int proofType, out ActivationStatus active, out string version)
        {
            return DetailInfo(GetDetail(stdDetailID), stdDetailID, out stdID, out stdName, out proofType, out active, out version);
        }

        public IQuarorioResult GetStandardProfileInfo(Guid stdDetailID, bool isDotProof, out uint checksum)
        {
            return ProfileInfo(GetDetail(stdDetailID), stdDetailID, isDotProof, out checksum);
        }

        /// <summary>
        /// The first activated detail of the standard that uses the calibration set (and has the
        /// version, when one is given).
        /// </summary>
        public IQuarorioResult GetFirstActiveStandardDetailFromStandard(Guid stdID, Guid caliContainerID, out Guid standardDetailID, string version = "")
        {
            // The out id stays empty on every failure.
            standardDetailID = Guid.Empty;
            Standard standard = GetStandard(stdID);
            if (standard == null)
                return QuarorioResultFactory.GetCustomError("Standard " + stdID + " not found.");

            // The version goes to GetDetailsForCaliContainer as given, an empty string when the
            // caller names none; the first activated match wins.
            StandardDetail detail = standard.GetDetailsForCaliContainer(caliContainerID, version)
                                            .FirstOrDefault(d => d.ActivationStatus == ActivationStatus.Activated);
            if (detail == null)
                return QuarorioResultFactory.GetCustomError("Standard " + stdID + " has no activated detail for calibration set " + caliContainerID + ".");

            standardDetailID = detail.ID;
            return QuarorioResultFactory.GetSuccess();
        }

        public bool HasStandardCalibrationDefintion(Guid standardID, Guid caliContainerID, Guid printerTypeID, Guid paperTypeID)
        {
            return HasCalibrationDefinition(GetStandard(standardID), caliContainerID, printerTypeID, paperTypeID);
        }

        #endregion

        #region ProofControl

        /// <summary>
        /// The colour space of the input side of the standard that holds the detail.
        /// </summary>
        public IQuarorioResult GetColorSpaceOfStandard(Guid standardDetailID, out ColorSpace standardColorSpace)
        {
            // Stays csUnknown when the input dimension is none of the four mapped below, and the
            // result is still a success.
            standardColorSpace = ColorSpace.csUnknown;
            StandardDetail detail = GetDetail(standardDetailID);
            // The standard is found through the detail's parent id, so an unknown detail and a
            // detail whose parent is not in the pool give the same error.
            Standard standard = detail != null ? GetStandard(detail.ParentID) : null;
            if (standard == null)
                return QuarorioResultFactory.GetCustomError("Standard detail " + standardDetailID + " not found.");

            // InputCS is read as a Dimension; Gray, RGB, CMYK and Multi map one to one onto the
            // colour spaces.
            switch ((Dimension)standard.InputCS)
            {
                case Dimension.Gray:
                    standardColorSpace = ColorSpace.csGray;
                    break;
                case Dimension.RGB:
                    standardColorSpace = ColorSpace.csRGB;
                    break;
                case Dimension.CMYK:
                    standardColorSpace = ColorSpace.csCMYK;
                    break;
                case Dimension.Multi:
                    standardColorSpace = ColorSpace.csMulti;
                    break;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region Standard for Context

        public Standard GetContextStandardCopy(Guid standardId, bool exportedStandard)
        {
            // GetContextStandard returns null for system standards, and Copy then returns null
            // too.
            return Copy(GetContextStandard(standardId), null, exportedStandard);
        }

        public Standard GetContextRestrictedStandardCopy(Guid standardId, Guid standardDetailId, bool exportedStandard)
        {
            return Copy(GetContextStandard(standardId), new[] { standardDetailId }, exportedStandard);
        }

        public IQuarorioResult GetContextStandardDetailInfo(Guid stdDetailID, out Guid stdID, out string stdName, out int proofType)
        {
            ActivationStatus active;
            string version;
            // Searches context details only; the id of a system detail gives the not-found error.
            return DetailInfo(GetContextDetail(stdDetailID), stdDetailID, out stdID, out stdName, out proofType, out active, out version);
        }

        public IQuarorioResult GetContextStandardDetailInfo(Guid stdDetailID, out Guid stdID, out string stdName, out int proofType,
             out ActivationStatus active, out string version)
        {
            return DetailInfo(GetContextDetail(stdDetailID), stdDetailID, out stdID, out stdName, out proofType, out active, out version);
        }

        public IQuarorioResult GetContextStandardProfileInfo(Guid stdDetailID, bool isDotProof, out uint checksum)
        {
            return ProfileInfo(GetContextDetail(stdDetailID), stdDetailID, isDotProof, out checksum);
        }

        public bool HasContextStandardCalibrationDefintion(Guid standardID, Guid caliContainerID, Guid printerTypeID, Guid paperTypeID)
        {
            return HasCalibrationDefinition(GetContextStandard(standardID), caliContainerID, printerTypeID, paperTypeID);
        }

        public Standard[] GetContextStandards(Guid printerTypeID)
        {
            // Context standards that have an activated detail for the printer type.
            return Context.Where(s => s.IsPrinterTypeSupported(printerTypeID, s_activated)).ToArray();
        }

        public Standard GetContextStandard(Guid selStandard)
        {
            Standard standard = GetStandard(selStandard);
            // A system standard with that id gives null.
            return standard != null && standard.ContextID != Guid.Empty ? standard : null;
        }

        public IQuarorioResult GetContextStandardIDForStdDetail(Guid stdDetailID, out Guid stdID)
        {
            return StandardIDForDetail(GetContextDetail(stdDetailID), stdDetailID, out stdID);
        }

        /// <summary>
        /// Removes the standards of the context from the database and the pool.
        /// </summary>
        public bool RemoveContextStandardByContextID(Guid contextId)
        {
            bool removed = true;
            // An empty context id matches nothing, so system standards are never removed here; All
            // is a snapshot, so the pool can change during the loop.
            foreach (Standard standard in All.Where(s => s.ContextID == contextId && contextId != Guid.Empty))
            {
                foreach (StandardDetail detail in standard.GetDetails())
                    removed &= RemoveStandardWithoutValidation(standard.ID, detail.ID);

                lock (_lock)
                {
                    // The standard leaves the pool whether or not every database removal
                    // succeeded.
                    _standards.Remove(standard.ID);
                }
            }

            return removed;
        }

        public IEnumerable<Standard> GetContextStandardsForInstalledPrinters()
        {
            return Context.Where(IsSupportedByInstalledPrinters).ToList();
        }

        public Standard GetContextStandardByName(string name)
        {
            return Context.FirstOrDefault(s => s.Name == name);
        }

        #endregion

        public bool IsQuarorioDetail(Guid id)
        {
            StandardDetail detail = GetDetail(id);
            // An unknown id gives false, as does a detail whose IsQUARORIO flag is not set.
            return detail != null && detail.IsQUARORIO;
        }

        #region Helpers

        private StandardDetail GetContextDetail(Guid id)
        {
            // Details of context standards only.
            return ContextDetails.FirstOrDefault(d => d.ID == id);
        }

        private static IQuarorioResult StandardIDForDetail(StandardDetail detail, Guid stdDetailID, out Guid stdID)
        {
            stdID = Guid.Empty;
            if (detail == null)
                return QuarorioResultFactory.GetCustomError("Standard detail " + stdDetailID + " not found.");

            // The standard id comes from the detail's ParentID; whether that standard is still in
            // the pool is not checked.
            stdID = detail.ParentID;
            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult DetailInfo(StandardDetail detail, Guid stdDetailID, out Guid stdID, out string stdName, out int proofType,
            out ActivationStatus active, out string version)
        {
            // Out values are set first, so a missing detail reports an empty id and name, proof
            // type 0, Deactivated and an empty version.
            stdID = Guid.Empty;
            stdName = string.Empty;
            proofType = 0;
            active = ActivationStatus.Deactivated;
            version = string.Empty;
            if (detail == null)
                return QuarorioResultFactory.GetCustomError("Standard detail " + stdDetailID + " not found.");

            stdID = detail.ParentID;
            Standard parent = GetStandard(detail.ParentID);
            // A missing parent leaves the name empty but still counts as success.
            stdName = parent != null ? parent.Name : string.Empty;
            proofType = detail.ProofStyle;
            active = detail.ActivationStatus;
            version = detail.Version;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The first four bytes of the SHA1 hash of the dot proof or contone profile file of the
        /// detail.
        /// </summary>
        private static IQuarorioResult ProfileInfo(StandardDetail detail, Guid stdDetailID, bool isDotProof, out uint checksum)
        {
            checksum = 0;
            if (detail == null)
                return QuarorioResultFactory.GetCustomError("Standard detail " + stdDetailID + " not found.");

            try
            {
                IMxProperties mx = detail.MxProperties;
                // isDotProof picks the dot proof or the contone profile; missing MxProperties, an
                // empty path or a missing file gives an error.
                string profile = mx == null ? null : (isDotProof ? mx.DotProofProfile : mx.ContoneProfile);
                if (string.IsNullOrEmpty(profile) || !File.Exists(profile))
                    return QuarorioResultFactory.GetCustomError("The proof profile of standard detail " + stdDetailID + " was not found.");

                using (var sha1 = SHA1.Create())
                using (FileStream stream = File.OpenRead(profile))
                {
                    // SHA1 yields 20 bytes; BitConverter reads bytes 0 to 3 as a uint in the
                    // machine's byte order.
                    checksum = BitConverter.ToUInt32(sha1.ComputeHash(stream), 0);
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                // Failures while reading or hashing the file become an error result instead of an
                // exception, with checksum left at 0.
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// True when a detail of the standard that uses the calibration set is bound to the
        /// printer type and paper type.
        /// </summary>
        private static bool HasCalibrationDefinition(Standard standard, Guid caliContainerID, Guid printerTypeID, Guid paperTypeID)
        {
            if (standard == null)
                return false;

            // Only details bound to both the printer type and the paper type are checked; a null
            // array gives false.
            StandardDetail[] details = standard.GetDetails(printerTypeID, paperTypeID);
            return details != null && details.Any(d => d.CaliContainerIDs.Contains(caliContainerID));
        }

        #endregion
    }
}
