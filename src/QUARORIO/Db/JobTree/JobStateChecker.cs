/*
 * Decides whether a print job has to stop and wait for an operator, and which wait-for-user-action
 * use case applies. Both public check methods read the job XML and frames through the environment,
 * build a job tree with the accessor, and then run their private checks one after another: paper
 * size and roll type, calibration, OpenColor project dates (first method only), online order
 * verification (second method only), missing spot colors, proof-condition consistency, gradation
 * files, internal measurement strips, unscreened one-bit strips and channel screening. The private
 * checks report what they find through out or ref values, and a failed result stops the whole
 * sequence. CheckJobForUserInteraction compares each finding with the job's stored state and
 * returns early when the operator was already asked, while CheckForUserInteraction lets later
 * findings overwrite earlier ones. SaveChanges writes the stored frame changes through an accessor
 * the caller supplies.
 */
namespace QUARORIO.Db.JobTree
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using AWSSignatureV4_S3_Sample.Util;
    using CP.Amazon.Interfaces;
    using global::BasicTools.Logging;
    using CacheStructure.Utilities;
    using Caching.Interfaces;
    using Caching.Managers;
    using CP.Amazon;
    using CP.Dialogs;
    using CP.SpotColors;
    using CP.Standard;
    using CP.Validation.Interfaces;
    using CPTypes.Types;
    using CPTypes;
    using CPTypes.ColorProcessing;
    using CPTypes.QuarorioResult;
    using CPTypes.Interfaces;
    using PaperRelated;
    using QUARORIO.BasicTypes.Types;
    using BasicTypes.States;
    using CPTypes.System;
    using UIErrorUpdater;

    /// <summary>
    /// Each check call reads the job XML and frames again through the environment, so a result
    /// reflects the stored state at the time of the call and not a cached job tree.
    /// </summary>
    public class JobStateChecker : IJobStateChecker
    {
        #region Fields

        /// <summary>
        /// Builds job trees from XML, attaches frames to a job and runs proof-condition validation.
        /// The factory creates it in the constructor; it is not passed in.
        /// </summary>
        private readonly IJobTreeAccessor _jobTreeAccessor;
        /// <summary>
        /// Pairs of frame XML and workflow ID that SaveChanges writes one by one. The list is
        /// created empty in the constructor.
        /// </summary>
        private readonly List<JobStateCheckerDbChange> _dbChanges;
        /// <summary>
        /// Supplies every database and service lookup the checks need: job XML, frames, paper
        /// records, printer settings, strip data, calibration state and the OpenColor service. The
        /// checks themselves only read the job tree and these results.
        /// </summary>
        private readonly IJobStateCheckEnvironment _environment;

        #endregion


        #region Constructor

        public JobStateChecker(IJobStateCheckEnvironment jobCheckEnvironment)
        {
            _environment = jobCheckEnvironment;
            _jobTreeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();

            _dbChanges = new List<JobStateCheckerDbChange>();

            // The proof-condition check later asks the wrapper factory singleton for a profile
            // info object. Construction therefore fails at once when the factory has not been set
            // up, rather than failing in the middle of a check.
            if (WrapperFactorySingleton.Factory == null)
            {
                throw new ArgumentNullException("WrapperFactory not initialized");
            }
        }
        #endregion


        #region IJobStateChecker Members

        /// <summary>
        /// Checks a job (identified by its ID) for user interaction, and returns a wait for user action state if the job needs to wait
        /// A defined wait for user action state will be returned, if the job's state needs to switch into WaitForUserAction
        /// </summary>
        /// <param name="jobID">The ID of the job to be checked</param>
        /// <param name="newWaitForUserAction">A new wait for user action state</param>
        /// <param name="dedicatedElementNames">
        /// A dictionary that contains wait for user action states as keys and a collection of element names, for which
        /// the wait for user action applies
        /// </param>
        /// <param name="missingSpotColors">A collection of spot colors, that are missing in the rip environment</param>
        /// <param name="invalidGradationFile">True, if an invalid gradation file was found</param>
        /// <param name="proofProfilesErrorCollection">Receives the descriptions of profiles with differing proof conditions</param>
        /// <param name="forcePrinting">True, if the job is printed regardless of a wait for user action state</param>
        /// <returns>A QuarorioResult indicating the result of the check process</returns>
        public IQuarorioResult CheckJobForUserInteraction(Guid jobID, out WaitForUserActionUseCase newWaitForUserAction, Dictionary<WaitForUserActionUseCase, IList<string>> dedicatedElementNames, out List<string> missingSpotColors, out bool invalidGradationFile, ref IList<string> proofProfilesErrorCollection, bool? forcePrinting = null)
        {
            // Every output gets its neutral value first, so each early return below leaves them
            // defined: no missing colors, no wait state and a valid gradation.
            missingSpotColors = new List<string>();
            newWaitForUserAction = WaitForUserActionUseCase.None;
            invalidGradationFile = false;

            // A failed XML read is replaced by a generic InvalidOperationException result, so the
            // caller never sees the environment's own error for this step.
            IQuarorioResult result = _environment.GetJobXml(jobID, out var jobXml);
            if (result.Succeeded == false)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("State check!"));
            }

            result = _jobTreeAccessor.CreateJob(jobXml, out var iJob);

            if (result.Succeeded == false)
            {
                return result;
            }

            // have to do this, because the WFState may had been null - so even if we had the new null state, we need to set the old one!
            var oldWaitForUserAction = iJob.WaitForUserActionState;
            // Holds the most important finding of the checks so far. It is compared with the
            // stored state to decide whether the operator has already confirmed that case.
            var internalNewWaitForUserAction = WaitForUserActionUseCase.None;

            // ----- Check paper sizes -----
            result = _environment.GetPaperSize(iJob.PaperSizeID, out var jobPaperSize);

            if (result.IsError)
            {
                return result;
            }

            // Returns two IDs. The paper ID of the printer's active calibration goes into
            // CheckPaperSize's comparison with the job's paper type. The ID of the paper loaded on
            // the printer decides which size the job is compared against.
            result = _environment.GetPrinterSizeID(iJob.Printer, out var activePaperToCalibrateID, out var printerPaperID);

            if (result.IsError)
            {
                return result;
            }

            // When job and printer use the same paper ID, the job's paper record is reused and no
            // second lookup is made.
            var printerPaperSize = jobPaperSize;

            if (iJob.PaperSizeID != printerPaperID)
            {
                result = _environment.GetPaperSize(printerPaperID, out printerPaperSize);

                if (result.IsError)
                {
                    return result;
                }
            }

            // May set the internal finding to UseCaseError or PaperSizeWarning. It stays None when
            // the paper matches and fits.
            result = CheckPaperSize(activePaperToCalibrateID, jobPaperSize, printerPaperSize, iJob, ref internalNewWaitForUserAction);

            if (result.IsError)
            {
                return result;
            }

            // A non-None finding that equals the stored state means the operator has already seen
            // this case, so the method reports it again and stops. For example, with a stored
            // PaperSizeWarning and a job that still does not fit, the method returns
            // PaperSizeWarning, or None when printing is forced.
            if (oldWaitForUserAction == internalNewWaitForUserAction && internalNewWaitForUserAction != WaitForUserActionUseCase.None)
            {
                newWaitForUserAction = internalNewWaitForUserAction;

                // Only an explicit true forces printing. Null and false both keep the wait state.
                if (forcePrinting is true)
                {
                    newWaitForUserAction = WaitForUserActionUseCase.None;
                }

                return QuarorioResultFactory.GetSuccess();
            }

            // things were changed in the wait for user action method, user need to confirm again (unless it is a calibrated/paper feed adjustment job)
            if ((newWaitForUserAction == WaitForUserActionUseCase.None && internalNewWaitForUserAction == WaitForUserActionUseCase.None) || oldWaitForUserAction != internalNewWaitForUserAction)
            {
                if (IsCalibratedOrPaperFeedAdjustmentJob(iJob) == false)
                {
                    internalNewWaitForUserAction = WaitForUserActionUseCase.UseCaseConfirmation;
                }
            }

            //Return with the most important waitForUserAction
            if (oldWaitForUserAction != internalNewWaitForUserAction)
            {
                // The finding is published only when it differs from the stored state. An
                // unchanged state leaves newWaitForUserAction at None.
                newWaitForUserAction = internalNewWaitForUserAction;
            }

            // The frames are loaded once here and shared by all remaining checks.
            result = _environment.GetJobFrames(jobID, out var frames);

            if (result.Succeeded == false)
            {
                return result;
            }

            // ----- Job related checks -----

            // ----- Check OpenColorProject, for insufficient file update date -----
            result = CheckOpenColorProjectUpdateDate(frames);

            // An error from the OpenColor check ends the whole check. Its warnings pick a use case
            // in the block below.
            if (result.IsError)
            {
                return result;
            }

            // NotFound and UnspecWarning map to different use cases. Only the changed-project
            // case returns early when the operator has already been asked.
            if (result.IsWarning)
            {
                // A NotFound warning means there is no change date while a preview profile is in
                // use. It sets the proof-condition use case but never returns early, so later
                // checks can still replace it.
                if (result.ResultType == QuarorioResultType.NotFound)
                {
                    newWaitForUserAction = WaitForUserActionUseCase.OpenColorProjectProofConditionChanged;
                    internalNewWaitForUserAction = WaitForUserActionUseCase.OpenColorProjectProofConditionChanged;
                }

                if (result.ResultType == QuarorioResultType.UnspecWarning)
                {
                    // UnspecWarning means the project's change date differs from the profile's. If
                    // the stored state is already OpenColorProjectConfirmChange, the method
                    // returns at once.
                    newWaitForUserAction = WaitForUserActionUseCase.OpenColorProjectConfirmChange;
                    internalNewWaitForUserAction = WaitForUserActionUseCase.OpenColorProjectConfirmChange;

                    if (oldWaitForUserAction == internalNewWaitForUserAction && internalNewWaitForUserAction != WaitForUserActionUseCase.None)
                    {
                        if (forcePrinting is true)
                        {
                            newWaitForUserAction = WaitForUserActionUseCase.None;
                        }

                        return QuarorioResultFactory.GetSuccess();
                    }
                }
            }

            /*CheckForSpotColors*/
            result = CheckForSpotColors(frames, missingSpotColors);

            // If one frame fails, the check stops here; missingSpotColors then holds the names
            // gathered from the frames before it.
            if (result.Succeeded == false)
            {
                return result;
            }

            // Spot colors missing from the database replace any OpenColor finding. The same
            // early-return rule as for the paper check applies.
            if (missingSpotColors.Count > 0)
            {
                newWaitForUserAction = WaitForUserActionUseCase.MissingSpotColor;
                internalNewWaitForUserAction = WaitForUserActionUseCase.MissingSpotColor;

                if (oldWaitForUserAction == internalNewWaitForUserAction && internalNewWaitForUserAction != WaitForUserActionUseCase.None)
                {
                    if (forcePrinting is true)
                    {
                        newWaitForUserAction = WaitForUserActionUseCase.None;
                    }

                    return QuarorioResultFactory.GetSuccess();
                }
            }

            /*CheckForProfilesWithMissingProofCondition*/
            result = CheckForProfilesWithMissingProofCondition(frames, iJob, proofProfilesErrorCollection);

            // A failed proof-condition validation ends the check without setting a use case.
            if (result.Succeeded == false)
            {
                return result;
            }

            // The collection is added to and never cleared, so entries the caller passed in also
            // trigger this use case.
            if (proofProfilesErrorCollection.Count > 0)
            {
                newWaitForUserAction = WaitForUserActionUseCase.ProofProfilesMissingProofConditions;
                internalNewWaitForUserAction = WaitForUserActionUseCase.ProofProfilesMissingProofConditions;

                if (oldWaitForUserAction == internalNewWaitForUserAction && internalNewWaitForUserAction != WaitForUserActionUseCase.None)
                {
                    if (forcePrinting is true)
                    {
                        newWaitForUserAction = WaitForUserActionUseCase.None;
                    }

                    return QuarorioResultFactory.GetSuccess();
                }
            }

            // The install path is substituted for a placeholder inside the stored gradation paths.
            result = CheckGradationForSpotColor(iJob, _environment.CurrentSysDefaults.InstallPath, out invalidGradationFile);

            if (result.Succeeded == false)
            {
                return result;
            }

            if (invalidGradationFile)
            {
                // This block sets only newWaitForUserAction and leaves the internal finding
                // unchanged. The early-return test below therefore compares the stored state with
                // whatever internal finding the earlier checks left.
                newWaitForUserAction = WaitForUserActionUseCase.GradationFileInvalid;

                if (oldWaitForUserAction == internalNewWaitForUserAction && internalNewWaitForUserAction != WaitForUserActionUseCase.None)
                {
                    if (forcePrinting is true)
                    {
                        newWaitForUserAction = WaitForUserActionUseCase.None;
                    }

                    return QuarorioResultFactory.GetSuccess();
                }
            }

            // The measurement check writes only into the internal finding, so MeasureProofStrip
            // reaches the caller through the final comparison at the end of the method.
            result = CheckForMeasureConstraints(ref internalNewWaitForUserAction, jobPaperSize, printerPaperSize, frames, iJob);
            
            if (result.Succeeded == false)
            {
                return result;
            }

            result = CheckForStripsWithoutScreening(frames, out var unscreenedStripNames);

            if (result.Succeeded == false)
            {
                return result;
            }

            if (unscreenedStripNames.Count > 0)
            {
                newWaitForUserAction = WaitForUserActionUseCase.StripMissingScreeningVsAttribute;

                internalNewWaitForUserAction = WaitForUserActionUseCase.StripMissingScreeningVsAttribute;

                // Dictionary.Add throws ArgumentException when the caller's dictionary already
                // holds StripMissingScreeningVsAttribute, so the caller has to pass a dictionary
                // without that key.
                dedicatedElementNames.Add(newWaitForUserAction, unscreenedStripNames);

                if (oldWaitForUserAction == internalNewWaitForUserAction && internalNewWaitForUserAction != WaitForUserActionUseCase.None)
                {
                    if (forcePrinting is true)
                    {
                        newWaitForUserAction = WaitForUserActionUseCase.None;
                    }

                    return QuarorioResultFactory.GetSuccess();
                }
            }

            result = CheckScreeningOfChannels(frames, out var isScreeningOfChannelsValid);

            if (result.Succeeded == false)
            {
                return result;
            }

            // Screening is checked last and has no early return, so RipScreenNotAllowed replaces
            // every earlier finding in the internal value.
            if (!isScreeningOfChannelsValid)
            {
                newWaitForUserAction = WaitForUserActionUseCase.RipScreenNotAllowed;
                internalNewWaitForUserAction = WaitForUserActionUseCase.RipScreenNotAllowed;
            }

            // Return with the most important waitForUserAction
            if (oldWaitForUserAction != internalNewWaitForUserAction)
            {
                // Final decision: an internal finding that differs from the stored state replaces
                // any use case set above. A finding equal to the stored state leaves the last
                // directly set value in place, for example GradationFileInvalid.
                newWaitForUserAction = internalNewWaitForUserAction;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Takes the id of a printer, gets the printer's current job and does the appropriate checks on the relevant job.
        /// </summary>
        /// <param name="printerID">PrinterId</param>
        /// <param name="jobID">The ID of the checked job</param>
        /// <param name="newWaitForUserAction">A new <see cref="WaitForUserActionUseCase"/></param>
        /// <param name="dedicatedElementNames">
        /// A dictionary that contains <see cref="WaitForUserActionUseCase"/> states as keys and a collection of element names, for which
        /// the wait for user action applies
        /// </param>
        /// <param name="missingSpotColors">A collection of spot colors, that are missing in the rip environment</param>
        /// <param name="proofProfilesErrorCollection">Receives the descriptions of profiles with differing proof conditions</param>
        /// <param name="invalidGradationFile">True, if an invalid gradation file was found</param>
        /// <returns>Returns successIndicator, job id and the new waitForUserActionState as out variables.</returns>
        public IQuarorioResult CheckForUserInteraction(Guid printerID, out Guid jobID, out WaitForUserActionUseCase newWaitForUserAction, ref Dictionary<WaitForUserActionUseCase, IList<string>> dedicatedElementNames, out List<string> missingSpotColors, ref IList<string> proofProfilesErrorCollection, out bool invalidGradationFile)
        {
            // Defaults are set before any lookup so that every early return leaves the outputs
            // defined.
            newWaitForUserAction = WaitForUserActionUseCase.None;
            missingSpotColors = new List<string>();
            invalidGradationFile = false;

            // get job properties from DB for last job.
            var result = _environment.GetJobPropertiesForTheCheck(printerID, out jobID, out var previewSure, out var lastWaitForUserActionState);

            if (result.IsError)
            {
                return result;
            }

            // When the printer has no job, the lookup result is returned as it is, with jobID
            // empty and all outputs at their defaults.
            if (jobID == Guid.Empty)
            {
                return result;
            }

            // A stored value that parses as true skips every other check and yields RankError.
            // Empty, unparsable or false values let the checks continue.
            if (string.IsNullOrEmpty(previewSure) == false)
            {
                if (bool.TryParse(previewSure, out bool isPreviewSure))
                {
                    if (isPreviewSure)
                    {
                        newWaitForUserAction = WaitForUserActionUseCase.RankError;
                        return QuarorioResultFactory.GetSuccess();
                    }
                }
            }

            result = _environment.GetJobXml(jobID, out var jobXml);

            // As in the other method, a failed XML read becomes a generic
            // InvalidOperationException result.
            if (result.Succeeded == false)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("State check!"));
            }

            result = _jobTreeAccessor.CreateJob(jobXml, out var iJob);

            if (result.Succeeded == false)
            {
                return result;
            }

            WaitForUserActionUseCase oldWaitForUserAction = WaitForUserActionUseCase.None;

            // The stored state is the name of a use case. Enum.Parse throws on a name that
            // WaitForUserActionUseCase does not contain, and an empty value counts as None.
            if (string.IsNullOrEmpty(lastWaitForUserActionState) == false)
            {
                oldWaitForUserAction = (WaitForUserActionUseCase)Enum.Parse(typeof(WaitForUserActionUseCase), lastWaitForUserActionState);
            }

            var internalNewWaitForUserAction = WaitForUserActionUseCase.None;

            // ----- Check paper sizes -----
            result = _environment.GetPaperSize(iJob.PaperSizeID, out var jobPaperSize);

            if (result.IsError)
            {
                return result;
            }

            result = _environment.GetPrinterSizeID(iJob.Printer, out var activePaperToCalibrateID, out var printerPaperID);

            if (result.IsError)
            {
                return result;
            }

            var printerPaperSize = jobPaperSize;

            if (iJob.PaperSizeID != printerPaperID)
            {
                result = _environment.GetPaperSize(printerPaperID, out printerPaperSize);

                if (result.IsError)
                {
                    return result;
                }
            }

            // fill internalNewWaitForUserAction
            result = CheckPaperSize(activePaperToCalibrateID, jobPaperSize, printerPaperSize, iJob, ref internalNewWaitForUserAction);

            if (result.IsError)
            {
                return result;
            }

            // things were changed in the wait for user action method, user needs to confirm again (unless it is a calibrated/paper feed adjustment job)
            if ((newWaitForUserAction == WaitForUserActionUseCase.None && internalNewWaitForUserAction == WaitForUserActionUseCase.None) || oldWaitForUserAction != internalNewWaitForUserAction)
            {
                if (IsCalibratedOrPaperFeedAdjustmentJob(iJob) == false)
                {
                    internalNewWaitForUserAction = WaitForUserActionUseCase.UseCaseConfirmation;
                }
            }

            //Return with the most important waitForUserAction
            if (oldWaitForUserAction != internalNewWaitForUserAction)
            {
                newWaitForUserAction = internalNewWaitForUserAction;
            }

            // ----- Job related checks -----
            result = _environment.GetJobFrames(jobID, out var frames);

            if (result.Succeeded == false)
            {
                return result;
            }

            // For each frame, the order is first verified online and then the channels are scanned
            // for missing spots. The first frame that fails aborts the check.
            foreach (IFrame frame in frames)
            {
                result = CheckProcessDefinition(frame);

                if (result.Succeeded == false)
                {
                    return result;
                }

                result = CheckChannelsForMissingSpots(frame, missingSpotColors);

                if (result.Succeeded == false)
                {
                    return result;
                }
            }

            // From here on each finding overwrites newWaitForUserAction directly, so the last
            // positive check decides. Screening wins over unscreened strips, which win over
            // measurement strips, gradation, proof conditions and missing spot colors, in that
            // order.
            if (missingSpotColors.Count > 0)
            {
                newWaitForUserAction = WaitForUserActionUseCase.MissingSpotColor;
            }

            // This variant never runs the OpenColor date check. Proof conditions are validated the
            // same way as in the other method.
            result = CheckForProfilesWithMissingProofCondition(frames, iJob, proofProfilesErrorCollection);

            if (result.Succeeded == false)
            {
                return result;
            }

            if (proofProfilesErrorCollection.Count > 0)
            {
                newWaitForUserAction = WaitForUserActionUseCase.ProofProfilesMissingProofConditions;
            }

            result = CheckGradationForSpotColor(iJob, _environment.CurrentSysDefaults.InstallPath, out invalidGradationFile);

            if (result.Succeeded == false)
            {
                return result;
            }

            if (invalidGradationFile)
            {
                newWaitForUserAction = WaitForUserActionUseCase.GradationFileInvalid;
            }

            // The public output is passed by reference here, so a MeasureProofStrip finding
            // replaces anything set before it.
            result = CheckForMeasureConstraints(ref newWaitForUserAction, jobPaperSize, printerPaperSize, frames, iJob);

            if (result.Succeeded == false)
            {
                return result;
            }

            result = CheckForStripsWithoutScreening(frames, out var unscreenedSripNames);

            if (result.Succeeded == false)
            {
                return result;
            }

            if (unscreenedSripNames.Count > 0)
            {
                // The same duplicate-key rule as in CheckJobForUserInteraction applies: the
                // dictionary must not already contain this use case.
                dedicatedElementNames.Add(WaitForUserActionUseCase.StripMissingScreeningVsAttribute, unscreenedSripNames);
                newWaitForUserAction = WaitForUserActionUseCase.StripMissingScreeningVsAttribute;
            }

            result = CheckScreeningOfChannels(frames, out var isScreeningOfChannelsValid);

            if (result.Succeeded == false)
            {
                return result;
            }

            if (!isScreeningOfChannelsValid)
            {
                newWaitForUserAction = WaitForUserActionUseCase.RipScreenNotAllowed;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Writes every stored frame change through the given accessor and keeps going after a
        /// failure. It returns the last failure, or success when all writes succeed or the list is
        /// empty.
        /// </summary>
        public IQuarorioResult SaveChanges(IDbModify accessor)
        {
            IQuarorioResult res = QuarorioResultFactory.GetSuccess();
            // Entries stay in the list after they are written, so a second call writes them again.
            foreach (JobStateCheckerDbChange change in _dbChanges)
            {
                IQuarorioResult r = _environment.WriteFrame(accessor, change.FrameXml, change.WorkflowID);

                if (r.Succeeded == false)
                {
                    res = r;
                }
            }

            return res;
        }

        #endregion


        #region JobState checks

        /// <summary>
        /// Class for DB actions
        /// </summary>
        private class JobStateCheckerDbChange
        {
            public string FrameXml;

            public Guid WorkflowID;

            /// <summary>
            /// Pairs a frame's XML with the workflow ID that WriteFrame expects next to it.
            /// </summary>
            public JobStateCheckerDbChange(string frameXml, Guid wfID)
            {
                FrameXml = frameXml;
                WorkflowID = wfID;
            }
        }

        /// <summary>
        /// Verifies an image's process order with a remote service. A frame without an image, a
        /// source description, a process definition or an order passes without any call.
        /// </summary>
        private IQuarorioResult CheckProcessDefinition(IFrame frame)
        {
            // check if order was changed and verify it
            IImage image = FrameUtil.GetImageFromFrame(frame);
            if (image == null ||
                image.SourceImageDescription == null ||
                image.SourceImageDescription.ProcessDefinition == null ||
                string.IsNullOrEmpty(image.SourceImageDescription.ProcessDefinition.Order))
            {
                return QuarorioResultFactory.GetSuccess();
            }

            try
            {
                // Uses the first process named Pool. When none is running, the index access throws
                // and the catch below turns this into an error result.
                Process[] pr = Process.GetProcessesByName("Pool");
                // Reads the running pool's status and takes its Amazon module; the module's sync
                // URI and credentials are used for the request below.
                var poolController = new ServiceTools.Remoting.StatusMonitor();
                var status = poolController.GetStatus("Pool.exe", pr[0].Id);
                var poolModule = Pool.Data.ModuleSerializer.Create(status);
                var module = poolModule.Modules.Find((m) => m is Pool.Data.AmazonModule);
                var aws = module as Pool.Data.AmazonModule;

                AmazonServiceSettingsBase amazonService = new AmazonServiceSettingsBase();
                // The order is placed in a GraphQL string inside a JSON string, so it is escaped
                // twice. A backslash becomes four backslashes, which JSON decoding turns into two
                // and GraphQL decoding into one. A quote becomes three backslashes and the quote,
                // which decode to \" and then to ".
                string order = image.SourceImageDescription.ProcessDefinition.Order.Replace("\\", "\\\\\\\\").Replace("\"", "\\\\\\\"");
                // The body has the form {"query": "query verifyOrder { verifyOrder(input: { order:
                // \"...\" }) { type result message } }"} and asks for the type, result and message
                // of the verification.
                string query = "{ \"query\": \"" +
                               "query verifyOrder { verifyOrder(input: { order: \\\"" + order + "\\\" }) { type result message } }" +
                               "\" } ";

                // Sends the query as a signed POST, using the module's URI, access key, secret key
                // and token and the region from default service settings, and deserializes the
                // reply.
                var json = HttpHelpers.InvokeSecurePostHttpRequest<AmazonVerifyOrderRoot>(
                    new Uri(aws.AwsJobSyncUri),
                    query,
                    amazonService.AmazonRegion,
                    aws.AwsAccessKey,
                    aws.AwsSecretKey,
                    aws.AwsToken);

                // Errors at the GraphQL level are checked first, and only the first message is
                // returned.
                if (json.Errors != null && json.Errors.Count > 0)
                {
                    return QuarorioResultFactory.GetCustomError(json.Errors[0].Message);
                }

                // Anything other than the exact string Succeeded counts as a failure and carries
                // the service's message.
                if (json.Data.VerifyOrder.result != "Succeeded")
                {
                    return QuarorioResultFactory.GetCustomError(string.Format("Order Verification failed: {0}", json.Data.VerifyOrder.message));
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                // Every exception is logged and returned as an error result instead of being
                // thrown. This covers network and deserialization failures and a missing Amazon
                // module.
                Logging.Log(ex);
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        private IQuarorioResult CheckForMeasureConstraints(ref WaitForUserActionUseCase newWaitForUserAction, PaperDbUtil.DbPaper jobPaper, PaperDbUtil.DbPaper printerPaper, List<IFrame> frames, IJob job)
        {
            // A printer without specifics, or whose specifics yield no constraints, never changes
            // the use case.
            string printerSpecifics = _environment.GetPrinterSpecifics(job.Printer);
            if (!string.IsNullOrEmpty(printerSpecifics))
            {
                var docSpecifics = new System.Xml.XmlDocument();
                // LoadXml throws on malformed specifics, and nothing here catches it, so that
                // failure reaches the caller as an exception.
                docSpecifics.LoadXml(printerSpecifics);

                var measureConstraints = Printers.IntegratedMeasurementDevices.PrinterInternalMeasurementDeviceConstraints.Create(docSpecifics.DocumentElement, System.Guid.Empty);
                if (measureConstraints != null)
                {
                    // Only the count matters here; the list of strips is not passed on.
                    IList<IJobElement> measureproofStrips = CheckForInternalMeasureProofStrips(jobPaper, printerPaper, frames, measureConstraints);
                    if (measureproofStrips.Count > 0)
                    {
                        newWaitForUserAction = WaitForUserActionUseCase.MeasureProofStrip;
                    }
                }
            }
            // Always returns success; the finding travels only through the ref parameter.
            return QuarorioResultFactory.GetSuccess();
        }

        private IList<IJobElement> CheckForInternalMeasureProofStrips(PaperDbUtil.DbPaper jobPaper, PaperDbUtil.DbPaper printerPaper, List<IFrame> frames, Printers.IntegratedMeasurementDevices.PrinterInternalMeasurementDeviceConstraints measureConstraints)
        {
            var update = new List<IJobElement>();
            // Devices that support sheets produce an empty list.
            if (measureConstraints != null && !measureConstraints.SheetSupported)
            {
                // Strips are reported as soon as either paper is a sheet. Only when both the job
                // paper and the printer paper are rolls does the list stay empty.
                if (!printerPaper.paperRoll || !jobPaper.paperRoll)//continious check
                {
                    foreach (IFrame frame in frames)
                    {
                        if (frame != null)
                        {
                            // Only the direct children of each frame are inspected, not nested
                            // elements.
                            foreach (IJobElement element in frame.ReadOnlyChildsList)
                            {
                                // Template strips must also be active, while job strips count with
                                // MeasureInternal alone.
                                if (element is IStrip strip && strip.MeasureInternal && strip.Active)
                                {
                                    update.Add(element);
                                }
                                else if (element is IJobStrip jobStrip && jobStrip.MeasureInternal)
                                {
                                    update.Add(element);
                                }
                            }
                        }
                    }
                }
            }
            return update;
        }

        private IQuarorioResult CheckForStripsWithoutScreening(List<IFrame> frames, out IList<string> unscreenedStrips)
        {
            // Collects the names of enabled one-bit strips whose strip type the environment
            // reports as having wrong or no descreening.
            unscreenedStrips = new List<string>();

            foreach (IFrame frame in frames)
            {
                if (frame != null)
                {
                    foreach (IJobElement element in frame.ReadOnlyChildsList)
                    {
                        (Guid stripTypeID, string stripTypeName) templateData;
                        // Elements that are not enabled one-bit strips get the pair of an empty ID
                        // and a null name as a marker.
                        if (element is IStrip strip && strip.IsOneBit && strip.Enable)
                        {
                            templateData = (strip.StripTypeID, strip.Name);
                        }
                        else if (element is IJobStrip jobStrip && jobStrip.IsOneBit && jobStrip.Enable)
                        {
                            templateData = (jobStrip.StripTypeID, jobStrip.Name);

                        }
                        else
                        {
                            templateData = (Guid.Empty, null);
                        }

                        // A strip is skipped only when its type ID is empty and its name is null,
                        // which is the same pair non-matching elements get.
                        if (templateData.stripTypeID != Guid.Empty || templateData.stripTypeName != null)
                        {
                            // The lookup is by strip type ID. A failed lookup aborts the whole
                            // scan and discards the names gathered so far.
                            IQuarorioResult res = _environment.CheckStripForWrongOrNoDescreening(templateData.Item1, out bool checkResult, out bool hasNoDescreeningAttribute);

                            if (res.IsError)
                            {
                                return res;
                            }

                            // Either wrong descreening or a missing attribute flags the strip.
                            // Names are not repeated, so two flagged strips both named A appear
                            // once.
                            if ((checkResult || hasNoDescreeningAttribute) && !unscreenedStrips.Contains(templateData.stripTypeName))
                            {
                                unscreenedStrips.Add(templateData.stripTypeName);
                            }
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult CheckGradationForSpotColor(IJob iJob, string installPath, out bool invalidGradationFile)
        {
            // Always returns success and reports only through the out flag: true when a gradation
            // file cannot be read or does not contain the text Akima.
            invalidGradationFile = false;

            // A job without spot set items counts as valid.
            if (iJob.SpotSetItems == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            foreach (ISpotSetItem spotSetItem in iJob.SpotSetItems)
            {
                // Items without a gradation path are skipped.
                if (string.IsNullOrEmpty(spotSetItem.Gradation))
                {
                    continue;
                }

                const string AkimaStr = "Akima";

                try
                {
                    string gradationPath = spotSetItem.Gradation;

                    if (!string.IsNullOrEmpty(installPath))
                    {
                        gradationPath = gradationPath.Replace("*FileSystem*", installPath);
                    }

                    using (StreamReader reader = File.OpenText(gradationPath))
                    {
                        string content = reader.ReadToEnd();
                        // String.Contains is an ordinal, case-sensitive substring test, so Akima
                        // anywhere in the file makes it valid.
                        if (!content.Contains(AkimaStr))
                        {
                            invalidGradationFile = true;
                            // The first invalid file ends the scan, and the remaining items are
                            // not read.
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A missing or unreadable file is traced and treated like an invalid one, so
                    // the check itself never fails on it.
                    Trace.TraceError("{0}: {1}: {2}", nameof(JobStateChecker), nameof(CheckGradationForSpotColor), ex.Message);
                    invalidGradationFile = true;
                    break;
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult CheckForProfilesWithMissingProofCondition(List<IFrame> outerFrames, IJob iJob, IList<string> errorCollection)
        {
            // The frames are attached to a clone of the job built from cloned frames, so the job
            // object the caller passed in does not receive them.
            List<IFrame> cloneFrames = new List<IFrame>();
            foreach (IFrame frame in outerFrames)
            {
                cloneFrames.Add((IFrame)frame.Clone());
            }

            IJob cloneJob = (IJob)iJob.Clone();

            // When there are no frames, the cloned job is validated as it is.
            if (cloneFrames.Count > 0)
            {
                IQuarorioResult res = _jobTreeAccessor.AddFramesToJob(cloneJob, cloneFrames);

                if (res.Succeeded == false)
                {
                    return res;
                }
            }

            // A new profile info object from the wrapper factory is passed to the validation; this
            // is why the constructor requires the factory.
            IProfileCOMInfo multiColorProfile = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            IList<IValidatorResult<IJobElement>> result = new List<IValidatorResult<IJobElement>>();
            // Of the validation results, only errors of rank cLevelProofConditionsDifferent are
            // reported, by their description.
            IQuarorioResult r = _jobTreeAccessor.ValidateProofConditionsEquality(cloneJob, multiColorProfile, null, ref result);
            if (r.Succeeded)
            {
                foreach (IValidatorResult<IJobElement> res in result)
                {
                    foreach (IError<IJobElement> error in res.errors)
                    {
                        if (error.Rank == MsgRank.cLevelProofConditionsDifferent)
                        {
                            errorCollection.Add(error.Description);
                        }
                    }
                }
            }

            // A failed validation is returned as it is and adds nothing to the collection.
            return r;
        }

        private IQuarorioResult CheckForSpotColors(List<IFrame> frames, List<string> missingSpotColors)
        {
            // Stops at the first frame that fails. Names found in earlier frames stay in the list.
            foreach (IFrame frame in frames)
            {
                IQuarorioResult res = CheckChannelsForMissingSpots(frame, missingSpotColors);

                if (res.Succeeded == false)
                {
                    return res;
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult CheckChannelsForMissingSpots(IFrame frame, List<string> missingSpotColors)
        {
            List<IChannel> channels = new List<IChannel>();
            // Only the channels of images that are direct children of the frame are gathered.
            IQuarorioResult addChildResult = AddChildChannelsToList(frame, channels, recursive: false);

            if (addChildResult.Succeeded == false)
            {
                return addChildResult;
            }

            // When the frame's channels together form a multi color space, the frame is skipped as
            // a whole and none of its channels are reported.
            if (CPTypes.StaticFct.ColorspaceFromChannels.GetColorSpace(channels, true) == ColorSpace.csMulti)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            foreach (IChannel channel in channels)
            {
                // A channel is reported only when all of these hold: it is enabled, neither it nor
                // its color definition is multi-ICC, it is a spot color with an ICC color
                // definition, and it was not found in the database.
                if (channel.Enabled &&
                    !channel.IsMultiICC &&
                    !channel.ColorDefinition.IsMultiICC &&
                    channel.ColorDefinition.ChannelColor == ChannelType.SpotColor &&
                    channel.ColorDefinition.ColorType == CPTypes.ColorDefinition.ColorDefinition.colorType.ICC &&
                    !channel.ColorDefinition.FoundInDB)
                {
                    // Names are not checked for repeats, so the same spot color in two frames is
                    // listed twice.
                    missingSpotColors.Add(channel.ChannelName);
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult CheckScreeningOfChannels(List<IFrame> frames, out bool isScreeningOfChannelsValid)
        {
            // Starts valid. Any failing channel in any frame turns it false, and nothing turns it
            // back.
            isScreeningOfChannelsValid = true;

            /* Here will be checked for each element if screening is allowed */

            List<IChannel> channels = new List<IChannel>();

            foreach (IFrame frame in frames)
            {
                // The shared list is cleared for each frame, so only that frame's channels are
                // examined.
                channels.Clear();
                IQuarorioResult r = AddChildChannelsToList(frame, channels, recursive: false);

                if (r.Succeeded == false)
                {
                    return r;
                }

                r = IsOneBitFile(frame, out var isOneBit);

                if (r.Succeeded == false)
                {
                    return r;
                }

                // Only frames that contain a one-bit image are examined; other frames cannot fail
                // this check.
                if (isOneBit)
                {
                    foreach (IChannel channel in channels)
                    {
                        // Channels without screen info are ignored.
                        if (channel.ScreenInfo == null)
                        {
                            continue;
                        }

                        // Disabled screening fails any channel. For black, cyan, magenta and
                        // yellow, any state other than RippingScreen fails as well.
                        if (channel.ScreenInfo.ScreenType == CPTypes.Types.ScreenState.Disable ||
                            IsProcessingNonScreen(channel.ColorDefinition.ChannelColor, channel.ScreenInfo.ScreenType))
                        {
                            isScreeningOfChannelsValid = false;
                            // The break leaves only the channel loop. The remaining frames are
                            // still scanned, but the flag cannot become true again.
                            break;
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult IsOneBitFile(IFrame frame, out bool onebit)
        {
            // Reports whether any image among the frame's direct children has one bit per channel.
            onebit = false;
            // A null frame is an error, not a frame that lacks one-bit images.
            if (frame == null)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);
            }

            IChilds childs = frame;
            if (childs == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            foreach (IJobElement element in childs.ReadOnlyChildsList)
            {
                try
                {
                    // An image without a source description throws here, and the catch turns that
                    // into an error result.
                    if (element is IImage image && image.SourceImageDescription.BitsPerChannel == 1)
                    {
                        onebit = true;
                        return QuarorioResultFactory.GetSuccess();
                    }
                }
                catch (Exception e)
                {
                    return QuarorioResultFactory.GetErrorFromException(e);
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private bool IsProcessingNonScreen(ChannelType channelType, CPTypes.Types.ScreenState screenState)
        {
            // Returns true only for the four process colors when their state is not RippingScreen.
            // For example, Cyan with Disable gives true, while a spot channel gives false whatever
            // its state.
            switch (channelType)
            {
                case ChannelType.Black:
                case ChannelType.Cyan:
                case ChannelType.Magenta:
                case ChannelType.Yellow:
                    if (screenState != CPTypes.Types.ScreenState.RippingScreen)
                    {
                        return true;
                    }

                    break;
            }

            return false;
        }

        private IQuarorioResult AddChildChannelsToList(IJobElement jobElement, List<IChannel> channels, bool recursive)
        {
            // A null element is an error. An element that has no children adds nothing and
            // succeeds.
            if (jobElement == null)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);
            }

            IChilds childs = jobElement as IChilds;
            if (childs == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            // Adds the channels of every child image to the list, skipping channels the list
            // already contains. With recursive set it descends into each child, but every caller
            // here passes false.
            foreach (IJobElement element in childs.ReadOnlyChildsList)
            {
                try
                {
                    if (element is IImage image)
                    {
                        foreach (IChannel channel in image.Channels)
                        {
                            if (!channels.Contains(channel))
                            {
                                channels.Add(channel);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception while reading an image's channels ends the walk with an error.
                    // Channels added before it stay in the list.
                    return QuarorioResultFactory.GetErrorFromException(e);
                }

                if (recursive)
                {
                    IQuarorioResult res = AddChildChannelsToList(element, channels, recursive);

                    if (res.Succeeded == false)
                    {
                        return res;
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private bool IsCalibratedOrPaperFeedAdjustmentJob(IJob iJob)
        {
            // A job is exempt from the confirmation step when it is a calibration or paper-feed
            // job, when the container ID is set and its calibration is up to date on the job's
            // printer, or when no container ID is set but a calibration is named.
            if (iJob.Purpose == PrintJobPurpose.Calibration)
            {
                return true;
            }

            if (iJob.Purpose == PrintJobPurpose.PaperFeedAdjustment)
            {
                return true;
            }

            Guid caliContainerID = iJob.ColorProcess.CaliContainerID;

            if (caliContainerID != Guid.Empty && _environment.IsCalibrationUpToDate(iJob.Printer, caliContainerID))
            {
                return true;
            }

            // Without a container ID, any non-empty calibration string is enough; no up-to-date
            // check is made for it.
            if (caliContainerID == Guid.Empty && !string.IsNullOrEmpty(iJob.ColorProcess.Calibration))
            {
                return true;
            }

            return false;
        }

        private IQuarorioResult CheckOpenColorProjectUpdateDate(List<IFrame> frames)
        {
            // Checks each frame that uses an MxN standard against the last change date its
            // OpenColor project reports. The first frame that gives a warning or error ends the
            // scan.
            foreach (IFrame frame in frames)
            {
                var pPMStandard = frame.TryToGetColorProcessStandard();

                // Frames whose standard is missing or is not an MxN profile are skipped.
                if (pPMStandard == null || !(pPMStandard.TypeOfProfile == ProfileType.MxnProfile))
                {
                    continue;
                }

                var detailMXNSettings = _environment.GetStandardDetailMXNSettings(pPMStandard.StandardDetailID);

                if (string.IsNullOrEmpty(detailMXNSettings))
                {
                    // An MxN standard without stored settings is an error.
                    return QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);
                }

                MxnStandardProperties mxnProperties = new MxnStandardProperties();
                mxnProperties.SetXml(detailMXNSettings);

                // The service is created again for each MxN frame from that standard's database
                // connection and then read back through the environment.
                _environment.CreateMcpService(mxnProperties.DatabaseConnection);


                if (_environment.McpService == null)
                {
                    // A missing service is returned as NotFound through GetError, unlike the
                    // NotFound warning further below.
                    return QuarorioResultFactory.GetError(QuarorioResultType.NotFound);
                }

                CPTypes.ColorProcessing.IMXN mxnProfile = pPMStandard.UsedProfile as CPTypes.ColorProcessing.IMXN;

                // When the used profile is not an MxN profile, the frame passes.
                if (mxnProfile != null)
                {
                    // check for image channel translation
                    bool hasChannelTranslation = false;

                    // Channel translation is only looked for when the service uses OpenAPI V2.
                    if (_environment.McpService.IsOpenAPIV2)
                    {
                        foreach (IJobElement child in frame.ReadOnlyChildsList)
                        {
                            if (child is IImage image)
                            {
                                var descriptionCxFColorDefinitions = image.SourceImageDescription?.CxFColorDefinitions;

                                if (descriptionCxFColorDefinitions?.Count > 0)
                                {
                                    // An image qualifies when its last channel order came from the
                                    // catalog, or was None with a source method of Catalog or
                                    // CopyCxF. Translation is then present if any channel has an
                                    // ICC or ICCGray definition. The first qualifying image
                                    // decides, even when the answer is false.
                                    if (image.LastChannelOrderCreationMethod == CPTypes.Image.ChannelOrder.Method.Catalog ||
                                        (image.LastChannelOrderCreationMethod == CPTypes.Image.ChannelOrder.Method.None &&
                                         (image.LastChannelOrderCreationMethodSrc == CPTypes.Image.ChannelOrder.Method.Catalog || image.LastChannelOrderCreationMethodSrc == CPTypes.Image.ChannelOrder.Method.CopyCxF)))
                                    {
                                        hasChannelTranslation = image.Channels.Any((i) => i.ColorDefinition.ColorType == CPTypes.ColorDefinition.ColorDefinition.colorType.ICCGray || i.ColorDefinition.ColorType == CPTypes.ColorDefinition.ColorDefinition.colorType.ICC);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    string lastChangeDateTime = _environment.McpService.GetProjectLastChangeDate(mxnProperties.OpenColorProjectId);

                    // Dot proofs use the dot proof profile; every other proof type uses the
                    // contone profile.
                    string profilePath = pPMStandard.ProofType == (int)CPTypes.Types.OneBitProofType.DotProof ? mxnProfile.DotProofProfile : mxnProfile.ContoneProfile;

                    // "-" as the date means the service has none. With a preview profile, this is
                    // reported as NotFound.
                    if (lastChangeDateTime == "-" && profilePath.EndsWith("preview.mxn", StringComparison.Ordinal) == true)
                    {
                        return QuarorioResultFactory.GetWarning(QuarorioResultType.NotFound);
                    }

                    // A real date that differs, once parsed, from the profile's stored change date
                    // asks for confirmation, unless the images carry a channel translation. A "-"
                    // with a profile that is not a preview profile passes.
                    if (lastChangeDateTime != "-" && OpenColorProject.GetProjectDate(lastChangeDateTime) != mxnProfile.LastChangeDate && !hasChannelTranslation)
                    {
                        return QuarorioResultFactory.GetWarning(QuarorioResultType.UnspecWarning);
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult CheckPaperSize(Guid printerPaperID, PaperDbUtil.DbPaper jobPaper, PaperDbUtil.DbPaper printerPaper, IJob iJob, ref WaitForUserActionUseCase waitForUserActionUseCase)
        {
            // Mixing roll and sheet paper, or a job paper type different from the given
            // calibration paper ID, is a use-case error, and the sizes are not compared.
            if (jobPaper.paperRoll != printerPaper.paperRoll || iJob.ColorProcess.PaperTypeID != printerPaperID)
            {
                waitForUserActionUseCase = WaitForUserActionUseCase.UseCaseError;
                return QuarorioResultFactory.GetSuccess();
            }

            double printerPaperSizeInHasUnit = printerPaper.paperWidth;
            double printerPaperSizeInHeight = printerPaper.paperHeight;

            // The printer's sizes are converted into the job's unit so that both are compared in
            // one unit.
            if (jobPaper.paperUnit != printerPaper.paperUnit)
            {
                printerPaperSizeInHasUnit = _environment.DbUnitHlp.ConvertLength(printerPaper.paperUnit, jobPaper.paperUnit, printerPaper.paperWidth);
                printerPaperSizeInHeight = _environment.DbUnitHlp.ConvertLength(printerPaper.paperUnit, jobPaper.paperUnit, printerPaper.paperHeight);
            }

            // Convert from double to int.
            int jobPaperWidth = (int)(jobPaper.paperWidth * 100);
            // Scaling by 100 and truncating compares to two decimal places. A job width of 21.004
            // gives 2100 and a printer width of 21.0 gives 2100, so the job counts as fitting.
            int printerPaperWidth = (int)(printerPaperSizeInHasUnit * 100);

            if (jobPaperWidth > printerPaperWidth)
            {
                waitForUserActionUseCase = WaitForUserActionUseCase.PaperSizeWarning;
                return QuarorioResultFactory.GetSuccess();
            }

            // Both roll flags are equal at this point. Heights are compared only for sheets; for
            // rolls only the width is checked.
            if (jobPaper.paperRoll == false && printerPaper.paperRoll == false)
            {
                int jobPaperHeight = (int)(jobPaper.paperHeight * 100);
                int printerPaperHeight = (int)(printerPaperSizeInHeight * 100);

                if (jobPaperHeight > printerPaperHeight)
                {
                    waitForUserActionUseCase = WaitForUserActionUseCase.PaperSizeWarning;
                    return QuarorioResultFactory.GetSuccess();
                }
            }

            // Paper that fits leaves the ref value untouched, so the value the caller passed in is
            // kept.
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion
    }
}
