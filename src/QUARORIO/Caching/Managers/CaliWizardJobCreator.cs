/*
 * Builds calibration-wizard print jobs for one printer from one or more chart files. The public
 * entry points reduce a calibration container or binding to a binding ID, wrap a single chart path
 * into a list where needed, and all end in NewCaliWizardJobIntern. That method loads the job
 * template parameters as XML, writes calibration settings into them (including the four instance
 * properties), and has the system job manager create the job. On success the callers set the
 * highest priority, write job and frames to the database and build previews through the base
 * class. The auto variant works on the printer returned by ClonePrinter and lets
 * OnModifyDefaultPrinterSettings adjust it first. It uses the printer's auto-calibration template
 * and flags the first image for internal measurement.
 */
using System;
using System.Collections.Generic;

using BasicTools.Logging; // for LogAttributes
using QUARORIO.CP.Printer;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Tools.XML;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.Caching.Controllers;
using PelreVan.JobTemplateParams;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.DeviceCalibration;
using QUARORIO.CPTypes.Interfaces.Dialog;

namespace QUARORIO.Caching.Managers
{
    [Log("CaliWizard")]
    public class CaliWizardJobCreator : JobCreatorBase, ICaliWizardJobCreator
    {
        /// <summary>
        /// Both private builders assign this priority to every job that reaches the database write,
        /// so cali jobs rank above any smaller priority value.
        /// </summary>
        const int CALI_JOBS_PRIORITY = Int32.MaxValue;
        #region ICaliWizardJobCreatorMembers

        /// <summary>
        /// This value and the three below are read in NewCaliWizardJobIntern every time a job is
        /// built and stored as strings in CalibrationSettings, so a change affects only jobs
        /// created afterwards.
        /// </summary>
        bool _useBackgroundGenerationInfoFromCali = true;
        public bool UseBackgroundGenerationInfoFromCali
        {
            get { return _useBackgroundGenerationInfoFromCali; }
            set { _useBackgroundGenerationInfoFromCali = value; }
        }

        bool _customBackground = false;
        public bool CustomBackground
        {
            get { return _customBackground; }
            set { _customBackground = value; }
        }

        /// <summary>
        /// Defaults to 100 and is stored with double.ToString(), which formats with the current
        /// thread culture.
        /// </summary>
        double _customBackgroundIntensity = 100;
        public double CustomBackgroundIntensity
        {
            get { return _customBackgroundIntensity; }
            set { _customBackgroundIntensity = value; }
        }

        /// <summary>
        /// Written into the template as the enum member name via ToString().
        /// </summary>
        BasicTypes.States.PreLinType _currentPrelinJobType;
        public BasicTypes.States.PreLinType PrelinJobType
        {
            get { return _currentPrelinJobType; }
            set { _currentPrelinJobType = value; }
        }

        #endregion ICaliWizardJobCreatorMembers
        public CaliWizardJobCreator(JobManagerObject jobManager, ICPSystem cpSystem) : base(jobManager, cpSystem) { }

        /// <summary>
        /// Public auto-calibration entry that only forwards the binding's ID. A null binding throws
        /// when .ID is read.
        /// </summary>
        public IQuarorioResult NewAutoCaliWizardJob(String chartFileNamePath,
                                               String caliFileNamePath,
                                               Guid printerID,
                                               Guid PrinterCaliID,
                                               CaliContainer.Binding caliContainerBinding,
                                               String[] labels,
                                               StandardProofControlFilter caliSWFilter,
                                               out Guid frameID,
                                               out IJob job)
        {
            return NewAutoCaliWizardJob(chartFileNamePath,
                                        caliFileNamePath,
                                        printerID,
                                        PrinterCaliID,
                                        caliContainerBinding.ID,
                                        labels,
                                        caliSWFilter,
                                        out frameID,
                                        out job);            
        }

        /// <summary>
        /// Runs the auto path: clone the printer, build with the auto template, flag measurement,
        /// set priority, write to DB, then preview.
        /// </summary>
        private IQuarorioResult NewAutoCaliWizardJob(String chartFileNamePath,
                                                String caliFileNamePath,
                                                Guid printerID,
                                                Guid PrinterCaliID,
                                                Guid caliContainerID,
                                                String[] labels,
                                                StandardProofControlFilter caliSWFilter,
                                                out Guid frameID,
                                                out IJob job)
        {
            // Out values are set first, so an early failure leaves frameID empty and job as
            // whatever NewCaliWizardJobIntern set.
            frameID = Guid.Empty;
            job = null;
            Trace(TraceLevels.Info, "NewAutoCaliWizardJob: " + chartFileNamePath + " "  + caliFileNamePath);

            // The printer comes from ClonePrinter, and any subscribed handler receives that
            // instance before it feeds the job settings and template ID.
            CP.Printer.PrinterBase clioPrinter = _cpSystem.SystemPools.PrinterPool.ClonePrinter(printerID);
            if (OnModifyDefaultPrinterSettings != null)
            {
                OnModifyDefaultPrinterSettings(clioPrinter);
            }
            
            IQuarorioResult result;
            Guid frameId = Guid.Empty;
            
            List<string> chartFileNamePathCollection = new List<string>();
            chartFileNamePathCollection.Add(chartFileNamePath);

            IList<Guid> frames = new List<Guid>();
            // No binding object and no rules are passed, so the template's binding XML is set to
            // null and its rule fields keep the template's values. The template is the printer's
            // AutoCalibrationJobTID.
            result = NewCaliWizardJobIntern(chartFileNamePathCollection,
                                            caliFileNamePath,
                                            labels,
                                            clioPrinter,
                                            PrinterCaliID,
                                            caliContainerID,
                                            null,
                                            null,
                                            clioPrinter.AutoCalibrationJobTID,
                                            caliSWFilter,
                                            out frames,                                            
                                            out job);

            if (!result.Succeeded)
                return result;

            // A frame ID is reported only for exactly one frame. With two charts, frameID stays
            // Guid.Empty.
            if (frames.Count == 1)
                frameId = frames[0];

            // Only the first ImageDef in the filtered job tree is flagged for internal
            // measurement.
            IList<ImageDef> images = JobTreeFilter<ImageDef>.FilterJobTree(job);
            images[0].MeasureInternal = true;

            // Set before the DB write, so a failed write still returns the frame ID and the job
            // through the out parameters.
            frameID = frameId;
            
            // Priority is set before writing so that the stored job carries it.
            job.Priority = CALI_JOBS_PRIORITY;
            if (!_cpSystem.SystemDB.DBGUI.WriteJobAndFrames(job))
            {
                return QuarorioResultFactory.GetCustomError("Internal error: Failed to write job to DB!");
            }
            Trace(TraceLevels.Info, "Job: " + job.Name + " " + clioPrinter.PrinterName);
            // The preview result does not affect the return value; callers always get the creation
            // result here.
            CreatePreview(job); 
            return result;
        }

        /// <summary>
        /// Public multi-chart entry. It looks up the container's master binding for the printer's
        /// type and paper type and reads its calibration rules.
        /// </summary>
        public IQuarorioResult NewCaliWizardJob(IList<String> chartFileNamePathCollection,
                                           String caliFileNamePath,
                                           String[] labelText,
                                           PrinterBase printer,
                                           Guid PrinterCaliID,
                                           CaliContainer caliContainer,
                                           StandardProofControlFilter caliSWFilter,
                                           out IList<Guid> frameIDCollection,
                                           out Guid jobID)
        {
            Guid caliContainerBindingID = Guid.Empty;
            CaliContainer.Binding bindingPrint = null;
            ICalibrationRules rules = null;
            if (caliContainer != null)
            {
                bindingPrint = caliContainer.GetMasterBinding(printer.PrinterTypeID, printer.Media.PaperType);
                if (bindingPrint != null)
                {
                    caliContainerBindingID = bindingPrint.ID;
                    // The binding object is forwarded only when its ID is Guid.Empty. Otherwise
                    // only the ID travels on, and the template's binding XML ends up null.
                    if (caliContainerBindingID != Guid.Empty)
                        bindingPrint = null;
                }
                // Rules are read whenever a container is given, even if no master binding was
                // found.
                rules = caliContainer.GetCalibrationRules();
            }
            return NewCaliWizardJob(chartFileNamePathCollection,
                                    caliFileNamePath, 
                                    labelText,
                                    printer,
                                    PrinterCaliID,
                                    caliContainerBindingID, 
                                    bindingPrint,
                                    rules,
                                    caliSWFilter,
                                    out frameIDCollection,
                                    out jobID);
        }

        /// <summary>
        /// Builds with the printer's regular CalibrationJobTID, then sets priority, writes to DB
        /// and previews.
        /// </summary>
        private IQuarorioResult NewCaliWizardJob(IList<String> chartFileNamePathCollection,
                                            String caliFileNamePath,
                                            String[] labelText,
                                            PrinterBase printer,
                                            Guid PrinterCaliID,
                                            Guid caliContainerBindingID,
                                            CaliContainer.Binding binding,
                                            ICalibrationRules rules,
                                            StandardProofControlFilter caliSWFilter,
                                            out IList<Guid> frameIDCollection,
                                            out Guid jobID)
        {
            IList<Guid> frames = new List<Guid>();
            frameIDCollection = new List<Guid>();
            IQuarorioResult result;
            IJob job;
            // Stays Guid.Empty on any failure below.
            jobID = Guid.Empty;

            result = NewCaliWizardJobIntern(chartFileNamePathCollection,
                                            caliFileNamePath,
                                            labelText,
                                            printer,
                                            PrinterCaliID,
                                            caliContainerBindingID,
                                            binding,
                                            rules,
                                            printer.CalibrationJobTID,
                                            caliSWFilter,
                                            out frames,                                            
                                            out job);

            if (!result.Succeeded)
                return result;

            job.Priority = CALI_JOBS_PRIORITY;
            if (!_cpSystem.SystemDB.DBGUI.WriteJobAndFrames(job))
            {
                return QuarorioResultFactory.GetCustomError("Internal error: Failed to write job to DB!");
            }

            // Frames and job ID are published only after a successful DB write. On a write failure
            // the caller sees the empty list from above and Guid.Empty.
            frameIDCollection = frames;
            jobID = job.ID;
            CreatePreview(job);
            return result;
        }

        /// <summary>
        /// Single-chart public entry. Unlike the list variant, it forwards only the binding ID,
        /// never the binding object or the rules.
        /// </summary>
        public IQuarorioResult NewCaliWizardJob(String chartFileNamePath,
                                           String caliFileNamePath,
                                           String[] labelText,
                                           PrinterBase printer,
                                           Guid PrinterCaliID,
                                           CaliContainer caliContainer,
                                           StandardProofControlFilter caliSWFilter,
                                           out Guid frameID,
                                           out Guid jobID)
        {
            Guid caliContainerBindingID = Guid.Empty;
            if (caliContainer != null)
            {
                CaliContainer.Binding bindingPrint = caliContainer.GetMasterBinding(printer.PrinterTypeID, printer.Media.PaperType);
                if (bindingPrint != null)
                    caliContainerBindingID = bindingPrint.ID;
            }
            return NewCaliWizardJob(chartFileNamePath,
                                    caliFileNamePath,
                                    labelText,
                                    printer,
                                    PrinterCaliID,
                                    caliContainerBindingID,
                                    null,
                                    null,
                                    caliSWFilter,
                                    out frameID,
                                    out jobID);
        }

        /// <summary>
        /// Wraps the path in a one-element list, calls the private list builder and unwraps the
        /// single frame ID.
        /// </summary>
        private IQuarorioResult NewCaliWizardJob(String chartFileNamePath,
                                            String caliFileNamePath,
                                            String[] labelText,
                                            PrinterBase printer,
                                            Guid PrinterCaliID,
                                            Guid caliContainerBindingID,
                                            CaliContainer.Binding binding,
                                            ICalibrationRules rules,
                                            StandardProofControlFilter caliSWFilter,
                                            out Guid frameID,
                                            out Guid jobID)
        {
            frameID = Guid.Empty;
            jobID = Guid.Empty;

            IList<String> chartFileNamePathCollection = new List<String>();
            chartFileNamePathCollection.Add(chartFileNamePath);

            IList<Guid> frames = new List<Guid>();
            IQuarorioResult result = NewCaliWizardJob(chartFileNamePathCollection,
                                                 caliFileNamePath,
                                                 labelText,
                                                 printer,
                                                 PrinterCaliID,
                                                 caliContainerBindingID,
                                                 binding,
                                                 rules,
                                                 caliSWFilter,
                                                 out frames,
                                                 out jobID);

            // frameID stays Guid.Empty unless creation succeeded with exactly one frame.
            if (result.Succeeded && frames.Count == 1)
                frameID = frames[0];

            return result;
        }

        /// <summary>
        /// Core builder shared by the auto and regular paths. It returns the job manager's result
        /// and fills job and frame IDs only when exactly one job root comes back.
        /// </summary>
        private IQuarorioResult NewCaliWizardJobIntern(IList<String> chartFileNamePathCollection,
                                                  String caliFileNamePath,
                                                  String[] labelText,
                                                  PrinterBase printer,
                                                  Guid PrinterCaliID,
                                                  Guid caliContainerBindingID,
                                                  CaliContainer.Binding binding,
                                                  ICalibrationRules rules,
                                                  Guid caliJobTemplateID,
                                                  StandardProofControlFilter caliSWFilter,
                                                  out IList<Guid> frameIDCollection,
                                                  out IJob job)
        {
            // Placeholder value; it is replaced by the NewJobs result below.
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.SystemError);
            frameIDCollection = new List<Guid>();
            job = null;
            Trace(TraceLevels.Info, "NewCaliWizardJobIntern: " + printer.PrinterName + " " + caliFileNamePath);

            // The template XML is fetched by ID, deserialized, modified and re-serialized further
            // down, so the stored template itself is not changed here.
            String jobTemplateParams = _cpSystem.SystemPools.JobTemplatePool.GetJobTemplateParams(caliJobTemplateID);
            JobTemplateParams param = GenericXmlClassSerializer<JobTemplateParams>.LoadXmlFromString(jobTemplateParams);

            param.IsCaliWizardJob = true;
            param.PreferedSoftwareFilter = caliSWFilter;
            param.CalibrationSettings.CaliContainerID = caliContainerBindingID.ToString();
            // Binding XML is written only when a binding object was supplied; otherwise the field
            // is set to null.
            param.CalibrationSettings.CaliContainerBinding = (binding != null) ? binding.GetXml() : null;
            // Without rules, both rule fields keep whatever the template already held.
            if (rules != null)
            {
                string ruleStr, custRuleStr;
                rules.GetXml(out ruleStr, out custRuleStr);
                param.CalibrationSettings.CaliContainerRule = ruleStr;
                param.CalibrationSettings.CaliContainerCustomizedRule = custRuleStr;
            }          

            param.CalibrationSettings.CaliFileNamePath = caliFileNamePath;
            param.CalibrationSettings.PrinterCaliID = PrinterCaliID.ToString();
            param.CalibrationSettings.UseBackgroundGenerationInfoFromCali = _useBackgroundGenerationInfoFromCali.ToString();
            param.CalibrationSettings.CustomBackground = _customBackground.ToString();
            param.CalibrationSettings.CustomBackgroundIntensity = _customBackgroundIntensity.ToString();
            param.CalibrationSettings.PrelinJobType = _currentPrelinJobType.ToString();

            jobTemplateParams = GenericXmlClassSerializer<JobTemplateParams>.SaveXmlToString(param);
            // Each chart path becomes a key with no page selection. A path repeated in the
            // collection makes Dictionary.Add throw ArgumentException.
            Dictionary<string, IPageSelectionInfo> psis = new Dictionary<string, IPageSelectionInfo>();
            foreach(String chartFileNamePath in chartFileNamePathCollection)
            {
                psis.Add(chartFileNamePath, null);
            }
            List<IJobRoot> roots;
            result = _cpSystem.JobManager.NewJobs(psis,
                                                  Guid.Empty,
                                                  Guid.Empty,
                                                  printer.PrinterID,
                                                  caliContainerBindingID,
                                                  out roots,
                                                  caliJobTemplateID,
                                                  jobTemplateParams,
                                                  true,
                                                  _cpSystem.SystemDefaults.RipProperties,
                                                  printer);

            // With zero or several roots, job stays null and the frame list empty even if the
            // result succeeded.
            if (result.Succeeded && roots != null && roots.Count == 1)
            {
                // The root's first child is taken as the job.
                job = roots[0].ReadOnlyChildsList[0] as IJob;

                job.ColorProcess.PrinterAdvanced = printer.GetJobSettingsXml();
                job.State = PrintStatus.Ready;
                // labelText[0] names the job and labelText[1] goes to each frame. For {"Chart A",
                // "Run 2"}, the job is named "Chart A" and each frame's first user-text label
                // reads "Run 2". With a single element, frames get an empty string and
                // SetLabelText leaves them unchanged.
                job.Name = ((labelText != null) && labelText.Length>0) ? labelText[0] : String.Empty;

                foreach (IJobElement frame in job.ReadOnlyChildsList)
                {
                    SetLabelText(frame, ((labelText != null) && labelText.Length > 1) ? labelText[1] : String.Empty);
                    frameIDCollection.Add(frame.ID);
                }

                // Orientation correction runs only for single-frame jobs.
                if (frameIDCollection.Count == 1)
                {
                    CorrectLayoutForOneChartCaliJob(job.ReadOnlyChildsList[0] as IFrame);
                }
            }

            return result;
        }


        /// <summary>
        /// Rotates images whose orientation differs from their frame's and resets scale. Example: a
        /// 210x297 frame is high format and a 300x200 image is not, so the image is rotated left
        /// with ScaleX and ScaleY set to 1.0.
        /// </summary>
        private static void CorrectLayoutForOneChartCaliJob(IFrame aFrame)
        {
            IChilds childsFrame = aFrame;

            // Equal height and width counts as not high format.
            bool frameIsHighFormat = aFrame.Layout.Height > aFrame.Layout.Width;

            foreach (IJobElement child in childsFrame.ReadOnlyChildsList)
            {
                if (child is IImage)
                {
                    bool imageIsHighFormat = child.Layout.Height > child.Layout.Width;
                    if (frameIsHighFormat != imageIsHighFormat)
                    {
                        child.Layout.RotateLeft();
                        child.Layout.ScaleX = 1.0;
                        child.Layout.ScaleY = 1.0;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the text into the first UserText element found across the frame's labels, enables
        /// it and makes it visible, then returns. Later UserText elements stay untouched. Null
        /// frames and null or empty text change nothing.
        /// </summary>
        private void SetLabelText(IJobElement frame, String labelText)
        {
            if (frame == null || String.IsNullOrEmpty(labelText))
                return;
            IList<IJobElement> childs = (frame as IChilds).ReadOnlyChildsList;
            foreach (var child in childs)
            {
                if(child is ILabel)
                {
                    IEnumerable<ILabelElement> labtElements = (child as ILabel).LabelElement;
                    foreach (var labelElement in labtElements)
                    {
                        if (labelElement.ContentType == BasicTypes.Types.LabelContentType.UserText)
                        {
                            labelElement.Enabled = true;
                            labelElement.Visible = true;
                            labelElement.Text = labelText;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised only on the auto path, with the printer returned by ClonePrinter.
        /// </summary>
        public event ModifyDefaultPrinterSettings OnModifyDefaultPrinterSettings;


    }
}
