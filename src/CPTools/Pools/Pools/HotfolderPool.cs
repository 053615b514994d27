/*
 * Keeps the hotfolders from the database in a dictionary keyed by id and answers lookups by id or
 * name from snapshots. The whole set is replaced on Init and on each hotfolder update event.
 * Changes go to the database first and then into the dictionary, and state changes go through
 * SetHotfolderState, which writes the changed hotfolder back the same way. Init must run before
 * use: it hands over the workflow pool that ValidateCompletePool uses to count workflows, loads
 * the hotfolders and subscribes to updates. Validation checks the name, the path against other
 * hotfolders, and the licence through the workflow manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using QUARORIO.Workflow;
using QUARORIO.Workflow.Interfaces;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The hotfolders of the database, kept in memory and read again when the updates collector
    /// reports a hotfolder change. Made before the workflow pool, which it needs for its checks:
    /// Init hands it over and loads the hotfolders. Hotfolders whose type needs the standard API
    /// licence are put on hold while the licence is missing (CheckForStandardAPILicence).
    /// </summary>
    public class HotfolderPool : IHotfolderPool
    {
        private readonly ICPDatabase _db;
        private readonly IUpdatesCollector _updatesCollector;
        private readonly IWorkflowManager _workflowManager;
        private readonly string _hotfolderReferenceXml;
        private readonly object _lock = new object();
        /// <summary>
        /// Null until Init runs; ValidateCompletePool treats a null pool as no workflows.
        /// </summary>
        private IWorkflowPool _workflowPool;
        private Dictionary<Guid, IHotfolder> _hotfolders = new Dictionary<Guid, IHotfolder>();

        public HotfolderPool(ICPDatabase db, IUpdatesCollector updatesCollector, IWorkflowManager workflowManager, string hotfolderReferenceXml)
        {
            _db = db;
            _updatesCollector = updatesCollector;
            _workflowManager = workflowManager;
            _hotfolderReferenceXml = hotfolderReferenceXml;
        }

        public void Init(IWorkflowPool workflowPool)
        {
            _workflowPool = workflowPool;
            Load();
            if (_updatesCollector != null)
            {
                // Each call subscribes once more, so calling Init twice makes every update event
                // reload twice.
                _updatesCollector.UpdatesHotfolderEvent += new UpdatesDelegate(UpdatesCollector_UpdatesHotfolderEvent);
            }
        }

        private void UpdatesCollector_UpdatesHotfolderEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // Any hotfolder event, whatever items it lists, reloads the whole set.
            Load();
        }

        private void Load()
        {
            List<IWorkflowElement> elements;
            IQuarorioResult result = _db.DBGUI.Entities.GetHotfolders(out elements);
            // On a failed read the pool keeps its previous hotfolders instead of going empty.
            if (!result.Succeeded || elements == null)
            {
                return;
            }

            var hotfolders = new Dictionary<Guid, IHotfolder>();
            // Elements that are not hotfolders are skipped; a repeated id keeps the last one.
            foreach (IHotfolder hotfolder in elements.OfType<IHotfolder>())
            {
                hotfolders[hotfolder.ID] = hotfolder;
            }

            lock (_lock)
            {
                _hotfolders = hotfolders;
            }
        }

        private List<IHotfolder> Hotfolders
        {
            // Returns a copy, so loops here may call methods that change the dictionary without
            // breaking the enumeration.
            get { lock (_lock) { return _hotfolders.Values.ToList(); } }
        }

        /// <summary>
        /// Puts every hotfolder that needs the standard API licence on hold while the product has
        /// no such licence.
        /// </summary>
        public void CheckForStandardAPILicence()
        {
            foreach (IHotfolder hotfolder in Hotfolders)
            {
                // Hotfolders already on hold are passed over, so each is set on hold and written
                // back at most once per check.
                if (hotfolder.CurrentState != HotFolderState.Hold && _workflowManager.DoWeHaveProblemWithStandardAPILicence(hotfolder))
                {
                    SetHotfolderState(hotfolder.ID, HotFolderState.Hold, QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_License_Expiered);
                }
            }
        }

        public IQuarorioResult UpdateHotfolderPool(IHotfolder hotfolder)
        {
            if (hotfolder == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("hotfolder"));
            }

            // The dictionary changes only after the database accepts the hotfolder; a new id is
            // added and a known id replaced.
            if (!_db.DBGUI.SetHotfolder(hotfolder.ID, hotfolder))
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.DbError);
            }

            lock (_lock)
            {
                _hotfolders[hotfolder.ID] = hotfolder;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IHotfolder CloneHotfolder(Guid hotfolderID)
        {
            IHotfolder hotfolder = GetHotfolder(hotfolderID);
            // An unknown id gives null without calling the factory.
            return hotfolder != null ? (IHotfolder)WorkflowStructureFactory.Create(hotfolder) : null;
        }

        /// <summary>
        /// A copy with a new ID and a name not yet in use; not yet stored.
        /// </summary>
        public IHotfolder DuplicateHotfolder(Guid hotfolderID)
        {
            IHotfolder duplicate = CloneHotfolder(hotfolderID);
            if (duplicate == null)
            {
                return null;
            }

            duplicate.ID = Guid.NewGuid();
            string baseName = duplicate.Name;
            int number = 1;
            // Numbering starts at 1 and always adds a suffix: copying "Scan" gives "Scan (1)", or
            // "Scan (2)" if that is taken, and copying "Scan (1)" gives "Scan (1) (1)".
            do
            {
                duplicate.Name = string.Format("{0} ({1})", baseName, number++);
            }
            while (IsHotfolderNameInUse(duplicate.ID, duplicate.Name));

            return duplicate;
        }

        public IQuarorioResult RemoveHotfolder(Guid hotfolderID)
        {
            string errorXml;
            if (!_db.DBGUI.RemoveHotfolder(hotfolderID, out errorXml))
            {
                // The database may return an error text, which becomes the result message; without
                // one the result is a plain database error.
                return string.IsNullOrEmpty(errorXml)
                    ? QuarorioResultFactory.GetError(QuarorioResultType.DbError)
                    : QuarorioResultFactory.GetCustomError(errorXml);
            }

            lock (_lock)
            {
                _hotfolders.Remove(hotfolderID);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IHotfolder GetHotfolder(Guid hotfolderID)
        {
            lock (_lock)
            {
                IHotfolder hotfolder;
                return _hotfolders.TryGetValue(hotfolderID, out hotfolder) ? hotfolder : null;
            }
        }

        public IHotfolder GetHotfolder(string hotfolderName)
        {
            // Case is ignored, and with several matches the first in dictionary order is returned.
            return Hotfolders.FirstOrDefault(h => string.Equals(h.Name, hotfolderName, StringComparison.InvariantCultureIgnoreCase));
        }

        public IHotfolder[] GetAllHotfolders()
        {
            return Hotfolders.ToArray();
        }

        public bool IsHotfolderNameInUse(Guid hotfolderId, string hotfolderName)
        {
            return Hotfolders.Any(h => h.ID != hotfolderId && string.Equals(h.Name, hotfolderName, StringComparison.InvariantCultureIgnoreCase));
        }

        public bool IsImpositionHotfolder(Guid hotfolder)
        {
            IHotfolder hf = GetHotfolder(hotfolder);
            return hf != null && hf.HotfolderType == HotfolderType.Imposition;
        }

        public IQuarorioResult SetHotfolderState(Guid hotfolderID, HotFolderState state, string message)
        {
            IHotfolder hotfolder = GetHotfolder(hotfolderID);
            if (hotfolder == null)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.NotFound);
            }

            // State and message are set on the pooled instance before the write, so they stay
            // changed in memory even if UpdateHotfolderPool then fails.
            hotfolder.CurrentState = state;
            hotfolder.Message = message;
            return UpdateHotfolderPool(hotfolder);
        }

        public Dictionary<Guid, string> GetHotfoldersList()
        {
            return Hotfolders.ToDictionary(h => h.ID, h => h.Name);
        }

        /// <summary>
        /// Validates every hotfolder and sets the state of those that fail to Error, of those
        /// that pass again after an error to Hold.
        /// </summary>
        public void ValidateCompletePool()
        {
            foreach (IHotfolder hotfolder in Hotfolders)
            {
                bool hasWorkflows = _workflowPool != null && _workflowPool.GetNumberOfWorkflowsForHotfolder(hotfolder.ID) > 0;
                IQuarorioResult result = ValidateHotfolder(hotfolder, hasWorkflows);
                // Only changes are written: a failing hotfolder not yet in Error moves to Error
                // with the validation message, an Error one that now passes goes to Hold with an
                // empty message, and all others keep their state.
                if (!result.Succeeded && hotfolder.CurrentState != HotFolderState.Error)
                {
                    SetHotfolderState(hotfolder.ID, HotFolderState.Error, result.UserMessage);
                }
                else if (result.Succeeded && hotfolder.CurrentState == HotFolderState.Error)
                {
                    SetHotfolderState(hotfolder.ID, HotFolderState.Hold, string.Empty);
                }
            }
        }

        public IQuarorioResult ValidateHotfolder(IHotfolder hf, bool hasRelatedWorkflows)
        {
            if (hf == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("hf"));
            }

            // An empty name and a name another hotfolder already uses, ignoring case, give the
            // same message.
            if (string.IsNullOrEmpty(hf.Name) || IsHotfolderNameInUse(hf.ID, hf.Name))
            {
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.NameAlreadyExists);
            }

            var conflicts = new Dictionary<HFValidationErrorTypes, List<IHotfolder>>();
            // Path conflicts are reported as the names of the other hotfolders using the same
            // folder, joined by commas.
            if (!IsHFContainValidPath(hf, ref conflicts))
            {
                return QuarorioResultFactory.GetCustomError(string.Join(", ", conflicts.SelectMany(c => c.Value).Select(h => h.Name)));
            }

            if (_workflowManager.DoWeHaveProblemWithStandardAPILicence(hf))
            {
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_License_Expiered);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public bool CheckDoesHotfolderExist(Guid hotfolderId)
        {
            return GetHotfolder(hotfolderId) != null;
        }

        public IList<string> InUseSmartHotfolderRule(Guid ruleId)
        {
            return Hotfolders.Where(h => h.RulesetForSmartHotfolder == ruleId).Select(h => h.Name).ToList();
        }

        /// <summary>
        /// False where the path of the hotfolder is empty or already the path of another
        /// hotfolder (those go to hfWithConflict under HF_PathAlreadyInUse).
        /// </summary>
        public bool IsHFContainValidPath(IHotfolder hotfolder, ref Dictionary<HFValidationErrorTypes, List<IHotfolder>> hfWithConflict)
        {
            if (hotfolder == null || string.IsNullOrEmpty(hotfolder.Path))
            {
                // The dictionary is not touched in this case, so it gets no entry for an empty
                // path.
                return false;
            }

            string path = NormalizePath(hotfolder.Path);
            // The hotfolder's own id is excluded, so a stored hotfolder never conflicts with
            // itself.
            List<IHotfolder> sameFolder = Hotfolders.Where(h => h.ID != hotfolder.ID && !string.IsNullOrEmpty(h.Path) && NormalizePath(h.Path) == path).ToList();
            if (sameFolder.Count == 0)
            {
                return true;
            }

            if (hfWithConflict == null)
            {
                hfWithConflict = new Dictionary<HFValidationErrorTypes, List<IHotfolder>>();
            }

            List<IHotfolder> list;
            // Conflicts are appended to an existing HF_PathAlreadyInUse list, so one dictionary
            // can collect the results of several checks.
            if (!hfWithConflict.TryGetValue(HFValidationErrorTypes.HF_PathAlreadyInUse, out list))
            {
                list = new List<IHotfolder>();
                hfWithConflict[HFValidationErrorTypes.HF_PathAlreadyInUse] = list;
            }

            list.AddRange(sameFolder);
            return false;
        }

        private static string NormalizePath(string path)
        {
            // Makes paths compare alike regardless of slash direction, a trailing slash and case:
            // "C:\In\" and "c:/in" both become "C:/IN".
            return path.Replace('\\', '/').TrimEnd('/').ToUpperInvariant();
        }
    }
}
