/*
 * Wraps the internal spot color update visitor in a public facade and adds frame and strip
 * handling on top of UpdateSpotColorInfoBase. UpdateSpotColorInfoPublic builds one internal
 * UpdateSpotColorInfo with a new channel mapping provider, then forwards its three list properties
 * and VisitImage to it. The internal constructors chain down to the base, and the interop and
 * strip pool are also kept for the visit methods. VisitFrame builds an image file group container
 * from the first frame and the database file settings, derives additional image info, updates the
 * frame's color definition and then its children. While a frame is in progress, _currentFrame lets
 * VisitStrip complete spot strips against it. Both the frame and the per-image spot db are cleared
 * once the children are done.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Image.Channel;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    /// <summary>
    /// Public entry point that owns exactly one internal UpdateSpotColorInfo, created in the
    /// constructor. Every member forwards to it, so the internal class can stay internal.
    /// </summary>
    public class UpdateSpotColorInfoPublic
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced. The properties and VisitImage all
        /// work on the same internal state.
        /// </summary>
        private UpdateSpotColorInfo _updateSpotColorInfoInternal = null;

        /// <param name="interop">This Interop will be used for every new JobElement. 
        /// The Interop must fullfill the requirement documented in the IHasInterop interface.
        /// </param>
        /// <param name="useAlternateColorspace">Default false, Used for distillers.</param>
        public UpdateSpotColorInfoPublic(string installationPath,
                                         QUARORIO.CPTypes.System.IDb3Connector spotColorPool,
                                         QUARORIO.CP.SpotColors.ISpotSetTool spotSetTool,
                                         QUARORIO.CPTypes.System.IPrinterCalibrationPool printerCalibrationPool,
                                         QUARORIO.CPTypes.System.ICaliContainerPool caliContainerPool,
                                         QUARORIO.CPTypes.System.IPrinterTypePool printerTypePool,
                                         QUARORIO.CPTypes.System.IPrinterPool printerPool,
                                         QUARORIO.CPTypes.Layers.IInkPool inkPool,
                                         QUARORIO.CPTypes.ProductInfo.IProductInfo productInfo,
                                         QUARORIO.CPInterop.IInterop interop,
                                         QUARORIO.CPTypes.System.IStripPool stripPool,
                                         QUARORIO.Db.IDbCommon db,
                                         bool useAlternateColorspace)
        {
            // The public constructor takes no mapping provider, so a new one comes from
            // ChannelMappingProvider.Create(). The chained internal constructor passes null spot
            // set items to the base, so spot set items reach it only through the SpotSetItems
            // property.
            _updateSpotColorInfoInternal = new UpdateSpotColorInfo(installationPath,
                                                                   spotColorPool,
                                                                   spotSetTool,
                                                                   printerCalibrationPool,
                                                                   caliContainerPool,
                                                                   printerTypePool,
                                                                   printerPool,
                                                                   inkPool,
                                                                   productInfo,
                                                                   interop,
                                                                   stripPool,
                                                                   db,
                                                                   ChannelMappingProvider.Create(),
                                                                   useAlternateColorspace);
        }

        /// <summary>
        /// Reads and writes go straight to the property of the same name on the internal instance,
        /// so a value set here is what the internal visitor sees.
        /// </summary>
        public List<String> IgnoreThisColorNames
        {
            get { return _updateSpotColorInfoInternal.IgnoreThisColorNames; } 
            set { _updateSpotColorInfoInternal.IgnoreThisColorNames = value; }
        }

        /// <summary>
        /// Same forwarding as IgnoreThisColorNames. Setting this after construction is the only way
        /// the public facade supplies spot set items.
        /// </summary>
        public IEnumerable<QUARORIO.CP.SpotColors.ISpotSetItem> SpotSetItems
        {
            get { return _updateSpotColorInfoInternal.SpotSetItems; } 
            set { _updateSpotColorInfoInternal.SpotSetItems = value; }
        }

        /// <summary>
        /// Forwarded like the other properties. After a visit, callers read the spot names that
        /// were not found from here.
        /// </summary>
        public List<String> NotFoundSpotNames
        {
            get { return _updateSpotColorInfoInternal.NotFoundSpotNames; }
            set { _updateSpotColorInfoInternal.NotFoundSpotNames = value; }
        }

        /// <summary>
        /// Runs the internal visitor on one image and returns its result unchanged; no frame is
        /// involved, so _currentFrame stays as it was.
        /// </summary>
        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            return _updateSpotColorInfoInternal.VisitImage(image);
        }

    }
    /// <summary>
    /// Adds VisitFrame and VisitStrip to the base update logic, using the stored interop to build
    /// the image file group container and the strip pool to complete spot strips.
    /// </summary>
    internal class UpdateSpotColorInfo : UpdateSpotColorInfoBase
    {
        /// <summary>
        /// Also passed to the base. This copy serves ImageAddOnHelper in VisitStrip.
        /// </summary>
        private QUARORIO.CPTypes.System.IStripPool _stripPool = null;
        /// <summary>
        /// Only used when creating the ImageFileGroupContainer in VisitFrame.
        /// </summary>
        private QUARORIO.CPInterop.IInterop _interop = null;
        /// <summary>
        /// Set at the start of VisitFrame and reset to null after its children. A strip visited
        /// outside a frame therefore hands null to ImageAddOnHelper.
        /// </summary>
        private IFrame _currentFrame = null;

        /// <summary>
        /// Convenience constructor that unpacks the spot db connector, spot set tool, pools,
        /// product info and database from a workflow system. Like the public facade, it adds a
        /// newly created channel mapping provider.
        /// </summary>
        public UpdateSpotColorInfo(string installationPath,
                                   QUARORIO.Caching.Interfaces.IWorkflowSystem system,
                                   QUARORIO.CPTypes.System.IPrinterCalibrationPool printerCalibrationPool,
                                   QUARORIO.CPInterop.IInterop interop,
                                   bool useAlternateColorspace) :
            this(installationPath,
                 system.WorkflowPools.SpotDb3Connector,
                 system.SpotSetTool,
                 printerCalibrationPool,
                 system.WorkflowPools.CaliContainers,
                 system.WorkflowPools.PrinterTypePool,
                 system.WorkflowPools.PrinterPool,
                 system.WorkflowPools.InkPool,
                 system.ProductInfo,
                 interop,
                 system.WorkflowPools.StripPool,
                 system.SystemDB.DBCommon,
                 ChannelMappingProvider.Create(),
                 useAlternateColorspace)
        {
        }


        /// <overloads>
        /// Constructor
        /// </overloads>
        /// <summary>
        /// This Constructor needs a lot of the objects of the QUARORIO.Caching.JobElem.MainJob, because the system is concentrated on
        /// system.Db3Connector, system.GetPrinterCalibrationPool and so on
        /// </summary>
        /// <param name="spotColorPool">Pool for getting the spotcolor definition by the spotcolor name</param>
        /// <param name="spotSetTool"></param>
        /// <param name="printerCalibrationPool"></param>
        /// <param name="caliContainerPool"></param>
        /// <param name="printerTypePool"></param>
        /// <param name="printerPool"></param>
        /// <param name="inkPool"></param>
        /// <param name="productInfo"></param>
        /// <param name="interop">This Interop will be used for every new JobElement. 
        /// The Interop must fullfill the requirement documented in the IHasInterop interface.
        /// </param>
        /// <param name="channelMapping"></param>
        /// <param name="useAlternateColorspace">Default false, Used for distillers.</param>
        public UpdateSpotColorInfo(string installationPath,
                                    QUARORIO.CPTypes.System.IDb3Connector spotColorPool,
                                    QUARORIO.CP.SpotColors.ISpotSetTool spotSetTool,
                                    QUARORIO.CPTypes.System.IPrinterCalibrationPool printerCalibrationPool,
                                    QUARORIO.CPTypes.System.ICaliContainerPool caliContainerPool,
                                    QUARORIO.CPTypes.System.IPrinterTypePool printerTypePool,
                                    QUARORIO.CPTypes.System.IPrinterPool printerPool,
                                    QUARORIO.CPTypes.Layers.IInkPool inkPool,
                                    QUARORIO.CPTypes.ProductInfo.IProductInfo productInfo,
                                    QUARORIO.CPInterop.IInterop interop,
                                    QUARORIO.CPTypes.System.IStripPool stripPool,
                                    QUARORIO.Db.IDbCommon db,
                                    IChannelMappingProvider channelMapping,
                                    bool useAlternateColorspace) :
            this(installationPath,
                 spotColorPool,
                 spotSetTool,
                 printerCalibrationPool,
                 caliContainerPool,
                 printerTypePool,
                 printerPool,
                 inkPool,
                 productInfo,
                 interop,
                 stripPool,
                 db,
                 channelMapping,
                 null,
                 useAlternateColorspace)
        {
        }

        /// <summary>
        /// Every other constructor ends here. All arguments except interop go to the base, and
        /// interop and strip pool are additionally stored for VisitFrame and VisitStrip.
        /// </summary>
        public UpdateSpotColorInfo(string installationPath,
                                    QUARORIO.CPTypes.System.IDb3Connector spotColorPool,
                                    QUARORIO.CP.SpotColors.ISpotSetTool spotSetTool,
                                    QUARORIO.CPTypes.System.IPrinterCalibrationPool printerCalibrationPool,
                                    QUARORIO.CPTypes.System.ICaliContainerPool caliContainerPool,
                                    QUARORIO.CPTypes.System.IPrinterTypePool printerTypePool,
                                    QUARORIO.CPTypes.System.IPrinterPool printerPool,
                                    QUARORIO.CPTypes.Layers.IInkPool inkPool,
                                    QUARORIO.CPTypes.ProductInfo.IProductInfo productInfo,
                                    QUARORIO.CPInterop.IInterop interop,
                                    QUARORIO.CPTypes.System.IStripPool stripPool,
                                    QUARORIO.Db.IDbCommon db,
                                    IChannelMappingProvider channelMapping,
                                    IEnumerable<QUARORIO.CP.SpotColors.ISpotSetItem> spotSetItems,
                                    bool useAlternateColorspace) :
            base(installationPath,
                 spotColorPool,
                 spotSetTool,
                 printerCalibrationPool,
                 caliContainerPool,
                 printerTypePool,
                 printerPool,
                 inkPool,
                 productInfo,
                 stripPool,
                 db,
                 channelMapping,
                 spotSetItems,
                 useAlternateColorspace)
        {
            _interop = interop;
            _stripPool = stripPool;
        }

        /// <summary>
        /// Order matters: the container and additional info are prepared first, the frame's color
        /// definition is updated, children are visited with the frame current, and then per-frame
        /// state is cleared.
        /// </summary>
        public override QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitFrame(Frame frame)
        {
            this.Trace(global::BasicTools.Logging.TraceLevels.Verbose, "VisitFrame");
            _currentFrame = frame;

            global::QUARORIO.CacheStructure.Controllers.Helper.ImageInfoAdditional imageInfoAdditional = null;

            // Built only while the property is still null, so the first frame that yields a
            // container fixes it. Later frames reuse that container and only derive their own
            // additional info from it.
            if (ImageFileGroupContainer == null)
            {
                var dbFileSettings = _db.GetDbFileSettings();
                ImageFileGroupContainer = global::QUARORIO.CacheStructure.Controllers.Helper.ImageFileGroupContainer.CreateFromFrame(frame, dbFileSettings, _interop);
            }
            // Checked again because creation may still leave the property null. In that case
            // imageInfoAdditional stays null and the frame is updated without it.
            if (ImageFileGroupContainer != null)
            {
                imageInfoAdditional = ImageFileGroupContainer.BuildImageInfoAdditional(frame);
            }

            // A failed frame update returns at once. The children are not visited and the two
            // reset steps below do not run.
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = this.UpdateColorDefinition(frame, null, false, imageInfoAdditional);
            if (result.Succeeded == false)
                return result;
            // Children are visited while _currentFrame still points to this frame, which
            // VisitStrip relies on for each strip below it.
            result = this.UpdateChilds(frame.ChildsList);
            // Clearing both values keeps the next frame, or a later stand-alone visit, from seeing
            // this frame or this frame's image spot db.
            _currentFrame = null;
            _currentImageSpotDb = null;
            return result;
        }

        /// <summary>
        /// The strip's color definition result is what gets returned. Spot strip completion and the
        /// sync run regardless of whether that update succeeded.
        /// </summary>
        public override QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitStrip(Strip strip)
        {
            this.Trace(global::BasicTools.Logging.TraceLevels.Verbose, "VisitStrip");
            var result = this.UpdateColorDefinition(strip, null, false, null);

            // Uses the frame currently being visited and the strip pool to complete the strip's
            // spot information after its color definition was updated.
            var impAddOnHelper = new ImageAddOnHelper(_currentFrame, _stripPool);
            impAddOnHelper.CompleteSpotStrip(strip);

            // Runs last, after both the color definition update and the spot strip completion.
            Caching.Controllers.SyncReflector.DoSync(strip);

            return result;
        }
    }
}
