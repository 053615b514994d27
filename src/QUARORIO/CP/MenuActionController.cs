/*
 * Runs menu actions over jobs and images: it prints the selected jobs and images on a thread-pool
 * thread, and it collects job IDs from the XML of the history list or the job list.
 * PrintJobsAndImagesAsync packs both lists into one array in a fixed order, which
 * PrintJobsAndImages unpacks, printing jobs before images. Before forcing a print, PrintJobs
 * adjusts job state. Workflow jobs in Finishing move to AwaitingUserPermission and are not
 * printed, and history jobs are reset to Init first.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db;

namespace QUARORIO.CP
{
    public class MenuActionController : Controller.DialogController
    {
        #region constants

        /// <summary>
        /// XPath relative to each list entry, selecting its ID child element.
        /// </summary>
        private const string CHILD_ID_STR = "child::ID";
        private const string IMAGES_STR = "Images";
        private const string IMAGE_ID_STR = "ImageID";

        #endregion 
       

        #region constructor
        public MenuActionController(Controller.ControllerFactory factory)
            : base(factory, QUARORIO.CPTypes.Enums.DialogAccessLevel.EditRelevant, false)
        {
        }
        #endregion

        #region IMenuActionController Members

        /// <summary>
        /// Print selected jobs and Images
        /// </summary>
        public void PrintJobsAndImagesAsync(List<Guid> selImgGuids, List<Guid> selJobs)
        {
            // Index order matters: PrintJobsAndImages reads images from index 0 and jobs from
            // index 1.
            List<Guid>[] guidsArray = new List<Guid>[] { selImgGuids, selJobs };            
            // Returns at once; the caller gets no signal when printing has finished.
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(PrintJobsAndImages), guidsArray);            
        }

        public void PrintImages(List<Guid> selImgGuids)
        {
            foreach (Guid imgId in selImgGuids)
            {
                // One database print call per ID in list order, so a duplicate ID is printed once
                // per occurrence.
                CPSystem.SystemDB.DBGUI.PrintImage(imgId);
            }            
        }
        
        public void PrintJobs(List<Guid> selJobs)
        {                        
            foreach (Guid jobId in selJobs)
            {
                IJob currJob;
                List<IFrame> currFrames;
                CPSystem.JobFactory.GetJobAndFrames(jobId, out currJob, out currFrames);                                
                // A finishing workflow job is only moved to AwaitingUserPermission; continue skips
                // the forced print for it.
                if(JobIsWorkflowJob(currJob) && currJob.State == CPTypes.PrintStatus.Finishing)
                {
                   CPSystem.SystemDB.DBCommon.SetJobState(currJob.ID, (int) CPTypes.PrintStatus.AwaitingUserPermission, String.Empty);
                   continue;
                }

                // A history job goes back to Init (the state machine's Reset), from where Wait
                // queues it again.
                if (currJob.State == CPTypes.PrintStatus.InHistory)
                {
                    CPSystem.SystemDB.DBCommon.SetJobState(currJob.ID, (int)CPTypes.PrintStatus.Init, String.Empty);
                }
                                         
                // Reached by every job the workflow check did not skip, including history jobs
                // just reset to Init.
                CPSystem.SystemDB.DBGUI.PrintAndForceJob(currJob.ID);
            }
        }

        /// <summary>
        /// GetAllHistoryJobIDs
        /// </summary>
        public List<Guid> GetAllHistoryJobIDs()
        {
            String jobsListXml = string.Empty;            

            // The list comes back as XML through the ref argument; if nothing is written it stays
            // empty, and GetAllJobIDs then returns no IDs.
            CPSystem.SystemDB.DBGUI.GetHistoryList(null, true, ref jobsListXml);                          
            return GetAllJobIDs(jobsListXml);            
        }

        /// <summary>
        /// GetAllJobListJobIds
        /// </summary>
        public List<Guid> GetAllJobListJobIds()
        {
            String jobsListXml = string.Empty;

            CPSystem.SystemDB.DBGUI.GetJobList(null, true, ref jobsListXml);
            return GetAllJobIDs(jobsListXml);

        }

        /// <summary>
        /// A job counts as a workflow job if any direct child that is a frame carries a non-empty
        /// WorkflowID; children that are not frames are ignored.
        /// </summary>
        public bool JobIsWorkflowJob(IJob job)
        {
            if (job == null)
                return false;

            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                IFrame curFrame = element as IFrame;
                if (curFrame != null && curFrame.WorkflowID != Guid.Empty)
                    return true;
            }

            return false;
        }
        #endregion

        #region private methods

        private void PrintJobsAndImages(object data)
        {
            List<Guid>[] guidsArray = data as List<Guid>[];
            
            // Jobs are printed before images, although the async method takes the image list
            // first.
            PrintJobs(guidsArray[1]);
            PrintImages(guidsArray[0]);
        }

        private List<Guid> GetAllJobIDs(string jobsListXml)
        {
            List<Guid> jobs = new List<Guid>();

            

            // An empty string gives an empty list without parsing.
            if(jobsListXml == string.Empty)
                return jobs;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(jobsListXml);

            // Walks the root's direct children as list entries; each entry with a non-empty ID
            // child adds one Guid, and the others are skipped, so three entries with one lacking
            // an ID yield two Guids.
            XmlNode node = doc.DocumentElement.FirstChild;
            XmlNode readNode = null;

            while (node != null)
            {
                Guid currJobID = Guid.Empty;

                readNode = node.SelectSingleNode(CHILD_ID_STR);
                if ((readNode != null) && (!string.IsNullOrEmpty(readNode.InnerText)))
                {
                    // Text that is not a GUID makes the Guid constructor throw FormatException,
                    // which leaves this method.
                    currJobID = new Guid(readNode.InnerText);
                    jobs.Add(currJobID);
                }

                node = node.NextSibling;
            }

            return jobs;
        }                     

        #endregion 
    }
}
