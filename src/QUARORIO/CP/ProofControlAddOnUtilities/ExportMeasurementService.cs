/*
 * Exports proof-control measurement XML and a JPEG preview for printed jobs. Job-update events and
 * cache callbacks put printing jobs in state PrintingOK onto the thread pool. ProcessCacheJob lets
 * each job ID through once per status by recording that status in _printedJobs.
 * CreateXmlEntitiesForJob then builds strip records from the job tree, and SaveXmlToFile writes
 * each record into the configured output folder. When any enabled strip uses a device from
 * SupportedMeasurmentDevices, CreateJobPreview asks the preview requestor for an image and waits
 * until OnPreview has saved it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Job;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.CacheTools;
using QUARORIO.CP.Calibration;
using QUARORIO.CP.Measurement;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using QUARORIO.Types.Enums;
using System.Xml;
using System.Threading;
namespace QUARORIO.CP.ProofControlAddOnUtilities
{
    /// <summary>
    /// Receives cached-job callbacks through OnCacheItemUpdate and, from the constructor on, update
    /// events from the system's UpdatesCollector. Both paths end in ProcessCacheJob on a pool
    /// thread.
    /// </summary>
    public class ExportMeasurementService : QUARORIO.Cache.Interface.ICacheClient<QUARORIO.CacheStructure.Job.ICachedJob>, IDisposable
    {
        #region fields

        /// <summary>
        /// Guards _printedJobs. It is read in CheckJobsForSavingMeasurement on the event thread and
        /// written in ProcessCacheJob on pool threads.
        /// </summary>
        private readonly object _syncObject = new object();
        /// <summary>
        /// Guards _jfcList, which is filled on the event thread and emptied in jfc_OnJobReady.
        /// </summary>
        private readonly object _jfcListLock = new object();

        private IMainCache _mainCache;
        private ICPSystem _cpSystem;
        /// <summary>
        /// Maps a job ID to the JobFromCache loader still building that job's tree. An ID present
        /// here is not loaded again until jfc_OnJobReady removes it.
        /// </summary>
        private Dictionary<System.Guid, JobFromCache> _jfcList = new Dictionary<Guid, JobFromCache>();
        /// <summary>
        /// Last status processed per job ID. Within this class entries are only added or
        /// overwritten, so a job that reaches PrintingOK is exported once for the life of the
        /// service.
        /// </summary>
        private Dictionary<Guid, PrintStatus> _printedJobs;
        private IPreviewRequestor _previewRequestor;
        /// <summary>
        /// Preview name without folder or extension. CreateJobPreview sets it and OnPreview reads
        /// it.
        /// </summary>
        private string _previewFile;
        /// <summary>
        /// OnPreview sets this auto-reset event after each callback, so the waiting
        /// CreateJobPreview can go on.
        /// </summary>
        private AutoResetEvent _previewSync;
        private readonly object _previewLock = new object();

        /// <summary>
        /// Devices whose strips make a job get a preview. The last entry equals the iX_MAX ID used
        /// in CreateXmlEntitiesForJob, so every iX_MAX strip also asks for a preview.
        /// </summary>
        readonly List<Guid> SupportedMeasurmentDevices = new List<Guid>
        {
            new Guid("dff34ec3-cbbd-490f-bfc8-99b13d5050e4"),
            new Guid("bd71a557-b886-4f34-bbb5-a4b651b3f192"),
            new Guid("aadc1fc6-cfa0-4dec-931c-f710d484fdf9"),
            new Guid("ca1bf450-8003-4a75-851a-6e2ce9501cbe"),
            new Guid("36ac99ef-4256-46e5-998c-6509d8430776")
        };

        #endregion

        #region constructor

        /// <summary>
        /// Both arguments are required. A null one throws ArgumentNullException before any event is
        /// subscribed.
        /// </summary>
        public ExportMeasurementService(IMainCache mainCache, ICPSystem cpSystem)
        {
            if (mainCache == null)
            {
                throw new ArgumentNullException("mainCache");
            }

            if (cpSystem == null)
            {
                throw new ArgumentNullException("cpSystem");
            }

            _mainCache = mainCache;
            _cpSystem = cpSystem;

            // Created unsignaled, so the first WaitOne in CreateJobPreview blocks until OnPreview
            // runs.
            _previewSync = new AutoResetEvent(false);
            // The requestor calls OnPreview for each preview image. JobPreviewAlways is set right
            // after creation, before any request is made.
            _previewRequestor = _cpSystem.SystemCreatorPreviewRequestor(_cpSystem, OnPreview, _mainCache, "ExportMeasurementService", true);
            _previewRequestor.JobPreviewAlways = true;

            // Current-job and history-job updates share one handler, so an update from either
            // source can start the export.
            _cpSystem.UpdatesCollector.UpdatesJobsEvent += UpdatesCollector_UpdatesJobsEvent;
            _cpSystem.UpdatesCollector.UpdatesHistoryJobsEvent += UpdatesCollector_UpdatesJobsEvent;

            _printedJobs = new Dictionary<Guid, PrintStatus>();
        }

        #endregion

        #region UpdatesCollector events

        /// <summary>
        /// Any exception is logged here and does not leave the handler. Items after a failing one
        /// in the same array are not checked. fullRefresh is not used.
        /// </summary>
        void UpdatesCollector_UpdatesJobsEvent(QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                CheckJobsForSavingMeasurement(updateIDs);
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        /// <summary>
        /// Starts an asynchronous load of the full job tree for items that may need export. The
        /// load ends in jfc_OnJobReady.
        /// </summary>
        private void CheckJobsForSavingMeasurement(UpdateItem[] updateIDs)
        {
            foreach (UpdateItem ui in updateIDs)
            {
                bool LoadItemFromCache = false;

                // The status-change bit is tested first. Because of the else, the render-ready bit
                // is only looked at when the status bit is clear.
                if ((ui.Action & 0x00000008) != 0)
                {
                    //Job status changed
                    UpdateJobStatusItem updateJobStatusItem = ui as UpdateJobStatusItem;

                    // Only a change to PrintingOK counts, and only when _printedJobs does not
                    // already hold that status for the ID. For example, a second PrintingOK update
                    // for a job that was already exported loads nothing.
                    if (updateJobStatusItem != null && updateJobStatusItem.JobStatus == PrintStatus.PrintingOK)
                    {
                        lock (_syncObject)
                        {
                            PrintStatus printStatus;
                            if (!_printedJobs.TryGetValue(updateJobStatusItem.ID, out printStatus)
                                 || (printStatus != updateJobStatusItem.JobStatus))
                            {
                                LoadItemFromCache = true;
                            }
                        }
                    }
                }
                else if ((ui.Action & 0x0000001) != 0)
                {
                    // render job ready
                    LoadItemFromCache = true;
                }

                // A render-ready item loads the tree whatever its status. ProcessCacheJob later
                // drops it unless it is a printing job in PrintingOK.
                if (LoadItemFromCache)
                {
                    bool JobAlreadyOpen = false;
                    lock (_jfcListLock)
                    {
                        JobAlreadyOpen = _jfcList.ContainsKey(ui.ID);
                    }
                    // An ID already in _jfcList has a load in flight, so duplicate updates that
                    // arrive before jfc_OnJobReady start no second load.
                    if (!JobAlreadyOpen)
                    {
                        JobFromCache jfc = new JobFromCache(_mainCache.Jobs, _mainCache.Images, null);
                        // The handler is attached before the load starts, so the completion cannot
                        // be missed.
                        jfc.OnJobReady += jfc_OnJobReady;
                        lock (_jfcListLock)
                        {
                            // Stored before GetCompleteJobTreeFromCache is called, so
                            // jfc_OnJobReady finds the entry to remove.
                            _jfcList[ui.ID] = jfc;
                        }
                        
                        jfc.GetCompleteJobTreeFromCache(ui.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Completion handler of JobFromCache. It works on the Clone() results of the job and its
        /// frames and attaches the frames to the job through JobAccessor, so
        /// CreateXmlEntitiesForJob can walk the tree. It then queues the job for ProcessCacheJob.
        /// </summary>
        void jfc_OnJobReady(object sender, IJob job, List<IFrame> frames, object args)
        {
            try
            {
                IJob _job = (IJob)job.Clone();

                if (_job != null && _job.Purpose == PrintJobPurpose.Printing && _job.State == PrintStatus.PrintingOK)
                {
                    List<IFrame> Frames = new List<IFrame>();
                    foreach (IFrame frame in frames)
                    {
                        IFrame f = (IFrame)frame.Clone();
                        Frames.Add(f);
                    }
                    _cpSystem.JobAccessor.AddFramesToJob(_job, Frames);
                    ThreadPool.QueueUserWorkItem(ProcessCacheJob, _job);
                }
                // The loader entry is removed after every finished load, exported or not, so a
                // later update for the same ID can load the job again.
                lock (_jfcListLock)
                {
                    _jfcList.Remove(job.ID);
                }
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        #region ICacheClient

        /// <summary>
        /// Callback for JobCache to notifiy if changes occurred to an element.
        /// </summary>
        /// <param name="item">the changed item.
        /// If the item is a ICachedJob or ICachedFrame instance, the element will never be null.</param>
        public void OnCacheItemUpdate(ICachedJob item)
        {
            // Unlike jfc_OnJobReady, this path queues the cloned job without calling
            // AddFramesToJob. ProcessCacheJob applies the same purpose and PrintingOK filter
            // again.
            try
            {
                IJob _job = (IJob)item.Job.Clone();

                if (_job == null || _job.Purpose != PrintJobPurpose.Printing)
                {
                    //job not found or not a printing job
                    return;
                }

                if (_job.State != PrintStatus.PrintingOK)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(ProcessCacheJob, _job);
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        /// <summary>
        /// Thread-pool entry point for both paths. The thread language is set before any other work
        /// on this pool thread.
        /// </summary>
        private void ProcessCacheJob(object jobObject)
        {
            CPTypes.LanguageUtil.SetThreadLanguage();

            try
            {
                IJob job = jobObject as IJob;

                if (job == null || job.Purpose != PrintJobPurpose.Printing)
                {
                    //job not found or not a printing job
                    return;
                }
                if (job.State != PrintStatus.PrintingOK)
                {
                    return;
                }

                // The status is recorded under the lock before saving. Two queued copies of one
                // job, for example from the cache callback and from jfc_OnJobReady, therefore
                // cannot both pass. A save that fails is not retried for that status.
                bool IsNewStatus = true;
                lock (_syncObject)
                {
                    PrintStatus printStatus;
                    if (_printedJobs.TryGetValue(job.ID, out printStatus)
                        && (printStatus == job.State))
                    {
                        IsNewStatus = false;
                    }
                    _printedJobs[job.ID] = job.State;
                }
                if (!IsNewStatus)
                {
                    // already processed
                    return;
                }
                // createPreview becomes true when any strip uses a supported device, even if no
                // XML file is written. The preview runs as its own pool item, so this thread does
                // not wait for the image.
                bool createPreview;
                SaveDataForProofControl(job, out createPreview);
                
                if(createPreview)
                {
                    ThreadPool.QueueUserWorkItem(CreateJobPreview, job);
                }
            }
            catch(Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        #endregion
        #endregion
        #region methods

        /// <summary>
        /// Serializes each strip record and writes it under its own name, skipping records with
        /// empty XML or no name. An exception from SaveXmlToFile ends the loop, so the remaining
        /// records are not written; ProcessCacheJob logs the exception.
        /// </summary>
        private void SaveDataForProofControl(IJob job, out bool shouldCreatePreview)
        {
            List<ProofControlStripBase> xmlEntitiesForJob = CreateXmlEntitiesForJob(job, out shouldCreatePreview);
            foreach(ProofControlStripBase voStripBase in xmlEntitiesForJob)
            {
                string serialized = voStripBase.GetSerialized();
                string xmlName = voStripBase.GetXmlName();
                if (string.IsNullOrEmpty(serialized) || string.IsNullOrEmpty(xmlName))
                {
                    continue;
                }
                SaveXmlToFile(serialized, xmlName);
            }
        }

        /// <summary>
        /// Checks the name, parses the XML and writes it as a file in the output folder, then
        /// records an application event.
        /// </summary>
        private void SaveXmlToFile(string reportXml, string xmlName)
        {
            string prettyXml = string.Empty;
            XmlDocument document = new XmlDocument();
            // The name is appended to the output folder, so it must be a bare file name. A
            // rejected name is only traced and nothing is written.
            if (!IsPlainFileName(xmlName))
            {
                System.Diagnostics.Trace.TraceError("ProofControlOutput: invalid file name " + xmlName);
                return;
            }
            string outputPathFile = _cpSystem.ProofControlOutputSettings.ProofControlOutputPath + "\\" + xmlName;
            #region Format
            // LoadXml throws on text that is not well-formed XML, so such a record never reaches
            // the disk. The text written is the parsed document's OuterXml.
            document.LoadXml(reportXml);

            StringWriter stringWriter = new StringWriter(new System.Text.StringBuilder(document.OuterXml));
            prettyXml = stringWriter.ToString();
            stringWriter.Dispose();
            #endregion

            #region Save to file

            // Try to delete report before saving it
            if (File.Exists(outputPathFile))
            {
                File.Delete(outputPathFile);
            }

            // Encoding.Unicode writes UTF-16 little-endian with a byte order mark. false means
            // overwrite, though any old file was already deleted above.
            StreamWriter strw = new StreamWriter(outputPathFile, false, System.Text.Encoding.Unicode);
            strw.Write(prettyXml);
            strw.Close();
            strw.Dispose();
            #endregion

            // One application event is written for each file saved.
            _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_File, Resources.ApplicationEvent_ProofControlXmlGenerated);
        }

        /// <summary>
        /// Accepts a name only if it is non-empty, contains none of the platform's invalid
        /// file-name characters and is not "." or "..". For example, "Job_A7-1.xml" passes, but a
        /// name containing '/' fails.
        /// </summary>
        private static bool IsPlainFileName(string fileName)
        {
            return !string.IsNullOrEmpty(fileName)
                && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && fileName != "."
                && fileName != "..";
        }

        /// <summary>
        /// Returns, in child order, the job's direct children that contain an image element.
        /// </summary>
        private List<QUARORIO.Caching.Interfaces.IFrame> GetImageFramesFromJob(IJob job)
        {
            List<IFrame> frames = new List<IFrame>();
            foreach (IJobElement element in ((IChilds)job).ReadOnlyChildsList)
            {
                if (GetImageJobElement(element) == null)
                {
                    continue;
                }
                frames.Add(element as IFrame);
            }
            return frames;
        }

        /// <summary>
        /// Get Image from Frame
        /// </summary>
        /// <param name="frame">IJobElement</param>
        /// <returns>IImage elements</returns>
        private IImage GetImageJobElement(IJobElement frame)
        {
            // Returns the first IImage among the direct children. Returns null when the element
            // has no children list or no image.
            IChilds Node = frame as IChilds;

            if (Node == null)
            {
                return null;
            }

            foreach (IJobElement child in Node.ReadOnlyChildsList)
            {
                if (child is IImage)
                {
                    return child as IImage;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the strip records for one job in two passes: image control and spot strips per
        /// frame, then job-level control strips. Only strips measured with the iX_MAX device give
        /// records. Any strip with a device from SupportedMeasurmentDevices sets
        /// shouldCreatePreview.
        /// </summary>
        private List<ProofControlStripBase> CreateXmlEntitiesForJob(QUARORIO.Caching.Interfaces.IJob job, out bool shouldCreatePreview)
        {
            List<ProofControlStripBase> voStrips = new List<ProofControlStripBase>();
            Guid iX_MAX = new Guid("36ac99ef-4256-46e5-998c-6509d8430776");
            // count numbers the iX_MAX strips within one frame and is reset to 1 for each frame.
            // For example, frame serial "A7" gives the names "A7-1", "A7-2" and so on. jobStripNumber counts
            // job strips across the whole job.
            int count = 1;
            int jobStripNumber = 1;
            shouldCreatePreview = false;
            // A job without a calibration container gives no records and no preview.
            if (job.ColorProcess.CaliContainerID == Guid.Empty)
            {
                return voStrips;
            }
            foreach (QUARORIO.Caching.Interfaces.IFrame frame in this.GetImageFramesFromJob(job))
            {
                QUARORIO.Caching.Interfaces.IImage imageJobElement = this.GetImageJobElement(frame);
                // A frame is used only when its image has a custom profile or a standard detail.
                if ((imageJobElement.ColorProcess.TypeOfProfile != ProfileType.Custom) && (imageJobElement.ColorProcess.StandardDetailID == Guid.Empty))
                {
                    continue;
                }
                // Declared per frame, so a control strip and a spot strip are only paired within
                // one frame.
                ImageProofStandardStrip controlStrip = null;
                ImageSpotColorStrip spotStrip = null;
                foreach (QUARORIO.Caching.Interfaces.IJobElement element in ((QUARORIO.Caching.Interfaces.IChilds)frame).ReadOnlyChildsList)
                {
                    if ((element is QUARORIO.Caching.Interfaces.IStrip) && (element as QUARORIO.Caching.Interfaces.IStrip).Enable)
                    {
                        // Enable was already checked above, so this is in effect only the
                        // device-list check.
                        bool isSupportedDevice = (element as QUARORIO.Caching.Interfaces.IStrip).Enable && (this.SupportedMeasurmentDevices.Contains((element as QUARORIO.Caching.Interfaces.IStrip).MeasurementDevice));
                        shouldCreatePreview |= isSupportedDevice;
                        if ((element as QUARORIO.Caching.Interfaces.IStrip).MeasurementDevice == iX_MAX)
                        {

                            string fileName = frame.SerialNumber + "-" + count.ToString();
                            if ((element as QUARORIO.Caching.Interfaces.IStrip).TypeOfStrip == StripType.Control)
                            {
                                controlStrip = new ImageProofStandardStrip(job, this._cpSystem, imageJobElement, element as QUARORIO.Caching.Interfaces.IStrip, fileName, frame.SerialNumber);

                                // The thumbnail link matches the preview file that OnPreview
                                // writes. For example, job "Print" gives "Print_<ID>.jpg".
                                controlStrip.LinkForThumbImage = job.Name + "_" + job.ID.ToString() + ".jpg";


                                StandardDetail detail = _cpSystem.SystemPools.StdPool.GetStandardDetail(imageJobElement.ColorProcess.StandardDetailID);

                                // Definitions are attached only for details that are not
                                // IsQUARORIO and whose parent standard has proof-control entries.
                                // A definition file that fails to load is logged and left out.
                                if (detail != null && !detail.IsQUARORIO)
                                {
                                    QUARORIO.CP.Standard.Standard parentStandard = detail.ParentStandard;
                                    if (parentStandard != null && parentStandard.StdProofControl != null && parentStandard.StdProofControl.Count > 0)
                                    {
                                        controlStrip.StandardDefinitions = new List<XmlNode>();
                                        foreach (KeyValuePair<Guid, StandardProofControl> pair in parentStandard.StdProofControl)
                                        {
                                            StandardProofControl proofControl = pair.Value;
                                            XmlDocument document = new XmlDocument();
                                            try
                                            {
                                                document.Load(proofControl.FilePathName);
                                                controlStrip.StandardDefinitions.Add(document.DocumentElement);
                                            }
                                            catch (Exception exception)
                                            {
                                                Logging.LogException(exception);
                                            }
                                        }
                                    }
                                }

                                // A control strip is kept only when its constructor found both a
                                // wedge file and standard names. Spot strips below are always
                                // kept.
                                if((string.IsNullOrEmpty(controlStrip.WedgeFile) == false) &&
                                    (string.IsNullOrEmpty(controlStrip.ProofControlStandardName) == false))
                                {
                                    voStrips.Add(controlStrip);
                                }
                            }
                            if ((element as QUARORIO.Caching.Interfaces.IStrip).TypeOfStrip == StripType.SpotControl)
                            {
                                spotStrip = new ImageSpotColorStrip(job, this._cpSystem, imageJobElement, element as QUARORIO.Caching.Interfaces.IStrip, fileName, frame.SerialNumber);
                                spotStrip.LinkForThumbImage = job.Name + "_" + job.ID.ToString() + ".jpg";
                                voStrips.Add(spotStrip);
                            }
                            count++;
                            // Once this frame has both a control strip and a spot strip, the spot
                            // rule is read again after each further iX_MAX strip of the frame. The
                            // spot strip is already in voStrips, so values set here end up in its
                            // XML.
                            if ((controlStrip != null) && (spotStrip != null))
                            {
                                // The standard is looked up by the image's standard or
                                // custom-profile name taken from the control strip.
                                QUARORIO.CP.Standard.Standard standardByName = this._cpSystem.SystemPools.StdPool.GetStandardByName(controlStrip.ProofStandardOrCustomProfileName);
                                if (standardByName != null)
                                {
                                    // Picks the entry for which no other entry has a lower
                                    // Priority, which is the lowest Priority. With priorities 3,
                                    // 1, 1 the first of the two 1s is chosen; an empty collection
                                    // gives null.
                                    StandardProofControl control = standardByName.StdProofControl.Values.FirstOrDefault<StandardProofControl>(std => standardByName.StdProofControl.Values.FirstOrDefault<StandardProofControl>(other => (std != other) && (other.Priority < std.Priority)) == null);
                                    if (control != null)
                                    {
                                        XmlDocument doc = new XmlDocument();
                                        if (File.Exists(control.FilePathName))
                                        {
                                            try
                                            {
                                                XmlNode maxDeltaENode;
                                                doc.Load(control.FilePathName);
                                                XmlNode ruleNode = doc.DocumentElement.SelectSingleNode("SpotColorGeneralRule");
                                                if (ruleNode != null)
                                                {
                                                    XmlNode analysisNode = ruleNode.SelectSingleNode("SpotColor_Analysis");
                                                    // The analysis type is parsed case-insensitively. A
                                                    // type that ToColorDifferenceMetric cannot map
                                                    // throws; the catch logs it, and the dE values below
                                                    // are not read.
                                                    if ((analysisNode != null) && Enum.TryParse<AnalysisType>(analysisNode.InnerText, true, out AnalysisType type))
                                                    {
                                                        QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric metric = this.ToColorDifferenceMetric(type);
                                                        spotStrip.ColorDifferenceMetric = (int)metric;
                                                    }
                                                    maxDeltaENode = ruleNode.SelectSingleNode("SpotColor_Max_dE");
                                                    if ((maxDeltaENode != null) && !string.IsNullOrEmpty(maxDeltaENode.InnerText))
                                                    {
                                                        // XmlConvert reads the number in invariant form,
                                                        // such as "2.5". The maximum and the average both
                                                        // take the same SpotColor_Max_dE value.
                                                        spotStrip.MaximumColorDifference = XmlConvert.ToDouble(maxDeltaENode.InnerText);
                                                        spotStrip.AverageColorDifference = XmlConvert.ToDouble(maxDeltaENode.InnerText);
                                                    }
                                                }
                                            }
                                            catch (Exception exception)
                                            {
                                                Logging.LogException(exception);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                count = 1;
            }
            // The second pass looks for job strips among the children of every direct job child
            // that has children.
            foreach (QUARORIO.Caching.Interfaces.IJobElement jobChild in job.ReadOnlyChildsList)
            {
                if (jobChild is QUARORIO.Caching.Interfaces.IChilds)
                {
                    foreach (QUARORIO.Caching.Interfaces.IJobElement child in (jobChild as QUARORIO.Caching.Interfaces.IChilds).ReadOnlyChildsList)
                    {
                        if (child is QUARORIO.Caching.Interfaces.IJobStrip)
                        {
                            QUARORIO.Caching.Interfaces.IJobStrip jobStrip = child as QUARORIO.Caching.Interfaces.IJobStrip;
                            // Job strips without a standard detail do not count toward the preview
                            // and do not advance jobStripNumber.
                            if (jobStrip.ColorProcess.StandardDetailID == Guid.Empty)
                            {
                                continue;
                            }
                            bool isSupportedDevice = this.SupportedMeasurmentDevices.Contains((jobStrip as QUARORIO.Caching.Interfaces.IStripBase).MeasurementDevice);
                            shouldCreatePreview |= isSupportedDevice;
                            // A non-iX_MAX job strip still counts toward the preview, but it gives
                            // no record and does not advance jobStripNumber.
                            if ((jobStrip as QUARORIO.Caching.Interfaces.IStripBase).MeasurementDevice != iX_MAX)
                            {
                                continue;
                            }
                            if ((jobStrip as QUARORIO.Caching.Interfaces.IStripBase).TypeOfStrip == StripType.Control)
                            {
                              
                                JobProofStandardStrip jobControlStrip = new JobProofStandardStrip(job, _cpSystem, jobStrip, jobStripNumber);
                                jobControlStrip.LinkForThumbImage = job.Name + "_" + job.ID.ToString() + ".jpg";
                                // A job control strip needs only a wedge file to be kept.
                                if(string.IsNullOrEmpty(jobControlStrip.WedgeFile) == false)
                                {
                                    voStrips.Add(jobControlStrip);
                                }
                            }
                            // jobStripNumber advances for every iX_MAX job strip of any type. For example,
                            // with a control strip, then a spot strip, then a control strip, the
                            // control strips get 1 and 3.
                            jobStripNumber++;
                        }
                    }
                }
            }
            return voStrips;
        }

        /// <summary>
        /// Maps the parsed analysis type to the metric stored on the spot strip: dCMC to CMC2,
        /// CIE94 to CIE94, dE to CIE76, CIE2000 to CIE2000 and dE00 to DE00. Every other value,
        /// None included, throws ArgumentException.
        /// </summary>
        private QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric ToColorDifferenceMetric(AnalysisType analysis)
        {
            QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric metric = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.CMC2;
            switch (analysis)
            {
                case AnalysisType.None:
                    throw new ArgumentException("No conversion for None");

                case AnalysisType.dCMC:
                    metric = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.CMC2;
                    break;

                case AnalysisType.CIE94:
                    metric = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.CIE94;
                    break;

                case AnalysisType.dE:
                    metric = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.CIE76;
                    break;

                case AnalysisType.CIE2000:
                    metric = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.CIE2000;
                    break;

                case AnalysisType.dE00:
                    metric = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.DE00;
                    break;

                case AnalysisType.dH:
                    throw new ArgumentException("No conversion for dH");

                case AnalysisType.dCh:
                    throw new ArgumentException("No conversion for dCh");

                case AnalysisType.wdCh:
                    throw new ArgumentException("No conversion for wDCh");
                default:
                    throw new ArgumentException("No conversion => Not Implemented");
            }
            return metric;
        }

        /// <summary>
        /// Only one preview runs at a time, because _previewFile and _previewSync are
        /// shared. Calls are serialized by _previewLock.
        /// </summary>
        private void CreateJobPreview(object jobObject)
        {
            CPTypes.LanguageUtil.SetThreadLanguage();
            // The lock covers the whole try block, including the waits below.
            lock (_previewLock)
            try
            {
                IJob job = jobObject as IJob;

                if (job == null || job.Purpose != PrintJobPurpose.Printing)
                {
                    //job not found or not a printing job
                    return;
                }
                // Clears any signal left from an earlier callback, so the wait below reacts only
                // to this request.
                _previewSync.Reset();
                // The name is the job name, an underscore and the job ID. OnPreview adds the
                // folder and ".jpg", which matches LinkForThumbImage in the strip records.
                string previewName = job.Name + "_" + job.ID.ToString();
                if (!IsPlainFileName(previewName))
                {
                    System.Diagnostics.Trace.TraceError("ProofControlOutput: invalid preview file name " + previewName);
                    return;
                }
                _previewFile = previewName;
                if(string.IsNullOrEmpty(_previewFile) ==false)
                {
                    try
                    {
                        if(File.Exists(_previewFile))
                        {
                            File.Delete(_previewFile);
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError(ex.ToString());
                    }
                }
                // A failed request returns without waiting.
                if (!_previewRequestor.CreateJobPreview(job.ID).Succeeded)
                {
                    return;
                }
                // wait for the OnPreview query
                bool previewSyncResult = _previewSync.WaitOne(60000);
                // The first wait allows up to 60 seconds for a callback. If none comes, the loop
                // is skipped. Otherwise the loop keeps waiting in 10-second steps while further
                // callbacks arrive, and ends after 10 seconds without one.
                while (previewSyncResult)
                {
                    //backup fallback to make sure the output file is written. Should be writen here.
                    previewSyncResult = _previewSync.WaitOne(10000);
                }

                // The request is cancelled in both cases once waiting ends.
                _previewRequestor.CancelJobPreview();
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        private void OnPreview(object sender, LayoutPreviewEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(_previewFile))
                {
                    // _previewFile holds only the name. The output folder and the extension .jpg
                    // are added here, so every callback gives the same file.
                    string previewPath = Path.Combine(_cpSystem.ProofControlOutputSettings.ProofControlOutputPath, _previewFile + ".jpg");
                    // Saved as JPEG. Each callback overwrites the same file.
                    e.PreviewImage.Save(previewPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
            }
            catch (ArgumentException ex)
            {
                // An ArgumentException from Save is logged with a message saying the preview image
                // was disposed.
                Logging.Log(ex, ColorProofProductThread.ExportMeasurementService, "Failed saving of preview for ProofControlOutput. Preview image is disposed.");
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
            finally
            {
                // Set in finally, so CreateJobPreview wakes even when nothing was saved or saving
                // failed.
                _previewSync.Set();
            }
        }

        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
