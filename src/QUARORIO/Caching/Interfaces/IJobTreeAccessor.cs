/*
 * Declares the accessor that turns jobs, frames, images, labels and channel collections into XML
 * and back, and edits the job tree: adding and removing frames, changing IDs, units and paper
 * size, and completing workflow jobs. Most members return an IQuarorioResult and hand their
 * product back through out or ref parameters. A few return a plain value instead: a bool, a
 * string, a created object or nothing, so a caller must check each kind in its own way.
 * ReplacedIDs is the one piece of state the interface exposes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP;

namespace QUARORIO.Caching.Interfaces
{   
    /// <summary>
    /// One job level above the BaseCache
    /// </summary>
    public interface IJobTreeAccessor
    {
        /// <summary>
        /// CreateJob and GetJobXml form a pair, so a job can be written to XML and rebuilt from it.
        /// </summary>
        IQuarorioResult CreateJob(string jobXml, out IJob job);
        IQuarorioResult CreateEmptyJob(out IJob job);
        IQuarorioResult GetJobXml(IJob job, out string jobXml);
        IQuarorioResult CreateFrame(string frameXml, out IFrame frame);
        /// <summary>
        /// Unlike GetFrameXml's counterpart CreateFrame, this needs the ID of the owning job in
        /// addition to the frame.
        /// </summary>
        IQuarorioResult GetFrameXml(IFrame frame, Guid jobID, out string frameXml);
        IQuarorioResult GetFrameXmlsForJob(IJob job, out List<String> frameXMLs);
        IQuarorioResult GetFrameIDsFromJob(IJob job, out List<Guid> frameIDs);
        /// <summary>
        /// The pairs come back as a list rather than a dictionary, so the type alone does not rule
        /// out repeated IDs.
        /// </summary>
        IQuarorioResult GetFrameIDsAndTypesFromJob(IJob job, out List<KeyValuePair<Guid, FrameType>> frameIDsAndTypes);
        IQuarorioResult AddFrameToJob(IJob job, IFrame frame);
        IQuarorioResult AddFramesToJob(IJob job, IList<IFrame> frames);
        IQuarorioResult RemoveFramesToJob(IJob job, IList<IFrame> frames);
        /// <summary>
        /// Unlike AddFrameToJob, these three variants take the paper size settings and the
        /// printable area, which they need to recompute the job size after the frame change.
        /// </summary>
        IQuarorioResult AddFrameToJobAndCalculateJobSize(IJob job, IFrame frame, PaperSizeSettings paperSizeSettings, RectangleF printableArea);
        IQuarorioResult TryToAddFrameToJobAndCalculateJobSize(IJob job, IFrame frame, PaperSizeSettings paperSizeSettings, RectangleF printableArea);
        IQuarorioResult RemoveFrameFromJobAndCalculateJobSize(IJob job, IFrame frame, PaperSizeSettings paperSizeSettings, RectangleF printableArea);
        /// <summary>
        /// The job is passed by ref, so the callee may replace the caller's job reference and not
        /// just change it in place.
        /// </summary>
        IQuarorioResult RemoveCutElements(ref IJob job);

        /// <returns>ReturnDataString contains exceptions which do not stop operation</returns>
        IQuarorioResult SaveStripXmlForPreview(IStripBase strip, string referenceImageTreeXmlForStrip,
                                          out string modifiedImageTreeXmlForStrip);

        /// <summary>
        /// Overloads of GetImageTreeXml. The shorter forms omit the flattening and sorting flags,
        /// and the form with numberOfChannels also reports how many channels the written tree has.
        /// </summary>
        IQuarorioResult GetImageTreeXml(IImage image, out string imageTreeXml);

        IQuarorioResult GetImageTreeXml(IImage image, bool flattenLayers, bool sortChannels, out string imageTreeXml);
        IQuarorioResult GetImageTreeXml(IImage image, bool flattenLayers, bool sortChannels, out string imageTreeXml, out int numberOfChannels);

        /// <summary>
        /// Gets XML for Image with Initial Channels Used if Print 2012 hasn't saved it earlier. Else used stored in XMP.
        /// </summary>
        /// <param name="image">Image which has to be jobtree transformed</param>
        /// <param name="imageTreeXml">Output image xml</param>
        /// <param name="workflowId">Id of the workflow used to find if flow has soft filter</param>
        IQuarorioResult GetImageTreeXml(IImage image, out string imageTreeXml, Guid workflowId);

        /// <summary>
        /// Gets XML for Image with Initial Channels Used if Print 2012 hasn't saved it earlier. Else used stored in XMP.
        /// </summary>
        /// <param name="image">Image which has to be jobtree transformed</param>
        /// <param name="flattenLayers">Specify is flattening should happen</param>        
        /// <param name="imageTreeXml">Output image xml</param>
        /// <param name="sortChannels">Specify is channels should be sorted</param>
        /// <param name="workflowId">Id of the workflow used to find if flow has soft filter</param>
        IQuarorioResult GetImageTreeXml(IImage image, bool flattenLayers, out string imageTreeXml, bool sortChannels, Guid workflowId);
       
        /// <summary>
        /// The same soft-proof query is offered for a single image and for any job element.
        /// </summary>
        IQuarorioResult GetSoftProofXml(bool enabled, bool isStrip, IImage image, bool liveRead, out string softProofXml);
        IQuarorioResult GetSoftProofXml(bool enabled, bool isStrip, IJobElement jobElement, bool liveRead, out string softProofXml);
        IQuarorioResult CloneJobs(IList<IJob> origin, out IList<IJob> clone);
        /// <summary>
        /// groupsPriority is passed by ref, so the callee can fill or replace the caller's
        /// dictionary while building the list.
        /// </summary>
        List<ILabelElement> GetLabelList(LabelCategoryType catType, ref Dictionary<string, int> groupsPriority);
        IMeasurementTerms CreateMeasurementTerms();
        ILabel CreateLabel();
        ILabel GetLabelFromXml(string xml);
        string GetXmlFromLabel(ILabel label);
        IFrame GetFrameFromXml(string xml);
        IRipProperties GetRipPropertiesFromXml(string xml);
        string GetXmlFromFrame(IFrame label);
        IChannel CreateChannel();
        IChannel CreateChannel(IChannel sourceChannel);
        IBackgroundChannels CreateBackgroundChannels();
        /// <summary>
        /// Background channels can be built empty, copied from an existing collection, or read from
        /// XML.
        /// </summary>
        IBackgroundChannels CreateBackgroundChannels(IBackgroundChannels sourceBackgroundChannels);
        IBackgroundChannels CreateBackgroundChannels(string sourceBackgroundChannelsXml);

        void CreateProofProfileChannelCollection(ProfileCOMInfo.OutputParams proofProfileInfo, out IList<IChannel> proofProfileChannels);
        /// <summary>
        /// Same as CreateProofProfileChannelCollection, with the extra ignoreDevu flag passed
        /// through; neither form returns a result object.
        /// </summary>
        void CreateProofProfileChannelCollectionIgnoreDevu(ProfileCOMInfo.OutputParams proofProfileInfo, out IList<IChannel> proofProfileChannels, bool ignoreDevu);

        /// <summary>
        /// The lookup table maps each int key to a list of ints, so one image channel can map to
        /// several profile channels. It is passed by ref, so the callee may fill or replace it.
        /// </summary>
        void MapImageChannelsToProfileChannels(IEnumerable<IChannel> imageChannels, IList<IChannel> proofProfileChannels,
                                               ref IDictionary<int, IList<int>> imageChannelsToProfileChannelsLUT);
         
        /// <summary>
        /// Returns bool rather than IQuarorioResult. width and height are out and are set on every
        /// normal return.
        /// </summary>
        bool GetPaperSizes(LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, IJobPaperSettings jobPaperSettings, PaperSizeSettings paperSizeSettings, PrinterTypeSettings printerTypeSettings, bool withMargins, out float width, out float height);
        /// <summary>
        /// Unlike IJobManagerBase.GetPrintableArea, this form takes the paper, printer type and
        /// unit settings explicitly.
        /// </summary>
        IQuarorioResult GetPrintableArea(IJobElement job, PaperSizeSettings paperSizeSettings, PrinterTypeSettings printerTypeSettings, Dictionary<LengthUnit, Guid> unitList, out RectangleF printableArea);
        IQuarorioResult NewFrames(QuarorioFrameParameters parameters, IHfServiceSystem newFramesSystem, out List<IFrame> frames);
        IQuarorioResult ChangeJobIDs(IJob job);
        /// <summary>
        /// A settable Guid-to-Guid map kept on the accessor, so it outlives a single call. It sits
        /// beside ChangeJobIDs, which also deals in job IDs.
        /// </summary>
        IDictionary<Guid, Guid> ReplacedIDs { get; set; }
        IQuarorioResult ChangeUnit(ScreenSizeUnit screenUnit, LengthUnit unit, Dictionary<LengthUnit, Guid> unitList, IJobElement jobElement);
        /// <summary>
        /// The job is passed by ref, together with the caches, pools, interop, install path and
        /// defaults that the completion needs.
        /// </summary>
        IQuarorioResult CompleteWorkflowJob(IDbInfoCache dbInfoCache, ISpotColorCache spotColorCache, IWorkflowCache workflowCache, IInterop interop, string installationPath, ScreenSizeUnit freqUnit, IPrinterCalibrationPool printerCalibrationPool, ref IJob job, bool areSpotColorSetsDefinedByConnect,  IWorkflowSystem pools, ICPSystemDefaults defaults);
        IQuarorioResult CompletePreRIPWorkflowJob(IWorkflowCache workflowCache, ref IJob job);
        IQuarorioResult GetSideJobs(IJob iJob, ref IList<ISideJob> sideJobs);
        IQuarorioResult GetLayerJobs(IJob iJob, ref IList<ILayerJob> layerJobs);
        IQuarorioResult ChangePaperSize(IJob job, Guid paperSizeId, IWorkflowSystem workflowSystem, ICPSystemDefaults defaults);
        IQuarorioResult SyncStripChannels(IList<IFrame> frameCollection, IStripPool stripPool);
        IQuarorioResult SyncJobStripChannels(IJob job, IStripPool stripPool);
        /// <summary>
        /// Both overloads report through a string instead of an IQuarorioResult. The second takes
        /// the pools and an image limit directly rather than the whole system.
        /// </summary>
        string ValidateJobLayout(IJob job, ICPSystem cpSystem);
        string ValidateJobLayout(IJob job, IPrinterPool printerPool, IUnitPool units, int maxImagesInJob);
        /// <summary>
        /// valResults is passed by ref, so the callee can add to the caller's list or replace it.
        /// </summary>
        IQuarorioResult ValidateProofConditionsEquality(IJob job, IProfileCOMInfo profileInfo, IPrinterPool printerPool, ref IList<IValidatorResult<IJobElement>> valResults);
        IQuarorioResult SyncPrintOrderForMxnChannels(IList<IFrame> iList);

        /// <summary>
        /// Both checks return a plain bool and take only the image.
        /// </summary>
        bool IsImageWithPrintOrderInXmp(IImage image);
        bool IsImageWithPrintOrderInPdf2(IImage image);
        /// <summary>
        /// Returns nothing, so any failure cannot be reported through a result object.
        /// </summary>
        void StartPreferedSoftwareFilterVisitor(IFrame frame, PrinterBase printer, IStripPool stripPool, IStandardPool stdPool);
    }
}
