/*
 * Runs ordered chains of visitors over a job tree to size layouts, auto-place frames, modify cuts,
 * create and complete strips, position add-ons and fit the job to the paper's printable area.
 * Every visitor is built through VisitorFactory from the pools, defaults, interop and path
 * translator of the injected system object; the class adds no state of its own beyond that
 * reference. Public entry points check their input and call private Call… helpers that each return
 * an IQuarorioResult. A chain stops at the first failed result and hands it back unchanged. Layout
 * sizing runs both before and after placement and cut modification, and job sizing always comes
 * last, after add-ons are positioned.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using BasicTools.Logging;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Packaging;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized;
using QUARORIO.Localized.Resources.Properties;
using System.Linq;

namespace QUARORIO.Caching.Managers
{

    [Log("Job")]
    public class JobManagerObjectBase : JobOperation, IJobManagerBase
    {
        /// <summary>
        /// Source of every pool, default, interop object, path translator and image placement used
        /// below; it is set once in the constructor and only read afterwards.
        /// </summary>
        private IVisitorSystem _iVisitorSystem;

        /// <summary>
        /// The system is not checked for null here, but every method reads through it, so it must
        /// be non-null before any call.
        /// </summary>
        public JobManagerObjectBase(IVisitorSystem system)
        {
            _iVisitorSystem = system;
        }

        /// <summary>
        /// Walks the job's top-level children and runs a preferred software filter visitor on each
        /// frame; other children are skipped. With no frames, the initial success is returned.
        /// </summary>
        public IQuarorioResult SetPreferedSoftwareFilterForStrips(IJob job)
        {
            var quarorioResult = QuarorioResultFactory.GetSuccess();
            // The printer is looked up once from the job's printer and passed to the visitor for
            // every frame.
            var printer=_iVisitorSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);
            foreach (var child in job.ReadOnlyChildsList)
            {
                // A new visitor is requested for every child, including children that are not
                // frames and are then skipped.
                var visitor = VisitorFactory.GetPreferedSoftwareFilterVisitor(_iVisitorSystem.SystemPools.StripPool,_iVisitorSystem.SystemPools.StdPool ,printer);
                if (child is IFrame)
                {
                    quarorioResult = visitor.Start((IFrame)child);
                    if (quarorioResult.Succeeded == false)
                    {
                        // Leaving the loop keeps the failed result, so the remaining frames are
                        // not visited and that failure is returned.
                        break;
                    }
                }
            }
            return quarorioResult;
        }
     
        /// <summary>
        /// A null job yields success rather than an error; only a non-null job runs the
        /// imported-layout chain.
        /// </summary>
        public IQuarorioResult VisitImportedJobLayout(IJob job)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();
            if (job != null)
                quarorioResult = CallImportedJobLayoutSizeVisitor(job);

            return quarorioResult;
        }

        /// <summary>
        /// Each step depends on the one before it. The layouts are sized, frames are placed, cuts
        /// are modified, layouts are sized again, add-ons are positioned, and the job is then sized
        /// against the printable area.
        /// </summary>
        public IQuarorioResult AutoPlacement(IJob job, CuttingOptimization cuttingOptimization, AutoPlacementMode mode, ImagePlacement imagePlacement)
        {
            if (job == null)
            {
                return QuarorioResultFactory.GetCustomError(Resources.JobParamInAutoPlacement);
            }

            // Adding the Layout Size visitor as it was decomposing the internal 
            // layout structure(landscape layouts width and height were exchanged)
            var quarorioResult = QuarorioResultFactory.GetSuccess();
            quarorioResult = CallLayoutSizeVisitor(job);
            if (!quarorioResult.Succeeded)
            {
                return quarorioResult;
            }

            // The comparer and the nesting flag passed to the placement visitor are derived from
            // the mode and the cutting optimization in CallLayoutAutoPlacementVisitor.
            quarorioResult = CallLayoutAutoPlacementVisitor(job, cuttingOptimization, mode, imagePlacement);
            if (!quarorioResult.Succeeded)
            {
                return quarorioResult;
            }

            quarorioResult = CallCutJobModificationVisitor(job);
            if (!quarorioResult.Succeeded)
            {
                return quarorioResult;
            }

            // Layout sizing runs a second time so that sizes match the layout as it stands after
            // placement and cut modification.
            quarorioResult = CallLayoutSizeVisitor(job);
            if (!quarorioResult.Succeeded)
            {
                return quarorioResult;
            }

            quarorioResult = CallJobAddOnVisitor(job);
            if (!quarorioResult.Succeeded)
            {
                return quarorioResult;
            }

            // Job sizing needs the job's paper settings; a missing paper size ends the chain with
            // an ArgumentException error.
            quarorioResult = CallJobSizeVisitor(job);
            if (!quarorioResult.Succeeded)
            {
                return quarorioResult;
            }

            // This is reached only when every step succeeded, so it returns the job size visitor's
            // result.
            return quarorioResult;
        }

        /// <summary>
        /// Sizes each top-level child with one configured visitor. The cast assumes the factory
        /// returns a LayoutSizeVisitor; any other type would give null and the property assignments
        /// would throw.
        /// </summary>
        public IQuarorioResult CallLayoutSizeVisitor(IJob job)
        {
            IVisitorLauncher<IJobElement> visitor = VisitorFactory.GetLayoutSizeVisitor(_iVisitorSystem.SystemDefaults.DefaultUnit, _iVisitorSystem.SystemPools.Units.GetPoolDic(), _iVisitorSystem.Interop, _iVisitorSystem.PathTranslator);
            (visitor as LayoutSizeVisitor).Job = job;
            (visitor as LayoutSizeVisitor).CPSystemPools = _iVisitorSystem.SystemPools;
            (visitor as LayoutSizeVisitor).PrinterCalibrationPool = _iVisitorSystem.PrinterCalibrationPool;

            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

            // Holds the job frame mask that is sized after every other child; if several qualify,
            // the last one seen wins.
            IFrame jobFrameMask = null;
            foreach (IJobElement child in job.ReadOnlyChildsList)
            {
                // For a job frame mask, only its first label child is considered.
                if (child is IFrame && (child as IFrame).GetFrameType() == FrameType.JobFrameMask)
                {
                    // A mask that has a label is always skipped inside the loop. It is sized
                    // afterwards only when that label is V3 with AnchorRight; masks with other
                    // labels are not sized here at all. A mask without a label is sized in order
                    // like any other child.
                    var label = (child as IFrame).ReadOnlyChildsList.FirstOrDefault(x => x is ILabel) as ILabel;
                    if (label != null)
                    {
                        // do not call visitor for job frame mask, has to be done after HQ labels, internal strips and external strips are built
                        // job frame mask size is calculated for internal and external strips
                        if (label.DesignVersion == LabelDesignVersion.V3 && label.Position == LabelStripPosition.AnchorRight)
                            jobFrameMask = child as IFrame;
                        continue;
                    }
                }
                // Children are visited in list order, and the first failure returns at once, so a
                // deferred mask is not visited after a failure.
                quarorioResult = visitor.Start(child);
                // The user message is traced only for a failure, just before it is returned.
                System.Diagnostics.Trace.WriteLineIf(!quarorioResult.Succeeded, quarorioResult.UserMessage);
                if (quarorioResult.Succeeded == false)
                {
                    return quarorioResult;
                }
            }
            
            // call for job frame mask
            if (jobFrameMask != null)
                return visitor.Start(jobFrameMask);

            // When there are no children and no deferred mask, this is the initial success.
            return quarorioResult;
        }

        /// <summary>
        /// Accepts a job, or a frame whose proxy parent is a job; in both cases the add-on layout
        /// position visitor runs over the whole job.
        /// </summary>
        public IQuarorioResult CallJobAddOnVisitor(IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null)
            {
                // Any element that is neither a job nor a frame is rejected with an error wrapping
                // NullReferenceException.
                if (iJobElement is IFrame == false)//verifica ca nu e proxy
                {
                    Trace(TraceLevels.Error, "Wrong element from proxy");
                    return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
                }

                // The parent is taken from the proxy, and it must itself be a job for the visitor
                // to run.
                object objParent = ProxyUtil.ExtractParent(iJobElement);
                if ((objParent is IJob) == false)
                {
                    Trace(TraceLevels.Error, iJobElement.ToString());
                    Trace(TraceLevels.Error, "Wrong element from proxy");
                    return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
                }
                job = objParent as IJob;
            }

            IQuarorioResult quarorioResult = VisitorFactory.GetJobAddOnLayoutPositionVisitor(_iVisitorSystem.SystemPools, _iVisitorSystem.SystemDefaults).Start(job);

            return quarorioResult;
        }

        /// <summary>
        /// A null job yields success; otherwise strips are first created and then completed.
        /// </summary>
        public IQuarorioResult VisitJobStrips(IJob job)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

            if (job != null)
                quarorioResult = CallJobStripCompletionVisitor(job);

            return quarorioResult;
        }

        /// <summary>
        /// The out rectangle is set to an empty RectangleF first, so it has a value on every error
        /// return.
        /// </summary>
        public IQuarorioResult GetPrintableArea(IJobElement job, out RectangleF printableArea)
        {
            printableArea = new RectangleF();

            // Only IJob elements are accepted; null or any other element returns an
            // ArgumentException error.
            if ((job == null) || !(job is IJob))
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
            }

            var newJob = (IJob)job;
            // The paper size settings come from the job's PaperSizeID, and unknown settings return
            // an error before the printer is read.
            PaperSizeSettings paperSettings = _iVisitorSystem.SystemPools.PaperPool.GetPaperSizeSettings(newJob.PaperSizeID);
            if (paperSettings == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
            }

            var iPrinter = _iVisitorSystem.SystemPools.PrinterPool.GetPrinter(newJob.Printer);

            // The actual computation is delegated to the job accessor, using the paper settings,
            // the printer type settings and the unit dictionary.
            return _iVisitorSystem.JobAccessor.GetPrintableArea(job, paperSettings, iPrinter.PrinterTypeSettings, _iVisitorSystem.SystemPools.Units.GetPoolDic(), out printableArea);
        }

        /// <summary>
        /// Delegates entirely to JobLabelsBuilder; no system state is involved.
        /// </summary>
        public IQuarorioResult GetJobLabel(IJobElement job, out ILabel jobLabel)
        {
            return JobLabelsBuilder.GetJobLabel(job, out jobLabel);
        }

        /// <summary>
        /// Runs the measurement device strip visitor. Only when it reports a changed strip is the
        /// full auto-placement redone, with CuttingOptimization.None, Width mode and the system's
        /// image placement.
        /// </summary>
        public IQuarorioResult VisitInternalMDStrips(IJob job)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

            if (job != null)
            {
                bool anyStripChanged = false;
                quarorioResult = CallPrinterMeasurementDeviceChangeStripVisitor(job, out anyStripChanged);

                if (quarorioResult.Succeeded == false)
                {
                    return quarorioResult;
                }

                // With CuttingOptimization.None, the switch in CallLayoutAutoPlacementVisitor
                // leaves the compare mode at Square.
                if (anyStripChanged == true)
                    quarorioResult = AutoPlacement(job, CuttingOptimization.None, AutoPlacementMode.Width, _iVisitorSystem.ImagePlacement);
            }

            return quarorioResult;
        }

        /// <summary>
        /// A null element yields success; a non-null element must be a frame, or an error is
        /// returned.
        /// </summary>
        public IQuarorioResult VisitJobImageStrips(IJobElement iJobElement)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

            if (iJobElement != null)
                quarorioResult = CallImageAddOnVisitor(iJobElement);

            return quarorioResult;
        }

        /// <summary>
        /// Applies cut modification to the whole job, using the printer type pool and the printer
        /// pool.
        /// </summary>
        private IQuarorioResult CallCutJobModificationVisitor(IJob job)
        {
            var visitor = VisitorFactory.GetCutJobModificationVisitor(_iVisitorSystem.SystemPools.PrinterTypePool,
                _iVisitorSystem.SystemPools.PrinterPool);

            IQuarorioResult quarorioResult = visitor.Start(job);

            return quarorioResult;
        }

        /// <summary>
        /// The printable area comes from GetPrintableArea, which also rejects a missing paper size,
        /// so the paper settings read again below are known to exist.
        /// </summary>
        private IQuarorioResult CallJobSizeVisitor(IJob job)
        {
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }

            RectangleF printableArea;
            IQuarorioResult quarorioResult = GetPrintableArea(job, out printableArea);
            if (!quarorioResult.Succeeded)
            {
                return quarorioResult;
            }

            PaperSizeSettings paperSettings = _iVisitorSystem.SystemPools.PaperPool.GetPaperSizeSettings(job.PaperSizeID);

            var visitor = VisitorFactory.GetJobSizeVisitor(printableArea, paperSettings);
            quarorioResult = visitor.Start(job);

            return quarorioResult;
        }

        /// <summary>
        /// Picks the measure used to sort frames. In every mode, BestFitProductHFAP takes the
        /// opposite dimension to BestProductGAWebCutter and FixedNumberPerRow; for example,
        /// FitToLong gives ShortEdge for HFAP and LongEdge for the other two.
        /// </summary>
        private IQuarorioResult CallLayoutAutoPlacementVisitor(IJob job, CuttingOptimization cuttingOptimization, AutoPlacementMode mode, ImagePlacement imagePlacement)
        {
            // Square remains for any other cutting optimization, None included, and for any mode
            // not listed in the switch.
            CompareMode compMode = CompareMode.Square;

            switch (mode)
            {
                case AutoPlacementMode.Width:
                    if (cuttingOptimization == CuttingOptimization.BestFitProductHFAP)
                        compMode = CompareMode.OriginalHeight;
                    else if (cuttingOptimization == CuttingOptimization.BestProductGAWebCutter)
                        compMode = CompareMode.OriginalWidth;
                    else if (cuttingOptimization == CuttingOptimization.FixedNumberPerRow)
                        compMode = CompareMode.OriginalWidth;
                    break;
                case AutoPlacementMode.FitToWidth:
                    if (cuttingOptimization == CuttingOptimization.BestFitProductHFAP)
                        compMode = CompareMode.Height;
                    else if (cuttingOptimization == CuttingOptimization.BestProductGAWebCutter)
                        compMode = CompareMode.Width;
                    else if (cuttingOptimization == CuttingOptimization.FixedNumberPerRow)
                        compMode = CompareMode.Width;
                    break;
                case AutoPlacementMode.FitToLong:
                    if (cuttingOptimization == CuttingOptimization.BestFitProductHFAP)
                        compMode = CompareMode.ShortEdge;
                    else if (cuttingOptimization == CuttingOptimization.BestProductGAWebCutter)
                        compMode = CompareMode.LongEdge;
                    else if (cuttingOptimization == CuttingOptimization.FixedNumberPerRow)
                        compMode = CompareMode.LongEdge;
                    break;
                case AutoPlacementMode.FitToShort:
                    if (cuttingOptimization == CuttingOptimization.BestFitProductHFAP)
                        compMode = CompareMode.LongEdge;
                    else if (cuttingOptimization == CuttingOptimization.BestProductGAWebCutter)
                        compMode = CompareMode.ShortEdge;
                    else if (cuttingOptimization == CuttingOptimization.FixedNumberPerRow)
                        compMode = CompareMode.ShortEdge;
                    break;
            }

            // Frames are ordered largest first by the chosen measure.
            IComparer<IJobElement> comparerSortOrder = new ConfigurableFrameComparer(SortOrder.Descending, compMode);

            bool isMeasurableAreaUsedForNestingInternalStrips = ReadIsMeasurableAreaUsedForNestingInternalStrips();
            // A printer counts as having a measurement device when its model has non-null
            // MeasureDeviceConstraints.
            bool isPrinterMDUsed = this._iVisitorSystem.SystemPools.PrinterPool.GetPrinter(job.Printer).Model.MeasureDeviceConstraints != null;
            // A null image placement falls back to the system's own.
            if(imagePlacement==null)
            {
                imagePlacement = _iVisitorSystem.ImagePlacement;
            }

            // Nesting inside the measurable area is enabled only when all three hold: the
            // configuration setting, at least one internal-measure strip, and a printer
            // measurement device. The job is cast to the concrete Job, so other IJob
            // implementations would throw InvalidCastException here.
            var quarorioResult = VisitorFactory.GetAutoplacementVisitor(job, imagePlacement, _iVisitorSystem.SystemPools.PrinterPool, _iVisitorSystem.SystemPools.PaperPool, _iVisitorSystem.SystemDefaults.DefaultUnit, _iVisitorSystem.SystemPools.Units.GetPoolDic(), cuttingOptimization, mode, comparerSortOrder, this._operationInfo, isMeasurableAreaUsedForNestingInternalStrips && IsMeasureInternalImageStripUsed(job) && isPrinterMDUsed).VisitJob((Caching.JobElements.Job)job);

            return quarorioResult;
        }

        /// <summary>
        /// Reads the setting from the HqRecipeEditor executable's configuration in the suite bin
        /// folder, on every call. The default is true when the key is absent, or when opening or
        /// parsing fails, since bool.Parse throws on text other than true or false and the
        /// exception is only logged.
        /// </summary>
        private static bool ReadIsMeasurableAreaUsedForNestingInternalStrips()
        {
            bool result = true;

            try
            {
                string assemblyName = SoftwareSuiteEnvironment.SuiteName.HqRecipeEditor.ToString() + ".exe";
                var configuration = ConfigurationManager.OpenExeConfiguration(Path.Combine(SoftwareSuiteEnvironment.GetRootBinPathForSuite(), assemblyName));
                if (configuration.AppSettings.Settings["IsMeasurableAreaUsedForNestingInternalStrips"] != null)
                    result = bool.Parse(configuration.AppSettings.Settings["IsMeasurableAreaUsedForNestingInternalStrips"].Value);
            }
            catch (Exception e)
            {
                global::BasicTools.Logging.Logging.LogException(e);
            }

            return result;
        }

        /// <summary>
        /// Only strips that are direct children of top-level frames are checked; the first one with
        /// MeasureInternal set returns true.
        /// </summary>
        private bool IsMeasureInternalImageStripUsed(IJob iJob)
        {
            foreach (var jobElement in iJob.ReadOnlyChildsList)
            {
                if (jobElement is IFrame)
                {
                    foreach (var frameElement in (jobElement as IFrame).ReadOnlyChildsList)
                    {
                        if (frameElement is IStrip && (frameElement as IStrip).MeasureInternal)
                            return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Similar to AutoPlacement but without the placement step. The first sizing pass visits
        /// the job as a whole, without the calibration pool and without deferring the job frame
        /// mask; the later pass goes through CallLayoutSizeVisitor.
        /// </summary>
        private IQuarorioResult CallImportedJobLayoutSizeVisitor(IJob job)
        {
            if (job == null)
            {
                Trace(TraceLevels.Verbose, "CallJobLayoutSizeVisitor: Job is null.");
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }


            IVisitorLauncher<IJobElement> visitor = VisitorFactory.GetLayoutSizeVisitor(_iVisitorSystem.SystemDefaults.DefaultUnit, _iVisitorSystem.SystemPools.Units.GetPoolDic(), _iVisitorSystem.Interop, _iVisitorSystem.PathTranslator);
            (visitor as LayoutSizeVisitor).CPSystemPools = _iVisitorSystem.SystemPools;
            (visitor as LayoutSizeVisitor).Job = job;
            var quarorioResult = visitor.Start(job);

            if (quarorioResult.Succeeded == false)
            {
                return quarorioResult;
            }


            // Cut modification runs between the two layout sizing passes, as it does in
            // AutoPlacement.
            quarorioResult = CallCutJobModificationVisitor(job);
            if (!quarorioResult.Succeeded)
            {
                return quarorioResult;
            }


            quarorioResult = CallLayoutSizeVisitor(job);
            if (!quarorioResult.Succeeded)
            {
                return quarorioResult;
            }

            quarorioResult = CallJobAddOnVisitor(job);
            if (!quarorioResult.Succeeded)
            {
                return quarorioResult;
            }

            quarorioResult = CallJobSizeVisitor(job);
            if (!quarorioResult.Succeeded)
            {
                return quarorioResult;
            }

            return quarorioResult;
        }

        /// <summary>
        /// Only frames are accepted. The image add-ons visitor gets the standard, strip and unit
        /// pools.
        /// </summary>
        private IQuarorioResult CallImageAddOnVisitor(IJobElement iJobElement)
        {
            IFrame frame = iJobElement as IFrame;
            if (frame == null)
            {
                Trace(TraceLevels.Verbose, "ImageStripVisitor: iJobElement is not IFrame.");
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }

            IQuarorioResult quarorioResult = VisitorFactory.GetImageAddOnsVisitor(_iVisitorSystem.SystemPools.StdPool, _iVisitorSystem.SystemPools.StripPool, _iVisitorSystem.SystemPools.Units).Start(frame);
            if (quarorioResult.Succeeded == false)
            {
                return quarorioResult;
            }

            // On success a fresh success result is returned instead of the visitor's own result.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The out flag is false on every early return, so callers see no change when the job is
        /// null.
        /// </summary>
        private IQuarorioResult CallPrinterMeasurementDeviceChangeStripVisitor(IJob job, out bool anyStripChanged)
        {
            anyStripChanged = false;
            if (job == null)
            {
                Trace(TraceLevels.Verbose, "PrinterMeasurementDeviceChangeStripVisitor: job is null.");
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }

            // The flag is filled by the visitor; when the visitor fails, its failure is returned
            // with whatever value the visitor left in the flag.
            var quarorioResult = VisitorFactory.GetPrinterMeasurementDeviceChangeStripVisitor(job, _iVisitorSystem.SystemPools, _iVisitorSystem.SystemDefaults.DefaultUnit, _iVisitorSystem.Interop, _iVisitorSystem.PathTranslator, true).Start(job, out anyStripChanged);

            if (quarorioResult.Succeeded == false)
            {
                return quarorioResult;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult CallJobStripCompletionVisitor(IJob job)
        {
            // The default job template's element defaults are passed, together with the system
            // scale type, to the strip creation visitor.
            string jobTempID = _iVisitorSystem.SystemPools.JobTemplatePool.GetJobElementDefaults(JobTemplateIDs.DefaultJobTID);
            // The first failing strip visitor result is returned. Strips are created before
            // completion runs over them.
            IQuarorioResult quarorioResult = VisitorFactory.GetNewJobStripsCreationVisitor(job, _iVisitorSystem.SystemPools, jobTempID, _iVisitorSystem.SystemDefaults.ScaleType).Start(job);
            if (quarorioResult.Succeeded == false)
            {
                return quarorioResult;
            }

            // Completion receives only the job and the pools, and runs only after creation has
            // succeeded.
            quarorioResult = VisitorFactory.GetNewJobStripsCompletionVisitor(job, _iVisitorSystem.SystemPools).Start(job);
            if (quarorioResult.Succeeded == false)
            {
                return quarorioResult;
            }
            // When both visitors succeed, a fresh success result is returned instead of the
            // completion visitor's own result.
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
