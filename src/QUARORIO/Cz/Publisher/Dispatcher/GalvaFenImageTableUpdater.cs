using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.JobCreator;
using QUARORIO.Db;
using QUARORIO.CPTypes.GalvaFen.DTO;
using System.IO;
using System.Xml;
using QUARORIO.Cz.Publisher.Dispatcher;
using QUARORIO.Cz.Publisher.Controller;
using QUARORIO.Cz.Network.Data;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// Helper class where updates strategy is implemented. 
    /// All DB operation where GalvaFenImage is UPDATED or INSERTED has to be run through 
    /// this class.
    /// Specifically for GalvaFen.UpdateGalvaFenImageTable(), don't call directly.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    class GalvaFenImageTableUpdater
    {
        /// <summary>
        /// Source of the database entities used here; the updater keeps no other connection.
        /// </summary>
        private IJCSystem _jcSystem;
        /// <summary>
        /// Queue of GalvaFen image IDs written during this pass; a non-empty list is what marks the
        /// table as changed.
        /// </summary>
        private List<UpdateItem> _updatedGalvaFenImages;
        /// <summary>
        /// Remembers per frame whether it is shared, so repeated updates skip the GalvaFen file
        /// query.
        /// </summary>
        private readonly GalvaFenImageTableUpdaterCache _cache;

        internal GalvaFenImageTableUpdater(IJCSystem jcSystem, GalvaFenImageTableUpdaterCache cache)
        {
            _jcSystem = jcSystem;
            _updatedGalvaFenImages = new List<UpdateItem>();
            _cache = cache;
        }

        public List<UpdateItem> UpdatedGalvaFenImages
        {
            get { return _updatedGalvaFenImages; }
            set { _updatedGalvaFenImages = value; }
        }

        public Boolean IsGalvaFenImageTableChanged
        {
            get { return _updatedGalvaFenImages.Count > 0; }
        }

        /// <summary>
        /// Deleted frames are collected after the live updates, so their IDs are queued even when
        /// the input array is empty.
        /// </summary>
        public void ProcessFrameUpdateItems(UpdateItem[] updateItems)
        {
            IEnumerable<UpdateItem> filteredItems = FilterItems(updateItems);

            ProcessFrameUpdate(filteredItems);

            ProcessDeletedFrames();
        }

        public void ProcessJobStateUpdateItems(UpdateJobStatusItem[] updateStatusItems)
        {
            IEnumerable<UpdateJobStatusItem> filteredItems = FilterItems(updateStatusItems);

            ProcessJobStateUpdate(filteredItems);
        }

        #region filtering

        /// <summary>
        /// Method filters updates so that only one item per ID is kept; a later delete replaces an earlier item.
        /// </summary>
        private IEnumerable<T> FilterItems<T>(T[] updateItems) where T : UpdateItem
        {
            // One entry per ID. Example: Update A, Delete A, Update A keeps only the Delete, and
            // the trailing Update is dropped.
            List<T> updateList = new List<T>();

            foreach (T item in updateItems)
            {
                // Linear search per item makes filtering quadratic in the batch size.
                T oldItem = updateList.Find(u => u.ID == item.ID);

                if (oldItem != null)
                {
                    // item already in updateList, add/update task only if new state = 'DELETE'
                    if (oldItem.IsActionDelete)
                    {
                        continue;
                    }
                    else if (item.IsActionDelete)
                    {
                        // The delete takes the place of the earlier non-delete item, and the list
                        // keeps its order apart from that.
                        updateList.Remove(oldItem);
                        // and the item in update list is directly removed
                    }
                    else
                    {
                        continue;
                    }
                }
                updateList.Add(item);
            }

            return updateList;
        }
        #endregion

        #region Frames

        /// <summary>
        /// Method marks all deleted frame items as modified.
        /// </summary>
        private void ProcessDeletedFrames()
        {
            List<DTOGalvaFenImage> list;
            // A false result means there is nothing to mark, so the queue is left unchanged.
            if (!_jcSystem.Db.Entities.GalvaFen.GetUnsendDeletedGalvaFenImages(out list))
            {
                return;
            }

            // Deleted images are queued as updates so the next send reports them, not as delete
            // actions.
            list.ForEach(x => _updatedGalvaFenImages.Add(new UpdateItem(x.ID, UpdatesCollectorConsts.cUpdateParameters)));
        }

        private void ProcessFrameUpdate(IEnumerable<UpdateItem> updateItems)
        {
            foreach (UpdateItem item in updateItems)
            {
                if (item.IsActionDelete)
                {
                    // A deleted frame's sharing state is dropped so a reused ID is queried again.
                    _cache.RemoveInfo(item.ID);
                    continue;
                }

                // is frame currently used by GalvaFen.
                Boolean frameUsedByGalvaFen;

                // list of GalvaFen files related to this frame
                List<DTOGalvaFenFile> czFiles = null;

                // URL to CZ image is read from GalvaFen files. Therefore if GalvaFen files are equal then the CZ URL is the same too.
                Boolean egnoreSearchForCzUrl = false;

                // Use was caching
                if (!_cache.TryGetInfo(item.ID, out frameUsedByGalvaFen))
                {
                    // if not cashed, we have to do operation related to DB.
                    _jcSystem.Db.Entities.GalvaFen.GetGalvaFenFilesForFrame(item.ID, out czFiles, out egnoreSearchForCzUrl);

                    // images exists only in case of sharing
                    frameUsedByGalvaFen = czFiles.Count > 0;

                    // store in cache
                    _cache.Store(item.ID, frameUsedByGalvaFen);
                }
                else
                {
                    // avoid reading czFiles: only check whether the GalvaFen image already exists.
                    if (frameUsedByGalvaFen)
                    {
                        // On a cache hit czFiles is read only when this flag comes back false.
                        _jcSystem.Db.Entities.GalvaFen.HasGalvaFenImageForFrame(item.ID, out egnoreSearchForCzUrl);
                        if (!egnoreSearchForCzUrl)
                        {
                            _jcSystem.Db.Entities.GalvaFen.GetGalvaFenFilesForFrame(item.ID, out czFiles, out egnoreSearchForCzUrl);
                        }
                    }
                }

                // Update GalvaFen image if
                // 1. frame is used by GalvaFen = is shared
                // 2. we need to update GalvaFenImage URL. Usually is GalvaFen image is new, or there is no file in GalvaFen
                if (frameUsedByGalvaFen && (!egnoreSearchForCzUrl))
                {
                    // all images needs to have different name or it'll cause trouble
                    String pages = "1";
                    // Overwritten by GetName, which always assigns both out values.
                    String imageName = string.Empty;

                    // retrieve image name from file
                    GetName(item.ID, out imageName, out pages);

                    // Example: a file "cover.tif" on page 3 gives "cover 3".
                    String name = imageName + " " + pages.ToString();
                    // add or update galvafen image
                    AddGalvaFenImage(item.ID, czFiles, name, pages);
                }
            }
        }

        private void GetName(Guid frameId, out String name, out String pageNumber)
        {
            // Defaults apply when the frame is missing or has no image child.
            pageNumber = "1";
            name = string.Empty;

            IFrame frame = null;
            _jcSystem.Db.DBGUI.ReadFrame(frameId, out frame);

            if (frame == null) return;

            foreach (var child in frame.ReadOnlyChildsList)
            {
                IImage img = child as IImage;
                if (img != null)
                {
                    pageNumber = img.PageNumber;
                    // Only the first image child is used, and the extension is stripped.
                    name = Path.GetFileNameWithoutExtension(img.FilePathName);
                    break;
                }
            }
        }

        private void AddGalvaFenImage(Guid frameId, ICollection<DTOGalvaFenFile> galvaFenFiles, String userFirendlyName, String pagenum)
        {
            // Each call makes a fresh ID; AddOrUpdateGalvaFenImage decides whether the frame's
            // existing record is replaced.
            var galvaFenImage = new DTOGalvaFenImage
            {
                ID = Guid.NewGuid(),
                FrameId = frameId,
                State = CzImageState.Created.ToString(),
                UserFriendlyName = userFirendlyName,
                PageNumber = pagenum,
                ShadowState = CzImageState.Created.ToString(),
                Files = new DTOGalvaFenFiles()
            };

            // Throws if galvaFenFiles is null.
            galvaFenImage.Files.Files.AddRange(galvaFenFiles);

            foreach (var galvaFenFile in galvaFenFiles)
            {
                // The ticket is taken from the first file only, and it stays unset when there are
                // no files.
                galvaFenImage.GalvaFenTicketId = galvaFenFile.GalvaFenTicketId;
                break;
            }

            _jcSystem.Db.Entities.GalvaFen.AddOrUpdateGalvaFenImage(galvaFenImage);

            bool addItem = true;

            // Queued entries hold image IDs, but the comparison is with the frame ID.
            foreach (var item in _updatedGalvaFenImages)
                if (item.ID == galvaFenImage.FrameId)
                {
                    addItem = false;
                    break;
                }

            if (addItem)
                _updatedGalvaFenImages.Add(new UpdateItem(galvaFenImage.ID, UpdatesCollectorConsts.cUpdateParameters));
        }
        #endregion

        #region Job state
        private void ProcessJobStateUpdate(IEnumerable<UpdateJobStatusItem> updateStatusItems)
        {
            foreach (var item in updateStatusItems)
            {
                // An empty job ID is skipped, as the end-of-line note says.
                if (item.ID == Guid.Empty) continue; // preflighted job

                Guid[] frameGuids = null;
                _jcSystem.Db.DBGUI.GetFramesForJob(item.ID, out frameGuids);

                // No frame list means there is nothing to refresh for this job.
                if (frameGuids == null) continue; // preflighted job

                foreach (Guid frameId in frameGuids)
                {
                    // The whole frame list goes along so the proof results can span every frame of
                    // the job.
                    FrameUpdated(frameId, item.ID, frameGuids);
                }
            }
        }

        private String GetProofVerificationResults(Guid frameId, Guid jobId, Guid[] allFrames)
        {
            List<EvaluationResult> resultsList = new List<EvaluationResult>();

            IFrame frame = null;
            IImage frameImage = null;
            // Only the first image child of the frame sets the color standard that strips are
            // matched against.
            _jcSystem.Db.DBGUI.ReadFrame(frameId, out frame);

            if (frame != null)
                foreach (var child in frame.ReadOnlyChildsList)
                {
                    frameImage = child as IImage;
                    if (frameImage != null)
                        break;
                }

            if (frameImage != null)
            {
                foreach (var f in allFrames)
                {
                    IFrame frame1 = null;

                    _jcSystem.Db.DBGUI.ReadFrame(f, out frame1);

                    if (frame1 != null)
                    {
                        // The children of the outer frame are walked on every pass, so matching
                        // job strips are evaluated once for each readable frame in the list.
                        foreach (var child in frame.ReadOnlyChildsList)
                        {
                            if (child is IJobStrip)
                            {
                                //strips that uses the same standard as the image on GalvaFen
                                if (((IJobStrip)child).ColorProcess.StandardDetailID == frameImage.ColorProcess.StandardDetailID)
                                {
                                    String[] evaluationResult = null;
                                    _jcSystem.Db.DBProcessing.GetEvaluationResult(child.ID, f, frameImage.ColorProcess.StandardDetailID, Guid.Empty, out evaluationResult);

                                    if (evaluationResult != null)
                                        resultsList.Add(new EvaluationResult(evaluationResult, f, ((IJobStrip)child).Name));
                                }
                            }
                        }

                        //native strip
                        if (frame1.ID == frame.ID)
                        {
                            // Active native strips are added only on the pass where the list entry
                            // is this frame itself.
                            foreach (var child in frame.ReadOnlyChildsList)
                            {
                                if (child is IStrip && child.Active)
                                {
                                    String[] evaluationResult = null;
                                    _jcSystem.Db.DBProcessing.GetEvaluationResult(child.ID, f, frameImage.ColorProcess.StandardDetailID, Guid.Empty, out evaluationResult);

                                    if (evaluationResult != null)
                                        resultsList.Add(new EvaluationResult(evaluationResult, f, ((IStrip)child).Name));
                                }
                            }
                        }
                    }
                }
            }

            // With no results the XML stays an empty string, and the change check in FrameUpdated
            // compares against that.
            if (resultsList.Count == 0)
            {
                return String.Empty;
            }

            XmlDocument xmlDoc = new XmlDocument();
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            XmlElement root = xmlDoc.CreateElement("ProofVerifications");
            // DocumentElement is still null here, so the declaration becomes the first node and
            // the root follows it.
            xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);
            xmlDoc.AppendChild(root);

            foreach (var evaluationResultsForANativeStrip in resultsList)
            {
                AddProofVerificationResultsInXml(evaluationResultsForANativeStrip, xmlDoc);
            }

            return xmlDoc.OuterXml;
        }

        private void AddProofVerificationResultsInXml(EvaluationResult evaluationResults, XmlDocument allProofVerificationForImageFrame)
        {
            // Each result becomes a Strip element holding StripId, StripName and one
            // EvaluationResult element per string.
            XmlNode parentOfaBlockOfProofVerification = allProofVerificationForImageFrame.DocumentElement;

            XmlElement proofForAStrip = allProofVerificationForImageFrame.CreateElement("Strip");
            parentOfaBlockOfProofVerification.AppendChild(proofForAStrip);

            XmlElement stripId = allProofVerificationForImageFrame.CreateElement("StripId");
            // Id holds the frame ID passed in as f, not the strip ID.
            stripId.InnerText = evaluationResults.Id.ToString();
            proofForAStrip.AppendChild(stripId);

            XmlElement stripName = allProofVerificationForImageFrame.CreateElement("StripName");
            stripName.InnerText = evaluationResults.Name;
            proofForAStrip.AppendChild(stripName);

            XmlElement evaluationResult = allProofVerificationForImageFrame.CreateElement("EvaluationResults");
            proofForAStrip.AppendChild(evaluationResult);

            foreach (string result in evaluationResults.Results)
            {
                XmlElement text = allProofVerificationForImageFrame.CreateElement("EvaluationResult");
                text.InnerText = result;
                evaluationResult.AppendChild(text);
            }
        }

        private void FrameUpdated(Guid frameId, Guid jobId, Guid[] frameIds)
        {
            //if it is not shared than we don't do anything
            bool frameShared;
            // Only a cached "not shared" exits early; an unknown frame falls through to the
            // database lookup.
            if (_cache.TryGetInfo(frameId, out frameShared) && frameShared == false)
            {
                return;
            }

            DTOGalvaFenImage galvaFenImage = ReadGalvaFenImageRelatedToFrame(frameId);

            if (galvaFenImage == null)
            {
                return;
            }

            // The edits are made on a copy so the stored record stays available for the no-change
            // comparison below.
            DTOGalvaFenImage oldGalvaFenImage = new DTOGalvaFenImage(galvaFenImage);

            PrintStatus status = PrintStatus.NotSet;
            string uiMessage = string.Empty;
            _jcSystem.Db.DBCommon.GetJobState(jobId, ref status, ref uiMessage);
            oldGalvaFenImage.Message = uiMessage;
            oldGalvaFenImage.State = CzImageStateCalculator.CalculateCzImageState(status).ToString();

            // Stays at the current time unless the database has a last printed date for the job.
            DateTime timeOfPrint = DateTime.Now;
            _jcSystem.Db.Entities.GalvaFen.GetLastPrintedDateForJob(ref timeOfPrint, jobId);
            oldGalvaFenImage.ShadowTimestamp = timeOfPrint;
            // The shadow holds the state from before this update.
            oldGalvaFenImage.ShadowState = galvaFenImage.State;

            if (status == PrintStatus.PrintSuccess)
            {
                // A clone is passed so the callee cannot change the caller's frame array.
                oldGalvaFenImage.ProofVerificationResultXml = GetProofVerificationResults(frameId, jobId, (Guid[])frameIds.Clone());
            }
            else if (status != PrintStatus.Error && status != PrintStatus.PrintError)
            {
                // A message is kept only for success and the two error states; every other state
                // clears it.
                oldGalvaFenImage.Message = String.Empty;
            }

            // An image with an empty state is always written back, even when nothing else differs.
            if (!string.IsNullOrEmpty(galvaFenImage.State) &&
                galvaFenImage.State == oldGalvaFenImage.State &&
                galvaFenImage.Message == oldGalvaFenImage.Message &&
                galvaFenImage.ShadowTimestamp == oldGalvaFenImage.ShadowTimestamp &&
                galvaFenImage.ProofVerificationResultXml == oldGalvaFenImage.ProofVerificationResultXml)
            {
                //no changes are required because status returned by Scope is the same as the one from DB
                return;
            }

            _jcSystem.Db.Entities.GalvaFen.AddOrUpdateGalvaFenImage(oldGalvaFenImage);

            bool addItem = true;

            foreach (var item in _updatedGalvaFenImages)
            {
                if (item.ID == galvaFenImage.FrameId)
                {
                    addItem = false;
                    break;
                }
            }

            if (addItem)
            {
                _updatedGalvaFenImages.Add(new UpdateItem(galvaFenImage.ID, UpdatesCollectorConsts.cUpdateParameters));
            }
        }

        private DTOGalvaFenImage ReadGalvaFenImageRelatedToFrame(Guid frameId)
        {
            DTOGalvaFenImage galvaFenImageFrame = null;
            _jcSystem.Db.Entities.GalvaFen.GetGalvaFenImageForFrameId(frameId, out galvaFenImageFrame);

            return galvaFenImageFrame;
        }
        #endregion

        #region Resync
        /// <summary>
        /// Process all jobs basically, which are known to scope a not known to CZ.
        /// </summary>
        public void ProcessMissingUpdates()
        {
            // Keys are frame IDs and values are job IDs, so a job can appear several times.
            Dictionary<Guid, Guid> missingFrameJobs = _jcSystem.DbGUI.GetFramesForJobs();

            var unknownFrameUpdates = (new List<Guid>(missingFrameJobs.Keys)).ConvertAll<UpdateItem>
            (
                (Guid id) =>
                    {
                        return new UpdateItem(id, UpdatesCollectorConsts.cUpdateParameters);
                    }
            );
            // Frames go first, so images exist before the job-state pass looks them up.
            ProcessFrameUpdateItems(unknownFrameUpdates.ToArray());

            // create missing JobStatusUpdates
            var missingJobUpdates = (new List<Guid>(missingFrameJobs.Values)).ConvertAll<UpdateJobStatusItem>
            (
                (Guid id) =>
                    {
                        return new UpdateJobStatusItem(id, UpdatesCollectorConsts.cUpdateParameters, PrintStatus.NotSet);
                    }
            );
            ProcessJobStateUpdateItems(missingJobUpdates.ToArray());
        }
        #endregion

        private class EvaluationResult
        {
            public string[] Results;
            public Guid Id;
            public string Name;

            public EvaluationResult(string[] results, Guid id, string name)
            {
                Results = results;
                Id = id;
                Name = name;
            }
        }
    };
}
