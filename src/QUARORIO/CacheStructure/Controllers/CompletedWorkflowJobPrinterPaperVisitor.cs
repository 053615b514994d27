/*
 * Moves a completed job onto the printer and paper named by the output device in its job ticket,
 * and rebuilds the settings that depend on the printer. VisitJob finds the first image that
 * carries an output device and resolves a printer and printer paper, either by the expected device
 * name or by the printer paper ID. It then checks that the media matches and that the default
 * calibration supports the image's standard. Only after those checks does it change the job:
 * printer, PrinterVisitor run, calibration, paper size and spot colour sets. The pools are read
 * from the workflow system in the constructor, and Create returns null if construction throws.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.Caching;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPInterop;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.Localized.Resources;
using QUARORIO.CPTypes.System;
using ISpotColorCache = QUARORIO.Caching.ISpotColorCache;

namespace QUARORIO.CacheStructure.Controllers
{
    #region Visitor

    internal class CompletedWorkflowJobPrinterPaperVisitor : QUARORIO.CacheStructure.Controllers.Base.GenerousVisitorBase<CompletedWorkflowJobPrinterPaperVisitor>
    {
        #region fields

        private CPTypes.System.IPrinterPool _printerPool;
        private CPTypes.System.ICaliContainerPool _caliContainerPool;
        private CPTypes.System.IStandardPool _standardPool;
        private CPTypes.System.IPrinterTypePool _printerTypePool;
        private CPTypes.System.IPaperPool _paperPool;
        /// <summary>
        /// Overwritten in the constructor from the database info cache; VisitJob passes it on to
        /// UpdateSpotColorInfo.
        /// </summary>
        private bool _useAlternateColorspace = false;
        private CPTypes.System.ICPSystemDefaults _defaults;
        private CPTypes.System.IDb3Connector _db3Connector;
        private CP.SpotColors.ISpotSetTool _spotSetTool;
        private CPTypes.System.IPrinterCalibrationPool _printerCalibrationPool;
        private CPTypes.Layers.IInkPool _inkPool;
        private IProductInfo _productInfo;
        private IInterop _interop;
        private CPTypes.System.IStripPool _stripPool;
        private ISpotColorCache _spotColorCache;
        private ISpotColorPool _spotColorPool;
        private IWorkflowSystem _pools;

        /// <summary>
        /// These labels are the second format argument of the error message and show which check
        /// failed; _noInfo is used when the printer itself was not found.
        /// </summary>
        private string _printerPaperInfo = "(Printer Paper) ";
        private string _noInfo = "";
        private string _mediaIDInfo = "(Media ID) ";
        private string _stdCaliInfo = "(Standard Supported by Calibration) ";

        private CompletedWorkflowJobPrinterPaperVisitor(IWorkflowSystem pools,
            CPTypes.System.ICPSystemDefaults defaults, CP.SpotColors.ISpotSetTool spotSetTool,
            CPTypes.System.IPrinterCalibrationPool printerCalibrationPool,
            IProductInfo productInfo, IInterop interop, ISpotColorCache spotColorCache, IDbInfoCache dbInfoCache)
        {
            this._pools = pools;
            // Each pool reference is read once here from pools.WorkflowPools and kept for every
            // later VisitJob call.
            this._printerPool = pools.WorkflowPools.PrinterPool;
            this._caliContainerPool = pools.WorkflowPools.CaliContainers;
            this._standardPool = pools.WorkflowPools.StdPool;
            this._printerTypePool = pools.WorkflowPools.PrinterTypePool;
            this._paperPool = pools.WorkflowPools.PaperPool;
            this._useAlternateColorspace = UpdateSpotColorInfoBase.GetUseAlternateColorspace(dbInfoCache);
            this._defaults = defaults;
            this._db3Connector = pools.WorkflowPools.SpotDb3Connector;
            this._spotSetTool = spotSetTool;
            this._printerCalibrationPool = printerCalibrationPool;
            this._inkPool = pools.WorkflowPools.InkPool;
            this._productInfo = productInfo;
            this._interop = interop;
            this._stripPool = pools.WorkflowPools.StripPool;
            this._spotColorCache = spotColorCache;
            this._spotColorPool = pools.WorkflowPools.SpotColorPool;
        }

        #endregion fields

        #region public methods

        /// <summary>
        /// Wraps the constructor so that any exception, for example from a missing pool, is traced
        /// and reported as a null return instead of being thrown.
        /// </summary>
        public static CompletedWorkflowJobPrinterPaperVisitor Create(IWorkflowSystem pools,
            CPTypes.System.ICPSystemDefaults defaults, CP.SpotColors.ISpotSetTool spotSetTool,
            CPTypes.System.IPrinterCalibrationPool printerCalibrationPool,
            IProductInfo productInfo, IInterop interop, ISpotColorCache spotColorCache, IDbInfoCache dbInfoCache)
        {
            try
            {
                return new CompletedWorkflowJobPrinterPaperVisitor(pools, defaults, spotSetTool,
                    printerCalibrationPool, productInfo, interop, spotColorCache, dbInfoCache);
            }
            catch (Exception ex)
            {
                global::BasicTools.TraceBase<CompletedWorkflowJobPrinterPaperVisitor>.StaticTrace(ex, "Create");
            }

            return null;
        }

        public override CPTypes.QuarorioResult.IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
        {
            // Guid.Empty and the empty string mean that the job ticket gave no such value.
            Guid printerPaperId = Guid.Empty;
            string expectedPrinterDevice = string.Empty;
            Guid standardDetailId = Guid.Empty;
            var images = new List<ImageDef>();

            #region determine printer IDs and standard

            //jti based jobs
            foreach (IJobElement jobElement in job.ChildsList)
            {
                // Only frames that are also composites are searched, and only their direct image
                // children are considered.
                if (jobElement is IFrame && jobElement is IComposite)
                {
                    foreach (IJobElement frameElement in ((IComposite) jobElement).ChildsList)
                    {
                        if (frameElement is IImage)
                        {
                            ImageDef image = (ImageDef) frameElement;
                            images.Add(image);
                            // An image counts only if its process definition has an output device.
                            // The break ends this frame's loop at the first such image. Images
                            // before it, including images from earlier frames, are collected in
                            // images, but later ones are not: for frame images A (no device), B
                            // (device) and C, images becomes [A, B].
                            if (image.SourceImageDescription.ProcessDefinition != null &&
                                image.SourceImageDescription.ProcessDefinition.OutputDevice != null)
                            {
                                printerPaperId =
                                    image.SourceImageDescription.ProcessDefinition.OutputDevice.PrinterPaperId;
                                expectedPrinterDevice = image.SourceImageDescription.ProcessDefinition.OutputDevice.ExpectedPrinterDevice;
                                standardDetailId = image.ColorProcess.StandardDetailID;
                                break;
                            }
                        }
                    }

                    // Once an ID or device name is found, no further frames are scanned; otherwise
                    // the next frame is searched and its images are still collected.
                    if (printerPaperId != Guid.Empty)
                    {
                        break;
                    }
                    
                    if (!string.IsNullOrEmpty(expectedPrinterDevice))
                    {
                        break;
                    }
                }
            }

            // Returns success with the job untouched when no ticket names a target.
            if (printerPaperId == Guid.Empty && string.IsNullOrEmpty(expectedPrinterDevice))
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
            }

            #endregion

            string errorMessage = Localized.Resources.Properties.Resources.JobTicketXmlError;
            CP.Printer.PrinterBase printer = null;
            CP.Printer.IPrinterPaper printerPaper = null;

            #region get PrinterPaper

            // An expected device name takes precedence over the printer paper ID. In this branch a
            // missing printer or paper is an error, while in the ID branch a missing paper or
            // printer returns success and leaves the job unchanged.
            if (!string.IsNullOrEmpty(expectedPrinterDevice))
            {
                printer = _printerPool.GetPrinter(expectedPrinterDevice);

                if (printer == null)
                {
                    return CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(
                        string.Format(errorMessage, expectedPrinterDevice, _noInfo));
                }

                // The paper is taken from the printer's currently loaded media paper type, for
                // this printer type and instance.
                printerPaper = printer.PrinterPaperPool.GetPrinterInstancePaper(printer.Media.PaperType,
                    printer.PrinterTypeID,
                    printer.PrinterID);
                
                if (printerPaper == null)
                {
                    return CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(
                        string.Format(errorMessage, expectedPrinterDevice, _printerPaperInfo));
                }
            }
            else
            {
                printerPaper = _printerPool.GetPrinterPaper(printerPaperId);

                if (printerPaper == null)
                {
                    return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
                }

                printer = _printerPool.GetPrinter(printerPaper.PrinterID);

                if (printer == null)
                {
                    return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
                }
            }

            #endregion get PrinterPaper

            // Returns early when the job is already on the target printer, so no calibration or
            // spot colour work is redone.
            if (job.Printer == printerPaper.PrinterID)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
            }

            // The printer's loaded media must be the same paper type as the chosen printer paper.
            if (printerPaper.PaperTypeID != printer.Media.PaperType)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(
                    string.Format(errorMessage, expectedPrinterDevice ?? _noInfo, _mediaIDInfo));
            }

            // The calibration is built before the standard check because that check needs its
            // CaliContainerID.
            CPTypes.ColorProcessing.IColorProcessCalibration cali = GetCalibration(printerPaper, printer);

            // This check also has a side effect: when it succeeds with a standard, it rewrites the
            // colour process of every collected image.
            if (!IsStandardSupportedByCalibration(cali, standardDetailId, images))
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(
                    string.Format(errorMessage, expectedPrinterDevice ?? _noInfo, _stdCaliInfo));
            }

            //jti changes making basicJobInfo outdated
            Guid paperSizeId = job.PaperSizeID;

            // The order here is to assign the printer, run PrinterVisitor over the job, and then
            // set the calibration.
            job.Printer = printerPaper.PrinterID;

            var printerVisitor = new PrinterVisitor(_printerPool, _caliContainerPool, _printerTypePool, _inkPool, _paperPool);
            printerVisitor.Start(job);

            job.ColorProcess.SetCalibration(cali);

            // The paper size is changed through the job tree accessor only when it differs from
            // the printer's media size.
            if (paperSizeId != printer.Media.PaperSize)
            {
                //jti changes making basicJobInfo outdated
                Caching.Managers.JobTreeAccessorFactory.CreateJobTreeAccessor().ChangePaperSize(job, printer.Media.PaperSize, _pools, _defaults);
            }
            var jobSpotColorset = new JobSpotColorSetVisitor(_spotSetTool, _spotColorPool);
            // Any previous spot set items are dropped before JobSpotColorSetVisitor runs on the
            // job.
            job.SpotSetItems = new List<ISpotSetItem>();
            jobSpotColorset.Start(job);
            // UpdateSpotColorInfo uses the application base directory and the alternate
            // colourspace flag. SpotColorSets is set in the initializer, before Start is called.
            new UpdateSpotColorInfo(AppDomain.CurrentDomain.BaseDirectory,_pools, _printerCalibrationPool,
                _interop, _useAlternateColorspace){SpotColorSets = _spotColorCache}.Start(job);

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        #region private methods

        /// <summary>
        /// Returns true when no standard detail is given. Otherwise it resolves the detail's
        /// standard and asks that standard for details matching the calibration's container. If at
        /// least one exists, the first one is applied to every image and the result is true. With
        /// no match, or with an unknown standard, it returns false.
        /// </summary>
        private bool IsStandardSupportedByCalibration(CPTypes.ColorProcessing.IColorProcessCalibration cali, Guid standardDetailId, List<ImageDef> images)
        {
            bool isSupported = false;

            if (standardDetailId == Guid.Empty)
            {
                return true;
            }
            
            Guid standardId = Guid.Empty;
            _standardPool.GetStandardIDForStdDetail(standardDetailId, out standardId);

            if (standardId != Guid.Empty)
            {
                Standard std = _standardPool.GetStandard(standardId);
                if (std != null)
                {
                    StandardDetail[] details = std.GetDetailsForCaliContainer(cali.CaliContainerID,"");

                    // The loop only takes the first detail; the break after applying it ignores
                    // the rest.
                    foreach (StandardDetail detail in details)
                    {
                        isSupported = true;

                        foreach (ImageDef image in images)
                        {
                            // Forces the profile paths to update, so the images pick up the
                            // profiles of the detail valid for the new calibration.
                            image.ColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(_standardPool, detail.ID);
                        }
                        break;
                    }
                }
            }

            return isSupported;
        }

        /// <summary>
        /// Starts from the default, non-deactivated calibration for the paper type and printer,
        /// then overlays the printer's hardware and settings XML and the paper's advanced settings.
        /// </summary>
        private CPTypes.ColorProcessing.IColorProcessCalibration GetCalibration(CP.Printer.IPrinterPaper printerPaper, CP.Printer.PrinterBase printer)
        {
            CPTypes.ColorProcessing.IColorProcessCalibration cali = new CP.Proxy.ColorProcessCalibration();
            cali.SetDefaultCalibrationSystemNotDeactivated(_printerPool, _caliContainerPool,
                printerPaper.PaperTypeID, printerPaper.PrinterID);
            cali.Hardware = printer.GetHardwareXml();
            cali.Settings = printer.GetSettingsXml();
            cali.PrinterAdvanced = printerPaper.AdvancedSettingsXml;
            
            return cali;
        }
        #endregion private methods
        #endregion public methods
    }
    #endregion Visitor
}
