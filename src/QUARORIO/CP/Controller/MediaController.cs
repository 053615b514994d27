/*
 * Finds what still depends on paper types before they are removed or deactivated, changes their
 * activation status, and removes them from the pool and from printers. The plain removal check
 * looks at printers, workflows and jobs. Jobs are found by reading every active and history job
 * XML from the database and matching its calibration paper ID. The custom-removal and deactivation
 * checks instead follow the calibration containers that support each paper, and from those the
 * standard and spot-color details that use them. Both removal checks write back through their ref
 * parameter, so the caller's list afterwards holds only the papers found without references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.EntityChange;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.CaliContainers;
using System.Xml;
using QUARORIO.Tools.XML;
using System.Threading.Tasks;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Controller
{
    public class MediaController : IMediaController
    {
        #region variables
        /// <summary>
        /// Source of every pool and of the database access used below; taken from the factory once
        /// at construction.
        /// </summary>
        private readonly ICPSystem _cpSystem;
        #endregion

        #region events
        /// <summary>
        /// Raised by UpdateActivation for each paper whose status differed, with the fraction done
        /// and a localized message naming the paper.
        /// </summary>
        public event EventHandler<ConsistencyCheck.ProgressChangedEventArgs> ReportProgress;
        #endregion

        #region constructors
        public MediaController(ControllerFactory controllerFactory)
        {
            _cpSystem = controllerFactory.CPSystem;
        }
        #endregion

        #region IMediaController Members
        /// <summary>
        /// Builds one reference list per paper that a printer, workflow or job still uses, and
        /// collects papers with none separately. Those unused papers replace the caller's list.
        /// Example: for papers A (used by a workflow) and B (unused), the result holds one entry
        /// for A and papers becomes [B]. A null list returns an empty result and stays null.
        /// </summary>
        public List<EntityReferenceList> GetReferences(ref List<PaperTypeClass> papers)
        {
            if (papers == null)
                return new List<EntityReferenceList>();
            List<EntityReferenceList> result = new List<EntityReferenceList>();
            List<PaperTypeClass> notUsedPapers = new List<PaperTypeClass>();
            foreach (PaperTypeClass paper in papers)
            {
                List<EntityReference> references = CheckReferences(paper);
                if (references.Count > 0)
                    result.Add(new EntityReferenceList(paper.Name, references));
                else 
                    notUsedPapers.Add(paper);   
            }
            //list returned by reference

            papers = notUsedPapers;

            return result;
        }

        /// <summary>
        /// This method is aimed to specify a list of articles for removal. 
        /// Also checks what other article could be affectged by removing
        /// </summary>
        /// <param name="deletedPapers"></param>
        /// <param name="overrideDeactivation">indicates user selecting Deactivate operation on ui</param>
        /// <returns></returns>
        public List<EntityReferenceList> GetReferencesForCustom(ref List<PaperTypeClass> deletedPapers, 
            List<PaperTypeClass> deactivatedPapers, bool overrideDeactivation)
        {
            List<EntityReferenceList> result = new List<EntityReferenceList>();
            List<PaperTypeClass> notUsedPapers = new List<PaperTypeClass>();

            // For each paper to delete, every calibration container that supports it is a
            // candidate dependency. Through that container, so are the standard and spot-color
            // details that use it.
            foreach (PaperTypeClass paper in deletedPapers)
            {
                List<EntityReference> paperReferences = new List<EntityReference>();
                foreach (CaliContainer directReferenceCali in _cpSystem.SystemPools.CaliContainers.InUsePaperTypes(paper))
                {                    
                    //Collect cali's refferrence
                    //look only for the cali's refferences to not removed media papers
                    //or to not deactivated as well if the user was to deactivate other items in additional
                    if ((IsCaliReferencedToNotRemovedMedia(directReferenceCali, deletedPapers, deactivatedPapers)
                        || overrideDeactivation) && !paperReferences.Any(x => x.ReferenceName == directReferenceCali.Name))
                        paperReferences.Add(new EntityReference(
                            Localized.Resources.Properties.Resources.RemoveUnusedItems_CalibrationGroup, 
                            directReferenceCali.Name, directReferenceCali));                    

                    //Collect Std details refference to cali with any of these media
                    foreach (QUARORIO.CP.Standard.StandardDetail stdDetail in _cpSystem.SystemPools.StdPool.DetailsUseCaliContainer(directReferenceCali.ID))
                    {
                        // A standard detail is reported when any of its containers still serves a
                        // kept paper, not only the container that led here. Its name joins
                        // standard name and version, e.g. "Std1 : 2", and that name keeps it from
                        // being added twice.
                        foreach (Guid caliId in stdDetail.CaliContainerIDs)
                        {
                            CaliContainer cali = _cpSystem.SystemPools.CaliContainers.Get(caliId);

                            if (IsCaliReferencedToNotRemovedMedia(cali, deletedPapers, deactivatedPapers)
                                || overrideDeactivation)
                            {
                                string dependedStdDetailName = string.Format("{0} : {1}", stdDetail.ParentStandard.Name, stdDetail.Version);

                                if (!paperReferences.Any(x => x.ReferenceName == dependedStdDetailName))
                                    paperReferences.Add(new EntityReference(
                                        Localized.Resources.Properties.Resources.RemoveUnusedItems_StandardGroup, 
                                        dependedStdDetailName,
                                        stdDetail));
                            }
                        }
                    }                
                    //Collect SC details
                    foreach (SpotColorDetail scDetail in _cpSystem.SystemPools.SpotColorPool.DetailsUseCaliContainer(directReferenceCali.ID))
                    {
                        // Same rule as for standards, applied to spot-color details that use this
                        // container, named "spot color : version".
                        foreach (Guid caliId in scDetail.CaliContainerIDs)
                        {
                            CaliContainer cali = _cpSystem.SystemPools.CaliContainers.Get(caliId);

                            if (IsCaliReferencedToNotRemovedMedia(cali, deletedPapers, deactivatedPapers) ||
                                overrideDeactivation)
                            {
                                string dependedScDetailName = string.Format("{0} : {1}", scDetail.ParentSpotColor.Name, scDetail.Version);

                                if (!paperReferences.Any(x => x.ReferenceName == dependedScDetailName))
                                    paperReferences.Add(new EntityReference(
                                        Localized.Resources.Properties.Resources.RemoveUnusedItems_SpotColorGroup, 
                                        dependedScDetailName, 
                                        scDetail));
                            }
                        }
                    }
                }
                
                // Papers with no dependency go to notUsedPapers, which replaces deletedPapers
                // below. The caller then holds only the papers that have no dependents.
                if (paperReferences.Count > 0)
                {
                    EntityReferenceList paperWithRefs = new EntityReferenceList(paper.Name);
                    paperWithRefs.ReferenceList.AddRange(paperReferences);
                    result.Add(paperWithRefs);
                }                
                else                
                    notUsedPapers.Add(paper);                
            }

            //list returned by reference
            deletedPapers = notUsedPapers;

            return result;
        }


        /// <summary>
        /// Lists, per paper, the active calibration containers that would be left with no usable
        /// paper once the given papers are deactivated. A container is reported only when every
        /// paper it supports is in the list, missing from the pool, or already deactivated.
        /// Example: a container supporting P1 and P2, with P2 deactivated, is reported for P1 when
        /// deactivating [P1]; with P2 active it is not. The input list is not changed, and papers
        /// without such containers are simply absent from the result.
        /// </summary>
        public List<EntityReferenceList> GetReferencesForDeactivation(List<PaperTypeClass> papers)
        {
            if (papers == null)
                return new List<EntityReferenceList>();

            List<EntityReferenceList> result = new List<EntityReferenceList>();            

            foreach (PaperTypeClass paper in papers)
            {
                List<EntityReference> paperReferences = new List<EntityReference>();

                foreach (CaliContainer cali in _cpSystem.SystemPools.CaliContainers.InUsePaperTypes(paper))
                {                    
                    if (cali.ActivationStatus != ActivationStatus.Deactivated)
                    {
                        //check if there are any paper types that are not in the papers list and
                        //the one that user wants to deactivate are not deactivated
                        if (!cali.GetSupportedPaperTypes().Exists(x => !papers.Exists(y => y.ID == x)
                                && _cpSystem.SystemPools.PaperPool.GetPaperType(x) != null
                                && _cpSystem.SystemPools.PaperPool.GetPaperType(x).ActivationStatus != ActivationStatus.Deactivated))
                        {
                            paperReferences.Add(new EntityReference(
                                Localized.Resources.Properties.Resources.SystemTab_DeleteEntity_ReferenceType_CaliContainer,
                                cali.Name,
                                cali
                            ));
                        }                        
                    }   
                }
                //entity reference with the choosed papers to send to the view to continue operation ie  
                //check for depenedencies on the other entity (standards) for removing calis with removed papers
                if (paperReferences.Count > 0)
                    result.Add(new EntityReferenceList(paper.Name, paperReferences));
            }

            return result;
        }

        /// <returns>boolean value. false if a paper without ID and sizes is found or an activation fails, otherwise true</returns>
        public bool UpdateActivation(List<PaperTypeClass> papers, ActivationStatus activationStatus)
        {
            // Activation goes through the entity-update service one paper at a time. Deactivation
            // only sets the status in memory and collects the paper for one batched pool write at
            // the end. Papers already in the target status are skipped and give no progress
            // report.
            if (papers == null)
                return false;

            bool success = true;

            List<PaperTypeClass> changedPapers = new List<PaperTypeClass>();

            int paperCount = 0;
            foreach (PaperTypeClass paper in papers)
            {
                // A paper with an empty ID and no sizes is left untouched and makes the result
                // false, but the loop carries on with the rest.
                if (paper.ID == Guid.Empty && paper.Sizes.Count == 0)
                    success = false;
                else if (paper.ActivationStatus != activationStatus)
                {
                    if (activationStatus == ActivationStatus.Activated)
                    {
                        IQuarorioResult result = _cpSystem.EntityUpdate.Activation.Activate(paper);
                        success &= result.Succeeded;
                    }
                    else
                    {
                        paper.ActivationStatus = activationStatus;
                        changedPapers.Add(paper);
                    }
                    if (ReportProgress != null)
                    {
                        string message = string.Format(Localized.Resources.Properties.Resources.DeactivateUnusedItemsAfterupdate_ProgressBarMessage_MediaDeactivated, paper.Name);
                        // Progress counts only papers whose status differed, divided by the full
                        // list size. With 4 papers of which 2 change, the last report is 0.5, not
                        // 1.
                        ReportProgress(this, new ConsistencyCheck.ProgressChangedEventArgs((double)++paperCount / papers.Count, message));
                    }
                }
            }
            if (changedPapers.Count > 0)
            {
                // The batched write runs on a started background task, and the method returns
                // without waiting for it. The returned value therefore reflects only the checks
                // and activations above.
                Task dbtask = new Task(() =>
                {
                    _cpSystem.SystemPools.PaperPool.UpdatePapers(changedPapers);
                });
                dbtask.Start();
            }
            return success;
        }

        /// <summary>
        /// Removes each paper by its ID and returns true whatever RemovePaper does.
        /// </summary>
        public bool Remove(List<PaperTypeClass> papersForRemove)
        {
            foreach (var argPaper in papersForRemove)
            {
                RemovePaper(argPaper.ID);
            }            

            return true;
        }

        public bool Remove(List<Guid> papersForRemove)
        {
            foreach (var argPaperId in papersForRemove)
            {
                RemovePaper(argPaperId);
            }

            return true;
        }

        /// <summary>
        /// Looks each ID up in the paper pool, marks every one deactivated in memory and writes
        /// them in one pool update on the calling thread. There are no reference checks and no
        /// progress events here.
        /// </summary>
        public void Deactivate(List<Guid> list)
        {
            var papers = new List<PaperTypeClass>();
            list.ForEach(x => papers.Add(_cpSystem.SystemPools.PaperPool.GetPaperType(x)));
            papers.ForEach(x => x.ActivationStatus = ActivationStatus.Deactivated);
            _cpSystem.SystemPools.PaperPool.UpdatePapers(papers);
        }

        #endregion

        #region private Methods

        /// <summary>
        /// Method to define whether the cali is used for at least one not removed media
        /// </summary>
        /// <param name="caliSet"></param>
        /// <param name="papersForDelete">List fo articles to be deleted</param>
        /// <param name="deactivatedPapers">List of Media that has been deactivated</param>
        /// <returns>bool value whether cali referenced to the not removed media</returns>
        private bool IsCaliReferencedToNotRemovedMedia(CaliContainer caliSet, List<PaperTypeClass> papersForDelete,
            List<PaperTypeClass> deactivatedPapers)
        {
            // Returns true at the first supported paper that exists in the pool, is not
            // deactivated and appears in neither list. A container with no supported papers
            // returns false.
            foreach (Guid supportedPaper in caliSet.GetSupportedPaperTypes())
            {
                PaperTypeClass p = _cpSystem.SystemPools.PaperPool.GetPaperType(supportedPaper);
                if (p != null && p.ActivationStatus != ActivationStatus.Deactivated &&
                    !papersForDelete.Any(x => x.ID == supportedPaper) &&
                    !deactivatedPapers.Any(x => x.ID == supportedPaper))
                {
                    return true;
                }
            }
            return false;
        }

        private void RemovePaper(Guid id)
        {            
            //check if it is loaded on any printer and remove from it
            var printers = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();
            // Every printer that implements media management has the paper removed when its
            // printer type lists that paper ID. Printers without that interface are skipped.
            if (printers != null)
            {
                foreach (var printer in printers)
                {
                    IPrinterMediaMgt iPrinterMedia = printer as IPrinterMediaMgt;
                    if (iPrinterMedia == null)
                        continue;

                    var printerPapers = _cpSystem.SystemPools.PrinterPaperPool.GetAllPaperTypeIDsForPrinterType(printer.PrinterTypeID);

                    foreach (var printerPaperId in printerPapers)
                    {
                        if (printerPaperId.Equals(id))
                        {
                            iPrinterMedia.RemoveMedia(printerPaperId);
                        }
                    }

                }
            }

            // The pool removal happens whether or not any printer held the paper.
            _cpSystem.SystemPools.PaperPool.RemovePaper(id);
        }

        private List<EntityReference> CheckReferences(PaperTypeClass paper)
        {
            // 'paper' is used by other objects, so it shouldn't be deleted
            List<EntityReference> references = new List<EntityReference>();
            // Gathers one reference per printer name, workflow name and job name that uses the
            // paper, in that order. Each reference carries the paper itself as its entity.
            IList<string> printers = _cpSystem.SystemPools.PrinterPool.InUsePaper(paper.ID);
            if (printers.Count > 0)
            {
                foreach (string printer in printers)
                {
                    references.Add(
                        new EntityReference(
                            Localized.Resources.Properties.Resources.SystemTab_DeleteEntity_ReferenceType_Printer, 
                            printer, 
                            paper));
                }
            }

            IList<string> workflows = _cpSystem.SystemPools.WorkflowPool.InUsePaper(paper.ID);
            if (workflows.Count > 0)
            {
                foreach (string workflow in workflows)
                {
                    references.Add(
                        new EntityReference(
                            Localized.Resources.Properties.Resources.SystemTab_DeleteEntity_ReferenceType_Workflow, 
                            workflow, 
                            paper));
                }
            }
            IEnumerable<string> jobNames = GetAllReferencedJobs(paper.ID);
            foreach (string job in jobNames)
            {
                references.Add(
                    new EntityReference(
                        Localized.Resources.Properties.Resources.SystemTab_DeleteEntity_ReferenceType_Job, 
                        job, 
                        paper));
            }

           return references;            
        }

        /// <summary>
        /// Reads each job XML and compares the ID at Job/ColorProcessCalibration/PaperTypeID with
        /// the paper, returning the names of matching jobs. A job XML that fails to parse throws
        /// out of this method. Any exception while reading or converting the ID node only skips
        /// that job.
        /// </summary>
        private IEnumerable<string> GetAllReferencedJobs(Guid paperId)
        {            
            List<string> result = new List<string>();

            IEnumerable<string> jobXmls = GetAllJobXMLs();

            foreach(string xmlString in jobXmls)
            {
                XmlDocument doc = new XmlDocument();
                // Clearing XmlResolver stops external DTDs and entities referenced by the stored
                // XML from being fetched.
                doc.XmlResolver = null;
                doc.LoadXml(xmlString);
                try
                {                    
                    var referencedPaperId = XmlConvert.ToGuid(XmlTool.ReadXmlNode(doc, "Job|ColorProcessCalibration|PaperTypeID"));
                    if (referencedPaperId == paperId)
                    {
                        var jobName = XmlTool.ReadXmlNode(doc, "Job|Name");
                        result.Add(jobName);
                    }

                }catch(Exception)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Collects full job XML from two database listings, active jobs first and then history. An
        /// empty response from either listing contributes nothing.
        /// </summary>
        private IEnumerable<string> GetAllJobXMLs()
        {
            List<string> result = new List<string>();

            string responseJobsString = string.Empty;

            _cpSystem.SystemDB.DBGUI.GetJobList(null, true, ref responseJobsString); //get active jobs

            if (!string.IsNullOrEmpty(responseJobsString)) //something
            {
                result.AddRange(GetJobsXMLs(responseJobsString));
            }

            string responseHistoryString = string.Empty;

            _cpSystem.SystemDB.DBGUI.GetHistoryList(null, true/*no filter*/, ref responseHistoryString); //get job from history

            if (!string.IsNullOrEmpty(responseHistoryString)) //something
            {
                result.AddRange(GetJobsXMLs(responseHistoryString));
            }

            return result;
        }

        /// <summary>
        /// The listing supplies job IDs under /Jobs/Job/ID. Each ID is read back on its own, and
        /// its XML is kept only when the read succeeds and returns non-empty text.
        /// </summary>
        private IEnumerable<string> GetJobsXMLs(string jobsString)
        {
            List<string> result = new List<string>();

            if (!string.IsNullOrEmpty(jobsString))
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(jobsString);
                foreach (XmlNode singleJobXmlNode in doc.DocumentElement.SelectNodes("/Jobs/Job/ID"))
                {
                    string jobXMLString = string.Empty;

                    if (_cpSystem.SystemDB.DBGUI.ReadJob(new Guid(singleJobXmlNode.InnerText), out jobXMLString) && !string.IsNullOrEmpty(jobXMLString)) //successfully read job
                    {
                        result.Add(jobXMLString);
                    }
                }
            }

            return result;
        }
        #endregion
    }
}
