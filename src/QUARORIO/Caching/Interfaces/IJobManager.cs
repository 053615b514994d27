using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// Job-level operations on top of IJobManagerBase. Outcomes are reported through
    /// IQuarorioResult, and created or changed objects come back through out or ref parameters.
    /// </summary>
    public interface IJobManager : IJobManagerBase
    {
        ICaliWizardJobCreator CreateCaliWizardJobCreator();
        /// <summary>
        /// This overload takes a calibration container binding id and no pattern id. Every job
        /// created comes back in jobs, which as an out parameter is assigned on every normal
        /// return.
        /// </summary>
        IQuarorioResult NewJobs(Dictionary<string, IPageSelectionInfo> fileNames, Guid standardDetailID, Guid printerID,
            Guid caliContainerBindingID, out List<IJobRoot> jobs, Guid jobTemplateID, string jobTemplateParamsXml, 
            bool allowMultipleJobs, IRipProperties ripProperties, PrinterBase printer, string proofProfile, bool overrideLabelVersion);

        /// <summary>
        /// This overload takes patternID and caliContainerID. Unlike the first overload, it has no
        /// proof profile and no label-version override.
        /// </summary>
        IQuarorioResult NewJobs(Dictionary<string, IPageSelectionInfo> fileNames, Guid patternID, Guid standardDetailID,
            Guid printerID, Guid caliContainerID, out List<IJobRoot> jobs, Guid jobTemplateID, string jobTemplateParamsXml, 
            bool allowMultipleJobs, IRipProperties ripProperties, PrinterBase printer);

        /// <summary>
        /// Builds jobs from an already imported job instead of a file list, so there is no job list
        /// to return.
        /// </summary>
        IQuarorioResult NewJobs(IJob importedJob,Guid jobTemplateID, string jobTemplateParamsXml );
        IQuarorioResult CloneCachedJob(IJobElement origin, out IJobElement clone);
        /// <summary>
        /// The frames to clone are passed separately from origin rather than taken from it.
        /// </summary>
        IQuarorioResult CloneCachedJobWithFrames(IJob origin, List<IFrame> originFrames, out IJob clone);
        /// <summary>
        /// Each frame is paired with an int. The clones come back as one list, not keyed by frame.
        /// </summary>
        IQuarorioResult CloneCachedFrames(IJob parentJob, IDictionary<IFrame, int> frames, out IList<IFrame> clones);

        /// <summary>
        /// The Operation methods share one shape, a SetInfoDelegate plus untyped params object[]
        /// args. Argument count and types are not checked at compile time, so callers must match
        /// what each operation expects.
        /// </summary>
        void CopyAndAddFramesOperation(SetInfoDelegate method, params object[] args);
		/// <summary>
		/// job is passed by ref, so the caller's reference may be replaced.
		/// </summary>
		IQuarorioResult AddImagesToJob(Dictionary<string, IPageSelectionInfo> fileNames, Guid patternID, Guid standardDetailID, ref IJob job, string customProfile, bool overrideLabelVersion);
        void AddImagesToJobOperation(SetInfoDelegate method, params object[] args);

        IQuarorioResult RemoveImageFromJob(Guid imageID, ref IJob job);

        /// <summary>
        /// Adds a new file to the image, updates the extents of the image hull, changes the image type to Preflighted and changes the ChannelsReady flags.
        /// </summary>
        /// <param name="spotSetItems">pass null if the pages are not spotcolor separated</param>
        IQuarorioResult AddFileToImage(string fileName, ref IImage rootImage, List<QUARORIO.CP.SpotColors.ISpotSetItem> spotSetItems);

        /// <summary>
        /// Adds a new file like spot,cmyk, etc to the image, updates the extents of the image hull, changes the image type to Preflighted and changes the ChannelsReady flags.
        /// </summary>
        /// <param name="job">Job containing the rootimage. Needed for updating cs values(including an mxn channel group)</param>
        IQuarorioResult AddFileToImage(string fileName, ref IImage rootImage, IJob job);

        /// <summary>
        /// Removes a file from the image hull and updates the extents of the hull
        /// </summary>
        IQuarorioResult RemoveFileFromImage(IImage imageChildToRemove, ref IImage rootImage);

        IQuarorioResult CheckJobImageFileCleanupBackup(IJob job);

        /// <summary>
        /// rootNode is by ref and may be replaced. The strip is described by id, type, position and
        /// measurement terms together.
        /// </summary>
        IQuarorioResult AddJobStripsToJob(StripProcessingType theStripProcessingType, Guid measurementDevice, bool meausreInternal, StripType theStripType,
           string stripName, Guid stripTypeID, LabelStripPosition stripPosition, IMeasurementTerms measurementTerms, Guid jobTemplateID, string jobTemplateParamsXml, bool overrideLabelVersion, ref IJobElement rootNode);

        void AddJobStripsToJobOperation(SetInfoDelegate method, params object[] args);

        /// <summary>
        /// startingNode is by ref, like rootNode above.
        /// </summary>
        IQuarorioResult RemoveJobStripFromJob(StripProcessingType theStripProcessingType, Guid stripID, ref IJobElement startingNode);

        IQuarorioResult VisitImageFrame(IFrame frame);
        IQuarorioResult FillStrip(IJobElement strip);

        IQuarorioResult SaveDefaultsFromManualJob(IJobElement startNodeJobElement);
        IQuarorioResult CompleteManualJobFromDefaults(IJobElement startNodeJobElement);

        IQuarorioResult NewJobs(IJobCreatorParams param, out List<IJob> jobs);

        void AutoPlacementOperation(SetInfoDelegate method, params object[] args);

        void MoveLefRightOperation(SetInfoDelegate method, params object[] args);

        ILayout CreateLayout();

        bool HasJobLabel(IJobElement job);

        /// <summary>
        /// Remove label from an input job
        /// </summary>
        IQuarorioResult RemoveJobLabel(IJobElement job);

        /// <summary>
        /// Add a new label to a job. If the job already has a label - they are replaced.
        /// </summary>
        IQuarorioResult AddJobLabel(IJobElement job, ILabel jobLabel);

        ILabel CreateLabel(bool overrideLabelVersion);

        IValidatorFactory<IJobElement> CreateValidatorFactory();

        IBundler<IJobElement> GetTreeBundler();

        /// <summary>
        /// hasError, results and mappedValidationResults are ref, so each must be initialized
        /// before the call and may be overwritten.
        /// </summary>
        IQuarorioResult CompleteValidation(IJobElement job, bool writeProtocol, ref bool hasError, ref IList<IValidatorResult<IJobElement>> results, ref IQuarorioResult mappedValidationResults);
        IQuarorioResult SetSpotColorInfoForJob(IJob job);
        IQuarorioResult ChangeColor(IList<IChannel> channels, IJobElement startNodeJobElement,
            List<QUARORIO.CP.Validation.UpdateGroup> additionalOperationGroups);

        void ScanImageChannelsOperation(SetInfoDelegate method, params object[] args);
        IQuarorioResult ScanImageChannels(  IJob job, List<IFrame> frames,  IChannelMappingProviderEx channelMapping  );

        /// <summary>
        /// Returns the job with updated channel and extent information and the frames dictionary with the image ids replaced by source ids if not
        /// </summary>
        IQuarorioResult FinalizeJob(IJob job);

        /// <summary>
        /// valResults must be initialized before the call. evalXml is out and is set on every
        /// normal return.
        /// </summary>
        IQuarorioResult EvaluateColorConsistency(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults, out string evalXml);
    }
}
