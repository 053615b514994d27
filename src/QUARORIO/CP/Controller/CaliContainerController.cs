/*
 * Works out which calibration containers can be deleted or deactivated, changes their activation
 * status and removes them from the database and the container pool. The reference methods gather
 * what still uses each container: workflows and jobs for plain deletion, standard and spot color
 * details for custom deletion and deactivation. The deletion checks replace the caller's list,
 * through ref, with only the containers nobody references, and return the blocked ones grouped by
 * container name. Every method works through the one shared system object for pools and database
 * access. UpdateActivation reports progress through the ReportProgress event.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.EntityChange;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QUARORIO.CP.Controller
{
    public class CaliContainerController : ICaliContainerController
    {
        #region Variables

        /// <summary>
        /// Single root for all pool and database access; assigned only in the constructor and read
        /// by every method.
        /// </summary>
        private ICPSystem _cpSystem;
        
        #endregion

        #region Constructor

        public CaliContainerController(ControllerFactory controllerFactory) 
        {
            _cpSystem = controllerFactory.CPSystem;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Checks both active and history jobs. On return, caliSets holds only the containers with
        /// no workflow or job reference, and the result has one entry per container that is still
        /// referenced.
        /// </summary>
        public List<EntityReferenceList> GetReferences(ref List<CaliContainer> caliSets)
        {
            return GetReferenceList(ref caliSets, false);
        }

        /// <summary>
        /// Returns the object references ignoring the found history jobs. This should be used for updating countiners after update
        /// </summary>
        /// <param name="caliSets"></param>
        /// <returns></returns>
        public List<EntityReferenceList> GetReferencesExcludeHistoryJobs(ref List<CaliContainer> caliSets)
        {
            return GetReferenceList(ref caliSets, true);
        }

        /// <summary>
        /// For each container to delete, collects the standard and spot color details that use it.
        /// A detail blocks deletion when it also points at another container that exists, is not
        /// deactivated and is in neither list, or whenever overrideDeactivation is true. Example: a
        /// detail uses A and B, A is deleted and B is active and unlisted, so A is reported. If B
        /// is also in deactivatedCaliSets, A goes to the allowed list.
        /// </summary>
        public List<EntityReferenceList> GetReferencesForCustom(ref List<CaliContainer> deletedCaliSets, List<CaliContainer> deactivatedCaliSets, bool overrideDeactivation)
        {
            List<EntityReferenceList> result = new List<EntityReferenceList>();
            List<CaliContainer> allowForDelete = new List<CaliContainer>();

            foreach (CaliContainer caliSet in deletedCaliSets)
            {
                List<QUARORIO.CPTypes.EntityChange.EntityReference> combinedReference = new List<QUARORIO.CPTypes.EntityChange.EntityReference>();
                //Standard references
                foreach (CP.Standard.StandardDetail item in _cpSystem.SystemPools.StdPool.DetailsUseCaliContainer(caliSet.ID))
                {
                    bool isValid = IsDetailReferencedToNotRemovedCaliSet(item, deletedCaliSets, deactivatedCaliSets) || overrideDeactivation;
                    if (isValid)
                    {
                        // The name joins parent name and version, so the Any check below merges
                        // details of the same standard version into one entry.
                        string reference = string.Format("{0} : {1}", item.ParentStandard.Name, item.Version);

                        if (!combinedReference.Any(x => x.ReferenceName == reference))
                        {
                            combinedReference.Add(new QUARORIO.CPTypes.EntityChange.EntityReference(Resources.RemoveUnusedItems_StandardGroup, reference, item));
                        }
                    }
                }
                //Spot colors references
                foreach (SpotColorDetail item in _cpSystem.SystemPools.SpotColorPool.DetailsUseCaliContainer(caliSet.ID))
                {
                    bool isValid = IsDetailReferencedToNotRemovedCaliSet(item, deletedCaliSets, deactivatedCaliSets) || overrideDeactivation;
                    if (isValid)
                    {
                        string reference = string.Format("{0} : {1}", item.ParentSpotColor.Name, item.Version);

                        if (!combinedReference.Any(x => x.ReferenceName == reference))
                        {
                            combinedReference.Add(new QUARORIO.CPTypes.EntityChange.EntityReference(Resources.RemoveUnusedItems_SpotColorGroup, reference, item));
                        }
                    }
                }

                if (combinedReference.Count > 0)
                {
                    EntityReferenceList caliSetReferenceList = new EntityReferenceList(caliSet.Name);
                    caliSetReferenceList.ReferenceList.AddRange(combinedReference);
                    result.Add(caliSetReferenceList);
                }
                else
                {
                    allowForDelete.Add(caliSet);
                }
            }

            // Rebinds the caller's variable to a new list of unreferenced containers. The list
            // object that was passed in is left as it was.
            deletedCaliSets = allowForDelete;

            return result;
        }

        /// <summary>
        /// Returns, per container, the standards and spot colors whose details would be left with
        /// no active container. For details that are not blocked, it can also change
        /// DefaultCaliContainerID on the detail object as a side effect, even though the method
        /// otherwise only reads. A null list gives an empty result.
        /// </summary>
        public List<EntityReferenceList> GetReferencesForDeactivation(List<CaliContainer> caliSets)
        {
            if (caliSets == null)
            {
                return new List<EntityReferenceList>();
            }

            List<EntityReferenceList> result = new List<EntityReferenceList>();

            foreach (CaliContainer caliSetItem in caliSets)
            {
                List<StandardDetail> problemsWithStandardDetails = new List<StandardDetail>();
                List<StandardDetail> standardDetails = _cpSystem.SystemPools.StdPool.DetailsUseCaliContainer(caliSetItem.ID);
                EntityReferenceList caliSetReferenceList = new EntityReferenceList(caliSetItem.Name);
                #region Deactivation process for standard details
                foreach (StandardDetail stdDetailItem in standardDetails)
                {
                    // Because && binds before ||, a non-deactivated detail is a problem when this
                    // is its only container, or when none of its containers is both outside
                    // caliSets and active. Example: containers A (listed) and B (active, unlisted)
                    // pass. If B is also listed, the detail is a problem.
                    if (stdDetailItem.CaliContainerIDs.Count == 1 && stdDetailItem.ActivationStatus != ActivationStatus.Deactivated ||
                        stdDetailItem.ActivationStatus != ActivationStatus.Deactivated && !stdDetailItem.GetCaliContainerCollection(_cpSystem.SystemPools.CaliContainers).GetCaliContainers().Exists(x => !caliSets.Exists(y => y.ID == x.ID) && x.ActivationStatus != ActivationStatus.Deactivated))
                    {
                        problemsWithStandardDetails.Add(stdDetailItem);
                        continue;
                    }
                    // A surviving detail whose default is this container gets the first
                    // non-deactivated container in its collection as the new default. The change
                    // is made only on the in-memory detail; nothing here saves it.
                    if (stdDetailItem.ActivationStatus != ActivationStatus.Deactivated && stdDetailItem.DefaultCaliContainerID == caliSetItem.ID)
                    {
                        // Set the default Cali Container to the first Cali Container which is active
                        CaliContainer firstActiveCaliContainer = stdDetailItem.GetCaliContainerCollection(_cpSystem.SystemPools.CaliContainers).GetCaliContainers().FirstOrDefault(x => x.ActivationStatus != ActivationStatus.Deactivated);

                        if (firstActiveCaliContainer != null)
                        {
                            // If there is any active Cali Container for the following Standard Detail
                            stdDetailItem.DefaultCaliContainerID = firstActiveCaliContainer.ID;
                        }
                    }
                }

                if (problemsWithStandardDetails.Count > 0)
                {
                    // Groups the problem details by parent name. Each reference is created holding
                    // the same list object that the dictionary stores, so later Adds also fill
                    // that reference. Example: details of standards X, X and Y give two
                    // references, X with two details and Y with one.
                    Dictionary<string, List<StandardDetail>> groupedDictionary = new Dictionary<string, List<StandardDetail>>();

                    foreach (StandardDetail item in problemsWithStandardDetails)
                    {
                        if (!groupedDictionary.ContainsKey(item.ParentName))
                        {
                            List<StandardDetail> details = new List<StandardDetail>();
                            groupedDictionary.Add(item.ParentName, details);
                            QUARORIO.CPTypes.EntityChange.EntityReference reference = new QUARORIO.CPTypes.EntityChange.EntityReference(Resources.SystemTab_DeleteEntity_ReferenceType_ProofStandard, item.ParentName, details);
                            caliSetReferenceList.ReferenceList.Add(reference);
                        }
                        groupedDictionary[item.ParentName].Add(item);
                    }
                }
                #endregion

                #region Deactivation process for spot color details
                List<SpotColorDetail> problemsWithSpotColorDetails = new List<SpotColorDetail>();
                foreach (SpotColorDetail scDetailItem in _cpSystem.SystemPools.SpotColorPool.DetailsUseCaliContainer(caliSetItem.ID))
                {
                    // Deactivated details are skipped. A detail with more than one container is
                    // skipped when some container outside caliSets is still active. An active
                    // detail with exactly one container is always a problem.
                    if (scDetailItem.ActivationStatus == ActivationStatus.Deactivated || scDetailItem.CaliContainerIDs.Count != 1)
                    {
                        if (scDetailItem.ActivationStatus == ActivationStatus.Deactivated)
                        {
                            continue;
                        }
                        if (scDetailItem.GetCaliContainerCollection(_cpSystem.SystemPools.CaliContainers).GetCaliContainers().Exists(x => !caliSets.Exists(y => y.ID == x.ID) && x.ActivationStatus != ActivationStatus.Deactivated))
                        {
                            continue;
                        }
                    }
                    problemsWithSpotColorDetails.Add(scDetailItem);
                }

                if (problemsWithSpotColorDetails.Count > 0)
                {
                    Dictionary<string, List<SpotColorDetail>> groupedDictionary = new Dictionary<string, List<SpotColorDetail>>();

                    foreach (SpotColorDetail item in problemsWithSpotColorDetails)
                    {
                        // Grouping uses the parent spot color's name, where the standard grouping
                        // above uses ParentName.
                        string parentName = item.ParentSpotColor.Name;
                        if (!groupedDictionary.ContainsKey(parentName))
                        {
                            List<SpotColorDetail> details = new List<SpotColorDetail>();
                            groupedDictionary.Add(parentName, details);
                            QUARORIO.CPTypes.EntityChange.EntityReference reference = new QUARORIO.CPTypes.EntityChange.EntityReference(Resources.SystemTab_DeleteEntity_ReferenceType_SpotColor, parentName, details);
                            caliSetReferenceList.ReferenceList.Add(reference);
                        }
                        groupedDictionary[parentName].Add(item);
                    }
                }
                #endregion

                // Containers with neither kind of problem add no entry, so an empty result means
                // everything may be deactivated.
                if (caliSetReferenceList.ReferenceList.Count > 0)
                {
                    result.Add(caliSetReferenceList);
                }
            }

            return result;
        }

        /// <summary>
        /// Set caliContainer activation status
        /// </summary>
        /// <param name="caliSets">Selected calicontainers</param>
        /// <param name="activationStatus">New calicontainer status</param>
        /// <returns>return true if successful</returns>
        public bool UpdateActivation(List<CaliContainer> caliSets, ActivationStatus activationStatus)
        {
            if (caliSets == null)
            {
                return false;
            }

            bool result = true;
            List<CaliContainer> changedCaliSets = new List<CaliContainer>();
            int currentIndex = 0;
            foreach (CaliContainer caliSet in caliSets)
            {
                currentIndex++;
                if (caliSet.ActivationStatus != activationStatus)
                {
                    if (activationStatus == ActivationStatus.Activated)
                    {
                        IQuarorioResult uiResult = _cpSystem.EntityUpdate.Activation.Activate(caliSet);
                        result = result && uiResult.Succeeded;
                    }
                    else
                    {
                        caliSet.ActivationStatus = activationStatus;
                        changedCaliSets.Add(caliSet);
                    }
                    if (ReportProgress != null)
                    {
                        string message = string.Empty;

                        if (activationStatus == ActivationStatus.Activated)
                        {
                            message = String.Format(Resources.ActivateAllItems_ProgressBarMessage_CalibrationActivated, caliSet.Name);
                        }
                        else
                        {
                            message = String.Format(Resources.DeactivateUnusedItemsAfterupdate_ProgressBarMessage_CalibrationDeactivated, caliSet.Name);
                        }

                        // The fraction counts skipped containers in the index too. Example: the
                        // third of four containers reports 3/4 = 0.75.
                        ReportProgress(this, new QUARORIO.CP.ConsistencyCheck.ProgressChangedEventArgs((double)currentIndex / caliSets.Count, message));
                    }
                }
            }
            if (changedCaliSets.Count > 0)
            {
                // The batch write runs on a started task that is not awaited, so the method
                // returns before the write finishes, and the write's outcome has no effect on the
                // returned value.
                System.Threading.Tasks.Task t = new System.Threading.Tasks.Task(() => _cpSystem.SystemPools.CaliContainers.Set(changedCaliSets.ToArray()));
                t.Start();
            }
            return result;
        }

        /// <summary>
        /// Remove quarorio caliContainers
        /// </summary>
        /// <param name="calis">selected calicontainers</param>
        /// <returns>false if something went wrong</returns>
        public bool Remove(List<CaliContainer> calis)
        {
            if (calis == null)
            {
                return false;
            }
            bool result = true;
            foreach (CaliContainer caliContainer in calis)
            {
                if (!_cpSystem.SystemDB.DBGUI.RemoveCaliContainerWithoutValidation(caliContainer.ID))
                {
                    result = false;
                }
                else
                {
                    List<PrinterCali> caliReferences = _cpSystem.SystemPools.PrinterCalibrationPool.Get(caliContainer);
                    foreach (PrinterCali reference in caliReferences)
                    {
                        IQuarorioResult removeResult = _cpSystem.SystemPools.PrinterCalibrationPool.RemovePrinterCalibration(reference.ID);
                        global::BasicTools.Logging.Logging.LogIf(!removeResult.Succeeded, removeResult);
                    }
                }
            }

            // An empty list skips the refresh and returns true.
            if (calis.Count > 0)
            {
                IQuarorioResult resultUpdateCaliContainer = _cpSystem.SystemPools.CaliContainers.UpdateCaliContainerPool();
                result = result && resultUpdateCaliContainer.Succeeded;
            }

            return result;
        }

        /// <summary>
        /// Remove quarorio caliContainers
        /// </summary>
        /// <param name="calis">ID of the calis</param>
        /// <returns>false if something went wrong</returns>
        public bool Remove(List<Guid> calis)
        {
            if (calis == null)
            {
                return false;
            }
            if (calis.Count == 0)
            {
                return true;
            }

            bool result = true;
            foreach (Guid caliContainerID in calis)
            {
                result &= _cpSystem.SystemDB.DBGUI.RemoveCaliContainerWithoutValidation(caliContainerID);
            }

            if (calis.Count > 0)
            {
                IQuarorioResult resultUpdateCaliContainer = _cpSystem.SystemPools.CaliContainers.UpdateCaliContainerPool();
                result = result && resultUpdateCaliContainer.Succeeded;
            }

            return result;
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised by UpdateActivation once per container whose status changes. It is checked for
        /// null before each raise, so having no subscriber is fine.
        /// </summary>
        public event EventHandler<QUARORIO.CP.ConsistencyCheck.ProgressChangedEventArgs> ReportProgress;

        #endregion

        /// <summary>
        /// Looks up every ID in the pool, marks each container deactivated and writes them all with
        /// a single Set on the calling thread. It reports no progress and returns no outcome; a
        /// null list throws.
        /// </summary>
        public void Deactivate(List<Guid> list)
        {
            List<CaliContainer> calibrations = new List<CaliContainer>();
            list.ForEach(id => calibrations.Add(_cpSystem.SystemPools.CaliContainers.Get(id)));
            calibrations.ForEach(cali => cali.ActivationStatus = QUARORIO.CPTypes.ActivationStatus.Deactivated);
            _cpSystem.SystemPools.CaliContainers.Set(calibrations.ToArray());
        }

        #region Private Methods

        /// <summary>
        /// Shared by both deletion checks and differs only in whether history jobs count. It splits
        /// the input into referenced containers, which are returned, and unreferenced ones, which
        /// replace the caller's list.
        /// </summary>
        private List<EntityReferenceList> GetReferenceList(ref List<CaliContainer> caliSets, bool excludeHistoryJobs)
        {

            List<EntityReferenceList> result = new List<EntityReferenceList>();
            List<CaliContainer> allowForDelete = new List<CaliContainer>();

            foreach (CaliContainer caliSet in caliSets)
            {
                List<QUARORIO.CPTypes.EntityChange.EntityReference> referenceObject = CheckReferences(caliSet, excludeHistoryJobs);

                if (referenceObject.Count > 0)
                {
                    EntityReferenceList caliSetReferenceList = new EntityReferenceList(caliSet.Name, referenceObject);
                    result.Add(caliSetReferenceList);
                }
                else
                {
                    allowForDelete.Add(caliSet);
                }
            }

            caliSets = allowForDelete;

            return result;
        }

        /// <summary>
        /// Returns true at the first of the detail's container IDs that resolves to an existing,
        /// non-deactivated container outside both lists. A detail with no container IDs returns
        /// false.
        /// </summary>
        private bool IsDetailReferencedToNotRemovedCaliSet(IDetail detail, List<CaliContainer> caliSetsForDelete, List<CaliContainer> caliSetsForDeactivation)
        {
            foreach (Guid caliSetID in detail.CaliContainerIDs)
            {
                CaliContainer caliSet = _cpSystem.SystemPools.CaliContainers.Get(caliSetID);

                if (caliSet != null && caliSet.ActivationStatus != ActivationStatus.Deactivated && !caliSetsForDelete.Any(x => x.ID == caliSetID) && !caliSetsForDeactivation.Any(x => x.ID == caliSetID))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Lists workflow names first, then job names. Each entry points at the container itself
        /// rather than at the workflow or job.
        /// </summary>
        private List<QUARORIO.CPTypes.EntityChange.EntityReference> CheckReferences(CaliContainer selCaliContainer, bool excludeHistoryJobs)
        {
            List<QUARORIO.CPTypes.EntityChange.EntityReference> referenceList = new List<QUARORIO.CPTypes.EntityChange.EntityReference>();

            foreach (string workflow in _cpSystem.SystemPools.WorkflowPool.InUseCaliContainer(selCaliContainer.ID))
            {
                referenceList.Add(new QUARORIO.CPTypes.EntityChange.EntityReference(Resources.SystemTab_DeleteEntity_ReferenceType_Workflow, workflow, selCaliContainer));
            }

            foreach (string job in GetAllReferencedJobs(selCaliContainer.ID, excludeHistoryJobs))
            {
                referenceList.Add(new QUARORIO.CPTypes.EntityChange.EntityReference(Resources.SystemTab_DeleteEntity_ReferenceType_Job, job, selCaliContainer));
            }

            return referenceList;
        }

        /// <summary>
        /// Parses every job and compares the CaliContainerID at the pipe-separated path Job,
        /// ColorProcessCalibration. Jobs where reading the node or converting it to a GUID throws
        /// are skipped by the empty catch, so they count as not referencing the container. LoadXml
        /// sits outside the try, so malformed job XML throws out of this method.
        /// </summary>
        private IEnumerable<string> GetAllReferencedJobs(Guid caliContainerId, bool excludeHistoryJobs)
        {
            List<string> jobNames = new List<string>();

            foreach (string jobXML in GetAllJobXMLs(excludeHistoryJobs))
            {
                XmlDocument jobXMLDocument = new XmlDocument();
                // With no resolver, LoadXml does not fetch external entities or DTDs named in the
                // job XML.
                jobXMLDocument.XmlResolver = null;
                jobXMLDocument.LoadXml(jobXML);

                #region Is cali container proof standard found in this job
                try
                {
                    Guid jobCaliContainerID = XmlConvert.ToGuid(XmlTool.ReadXmlNode(jobXMLDocument, "Job|ColorProcessCalibration|CaliContainerID"));

                    if (caliContainerId == jobCaliContainerID)
                    {
                        string jobName = XmlTool.ReadXmlNode(jobXMLDocument, "Job|Name");
                        jobNames.Add(jobName);
                    }
                }
                catch (Exception)
                {
                }

                #endregion
            }

            return jobNames;
        }

        /// <summary>
        /// Active jobs always count. History jobs are added unless they are excluded. Each source
        /// arrives as one XML list string, which GetJobsXMLs expands into full job documents.
        /// </summary>
        private IEnumerable<string> GetAllJobXMLs(bool excludeHistoryJobs)
        {
            List<string> jobsAndHistoryJobXML = new List<string>();

            string jobXMLs = string.Empty;

            _cpSystem.SystemDB.DBGUI.GetJobList(null, true, ref jobXMLs);

            if (!string.IsNullOrEmpty(jobXMLs))
            {
                jobsAndHistoryJobXML.AddRange(GetJobsXMLs(jobXMLs));
            }

            if (!excludeHistoryJobs)
            {
                string histroyJobXMLs = string.Empty;

                _cpSystem.SystemDB.DBGUI.GetHistoryList(null, true, ref histroyJobXMLs);

                if (!string.IsNullOrEmpty(histroyJobXMLs))
                {
                    jobsAndHistoryJobXML.AddRange(GetJobsXMLs(histroyJobXMLs));
                }
            }

            return jobsAndHistoryJobXML;
        }

        /// <summary>
        /// Does the same fetch as the active-job part of GetAllJobXMLs, on its own.
        /// </summary>
        private IEnumerable<string> GetActiveJobXMLs()
        {
            List<string> jobXMLList = new List<string>();

            string jobXMLs = string.Empty;

            _cpSystem.SystemDB.DBGUI.GetJobList(null, true, ref jobXMLs);

            if (!string.IsNullOrEmpty(jobXMLs))
            {
                jobXMLList.AddRange(GetJobsXMLs(jobXMLs));
            }

            return jobXMLList;
        }

        /// <summary>
        /// Does the same fetch as the history part of GetAllJobXMLs, on its own.
        /// </summary>
        private IEnumerable<string> GetHistroyJobXMLs()
        {
            List<string> histroyJobXMLList = new List<string>();

            string histroyJobXMLs = string.Empty;

            _cpSystem.SystemDB.DBGUI.GetHistoryList(null, true, ref histroyJobXMLs);

            if (!string.IsNullOrEmpty(histroyJobXMLs))
            {
                histroyJobXMLList.AddRange(GetJobsXMLs(histroyJobXMLs));
            }

            return histroyJobXMLList;
        }

        /// <summary>
        /// The list string is an XML document, and each /Jobs/Job/ID node is read back as a full
        /// job by its GUID. Jobs whose read fails or returns an empty string are left out. An ID
        /// that is not a GUID makes the Guid constructor throw, which is not caught here.
        /// </summary>
        private IEnumerable<string> GetJobsXMLs(string jobsString)
        {
            List<string> jobXMLList = new List<string>();

            if (!string.IsNullOrEmpty(jobsString))
            {
                XmlDocument jobsDocument = new XmlDocument();
                jobsDocument.XmlResolver = null;

                jobsDocument.LoadXml(jobsString);

                foreach (XmlNode jobNode in jobsDocument.DocumentElement.SelectNodes("/Jobs/Job/ID"))
                {
                    string jobXML = string.Empty;

                    if (_cpSystem.SystemDB.DBGUI.ReadJob(new Guid(jobNode.InnerText), out jobXML) && !string.IsNullOrEmpty(jobXML))
                    {
                        jobXMLList.Add(jobXML);
                    }
                }
            }

            return jobXMLList;
        }
        #endregion
    }
}
