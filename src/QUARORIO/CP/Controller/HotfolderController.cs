/*
 * Builds default hotfolders from reference XML and merges a group of regular hotfolders that share
 * one parent folder into a single smart hotfolder. Validation starts from the sibling hotfolders
 * of a reference hotfolder and narrows that list in two passes: first to regular hotfolders with
 * exactly one workflow, then to those whose in-use printers match the reference's. Rejected
 * hotfolders go into error dictionaries split by hold state. Migration writes a rule set with one
 * rule per selected hotfolder, duplicates the reference workflow, creates a smart hotfolder on the
 * shared parent folder and activates both.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Standard;
using QUARORIO.Db;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.Util.Interfaces;
using QUARORIO.Workflow.Interfaces;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Classes;
using BasicTools;
using BasicTools.Logging;

namespace QUARORIO.CP.Controller
{
    [Log("Hotfolder")]
    public class HotfolderController : TraceBase<HotfolderController>, IHotfolderController 
    {
        #region Members

        ICPSystemDefaults _defaults;
        IPathTranslate _pathTranslate;
        IDbCommon _db;
        IWorkflowAccessor _wfAccess;
		IHotfolderPool _hotfolderPool;
        IWorkflowPool _workflowPool;
        IStandardPool _stdPool;

        #endregion

        #region Constructors

        /// <summary>
        /// SystemPools must also implement IMainPools, because the standard pool is reached through
        /// a cast that throws InvalidCastException otherwise.
        /// </summary>
        public HotfolderController(ControllerFactory factory)
        {
            _db = factory.CPSystem.SystemDB.DBCommon;
            _pathTranslate = factory.CPSystem.PathTranslator;
            _defaults = factory.CPSystem.SystemDefaults;
            _wfAccess = factory.CPSystem.WorkflowAccessor;

			_hotfolderPool = factory.CPSystem.SystemPools.HotfolderPool;
		    _workflowPool = factory.CPSystem.SystemPools.WorkflowPool;
            _stdPool = ((IMainPools)factory.CPSystem.SystemPools).StdPool;
        }


        #endregion


        #region Methods


        /// <summary>
        /// Create hotfolder based on default hotfolder settings
        /// </summary>
        /// <returns>IHotfolder:created hotfolder object</returns>
        public IHotfolder CreateDefaultHotfolder()
        {
            // Returns null when the reference XML is empty, the placeholder replacement fails or
            // no workflow element is built. Only XmlException is caught, so other exceptions reach
            // the caller.
            Trace(TraceLevels.Info, "CreateDefaultHotfolder");
            try
            {
                string defaultHfSettings = _defaults.LoadHotfolderReferenceXml();
                if (string.IsNullOrEmpty(defaultHfSettings))
                    return null;

                // hotfolder path
                string searchPath = "*" + PathType.SystemPath + "*";
                // The placeholder is the SystemPath enum name wrapped in asterisks. Each
                // occurrence in the XML is replaced with the translator's system path before the
                // element is built.
                string replacePath = _pathTranslate.SystemPath;
                SearchAndReplace searchAndReplace = SearchAndReplace.Create(searchPath, replacePath);
                string modifiedString;
                if (!searchAndReplace.SearchInXmlAndCreateModifiedString(defaultHfSettings, out modifiedString).Succeeded)
                    return null;

				// create workflow
				IWorkflowElement _workflowElement;

				// The element is built from the modified XML under the type name Hotfolder. The
				// cast that follows throws InvalidCastException if the result does not implement
				// IHotfolder.
				if (!_wfAccess.GetWorkflowElement("Hotfolder", modifiedString, out _workflowElement).Succeeded)
					return null;

                IHotfolder dHotfolder =  (IHotfolder)_workflowElement;

                // Ensures the cleanup destination folder exists before the hotfolder is returned.
                // CreateDirectory also creates any missing intermediate folders.
                if (!System.IO.Directory.Exists(dHotfolder.CleanupSettings.DestinationFolder))
                    Directory.CreateDirectory(dHotfolder.CleanupSettings.DestinationFolder);

                return dHotfolder;

            }
            catch (XmlException excp)
            {
                Trace(excp, "CreateDefaultHotfolder");
                return null;
            }
        }

        public void ValidateHotfoldersForMigration(IHotfolder hotfolder, ref IList<IHotfolder> hfForMigration, ref Dictionary<HFValidationErrorTypes, List<IHotfolder>> hfNotCompatible, ref Dictionary<HFValidationErrorTypes, List<IHotfolder>> hfNotCompatibleButHold)
        {
            // Order matters. Each check narrows hfForMigration, so the printer check only sees
            // hotfolders that passed the one-workflow check, and whatever list the caller passed
            // in is replaced. The error dictionaries must not already hold these keys, because
            // each check uses Dictionary.Add, which throws on a duplicate key.
            hfForMigration = GetHotfoldersWithSameParentFolder(hotfolder);
            CheckHotfolderRegularHaveOneWF(ref hfForMigration, ref hfNotCompatible, ref hfNotCompatibleButHold);
            CheckWFFromHotfolderUseSamePrinter(hotfolder, ref hfForMigration, ref hfNotCompatible, ref hfNotCompatibleButHold);
        }

        public List<IHotfolder> GetHotfoldersWithSameParentFolder(IHotfolder hotfolder)
        {
            List<IHotfolder> result = new List<IHotfolder>();
            string hotfolderParent = string.Empty;
            // With a null hotfolder, hotfolderParent stays empty and nothing can match, since a
            // match needs a non-empty parent. A root path has a null Parent, and the resulting
            // exception is logged rather than thrown.
            if (hotfolder != null)
            {
                try
                {
                    DirectoryInfo hfDi = new DirectoryInfo(hotfolder.Path);
                    if (!string.IsNullOrEmpty(hfDi.Parent.FullName))
                        hotfolderParent = hfDi.Parent.FullName;
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            }

            // For example, reference path C:\Jobs\A\In\ has parent C:\Jobs\A, so C:\jobs\a\Out\
            // matches (case is ignored) but C:\Jobs\B\In\ does not. The reference itself is
            // included when it is in the pool, and a hotfolder whose path cannot be parsed is
            // logged and skipped.
            foreach (var actHotfolder in _hotfolderPool.GetAllHotfolders())
            {
                try
                {
                    DirectoryInfo hDi = new DirectoryInfo(actHotfolder.Path);
                    string actParent = hDi.Parent.FullName;
                    if (!string.IsNullOrEmpty(actParent) && string.Equals(actParent, hotfolderParent, StringComparison.InvariantCultureIgnoreCase) )
                    {
                        result.Add(actHotfolder);
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            }

            return result;
        }

        public void CheckHotfolderRegularHaveOneWF(ref IList<IHotfolder> hfForMigration, ref Dictionary<HFValidationErrorTypes, List<IHotfolder>> hfNotCompatible, ref Dictionary<HFValidationErrorTypes, List<IHotfolder>> hfNotCompatibleButHold)
        {
            IList<IHotfolder> hotfolderForMigration = new List<IHotfolder>();
            List<IHotfolder> hfRegularsWithDalse = new List<IHotfolder>();
            List<IHotfolder> hfRegularWithTrueAndHold = new List<IHotfolder>();

            foreach (var actHotfolder in hfForMigration)
            {
                List<IWorkflow> wfForHotfolder = _workflowPool.GetAllWorkflowsForHotfolder(actHotfolder.ID);
                // A hotfolder is kept only when it is regular and bound to exactly one workflow. A
                // smart hotfolder, or one with zero or several workflows, is rejected. Rejected
                // ones on hold go to the hold dictionary, and all others go to hfNotCompatible.
                if (actHotfolder.HotfolderType == HotfolderType.Regular && wfForHotfolder != null && wfForHotfolder.Count == 1)
                {
                    hotfolderForMigration.Add(actHotfolder);
                }
                else if (actHotfolder.CurrentState == HotFolderState.Hold)
                {
                    hfRegularWithTrueAndHold.Add(actHotfolder);
                }
                else
                {
                    hfRegularsWithDalse.Add(actHotfolder);
                }
            }

            // The caller's list is replaced by the survivors. Each error list is added under
            // HF_OneWf only when it is non-empty.
            hfForMigration = hotfolderForMigration;
            if (hfRegularsWithDalse.Count > 0)
            {
                hfNotCompatible.Add(HFValidationErrorTypes.HF_OneWf, hfRegularsWithDalse);
            }

            if (hfRegularWithTrueAndHold.Count > 0)
            {
                hfNotCompatibleButHold.Add(HFValidationErrorTypes.HF_OneWf, hfRegularWithTrueAndHold);
            }

        }

        public void CheckWFFromHotfolderUseSamePrinter(IHotfolder hotfolder, ref IList<IHotfolder> hfForMigration, ref Dictionary<HFValidationErrorTypes, List<IHotfolder>> hfNotCompatible, ref Dictionary<HFValidationErrorTypes, List<IHotfolder>> hfNotCompatibleButHold)
        {
            List<IHotfolder> hotfolderForMigration = new List<IHotfolder>();
            List<IHotfolder> hfPrintersDalse = new List<IHotfolder>();
            List<IHotfolder> hfPrintersTrueHold = new List<IHotfolder>();
            List<Guid> printers = new List<Guid>();

            if (hotfolder != null)
            {
                // The reference printer set is the in-use printers of the given hotfolder's first
                // workflow. With a null hotfolder or no workflows it stays empty, so only
                // candidates with no in-use printers match.
                List<IWorkflow> wfs = _workflowPool.GetAllWorkflowsForHotfolder(hotfolder.ID);

                if (wfs != null && wfs.Count > 0)
                {
                    printers.AddRange(wfs[0].WFPrinterSettings.Keys.Where(printerId => wfs[0].WFPrinterSettings[printerId].InUse));
                }
            }

            // Candidates that have no workflows are neither kept nor reported; they simply drop
            // out of hfForMigration.
            foreach (var actHotfolder in hfForMigration)
            {
                List<IWorkflow> wfs = _workflowPool.GetAllWorkflowsForHotfolder(actHotfolder.ID);

                if (wfs != null && wfs.Count>0)
                {
                    // Requires every in-use printer to be in the reference set, with equal
                    // counts; unused printers are ignored. Reference {A,B} matches {A in use, B
                    // in use} but not {A in use, B unused}.
                    List<Guid> inUsePrinters = wfs[0].WFPrinterSettings.Keys.Where(printerId => wfs[0].WFPrinterSettings[printerId].InUse).ToList();
                    if (inUsePrinters.Count == printers.Count && inUsePrinters.All(printerID => printers.Contains(printerID)))
                    {
                        hotfolderForMigration.Add(actHotfolder);
                    }
                    else 
                    {
                        if (actHotfolder.CurrentState == HotFolderState.Hold )
                        {
                            hfPrintersTrueHold.Add(actHotfolder);                            
                        }
                        else
                        {
                            hfPrintersDalse.Add(actHotfolder);                            
                        }
                    }
                }
            }


            // Rejected hotfolders are reported under HF_DiffPrinters, split by hold state as in
            // the one-workflow check.
            hfForMigration = hotfolderForMigration;
            if (hfPrintersDalse.Count > 0)
            {
                hfNotCompatible.Add(HFValidationErrorTypes.HF_DiffPrinters, hfPrintersDalse);
            }

            if (hfPrintersTrueHold.Count > 0)
            {
                hfNotCompatibleButHold.Add(HFValidationErrorTypes.HF_DiffPrinters, hfPrintersTrueHold);
            }
        }

        public void MigrateHotfolders(Guid hfId, List<Guid> selectedhotfolders)
        {
            // Does nothing for a null or empty selection. The rule set is created and stored
            // first, so it is in the database even when no reference workflow is found and no
            // smart hotfolder is created.
            if (selectedhotfolders != null && selectedhotfolders.Count > 0)
            {
                SmartHotfolderRuleEntity smartHFRuleSet = CreateSmartHotfolderRuleSet(selectedhotfolders);
                IHotfolder hotfolderRef = _hotfolderPool.GetHotfolder(hfId);
                IWorkflow referenceWF = null;

                var refWFs = _workflowPool.GetAllWorkflowsForHotfolder(hfId);
                // The reference workflow is duplicated only when the reference hotfolder has
                // exactly one workflow. Otherwise referenceWF stays null and nothing more is
                // created.
                if (refWFs!=null && refWFs.Count==1)
                {
                    referenceWF = _workflowPool.DuplicateWorkflow(refWFs[0].ID);
                    referenceWF.Name = string.Format("{0}-{1}", "MgrWf", System.IO.Directory.GetParent(Path.GetDirectoryName(hotfolderRef.Path)).Name);
                    // For path C:\Jobs\A\In\, the directory name is C:\Jobs\A\In and its parent is
                    // A, giving MgrWf-A. If IsWorkflowNameInUse reports that name for this
                    // workflow's ID, MgrWf-A[1], MgrWf-A[2] and so on are tried until one is free.
                    string refWfName = string.Format("{0}-{1}", "MgrWf", System.IO.Directory.GetParent(Path.GetDirectoryName(hotfolderRef.Path)).Name);
                    int i = 1;
                    string tryName = refWfName;
                    while (_workflowPool.IsWorkflowNameInUse(referenceWF.ID, tryName))
                    {
                        tryName = string.Format("{0}[{1}]", refWfName, i++);
                    }
                    referenceWF.Name = tryName;
                }

                if (referenceWF != null)
                {
                    // A fresh hotfolder built from the reference XML is reshaped into the smart
                    // hotfolder. If it cannot be built, the duplicated workflow is not written to
                    // the pool here.
                    IHotfolder referenceHF = CreateDefaultHotfolder();
                    if (referenceHF != null)
                    {
                        #region Set hotfolder settings

                        if (hotfolderRef != null)
                        {
                            // Uses the same naming scheme as the workflow, with prefix MgrSHF. The
                            // path becomes the shared parent folder of the siblings plus a
                            // trailing backslash, for example C:\Jobs\A\.
                            string refHfName = string.Format("{0}-{1}", "MgrSHF", System.IO.Directory.GetParent(Path.GetDirectoryName(hotfolderRef.Path)).Name);
                            int i = 1;
                            string tryName = refHfName;
                            while (_hotfolderPool.IsHotfolderNameInUse(referenceHF.ID, tryName))
                            {
                                tryName = string.Format("{0}[{1}]",refHfName, i++);
                            }
                            referenceHF.Name = tryName;
                            referenceHF.Path = System.IO.Directory.GetParent(Path.GetDirectoryName(hotfolderRef.Path)).FullName + "\\";
                        }

                        // Subfolder search is switched on, and the rule set created at the start
                        // of the method is attached by its ID.
                        referenceHF.HotfolderType = HotfolderType.SmartHotfolder;
                        referenceHF.SearchSubFolder = true;
                        referenceHF.Recursive = 1;
                        referenceHF.RulesetForSmartHotfolder = smartHFRuleSet.ID;
                        referenceHF.WaitBeforeProcessing = 0; 

                        // The workflow is linked to the hotfolder's ID before both are written to
                        // their pools. The hotfolder is stored and activated before the workflow.
                        referenceWF.Hotfolder = referenceHF.ID;

                        _hotfolderPool.UpdateHotfolderPool(referenceHF);
                        _hotfolderPool.SetHotfolderState(referenceHF.ID, HotFolderState.Active, string.Empty);
                        _workflowPool.UpdateWorkflowPool(referenceWF); 
                        _workflowPool.SetWorkflowState(referenceWF.ID, WorkflowState.Active, string.Empty);

                        #endregion
                    }
                }
            }
        }

        public SmartHotfolderRuleEntity CreateSmartHotfolderRuleSet(List<Guid> selectedhotfolders)
        {
            // A new ID is always generated and the rule set is always written to the database. For
            // a null or empty selection it is written with no name and no rules.
            SmartHotfolderRuleEntity smartHFRuleSet = new SmartHotfolderRuleEntity();
            smartHFRuleSet.ID = Guid.NewGuid();
            if (selectedhotfolders != null && selectedhotfolders.Count > 0)
            {
                int i = 1;
                foreach (Guid actHfId in selectedhotfolders)
                {
                    IHotfolder actHf = _hotfolderPool.GetHotfolder(actHfId);
                    List<IWorkflow> actWFs = _workflowPool.GetAllWorkflowsForHotfolder(actHfId);

                    // The name comes from the first selected hotfolder's grandparent folder, for
                    // example MgrFor-A. While the database reports an existing rule with that
                    // name, [1], [2] and so on are appended.
                    if (string.IsNullOrEmpty(smartHFRuleSet.Name))
                    {
                        string refRuleName = string.Format("{0}-{1}", "MgrFor", System.IO.Directory.GetParent(Path.GetDirectoryName(actHf.Path)).Name);
                        int x = 1;
                        string tryName = refRuleName;
                        while (_db.IfExistRuleWithSameName(tryName))
                        {
                            tryName = string.Format("{0}[{1}]", refRuleName, x++);
                        }
                        smartHFRuleSet.Name = tryName;
                    }

                    // Only hotfolders with exactly one workflow get a rule. Priority counts up
                    // from 1 over these, so skipped hotfolders leave no gaps.
                    if (actHf != null && actWFs != null && actWFs.Count == 1)
                    {
                        SmartHotfolderRuleDetailsEntity ruleDetails = new SmartHotfolderRuleDetailsEntity();
                        ruleDetails.ID = Guid.NewGuid();
                        ruleDetails.Priority = i++;
                        ruleDetails.RuleSetId = smartHFRuleSet.ID;
                        ruleDetails.ImageRuleType = SmartHotfolderRuleSearchMatchImage.Checksum;
                        ruleDetails.ProofRuleType = SmartHotfolderRuleSearchMatchProof.StandardName;
                        // The image rule value is the hotfolder's own folder name, for example In
                        // for C:\Jobs\A\In\. The proof rule value is the name of the proof
                        // standard of its single workflow.
                        ruleDetails.ImageRuleValue = Path.GetFileName(Path.GetDirectoryName(actHf.Path));
                        Standard.Standard standard = _stdPool.GetStandard(actWFs[0].ColorManagementSettings.ProofStandardID);
                        ruleDetails.ProofRuleValue = standard.Name;
                        ruleDetails.ProofTicketTemplate = Resources.SmartHotfolder_EditProofTicket;

                        smartHFRuleSet.RuleMappingDetails.Add(ruleDetails);
                    }
                }
                smartHFRuleSet.Created = DateTime.Now;

                string queryResult = string.Empty;
                // The database is queried for a rule set with the new ID. If it returns XML, that
                // XML is loaded into the entity before the entity is stored.
                _db.GetSingleSmartHotfolderRuleSet(smartHFRuleSet.ID, ref queryResult);
                if (!string.IsNullOrEmpty(queryResult))
                {
                    smartHFRuleSet.SetXml(queryResult);
                }
            }

            // The entity is serialized and parsed into an XmlDocument for the database call, so
            // malformed XML would throw XmlException here.
            var doc = new XmlDocument();
            doc.LoadXml(smartHFRuleSet.GetXml());
            _db.AddSmartHotfolderRuleSet(doc);

            return smartHFRuleSet;
        }

        /// <summary>
        /// Verify if the hotfolder is valid and if the correspondent hotolder means valied to process job requests
        /// </summary>
        /// <param name="hotfolder">Hotfolder object</param>
        /// <returns>True if the parentfolder of the hotfolder its valid, false if not</returns>
        public bool IfValidParentFolder(IHotfolder hotfolder)
        {
            IHotfolder[] actHotfolders = _hotfolderPool.GetAllHotfolders();
            string refHfParent = string.Empty;
            string actHfParent = string.Empty;

            // Returns false when the hotfolder's parent folder cannot be determined, including
            // when an exception is logged.
            if (hotfolder != null)
            {
                try
                {
                    DirectoryInfo hfDi = new DirectoryInfo(hotfolder.Path);
                    refHfParent = hfDi.Parent.FullName;
                    if (string.IsNullOrEmpty(refHfParent))
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                    return false;
                }

            }

            if (actHotfolders != null)
            {
                foreach (var actHotfolder in actHotfolders)
                {
                    // Only other smart hotfolders that are not on hold are compared. A clash is
                    // when such a hotfolder's own path equals the reference's parent, ignoring
                    // case and trailing separators. For reference C:\Jobs\A\In\ the parent is
                    // C:\Jobs\A, so an active smart hotfolder at C:\Jobs\A\ makes the result
                    // false.
                    if (hotfolder.ID != actHotfolder.ID && actHotfolder.HotfolderType == HotfolderType.SmartHotfolder)
                    {
                        try
                        {
                            DirectoryInfo hDi = new DirectoryInfo(actHotfolder.Path);
                            actHfParent = hDi.FullName;
                            _workflowPool.GetAllWorkflowsForHotfolder(actHotfolder.ID);
                            if (!string.IsNullOrEmpty(actHfParent) && string.Equals(actHfParent.TrimEnd(Path.DirectorySeparatorChar), refHfParent.TrimEnd(Path.DirectorySeparatorChar), StringComparison.InvariantCultureIgnoreCase) &&
                                actHotfolder.CurrentState != HotFolderState.Hold)
                            {
                                return false;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                            return false;
                        }
                    }
                }
            }
            // True when no other active smart hotfolder sits on the reference hotfolder's parent
            // folder.
            return true;
        }

        #endregion
    }
}
