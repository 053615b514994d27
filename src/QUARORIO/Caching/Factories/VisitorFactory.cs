using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.Caching;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure;
using QUARORIO.CP;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Db;
using QUARORIO.Types;
using QUARORIO.Util.Interfaces;
using QUARORIO.CacheStructure.Image.Channel;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.Db.Utilities;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Workflow;
using IVisitor = QUARORIO.Caching.Interfaces.IVisitor;

namespace QUARORIO.Caching.Factories
{

    /// <summary>
    ///     Implementing Class factory for cache visitor 
    /// </summary>
    public class VisitorFactory
    {
        // Job stips faster as single instances of completion and creation operations
        private JobStripsCompletionVisitor _jobStripsCompletionVisitor;
        private JobStripsCreationVisitor _jobStripsCreationVisitor;
        /// <summary>
        /// Process-wide caches. Each one is built from the arguments of the first call that reaches
        /// it and is then reused for the rest of the process.
        /// </summary>
        private static SaveDefaultLayerJobVisitor _saveDefaultLayerJobVisitor;
        private static DefaultLayerJobCreationVisitor _defaultLayerJobCreationVisitor;
        private static LayerJobCreationVisitor _layerJobCreationVisitor;
        private static LayerJobRemovalVisitor _layerJobRemovalVisitor;
        private static LayerJobRelatedLayersVisitor _layerJobRelatedVisitor;
        private static CutJobCreationVisitor _cutJobCreationVisitor;
        private static OpenColorProfileCreationVisitor _openColorProfileCreationVisitor;
        private static PostProcessOpenColorPrintOrderVisitor _openColorPrintOrderVisitor;
        private static SkipOpenColorCallsVisitor _skipOpenColorCallsVisitor;
        /// <summary>
        /// Clears the static caches so a test can start again with fresh visitors built from its
        /// own pools. _skipOpenColorCallsVisitor and the per-instance job strip caches are left as
        /// they are.
        /// </summary>
        public static void ResetCacheToInitialState_ForTest()
        {
            _saveDefaultLayerJobVisitor = null;
            _defaultLayerJobCreationVisitor = null;
            _layerJobCreationVisitor = null;
            _layerJobRelatedVisitor = null;
            _layerJobRemovalVisitor = null;
            _cutJobCreationVisitor = null;
            _openColorProfileCreationVisitor = null;
            _openColorPrintOrderVisitor = null;
        }
        /// <summary>
        /// Get visitor for determination of internal and inside printer strips
        /// </summary>
        /// <param name="stripPool"></param>
        /// <param name="standardPool"></param>
        /// <param name="printer"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IFrame> GetPreferedSoftwareFilterVisitor(IStripPool stripPool, IStandardPool standardPool, QUARORIO.CP.Printer.PrinterBase printer)
        {
            return new InternalStripPreferedSoftwareFilterVisitor(stripPool, standardPool, printer);
        }

        /// <summary>
        /// Get visitor for moving images to left or right
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <param name="mode"></param>
        /// <param name="selectedFrames"></param>
        /// <returns></returns>
        public static IVisitor GetMoveLeftRightVisitor(IJob jobRoot, AlignmentMode mode, IList<IJobElement> selectedFrames)
        {
            return new LayoutMoveLeftRightVisitor(jobRoot, mode, selectedFrames);
        }

        /// <summary>
        /// Get visitor for automatically placing image layout on paper objects
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <param name="imagePlacement"></param>
        /// <param name="iPrinterPool"></param>
        /// <param name="iPaperPool"></param>
        /// <param name="defaultUnit"></param>
        /// <param name="unitList"></param>
        /// <param name="cuttingOptimization"></param>
        /// <param name="mode"></param>
        /// <param name="comparer"></param>
        /// <param name="operationInfo"></param>
        /// <returns></returns>
        public static IVisitor GetAutoplacementVisitor(IJob jobRoot, ImagePlacement imagePlacement, IPrinterPool iPrinterPool, IPaperPool iPaperPool, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, CuttingOptimization cuttingOptimization, AutoPlacementMode mode, IComparer<IJobElement> comparer, SetInfoDelegate operationInfo, bool useMeasurableArea)
        {
            return new LayoutAutoPlacementVisitor(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList, cuttingOptimization, mode, comparer, operationInfo, useMeasurableArea);
        }

        /// <summary>
        /// Get visitor for automatically placing image files as nest
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <param name="imagePlacement"></param>
        /// <param name="iPrinterPool"></param>
        /// <param name="iPaperPool"></param>
        /// <param name="defaultUnit"></param>
        /// <param name="unitList"></param>
        /// <param name="comparer"></param>
        /// <param name="orientationMode"></param>
        /// <param name="largeImage"></param>
        /// <param name="noVerticalTranslationAllowed"></param>
        /// <param name="percentageOfWidthFreeForUse"></param>
        /// <returns></returns>
        public static IVisitor GetNestingAutoplacementVisitor(IJob jobRoot, ImagePlacement imagePlacement, IPrinterPool iPrinterPool, IPaperPool iPaperPool, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, ImageOrientation orientationMode, LargeImage largeImage, IComparer<IJobElement> comparer, bool noVerticalTranslationAllowed, int percentageOfWidthFreeForUse, bool useMeasurableArea)
        {
            return new LayoutAutoPlacementVisitor(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList, orientationMode, largeImage, comparer, noVerticalTranslationAllowed, percentageOfWidthFreeForUse, useMeasurableArea);
        }

        /// <summary>
        /// Get visitor for placing a single image in the top left corner of the measurable media area
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <param name="imagePlacement"></param>
        /// <param name="iPrinterPool"></param>
        /// <param name="iPaperPool"></param>
        /// <param name="defaultUnit"></param>
        /// <param name="unitList"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IFrame> GetMeasurableAreaSingleImagePlacementVisitor(IJob jobRoot, ImagePlacement imagePlacement, IPrinterPool iPrinterPool, IPaperPool iPaperPool, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList)
        {
            return MeasurableAreaSingleImagePlacementVisitor.Create(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList);
        }

        /// <summary>
        /// Get visitor for applying software specific image add-ons
        /// </summary>
        /// <param name="standardPool"></param>
        /// <param name="stripPool"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IFrame> GetImageAddOnsVisitor(IStandardPool standardPool, IStripPool stripPool, IUnitPool units)
        {
            // Guid.Empty is passed as the fourth argument in place of a specific identifier.
            return ImageAddOnsVisitor.Create(standardPool, stripPool, units, Guid.Empty);
        }

        /// <summary>
        /// Get visitor to retrieve the xml strip information string
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <param name="mainPools"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJob> GetNewJobStripsCompletionVisitor(IJob jobRoot, IMainPools mainPools)
        {
            return new JobStripsCompletionVisitor(jobRoot, mainPools);
        }

        /// <summary>
        /// Get visitor to retrieve the xml strip information string (faster as new per call through local instance)
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <param name="mainPools"></param>
        /// <returns></returns>
        public IVisitorLauncher<IJob> GetJobStripsCompletionVisitor(IJob jobRoot, IMainPools mainPools)
        {
            // Cached per factory instance, not statically. Only the first call's jobRoot and
            // mainPools take effect; later calls get the same visitor bound to the first job. For
            // a visitor bound to a given job, use GetNewJobStripsCompletionVisitor.
            if (_jobStripsCompletionVisitor == null)
            {
                _jobStripsCompletionVisitor = new JobStripsCompletionVisitor(jobRoot, mainPools);
            }
            return _jobStripsCompletionVisitor;
        }

        /// <summary>
        /// Get visitor to create job strips from xml string
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <param name="mainPools"></param>
        /// <param name="sDefJobElementsXml"></param>
        /// <param name="defaultScaleType"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJob> GetNewJobStripsCreationVisitor(IJob jobRoot, IMainPools mainPools, string sDefJobElementsXml, ScaleOption defaultScaleType)
        {
            return new JobStripsCreationVisitor(jobRoot, mainPools, sDefJobElementsXml, defaultScaleType);
        }

        /// <summary>
        /// Get visitor to create job strips from xml string (faster as new per call through local instance)
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <param name="mainPools"></param>
        /// <param name="sDefJobElementsXml"></param>
        /// <param name="defaultScaleType"></param>
        /// <returns></returns>
        public IVisitorLauncher<IJob> GetJobStripsCreationVisitor(IJob jobRoot, IMainPools mainPools, string sDefJobElementsXml, ScaleOption defaultScaleType)
        {
                // Cached per factory instance. Only the first call's job, pools, XML and scale
                // option are used; later arguments are ignored. GetNewJobStripsCreationVisitor
                // builds a fresh visitor every time.
                if (_jobStripsCreationVisitor == null)
                {
                    _jobStripsCreationVisitor = new JobStripsCreationVisitor(jobRoot, mainPools, sDefJobElementsXml, defaultScaleType);
                }
                return _jobStripsCreationVisitor;
        }

        /// <summary>
        /// Get visitor to save default print layer jobs
        /// </summary>
        /// <param name="printerPool"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJobElement> GetSaveDefaultPrintLayerJobsVisitor(IPrinterPool printerPool, IProductInfo productInfo)
        {
            //if the REDDOT licence is disabled the job class structure must not be extended
            if (!productInfo.IsLicenseAvailable(Licenses.REDDOT))
            {
                return null;
            }

            // Cached statically. Only the first printerPool passed after the licence check is
            // used.
            if( _saveDefaultLayerJobVisitor == null )
            {
                _saveDefaultLayerJobVisitor = new SaveDefaultLayerJobVisitor(printerPool);
            }
            return _saveDefaultLayerJobVisitor;
        }

        /// <summary>
        /// Get visitor to create default pring layer jobs
        /// </summary>
        /// <param name="printerPool"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJobElement> GetDefaultPrintLayerJobsCreationVisitor(IPrinterPool printerPool, IProductInfo productInfo)
        {
            //if the REDDOT licence is disabled the job class structure must not be extended
            if (!productInfo.IsLicenseAvailable(Licenses.REDDOT))
            {
                return null;
            }

            // Cached statically. Only the first printerPool passed after the licence check is
            // used.
            if (_defaultLayerJobCreationVisitor == null)
            {
                _defaultLayerJobCreationVisitor = new DefaultLayerJobCreationVisitor(printerPool);
            }
            return _defaultLayerJobCreationVisitor;
        }

        /// <summary>
        /// Get visitor to process layer job specific related data relevant for different pools
        /// </summary>
        /// <param name="printerTypePool"></param>
        /// <param name="printerPool"></param>
        /// <param name="calicontainerPool"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJobElement> GetLayerJobRelatedVisitor(IPrinterTypePool printerTypePool, IPrinterPool printerPool, ICaliContainerPool calicontainerPool, IProductInfo productInfo)
        {
            //if the REDDOT licence is disabled the job class structure must not be extended
            if (!productInfo.IsLicenseAvailable(Licenses.REDDOT))
            {
                return null;
            }

            // Cached statically. Only the first set of pools passed after the licence check is
            // used.
            if(_layerJobRelatedVisitor == null)
            {
                _layerJobRelatedVisitor = new LayerJobRelatedLayersVisitor(printerPool, printerTypePool, calicontainerPool);
            }
            return _layerJobRelatedVisitor;
        }

        /// <summary>
        /// Get visitor to remove current layers from layer job
        /// </summary>
        /// <returns></returns>
        public static IVisitorLauncher<IJobElement> GetLayerJobRemovalVisitor(IProductInfo productInfo)
        {
            //if the REDDOT licence is disabled the job class structure must not be extended
            if (!productInfo.IsLicenseAvailable(Licenses.REDDOT))
            {
                return null;
            }

            // The visitor takes no pools, so one shared instance serves every caller.
            if (_layerJobRemovalVisitor == null)
            {
                _layerJobRemovalVisitor = new LayerJobRemovalVisitor();
            }
            return _layerJobRemovalVisitor;
        }

        /// <summary>
        /// Get visitor to create layer jobs
        /// </summary>
        /// <param name="printerTypePool"></param>
        /// <param name="printerPool"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJobElement> GetLayerJobCreationVisitor(IPrinterTypePool printerTypePool, IPrinterPool printerPool, IProductInfo productInfo)
        {
            //if the REDDOT licence is disabled the job class structure must not be extended
            if (!productInfo.IsLicenseAvailable(Licenses.REDDOT))
            {
                return null;
            }

            // Cached statically. Only the first pools passed after the licence check is used.
            if (_layerJobCreationVisitor == null)
            {
                _layerJobCreationVisitor = new LayerJobCreationVisitor(printerTypePool, printerPool);
            }
            return _layerJobCreationVisitor;
        }

        /// <summary>
        /// Get visitor to create cut jobs
        /// </summary>
        /// <param name="printerTypePool"></param>
        /// <param name="printerPool"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJobElement> GetCutJobCreationVisitor(IPrinterTypePool printerTypePool, IPrinterPool printerPool, IProductInfo productInfo)
        {
            //if the cutting licence is disabled the job class structure must not be extended
            if (!productInfo.IsLicenseAvailable(Licenses.RUBBERIZED_PRESS_CONTROL))
            {
                return null;
            }

            if (_cutJobCreationVisitor == null)
            {
                _cutJobCreationVisitor = new CutJobCreationVisitor(printerTypePool, printerPool);
            }

            // The cached instance is shared with GetCutJobModificationVisitor, so Usage is set on
            // every call; a visitor handed out earlier switches to Create here as well.
            _cutJobCreationVisitor.Usage = CutJobCreationVisitor.UseCase.Create;

            return _cutJobCreationVisitor;
        }

        /// <summary>
        /// Get visitor to modify cut jobs
        /// </summary>
        /// <param name="printerTypePool"></param>
        /// <param name="printerPool"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJobElement> GetCutJobModificationVisitor(IPrinterTypePool printerTypePool, IPrinterPool printerPool)
        {
            // Only the first call's pools are used; later calls get the instance built with those
            // pools, whatever pools they pass.
            if (_cutJobCreationVisitor == null)
            {
                _cutJobCreationVisitor = new CutJobCreationVisitor(printerTypePool, printerPool);
            }

            // Sets Usage to Modify on the same shared instance that GetCutJobCreationVisitor hands
            // out. Any holder of an earlier reference now runs in Modify mode. Unlike the creation
            // getter, this one checks no licence.
            _cutJobCreationVisitor.Usage = CutJobCreationVisitor.UseCase.Modify;

            return _cutJobCreationVisitor;
        }

        /// <summary>
        /// Get visitor to retrieve color informations for the current image
        /// </summary>
        /// <param name="iSystem"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IFrame> GetImageColorProcessVisitor(ICPSystem iSystem)
        {
            // Uses a default channel mapping. Use the overload below to supply one for a workflow.
            return new ImageColorProcessVisitor(iSystem.SystemDB, iSystem.Interop, iSystem.ProductInfo, ChannelMappingProvider.Create());
        }

        public static IVisitorLauncher<IFrame> GetImageColorProcessVisitor(ICPSystem iSystem, IChannelMappingProvider channelMapping)
        {
            return new ImageColorProcessVisitor(iSystem.SystemDB, iSystem.Interop, iSystem.ProductInfo, channelMapping);
        }

        /// <summary>
        /// Get visitor to set call the image color process visitor for the job
        /// but
        /// with preserving the application context during the call through UseCase
        /// </summary>
        /// <param name="iSystem"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJob> GetJobColorProcessVisitor(ICPSystem iSystem)
        {
            return new JobColorProcessVisitor(iSystem);
        }

        /// <summary>
        /// Get paper size visitor and write size informations to layer job
        /// </summary>
        /// <param name="printerPool"></param>
        /// <param name="paperPool"></param>
        /// <param name="printerTypePool"></param>
        /// <param name="unitPool"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJob> GetPaperSizeVisitor(IPrinterPool printerPool, IPaperPool paperPool, IPrinterTypePool printerTypePool, IUnitPool unitPool)
        {
            return new PaperSizeVisitor(printerPool, paperPool, printerTypePool, unitPool);    
        }

        /// <summary>
        /// Get printer visitor and write size informations to layer job
        /// </summary>
        /// <param name="iSystem"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJob> GetPrinterVisitor(ICPSystem iSystem)
        {
            return new PrinterVisitor(
                    iSystem.SystemPools.PrinterPool,
                    iSystem.SystemPools.CaliContainers,
                    iSystem.SystemPools.PrinterTypePool,
                    iSystem.SystemPools.InkPool,
                    iSystem.SystemPools.PaperPool
                );
        }

        /// <summary>
        /// Get visitor for making job preference from xml string
        /// </summary>
        /// <returns></returns>
        public static IVisitorLauncher<string, IJob> GetMakeJobFromXmlVisitor()
        {
            return new MakeJobFromXmlVisitor();
        }

        /// <summary>
        /// Get visitor for creating xml string from job preference
        /// </summary>
        /// <returns></returns>
        public static IVisitorLauncher<IJob, string> GetGetXmlFromJobVisitor()
        {
            return new GetXmlFromJobVisitor();
        }

        /// <summary>
        /// Get visitor for setting image layout placement related properties
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <param name="imagePlacement"></param>
        /// <param name="iPrinterPool"></param>
        /// <param name="iPaperPool"></param>
        /// <param name="defaultUnit"></param>
        /// <param name="unitList"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IFrame> GetLayoutPositionVisitor(IJob jobRoot, ImagePlacement imagePlacement, IPrinterPool iPrinterPool, IPaperPool iPaperPool, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList)
        {
            return new LayoutPositionVisitor(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList);
        }

        /// <summary>
        /// Get visitor for adding image layout placement related properties to a preferences data
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <param name="imagePlacement"></param>
        /// <param name="defaultUnit"></param>
        /// <param name="unitList"></param>
        /// <param name="printerPool"></param>
        /// <param name="paperPool"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IFrame> GetAddImageLayoutPositionVisitor(IJob jobRoot, ImagePlacement imagePlacement, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, IPrinterPool printerPool, IPaperPool paperPool)
        {
            return new AddImageLayoutPositionVisitor(jobRoot, imagePlacement, defaultUnit, unitList, printerPool, paperPool);
        }

        /// <summary>
        /// Get visitor for cleaning up backup params needed to restore changed image add on params because of temporary printer setting changes (e.g. image rotation)
        /// </summary>
        /// <returns></returns>
        public static IVisitorLauncher<IFrame> GetCleanUpBackupParamsVisitor()
        {
            return new CleanUpBackupParamsVisitor();
        }

        /// <summary>
        /// Get visitor to determine image channel type information for the current image
        /// </summary>
        /// <param name="system"></param>
        /// <param name="useCase"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IFrame> GetImageChannelVisitor(ICPSystem system, UseCase useCase)
        {
            return ImageChannelVisitor.Create(system.JobAccessor, system.Interop, useCase);
        }

        /// <summary>
        /// Uniquely get visitor to determine image channel type information for the current image.
        /// Can be used additionally to a tightly coupled ImageColorProcessVisitor
        /// </summary>
        /// <param name="system"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IFrame> GetImageChannelVisitor(ICPSystem system)
        {
            // Same as the overload above with UseCase.Unique.
            return ImageChannelVisitor.Create(system.JobAccessor, system.Interop, UseCase.Unique);
        }

        /// <summary>
        /// Get visitor to determine image ripping type information for the current image
        /// </summary>
        /// <param name="system"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IFrame> GetRipVisitor(ICPSystem system)
        {
            return RipVisitor.Create(system.SystemPools.ScreenSetPool);
        }

        public static IVisitorLauncher<IJobElement> GetRIPChannelsVisitor()
        {
            // A null database means no preview reset; GetRIPChannelsVisitorWithPreviewReset passes
            // one to enable it.
            return new RIPChannelsVisitor(null);
        }

        public static IVisitorLauncher<IJobElement> GetRIPChannelsVisitorWithPreviewReset(IDbCommon db)
        {
            return new RIPChannelsVisitor(db);
        }

        /// <summary>
        /// defaults is not used. The default length unit comes from the unit pool.
        /// </summary>
        public static IVisitorLauncher<IJob> GetJobAddOnLayoutPositionVisitor(IWorkflowPools pools, ICPSystemDefaults defaults)
        {
            var unitPool = pools.Units;
            return GetJobAddOnLayoutPositionVisitor(unitPool, pools.PaperPool, pools.PrinterPool, unitPool.DefaultLengthUnit);
        }

        /// <summary>
        /// defaultUnit is not passed to the visitor.
        /// </summary>
        public static IVisitorLauncher<IJob> GetJobAddOnLayoutPositionVisitor(IUnitPool unitPool, IPaperPool paperPool, IPrinterPool printerPool, LengthUnit defaultUnit)
        {
            return new JobAddOnLayoutPositionVisitor(unitPool, paperPool, printerPool);
        }

        public static IVisitorLauncher<IJob> GetCaliCheckJobAddOnLayoutPositionVisitor(IMainPools mainPools, IPrinterPaperPools printerPaperPools, IPrinterPool printerPool, LengthUnit defaultLengthUnit)
        {
            return new CaliCheckJobAddOnLayoutPositionVisitor(mainPools, printerPaperPools, printerPool, defaultLengthUnit);
        }

        /// <summary>
        /// Visitor for updating job strip information with new frames, frames can not be printed with this strip
        /// </summary>
        /// <param name="job"></param>
        /// <param name="mainPools"></param>
        /// <param name="unit"></param>
        /// <param name="interop"></param>
        /// <param name="pathTranslator"></param>
        /// <param name="changeLabel"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJob, bool> GetPrinterMeasurementDeviceChangeStripVisitor(IJob job, IMainPools mainPools, LengthUnit unit, IInterop interop, IPathTranslate pathTranslator, bool changeLabel = true)
        {
            //prerequisite settings for image add on visitor
            IVisitorLauncher<IFrame> imageAddonsVisitor = GetImageAddOnsVisitor(mainPools.StdPool, mainPools.StripPool, mainPools.Units);

            //prerequisite settings for size calculation visitor
            IVisitorLauncher<IJobElement> layoutSizeVisitor = GetLayoutSizeVisitor(unit, mainPools.Units.GetPoolDic(), interop, pathTranslator);
            
            //strip addon completition visitor
            IVisitorLauncher<IJob> jobstripsCompletionVisitor = GetNewJobStripsCompletionVisitor(job, mainPools);
            return new PrinterMeasurementDeviceChangeStripVisitor(mainPools, imageAddonsVisitor, layoutSizeVisitor, jobstripsCompletionVisitor);
        }

        /// <summary>
        /// Same assembly as GetPrinterMeasurementDeviceChangeStripVisitor, but it also binds the
        /// job and the measurement devices taken from the workflow.
        /// </summary>
        public static IVisitor GetPrinterMeasurementDeviceChangeStripVisitorFrame(IJob job, List<Guid> measDevicesFromWf, IMainPools mainPools, LengthUnit unit, IInterop interop, IPathTranslate pathTranslator)
        {
            //prerequisite settings for image add on visitor
            IVisitorLauncher<IFrame> imageAddonsVisitor = GetImageAddOnsVisitor(mainPools.StdPool, mainPools.StripPool, mainPools.Units);

            //prerequisite settings for size calculation visitor
            IVisitorLauncher<IJobElement> layoutSizeVisitor = GetLayoutSizeVisitor(unit, mainPools.Units.GetPoolDic(), interop, pathTranslator);

            //strip addon completition visitor
            IVisitorLauncher<IJob> jobstripsCompletionVisitor = GetNewJobStripsCompletionVisitor(job, mainPools);
            return new PrinterMeasurementDeviceChangeStripVisitor(job, measDevicesFromWf, mainPools, imageAddonsVisitor, layoutSizeVisitor, jobstripsCompletionVisitor);
        }

        /// <summary>
        /// Get visitor to set size information for the whole job via sum of frame size calculations
        /// </summary>
        /// <param name="defaultUnit"></param>
        /// <param name="unitList"></param>
        /// <param name="interop"></param>
        /// <param name="pathTranslator"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJobElement> GetLayoutSizeVisitor(LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, IInterop interop, IPathTranslate pathTranslator)
        {
            return new LayoutSizeVisitor(defaultUnit, unitList, interop, pathTranslator);
        }

        /// <summary>
        /// Get visitor for calculating
        /// absolute position of upper left image corner
        /// and
        /// the image file size
        /// inside the given paper size boundaries considering cutting and trim
        /// </summary>
        /// <param name="printableArea"></param>
        /// <param name="paperSizeSettings"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJob> GetJobSizeVisitor(RectangleF printableArea, PaperSizeSettings paperSizeSettings)
        {
            return new JobSizeVisitor(printableArea, paperSizeSettings);
        }

        /// <summary>
        /// Get visitor for getting the state, objects and data for images
        /// Calling this with the Addon Check might exchange the Image with a coresponding CMYK Image from the Mediaserver! 
        /// </summary>
        /// <param name="cpSystem"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJob> GetImageStateVisitor(ICPSystem cpSystem)
        {
            return new ImageStateVisitor(cpSystem);
        }
        public static IVisitorLauncher<IJob> GetImageStateVisitor(ICPSystem cpSystem, bool geometricalCheck, bool colorimetricalCheck)
        {
            return ImageStateVisitor.Create(cpSystem, geometricalCheck, colorimetricalCheck);
        }

        public static IVisitorLauncher<string, IFrame> GetMakeFrameFromXmlVisitor()
        {
            return new MakeFrameFromXmlVisitor();
        }

        public static IVisitorLauncher<IFrame, string> GetGetXmlFromFrameVisitor(Guid jobID)
        {
            return new GetXmlFromFrameVisitor(jobID);
        }

        public static IVisitorLauncher<IJobElement> GetDotProofEnablerVisitor(ICPSystem iSystem)
        {
            return new DotProofEnabler(iSystem.ProductInfo, iSystem.SystemPools.PrinterTypePool, iSystem.SystemPools.PrinterPool);
        }

        public static IVisitorLauncher<IJobElement> GetDotProofEnablerVisitor(IProductInfo productInfo, IPrinterTypePool printerTypePool, IPrinterPool printerPool)
        {
            return new DotProofEnabler(productInfo, printerTypePool, printerPool);
        }

        public static IVisitorLauncher<IJobElement> GetDotProofEnablerVisitor(IProductInfo productInfo, IPrinterTypePool printerTypePool, IPrinterPool printerPool, IWorkflowCache workflowCache)
        {
            return new DotProofEnabler(productInfo, printerTypePool, printerPool, workflowCache);
        }

        public static IVisitorLauncher<IJobElement> GetWorkflowToJobPropertiesMappingVisitor(IWorkflow workflow, IStripPool stripPool)
        {
            return WorkflowToJobPropertiesMappingVisitor.Create(workflow, stripPool);
        }

        public static IVisitorLauncher<IJobElement> GetStandardAPIToFrameMappingVisitor(IJob job, IWorkflow workflow, IWorkflowSystem workflowEnv, IInterop interop)
        {
            return StandardAPIToFrameMappingVisitor.Create(job, workflow, workflowEnv, interop);
        }

        public static IVisitorLauncher<IJobElement> GetWorkflowToJobDescreeningMappingVisitor(IWorkflowCache workflowCache, ScreenSizeUnit screenUnit)
        {
            return WorkflowToJobDescreeningMappingVisitor.Create(workflowCache, screenUnit);
        }

        /// <summary>
        /// lengthUnit is not passed to the visitor.
        /// </summary>
        public static IVisitorLauncher<IJobElement> GetCompletedWorkflowJobProcessIdentifierVisitor(IPaperPool paperPool, IPrinterPool printerPool, LengthUnit lengthUnit, IUnitPool units, IInterop interop, IPathTranslate pathTranslator)
        {
            return new CompletedWorkflowProcessDefinitionVisitor(paperPool, printerPool, units, interop, pathTranslator);
        }

        public static IVisitorLauncher<IJobElement> GetCompletedWorkflowJobPrinterPaperVisitor(IWorkflowSystem pools, ICPSystemDefaults defaults, ISpotSetTool spotSetTool, IPrinterCalibrationPool printerCalibrationPool, IProductInfo productInfo, IInterop interop, ISpotColorCache spotColorCache, IDbInfoCache dbInfoCache)
        {
            return CompletedWorkflowJobPrinterPaperVisitor.Create(pools, defaults, spotSetTool, printerCalibrationPool, productInfo, interop, spotColorCache, dbInfoCache);
        }

        public static IVisitorLauncher<IJobElement> GetCompletedWorkflowJobColorProcessVisitor(IWorkflowCache workflowCache, IStandardPool standardPool, IInterop interop, IStripPool stripPool, IUnitPool units, IPaperPool paperPool, IPrinterPool printerPool, IMeasurementDevicePool devPool, IProductInfo productInfo, IPathTranslate pathTranslator, IDbCommon db)
        {
            return CompletedWorkflowJobColorProcessVisitor.Create(workflowCache, standardPool, interop, stripPool, units, paperPool, printerPool, devPool, productInfo, pathTranslator, db);
        }

        /// <summary>
        /// job is passed by ref, so the visitor's Create may replace the caller's job reference.
        /// </summary>
        public static IVisitorLauncher<IJobElement> GetCompletedWorkflowJobRipCompletitionVisitor(IWorkflowCache workflowCache, ref IJob job)
        {
            return CompletedWorkflowJobRipCompletitionVisitor.Create(workflowCache, ref job);
        }

        public static IVisitorLauncher<IJobElement> GetCompletedWorkflowJobWorkflowToImageBackgroundMappingVisitor(IWorkflowCache workflowCache)
        {
            return WorkflowToImageBackgroundMappingVisitor.Create(workflowCache);
        }

        /// <summary>
        /// Builds the visitors that run over the job tree after it has been built, in list order.
        /// RIP channels and preview reset run first, then dot proof, image preprocessing, the cut
        /// job (only when the cutting licence is present), the white channel context, and the print
        /// order last.
        /// </summary>
        public static IList<IVisitorLauncher<IJobElement>> GetJobTreePostprocessingVisitors(ICPSystem iSystem)
        {
            List<IVisitorLauncher<IJobElement>> postProcessVisitors = new List<IVisitorLauncher<IJobElement>>();
            // SystemCreatorNewDB fills in db and dbGui through ref. Only db is handed on, to the
            // RIP channel visitor for the preview reset.
            IDbCommon db = null; IDbGUI dbGui = null;
            iSystem.SystemCreatorNewDB(ref dbGui, ref db);
            postProcessVisitors.Add(GetRIPChannelsVisitorWithPreviewReset(db));
            postProcessVisitors.Add(new DotProofEnabler(iSystem.ProductInfo, iSystem.SystemPools.PrinterTypePool, iSystem.SystemPools.PrinterPool));
            postProcessVisitors.Add(new SetImagePreProcessVisitor(iSystem));
            
            // The shared cut job visitor is switched to Create here, even if it was last used for
            // modification.
            var cutJobCreationVisitor = GetCutJobCreationVisitor(iSystem.SystemPools.PrinterTypePool, iSystem.SystemPools.PrinterPool, iSystem.ProductInfo);
            if (cutJobCreationVisitor != null)
            {
                postProcessVisitors.Add(cutJobCreationVisitor);
            }

            var whiteImageChannelContextVisitor = GetWhiteImageChannelContextVisitor();
            if (whiteImageChannelContextVisitor != null)
            {
                postProcessVisitors.Add(whiteImageChannelContextVisitor);
            }

            // Added last so the print order is worked out after every earlier step has changed the
            // tree.
            postProcessVisitors.Add(new PostProcessPrintOrderVisitor(iSystem.Interop, iSystem.SystemDB.Entities));

            return postProcessVisitors;
        }

        /// <summary>
        /// Direct print runs only the RIP channel and image preprocessing steps. There is no dot
        /// proof, cut job, white channel or print order step here.
        /// </summary>
        public static IList<IVisitorLauncher<IJobElement>> GetJobTreePostprocessingVisitorsForDirectPrint(ICPSystem iSystem)
        {
            List<IVisitorLauncher<IJobElement>> postProcessVisitors = new List<IVisitorLauncher<IJobElement>>();
            IDbCommon db = null; IDbGUI dbGui = null;
            iSystem.SystemCreatorNewDB(ref dbGui, ref db);
            postProcessVisitors.Add(GetRIPChannelsVisitorWithPreviewReset(db));
            postProcessVisitors.Add(new SetImagePreProcessVisitor(iSystem));
            return postProcessVisitors;
        }

        /// <summary>
        /// Needed for compatibility reason for prepare print order used for GAP/GAPE imposition
        /// </summary>
        /// <param name="iSystem"></param>
        /// <returns></returns>
        public static IList<IVisitorLauncher<IJobElement>> GetFrameTreePostprocessingVisitors(ICPSystem iSystem)
        {
            return new List<IVisitorLauncher<IJobElement>>
            {
                new SetImagePreProcessVisitor(iSystem),
                new PostProcessPrintOrderVisitor(iSystem.Interop, iSystem.SystemDB.Entities)
            };
        }

        internal static IVisitorLauncher<IJobElement> GetUpdateSpotColorInfoVisitor(ICPSystem iSystem, IJobElement rootElement)
        {
            string instPath = iSystem.SystemDB.GetInstalationPath();
            IDb3Connector db3Connector = iSystem.SystemPools.SpotDb3Connector;
            // The helper returns the interface type, so the result is cast back to
            // UpdateSpotColorInfo to set RootElement. With the as cast, result is null if the type
            // ever differs. No ImageFileGroupContainer is set on this path.
            var result = GetUpdateSpotColorInfoVisitor(instPath, db3Connector, iSystem.SpotSetTool, iSystem.SystemPools.PrinterCalibrationPool, iSystem.SystemPools.CaliContainers, iSystem.SystemPools.PrinterTypePool, iSystem.SystemPools.PrinterPool, iSystem.SystemPools.InkPool, iSystem.ProductInfo, iSystem.Interop, iSystem.SystemPools.StripPool, iSystem.SystemDB.DBCommon, ChannelMappingProvider.Create(), iSystem.DefaultViewSettings.DefaultSpotColorSettingsFromPDf) as UpdateSpotColorInfo;
            result.RootElement = rootElement; 
            return result;
        }

        public static IVisitorLauncher<IJobElement> GetUpdateSpotColorInfoVisitor(ICPSystem iSystem, IChannelMappingProvider channelMapping)
        {
            // The cast to ImageFileGroupContainer picks the private overload that takes a
            // container, rather than the one that takes spot set items.
            return GetUpdateSpotColorInfoVisitor(iSystem, (ImageFileGroupContainer) null, channelMapping);
        }

        public static IVisitorLauncher<IJobElement> GetUpdateSpotColorInfoVisitor(ICPSystem iSystem)
        {
            return GetUpdateSpotColorInfoVisitor(iSystem, ChannelMappingProvider.Create());
        }

        public static IChannelMappingProvider CreateChannelMappingProvider(IDbCommon db, IWorkflow wf, ProcessDefinition pd)
        {
            return ChannelMappingProvider.Create(db, wf, pd);
        }

        public static IVisitorLauncher<IJobElement> GetUpdateSpotColorInfoVisitor(ICPSystem iSystem, IChannelMappingProvider channelMapping, IEnumerable<ISpotSetItem> spotSetItems)
        {
            string instPath = iSystem.SystemDB.GetInstalationPath();
            IDb3Connector db3Connector = iSystem.SystemPools.SpotDb3Connector;
            var result = GetUpdateSpotColorInfoVisitor(instPath, db3Connector, iSystem.SpotSetTool, iSystem.SystemPools.PrinterCalibrationPool, iSystem.SystemPools.CaliContainers, iSystem.SystemPools.PrinterTypePool, iSystem.SystemPools.PrinterPool, iSystem.SystemPools.InkPool, iSystem.ProductInfo, iSystem.Interop, iSystem.SystemPools.StripPool, iSystem.SystemDB.DBCommon, channelMapping, spotSetItems, iSystem.DefaultViewSettings.DefaultSpotColorSettingsFromPDf) as UpdateSpotColorInfo;
            // Spot set items are passed in directly, so the image file group container is set to
            // null explicitly.
            result.ImageFileGroupContainer = null;
            return result;
        }

        internal static IVisitorLauncher<IJobElement> GetUpdateSpotColorInfoVisitor(ICPSystem iSystem, ImageFileGroupContainer imageFileGroupContainer)
        {
            return GetUpdateSpotColorInfoVisitor(iSystem, imageFileGroupContainer, ChannelMappingProvider.Create());
        }

        private static IVisitorLauncher<IJobElement> GetUpdateSpotColorInfoVisitor(ICPSystem iSystem, ImageFileGroupContainer imageFileGroupContainer, IChannelMappingProvider channelMapping)
        {
            string instPath = iSystem.SystemDB.GetInstalationPath();
            IDb3Connector db3Connector = iSystem.SystemPools.SpotDb3Connector;
            var result = GetUpdateSpotColorInfoVisitor(instPath, db3Connector, iSystem.SpotSetTool, iSystem.SystemPools.PrinterCalibrationPool, iSystem.SystemPools.CaliContainers, iSystem.SystemPools.PrinterTypePool, iSystem.SystemPools.PrinterPool, iSystem.SystemPools.InkPool, iSystem.ProductInfo, iSystem.Interop, iSystem.SystemPools.StripPool, iSystem.SystemDB.DBCommon, channelMapping, iSystem.DefaultViewSettings.DefaultSpotColorSettingsFromPDf) as UpdateSpotColorInfo;
            // Set after construction because the constructor used here has no parameter for the
            // container.
            result.ImageFileGroupContainer = imageFileGroupContainer;
            return result;
        }

        private static IVisitorLauncher<IJobElement> GetUpdateSpotColorInfoVisitor(string instPath, IDb3Connector db3Connector, ISpotSetTool spotSetTool, IPrinterCalibrationPool printerCalibrationPool, ICaliContainerPool caliContainerPool, IPrinterTypePool printerTypePool, IPrinterPool printerPool, IInkPool inkPool, IProductInfo productInfo, IInterop interop, IStripPool stripPool, IDbCommon db, IChannelMappingProvider channelMapping, bool useAlternateColorspace)
        {
            return new UpdateSpotColorInfo(instPath, db3Connector, spotSetTool, printerCalibrationPool, caliContainerPool, printerTypePool, printerPool, inkPool, productInfo, interop, stripPool, db, channelMapping, useAlternateColorspace);
        }

        public static IVisitorLauncher<IJobElement> GetUpdateSpotColorInfoVisitor(string instPath, IDb3Connector db3Connector, ISpotSetTool spotSetTool, IPrinterCalibrationPool printerCalibrationPool, ICaliContainerPool caliContainerPool, IPrinterTypePool printerTypePool, IPrinterPool printerPool, IInkPool inkPool, IProductInfo productInfo, IInterop interop, IStripPool stripPool, IDbCommon db, IChannelMappingProvider channelMapping, IEnumerable<ISpotSetItem> spotSetItems, bool useAlternateColorspace)
        {
            return new UpdateSpotColorInfo(instPath, db3Connector, spotSetTool, printerCalibrationPool, caliContainerPool, printerTypePool, printerPool, inkPool, productInfo, interop, stripPool, db, channelMapping, spotSetItems, useAlternateColorspace);
        }

        /// <summary>
        /// Constructor for unit testing
        /// </summary>
        /// <param name="instPath"></param>
        /// <param name="db3Connector"></param>
        /// <param name="spotSetTool"></param>
        /// <param name="spotColorSets"></param>
        /// <param name="printerCalibrationPool"></param>
        /// <param name="caliContainerPool"></param>
        /// <param name="printerTypePool"></param>
        /// <param name="printerPool"></param>
        /// <param name="inkPool"></param>
        /// <param name="productInfo"></param>
        /// <param name="interop"></param>
        /// <param name="stripPool"></param>
        /// <param name="db"></param>
        /// <param name="channelMapping"></param>
        /// <param name="useAlternateColorspace"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJobElement> GetUpdateSpotColorInfoVisitor(string instPath, IDb3Connector db3Connector, ISpotSetTool spotSetTool, ISpotColorCache spotColorSets, IPrinterCalibrationPool printerCalibrationPool, ICaliContainerPool caliContainerPool, IPrinterTypePool printerTypePool, IPrinterPool printerPool, IInkPool inkPool, IProductInfo productInfo, IInterop interop, IStripPool stripPool, IDbCommon db, IChannelMappingProvider channelMapping, bool useAlternateColorspace)
        {
            // The spot colour cache is injected after construction in place of the one the visitor
            // would otherwise use.
            return new UpdateSpotColorInfo(instPath, db3Connector, spotSetTool, printerCalibrationPool, caliContainerPool, printerTypePool, printerPool, inkPool, productInfo, interop, stripPool, db, channelMapping, useAlternateColorspace)
            {
                SpotColorSets = spotColorSets
            };
        }

        /// <summary>
        ///  Constructor for unit testing
        /// </summary>
        /// <param name="instPath"></param>
        /// <param name="db3Connector"></param>
        /// <param name="spotSetTool"></param>
        /// <param name="noJob"></param>
        /// <param name="alternativeSpotSets"></param>
        /// <param name="printerCalibrationPool"></param>
        /// <param name="caliContainerPool"></param>
        /// <param name="productInfo"></param>
        /// <param name="interop"></param>
        /// <param name="stripPool"></param>
        /// <param name="db"></param>
        /// <param name="channelMapping"></param>
        /// <param name="alternateColorspace"></param>
        /// <returns></returns>
        public static IVisitorLauncher<IJobElement> GetUpdateSpotColorInfoVisitor(string instPath, IDb3Connector db3Connector, ISpotSetTool spotSetTool, bool noJob, List<IEnumerable<ISpotSetItem>> alternativeSpotSets, IPrinterCalibrationPool printerCalibrationPool, ICaliContainerPool caliContainerPool, IProductInfo productInfo, IInterop interop, IStripPool stripPool, IDbCommon db, IChannelMappingProvider channelMapping, bool alternateColorspace)
        {
            // Without an installation path, a spot database connector or a spot set tool, no
            // visitor can be built and null is returned.
            if (string.IsNullOrEmpty(instPath)
                || db3Connector == null
                || spotSetTool == null)
            {
                return null;
            }

            // Only the no-job case is supported. With noJob false, the result is always null.
            if (noJob)
            {
                var noJobUpdateSpotVisitor = new UpdateSpotColorInfoForNewFrames(instPath, db3Connector, spotSetTool, alternativeSpotSets, printerCalibrationPool, caliContainerPool, productInfo, interop, stripPool, db, channelMapping, alternateColorspace);
                
                // The visitor is returned only if Init succeeds. On failure it is dropped and the
                // caller gets null.
                if (noJobUpdateSpotVisitor.Init().Succeeded)
                {
                    return noJobUpdateSpotVisitor;
                }
            }

            return null;
        }

        public static IVisitorLauncher<IJobElement> GetJobSpotColorSetVisitor(ISpotSetTool spotSetTool, ISpotColorPool spotColorPool)
        {
            return new JobSpotColorSetVisitor(spotSetTool, spotColorPool);
        }

        public static IVisitorLauncher<IJobElement> GetUnitVisitor(ScreenSizeUnit screenUnit, LengthUnit unit, Dictionary<LengthUnit, Guid> unitList)
        {
            return new UnitVisitor(screenUnit, unit, unitList);
        }

        #region WhiteImageChannelVisitor

        public static IVisitorLauncher<IJobElement> GetWhiteImageChannelContextVisitor()
        {
            return new WhiteImageChannelContextVisitor();
        }

        public static IVisitorLauncher<IJobElement> GetWhiteImageChannelContextVisitor(IJob jobPreference)
        {
            // The job preference is passed as an extra element alongside the visited tree.
            return new WhiteImageChannelContextVisitor()
            {
                AdditionalJobElement = jobPreference
            };
        }

        #endregion WhiteImageChannelVisitor

        #region OpenColorVisitors
        public static IVisitorLauncher<IJobElement> GetOpenColorProfileCreationVisitor(ICPSystem cpSystem)
        {
            // Cached statically. Only the first cpSystem's standard pool and open colour service
            // are used.
            if (_openColorProfileCreationVisitor == null)
            {
                _openColorProfileCreationVisitor = new OpenColorProfileCreationVisitor(cpSystem.SystemPools.StdPool, cpSystem.OpenColorService);
            }
            return _openColorProfileCreationVisitor;
        }

        public static IVisitorLauncher<IJobElement> GetOpenColorPrintOrderVisitor(ICPSystem cpSystem)
        {
            // cpSystem is not used. The visitor takes no arguments and one shared instance is
            // returned.
            if (_openColorPrintOrderVisitor == null)
            {
                _openColorPrintOrderVisitor = new PostProcessOpenColorPrintOrderVisitor();
            }
            return _openColorPrintOrderVisitor;
        }

        public static IVisitorLauncher<IJob> GetSkipOpenColorCallsVisitor(ICPSystem cpSystem)
        {
            // Cached statically and bound to the first cpSystem passed in.
            // ResetCacheToInitialState_ForTest does not clear this cache.
            if (_skipOpenColorCallsVisitor == null)
            {
                _skipOpenColorCallsVisitor = new SkipOpenColorCallsVisitor(cpSystem);
            }
            return _skipOpenColorCallsVisitor;
        }
        #endregion OpenColorVisitors
        public static IVisitorLauncher<IJobElement> GetWorkflowJobSpotColorExchangeForImpositionProoferVisitor()
        {
            return new WorkflowJobSpotColorExchangeForImpositionProoferVisitor();
        }
    }
}
