/*
 * Exports and imports hotfolders together with their attached workflows and smart-hotfolder rule
 * set. On export, SerializationGetXml turns the current hotfolder into XML. SerializeReference
 * then serializes each attached workflow and the rule set as separate entities and appends an
 * AttachedWorkflows list of IDs, and SerializationMarkResources tags the path elements. On import,
 * DeserializationCreateObject rebuilds and validates the hotfolder, and DeserializeReference
 * creates child tasks and fills two per-hotfolder workflow dictionaries.
 * DeserializeCompareDataTypeInstance and SaveEntityToColorProof read those dictionaries, so
 * DeserializeReference must run before them. AddLegacyEntityXmlInContainer converts the older
 * single-file layout into container entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.ExportImport;

using QUARORIO.Types;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;

using QUARORIO.ExportImport.CommonHelpers;

using QUARORIO.ExportImport.ComparerClasses;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.Localized.Resources.Properties;
using BasicTools.Logging;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Task driven by the base pipeline through the overridden hooks. Hotfolders holds every
    /// hotfolder handled by this task, and _hotfolder is the one the current step works on.
    /// </summary>
    public class QuarorioExportImportHotfolder : QuarorioCpBaseExportImportTask, IExportImportHotfolder
    {
        /// <summary>
        /// Maps a hotfolder ID to the IDs of the workflows deserialized as its references during
        /// import. A key exists only once at least one workflow was deserialized. The comparison
        /// uses it to judge whether the workflow sets match, and the save step uses it to decide
        /// which local workflows to remove.
        /// </summary>
        Dictionary<Guid, List<Guid>> _hotfolderWorkflowsIDsDictionary = new Dictionary<Guid, List<Guid>>();
        /// <summary>
        /// Same keys as the ID dictionary, but holds the workflow objects so their
        /// SequenceOrderIndex can be compared with the local workflows.
        /// </summary>
        Dictionary<Guid, List<IWorkflow>> _hotfolderWorkflows = new Dictionary<Guid, List<IWorkflow>>();

        #region Properties

        /// <summary>
        /// Gets the IDs of the workflows attached to each hotfolder.
        /// </summary>
        /// <value>The workflow IDs per hotfolder ID.</value>
        public Dictionary<Guid, List<Guid>> HotfolderWorkflowsIDsDictionary
        {
            // Returns the field itself, so callers see and can change the same dictionary this
            // task uses.
            get { return _hotfolderWorkflowsIDsDictionary; }
        }

        /// <summary>
        /// Set per export step by SerializationSetCurrentEntity and on import by
        /// DeserializationCreateObject; most methods below dereference it without a null check.
        /// </summary>
        private IHotfolder _hotfolder = null;
        public IHotfolder Hotfolder
        {
            get { return _hotfolder; }
            set { _hotfolder = value; }
        }

        private List<IHotfolder> _hotfolders = new List<IHotfolder>();
        public List<IHotfolder> Hotfolders
        {
            get { return _hotfolders; }
            set
            {
                _hotfolders = value;
                // Keeps NumberOfEntitiesForExport equal to the list size; assigning null leaves
                // the previous count in place.
                if (_hotfolders != null) NumberOfEntitiesForExport = _hotfolders.Count;
            }
        }

        protected override string ResourceTypeName
        {
            get { return QuarorioExportImportResource.Hotfolder; }
        }

        #endregion

        #region Constructors

        public QuarorioExportImportHotfolder(ICPExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer,
                                       QUARORIO.Shared.Tools.ExportImportTool.IExportImportEntityTool exportImportEntityTool, ExportImport.Interfaces.IRemovedEntitiesHandler removedEntitiesHandler) :
            base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
        {
            InitData();
        }

        #endregion

        private void InitData()
        {
            // Starts every instance with an empty Password.
            this.Password = String.Empty;
        }

        #region Methods

        #region deserialization methods

        /// <summary>
        /// Order matters here: the licence and PPD checks both read _hotfolder, so they run only
        /// after the object has been built and stored.
        /// </summary>
        protected override void DeserializationCreateObject()
        {
            // stop if aborted
            if (_aborted) return;

            IWorkflowElement wfElement = null;
            // The accessor is keyed by the interface's full type name and receives the inner XML
            // of the resource document. A null element means the XML did not yield a hotfolder,
            // which is raised as a schema validation error.
            ExportImportSystem.WorkflowAccessor.GetWorkflowElement(typeof(IHotfolder).FullName, _resourceXml.InnerXml, out wfElement);

            if (wfElement != null)
            {
                _hotfolder = (IHotfolder)wfElement;
                // Appends to the field directly, so unlike the Hotfolders setter this does not
                // update NumberOfEntitiesForExport.
                this._hotfolders.Add(this._hotfolder);
                OnJobChanged(string.Format(QuarorioExportImportResource.QuarorioExportImportProgressBar_ObjectDeserialized, QuarorioExportImportResource.Hotfolder));
            }
            else
            {
                throw new QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.XmlSchemaValidatioError, String.Format(QuarorioExportImportResource.QuarorioExportImport_InvalidXmlFile, QuarorioExportImportResource.Hotfolder));
            }

            // #9755 check the standard API licence
            CheckStandardAPILic();

            //since there is no option for PPD upload CP overwrites existing PPD file with the one provided in the tool (soo) check if selected PPDfile exist else throw exception to not proceed with import 
            CheckPPDFile();
        }


        /// <summary>
        /// Builds child tasks for the attached workflows first and then for the rule set,
        /// collecting both in one list. The list is registered under the hotfolder ID only if it is
        /// not empty, so later readers must test ContainsKey first.
        /// </summary>
        protected override void DeserializeReference()
        {

            List<IExportImportTask> relatedTasks = new List<IExportImportTask>();
            //Check if there are any workflows attached to the HF
            this.CheckWorkflows(relatedTasks);

            this.CheckSmartHotfolderRules(relatedTasks);

            if (relatedTasks.Count > 0)
                RelatedExportImportTasks.Add(_hotfolder.ID, relatedTasks);
        }
        /// <summary>
        /// Creates a reference import task for the rule set only if the hotfolder names one, the
        /// container holds a non-null entry for it and that entry is not flagged Imported. A rule
        /// set that is already imported therefore yields no task.
        /// </summary>
        private void CheckSmartHotfolderRules(List<IExportImportTask> relatedTasks)
        {
            var ruleID = _hotfolder.RulesetForSmartHotfolder;
            if (ruleID != Guid.Empty && ExportImportContainer[ruleID] != null && ExportImportContainer[ruleID].Value != null && !ExportImportContainer[ruleID].Imported)
            {
                QuarorioExportImportSmartHotfolderRule eiObj = new QuarorioExportImportSmartHotfolderRule(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                eiObj.CP523Version = CP523Version;
                eiObj.WorkflowId = _hotfolder.ID;
                // Progress messages from the child reach this task through
                // ExportImport_ReferenceChanged only while it deserializes. The handler is removed
                // right after, which works because delegates with the same target and method
                // compare equal.
                eiObj.JobChanged += new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImport_ReferenceChanged);
                eiObj.ImportAsReference = true;
                eiObj.DeserializeObject(ruleID);
                eiObj.JobChanged -= new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImport_ReferenceChanged);
                relatedTasks.Add(eiObj);
            }
        }
        /// <summary>
        /// Check whether workflows  are attached to the HF
        /// </summary>
        /// <param name="relatedTasks"></param>
        private void CheckWorkflows(List<IExportImportTask> relatedTasks)
        {
            // The relative XPath is evaluated from the document node, so it matches the root
            // Hotfolder element that AddWorkflows extends on export.
            XmlNodeList workflowList = _resourceXml.SelectNodes("Hotfolder/AttachedWorkflows/WorkflowID");

            if (workflowList != null && workflowList.Count > 0)
            {
                int count = workflowList.Count;
                for (int i = 0; i < count; i++)
                {
                    // Each WorkflowID text must parse as a GUID; otherwise the constructor throws
                    // and stops the reference step.
                    Guid workflowID = new Guid(workflowList[i].InnerText);
                    //check if  the workflow was selected for export
                    if (ExportImportContainer[workflowID] != null && ExportImportContainer[workflowID].Value != null)
                    {
                        QuarorioExportImportWorkflow eiObj = new QuarorioExportImportWorkflow(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                        eiObj.CP523Version = CP523Version;
                        eiObj.JobChanged += new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImport_ReferenceChanged);
                        eiObj.ImportAsReference = true;
                        // Ties the deserialized workflow to this hotfolder for the import.
                        eiObj.RelatedHotfolderIDForImport = _hotfolder.ID;
                        eiObj.DeserializeObject(workflowID);
                        eiObj.JobChanged -= new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImport_ReferenceChanged);

                        // Both lists are created on first use, so the dictionaries have a key only
                        // for hotfolders that got at least one workflow.
                        // DeserializeCompareDataTypeInstance relies on this to tell "no workflows"
                        // from "some workflows".
                        if (!_hotfolderWorkflowsIDsDictionary.ContainsKey(_hotfolder.ID))
                        {
                            _hotfolderWorkflowsIDsDictionary[_hotfolder.ID] = new List<Guid>();
                        }
                        // The ID is read from the deserialized workflow object, not from the XML
                        // text.
                        _hotfolderWorkflowsIDsDictionary[_hotfolder.ID].Add(eiObj.Workflow.ID);
                        if (!_hotfolderWorkflows.ContainsKey(_hotfolder.ID))
                        {
                            _hotfolderWorkflows[_hotfolder.ID] = new List<IWorkflow>();
                        }
                        _hotfolderWorkflows[_hotfolder.ID].Add(eiObj.Workflow);
                        
                        relatedTasks.Add(eiObj);
                        // Merges the child's refresh paths into this task's list, skipping paths
                        // that are already present.
                        foreach (string path in eiObj.RefreshList)
                        {
                            if (!RefreshList.Contains(path)) RefreshList.Add(path);
                        }
                    }
                    // Reported after each ID, skipped ones included, with integer division done
                    // before the cast to double. With count 3 the values are 0, 33 and 66, so 100
                    // is never sent from here. The fixed values 60 and 80 are passed along
                    // unchanged.
                    OnProgressChanged(60d, 80d, (double)(((i * 100)) / count));
                }
            }
        }

        /// <summary>
        /// Check license
        /// </summary>
        private void CheckStandardAPILic()
        {
            // A reported licence problem throws StandardsAPILicenceDifference, which aborts the
            // create step after the hotfolder has already been added to Hotfolders.
            bool doWeHaveProblems = ExportImportSystem.WorkflowManager.DoWeHaveProblemWithStandardAPILicence(_hotfolder);
            if (doWeHaveProblems)
                throw new QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.StandardsAPILicenceDifference, Resources.HFInputValidator_ValidateSmartJobticketLic);
        }
        /// <summary>
        /// Swaps the PPD path stored in the imported hotfolder for the full path of a PPD already
        /// in the local pool, matched by file name alone and ignoring case. If there is no match,
        /// or the pool returns no list, it throws, so import stops. A null or empty PPDFile skips
        /// the check.
        /// </summary>
        private void CheckPPDFile()
        {
            if (!string.IsNullOrEmpty(_hotfolder.PPDFile))
            {
                // FileInfo is used only to get the file name, so a path ending in "A.ppd" matches
                // a pool file "a.PPD" in any directory.
                FileInfo hotFolderFileInfo = new FileInfo(_hotfolder.PPDFile);
                List<string> ppdFileNames = SystemPools.PPDPool.GetPPDFileNames();
                string selectedPPDPathName = null;
                if (ppdFileNames != null)
                {
                    foreach (string fileName in ppdFileNames)
                    {
                        // Holds the current candidate and is reset to null on a mismatch. After
                        // the loop, null means no name matched, and that includes an empty list.
                        selectedPPDPathName = SystemPools.PPDPool.GetPPDFilePathName(fileName);
                        FileInfo systemPPDFileInfo = new FileInfo(selectedPPDPathName);
                        if (hotFolderFileInfo.Name.ToLower() == systemPPDFileInfo.Name.ToLower())
                            break;
                        else
                            selectedPPDPathName = null;
                    }
                    if (selectedPPDPathName == null)
                        throw new QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.GeneralXmlValidationError, string.Format(QuarorioExportImportResource.QuarorioExportImport_FileNotFound, _hotfolder.PPDFile));
                    else
                    {
                        // The first matching pool entry wins.
                        _hotfolder.PPDFile = selectedPPDPathName;
                    }
                }
                else
                    throw new QuarorioExportImportException(CPTypes.ExportImport.QuarorioExportImportConstantsEnums.QuarorioExportImportError.GeneralXmlValidationError, string.Format(QuarorioExportImportResource.QuarorioExportImport_FileNotFound, _hotfolder.PPDFile));
            }
        }
        #endregion

        #region serialization methods

        #region save to color proof methods

        /// <summary>
        /// Saves the entity to color proof.
        /// </summary>
        protected override void SaveEntityToColorProof()
        {
            // Works in three passes over the compare results. It first refreshes each hotfolder
            // chosen for import in the pool and disables it, then saves its dependent workflow and
            // rule tasks, and finally removes local workflows attached to it that were not
            // imported. Any exception is logged and the method returns normally, so the passes
            // after the failure point do not run.
            try
            {
                OnJobChanged(QuarorioExportImportResource.QuarorioExportImportHotfolder_SavingInDatabase, 0);
                decimal index = 0;
                // Decimal avoids integer division. For 3 results the steps are 1/3*100 = 33.3,
                // shown as 33, then 66 and 100. With no results the loop body never runs, so there
                // is no division by zero.
                decimal totalCount = this.QuarorioImportCompareResults.Count;

                foreach (IQuarorioImportCompareResult compareResult in this.QuarorioImportCompareResults)
                {
                    index++;
                    OnProgressChanged((int)(index / totalCount * 100));

                    if (compareResult.DoImport)
                    {
                        // disable hf in hf pool
                        var hotfolder = Hotfolders.Find(hf => hf.ID == compareResult.DataTypeID);
                        // The compare result is matched to a hotfolder by DataTypeID. A result
                        // with no matching entry in Hotfolders is skipped.
                        if (hotfolder != null)
                        {
                            SystemPools.HotfolderPool.UpdateHotfolderPool(hotfolder);
                            SystemPools.HotfolderPool.SetHotfolderState(hotfolder.ID, HotFolderState.Disabled, string.Empty);
                        }
                    }
                }

                //Wait a second as the state is always set later by the CTS oracle function
                System.Threading.Thread.Sleep(1000);
                //Import dependences
                foreach (IQuarorioImportCompareResult compareResult in this.QuarorioImportCompareResults)
                {
                    // Dependencies are saved only for hotfolders chosen for import that have
                    // registered child tasks.
                    if (compareResult.DoImport && RelatedExportImportTasks.ContainsKey(compareResult.DataTypeID))
                    {
                        foreach (IExportImportTask eiTask in RelatedExportImportTasks[compareResult.DataTypeID])
                        {
                            if (eiTask.QuarorioImportCompareResults != null && eiTask.QuarorioImportCompareResults.Count > 0)
                            {
                                // Only the first compare result of each child task is checked.
                                IQuarorioImportCompareResult depCompareResult = eiTask.QuarorioImportCompareResults[0];
                                // A dependency is saved if it is new (ImportPossible and not
                                // OverwritePossible) or if it exists and the user chose to import
                                // it. For example, ImportPossible=true with
                                // OverwritePossible=false is saved, while OverwritePossible=true
                                // with DoImport=false is skipped.
                                if ((depCompareResult.ImportPossible && !depCompareResult.OverwritePossible) ||
                                    (depCompareResult.OverwritePossible && depCompareResult.DoImport))
                                {
                                    // The child's progress is forwarded through
                                    // task_ProgressChanged only while it saves.
                                    eiTask.ProgressChanged += new EventHandler<QuarorioExportImportProgressChangedEventArgs>(task_ProgressChanged);
                                    eiTask.DeserializeSaveInColorProof(false);
                                    eiTask.ProgressChanged -= new EventHandler<QuarorioExportImportProgressChangedEventArgs>(task_ProgressChanged);
                                }
                            }
                        }
                    }
                }

                foreach (IQuarorioImportCompareResult compareResult in this.QuarorioImportCompareResults)
                {
                    if (!compareResult.DoImport) continue;
                    Guid hotfolderID = compareResult.DataTypeID;
                    // remove created but not imported workflows
                    // get current workflows
                    List<Guid> currentWorkflows = SystemPools.WorkflowPool.GetAllWorkflowsIDsForHotfolder(hotfolderID);
                    // Reads the hotfolder's workflows from the pool after the dependency pass. Any
                    // ID missing from the imported set is marked for removal, and when the
                    // hotfolder had no imported workflows at all, every local workflow of it is
                    // removed.
                    List<Guid> workflowsToRemove = new List<Guid>();
                    // fill list with workflows to remove
                    foreach (var wfID in currentWorkflows)
                    {
                        if (!_hotfolderWorkflowsIDsDictionary.ContainsKey(hotfolderID) ||
                            !_hotfolderWorkflowsIDsDictionary[hotfolderID].Contains(wfID))
                        {
                            workflowsToRemove.Add(wfID);
                        }
                    }
                    // remove from DB
                    foreach (var wfID in workflowsToRemove)
                    {
                        SystemPools.WorkflowPool.RemoveWorkflow(wfID);
                    }
                }
            }
            catch (Exception error)
            {
                // The error is only logged; the caller gets no signal that the save stopped
                // partway.
                Logging.LogException(error);
            }
        }
        #endregion

        /// <summary>
        /// Requires _hotfolder to be set, either by SerializationSetCurrentEntity or by
        /// DeserializationCreateObject.
        /// </summary>
        protected override Guid SerializationDeserializationGetID()
        {
            return _hotfolder.ID;
        }

        protected override void SerializationSetCurrentEntity()
        {
            // The base pipeline sets _currentEntityIndex, which must be a valid index into
            // Hotfolders.
            _hotfolder = _hotfolders[_currentEntityIndex];
        }

        /// <summary>
        /// If no hotfolder is set, _resourceXml is left unchanged.
        /// </summary>
        protected override void SerializationGetXml()
        {
            if (_hotfolder != null)
            {
                try
                {
                    string xml = string.Empty;
                    ExportImportSystem.WorkflowAccessor.GetWorkflowElementXml(typeof(IHotfolder).FullName, _hotfolder, out xml);
                    // LoadXml replaces the whole document. AddWorkflows later appends to the root
                    // of this new document, so this step has to come first.
                    _resourceXml.LoadXml(xml);
                }
                catch (Exception Exception)
                {
                    HandleSerializationGetXmlExcpetion(Exception);
                }
            }
        }

        /// <summary>
        /// Workflows come before the rule set. The AttachedWorkflows element written here is what
        /// CheckWorkflows reads on import.
        /// </summary>
        protected override void SerializeReference()
        {
            this.AddWorkflows();

            this.AddSmartHotfolderRuleSet();
        }
        /// <summary>
        /// Exports the referenced rule set as its own entity through a child task. If the database
        /// lookup returns false, the task still serializes with an empty rule list. Exceptions are
        /// logged and export of the hotfolder continues.
        /// </summary>
        private void AddSmartHotfolderRuleSet()
        {
            if (_hotfolder.RulesetForSmartHotfolder != Guid.Empty)
            {
                try
                {
                    List<SmartHotfolderRuleEntity> rule = new List<SmartHotfolderRuleEntity>();

                    string xmlString = string.Empty;
                    if (ExportImportSystem.SystemDB.DBCommon.GetSingleSmartHotfolderRuleSet(_hotfolder.RulesetForSmartHotfolder, ref xmlString))
                    {

                        SmartHotfolderRuleEntity entity = new SmartHotfolderRuleEntity();
                        entity.SetXml(xmlString);
                        rule.Add(entity);
                    }


                    QuarorioExportImportSmartHotfolderRule eiObj = new QuarorioExportImportSmartHotfolderRule(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                    eiObj.JobChanged += new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImport_ReferenceChanged);
                    eiObj.SmartHotfolderRules = rule;
                    eiObj.SerializeObject(false);
                    eiObj.JobChanged -= new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImport_ReferenceChanged);


                }
                catch (Exception e)
                {
                    Logging.LogException(e);
                }
            }
        }
        private void AddWorkflows()
        {
            XmlNode attachedWorkflowsNode = _resourceXml.CreateNode(XmlNodeType.Element, "AttachedWorkflows", "");
            // The sorted order of the pool decides the order of the WorkflowID elements. Each
            // workflow is also serialized as a separate entity by its own child task.
            IList<IWorkflow> worklows = SystemPools.WorkflowPool.GetAllWorkflowsForHotfolderSorted(_hotfolder.ID);

            foreach (IWorkflow wf in worklows)
            {
                QuarorioExportImportWorkflow eiObj = new QuarorioExportImportWorkflow(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                eiObj.JobChanged += new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImport_ReferenceChanged);
                eiObj.Workflow = wf;
                eiObj.SerializeObject(false);
                eiObj.JobChanged -= new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImport_ReferenceChanged);


                XmlNode workFlowIDNode = _resourceXml.CreateNode(XmlNodeType.Element, "WorkflowID", "");
                workFlowIDNode.InnerText = wf.ID.ToString();
                attachedWorkflowsNode.AppendChild(workFlowIDNode);

            }


            // Appended even when there are no workflows. The empty element then gives
            // CheckWorkflows zero nodes, and no workflow tasks are created.
            _resourceXml.DocumentElement.AppendChild(attachedWorkflowsNode);

        }

        /// <summary>
        /// Errors while tagging paths go to the base handler instead of escaping.
        /// </summary>
        protected override void SerializationMarkResources()
        {
            try
            {
                UpdateFolderPaths(_resourceXml);
            }
            catch (Exception Exception)
            {
                HandleSerializationMarkResourcesExcpetion(Exception);
            }
        }
        /// <summary>
        /// Returns true and changes _hotfolder.Path when another non-deleted hotfolder with a
        /// different ID uses the same path, compared without regard to case. It drops one trailing
        /// backslash and then appends "_1" until the path is neither in _cleanupDirectoryList nor
        /// the exact path of any listed hotfolder. It then creates that directory. For example, a
        /// taken path becomes path_1, and path_1_1 if that is also taken.
        /// </summary>
        private bool CheckHotFolderPath()
        {
            List<IHotfolder> allHotFolders = new List<IHotfolder>(SystemPools.HotfolderPool.GetAllHotfolders());
            if (allHotFolders != null && allHotFolders.Count > 0)
            {
                for (int i = 0; i < allHotFolders.Count; i++)
                {
                    if (allHotFolders[i].CurrentState != HotFolderState.Deleted && allHotFolders[i].Path.ToLower() == _hotfolder.Path.ToLower() && this._hotfolder.ID != allHotFolders[i].ID)
                    {
                        while (_cleanupDirectoryList.Contains(_hotfolder.Path) || allHotFolders.Find(hf => hf.Path == _hotfolder.Path) != null)
                        {
                            if (_hotfolder.Path.EndsWith("\\"))
                                _hotfolder.Path = _hotfolder.Path.Substring(0, _hotfolder.Path.Length - 1);
                            _hotfolder.Path = _hotfolder.Path + "_1";
                        }
                        SafeCreateDirectory(_hotfolder.Path);

                        // Stops at the first conflict; a second conflicting hotfolder is not
                        // checked again against the new path.
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Tags three optional elements: the input Path as a folder that is not archived, PPDFile
        /// as a file that is archived, and the cleanup DestinationFolder as a folder that is not
        /// archived. Each also gets an original-path attribute. Missing elements are skipped. The
        /// absolute and relative XPaths both resolve from the document node.
        /// </summary>
        private void UpdateFolderPaths(XmlDocument xmlDoc)
        {
            XmlNode currentNode = xmlDoc.SelectSingleNode("/Hotfolder/Path");
            if (currentNode != null)
            {
                CommonHelpers.CommonHelpers.AddIsFolderAttribute(xmlDoc, currentNode, true);
                CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, currentNode, isArchive: false, pathTranslator: ExportImportSystem.PathTranslator);
                this.AddOriginalFilePathAttribute(xmlDoc, "/Hotfolder/Path");

            }
            currentNode = xmlDoc.SelectSingleNode("/Hotfolder/PPDFile");
            if (currentNode != null)
            {
                CommonHelpers.CommonHelpers.AddIsFolderAttribute(xmlDoc, currentNode, false);
                CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, currentNode, isArchive: true, pathTranslator: ExportImportSystem.PathTranslator);

                this.AddOriginalFilePathAttribute(xmlDoc, "/Hotfolder/PPDFile");

            }

            // handle archive flag for "<Hotfolder><CleanupBackupParams><DestinationFolder>"
            currentNode = xmlDoc.SelectSingleNode("Hotfolder/CleanupBackupParams/DestinationFolder");
            if (currentNode != null)
            {
                CommonHelpers.CommonHelpers.AddIsFolderAttribute(xmlDoc, currentNode, true);
                CommonHelpers.CommonHelpers.AddArchivedAttribute(xmlDoc, currentNode, false, ExportImportSystem.PathTranslator);
                this.AddOriginalFilePathAttribute(xmlDoc, "Hotfolder/CleanupBackupParams/DestinationFolder");
            }


        }

        #endregion



        /// <summary>
        /// Method for v3.5- compatibility.
        /// </summary>
        protected override void AddLegacyEntityXmlInContainer(string directoryPath)
        {
            // Reads Hotfolder.xml and splits it into container entries. Each inline WorkflowN
            // element becomes a workflow entry, its nesting template and patterns become their own
            // entries, and the hotfolder is rewritten with an AttachedWorkflows ID list and
            // registered as a main entity.
            XmlDocument hotFolderDoc = new XmlDocument();
            hotFolderDoc.Load(System.IO.Path.Combine(directoryPath, "Hotfolder.xml"));

            XmlNode metaData = hotFolderDoc.SelectSingleNode("Hotfolder/MetaData");
            // Workflow nodes are collected before any removal, because the search walks the live
            // document.
            List<XmlNode> workflowNodeList = this.GetLegacyWorkflowNodes(hotFolderDoc);
            // RemoveChild on the root needs MetaData to be a direct child of Hotfolder.
            hotFolderDoc.DocumentElement.RemoveChild(metaData);

            //create new node for list of workflows
            XmlElement workflowsNode = hotFolderDoc.CreateElement("AttachedWorkflows");
            foreach (XmlNode wfNode in workflowNodeList)
            {
                //remove workflow nodes
                hotFolderDoc.DocumentElement.RemoveChild(wfNode);

                //Workflow ID
                XmlNode wfIDNode = wfNode.SelectSingleNode("WorkflowDef/ID");
                // WorkflowDef/ID must exist and hold a GUID, or this throws.
                Guid wfID = new Guid(wfIDNode.InnerText);

                XmlElement wfIdNode = hotFolderDoc.CreateElement("WorkflowID");
                wfIdNode.InnerText = wfIDNode.InnerText;
                workflowsNode.AppendChild(wfIdNode);
                //Workflow std id
                XmlNode wfStdIDNode = wfNode.SelectSingleNode("WorkflowDef/ColorManagement/ProofStandardID");

                Guid wfStdID = new Guid(wfStdIDNode.InnerText);
                // A proof standard that is unknown in the local pool is cleared to Guid.Empty.
                // This happens before the workflow XML is stored, so the stored entry carries the
                // cleared ID.
                if (SystemPools.StdPool.GetStandard(wfStdID) == null)
                {
                    wfStdIDNode.InnerText = Guid.Empty.ToString();
                }
                // InnerXml stores the WorkflowDef content without the WorkflowN wrapper, keyed by
                // the workflow ID.
                this.ExportImportContainer.Add(wfNode.InnerXml, wfID);

                //Workflow nesting template
                XmlNode wfNestingNode = wfNode.SelectSingleNode("WorkflowDef/NestingTemplateObject");

                if (wfNestingNode != null)
                {
                    // The template is rebuilt as a NestingTemplate element with the same inner XML
                    // and with copies of the assembly and type attributes, and stored under its
                    // own ID. A missing attribute throws here.
                    XmlElement nestingsNode = hotFolderDoc.CreateElement("NestingTemplate");
                    XmlNode nestingIDNode = wfNestingNode.SelectSingleNode("ID");
                    Guid nestingID = new Guid(nestingIDNode.InnerText);

                    nestingsNode.InnerXml = wfNestingNode.InnerXml;

                    string assembly = wfNestingNode.Attributes["assembly"].InnerText;
                    string type = wfNestingNode.Attributes["type"].InnerText;
                    XmlAttribute assemblyAttr = hotFolderDoc.CreateAttribute("assembly");
                    XmlAttribute typeAttr = hotFolderDoc.CreateAttribute("type");
                    assemblyAttr.InnerText = assembly;
                    typeAttr.InnerText = type;

                    nestingsNode.Attributes.Append(assemblyAttr);
                    nestingsNode.Attributes.Append(typeAttr);
                    this.ExportImportContainer.Add(nestingsNode.OuterXml, nestingID);
                }

                //Workflow patterns
                XmlNodeList wfPatternNodes = wfNode.SelectNodes("WorkflowDef/Pattern");
                // Each Pattern is stored whole under the GUID in its lowercase id child.
                foreach (XmlNode wfPattern in wfPatternNodes)
                {
                    XmlNode patternIDNode = wfPattern.SelectSingleNode("id");
                    Guid patternID = new Guid(patternIDNode.InnerText);
                    this.ExportImportContainer.Add(wfPattern.OuterXml, patternID);
                }
            }

            hotFolderDoc.DocumentElement.AppendChild(workflowsNode);

            // The root's ID child is the hotfolder key. Its OuterXml now includes
            // AttachedWorkflows in the form CheckWorkflows expects.
            XmlNode idNode = hotFolderDoc.DocumentElement.SelectSingleNode("ID");
            XmlNode node = hotFolderDoc.DocumentElement;
            Guid guid = new Guid(idNode.InnerText);
            this.ExportImportContainer.MainIDs.Add(guid);
            this.ExportImportContainer.Add(node.OuterXml, guid);
        }
        /// <summary>
        /// Get legacy workflow nodes.
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        List<XmlNode> GetLegacyWorkflowNodes(XmlDocument xmlDoc)
        {
            // Collects Workflow0, Workflow1 and so on in order, stopping at the first missing
            // number. Workflow0, Workflow1 and Workflow3 yield only the first two.
            List<XmlNode> nodeList = new List<XmlNode>();
            // Get all LegacyWorkflow elements
            string elementBaseName = "Workflow";
            int elementSuffix = 0;
            string elementName = elementBaseName + elementSuffix.ToString();
            XmlNode legacyWorkflowNode = xmlDoc.SelectSingleNode("Hotfolder/" + elementName);
            while (legacyWorkflowNode != null)
            {
                nodeList.Add(legacyWorkflowNode);
                elementSuffix++;
                elementName = elementBaseName + elementSuffix.ToString();
                legacyWorkflowNode = xmlDoc.SelectSingleNode("Hotfolder/" + elementName);
            }
            return nodeList;
        }

        /// <summary>
        /// Builds one compare result for the current hotfolder and appends it to
        /// QuarorioImportCompareResults. An existing hotfolder is reported identical only when its
        /// properties, workflow set and workflow order all match and no related task allows import
        /// or overwrite; otherwise overwrite is offered. A new hotfolder is refused if its path
        /// overlaps an existing one, and otherwise its name is made unique.
        /// </summary>
        protected override void DeserializeCompareDataTypeInstance()
        {
            IQuarorioImportCompareResult compareResult = new QuarorioImportCompareResult();

            IHotfolder localHotfolder = SystemPools.HotfolderPool.GetHotfolder(_hotfolder.ID);

            compareResult.DataTypeID = _hotfolder.ID;
            compareResult.ImportDataType = ImportDataType.Hotfolder;
            compareResult.ImportDataTypeName = _hotfolder.Name;
            compareResult.ImportPossible = true;
           // Runs before the existence check, so the path can change for both new and existing
           // hotfolders. The note about it is added to the message at the end.
           bool hasChangedPath= CheckHotFolderPath();
           
            if (localHotfolder != null)//Datatype exists
            {
                List<Guid> localWorkflows = SystemPools.WorkflowPool.GetAllWorkflowsIDsForHotfolder(_hotfolder.ID);
                bool fullyResolved = false;
                // fullyResolved means the local workflow IDs equal the imported ones. Local {A,B}
                // with imported {B,A} gives true, {A,B} with {A,C} gives false, and none local
                // with none imported gives true. Local none with some imported stays false.
                if (localWorkflows == null || localWorkflows.Count == 0)
                {
                    if (!_hotfolderWorkflowsIDsDictionary.ContainsKey(_hotfolder.ID))
                    {
                        fullyResolved = true;
                    }
                }
               
                else if (localWorkflows != null && localWorkflows.Count != 0 && _hotfolderWorkflowsIDsDictionary.ContainsKey(_hotfolder.ID) &&
                    localWorkflows.Count == _hotfolderWorkflowsIDsDictionary[_hotfolder.ID].Count)
                {
                    fullyResolved = true;
                    foreach (Guid workFlowId in localWorkflows)
                    {
                        if (!_hotfolderWorkflowsIDsDictionary[_hotfolder.ID].Contains(workFlowId))
                        {
                            fullyResolved = false;
                            break;
                        }
                    }
                }
               
                // Workflows present on both sides are compared by SequenceOrderIndex to detect a
                // change in order.
                List<IWorkflow> currentHotfolderWorkflows = SystemPools.WorkflowPool.GetAllWorkflowsForHotfolder(localHotfolder.ID);
                List<IWorkflow> deserializedWorkflows = null;
                if (_hotfolderWorkflows.ContainsKey(_hotfolder.ID))
                {
                    deserializedWorkflows = _hotfolderWorkflows[_hotfolder.ID];
                }

                bool sequenceOrderIndexChanged = false;
                if (currentHotfolderWorkflows != null && currentHotfolderWorkflows.Count > 0 && deserializedWorkflows != null && deserializedWorkflows.Count > 0)
                {
                    foreach (IWorkflow localWorklow in currentHotfolderWorkflows)
                    {
                        foreach (IWorkflow deseriaizedWorkflow in deserializedWorkflows)
                        {
                            //same workflow, but the sequence order indexes are different
                            if (localWorklow.ID == deseriaizedWorkflow.ID && localWorklow.SequenceOrderIndex != deseriaizedWorkflow.SequenceOrderIndex)
                            {
                                sequenceOrderIndexChanged = true;
                                // An empty pair is added to the differences for each reordered
                                // workflow.
                                compareResult.DataTypeDifferences.Add(new KeyValuePair<string, string>("", ""));

                                //search in related task list the workflow
                                foreach (IExportImportTask exportImportTask in RelatedExportImportTasks[_hotfolder.ID])
                                {
                                    IExportImportWorkflow exportImportWorkflow = exportImportTask as IExportImportWorkflow;
                                    //if found set compare result import possible , to true
                                    if (exportImportWorkflow != null && exportImportWorkflow.Workflow.ID == localWorklow.ID)
                                    {
                                        // The matching workflow task's first compare result is set
                                        // to ImportPossible, so the reordered workflow is saved
                                        // along with the hotfolder.
                                        exportImportTask.QuarorioImportCompareResults[0].ImportPossible = true;
                                    }
                                }
                            }
                        }
                    }
                }
                List<KeyValuePair<string, string>> originalComparisonResults;
                // The property differences are added after any order markers.
                ComparerFactory.Instance.CreateHotfolferComparer().CompareTo(_hotfolder, localHotfolder, out originalComparisonResults);
                compareResult.DataTypeDifferences.AddRange(originalComparisonResults);

                // Identical case: no property differences, same workflow set, same order.
                if (originalComparisonResults.Count == 0 && fullyResolved && !sequenceOrderIndexChanged)
                {
                    bool relatedResourcesPossible = false;

                    //We need to check if related workflow are  also identical for parent object to be completly ready to overwrite.
                    if (RelatedExportImportTasks.Count > 0 && RelatedExportImportTasks.ContainsKey(_hotfolder.ID))
                    {
                        foreach (IExportImportTask relatedTask in RelatedExportImportTasks[_hotfolder.ID])
                        {
                            if (relatedTask.QuarorioImportCompareResults != null && relatedTask.QuarorioImportCompareResults.Count > 0)
                            {
                                // One related result that allows overwrite or import is enough to
                                // offer overwrite of the hotfolder.
                                if (relatedTask.QuarorioImportCompareResults[0].OverwritePossible ||
                                    relatedTask.QuarorioImportCompareResults[0].ImportPossible)
                                {
                                    relatedResourcesPossible = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (!relatedResourcesPossible) //No valid related objects found
                    {
                        compareResult.ImportPossible = false;
                        compareResult.OverwritePossible = false;
                        compareResult.ImportMessage = CreateIdenticalItemMessage();
                    }
                    else //also valid related objects found
                    {
                        compareResult.ImportPossible = true;
                        compareResult.OverwritePossible = true;
                        compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                    }
                }
                else
                {
                    compareResult.ImportPossible = true;
                    compareResult.OverwritePossible = true;
                    compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                }


            }
            else
            {
                Dictionary<HFValidationErrorTypes, List<IHotfolder>> overlappingHF = new Dictionary<HFValidationErrorTypes, List<IHotfolder>>();
                // On failure the pool fills overlappingHF, and ExistingDataTypeID is taken from
                // the first hotfolder of its first entry.
                if (!SystemPools.HotfolderPool.IsHFContainValidPath(_hotfolder, ref overlappingHF))
                {
                    compareResult.ImportPossible = false;
                    compareResult.OverwritePossible = false;
                    compareResult.ExistingDataTypeID = overlappingHF.Values.ElementAt(0)[0].ID;
                    compareResult.ImportMessage = QuarorioExportImportResource.CompareHFPathInUse_ImportImpossible;
                }
                else
                {
                    bool renamed = false;
                    // The suffix is appended until the name is free. A name taken twice ends up
                    // with the suffix twice.
                    while (SystemPools.HotfolderPool.IsHotfolderNameInUse(_hotfolder.ID, _hotfolder.Name))
                    {
                        _hotfolder.Name += QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;
                        compareResult.ImportDataTypeName = _hotfolder.Name;
                        renamed = true;
                    }

                    if (renamed)
                    {
                        compareResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter, QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible, QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
                        compareResult.Renamed = true;
                    }
                    else
                    {
                        compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
                    }
                }
            }

            if (hasChangedPath)
            {
                // Added to whichever message was chosen above, including the identical-item
                // message.
                compareResult.ImportMessage += string.Format(QuarorioExportImportResource.HotfolderInputFolderChanged, _hotfolder.Path);
            }

            // Created on first use, so each call adds one result to the same list.
            if (this.QuarorioImportCompareResults == null)
            {
                this.QuarorioImportCompareResults = new List<IQuarorioImportCompareResult>();
            }

            this.QuarorioImportCompareResults.Add(compareResult);
        }
        /// <summary>
        /// Forwards a dependency's progress during save as this task's own progress.
        /// </summary>
        private void task_ProgressChanged(object sender, QuarorioExportImportProgressChangedEventArgs e)
        {
            OnProgressChanged(e.Progress);
        }
        #endregion
    }
}
