/*
 * Turns one spot color iteration's parameters into proof jobs and collects their measurement
 * results. Start rips the page images, creates the jobs and stores them with their frames in the
 * database. It then starts the previews and fills two lookups: job items keyed by job ID, and
 * measurement items added under a frame's ID for each image marked for internal measuring. The
 * JobMonitor's events drive the rest. A finished job's results come from the database or, in dummy
 * mode, from XML files in the temp folder, and are matched to measurement items by spot and set
 * name, checked against the manager's tolerance and given target CMYK values. When the last job
 * finishes, the manager either ends the iteration or cancels it if a measurement is still without
 * a result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using BasicTools.Logging;
using CPTools.Controller;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.CP.Controller.SpotColorIteration.Helper;
using QUARORIO.CP.Wizard.SpotColorIteration;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.SpotColors;


namespace QUARORIO.CP.Controller.SpotColorIteration
{
    [LogAttribute("SpotColorIteration")]
    internal class SpotColorIterationJobController : SpotColorIterationBase
    {
        /// <summary>
        /// Holds the owning manager rather than the base controller; cancel, end of iteration,
        /// tolerance and dummy checks all go through it.
        /// </summary>
        private SpotColorIterationManager _controller;

        /// <summary>
        /// Set by Stop and never cleared, so a stop that arrives while Start is still generating
        /// jobs can be applied right after the monitor starts.
        /// </summary>
        private bool _isStopped;
        /// <summary>
        /// Becomes true only once Start has started the monitor; the manager's IsFinish needs it so
        /// a round whose jobs are still being generated does not count as finished.
        /// </summary>
        private bool _isStarted;

        private JobMonitor _jobMonitor;
        /// <summary>
        /// Created once and cleared by FillDataStructure at every generation.
        /// </summary>
        private MeasurementCollection _measurementCollection =new MeasurementCollection();

        public SpotColorIterationJobController(SpotColorIterationManager manager) : base(manager.Controller)
        {
            _controller = manager;

            _jobMonitor = new JobMonitor(CPSystem);
            // Handlers are attached once; JobFinish is the normal path into FinishOneJob, while
            // the other two only forward status.
            _jobMonitor.IterationStatus += _jobMonitor_IterationStatus;
            _jobMonitor.JobFinish += _jobMonitor_JobFinish;
            _jobMonitor.JobStart += _jobMonitor_JobStart;
        }

        void _jobMonitor_JobStart(object sender, IterationStatusArgs e)
        {
            // In dummy mode no real measurement arrives, so each job start restarts the manager's
            // timer, which later finishes jobs through FinishNextJob.
            if (_controller.IsDummyAvailable)
                _controller.StartDummyTimer();
            OnIterationStatusChanged(e.Message, e.Progress, e.ProgressBarType);
        }

        void _jobMonitor_JobFinish(object sender, LoadSpotColorsStatusArgs e)
        {
            // The result's Tag carries the finished job's ID; a failed result cancels the whole
            // iteration with its user message.
            if (e.Result.Succeeded)
                FinishOneJob((Guid)e.Result.Tag);
            else
                _controller.Cancel(e.Result.UserMessage);
        }

        void _jobMonitor_IterationStatus(object sender, IterationStatusArgs e)
        {
            OnIterationStatusChanged(e.Message, e.Progress, e.ProgressBarType);
        }

        public override string ToString()
        {
            return "Number of jobs: " + _jobMonitor.Jobs.Count;
        }

        #region Methods

        internal IQuarorioResult Start(SpotColorIterationParams param)
        {
            if (!param.IsValid())
                return QuarorioResultFactory.GetCustomError("Invalid Parameters");

            // A second start is refused while any job item exists, because FillDataStructure would
            // clear the jobs being run.
            if (_jobMonitor.Jobs.Count > 0)
                return QuarorioResultFactory.GetCustomError("Iteration already started");

            IQuarorioResult res = GenerateJobs(param);
            if (!res.Succeeded)
            {
                // Cancels through the manager before returning, so the reason reaches the status
                // line even if the caller ignores the result.
                _controller.Cancel(res.UserMessage);
                return res;
            }

            _jobMonitor.Start();
            // A Stop that came during job generation is repeated here, once the monitor runs, so
            // the earlier request takes effect.
            if (_isStopped)
                Stop();

            _isStarted = true;
            return QuarorioResultFactory.GetSuccess();
        }
        internal int NumberOfFrames
        {
            get { return _jobMonitor.Jobs.FrameCount; }
        }
        internal void Stop()
        {
            _isStopped = true;
            _jobMonitor.Stop();
        }
        internal bool IsStarted
        {
            get { return _isStarted; }
        }
        internal bool IsRunning
        {
            // With no jobs at all this is false, so before Start or after a failed generation
            // IsFinish depends only on the measurement collection.
            get { return _jobMonitor.Jobs.Count > 0 && !_jobMonitor.Jobs.IsFinished; }
        }
        internal bool IsFinish
        {
            get { return !IsRunning && _measurementCollection.IsFinished; }
        }
        internal bool FinishNextJob()
        {
            // Finishes only the first unfinished job in the monitor's order and reports whether
            // one was found; the dummy timer calls this once per simulated job.
            foreach (var item in _jobMonitor.Jobs.Params)
            {
                if (!item.IsFinished)
                {
                    FinishOneJob(item.ID);
                    return true;
                }
            }
            return false;
        }
        internal MeasurementCollection MeasurementCollection
        {
            get { return _measurementCollection; }
        }

        #endregion

        #region Internal

        private IQuarorioResult GenerateJobs(SpotColorIterationParams param)
        {
            OnIterationStatusChanged(QUARORIO.Localized.Resources.Properties.Resources.SciwRippingImages, -1,
                ProgressBarType.Mixed);
            Dictionary<string, IPageSelectionInfo> fileList;
            Dictionary<string, IPageSelectionInfo> headerFileList;
            // Ripping gives two page maps, images and header images; both must be non-empty and
            // are stored on param before param is handed to NewJobs.
            IQuarorioResult res = CPSystem.Rip.CreateFiles(param, out fileList, out headerFileList);
            if (!res.Succeeded)
                return res;

            if (fileList == null || fileList.Count == 0)
                return QuarorioResultFactory.GetCustomError("Ripping images failed");

            if (headerFileList == null || headerFileList.Count == 0)
                return QuarorioResultFactory.GetCustomError("Ripping header images failed");

            param.FileList = fileList;
            param.HeaderFileList = headerFileList;

            OnIterationStatusChanged(QUARORIO.Localized.Resources.Properties.Resources.SciwCreatingJobs, -1, ProgressBarType.Mixed);
            List<IJob> jobs;
            res = CPSystem.JobManager.NewJobs(param, out jobs);
            if (!res.Succeeded)
                return res;

            if (jobs == null || jobs.Count == 0)
                return QuarorioResultFactory.GetCustomError("Job creation failed");

            OnIterationStatusChanged(QUARORIO.Localized.Resources.Properties.Resources.SciwSaveJob, -1, ProgressBarType.Mixed);
            // Writing stops at the first job the database rejects; jobs written before it stay
            // there and no preview or lookup is built.
            foreach (var job in jobs)
            {
                if (!CPSystem.SystemDB.DBGUI.WriteJobAndFrames(job))
                {
                    Trace(TraceLevels.Error, "Failed to write job to DB: " + job.Name + " " + _controller.Printer.PrinterName);
                    return QuarorioResultFactory.GetCustomError("Internal error: Failed to write job to DB!");
                }
                Trace(TraceLevels.Verbose, "Job: " + job.Name + " " + _controller.Printer.PrinterName);
            }

            Trace(TraceLevels.Verbose, "Generate Preview");
            res = CPSystem.Preview.StartImagePreviewMaker(jobs);
            if (!res.Succeeded)
                return res;

            res = FillDataStructure(jobs);
            return res;
        }
        private IQuarorioResult FillDataStructure(List<IJob> jobs)
        {
            // Both lookups are cleared first, so a failure part-way leaves them holding only the
            // jobs and measurements added before it.
            _jobMonitor.Jobs.Clear();
            _measurementCollection.Clear();

            foreach (IJob job in jobs)
            {
                var frameList = JobTreeFilter<IFrame>.FilterJobTree(job).ToList();
                List<Guid> frameIDs = (new List<Guid>());

                foreach (IFrame frame in frameList)
                {
                    IList<IImage> imageList = JobTreeFilter<IImage>.FilterJobTree(frame);
                    frameIDs.Add(frame.ID);
                    foreach (IImage image in imageList)
                    {
                        // Only images flagged for internal measuring get a measurement item; such
                        // an image with no usable spot channel fails the whole generation.
                        if (image.MeasureInternal)
                        {
                            var spotList = GetUsedSpotColor(image);
                            if (spotList.Count == 0)
                                return QuarorioResultFactory.GetCustomError("No spot color found in image");

                            _measurementCollection.Add(frame.ID, new MeasurementItem(frame.ID, image.Name, spotList));
                        }
                    }
                }
                // Added after all of the job's frames, with every frame ID, including frames that
                // have no measured image.
                _jobMonitor.Jobs.Add(job.ID, new JobItem(job.ID, job.Name, frameIDs));
            }

            return QuarorioResultFactory.GetSuccess();
        }
        private List<IColorDefinitionAdmin> GetUsedSpotColor(IImage image)
        {
            List<IColorDefinitionAdmin> ret = new List<IColorDefinitionAdmin>();
            foreach (var channel in image.Channels)
            {
                // A channel counts only when it is enabled, of spot type and linked to a spot
                // color database path; all other channels are ignored.
                if (channel.Enabled
                    && (channel.ColorDefinition.ChannelColor == BasicTypes.Types.ChannelType.Spot)
                    && !string.IsNullOrEmpty(channel.ColorDefinition.SpotColorDbPath))
                {
                    ret.Add(channel.ColorDefinition);
                }
            }
            return ret;
        }

        private void FinishOneJob(Guid jobID)
        {
            // A job already marked finished returns here, so a second call for the same job has no
            // effect.
            if (_jobMonitor.Jobs[jobID].IsFinished)
                return;

            ProofControlResult[] results = null;
            if (_controller.IsDummyAvailable)
                results = GetDummyResultData(jobID);
            else
                results = GetResultData(jobID);

            // Evaluation must come first: it attaches each sample entry to its measurement item,
            // and the injection then writes the target CMYK into that attached entry.
            EvaluateResults(results);
            InjectCMYKdataToMeasureResults(results);

            _jobMonitor.Jobs[jobID].IsFinished = true;

            // Only the call that finishes the last job goes on; by then every measurement item
            // must have received a result.
            if (!_jobMonitor.Jobs.IsFinished)
                return;

            if (!_measurementCollection.IsFinished)
            {
                // In dummy mode a mismatch is only logged and the collection forced to finished so
                // the simulated run can end; a real run cancels and never calls EndIteration.
                if (_controller.IsDummyAvailable)
                {
                    Trace(TraceLevels.Error, "Results do not fit to images!");
                    _measurementCollection.IsFinished = true;
                }
                else
                {
                    _controller.Cancel("Results do not fit to images!");
                    return;
                }
            }

            _controller.EndIteration();
        }
        private ProofControlResult[] GetDummyResultData(Guid jobID)
        {
            // Reads matching XML files in the order Directory.GetFiles returns them, stopping once
            // there is one per frame: 3 frames and 5 files give 3 results, 4 frames and 2 files
            // give 2, and a job with 0 frames reads every file.
            string[] files = Directory.GetFiles(CPSystem.PathTranslator.TempPath, "ProofControlResultSpotColor*.xml");
            List<ProofControlResult> results = new List<ProofControlResult>();
            foreach (var file in files)
            {
                string xml = File.ReadAllText(file);
                results.Add(ProofControlResult.Create(xml));
                if (_jobMonitor.Jobs[jobID].FrameIds.Count == results.Count)
                    break;
            }
            return results.ToArray();
        }
        private ProofControlResult[] GetResultData(Guid jobID)
        {
            // Real results are the proof control data the database holds for this job.
            return CPSystem.SystemDB.DBGUI.Entities.ProofControlData.GetForJob(jobID);
        }

        private void InjectCMYKdataToMeasureResults(ProofControlResult[] results)
        {
            foreach (ProofControlResult result in results)
            {
                // Results without a report are skipped; samples are found by spot and set name
                // only, so items matched through the dummy fallback in EvaluateResults get no
                // target CMYK here.
                if (result.MeasurementReport != null)
                {
                    foreach (SpotColorEntry entry in result.MeasurementReport.SamplesArray)
                    {
                        SpotColorMeasurementItem item = null;
                       
                        item = _measurementCollection.GetItem(entry.SpotName, entry.SetName);
                            
                        if (item != null)
                        {
                            // The complete XML of the result is parsed again for every matched
                            // sample.
                            item.SpotColorResultEntry.TargetCMYK = GetCMYKvalueFromXML(result.CompleteXml, entry.SpotName);
                        }
                    }
                }
            }
        }

        private CMYK GetCMYKvalueFromXML(string xml,string spotName)
        {
            CMYK cmyk = new CMYK();

            XmlDocument document = new XmlDocument();
            // Without a resolver, external DTDs and entities referenced by the XML are not
            // fetched.
            document.XmlResolver = null;
            document.LoadXml(xml);
            // Selects every ink under the Spotcolor whose colorName child equals spotName; with no
            // match the loop never runs and all four channels stay 0.
            string xpath = "/ProofControlData" + "/Measurement" +
                                "/AdditionalInfo" +
                                "/SpotColorChannels" + "/Spotcolor" + "[colorName=\"" +
                                spotName + "\"]/Inks" + "/ink";

            XmlNodeList inkNodes = document.SelectNodes(xpath);

            double c = 0, m = 0, y = 0, k = 0;

            foreach (XmlNode inkNode in inkNodes)
            {
                XmlNode colorNode = inkNode.SelectSingleNode("color");
                XmlNode valueNode = inkNode.SelectSingleNode("value");

                string color = colorNode.InnerText;
                string value = valueNode.InnerText;
                CultureInfo culInvariant = CultureInfo.InvariantCulture;

                // Values parse with the invariant culture and only a decimal point allowed, so
                // "12.5" gives 12.5, while a sign, exponent, thousands separator or surrounding
                // spaces make TryParse fail and set that channel to 0; a later ink of the same
                // color overwrites an earlier one.
                if (color.Equals("ch_cyan"))
                    double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, culInvariant, out c);
                if (color.Equals("ch_magenta"))
                    double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, culInvariant, out m);
                if (color.Equals("ch_yellow"))
                    double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, culInvariant, out y);
                if (color.Equals("ch_black"))
                    double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, culInvariant, out k);
            }
            cmyk.c = c;
            cmyk.m = m;
            cmyk.y = y;
            cmyk.k = k;

            return cmyk;
        }

        private void EvaluateResults(ProofControlResult[] results)
        {
            foreach (ProofControlResult result in results)
            {
                if (result.MeasurementReport != null)
                {
                    // Counts fallback picks within one result and restarts for each result, so a
                    // result's unmatched samples take the unmatched items in list order from the
                    // first.
                    int i = 0;
                    foreach (SpotColorEntry entry in result.MeasurementReport.SamplesArray)
                    {
                        SpotColorMeasurementItem item = null;
                        // The do/while(false) runs exactly once and only gives break a block to
                        // leave.
                        do
                        {
                            item = _measurementCollection.GetItem(entry.SpotName, entry.SetName);
                            if (item == null)
                            {
                                // Dummy results can carry names that match no item, so the i-th
                                // item not in tolerance is taken instead; outside dummy mode an
                                // unmatched sample is only logged and skipped.
                                if (_controller.IsDummyAvailable)
                                {
                                    List<SpotColorMeasurementItem> colorsNotIn = _measurementCollection.
                                        SpotColorMeasurementsNotInTolerance;
                                    if (colorsNotIn.Count > i)
                                    {
                                        item = colorsNotIn[i];
                                        i++;
                                    }
                                }

                                if (item == null)
                                {
                                    Trace(TraceLevels.Error, "SpotColorMeasurementItem not found: " + entry.SpotName + " " + entry.SetName);
                                    break;
                                }
                            }
                        } while (false);
                        if (item == null)
                            continue;

                        item.SpotColorResultEntry = entry;
                        item.IsFinished = true;
                        // The test is inclusive: with tolerance 2.0 a MaxDeltaE of 2.0 is in
                        // tolerance and 2.01 is not; an item out of tolerance is still marked
                        // finished.
                        if (entry.MaxDeltaE <= _controller.IterationTolerance)
                            item.IsInTolerance = true;                                              
                    }
                }
            }
        }

        #endregion
    }
}
