/*
 * Holds an editable working copy of a Standard from the standards pool: name, description, default
 * control strip and a list of proof-control entries. One of the Init methods must run first; each
 * loads or creates the Standard and sets the read-only state. That state is forced on by
 * InitStandardFromPoolReadOnly, off for a new custom standard, and otherwise on exactly when the
 * standard holds a QUARORIO-created detail and the override flag is off. Name, description and
 * proof-control list edits check that state and stay local until Save copies them onto the
 * Standard object. Adding or removing a proof-control entry renumbers all priorities to 1..n in
 * priority order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BasicTools.Logging;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Common;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Standard
{
    /// <summary>standard controller object for standard view</summary>
    public class StandardControllerAccess : IStandardControllerAccess
    {
        #region Fields

        /// <summary>
        /// Pool access used to look up, create and remove standards and to read strip info.
        /// </summary>
        ICPSystemPools _pools;
        Standard _standard;
        /// <summary>
        /// Kept so that SetName can re-initialize with the same setting and Save can stamp the
        /// QUARORIO creator.
        /// </summary>
        bool _overrideReadOnlyforQUARORIOStandards;
        /// <summary>
        /// Starts read-only until one of the Init methods decides otherwise.
        /// </summary>
        bool _isReadOnly = true;
        /// <summary>
        /// Guid.Empty means no standard is loaded, which IsStandardNull reports.
        /// </summary>
        private Guid _id = Guid.Empty;
        private string _name = string.Empty;
        private string _description = string.Empty;
        /// <summary>
        /// New StandardProofControl objects built in Init from the standard's entries. Edits act on
        /// these until Save puts them into the standard's map.
        /// </summary>
        private List<StandardProofControl> _proofControlStandards;
        /// <summary>
        /// Holds a strip name, null after the property setter gets an empty value, or an empty
        /// string after SetDefaultControlStrip(Guid.Empty).
        /// </summary>
        string _defaultControlStrip;

        #endregion

        #region Construction

        public StandardControllerAccess(ICPSystemPools pools)
        {
            _pools = pools;
        }

        #endregion

        #region Methods
        internal StandardDetail InitStandardFromPoolReadOnly(Guid standardID, Guid standardDetailID)
        {
            // Always read-only with the override off. The detail is looked up in the pool, not
            // inside the standard.
            Init(_pools.StdPool.GetStandard(standardID), true, false);
            return _pools.StdPool.GetStandardDetail(standardDetailID);
        }

        internal StandardDetail InitStandardFromPool(Guid standardID, Guid standardDetailID, bool overrideReadOnlyforQUARORIOStandards)
        {
            _standard = _pools.StdPool.GetStandard(standardID);
            // The standard is read-only only when it holds a QUARORIO-created detail and the
            // override is off.
            Init(_standard, !overrideReadOnlyforQUARORIOStandards && IsStandardContainsQuarorioStandardDetail(_standard), overrideReadOnlyforQUARORIOStandards);
            // SetName calls this method with Guid.Empty and ignores the returned detail.
            return _standard.GetDetail(standardDetailID);
        }

        internal StandardDetail InitStandardFromPoolWithDetailDuplicate(Guid standardID, Guid standardDetailID, bool overrideReadOnlyforQUARORIOStandards)
        {
            _standard = _pools.StdPool.GetStandard(standardID);
            Init(_standard, !overrideReadOnlyforQUARORIOStandards && IsStandardContainsQuarorioStandardDetail(_standard), overrideReadOnlyforQUARORIOStandards);

            // The original detail is left unchanged, and the copy is not added to the standard
            // here.
            StandardDetail originalStandardDetail = _standard.GetDetail(standardDetailID);

            // The copy gets a new ID and a "copy of" version that is unique within the standard,
            // and it is marked as a custom detail, not a QUARORIO one.
            return new StandardDetail(originalStandardDetail, true)
            {
                ID = Guid.NewGuid(),                                        //New detail
                Version = GetStandardVersionString(_standard, originalStandardDetail),                       //New version
                InstallationVersion = "0",                                  //New custom standard
                Creator = Guid.Empty                                        //Not quarorio standard detail
            };
        }

        internal StandardDetail InitNewCustomStandard(bool overrideReadOnlyforQUARORIOStandards)
        {
            // Uses a fresh standard from the pool, marked below as custom: custom account name, no
            // creator, installation version "0".
            Init(_pools.StdPool.CreateStandard(), false, overrideReadOnlyforQUARORIOStandards);
            _standard.AccountName = Resources.Custom;
            _standard.Creator = Guid.Empty;
            _standard.InstallationVersion = "0";

            // The pool-created first detail is removed from the standard, along with its
            // calibration containers, and handed to the caller.
            StandardDetail detail = _standard.GetFirstDetail();
            _standard.RemoveDetail(_pools.CaliContainers, detail.ID);
            return detail;
        }

        private void Init(Standard standard, bool readOnly, bool overrideReadOnlyforQUARORIOStandards)
        {
            _standard = standard;
            _isReadOnly = readOnly;
            _overrideReadOnlyforQUARORIOStandards = overrideReadOnlyforQUARORIOStandards;
            // Reset on each call. With a null standard, IsStandardNull becomes true while name,
            // description, strip and list keep their previous values.
            _id = Guid.Empty;

            if (standard != null)
            {
                _id = standard.ID;
                _description = standard.Description;
                _name = standard.Name;
                _defaultControlStrip = standard.DefaultControlStrip;
                // Flattens the standard's map values into a list so they can be sorted and
                // renumbered.
                _proofControlStandards = standard.StdProofControl.Values.ToList().ConvertAll(spc => new StandardProofControl(spc));
            }
        }
        #endregion

        #region Properties

        internal Guid ID { get { return _id; } }

        public string Name { get { return _name; } }

        public string Description
        {
            get { return _description; }

            set
            {
                // Reading is always allowed; only assignment is blocked on a read-only standard.
                if (_isReadOnly)
                {
                    throw new System.AccessViolationException("Changing readonly standard not allowed");
                }

                _description = value;
            }
        }

        public bool IsStandardNull
        {
            get
            {
                if (_id == Guid.Empty)
                {
                    return true;
                }

                return false;
            }
        }

        public string DefaultControlStrip
        {
            get
            {
                return _defaultControlStrip;
            }
            set
            {
                // Empty and null are both stored as null. Unlike Description, this setter has no
                // read-only check.
                if (string.IsNullOrEmpty(value))
                {
                    _defaultControlStrip = null;
                }
                else
                {
                    _defaultControlStrip = value;
                }
            }
        }

        public bool IsReadOnly { get { return _isReadOnly; } }

        internal Standard Standard { get { return _standard; } }

        #endregion

        #region Methods

        /// <summary>
        /// Choosing the name of another existing standard switches to that standard instead of
        /// renaming. Renaming a QUARORIO standard, or one already in the pool, starts a new custom
        /// standard instead.
        /// </summary>
        internal void SetName(string name)
        {
            // Returns null when no standard in the pool has this name, which makes it a rename
            // rather than a switch.
            Standard standard = _pools.StdPool.GetStandardByName(name);

            if (standard != null)
            {
                // Using the current standard's own name falls through and is handled as a rename
                // to the same name.
                if (!standard.ID.Equals(_id))
                {
                    // Loads the other standard with the current override setting. The name is not
                    // assigned, because the loaded standard already carries it.
                    InitStandardFromPool(standard.ID, Guid.Empty, _overrideReadOnlyforQUARORIOStandards);
                    return;
                }
            }

            if (!_overrideReadOnlyforQUARORIOStandards && IsStandardContainsQuarorioStandardDetail(_standard))
            {
                /// readonly standard cannot be reinited by InitStandardFromPool() method
                InitNewCustomStandard(_overrideReadOnlyforQUARORIOStandards);
            }
            else if ((standard == null) && _pools.StdPool.GetStandard(_standard.ID) != null)
            {
                // InitNewCustomStandard replaces the description, strip and proof-control list
                // with those of the new pool standard, and it clears the read-only flag.
                InitNewCustomStandard(_overrideReadOnlyforQUARORIOStandards);
            }

            // Only reached read-only when neither branch re-initialized. For example, a standard
            // opened with InitStandardFromPoolReadOnly that has no QUARORIO detail, renamed to its
            // own name, throws here.
            if (_isReadOnly)
            {
                throw new System.AccessViolationException("Changing readonly standard not allowed");
            }

            _name = name;
        }

        internal void Save()
        {
            _standard.Name = Name;
            _standard.Description = Description;
            // The map is rebuilt from the working list keyed by each entry's ID, so entries
            // removed from the list disappear from the standard.
            _standard.StdProofControl.Clear();
            _proofControlStandards.ForEach(s => { _standard.StdProofControl.Add(s.ID, s); });
            _standard.DefaultControlStrip = _defaultControlStrip;

            if (_overrideReadOnlyforQUARORIOStandards)
            {
                // Stamping the QUARORIO creator on the standard object itself.
                _standard.Creator = QUARORIO.CP.Standard.Standard.QUARORIOCreatorID;
            }
        }

        bool IsStandardContainsQuarorioStandardDetail(Standard standard)
        {
            // A standard with no details yields false.
            return Array.Exists(standard.GetDetails(), d => d.Creator == QUARORIO.CP.Standard.Standard.QUARORIOCreatorID);
        }

        internal void SetDefaultControlStrip(Guid stripId)
        {
            // Guid.Empty stores an empty string, not null as the DefaultControlStrip setter would.
            if (stripId == Guid.Empty)
            {
                _defaultControlStrip = string.Empty;
                return;
            }

            StripCacheItem stripCacheItem = _pools.StripPool.GetStripInfo(stripId);
            if (stripCacheItem == null)
            {
                // An unknown strip id keeps the previous value and only logs.
                Logging.LogMessage("SetProofControlStandardTemplate error - stripCacheItem is null");
                return;
            }

            _defaultControlStrip = stripCacheItem.Name;
        }

        /// <summary>Tries to get the standard colors Space property, if it's an Open Color standard or not</summary>
        /// <param name="isOCStandard">True on success and if standard has a value in the MXN property, otherwise false</param>
        /// <returns>True on success, false on fail</returns>
        public bool TryGetIsOCStandard(out bool isOCStandard)
        {
            // Looks up the pool standard by the current working name, so a name not yet saved to
            // the pool returns false. Only the first detail's MXN text decides the result.
            isOCStandard = false;
            Standard quarorioStandard = _pools.StdPool.GetStandardByName(_name);

            if (quarorioStandard == null) return false;

            StandardDetail stdDetail = quarorioStandard.GetFirstDetail();
            if (stdDetail == null) return false;

            isOCStandard = !string.IsNullOrEmpty(stdDetail.MXN);
            return true;
        }

        public bool CheckMxnFilter(StandardProofControlFilter profileFilter )
        {
            // An Unknown profile filter or a missing list passes, and so does an empty list.
            // Otherwise every entry must match the profile filter, with Any counted as Both on
            // both sides. For example, entries Both and Any against profile Any all become Both
            // and pass; any other mismatch fails at once.
            bool result = true;
            if (profileFilter != StandardProofControlFilter.Unknown && this._proofControlStandards != null)
            { 
                foreach( StandardProofControl stdProofControlItem in this._proofControlStandards)
                {
                    QUARORIO.CPTypes.Types.StandardProofControlFilter sc = stdProofControlItem.Filter;
                    QUARORIO.CPTypes.Types.StandardProofControlFilter pf = profileFilter;
                    if( sc == QUARORIO.CPTypes.Types.StandardProofControlFilter.Any)
                    {
                        sc = QUARORIO.CPTypes.Types.StandardProofControlFilter.Both;
                    }
                    if(pf == QUARORIO.CPTypes.Types.StandardProofControlFilter.Any)
                    {
                        pf = QUARORIO.CPTypes.Types.StandardProofControlFilter.Both;
                    }
                    if( sc != pf )
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        public List<StandardProofControl> GetStandardProofControls()
        {
            // Returns the working list itself, so changes made through it are what Save writes.
            return _proofControlStandards;
        }

        /// <summary>Returns the standard list of modified proof control standards.</summary>
        /// <returns>The list of modified proof control standards.</returns>
        public List<StandardProofControl> GetFixedStandardProofControls()
        {
            // Only an editable standard is renumbered, and only when some priority is negative.
            // Then all entries get 1..n in file-path order, e.g. "b" at -1 and "a" at 3 become
            // "a"=1 and "b"=2.
            if (!IsReadOnly)
            {
                if (_proofControlStandards.Any(x => x.Priority < 0))
                {
                    _proofControlStandards.Sort(new CompareProofStandardsByNames());
                    for (int i = 0; i < _proofControlStandards.Count; i++)
                    {
                        _proofControlStandards[i].Priority = i + 1;
                    }
                }
            }

            // Runs in the read-only case too: the list order changes but priorities do not.
            _proofControlStandards.Sort(new CompareProofStandardsByPriority());
            return _proofControlStandards;
        }

        public bool SetNewProofControlTemplate(Guid id, string newProofStandardFilePath)
        {
            // The id must belong to an entry in the working list, because the result is
            // dereferenced below.
            StandardProofControl stdProofControl = _proofControlStandards.Find(s => s.ID == id);

            // An unchanged path skips loading and returns the validity stored from earlier.
            if (stdProofControl.FilePathName.Equals(newProofStandardFilePath) == false)
            {
                StandardProofControlWrapper standardProofControlWrapper = new StandardProofControlWrapper();
                string errorString;

                if (standardProofControlWrapper.LoadStandard(newProofStandardFilePath, out errorString, true))
                {
                    stdProofControl.Patches.Clear();
                    stdProofControl.Patches.AddRange(standardProofControlWrapper.Patches);
                    stdProofControl.IsStandardFileValid = true;
                    stdProofControl.FilePathName = newProofStandardFilePath;
                    stdProofControl.Backing = standardProofControlWrapper.Backing;
                    stdProofControl.Filter = standardProofControlWrapper.Filter;
                    return true;
                }

                // On a failed load the old path, patches, filter and backing are kept; only the
                // validity flag changes.
                stdProofControl.IsStandardFileValid = false;
                return false;
            }

            return stdProofControl.IsStandardFileValid;
        }

        /// <summary>Adds the generated PCstandard to list.</summary>
        /// <param name="standardFilePath">The standard file path.</param>
        /// <returns>The added proof control standard, or null if it was not added.</returns>
        public StandardProofControl AddGeneratedPCstandardToList(string standardFilePath)
        {
            // The file must exist and load. The entry goes to the end with priority Count+1 and is
            // rejected as null if an entry with the same filter, backing and path (ignoring case)
            // already exists. A read-only standard throws inside AddProofControlStandard.
            if (string.IsNullOrEmpty(standardFilePath) == false && File.Exists(standardFilePath))
            {
                StandardProofControlWrapper standardProofControlWrapper = new StandardProofControlWrapper();
                string errorMessage;

                if (standardProofControlWrapper.LoadStandard(standardFilePath, out errorMessage, true))
                {
                    StandardProofControl addedStandard = AddProofControlStandard(_proofControlStandards.Count + 1, standardProofControlWrapper.Filter, standardProofControlWrapper.Backing, standardFilePath);
                    if (addedStandard != null)
                    {
                        // A file that loads but has no patches is still added, but it is marked
                        // invalid.
                        if (standardProofControlWrapper.Patches.Count > 0)
                        {
                            addedStandard.IsStandardFileValid = true;
                            addedStandard.Patches.AddRange(standardProofControlWrapper.Patches);
                        }
                        else
                        {
                            addedStandard.IsStandardFileValid = false;
                        }
                        return addedStandard;
                    }
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        public bool SetProofControlStandardPriority(Guid id, int priority)
        {
            if (IsReadOnly)
            {
                throw new System.AccessViolationException("Standard is readonly");
            }

            StandardProofControl standardProofControl = _proofControlStandards.Find(s => s.ID == id);
            if (standardProofControl != null)
            {
                // Sets the raw value without renumbering, so duplicates or gaps remain until the
                // next add, remove or negative-priority fix.
                standardProofControl.Priority = priority;
                return true;
            }
            return false;
        }

        public StandardProofControl AddEmptyProofControlStandard()
        {
            if (IsReadOnly)
            {
                throw new System.AccessViolationException("Standard is readonly");
            }
            // Count+1 keeps the new entry last after renumbering. Empty entries are not checked
            // for duplicates, so several can be added.
            StandardProofControl addedStandard = new StandardProofControl(Guid.NewGuid(), _proofControlStandards.Count + 1,
                StandardProofControlFilter.Unknown, StandardProofControlBacking.NotDefined, string.Empty);
            _proofControlStandards.Add(addedStandard);
            ResetStandardProofControlPriority();
            return addedStandard;
        }

        internal void ClearProofControlStandards()
        {
            // Unlike the other list edits, this has no read-only check.
            _proofControlStandards.Clear();
        }

        public void RemoveProofControlStandard(Guid id)
        {
            if (IsReadOnly)
            {
                throw new System.AccessViolationException("Standard is readonly");
            }

            // Renumbering closes the gap, e.g. priorities 1, 2, 3 with 2 removed become 1, 2.
            _proofControlStandards.RemoveAll(s => s.ID == id);
            ResetStandardProofControlPriority();
        }

        public void UpdatedProofControlStdList(StandardProofControlFilter filter, StandardProofControlBacking backing,
                                               string proofStandardFilePath)
        {
            if (IsReadOnly)
            {
                throw new System.AccessViolationException("Standard is readonly");
            }

            // Path match ignores case. Only the first match is changed, and no match leaves the
            // list untouched.
            StandardProofControl standardProofControl = _proofControlStandards.Find(s => proofStandardFilePath.ToLower() == s.FilePathName.ToLower());
            if (standardProofControl != null)
            {
                standardProofControl.Filter = filter;
                standardProofControl.Backing = backing;
            }
        }

        /// <summary>Adds the proof control standard.</summary>
        /// <param name="priority">The priority.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="backing">The backing.</param>
        /// <param name="proofStandardFilePath">Proof standard file path.</param>
        /// <returns></returns>
        internal StandardProofControl AddProofControlStandard(int priority, StandardProofControlFilter filter, StandardProofControlBacking backing,
                                                   string proofStandardFilePath)
        {
            // The duplicate test compares filter and backing exactly and the path
            // case-insensitively. List.Sort is not stable, so a new entry whose priority equals an
            // existing one may land before or after it when renumbered.
            if (IsReadOnly)
            {
                throw new System.AccessViolationException("Standard is readonly");
            }
            /// if already exist proof control with same characteristic - we do not allow to add it
            if (_proofControlStandards.Exists(
                    s =>
                    (filter == s.Filter)
                    && (backing == s.Backing)
                    && (string.Compare(proofStandardFilePath, s.FilePathName, true) == 0)
                ))
            {
                return null;
            }
            

            StandardProofControl standardProofControl = new StandardProofControl(Guid.NewGuid(), priority, filter, backing, proofStandardFilePath);
            _proofControlStandards.Add(standardProofControl);
            ResetStandardProofControlPriority();
            return standardProofControl;
        }

        private void ResetStandardProofControlPriority()
        {
            // Sorts by current priority and then renumbers to 1..n. For example, priorities 5, 2,
            // 9 become 2→1, 5→2, 9→3.
            _proofControlStandards.Sort(delegate(StandardProofControl a, StandardProofControl b)
            {
                return a.Priority.CompareTo(b.Priority);
            });
            for (int priorityCounter = 0; priorityCounter < _proofControlStandards.Count; priorityCounter++)
            {
                _proofControlStandards[priorityCounter].Priority = priorityCounter + 1;
            }
        }

        /// <summary>
        /// <para>Tries to create a new unique name</para>
        /// </summary>
        /// <param name="originalStandard"></param>
        /// <param name="standardDetail">standard detail used to create the default name</param>
        /// <returns></returns>
        private string GetStandardVersionString(Standard originalStandard, StandardDetail standardDetail)
        {
            // If any detail already has the generated version, the method recurses with that
            // detail, taking the copy-of string of the taken version. This repeats until it finds
            // a version that no detail in the standard uses.
            string defaultDetailName = CPHelper.GetCopyOfString(standardDetail.Version, Resources.Main_CopyOfString);

            foreach (StandardDetail originalStandardDetail in originalStandard.GetDetails())
            {
                if (originalStandardDetail.Version == defaultDetailName)
                {
                    return GetStandardVersionString(originalStandard, originalStandardDetail);
                }
            }

            return defaultDetailName;
        }
        #endregion

    }
}
