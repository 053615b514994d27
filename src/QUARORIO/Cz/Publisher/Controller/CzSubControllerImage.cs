/*
 * Turns a frame task's update items into image status updates and keeps the related job ticket's
 * state in step with its images. Preprocessing stores the task and calls FrameUpdated once per
 * distinct image ID. FrameUpdated reloads the image and skips it when its state and proof
 * verification checksum match what was last transmitted; otherwise it parses the proof
 * verification XML, works out the leading state among the page's reprints and adds a
 * CpImageStatusUpdate to the shared data object. While the leading state is worked out, the job
 * ticket may be moved to Processing, ProcessingError or Ready and registered with the dispatcher.
 * Reported images are collected in a field and written back with their transmitted checksum and
 * timestamp only after Postprocessing sees a successful result, while ErrorProcessing counts
 * failures on the task.
 */
using QUARORIO.Cz.Network;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using System.Collections.ObjectModel;
using System.Globalization;

using BasicTools;
using BasicTools.Logging;
using QUARORIO.Cz.Network.Data;
using QUARORIO.Cz.Network.Utility;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.CPTypes.System;
using QUARORIO.Cz.Publisher.Dispatcher;

namespace QUARORIO.Cz.Publisher.Controller
{
    /// <summary>
    /// Overrides the processing hooks of CzSubControllerBase for CzFrameTask and fills the
    /// inherited _dataObject with image status updates built from the database state of each
    /// updated image.
    /// </summary>
    [ComVisible(false)]
    class CzSubControllerImage : CzSubControllerBase<CzFrameTask>
    {
        #region Fields

        /// <summary>
        /// Task of the current run, set by Preprocessing and read by ToString, GetUpdateItemIds and
        /// ErrorProcessing; GetUpdateItemIds needs it to be non-null.
        /// </summary>
        private CzFrameTask _task;
        /// <summary>
        /// Images whose status went into the data object, kept as one entry per image by Equals,
        /// because FrameUpdated removes an equal entry before adding the new one; Postprocessing
        /// writes them to the database after a successful send.
        /// </summary>
        private ICollection<DTOGalvaFenImage> _updatedGalvaFenImages = new Collection<DTOGalvaFenImage>();

        #endregion

        #region Constructors

        public CzSubControllerImage()
        {
        }

        #endregion

        #region Destructors

        #endregion

        #region Properties

        #endregion

        #region Methods

        /// <summary>
        /// Label for traces: "Image" before any task is set, "Image &lt;id&gt;" when the task has
        /// one distinct image, otherwise "Image &lt;count&gt;"; three update items with two
        /// distinct IDs give "Image 2".
        /// </summary>
        public override string ToString()
        {
            if (_task == null)
            {
                return "Image";
            }
            List<Guid> updateItems = GetUpdateItemIds();
            if (updateItems.Count == 1)
            {
                return "Image " + updateItems[0];
            }
            return "Image " + updateItems.Count;
        }

        /// <summary>
        /// Calls FrameUpdated once per distinct image ID in task order, so repeated update items
        /// for one image produce a single status update. Returns true even when no image needed
        /// sending.
        /// </summary>
        protected override bool Preprocessing(CzFrameTask task)
        {
            _task = task;

            List<Guid> updateItems = GetUpdateItemIds();
            updateItems.ForEach(id => FrameUpdated(id));
            
            return true;
        }

        /// <summary>
        /// Distinct IDs of the task's update items in first-seen order; IDs A, B, A give [A, B].
        /// </summary>
        private List<Guid> GetUpdateItemIds()
        {
            List<Guid> updateItems = new List<Guid>();
            foreach (UpdateItem item in _task.UpdateItems)
            {
                if (!updateItems.Contains(item.ID))
                {
                    updateItems.Add(item.ID);
                }
            }
            return updateItems;
        }

        protected override bool Postprocessing(CzFrameTask task, CzResultData result)
        {
            // On any non-success result nothing is written back, so the database keeps the
            // previous TransmittedState and checksum and FrameUpdated will treat the image as
            // changed on its next call.
            if (result.Result != CzResult.Success)
            {
                return false;
            }
            // TransmittedState already holds the status set by FrameUpdated, so the NotStarted
            // check below refers to the status that was just reported.
            foreach (DTOGalvaFenImage galvaFenImage in _updatedGalvaFenImages)
            {
                // Only images reported as NotStarted get a fresh TransmittedTimestamp.
                // GetOldestGalvaFenImage orders reprints by this value.
                if (galvaFenImage.TransmittedState == CzImageState.NotStarted.ToString())
                {
                    galvaFenImage.TransmittedTimestamp = DateTime.Now;
                }

                // Storing the checksum of the XML that was reported lets FrameUpdated skip the
                // image next time unless State or the XML has changed.
                galvaFenImage.TransmittedProofVerificationResultChecksum = Checksum.GetChecksumForString(galvaFenImage.ProofVerificationResultXml);

                // Also persists State and ShadowState when
                // PrepareDifferentDataForSendingAndCheckJobticketState switched the image to
                // shadow handling.
                Environment.GalvaFenDb.AddOrUpdateGalvaFenImage(galvaFenImage);
            }
            return true;
        }

        protected override TaskResult ErrorProcessing(CzResultData result)
        {
            // Retry counts errors on the task: at 0, 1 and 2 it is raised to 1, 2 and 3 and Failed
            // is returned; at 3 the error is traced, an application event is written and Succedeed
            // is returned.
            if (_task.Retry < 3)
            {
                _task.Retry += 1;
                return TaskResult.Failed;
            }
            Trace(TraceLevels.Error, "FrameTask retry exceeded");
            Environment.JCSystem.DbCommon.WriteApplicationEvent(
                    QUARORIO.Localized.Resources.Properties.Resources.ApplicationEventGalvaFen_Deliver,
                    QUARORIO.Localized.Resources.Properties.Resources.ApplicationEvent_GalvaFenData_SendingFailed
                );
            return TaskResult.Succedeed;
        }


        /// <summary>
        /// True when this image's state, or its shadow state, equals the leading state among all
        /// images of the ticket that share its UserFriendlyName. The leading state is computed
        /// from ShadowState when useShadowState is set, otherwise from State.
        /// </summary>
        internal static bool IsMostAliveGalvaFenImageForSomePage(DTOGalvaFenImage galvaFenImage, DTOGalvaFenImage[] allGalvaFenImagesForJobticket, bool useShadowState = false)
        {
            // Groups by UserFriendlyName only. Callers pass an image taken from the same array, so
            // the list holds at least that image, which the state calculation needs because it
            // reads the first element.
            List<DTOGalvaFenImage> relatedImageFrames = new List<DTOGalvaFenImage>();
            foreach (DTOGalvaFenImage localGalvaFenImage in allGalvaFenImagesForJobticket)
            {
                if (localGalvaFenImage.UserFriendlyName == galvaFenImage.UserFriendlyName)
                {
                    relatedImageFrames.Add(localGalvaFenImage);
                }
            }

            // States are compared as text against the enum name, so the stored text must match a
            // CzImageState name exactly for a true result.
            string imageStateOfTheImage = galvaFenImage.State;
            CzImageState leadingState;
            if (useShadowState)
            {
                imageStateOfTheImage = galvaFenImage.ShadowState;
                leadingState = CalculateMostAliveShaddowState(relatedImageFrames);
            }
            else
            {
                leadingState = CalculateMostAliveState(relatedImageFrames);
            }


            if (leadingState.ToString() == imageStateOfTheImage)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Reports one image's status when it has changed since the last transmission; an ID with
        /// no stored image is ignored.
        /// </summary>
        internal void FrameUpdated(Guid galvaFenImageId)
        {
            DTOGalvaFenImage updatedGalvaFenImage;
            Environment.GalvaFenDb.GetGalvaFenImage(galvaFenImageId, out updatedGalvaFenImage);
            if (updatedGalvaFenImage == null)
            {
                return;
            }

            // Nothing to send when both the state and the checksum of the proof verification XML
            // equal the values stored after the last successful transmission; a change in either
            // one leads to a full update.
            if (updatedGalvaFenImage.State == updatedGalvaFenImage.TransmittedState &&
                Checksum.GetChecksumForString(updatedGalvaFenImage.ProofVerificationResultXml) == updatedGalvaFenImage.TransmittedProofVerificationResultChecksum)
            {
                return;
            }

            Trace(TraceLevels.Verbose, "Image State or PCI Update " + updatedGalvaFenImage.State + " " + updatedGalvaFenImage.TransmittedState);
            // Parsed before any state logic, so an XML error here throws out of FrameUpdated
            // before an update is added or the ticket is touched.
            ICollection<CpProofVerificationResult> proofVerificationResults = GetProofVerificationResults(updatedGalvaFenImage);
            // Besides building the update, this may change the job ticket state and, for a
            // user-deleted page, the image's State and ShadowState.
            CpImageStatusUpdate update = PrepareDifferentDataForSendingAndCheckJobticketState(updatedGalvaFenImage, proofVerificationResults);
            AddStatusUpdate(update);

            // Iterates over a copy because removing from the collection while enumerating it would
            // throw.
            List<DTOGalvaFenImage> localList = new List<DTOGalvaFenImage>(_updatedGalvaFenImages);
            foreach (DTOGalvaFenImage galvaFenImage in localList)
            {
                if (galvaFenImage.Equals(updatedGalvaFenImage))
                {
                    _updatedGalvaFenImages.Remove(galvaFenImage);
                }
            }
            // Records the reported status on the in-memory object only; Postprocessing persists it
            // once the send succeeds.
            updatedGalvaFenImage.TransmittedState = update.NewStatus.ToString();
            _updatedGalvaFenImages.Add(updatedGalvaFenImage);
        }

        /// <summary>
        /// Creates the processing data object on first use, so later updates accumulate in the same
        /// CpProcessingDataObject.
        /// </summary>
        private void AddStatusUpdate(CpImageStatusUpdate update)
        {
            if (_dataObject == null)
            {
                _dataObject = new CpProcessingDataObject();
            }
            (_dataObject as CpProcessingDataObject).ImageStatusUpdates.Add(update);
        }

        /// <summary>
        /// Moves the ticket back to Processing: a Ready ticket always goes there, while a Completed
        /// or ProcessingError ticket does so only when all its files pass IsAllFramesCreated and no
        /// Deleted image leads its page.
        /// </summary>
        private void CheckIfJobticketGoesToProcessingStateAgain(DTOGalvaFenJobTicket relatedGalvaFenJobticket)
        {
            if (relatedGalvaFenJobticket.State == JobTicketState.Ready)
            {
                relatedGalvaFenJobticket.State = JobTicketState.Processing;
                Environment.Dispatcher.RegisterJobStateTask(relatedGalvaFenJobticket);
            }
            else if (relatedGalvaFenJobticket.State == JobTicketState.Completed ||
                relatedGalvaFenJobticket.State == JobTicketState.ProcessingError)
            {
                // Until all files pass the check, a Completed or ProcessingError ticket keeps its
                // state.
                if (IsAllFramesCreated(relatedGalvaFenJobticket) == false)
                {
                    return;
                }

                // Set when a Deleted image still holds the leading state for its UserFriendlyName,
                // which blocks the change back to Processing.
                bool wasEditingDetected = false;
                List<DTOGalvaFenImage> allGalvaFenImagesForJobticket = new List<DTOGalvaFenImage>();
                Environment.GalvaFenDb.GetGalvaFenImagesForJobticket(out allGalvaFenImagesForJobticket, relatedGalvaFenJobticket.ID);

                foreach (DTOGalvaFenImage galvaFenImage in allGalvaFenImagesForJobticket)
                {
                    if (galvaFenImage.State == CzImageState.Deleted.ToString())
                    {
                        if (IsMostAliveGalvaFenImageForSomePage(galvaFenImage, allGalvaFenImagesForJobticket.ToArray()) == true)
                        {
                            wasEditingDetected = true;
                            break;
                        }
                    }
                }
                if (wasEditingDetected == false)
                {
                    relatedGalvaFenJobticket.State = JobTicketState.Processing;
                    Environment.Dispatcher.RegisterJobStateTask(relatedGalvaFenJobticket);
                }
            }
        }

        /// <summary>
        /// Marks the ticket ProcessingError unless it is already ProcessingError or Completed. A
        /// DeletedByUser leading state leaves a Ready ticket unchanged.
        /// </summary>
        private void CheckIfJobticketGoesToProcessingErrorState(DTOGalvaFenJobTicket relatedGalvaFenJobticket, CzImageState mostAliveState)
        {
            if (mostAliveState == CzImageState.DeletedByUser && JobTicketState.Ready == relatedGalvaFenJobticket.State)
            {
                return;
            }

            if (JobTicketState.ProcessingError != relatedGalvaFenJobticket.State &&
                JobTicketState.Completed != relatedGalvaFenJobticket.State &&
                JobTicketState.Completed != relatedGalvaFenJobticket.State)
            {
                relatedGalvaFenJobticket.State = JobTicketState.ProcessingError;
                Environment.Dispatcher.RegisterJobStateTask(relatedGalvaFenJobticket);
            }
        }

        /// <summary>
        /// Sets the ticket to Ready only when every image that leads its page has state Editing, or
        /// shadow state Editing when useShadowState is set, and the ticket is Processing or all its
        /// files pass IsAllFramesCreated.
        /// </summary>
        private void CheckIfJobticketGoesToCompletedState(DTOGalvaFenJobTicket relatedGalvaFenJobticket, bool useShadowState)
        {
            List<DTOGalvaFenImage> allGalvaFenImagesForJobticket = new List<DTOGalvaFenImage>();
            Environment.GalvaFenDb.GetGalvaFenImagesForJobticket(out allGalvaFenImagesForJobticket, relatedGalvaFenJobticket.ID);
            // A ticket without images is left unchanged.
            if (allGalvaFenImagesForJobticket.Count == 0)
            {
                return;
            }

            foreach (DTOGalvaFenImage galvaFenImage in allGalvaFenImagesForJobticket)
            {
                string stateOfTheImage = galvaFenImage.State;
                if (useShadowState)
                {
                    stateOfTheImage = galvaFenImage.ShadowState;
                }
                // Any non-Editing image that leads its page, such as a Ready frame ranking above
                // an Editing reprint, stops the change to Ready.
                if (stateOfTheImage != CzImageState.Editing.ToString() && IsMostAliveGalvaFenImageForSomePage(galvaFenImage, allGalvaFenImagesForJobticket.ToArray(), useShadowState) == true)//check all reprints
                {
                    return;
                }
            }


            // A Processing ticket skips the file check; any other state needs IsAllFramesCreated
            // to be true.
            if (relatedGalvaFenJobticket.State != JobTicketState.Processing &&
                !IsAllFramesCreated(relatedGalvaFenJobticket))
            {
                return;
            }

            relatedGalvaFenJobticket.State = JobTicketState.Ready;
            Environment.Dispatcher.RegisterJobStateTask(relatedGalvaFenJobticket);
        }

        /// <summary>
        /// True only when the ticket has at least one file and every file that GetFile returns has
        /// Status 7; a file that comes back as null is skipped rather than failing the check.
        /// </summary>
        private bool IsAllFramesCreated(DTOGalvaFenJobTicket relatedGalvaFenJobticket)
        {
            List<DTOGalvaFenFile> galvaFenFiles = new List<DTOGalvaFenFile>();
            Environment.GalvaFenDb.GetGalvaFenFilesForJobticket(relatedGalvaFenJobticket.ID, out galvaFenFiles);

            if (galvaFenFiles.Count == 0)
            {
                return false;
            }

            foreach (DTOGalvaFenFile galvaFenFile in galvaFenFiles)
            {
                DTOFile currentFile = null;
                Environment.GalvaFenDb.GetFile(galvaFenFile.FileId, out currentFile);
                if (currentFile != null && currentFile.Status != 7)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Turns ProofVerificationResultXml into one CpProofVerificationResult per
        /// ProofVerifications/Strip element; null or empty XML gives an empty collection. Each
        /// EvaluationResult element carries another XML document as text, which the two frame
        /// methods parse separately.
        /// </summary>
        private ICollection<CpProofVerificationResult> GetProofVerificationResults(DTOGalvaFenImage updatedGalvaFenImage)
        {
            ICollection<CpProofVerificationResult> result = new Collection<CpProofVerificationResult>();

            if (!string.IsNullOrEmpty(updatedGalvaFenImage.ProofVerificationResultXml))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Clearing the resolver keeps LoadXml from resolving external resources referenced
                // in the stored XML.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(updatedGalvaFenImage.ProofVerificationResultXml);

                XmlNodeList strips = xmlDoc.SelectNodes("ProofVerifications/Strip");
                if (strips != null)
                {
                    CpProofVerificationResult proofVerificationForFrame;
                    foreach (XmlNode strip in strips)
                    {
                        proofVerificationForFrame = new CpProofVerificationResult();

                        XmlNode stripId = strip.SelectSingleNode("StripId");
                        // StripId must be Guid text; a missing node or malformed text throws and
                        // ends the whole parse.
                        proofVerificationForFrame.StripID = new Guid(stripId.InnerText);

                        XmlNode stripName = strip.SelectSingleNode("StripName");
                        proofVerificationForFrame.StripName = stripName.InnerText;

                        XmlNodeList evaluationResults = strip.SelectNodes("EvaluationResults/EvaluationResult");
                        string[] frameInlineResults = new string[evaluationResults.Count];
                        for (int i = 0; i < evaluationResults.Count; i++)
                        {
                            frameInlineResults[i] = evaluationResults[i].InnerText;
                        }

                        // Both calls receive the same strings; each keeps only the documents
                        // carrying its own section (Standard for rule results,
                        // Results/DerivedStatistics for spot colors), so one document can feed
                        // both.
                        proofVerificationForFrame.VerificationResults = GetFrameProofVerificationResults(frameInlineResults);
                        proofVerificationForFrame.SpotColorVerificationResults = GetFrameProofSpotColorVerificationResults(frameInlineResults);
                        result.Add(proofVerificationForFrame);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds one spot color result per evaluation document that has non-empty text and a
        /// Results/DerivedStatistics node; other documents are skipped. Each statistic is 0 when
        /// its node is missing and -1 when its text does not parse.
        /// </summary>
        private ICollection<CpSpotColorVerificationResult> GetFrameProofSpotColorVerificationResults(string[] frameInlineStatus)
        {
            ICollection<CpSpotColorVerificationResult> result = new Collection<CpSpotColorVerificationResult>();

            if (frameInlineStatus != null && frameInlineStatus.Length > 0)
            {
                for (int i = 0; i < frameInlineStatus.Length; i++)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(frameInlineStatus[i]);

                    if (xmlDoc != null && !string.IsNullOrEmpty(xmlDoc.InnerText) && xmlDoc.SelectSingleNode("ProofControlData/Results/DerivedStatistics") != null)
                    {
                        double MaxDeltaEOverall = 0;
                        double MaxDeltaEInGamut = 0;
                        double AverageDeltaEInGamut = 0;
                        ICollection<CpSpotColorVerificationData> SamplesCollection = new Collection<CpSpotColorVerificationData>();

                        if (xmlDoc.SelectSingleNode("ProofControlData/Results/DerivedStatistics/MaxDeltaEOverall") != null)
                        {
                            string valueMaxDeltaEOverall = xmlDoc.SelectSingleNode("ProofControlData/Results/DerivedStatistics/MaxDeltaEOverall").InnerText;
                            // Invariant culture with decimal point, sign and thousands separators
                            // allowed: "1,234.5" gives 1234.5, while "1.2e3" or " 2.5" fail
                            // because exponents and surrounding white space are not allowed, so
                            // the value becomes -1.
                            if (!Double.TryParse(valueMaxDeltaEOverall, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands,
                                CultureInfo.InvariantCulture, out MaxDeltaEOverall))
                            {
                                MaxDeltaEOverall = -1;
                            }
                        }

                        if (xmlDoc.SelectSingleNode("ProofControlData/Results/DerivedStatistics/MaxDeltaEInGamut") != null)
                        {
                            string valueMaxDeltaEInGamut = xmlDoc.SelectSingleNode("ProofControlData/Results/DerivedStatistics/MaxDeltaEInGamut").InnerText;
                            if (!Double.TryParse(valueMaxDeltaEInGamut, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands,
                                CultureInfo.InvariantCulture, out MaxDeltaEInGamut))
                            {
                                MaxDeltaEInGamut = -1;
                            }
                        }

                        if (xmlDoc.SelectSingleNode("ProofControlData/Results/DerivedStatistics/AverageDeltaEInGamut") != null)
                        {
                            string valueAverageDeltaEInGamut = xmlDoc.SelectSingleNode("ProofControlData/Results/DerivedStatistics/AverageDeltaEInGamut").InnerText;
                            if (!Double.TryParse(valueAverageDeltaEInGamut, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands,
                                CultureInfo.InvariantCulture, out AverageDeltaEInGamut))
                            {
                                AverageDeltaEInGamut = -1;
                            }
                        }

                        // Each SpotColorEntry becomes one sample; with no entries the samples
                        // collection stays empty.
                        if (xmlDoc.SelectNodes("ProofControlData/Results/SamplesCollection/SpotColorEntry") != null)
                        {
                            XmlNodeList SpotColorEntryNodes = xmlDoc.SelectNodes("ProofControlData/Results/SamplesCollection/SpotColorEntry");
                            foreach (XmlNode SpotColorEntryNode in SpotColorEntryNodes)
                            {
                                CpSpotColorVerificationData Sample = CreateCpSpotColorVerificationData(SpotColorEntryNode);
                                SamplesCollection.Add(Sample);
                            }
                        }

                        CpSpotColorVerificationResult proofSpotColorVerificationForFrame = new CpSpotColorVerificationResult(
                            MaxDeltaEOverall,
                            MaxDeltaEInGamut,
                            AverageDeltaEInGamut,
                            SamplesCollection);

                        result.Add(proofSpotColorVerificationForFrame);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one SpotColorEntry: a missing SpotName leaves the name unset, DeltaE follows the
        /// same rule as the statistics (0 if missing, -1 if unparsable), and IsOutOfPrinterGamut is
        /// true only for text bool.TryParse reads as true, such as "true" or "True"; "1" gives
        /// false.
        /// </summary>
        private CpSpotColorVerificationData CreateCpSpotColorVerificationData(XmlNode node)
        {
            CpSpotColorVerificationData SpotColorVerification = new CpSpotColorVerificationData();
            
            if (node.SelectSingleNode("SpotName") != null)
            {
                SpotColorVerification.SpotColorName = node.SelectSingleNode("SpotName").InnerText;
            }

            double value = 0;
            if (node.SelectSingleNode("DeltaE") != null)
            {
                if (!Double.TryParse(node.SelectSingleNode("DeltaE").InnerText, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, 
                    CultureInfo.InvariantCulture, out value))
                {
                    value = -1;
                }
            }
            SpotColorVerification.DeltaE = value;

            bool isOutOfPrinterGamut = false;
            if (node.SelectSingleNode("IsOutOfPrinterGamut") != null)
            {
                bool.TryParse(node.SelectSingleNode("IsOutOfPrinterGamut").InnerText, out isOutOfPrinterGamut);
            }
            SpotColorVerification.IsOutOfPrinterGamut = isOutOfPrinterGamut;

            return SpotColorVerification;
        }

        /// <summary>
        /// For every evaluation document with a Standard section, adds the average rule, then the
        /// maximum rule, then the custom rules. The Analysis, Avg_dE and Max_dE nodes must exist,
        /// since the rule methods read them without checks.
        /// </summary>
        private ICollection<CpVerificationResult> GetFrameProofVerificationResults(string[] frameInlineStatus)
        {
            ICollection<CpVerificationResult> result = new Collection<CpVerificationResult>();

            if (frameInlineStatus != null && frameInlineStatus.Length > 0)
            {
                for (int i = 0; i < frameInlineStatus.Length; i++)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(frameInlineStatus[i]);

                    if (xmlDoc != null && !string.IsNullOrEmpty(xmlDoc.InnerText) && xmlDoc.SelectSingleNode("ProofControlData/Standard") != null)
                    {
                        CpVerificationResult custom = GetAverageRule(xmlDoc);
                        result.Add(custom);

                        custom = GetMaximumRule(xmlDoc);
                        result.Add(custom);

                        XmlNodeList standardRules = xmlDoc.SelectNodes("ProofControlData/Standard/Rules");
                        XmlNodeList resultRules = xmlDoc.SelectNodes("ProofControlData/Results/Rules");

                        // Standard and result rules are paired by position, so they are used only
                        // when the counts match; with a mismatch the document contributes just the
                        // average and maximum results.
                        if (standardRules.Count == resultRules.Count)
                        {
                            for (int c = 0; c < standardRules.Count; c++)
                            {
                                custom = GetRule(standardRules[c], resultRules[c]);
                                result.Add(custom);
                            }
                        }
                    }
                }
            }
            return result;
        }

        private CpVerificationResult GetAverageRule(XmlDocument xmlDoc)
        {
            CpVerificationResult result = null;

            XmlNode node = xmlDoc.SelectSingleNode("ProofControlData/Standard/Analysis");
            string analysis = node.InnerText;

            node = xmlDoc.SelectSingleNode("ProofControlData/Standard/Avg_dE");
            string valueText = node.InnerText;
            Double avgExpected = Convert.ToDouble(valueText, CultureInfo.InvariantCulture);

            node = xmlDoc.SelectSingleNode("ProofControlData/Results/Avg_dE");
            valueText = node.InnerText;
            Double avgGot = Convert.ToDouble(valueText, CultureInfo.InvariantCulture);

            bool passed = avgExpected > avgGot;

            result = CpVerificationResult.CreateAverage("avg", analysis, avgExpected, avgGot, passed);

            return result;
        }

        /// <summary>
        /// Same rule as GetAverageRule applied to Max_dE: the measured maximum must be strictly
        /// below the expected maximum.
        /// </summary>
        private CpVerificationResult GetMaximumRule(XmlDocument xmlDoc)
        {
            CpVerificationResult result = null;

            XmlNode node = xmlDoc.SelectSingleNode("ProofControlData/Standard/Analysis");
            string analysis = node.InnerText;

            node = xmlDoc.SelectSingleNode("ProofControlData/Standard/Max_dE");
            string valueText = node.InnerText;
            Double maxExpected = Convert.ToDouble(valueText, CultureInfo.InvariantCulture);

            node = xmlDoc.SelectSingleNode("ProofControlData/Results/Max_dE");
            valueText = node.InnerText;
            Double maxGot = Convert.ToDouble(valueText, CultureInfo.InvariantCulture);

            bool passed = maxExpected > maxGot;

            result = CpVerificationResult.CreateMaximum("max", analysis, maxExpected, maxGot, passed);

            return result;
        }

        /// <summary>
        /// Builds a custom rule from a paired standard and result node. Unlike the average and
        /// maximum rules, passed comes from the reported Result text, compared case-insensitively
        /// with "Passed", not from comparing Criteria with Rule_dE.
        /// </summary>
        private CpVerificationResult GetRule(XmlNode standardRulesNode, XmlNode resultRulesNode)
        {
            CpVerificationResult result = null;

            Dictionary<string, string> ruleName = new Dictionary<string, string>();
            XmlNodeList names = standardRulesNode.SelectNodes("RuleName");
            foreach (XmlNode name in names)
            {
                // Maps culture to localized rule name; two RuleName entries with the same Culture
                // make Dictionary.Add throw.
                ruleName.Add(name["Culture"].InnerText, name["Text"].InnerText);
            }

            XmlNode node = standardRulesNode.SelectSingleNode("RuleType");
            // ToLower without arguments uses the current culture.
            string type = node.InnerText.ToLower();

            node = standardRulesNode.SelectSingleNode("Analysis");
            string analysis = node.InnerText;

            node = standardRulesNode.SelectSingleNode("Criteria");
            string valueText = node.InnerText;
            Double expected = Convert.ToDouble(valueText, CultureInfo.InvariantCulture);

            node = resultRulesNode.SelectSingleNode("Rule_dE");
            valueText = node.InnerText;
            Double gotten = Convert.ToDouble(valueText, CultureInfo.InvariantCulture);

            node = resultRulesNode.SelectSingleNode("Result");
            string strResult = node.InnerText;

            bool passed = (string.Compare(strResult, "Passed", true) == 0);

            result = CpVerificationResult.CreateCustom(ruleName, type, analysis, expected, gotten, passed);

            return result;
        }


        /// <summary>
        /// Starts from the first entry and replaces the current leader whenever IsMoreAlive ranks
        /// an entry above it. The list must be non-empty, and every State must be an exact
        /// CzImageState name, or Enum.Parse throws.
        /// </summary>
        static private CzImageState CalculateMostAliveState(List<DTOGalvaFenImage> allImageFramesWithReprintsForSamePage)
        {
            CzImageState mostAliveState = (CzImageState)Enum.Parse(typeof(CzImageState), allImageFramesWithReprintsForSamePage[0].State);

            foreach (DTOGalvaFenImage imageFrame in allImageFramesWithReprintsForSamePage)
            {
                CzImageState relatedImageState = (CzImageState)Enum.Parse(typeof(CzImageState), imageFrame.State);
                if (IsMoreAlive(relatedImageState, mostAliveState))
                {
                    mostAliveState = relatedImageState;
                }
            }
            return mostAliveState;
        }

        /// <summary>
        /// Same scan over ShadowState; every entry needs a parsable shadow state, not only the
        /// user-deleted ones.
        /// </summary>
        static private CzImageState CalculateMostAliveShaddowState(List<DTOGalvaFenImage> allImageFramesWithReprintsForSamePage)
        {
            CzImageState mostAliveState = (CzImageState)Enum.Parse(typeof(CzImageState), allImageFramesWithReprintsForSamePage[0].ShadowState);

            foreach (DTOGalvaFenImage imageFrame in allImageFramesWithReprintsForSamePage)
            {
                CzImageState relatedImageState = (CzImageState)Enum.Parse(typeof(CzImageState), imageFrame.ShadowState);
                if (IsMoreAlive(relatedImageState, mostAliveState))
                {
                    mostAliveState = relatedImageState;
                }
            }
            return mostAliveState;
        }

        /// <summary>
        /// Ranks states from low to high as Deleted or DeletedByUser, then Editing, then
        /// NotStarted, InProgress and Ready; true means relatedImageState replaces mostAliveState.
        /// [Deleted, Editing, InProgress] moves from Deleted to Editing to InProgress. Any state
        /// replaces a deleted one, so between the two deleted states the later entry wins.
        /// </summary>
        static private bool IsMoreAlive(CzImageState relatedImageState, CzImageState mostAliveState)
        {
            switch (mostAliveState)
            {
                case CzImageState.NotStarted:
                    if (relatedImageState == CzImageState.InProgress || relatedImageState == CzImageState.Ready)
                    {
                        return true;
                    }
                    return false;
                case CzImageState.InProgress:
                    switch (relatedImageState)
                    {
                        case CzImageState.Ready:
                            return true;
                        default:
                            break;
                    }
                    return false;
                case CzImageState.Editing:
                    switch (relatedImageState)
                    {
                        case CzImageState.Deleted:
                        case CzImageState.DeletedByUser:
                            return false;
                        default:
                            break;
                    }
                    return true;
                case CzImageState.Deleted:
                case CzImageState.DeletedByUser:
                    return true;
                case CzImageState.Ready:
                    return false;
                default:
                    break;
            }
            // An unrecognized current state is traced and treated as replaceable.
            TraceBase<CommunicationController<CzFrameTask>>.StaticTrace(TraceLevels.Error, "unknown state " + mostAliveState.ToString());
            return true;
        }

        /// <summary>
        /// Builds the update for one image and adjusts the ticket by the page's leading state. The
        /// update carries the oldest reprint's ID, ticket ID and name. The reprint list must be
        /// non-empty, because CalculateMostAliveState reads its first element.
        /// </summary>
        private CpImageStatusUpdate PrepareDifferentDataForSendingAndCheckJobticketState(DTOGalvaFenImage galvaFenImage, ICollection<CpProofVerificationResult> proofVerificationResults)
        {
            List<DTOGalvaFenImage> allImageFramesWithReprintsForSamePage = new List<DTOGalvaFenImage>();
            // Reprints of this image's page as stored in the database; the state logic below works
            // on this list, not on the task's update items.
            Environment.GalvaFenDb.GetGalvaFenImageReprints(out allImageFramesWithReprintsForSamePage, galvaFenImage);
            // Picks the frame with the earliest TransmittedTimestamp, which Postprocessing sets
            // when a NotStarted status is sent.
            DTOGalvaFenImage oldestGalvaFenImage = GetOldestGalvaFenImage(allImageFramesWithReprintsForSamePage);
            CzImageState mostAliveState = CalculateMostAliveState(allImageFramesWithReprintsForSamePage);
            Trace(TraceLevels.Verbose, "MostAliveState " + allImageFramesWithReprintsForSamePage.Count + " : " + mostAliveState);


            DTOGalvaFenTicket ticket;
            Environment.GalvaFenDb.GetGalvaFenTicket(galvaFenImage.GalvaFenTicketId, out ticket);


            // Stays empty unless a Deleted leading state, direct or shadow, supplies the newest
            // error message.
            string errorMessageText = string.Empty;


            if (mostAliveState == CzImageState.Editing)
            {
                // An Editing leader lets the ticket become Ready once every page of the ticket is
                // led by Editing.
                CheckIfJobticketGoesToCompletedState(ticket as DTOGalvaFenJobTicket, false);
            }
            else if (mostAliveState == CzImageState.Deleted)
            {
                // The error text of the reprint with the latest ShadowTimestamp goes out with the
                // Deleted status.
                errorMessageText = GetNewestErrorMessage(allImageFramesWithReprintsForSamePage);
                CheckIfJobticketGoesToProcessingErrorState(ticket as DTOGalvaFenJobTicket, mostAliveState);
            }
            else if (mostAliveState == CzImageState.DeletedByUser)
            //here we have to check whether a shadow state matches else we have to evaluate the shadow state
            {
                // For a user-deleted page the leading ShadowState decides: when it differs from
                // this image's TransmittedState, the image is switched to shadow handling and the
                // shadow leader becomes the reported status; when it equals it, DeletedByUser is
                // reported.
                CzImageState mostAliveShadowState = CalculateMostAliveShaddowState(allImageFramesWithReprintsForSamePage);
                if (galvaFenImage.TransmittedState != mostAliveShadowState.ToString())
                {
                    //frame will now be handled as a shadow frame
                    galvaFenImage.State = mostAliveState.ToString();
                    galvaFenImage.ShadowState = mostAliveShadowState.ToString();
                    mostAliveState = mostAliveShadowState;

                    if (mostAliveShadowState == CzImageState.Editing)
                    {
                        CheckIfJobticketGoesToCompletedState(ticket as DTOGalvaFenJobTicket, true);
                    }
                    else if (mostAliveShadowState == CzImageState.Deleted)
                    {
                        errorMessageText = GetNewestErrorMessage(allImageFramesWithReprintsForSamePage);
                        CheckIfJobticketGoesToProcessingErrorState(ticket as DTOGalvaFenJobTicket, mostAliveShadowState);
                    }
                    else
                    {
                        // mostAliveState now holds the shadow leader, such as NotStarted,
                        // InProgress or Ready, so the DeletedByUser exception does not apply and
                        // any ticket not yet ProcessingError or Completed becomes ProcessingError.
                        CheckIfJobticketGoesToProcessingErrorState(ticket as DTOGalvaFenJobTicket, mostAliveState);
                    }

                    // Registers a follow-up frame task whose single update item is this image.
                    UpdateItem updateItem = new UpdateItem(galvaFenImage.ID, 4u);
                    List<UpdateItem> updateItems = new List<UpdateItem>() { updateItem };
                    Environment.Dispatcher.RegisterFrameTask(updateItems, 0);
                }
                else
                {
                    // The shadow leader was already transmitted, so only the ticket check runs,
                    // and with DeletedByUser a Ready ticket stays unchanged.
                    CheckIfJobticketGoesToProcessingErrorState(ticket as DTOGalvaFenJobTicket, mostAliveState);
                }
            }
            else
            {
                // Any other leading state, such as NotStarted, InProgress or Ready, may send the
                // ticket back to Processing.
                CheckIfJobticketGoesToProcessingStateAgain(ticket as DTOGalvaFenJobTicket);
            }

            return new CpImageStatusUpdate()
                {
                    CzJobticketId = oldestGalvaFenImage.GalvaFenTicketId,
                    CzImageId = oldestGalvaFenImage.ID,
                    NewStatus = mostAliveState,
                    Message = errorMessageText,
                    UserFriendlyName = oldestGalvaFenImage.UserFriendlyName,
                    ProofVerificationResults = proofVerificationResults
                };
        }

        /// <summary>
        /// Returns the Message of the reprint with the latest ShadowTimestamp; on equal timestamps
        /// the earlier entry is kept. The list must be non-empty, which the earlier
        /// CalculateMostAliveState call already requires.
        /// </summary>
        private string GetNewestErrorMessage(List<DTOGalvaFenImage> allImageFramesWithReprintsForSamePage)
        {
            DTOGalvaFenImage foundGalvaFenImage = null;
            foreach (DTOGalvaFenImage galvaFenImage in allImageFramesWithReprintsForSamePage)
            {
                if (foundGalvaFenImage == null)
                {
                    foundGalvaFenImage = galvaFenImage;
                }
                else if (galvaFenImage.ShadowTimestamp > foundGalvaFenImage.ShadowTimestamp)
                {
                    foundGalvaFenImage = galvaFenImage;
                }
            }
            return foundGalvaFenImage.Message;
        }

        /// <summary>
        /// Returns the reprint with the earliest TransmittedTimestamp, or null for a null or empty
        /// list. Timestamps t=5, t=1, t=3 pick the entry at t=1.
        /// </summary>
        private DTOGalvaFenImage GetOldestGalvaFenImage(List<DTOGalvaFenImage> allImageFramesWithReprintsForSamePage)
        {
            if (allImageFramesWithReprintsForSamePage == null || allImageFramesWithReprintsForSamePage.Count == 0)
            {
                return null;
            }

            DTOGalvaFenImage foundGalvaFenImage = null;
            foreach (DTOGalvaFenImage galvaFenImage in allImageFramesWithReprintsForSamePage)
            {
                if (foundGalvaFenImage != null)
                {
                    // When the current pick has no TransmittedTimestamp, the next entry replaces
                    // it.
                    if (galvaFenImage.TransmittedTimestamp < foundGalvaFenImage.TransmittedTimestamp ||
                        foundGalvaFenImage.TransmittedTimestamp == null)
                    {
                        foundGalvaFenImage = galvaFenImage;
                    }
                }
                else
                {
                    foundGalvaFenImage = galvaFenImage;
                }
            }
            return foundGalvaFenImage;
        }

        #endregion
    }
}
