/*
 * Keeps paper types, paper sizes, papers (type and size pairs) and printer type assignments in
 * memory. Load builds each type's Sizes from the papers that pair it with a known size and swaps
 * all three collections in under one lock. Assignments load separately and are refreshed only by
 * UpdatePrinterAssignmentsInPaperPool. Readers copy out of the collections under the same lock. A
 * failed database write returns before any reload, so the pool keeps what it had.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.DatabaseTab;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The paper types, paper sizes, papers (type and size pairs) and printer type assignments of
    /// the database, read through the database layer and kept in memory. Writes go to the
    /// database, then the pool reads again and raises PaperPoolChanged.
    /// </summary>
    public class PaperPool : IPaperPool
    {
        private readonly ICPDatabase _db;
        /// <summary>
        /// Guards the swapping and every read of the four collections. Load and LoadAssignments
        /// build new collections outside the lock and only swap references inside it, so no
        /// database call runs under the lock.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Keyed by type id. Each type's Sizes is set by Load from the papers, not taken as read.
        /// </summary>
        private Dictionary<Guid, PaperTypeClass> _paperTypes = new Dictionary<Guid, PaperTypeClass>();
        private Dictionary<Guid, PaperSizeSettings> _paperSizes = new Dictionary<Guid, PaperSizeSettings>();
        /// <summary>
        /// One entry for each pair of paper type and paper size.
        /// </summary>
        private List<Paper> _papers = new List<Paper>();
        /// <summary>
        /// A paper type counts as usable on a printer type only when an entry here names both.
        /// </summary>
        private List<PrinterTypePaperAssignment> _assignments = new List<PrinterTypePaperAssignment>();

        public event EventHandler<EntityChangedEventArgs> PaperPoolChanged;

        public PaperPool(ICPDatabase db, IUnitPool unitPool, LengthUnit defaultUnit)
        {
            _db = db;
            // Types and sizes load first, then assignments. An empty assignment list makes every
            // printer type filter return nothing.
            Load();
            LoadAssignments();
        }

        #region Loading

        private void Load()
        {
            // A null result from the database layer is read as empty. Sizes are keyed by size id.
            var sizes = (_db.DBGUI.GetPaperSizes(true) ?? new PaperSizeSettings[0]).ToDictionary(s => s.ID);
            var papers = (_db.DBGUI.GetPapers() ?? new Paper[0]).ToList();
            var types = new Dictionary<Guid, PaperTypeClass>();
            foreach (PaperTypeClass type in _db.DBGUI.GetPaperTypes() ?? new PaperTypeClass[0])
            {
                var typeSizes = new Dictionary<Guid, PaperSizeSettings>();
                // A paper whose size id is not among the loaded sizes adds nothing, and a size
                // paired twice with one type is added once. Example: papers (T,S1), (T,S1) and
                // (T,S9), with S9 unknown, give T.Sizes = {S1}.
                foreach (Paper paper in papers.Where(p => p.TypeID == type.ID))
                {
                    PaperSizeSettings size;
                    if (sizes.TryGetValue(paper.SizeID, out size) && !typeSizes.ContainsKey(size.ID))
                        typeSizes.Add(size.ID, size);
                }

                // Replaces whatever Sizes the database layer put on the type.
                type.Sizes = typeSizes;
                types[type.ID] = type;
            }

            // The three references are swapped together, so a reader never mixes types from one
            // load with sizes from another.
            lock (_lock)
            {
                _paperTypes = types;
                _paperSizes = sizes;
                _papers = papers;
            }
        }

        private void LoadAssignments()
        {
            var assignments = (_db.Entities.PrinterTypePaper.Get() ?? new PrinterTypePaperAssignment[0]).ToList();
            lock (_lock)
            {
                _assignments = assignments;
            }
        }

        private List<PaperTypeClass> Types
        {
            get
            {
                lock (_lock)
                {
                    // Returns a copy so callers can enumerate after the lock is released. The
                    // PaperTypeClass objects are still shared.
                    return _paperTypes.Values.ToList();
                }
            }
        }

        private bool IsAssigned(Guid printerTypeID, Guid paperTypeID)
        {
            lock (_lock)
            {
                // Scans the whole assignment list on each call.
                return _assignments.Any(a => a.PrinterType == printerTypeID && a.PaperType == paperTypeID);
            }
        }

        private static bool IsActivated(PaperTypeClass type)
        {
            return type.ActivationStatus == ActivationStatus.Activated;
        }

        private static GUIControlingElement ToElement(PaperTypeClass type)
        {
            // The name also serves as the description.
            return new GUIControlingElement { id = type.ID, name = type.Name, description = type.Name };
        }

        private void RaiseChanged(Guid[] ids)
        {
            // A null id list is sent as an empty array, so handlers always get an array. Handlers
            // run synchronously on the caller's thread.
            PaperPoolChanged?.Invoke(this, new EntityChangedEventArgs(ids ?? new Guid[0]));
        }

        #endregion

        #region Paper types

        public GUIControlingElement[] GetAllActivatedPaperTypes()
        {
            return GetActivatedPaperTypesArray().Select(ToElement).ToArray();
        }

        public List<Guid> GetAllDeactivatedPaperIDs()
        {
            // Only the Deactivated status counts here. The activated queries test Activated
            // through IsActivated.
            return Types.Where(t => t.ActivationStatus == ActivationStatus.Deactivated).Select(t => t.ID).ToList();
        }

        public List<Guid> GetAllActivatedPaperIDs()
        {
            return Types.Where(IsActivated).Select(t => t.ID).ToList();
        }

        public PaperTypeClass[] GetActivatedPaperTypesArray()
        {
            return Types.Where(IsActivated).ToArray();
        }

        public PaperTypeClass[] GetPaperTypesArray()
        {
            return Types.ToArray();
        }

        public PaperTypeClass GetPaperType(Guid id)
        {
            lock (_lock)
            {
                PaperTypeClass type;
                return _paperTypes.TryGetValue(id, out type) ? type : null;
            }
        }

        public PaperTypeClass GetPaperType(string name)
        {
            // A name match, ignoring case, wins over an alias match. For example, a type named "X"
            // is found before another type that has the alias "X".
            return Types.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.InvariantCultureIgnoreCase))
                ?? Types.FirstOrDefault(t => t.Aliases != null && t.Aliases.Any(a => string.Equals(a, name, StringComparison.InvariantCultureIgnoreCase)));
        }

        public GUIControlingElement[] GetActivatedPaperTypesFilteredByPrinterType(Guid printerTypeID)
        {
            return GetActivatedPaperTypesArrayFilteredByPrinterType(printerTypeID).Select(ToElement).ToArray();
        }

        public PaperTypeClass[] GetActivatedPaperTypesArrayFilteredByPrinterType(Guid printerTypeID)
        {
            return GetAllPaperTypesArrayFilteredByPrinterType(printerTypeID).Where(IsActivated).ToArray();
        }

        public PaperTypeClass[] GetAllPaperTypesArrayFilteredByPrinterType(Guid printerTypeID)
        {
            // Returns only the types an assignment pairs with this printer type. Activation is not
            // checked here.
            return Types.Where(t => IsAssigned(printerTypeID, t.ID)).ToArray();
        }

        public string GetPaperTypeName(Guid paperTypeID)
        {
            PaperTypeClass type = GetPaperType(paperTypeID);
            return type != null ? type.Name : string.Empty;
        }

        public List<string> GetPaperTypeNameAliases(Guid paperTypeID)
        {
            PaperTypeClass type = GetPaperType(paperTypeID);
            // Returns a new list so callers may change it. A type without aliases gives an empty
            // list.
            return type != null && type.Aliases != null ? new List<string>(type.Aliases) : new List<string>();
        }

        public bool CheckPaperNameAndAliases(Guid paperTypeID, string name)
        {
            // The paper's original name counts as well as its aliases (a printer names its papers by that name).
            PaperTypeClass type = GetPaperType(paperTypeID);
            // An unknown id gives false. The name is compared with OrgPaperName, not Name.
            return type != null && (string.Equals(type.OrgPaperName, name, StringComparison.InvariantCultureIgnoreCase)
                || GetPaperTypeNameAliases(paperTypeID).Any(a => string.Equals(a, name, StringComparison.InvariantCultureIgnoreCase)));
        }

        public bool IsCustom(Guid id)
        {
            PaperTypeClass type = GetPaperType(id);
            return type != null && type.UserDefined;
        }

        public bool IsQUARORIOMedia(Guid id)
        {
            PaperTypeClass type = GetPaperType(id);
            // Compares the creator id with the constant on PaperTypeClass. AddPaper uses the same
            // constant to set UserDefined.
            return type != null && type.Creator == PaperTypeClass.QuarorioCreatorID;
        }

        #endregion

        #region Paper sizes and papers

        public PaperSizeSettings[] GetPaperSizesArrayFilteredByPrinterTypeAndPaperType(Guid printerTypeID, Guid paperTypeID)
        {
            // Returns sizes only when the printer type is assigned this paper type. Otherwise it
            // returns an empty array, never null.
            return IsAssigned(printerTypeID, paperTypeID) ? GetPaperSizesArrayFilteredByPaperType(paperTypeID) : new PaperSizeSettings[0];
        }

        public PaperSizeSettings[] GetPaperSizesArrayFilteredByPaperType(Guid paperType)
        {
            // No paper type: every size, read anew (the paper dialog lists them all, checking the
            // paper's, and sets their lock itself, which leaves the pool's sizes and their use alone).
            if (paperType == Guid.Empty)
                return (_db.DBGUI.GetPaperSizes(false) ?? new PaperSizeSettings[0]).ToArray();
            // For a known type, returns the Sizes that Load built from the papers. An unknown type
            // gives an empty array.
            PaperTypeClass type = GetPaperType(paperType);
            return type != null ? type.Sizes.Values.ToArray() : new PaperSizeSettings[0];
        }

        public PaperSizeSettings GetDbPaperSizeById(Guid paperSizeId)
        {
            // Reads the database on every call rather than the kept sizes.
            return _db.DBGUI.GetPaperSizeById(paperSizeId);
        }

        public PaperSizeSettings[] GetAllPaperSizeSettings()
        {
            lock (_lock)
            {
                return _paperSizes.Values.ToArray();
            }
        }

        public PaperSizeSettings GetPaperSizeSettings(Guid paperSizeID)
        {
            lock (_lock)
            {
                PaperSizeSettings size;
                return _paperSizes.TryGetValue(paperSizeID, out size) ? size : null;
            }
        }

        public string GetPaperSizeName(Guid paperSizeID)
        {
            PaperSizeSettings size = GetPaperSizeSettings(paperSizeID);
            return size != null ? size.Name : string.Empty;
        }

        public bool IsPaperSizeRoll(Guid paperSizeID)
        {
            PaperSizeSettings size = GetPaperSizeSettings(paperSizeID);
            return size != null && size.Roll;
        }

        public Paper GetPaper(Guid paperID)
        {
            lock (_lock)
            {
                return _papers.FirstOrDefault(p => p.ID == paperID);
            }
        }

        public Paper GetPaper(Guid printerTypeID, Guid paperTypeID, Guid paperSizeID)
        {
            // An unassigned pair of printer type and paper type yields null even when such a paper
            // exists.
            if (!IsAssigned(printerTypeID, paperTypeID))
                return null;

            lock (_lock)
            {
                return _papers.FirstOrDefault(p => p.TypeID == paperTypeID && p.SizeID == paperSizeID);
            }
        }

        /// <summary>
        /// The sizes that come with the program (not user defined), roll or sheet.
        /// </summary>
        public Dictionary<Guid, PaperSizeSettings> GetDefaultSizes(bool isRoll)
        {
            lock (_lock)
            {
                // Builds a new dictionary keyed by size id under the lock.
                return _paperSizes.Values.Where(s => !s.UserDefined && s.Roll == isRoll).ToDictionary(s => s.ID);
            }
        }

        #endregion

        #region Changes

        /// <summary>
        /// Always returns true. Without ids, it reports every type id present after the reload, so
        /// types already removed are not in that list.
        /// </summary>
        public bool UpdatePaperPool(Guid[] papers = null)
        {
            Load();
            RaiseChanged(papers ?? Types.Select(t => t.ID).ToArray());
            return true;
        }

        public bool UpdatePrinterAssignmentsInPaperPool()
        {
            // Reloads only the assignments and raises no event.
            LoadAssignments();
            return true;
        }

        public bool AddPaper(string name, Guid id, Guid creator)
        {
            // UserDefined is derived from the creator: any creator other than the constant on
            // PaperTypeClass makes the type user defined.
            var paperType = new PaperTypeClass
            {
                ID = id,
                OrgPaperName = name,
                Creator = creator,
                UserDefined = creator != PaperTypeClass.QuarorioCreatorID,
                ActivationStatus = ActivationStatus.Activated
            };
            return UpdatePapers(new List<PaperTypeClass> { paperType });
        }

        public bool RemovePaper(Guid id)
        {
            PaperTypeClass type = GetPaperType(id);
            if (type == null)
                return false;

            string errorXml;
            // The database removal comes first. If it fails, the pool stays unchanged and errorXml
            // is not passed on.
            if (!_db.DBGUI.RemovePaperTypes(new[] { type }, out errorXml))
                return false;

            // Reports the removed id, though the reloaded pool no longer holds that type.
            return UpdatePaperPool(new[] { id });
        }

        public bool UpdatePapers(ICollection<PaperTypeClass> papersToAdd)
        {
            string errorXml;
            // If storing the types fails, no papers are written and there is no reload.
            if (!_db.DBGUI.UpdatePaperTypes(papersToAdd, out errorXml))
                return false;

            // The sizes a paper comes with that are not stored yet are stored with it.
            List<Paper> sizes;
            lock (_lock)
            {
                // For each type that has Sizes, one new Paper with a fresh id for every size not
                // yet paired with that type. Example: type T with Sizes {S1, S2} and a kept paper
                // (T,S1) yields one new Paper (T,S2). The check reads _papers, hence the lock.
                sizes = papersToAdd.Where(t => t.Sizes != null).SelectMany(t => t.Sizes.Keys
                    .Where(size => !_papers.Any(p => p.TypeID == t.ID && p.SizeID == size))
                    .Select(size => new Paper(Guid.NewGuid(), t.ID, size))).ToList();
            }
            // If storing the papers fails after the types were stored, false is returned without a
            // reload, so the pool shows the stored types only after the next reload.
            if (sizes.Count > 0 && !_db.DBGUI.UpdatePapers(sizes, out errorXml))
                return false;

            return UpdatePaperPool(papersToAdd.Select(p => p.ID).ToArray());
        }

        /// <summary>
        /// Removes and adds papers (this paper type with the given sizes; no list to remove is none);
        /// null when all went well, else the database's error.
        /// </summary>
        public string UpdatePaperSizesAssignment(Guid paperID, List<Guid> sizesForDelete, List<Guid> sizesToAdd)
        {
            string errorXml;
            List<Paper> toRemove;
            lock (_lock)
            {
                // Selects only this type's papers whose size is in sizesForDelete. A null list
                // selects none.
                toRemove = _papers.Where(p => p.TypeID == paperID && sizesForDelete != null && sizesForDelete.Contains(p.SizeID)).ToList();
            }

            // A failed removal returns the error text, or an empty string when there is none, so a
            // non-null result always means failure.
            if (toRemove.Count > 0 && !_db.DBGUI.RemovePapers(toRemove, out errorXml))
                return errorXml ?? string.Empty;

            // Each size in sizesToAdd becomes a new Paper with a fresh id.
            List<Paper> toAdd = sizesToAdd.Select(size => new Paper(Guid.NewGuid(), paperID, size)).ToList();
            if (toAdd.Count > 0 && !_db.DBGUI.UpdatePapers(toAdd, out errorXml))
                return errorXml ?? string.Empty;

            // The reload runs only after both database steps succeed. If the add fails, the kept
            // papers stay as they were before the removal until the next reload.
            UpdatePaperPool(new[] { paperID });
            return null;
        }

        public string UpdatePaperSizes(List<Guid> sizesForDelete, Dictionary<Guid, PaperSizeSettings> sizesToAdd)
        {
            string errorXml;
            // Ids of sizes the pool does not hold are ignored.
            List<PaperSizeSettings> toRemove = sizesForDelete.Select(GetPaperSizeSettings).Where(s => s != null).ToList();
            if (toRemove.Count > 0 && !_db.DBGUI.RemovePaperSizes(toRemove, out errorXml))
                return errorXml ?? string.Empty;

            if (sizesToAdd.Count > 0 && !_db.DBGUI.UpdatePaperSizes(sizesToAdd.Values, out errorXml))
                return errorXml ?? string.Empty;

            // Reloads and reports every type id, since one size can belong to many types.
            UpdatePaperPool();
            return null;
        }

        #endregion
    }
}
