/*
 * Keeps all workflows from the database in a dictionary by id; Init fills it, and the updates
 * collector's workflow event rebuilds it. Reads copy the values under a lock, and writes replace
 * or edit the dictionary under it. UpdateWorkflowPool writes a workflow and its status to the
 * database and only then updates the cached entry. State changes and the check and fix-up passes
 * all end there. The in-use queries serialize each workflow and search that XML for entity ids as
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Types;
using QUARORIO.Workflow;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The workflows of the database, kept in memory and read again when the updates collector
    /// reports a workflow change. Whether an entity (paper, strip, standard …) is used by a
    /// workflow is answered from the workflow's stored XML, which names every entity it uses by
    /// its ID.
    /// </summary>
    public class WorkflowPool : IWorkflowPool
    {
        private readonly ICPSystem _system;
        private readonly object _lock = new object();
        /// <summary>
        /// Replaced wholesale by Load; otherwise changed only by UpdateWorkflowPool and
        /// RemoveWorkflow.
        /// </summary>
        private Dictionary<Guid, IWorkflow> _workflows = new Dictionary<Guid, IWorkflow>();

        public WorkflowPool(ICPSystem system)
        {
            _system = system;
        }

        public void Init()
        {
            // Without an updates collector the cache is filled only here, and later changes arrive
            // only through this pool's own methods.
            Load();
            if (_system.UpdatesCollector != null)
            {
                _system.UpdatesCollector.UpdatesWorkflowEvent += new UpdatesDelegate(UpdatesCollector_UpdatesWorkflowEvent);
            }
        }

        private void UpdatesCollector_UpdatesWorkflowEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // The update items and the fullRefresh flag are ignored; every workflow event reloads
            // the whole set.
            Load();
        }

        private void Load()
        {
            List<IWorkflowElement> elements;
            IQuarorioResult result = _system.SystemDB.DBGUI.Entities.GetWorkflows(out elements);
            // A failed or empty read keeps the current cache instead of clearing it.
            if (!result.Succeeded || elements == null)
            {
                return;
            }

            var workflows = new Dictionary<Guid, IWorkflow>();
            // Elements that are not IWorkflow are dropped; a repeated id keeps the last one.
            foreach (IWorkflow workflow in elements.OfType<IWorkflow>())
            {
                workflows[workflow.ID] = workflow;
            }

            lock (_lock)
            {
                _workflows = workflows;
            }
        }

        private List<IWorkflow> Workflows
        {
            // A copy of the values, so callers iterate without holding the lock.
            get { lock (_lock) { return _workflows.Values.ToList(); } }
        }

        #region Create, store, remove

        public IQuarorioResult CreateWorkflow(string initXML, out IWorkflow workflow)
        {
            workflow = null;
            try
            {
                // Any exception while building becomes an error result; a result that is not an
                // IWorkflow is reported as NotFound.
                workflow = WorkflowStructureFactory.Create(initXML) as IWorkflow;
            }
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }

            if (workflow == null)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.NotFound);
            }

            // A workflow without an id gets a fresh one; nothing is stored here.
            if (workflow.ID == Guid.Empty)
            {
                workflow.ID = Guid.NewGuid();
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult UpdateWorkflowPool(IWorkflow workflow)
        {
            if (workflow == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("workflow"));
            }

            // The state goes to Workflow.Status too, where the workflow overview reads it.
            if (!_system.SystemDB.DBGUI.SetWorkflow(workflow.ID, workflow) ||
                !_system.SystemDB.DBCommon.SetWorkflowStatus(workflow.ID, (int)workflow.CurrentWorkflowState, workflow.Message))
            {
                // Because of the short-circuit, the status write runs only after SetWorkflow
                // succeeds; if either write fails the cached entry is left as it was.
                return QuarorioResultFactory.GetError(QuarorioResultType.DbError);
            }

            lock (_lock)
            {
                // Adds the workflow when new, replaces the entry otherwise.
                _workflows[workflow.ID] = workflow;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IWorkflow CloneWorkflow(Guid workflowID)
        {
            IWorkflow workflow = GetWorkflow(workflowID);
            // The factory builds the result from the cached workflow; null when the id is not
            // cached.
            return workflow != null ? (IWorkflow)WorkflowStructureFactory.Create(workflow) : null;
        }

        /// <summary>
        /// A copy with a new ID and a name not yet in use; not yet stored.
        /// </summary>
        public IWorkflow DuplicateWorkflow(Guid workflowID)
        {
            IWorkflow duplicate = CloneWorkflow(workflowID);
            if (duplicate == null)
            {
                return null;
            }

            // The new id is set before the name search, so the original's own name counts as
            // taken.
            duplicate.ID = Guid.NewGuid();
            string baseName = duplicate.Name;
            int number = 1;
            // Tries suffixes 1, 2, … until no other workflow has the name, case ignored. With
            // "Proof (1)" taken, a workflow named "Proof" becomes "Proof (2)".
            do
            {
                duplicate.Name = string.Format("{0} ({1})", baseName, number++);
            }
            while (IsWorkflowNameInUse(duplicate.ID, duplicate.Name));

            return duplicate;
        }

        public IQuarorioResult RemoveWorkflow(Guid workflowID)
        {
            IQuarorioResult result = _system.SystemDB.DBGUI.RemoveWorkflow(workflowID);
            // The cache drops the workflow only when the database removal succeeded.
            if (result.Succeeded)
            {
                lock (_lock)
                {
                    _workflows.Remove(workflowID);
                }
            }

            return result;
        }

        public IQuarorioResult SetWorkflowState(Guid workflowID, WorkflowState state, String message)
        {
            IWorkflow workflow = GetWorkflow(workflowID);
            if (workflow == null)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.NotFound);
            }

            // The cached object itself is changed and then stored.
            workflow.CurrentWorkflowState = state;
            workflow.Message = message;
            return UpdateWorkflowPool(workflow);
        }

        #endregion

        #region Queries

        public IWorkflow GetWorkflow(Guid workflowID)
        {
            lock (_lock)
            {
                IWorkflow workflow;
                // This returns the cached instance itself; null for an unknown id.
                return _workflows.TryGetValue(workflowID, out workflow) ? workflow : null;
            }
        }

        public IWorkflow GetWorkflowByName(string workflowName)
        {
            // Names compare case-insensitively under the invariant culture; the first match in
            // dictionary order wins.
            return Workflows.FirstOrDefault(w => string.Equals(w.Name, workflowName, StringComparison.InvariantCultureIgnoreCase));
        }

        public IWorkflow[] GetAllWorkflows()
        {
            return Workflows.ToArray();
        }

        public List<IWorkflow> GetAllWorkflowsForHotfolder(Guid hotfolderID)
        {
            return Workflows.Where(w => w.Hotfolder == hotfolderID).ToList();
        }

        public int GetNumberOfWorkflowsForHotfolder(Guid hotfolderID)
        {
            return Workflows.Count(w => w.Hotfolder == hotfolderID);
        }

        public List<Guid> GetAllWorkflowsIDsForHotfolder(Guid hotfolderID)
        {
            return GetAllWorkflowsForHotfolder(hotfolderID).Select(w => w.ID).ToList();
        }

        public IList<IWorkflow> GetAllWorkflowsForHotfolderSorted(Guid hotfolderID)
        {
            // OrderBy is stable, so equal indices keep their cached order.
            return GetAllWorkflowsForHotfolder(hotfolderID).OrderBy(w => w.SequenceOrderIndex).ToList();
        }

        /// <summary>
        /// Per hotfolder, its workflows by their sequence order; a workflow whose index is taken
        /// goes behind the last one.
        /// </summary>
        public void GetAllWorkflowsForHotfoldersSorted(ref IDictionary<Guid, SortedList<int, IWorkflow>> hotfolderWorkflowCollection)
        {
            // A null dictionary is replaced by a new one; an existing one is added to, not
            // cleared.
            if (hotfolderWorkflowCollection == null)
            {
                hotfolderWorkflowCollection = new Dictionary<Guid, SortedList<int, IWorkflow>>();
            }

            // Visiting workflows by ascending index means a clash always moves the later workflow
            // to the end.
            foreach (IWorkflow workflow in Workflows.OrderBy(w => w.SequenceOrderIndex))
            {
                SortedList<int, IWorkflow> list;
                if (!hotfolderWorkflowCollection.TryGetValue(workflow.Hotfolder, out list))
                {
                    list = new SortedList<int, IWorkflow>();
                    hotfolderWorkflowCollection[workflow.Hotfolder] = list;
                }

                int index = workflow.SequenceOrderIndex;
                if (list.ContainsKey(index))
                {
                    // The last key plus one is never taken. Indices 1, 2, 2 give keys 1, 2, 3, and
                    // with a prefilled list holding 1 and 5 a new 1 becomes 6.
                    index = list.Keys[list.Count - 1] + 1;
                }

                list.Add(index, workflow);
            }
        }

        public bool IsWorkflowNameInUse(Guid workflowID, String workflowName)
        {
            // The workflow's own id is excluded, so keeping its current name is no clash; case is
            // ignored.
            return Workflows.Any(w => w.ID != workflowID && string.Equals(w.Name, workflowName, StringComparison.InvariantCultureIgnoreCase));
        }

        public Dictionary<Guid, string> GetWorkflowList()
        {
            // Ids come from dictionary keys and are unique, so ToDictionary meets no duplicate.
            return Workflows.ToDictionary(w => w.ID, w => w.Name);
        }

        public bool HasActiveWorkflowAssigned(Guid hotfolderID)
        {
            return Workflows.Any(w => w.Hotfolder == hotfolderID && w.IsActive);
        }

        #endregion

        #region Defaults

        /// <summary>
        /// A new workflow from the workflow defaults file (setting WorkflowDefaults); null where
        /// there is none.
        /// </summary>
        public IWorkflow GetWorkflowFromDefaults()
        {
            return CreateFromDefaultsFile("WorkflowDefaults");
        }

        /// <summary>
        /// A new workflow from the imposition proofer workflow defaults file, with printer
        /// properties for the given printer.
        /// </summary>
        public IWorkflow GetImpositionProoferWorkflowFromDefaults(Guid printerId)
        {
            IWorkflow workflow = CreateFromDefaultsFile("ImpositionProoferWorkflowDefaults");
            // Printer properties are added only when the defaults hold no settings for that
            // printer yet.
            if (workflow != null && !workflow.WFPrinterSettings.ContainsKey(printerId))
            {
                _system.WorkflowManager.AddWorkflowPrinterProperties(workflow, printerId);
            }

            return workflow;
        }

        private IWorkflow CreateFromDefaultsFile(string typeString)
        {
            string customFile = string.Empty;
            // customFile is passed by reference as the call requires; its value is not used here.
            string xml = _system.SystemDefaults.GetDefaultsFromFile(typeString, ref customFile);
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            IWorkflow workflow;
            if (!CreateWorkflow(xml, out workflow).Succeeded)
            {
                return null;
            }

            // Every call gives a fresh id even if the defaults file carries one, so repeated use
            // never repeats an id.
            workflow.ID = Guid.NewGuid();
            return workflow;
        }

        public bool SetJobMarksDefaultValues(IFrame defaultFrame)
        {
            return _system.SystemPools.JobTemplatePool.SetJobMarksDefaults(_system, defaultFrame);
        }

        #endregion

        #region In use

        /// <summary>
        /// The names of the workflows whose stored XML names all the given IDs.
        /// </summary>
        private IList<string> InUse(IEnumerable<IWorkflow> workflows, params Guid[] ids)
        {
            // Each workflow is serialized anew and searched for every id's default text form, case
            // ignored; one that fails to serialize is skipped. Guid.Empty ids are dropped, so
            // passing only Guid.Empty matches every workflow. With two ids both must occur,
            // anywhere in the XML.
            var names = new List<string>();
            foreach (IWorkflow workflow in workflows)
            {
                string xml;
                if (!WorkflowStructureFactory.GetXml(string.Empty, workflow, out xml).Succeeded || string.IsNullOrEmpty(xml))
                {
                    continue;
                }

                if (ids.Where(id => id != Guid.Empty).All(id => xml.IndexOf(id.ToString(), StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    names.Add(workflow.Name);
                }
            }

            return names;
        }

        public IList<String> InUseCaliContainer(Guid caliContainerId)
        {
            return InUse(Workflows, caliContainerId);
        }

        public IList<String> InUsePaper(Guid paperId)
        {
            return InUse(Workflows, paperId);
        }

        public IList<String> InUseSpotColor(Guid spotColorId, Guid spotColorDetail)
        {
            return InUse(Workflows, spotColorId, spotColorDetail);
        }

        public IList<String> InUseStandard(Guid StandardId, Guid standardDetail)
        {
            return InUse(Workflows, StandardId, standardDetail);
        }

        public IList<String> InUseStrip(Guid stripId)
        {
            return InUse(Workflows, stripId);
        }

        public IList<String> InUseChannelMappingRule(Guid channelMappingRuleId)
        {
            return InUse(Workflows, channelMappingRuleId);
        }

        public IList<String> InUseLabelTemplate(Guid labelId)
        {
            return InUse(Workflows, labelId);
        }

        public IList<String> InUseChannelMappingRule(Guid workflowId, Guid channelMappingRuleId)
        {
            // Restricts the search to the one workflow, giving its name or an empty list.
            return InUse(Workflows.Where(w => w.ID == workflowId), channelMappingRuleId);
        }

        public IList<String> InUseRemoteSite(Guid id)
        {
            // Matches on the RemoteSiteId property instead of the XML.
            return Workflows.Where(w => w.RemoteSiteId == id).Select(w => w.Name).ToList();
        }

        /// <summary>
        /// The names of the jobs with frames made by the workflow.
        /// </summary>
        public IList<String> GetActiveJobsForWorkflow(Guid id)
        {
            var names = new List<string>();
            IDbGUI db = _system.SystemDB.DBGUI;
            Dictionary<Guid, Guid> framesForJobs = db.GetFramesForJobs();
            IEnumerable<WorkflowPrinterForFrame> frameInfos;
            // Any failed read yields an empty list instead of an error.
            if (framesForJobs == null || !db.GetWorkflowPrinterIDFromFrames(framesForJobs.Keys, out frameInfos) || frameInfos == null)
            {
                return names;
            }

            // Distinct reads each job once; names are checked too, so two jobs of the same name
            // appear once.
            foreach (Guid jobID in frameInfos.Where(f => f.WorkflowID == id).Select(f => f.JobID).Distinct())
            {
                IJob job;
                if (db.ReadJob(jobID, out job) && job != null && !names.Contains(job.Name))
                {
                    names.Add(job.Name);
                }
            }

            return names;
        }

        #endregion

        #region Checks

        /// <summary>
        /// A workflow whose hotfolder no longer exists, or that uses a printer that is no longer
        /// installed, goes to Error; one that passes again after an error to Hold.
        /// </summary>
        public void ValidateCompletePool()
        {
            foreach (IWorkflow workflow in Workflows)
            {
                CheckForNotActivatedItems(workflow);
            }
        }

        public void CheckForNotActivatedItems(IWorkflow wf)
        {
            if (wf == null)
            {
                return;
            }

            bool hotfolderMissing = !_system.SystemPools.HotfolderPool.CheckDoesHotfolderExist(wf.Hotfolder);
            List<Guid> missingPrinters = wf.WFPrinterSettings.Keys.Where(p => _system.SystemPools.PrinterPool.GetPrinter(p) == null).ToList();
            // Only a change of state is stored: a workflow already in Error is not written again
            // while items are missing.
            if ((hotfolderMissing || missingPrinters.Count > 0) && wf.CurrentWorkflowState != WorkflowState.Error)
            {
                // The message is the missing hotfolder's id when the hotfolder is the cause,
                // otherwise the missing printer ids joined by ", ".
                SetWorkflowState(wf.ID, WorkflowState.Error, hotfolderMissing ? wf.Hotfolder.ToString() : string.Join(", ", missingPrinters));
            }
            else if (!hotfolderMissing && missingPrinters.Count == 0 && wf.CurrentWorkflowState == WorkflowState.Error)
            {
                // Recovery goes to Hold, not to the state before the error, and clears the
                // message.
                SetWorkflowState(wf.ID, WorkflowState.Hold, string.Empty);
            }
        }

        /// <summary>
        /// After an update of the database content, brings every workflow in line with the
        /// updated entities (standards' printers, screen sets, background) and stores it.
        /// </summary>
        public void FixWorkflowsAfterUpdate()
        {
            foreach (IWorkflow workflow in Workflows)
            {
                IWorkflowElement element = workflow;
                // The element is passed by ref because the manager may replace it; only a result
                // that is an IWorkflow is stored.
                _system.WorkflowManager.UpdatePrintersForColorProofStandard(ref element);
                _system.WorkflowManager.Update1BitScreenSet(ref element);
                _system.WorkflowManager.UpdateBackground(ref element);
                IWorkflow updated = element as IWorkflow;
                if (updated != null)
                {
                    // The result of storing is not checked; a failure leaves that workflow's cache
                    // entry as it was and the loop goes on.
                    UpdateWorkflowPool(updated);
                }
            }
        }

        /// <summary>
        /// Stores again every workflow that uses the pattern, so the hotfolder service reads the
        /// changed pattern.
        /// </summary>
        public void UpdateWorkflowsOnPatternChange(Guid patternId)
        {
            // Users are matched back by name, so every workflow sharing a name with a user of the
            // pattern is stored too.
            IList<string> names = InUse(Workflows, patternId);
            foreach (IWorkflow workflow in Workflows.Where(w => names.Contains(w.Name)))
            {
                // Storing the unchanged object rewrites both the workflow and its status.
                UpdateWorkflowPool(workflow);
            }
        }

        #endregion
    }
}
