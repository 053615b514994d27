/*
 * Decides which spot color and standard details are still used by workflows or jobs, and
 * activates, deactivates or removes details through the pools of one shared system object.
 * GetReferences runs each detail through CheckReferences. That check asks the workflow pool for
 * workflow users. For spot colors it also parses every current and history job XML read from the
 * database, and for standards it asks the database for job names. Details with references come
 * back grouped by parent name, and the caller's list is narrowed to the rest. UpdateActivation and
 * the Remove overloads then act on details by their concrete type and AND the pool results into
 * one success flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.EntityChange;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Controller
{
    public class DetailsController : IDetailsController
    {
        /// <summary>
        /// Every pool, database and spot set call in this class goes through this instance, which
        /// is read once from the factory in the constructor.
        /// </summary>
        private ICPSystem _cpSystem;
         
        public DetailsController(ControllerFactory controllerFactory)
        {
            _cpSystem = controllerFactory.CPSystem;
        }

        #region "events"

        public event EventHandler<QUARORIO.CP.ConsistencyCheck.ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// The null test lets the method run with no subscribers; otherwise invoking an empty event
        /// would throw NullReferenceException.
        /// </summary>
        private void ReportProgress(double percent, string displayValue)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new QUARORIO.CP.ConsistencyCheck.ProgressChangedEventArgs(percent, displayValue));
            }
        }

        #endregion

        #region "IDetailsController Members"

        /// <summary>
        /// On null input this returns an empty list and leaves the argument null. Otherwise the ref
        /// argument is replaced by a new list, and the caller's original list object is not
        /// modified. For example, with three details where only the second is used by one workflow,
        /// the result holds one EntityReferenceList for the second detail's parent, and details
        /// becomes a list of the first and third.
        /// </summary>
        public List<QUARORIO.CPTypes.EntityChange.EntityReferenceList> GetReferences(ref List<QUARORIO.CPTypes.Interfaces.IDetail> details)
        {
            if (details == null)
            {
                return new List<EntityReferenceList>();
            }

            List<QUARORIO.CPTypes.EntityChange.EntityReferenceList> references = new List<EntityReferenceList>();
            List<QUARORIO.CPTypes.Interfaces.IDetail> lDetailsToBeChanged = new List<QUARORIO.CPTypes.Interfaces.IDetail>();

            foreach (QUARORIO.CPTypes.Interfaces.IDetail detail in details)
            {
                List<QUARORIO.CPTypes.EntityChange.EntityReference> referenceList = CheckReferences(detail);
                if (referenceList.Count > 0)
                {
                    references.Add(new QUARORIO.CPTypes.EntityChange.EntityReferenceList(detail.ParentName,
                                                                                    referenceList));
                }
                else
                {
                    lDetailsToBeChanged.Add(detail);
                }
            }
            
            //send back the list of details that could be activated/deactivated/deleted
            details = lDetailsToBeChanged;
            return references;
        }

        /// <summary>
        /// Null entries and details already at the requested status are skipped. Activation is
        /// delegated to EntityUpdate.Activation.Activate, and its outcome does not affect the
        /// return value. Any other status is set in memory and then persisted by the pool matching
        /// the detail's type. Details that are neither spot color nor standard keep the new status
        /// only in memory. A false result from one pool call makes the method return false, but the
        /// remaining details are still updated.
        /// </summary>
        public bool UpdateActivation(List<IDetail> details, ActivationStatus activationStatus)
        {
            if (details == null)
            {
                return false;
            }

            bool status = true;
            List<IDetail> detailsToBeUpdated = new List<IDetail>();

            foreach (IDetail detail in details)
            {
                if (detail != null && detail.ActivationStatus != activationStatus)
                {
                    if (activationStatus == ActivationStatus.Activated)
                    {
                        _cpSystem.EntityUpdate.Activation.Activate(detail);
                    }
                    else
                    {
                        detail.ActivationStatus = activationStatus;
                        detailsToBeUpdated.Add(detail);
                    }
                }                
            }

            if (detailsToBeUpdated.Count > 0)
            {
                foreach (IDetail detail in detailsToBeUpdated)
                {
                    if (detail is QUARORIO.CP.SpotColors.SpotColorDetail)
                    {
                        status &= _cpSystem.SystemPools.SpotColorPool.UpdateSpotColorDetail(detail as QUARORIO.CP.SpotColors.SpotColorDetail, true);
                    }
                    else if (detail is QUARORIO.CP.Standard.StandardDetail)
                    {
                        status &= _cpSystem.SystemPools.StdPool.UpdateStandardDetail(detail as QUARORIO.CP.Standard.StandardDetail, true);
                    }
                }
            }

            return status;
        }

        /// <summary>
        /// This method does no reference checking of its own, so references are only considered if
        /// the list was first filtered by GetReferences. Detail types other than spot color and
        /// standard are ignored and leave the status true.
        /// </summary>
        public bool Remove(List<IDetail> details)
        {
            if (details == null)
            {
                return false;
            }

            bool status = true;

            // delete the remaining details
            foreach (IDetail detail in details)
            {
                if (detail is QUARORIO.CP.SpotColors.SpotColorDetail)
                {
                    status &= _cpSystem.SystemPools.SpotColorPool.RemoveSpotColorWithoutValidation(detail.ParentID, detail.ID);
                }
                else if (detail is QUARORIO.CP.Standard.StandardDetail)
                {
                    status &= _cpSystem.SystemPools.StdPool.RemoveStandardWithoutValidation(detail.ParentID, detail.ID);
                }
            }

            return status;
        }

        /// <summary>
        /// T selects the pool by exact type equality, so a subclass of either detail type matches
        /// neither branch and its IDs are ignored. A null list gives false and an empty list gives
        /// true. Each ID is first looked up in the pool to obtain the parent ID that the removal
        /// call needs.
        /// </summary>
        public bool Remove<T>(List<Guid> details) where T : IDetail
        {
            if (details == null)
            {
                return false;
            }

            if (details.Count == 0)
            {
                return true;
            }

            bool status = true;

            foreach (Guid detailID in details)
            {
                if (typeof(T) == typeof(QUARORIO.CP.Standard.StandardDetail))
                {
                    QUARORIO.CP.Standard.StandardDetail detail = (QUARORIO.CP.Standard.StandardDetail)_cpSystem.SystemPools.StdPool.GetDetail(detailID);
                    status &= _cpSystem.SystemPools.StdPool.RemoveStandardWithoutValidation(detail.ParentID, detail.ID);
                }
                else if (typeof(T) == typeof(QUARORIO.CP.SpotColors.SpotColorDetail))
                {
                    QUARORIO.CP.SpotColors.SpotColorDetail detail = (QUARORIO.CP.SpotColors.SpotColorDetail)_cpSystem.SystemPools.SpotColorPool.GetDetail(detailID);
                    status &= _cpSystem.SystemPools.SpotColorPool.RemoveSpotColorWithoutValidation(detail.ParentID, detail.ID);
                }
            }

            return status;
        }

        #endregion

        /// <summary>
        /// Workflow references are added before job references. Each reference carries a localized
        /// type label, the referencing name and the detail itself, so one detail can yield many
        /// entries.
        /// </summary>
        private List<EntityReference> CheckReferences(IDetail detail)
        {
            List<EntityReference> references = new List<EntityReference>();

            foreach (string referenceName in GetReferencedWorkflows(detail))
            {
                references.Add(new EntityReference(
                               QUARORIO.Localized.Resources.Properties.Resources.SystemTab_DeleteEntity_ReferenceType_Workflow,
                               referenceName, detail));
            }

            foreach (string referenceName in GetAllReferencedJobs(detail))
            {
                references.Add(new EntityReference(
                              QUARORIO.Localized.Resources.Properties.Resources.SystemTab_DeleteEntity_ReferenceType_Job,
                              referenceName, detail));
            }

            return references;
        }

        /// <summary>
        /// Only spot color and standard details can have workflow users; any other type yields an
        /// empty sequence.
        /// </summary>
        private IEnumerable<string> GetReferencedWorkflows(IDetail detail)
        {
            if (detail is QUARORIO.CP.SpotColors.SpotColorDetail)
            {
                return _cpSystem.SystemPools.WorkflowPool.InUseSpotColor(detail.ParentID, detail.ID);
            }
            if (detail is QUARORIO.CP.Standard.StandardDetail)
            {
                return _cpSystem.SystemPools.WorkflowPool.InUseStandard(detail.ParentID, detail.ID);
            }
            return new List<string>();
        }

        /// <summary>
        /// For spot colors, every job XML is parsed and examined. For standards, the database is
        /// asked directly for job names tied to the detail ID. Other detail types yield an empty
        /// list.
        /// </summary>
        private IEnumerable<string> GetAllReferencedJobs(IDetail detail)
        {
            List<string> references = new List<string>();

            if (detail is QUARORIO.CP.SpotColors.SpotColorDetail)
            {                
                foreach (string jobXML in GetAllJobXMLs())
                {
                    // Setting XmlResolver to null stops the parser from fetching external
                    // resources. LoadXml sits outside the try, so a job string that is not
                    // well-formed XML propagates out of this method, while failures after parsing
                    // are only logged.
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(jobXML);

                    try
                    {
                        XmlNode xmlNodeSpotSets = XmlTool.GetXmlNode(doc, "Job|SpotSets");
                        // XmlConvert.ToGuid throws on text that is not a GUID; the catch below
                        // then logs the error and skips this job.
                        Guid printerTypeID = XmlConvert.ToGuid(XmlTool.ReadXmlNode(doc, "Job|ColorProcessCalibration|PrinterTypeID"));

                        IList<QUARORIO.CP.SpotColors.ISpotSetItem> spotSetItems = _cpSystem.SpotSetTool.CreateSpotSetItemList(xmlNodeSpotSets.OuterXml);
                        foreach (QUARORIO.CP.SpotColors.ISpotSetItem ssi in spotSetItems)
                        {
                            // A job counts as a reference only when all of these hold: an active
                            // spot set item carries this detail ID, the spot color found by the
                            // item's name has the detail's parent ID, that parent holds the
                            // detail, and the detail's calibration containers include the job's
                            // printer type. For example, a matching item in a job for a printer
                            // type without a calibration container adds nothing.
                            if (ssi.Active && ssi.SpotSetDetailID == detail.ID)
                            {
                                QUARORIO.CP.SpotColors.SpotColor scParent = _cpSystem.SystemPools.SpotColorPool.GetSpotColorByName(ssi.Name);
                                if (scParent != null)
                                {
                                    QUARORIO.CP.SpotColors.SpotColorDetail spotColorDetail = scParent.GetDetail(detail.ID);

                                    if (scParent != null && scParent.ID == detail.ParentID && spotColorDetail != null && _cpSystem.SystemPools.SpotColorPool.GetCaliContainerCollection(spotColorDetail).ContainsPrinterType(printerTypeID))
                                    {
                                        // After a match the loop breaks, so each job name is added
                                        // at most once per job even if several items match.
                                        string jobName = XmlTool.ReadXmlNode(doc, "Job|Name");
                                        references.Add(jobName);

                                        //if reference was found then exit from spot set item as the job name is added in references
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        // Errors in one job are logged and that job is skipped, and the scan
                        // continues with the next job XML.
                        global::BasicTools.Logging.Logging.Log(Ex);
                    }
                }
            }
            else if (detail is QUARORIO.CP.Standard.StandardDetail)
            {
                string[] jobNames;

                // The out array may come back null, which is treated as no references.
                _cpSystem.SystemDB.DBGUI.GetJobNamesFromFramesForStdDetailID(detail.ID, out jobNames);
                if (jobNames != null)
                {
                    references.AddRange(jobNames);
                }
            }
            
            return references;
        }

        /// <summary>
        /// Current jobs and history jobs are both searched; their XMLs are appended in that order
        /// into one list.
        /// </summary>
        private IEnumerable<string> GetAllJobXMLs()
        {
            List<string> jobXMLs = new List<string>();
            string jobsString = string.Empty;

            _cpSystem.SystemDB.DBGUI.GetJobList(null, true, ref jobsString);
            if (!string.IsNullOrEmpty(jobsString))
            {
                jobXMLs.AddRange(GetJobsXMLs(jobsString));
            }

            string historyString = string.Empty;

            _cpSystem.SystemDB.DBGUI.GetHistoryList(null, true, ref historyString);
            if (!string.IsNullOrEmpty(historyString))
            {
                jobXMLs.AddRange(GetJobsXMLs(historyString));
            }

            return jobXMLs;
        }

        /// <summary>
        /// Job IDs come from /Jobs/Job/ID in the list document, and each job is then read by ID.
        /// Failed reads and empty results are dropped. An ID that is not a valid GUID makes the
        /// Guid constructor throw, and that exception is not caught here.
        /// </summary>
        private IEnumerable<string> GetJobsXMLs(string jobsString)
        {
            List<string> jobXMLs = new List<string>();

            if (!string.IsNullOrEmpty(jobsString))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(jobsString);
                XmlNodeList jobNodes = doc.DocumentElement.SelectNodes("/Jobs/Job/ID");

                foreach (XmlNode node in jobNodes)
                {
                    string jobXML = string.Empty;
                    if (_cpSystem.SystemDB.DBGUI.ReadJob(new Guid(node.InnerText), out jobXML) && !string.IsNullOrEmpty(jobXML))
                    {
                        jobXMLs.Add(jobXML);
                    }
                }
            }

            return jobXMLs;
        }
    }
}
