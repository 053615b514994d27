/*
 * Provides the shared job-building steps for job creators. CreateJobs runs CreateDefaultJobs, then
 * the overridable CustomizeJobs, then FinalizeJobs, and stops at the first failed result. Default
 * creation asks the job manager for jobs and, for parameters implementing IMeasureableImageParams,
 * enables measurement on framed images. Finalization keeps image files, shifts frames down for the
 * measurement device's top limit and sizes each job to the printable area. CreatePreview and
 * GetLinearProfile are helpers for derived classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Linq;
using BasicTools;
using BasicTools.Logging; // for Log-Attributes
using QUARORIO.CP.Printer;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTools;
using QUARORIO.Db;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Controllers;
using PelreVan.JobTemplateParams;
using QUARORIO.Types;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Caching.Controllers;
using QUARORIO.Printers.IntegratedMeasurementDevices;

namespace QUARORIO.Caching.Managers
{
    public class JobCreatorBase : TraceBase<JobCreatorBase>
    {
        /// <summary>
        /// Both references are set once in the constructor and used by every member and derived
        /// class.
        /// </summary>
        protected ICPSystem _cpSystem = null;
        protected JobManagerObject _jobManager = null;
        public JobCreatorBase(JobManagerObject jobManager, ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _jobManager = jobManager;
        }
        /// <summary>
        /// The printer is looked up once by param.PrinterID, and that same instance is used by all
        /// three steps. If customizing fails, jobs still holds the created jobs, which are then not
        /// finalized.
        /// </summary>
        public virtual IQuarorioResult CreateJobs(IJobCreatorParams param, out List<IJob> jobs)
        {
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.SystemError);
            jobs = null;
            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(param.PrinterID);
            result = CreateDefaultJobs(param, printer, out jobs);
            if (!result.Succeeded)
            {
                return result;
            }

            result = CustomizeJobs(param, printer, jobs);
            if (!result.Succeeded)
            {
                return result;  
            }
            FinalizeJobs(printer, jobs);
            return result;
        }

        #region protected members

        /// <summary>
        /// Hook for derived classes; the default accepts the jobs unchanged.
        /// </summary>
        protected virtual IQuarorioResult CustomizeJobs(IJobCreatorParams param, PrinterBase printer, List<IJob> jobs)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Both paths lie in the suite's app-data "Profiles_Linear" folder; the flag only chooses
        /// between the two file names.
        /// </summary>
        protected String GetLinearProfile(bool isDotproof)
        {
            if (isDotproof)
                return System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Profiles_Linear", "CP_linear.mx5");

            return System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Profiles_Linear", "CP_linear.mx4");
        }

        protected IQuarorioResult CreateDefaultJobs(IJobCreatorParams param, PrinterBase printer, out List<IJob> jobs)
        {
            jobs = new List<IJob>();

            Types.Pattern oneBitPattern = _cpSystem.SystemPools.PatternPool.GetPattern(param.Genetic1BitPattern);
            // A missing pattern is only traced; creation continues with the pattern ID as given.
            TraceIf(oneBitPattern == null, TraceLevels.Error, string.Format("One Bit Pattern not found [{0}]", param.Genetic1BitPattern));

            JMSystemDefaults systemPrefs = new JMSystemDefaults(_cpSystem);
            // The image limit applies to this fresh defaults object only, not to the system
            // defaults.
            systemPrefs.MaxImagesInJob = param.MaxImagesInJob;

            List<IJobRoot> roots = new List<IJobRoot>();
            IQuarorioResult result = _jobManager.NewJobsInternal(
                                param.FileList,
                                param.Genetic1BitPattern,
                                systemPrefs,
                                printer,
                                String.Empty,
                                true,
                                param.JobTemplate,
                                param.CalibrationSetBindingID,
                                param.StandardDetail,
                                ((param.StandardDetail == Guid.Empty) ? param.CustomStandardProfile : String.Empty), // -> CustomProfile has lower priority than DB selection
                                false,
                                out roots);

            if (!result.Succeeded)
            {
                Trace(result);
                return result;
            }

            // A null root list is an error, while an empty list yields success with no jobs.
            if (roots == null)
            {
                Trace(TraceLevels.Error, "No jobs generated");
                return QuarorioResultFactory.GetCustomError("No jobs generated");
            }

            // The gamut file is resolved once and shared by all jobs from this call.
            string gamutFile = GetGamutFile(param.CalibrationSetBindingID, printer);

            for (int i = 0; i < roots.Count; i++)
            {
                // Each root is expected to hold exactly one job; GetJobFromJobRoot gives null for
                // any other child count.
                IJob job = GetJobFromJobRoot(roots[i]);                
                job.ColorProcess.PrinterAdvanced = printer.GetJobSettingsXml();
                job.State = PrintStatus.Ready;
                job.Priority = param.JobPriority;
                job.Purpose = param.JobPurpose;
                // Only measurable parameter sets switch on measurement and gamut settings.
                if(param is IMeasureableImageParams)
                {
                    EnableMeasurementAndLabelPrint(param as IMeasureableImageParams, gamutFile, job);
                }
                jobs.Add(job);
            }
            return QuarorioResultFactory.GetSuccess(); 
        }

        /// <summary>
        /// Only images that are direct children of a frame in this job are configured. For each
        /// image, all frames' child lists are searched for its ID.
        /// </summary>
        private void EnableMeasurementAndLabelPrint(IMeasureableImageParams param, String gamutFile, IJob job)
        {
            IList<IImage> imagesInJob = JobTreeFilter<IImage>.FilterJobTree(job);
            IList<IFrame> FramesInJob = JobTreeFilter<IFrame>.FilterJobTree(job);

            foreach (IImage image in imagesInJob)
            {
                if (new List<IFrame>(FramesInJob).Exists(f => new List<IJobElement>(f.ReadOnlyChildsList).Exists(e => e.ID == image.ID)))
                {
                    image.MeasureReportLabelPrintMode = ProofControlAddOnProcessingMode.Off;
                    image.MeasureInternal = true;
                    image.DifferenceMetric = param.SelectedDifferenceMethod;
                    image.DifferenceCalculationSpace = param.SelecteDifferenceCalculationSpace;
                    image.OutOfGamutLowerBoundary = param.GamutLowerTolerance;
                    image.OutOfGamutUpperBoundary = param.GamutUpperTolerance;
                    image.GamutFile = gamutFile;
                }
            }
        }



        /// <summary>
        /// Returns the gamut file of the first container detail whose measurement device type
        /// matches the printer's. It returns an empty string, with a warning trace, if the binding
        /// is unknown or nothing matches.
        /// </summary>
        private String GetGamutFile(Guid bindingID, PrinterBase printer)
        {
            String gamutFile = String.Empty;
            CaliContainer.Binding bindingPrint = _cpSystem.SystemPools.CaliContainers.GetCaliContainerBinding(bindingID);
            if (bindingPrint != null)
            {
                foreach (CaliContainerDetail detail in bindingPrint.ParentCaliContainer.Details)
                {
                    if (detail.Measurement.DeviceType == printer.PrinterInstanceMeasDev)
                    {
                        gamutFile = detail.GamutFile;
                        break;
                    }
                }
            }
            TraceIf(String.IsNullOrEmpty(gamutFile), TraceLevels.Warning, "No Gamut file found");
            return gamutFile;
        }

        private IJob GetJobFromJobRoot(IJobRoot iJobRoot)
        {
            if (iJobRoot.ReadOnlyChildsList.Count != 1)
            {
                return null;
            }
            else
            {
                return iJobRoot.ReadOnlyChildsList[0] as IJob;
            }
        }

        /// <summary>
        /// Per job the order is: keep image files, shift frames, then fit the size. The size fit
        /// therefore sees the shifted layout.
        /// </summary>
        private void FinalizeJobs(PrinterBase printer, List<IJob> jobs)
        {
            PaperSizeSettings dbPaperSettings = _cpSystem.SystemPools.PaperPool.GetDbPaperSizeById(printer.Media.PaperSize);
            for (int i = 0; i < jobs.Count; i++)
            {
                IJob actJob = (IJob)jobs[i];
                // Turns off file deletion for every image in the job tree.
                JobTreeFilter<IImage>.Process(actJob, delegate(IImage image) { image.ImageFileCleanupBackupParams.DeleteFile = false; });
                AdjustNonMeasurableFrames(printer.Model.MeasureDeviceConstraints, actJob);

                RectangleF printableArea;
                this._jobManager.GetPrintableArea(actJob, out printableArea);
                this.AdjustJobSize(printableArea, dbPaperSettings, actJob);
            }
        }

        /// <summary>
        /// Shifts all frames of the job down so that the topmost frame holding an
        /// internally measured image starts at the minimum top offset required by
        /// the integrated measurement device.
        /// </summary>
        private void AdjustNonMeasurableFrames(IPrinterInternalMeasurementDeviceConstraints constraints, IJob job)
        {
            if (constraints == null)
                return;

            // A zero minimum top means no shift is needed.
            if (constraints.ProofJobLimits.MinTop == 0.0)
                return;

            // Double.MaxValue is a sentinel that stays if no direct frame holds an internally
            // measured image.
            double startAtMM = Double.MaxValue;
            foreach (IElement child in job.ReadOnlyChildsList)
            {
                if (child is IFrame)
                {
                    foreach (IElement imageElem in (child as IFrame).ReadOnlyChildsList)
                    {
                        if (imageElem is IImage && (imageElem as IImage).MeasureInternal)
                        {
                            startAtMM = Math.Min((child as IFrame).Layout.OffsetY, startAtMM);
                        }
                    }
                }
            }
            if (startAtMM == Double.MaxValue)
                return;

            // Example: MinTop 20 mm with default unit mm and the top measured frame at 5 gives an
            // offset of 15, so every frame moves down by 15. A frame already at 25 gives -5, and
            // nothing moves.
            double offset = CPTypes.StaticFct.UnitConverter.Convert(constraints.ProofJobLimits.MinTop, BasicTypes.Types.LengthUnit.mm, _cpSystem.SystemDefaults.DefaultUnit) - startAtMM;
            if (offset < 0)
                return;

            foreach (IElement child in job.ReadOnlyChildsList)
            {                
                if (child is IFrame)
                {
                    (child as IFrame).Layout.OffsetY += offset;
                }
            }
        }

        /// <summary>
        /// All sizing work is done by JobSizeVisitor using the printable area and the database
        /// paper settings.
        /// </summary>
        private void AdjustJobSize(RectangleF printableArea, PaperSizeSettings paperSettings, IJob job)
        {
            JobSizeVisitor visitor = new JobSizeVisitor(printableArea, paperSettings);
            visitor.Start(job);
        }

        /// <summary>
        /// Builds a raw preview for each image directly inside a frame that is a direct child of
        /// the job. It returns the first failed result, or success when all run or the job has no
        /// children.
        /// </summary>
        protected IQuarorioResult CreatePreview(IJob job)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            if (job.ReadOnlyChildsList == null)
            {
                return result;
            }
            foreach (IJobElement frame in job.ReadOnlyChildsList)
            {
                if (frame as IFrame != null)
                {
                    foreach (IJobElement image in (frame as IFrame).ReadOnlyChildsList)
                    {
                        if (image is IImage)
                        {
                            String imageFileXMLString;
                            result = _cpSystem.JobAccessor.GetImageTreeXml((image as IImage), out imageFileXMLString);
                            if (!result.Succeeded)
                                return result;
                            IJobElement iJobElement = image as IJobElement;
                            if (iJobElement == null)
                            {
                                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Image Element"));
                            }
                            var rawPreviewMaker = _cpSystem.Preview.CreateRawPreviewMaker(iJobElement.ID, imageFileXMLString, (image as IImage).PageNumber);

                            IDbGUI dbGUI = null;
                            IDbCommon dbCommon = null;
                            // SystemCreatorNewDB fills the database references for each image, and
                            // dbCommon is passed with the sync manager to the preview maker.
                            _cpSystem.SystemCreatorNewDB(ref dbGUI, ref dbCommon);
                            result = rawPreviewMaker.Run(_cpSystem.SyncManager, dbCommon);
                            if (!result.Succeeded)
                                return result;
                        }
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
