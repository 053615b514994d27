using System;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CacheStructure.Utilities;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Classes;
using QUARORIO.Db;
using QUARORIO.Types;
using System.ComponentModel;
using BasicTools.Logging;
using System.IO;
using QUARORIO.CacheStructure.Controllers;

namespace QUARORIO.CP.Asynchronous
{
    /// <summary>
    /// Background task that copies selected pages of a job into a cloned job, prepares colour data,
    /// and hands the result to a dialog on completion.
    /// </summary>
    public class DeepCopyForDialogs : IAsyncItem, IAsyncItemStarter
    {
        private ICPSystem _cpSystem;
        private IJob _sourceRoot;
        private IJob _destinationRoot;
        private IDialogController<IJobElement> _dialogControler;
        private IBundler<IJobElement> _bundler;
        private List<IFrame> _sourceElements = new List<IFrame>();
        private int _itemID;
        private bool _replaceID;
        private bool _isInHistory;

        /// <summary>
        /// This is the constructor we use when creating a new job from selected pages of amother job.
        /// Basically it creates a Deep Copy of the pages just as in Copy/Past
        /// </summary>
        public DeepCopyForDialogs(ICPSystem cpSystem, IJob sourceRoot, List<IFrame> addElements, IDialogController<IJobElement> dialogControler, bool replaceID, bool isInHistory)
        {
            _cpSystem = cpSystem;
            _sourceRoot = sourceRoot;
            // The pages are copied into a private list, so later changes to the caller's list do
            // not affect the background copy.
            foreach (IFrame element in addElements)
                _sourceElements.Add(element);
            _dialogControler = dialogControler;
            _bundler = _dialogControler.Bundler;
            _replaceID = replaceID;
            _isInHistory = isInHistory;
        }

        #region IAsyncItem

        /// <summary>
        /// Runs on a BackgroundWorker thread. A false e.Result tells EndProcessing to discard the
        /// copy, and _destinationRoot is cleared on every failure path.
        /// </summary>
        public void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Cancel = false;
                e.Result = true;
                //we clone the job root to modify the childs
                _destinationRoot = _sourceRoot.Clone() as IJob;
                if (_destinationRoot == null)
                {
                    e.Result = false;
                    return;
                }

                IList<IFrame> frames = new List<IFrame>();
                
                foreach (IFrame element in _sourceElements)
                {
                    IFrame cloneFrame = element.Clone() as IFrame;
                    if (cloneFrame == null)
                    {
                        e.Result = false;
                        _destinationRoot = null;
                        return;
                    }

                    // For printed jobs only the layout size is recalculated, skipping image
                    // sizing, so that large images stay fast.
                    if (_destinationRoot.State == PrintStatus.Printed)
                    {
                        // recalculate the size based on the paper attribute
                        // Images sent for job > 20MB
                        // When recalculate the layout size need not recalculate the image size
                        // This accellerate the performance : 30 sec VS 5sec
                        var lCtrVisitior = new LayoutSizeVisitor(_cpSystem.SystemDefaults.DefaultUnit,
                            _cpSystem.SystemPools.Units.GetPoolDic(), _cpSystem.Interop, _cpSystem.PathTranslator)
                        { OnlyLabelChanged = true };

                        // pass current image for visitor
                        lCtrVisitior.Start(cloneFrame);
                    }

                    bool alreadyAdded = false;
                    // Pages whose ID already exists among the cloned root's pages are skipped, so
                    // a page is never added twice.
                    foreach (IJobElement current in _destinationRoot.ReadOnlyChildsList)
                    {
                        if (current.ID == cloneFrame.ID)
                        {
                            alreadyAdded = true;
                            break;
                        }
                    }
                    if (!alreadyAdded)
                        frames.Add(cloneFrame);
                }

                var result = _cpSystem.JobAccessor.AddFramesToJob(_destinationRoot, frames);
                e.Result = result.Succeeded;
                if (!((bool)e.Result))
                {
                    _destinationRoot = null;
                    return;
                }

                // Runs in the background because it can create profiles and visit every image.
                JobTreeMxnProcessing();

                // Cancellation is only checked once all work is done, so a cancel request discards
                // a finished copy instead of stopping it part way.
                if (((BackgroundWorker)sender).CancellationPending)
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                // Any exception is reported as cancelled with a false result, so EndProcessing
                // does nothing.
                Logging.LogException(ex);
                e.Cancel = true;
                e.Result = false;
            }
        }

        /// <summary>
        /// Runs when the background work has completed. It leaves without opening a dialog when the
        /// work was cancelled, failed, or the ID change or child list failed.
        /// </summary>
        public void EndProcessing(object sender, RunWorkerCompletedEventArgs e)
        {
            // If there are problems while doing the job
            if (e.Cancelled)
                return;
            if (!((bool)e.Result))
                return;

            if (_replaceID)
            {
                // New IDs let the copy live beside its source. Layer relations are fixed
                // afterwards because they refer to these IDs.
                var rest = _cpSystem.JobAccessor.ChangeJobIDs(_destinationRoot);
                if (rest.IsError)
                    return;

                string jobName = _destinationRoot.Name;
                //remove the generated name
                if (jobName.Contains("_") && jobName.Contains("Job_") && jobName.Length == 8 && !_destinationRoot.IsImported)
                    _destinationRoot.Name = string.Empty;

                // The copy starts over as an unprinted job with all pages in the Prepared state.
                _destinationRoot.State = PrintStatus.Ready;
                
                IList<IJobElement> childs = _destinationRoot.ReadOnlyChildsList;
                if (childs == null)
                    return;
                foreach (IJobElement frame in childs)
                {
                    if (frame is IFrame)
                        (frame as IFrame).State = FrameState.Prepared;
                }

                #region Update Layer Relation

                UpdateLayerRelation();

                #endregion
            }

            #region Create Dialog if necessary

            _bundler = _dialogControler.Bundler; ;
            // The dialog works on the synchronised instance returned here, not on the raw copy.
            _destinationRoot = SyncReflector.StartSync(_destinationRoot,
                _dialogControler.Bundler);

            _dialogControler.SelectionProvider.DataRoot = _destinationRoot;

            #endregion
        }

        public void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Never called, because ReportsProgress is false.
            throw new InvalidOperationException();
        }

        public bool ReportsProgress
        {
            get { return false; }
        }

        public bool SupportsCancellation
        {
            get { return true; }
        }

        public int ItemID
        {
            get { return _itemID; }
        }

        #endregion

        #region Delegate fields (IAsyncItemStarter)

        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult Run(ISyncAsyncManager asyncManager, QUARORIO.Db.IDbCommon db)
        {
            // ExecuteItem fills in _itemID, which ItemID then returns.
            return (asyncManager.ExecuteItem(this, out _itemID));
        }

        public IInterop Interop
        {
            get { return null; }
            set { }
        }

        public bool CanSerialize
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// This method updates the FrameID, LayerID of the job after duplicate from another job.
        /// Sometime there are conflict because the pc has same PrinterSn as the main data base
        /// </summary>
        private void UpdateLayerRelation()
        {
            // A failure here is only logged and does not stop the dialog from opening.
            try
            {
                IVisitorLauncher<IJobElement> lLayerJobRelatedVisitor = VisitorFactory.GetLayerJobRelatedVisitor(
                        _cpSystem.SystemPools.PrinterTypePool,
                        _cpSystem.SystemPools.PrinterPool,
                        _cpSystem.SystemPools.CaliContainers,
                        _cpSystem.ProductInfo);

                lLayerJobRelatedVisitor.Start(_destinationRoot);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// NOTE: MXN COPY CODE
        /// This is a preventation for the case that the old database version was
        /// not converting the old choice of MXN simulation to the new paremeters,
        /// so you have BlackPointCompenstation=1 or 2 but no corresponding MxN
        /// target link etc.
        /// Check all Images an activte the initial MxN settings if needed.
        /// There are several cases not here but in MxNProcessor.cs the UpdateColorProcess function
        /// Cases where this will work:
        /// -Color Simulation active
        /// -MxN done already on the Workstation where the job is from
        /// -Color Simulation not active but Proof Halftone.
        /// </summary>
        private void JobTreeMxnProcessing()
        {
            //Go through the Page Level
            foreach (IJobElement element in _destinationRoot.ReadOnlyChildsList)
            {
                IFrame frame = element as IFrame;

                if (frame != null)
                {
                    //Go through the Layer Level
                    foreach (IJobElement layer in frame.ReadOnlyChildsList)
                    {
                        IImage image = layer as IImage;

                        if (image != null && image.ColorProcess != null)
                        {
                            if (!image.ColorProcess.StandardDetailID.Equals(Guid.Empty))
                            { 
                                // First() throws when no ICC profile exists, and the whole DoWork
                                // then ends as failed.
                                IICC iccProfile = image.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;

                                //If we don't have a Target ICC profile check if MXN is active
                                if (string.IsNullOrEmpty(iccProfile.InputProfile) || !File.Exists(iccProfile.InputProfile))
                                {
                                    IMXN mxNProfile = image.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxN) as IMXN;

                                    //Only check for Color Simulation. Standard types are not doing MxN right now. If color simulation is choosen in the client but no MxN transform
                                    //was done - we need to prepare MxN
                                    if (image.ColorProcess.TypeOfStandardDefinition == StandardType.ColorSimulation)
                                    {
                                        IWorkflow workflow = null;
                                        if (!frame.WorkflowID.Equals(Guid.Empty))
                                            workflow = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(frame.WorkflowID);

                                        IChannelMappingProvider channelMappingProvider = VisitorFactory
                                            .CreateChannelMappingProvider(_cpSystem.SystemDB.DBCommon, workflow, image.SourceImageDescription.ProcessDefinition);

                                        //If we don't have the MxN target file but MxN is activated we need to create new ones
                                        if (image.ColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.Descreening && string.IsNullOrEmpty(mxNProfile.ContoneProfile) ||
                                            image.ColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.DotProof && string.IsNullOrEmpty(mxNProfile.DotProofProfile))
                                        {
                                            //Create MxN + RealXY + Black Point + Channel Order
                                            _cpSystem.OpenColorService.StartProfileCreatorsForImage(_destinationRoot, image, image.LastChannelOrderCreationMethod,
                                                false, channelMappingProvider);

                                            //Create Channel Data (Create Original Channel Information and Split Image information)
                                            VisitorFactory.GetImageColorProcessVisitor(_cpSystem, channelMappingProvider).Start(frame);

                                            //Spot Color Information need to be filled after Job is Downloaded
                                            VisitorFactory.GetRIPChannelsVisitor().Start(element);

                                            if (FrameUtil.IsRipFrame(frame))
                                            {
                                                //spot equaivalent ink init
                                                IVisitorLauncher<IJobElement> updateVisitor = null;
                                                // An active mapping rule means the job's spot sets
                                                // are used to fill the spot colour info.
                                                if (channelMappingProvider.HasActiveRule())
                                                {
                                                    updateVisitor = VisitorFactory.GetUpdateSpotColorInfoVisitor(_cpSystem, channelMappingProvider, _destinationRoot.SpotSetItems);
                                                }
                                                else
                                                {
                                                    updateVisitor = VisitorFactory.GetUpdateSpotColorInfoVisitor(_cpSystem);
                                                }
                                                updateVisitor.Start(element);
                                            }
                                            // Channel data is rebuilt before the simulated spot
                                            // colour info is updated a second time below.
                                            VisitorFactory.GetImageChannelVisitor(_cpSystem, UseCase.LoadJob).Start(frame);

                                            //update simulated spot color info
                                            IVisitorLauncher<IJobElement> updateVisitor2 = null;
                                            if (channelMappingProvider.HasActiveRule())
                                            {
                                                updateVisitor2 = VisitorFactory.GetUpdateSpotColorInfoVisitor(_cpSystem, channelMappingProvider, _destinationRoot.SpotSetItems);
                                            }
                                            else
                                            {
                                                updateVisitor2 = VisitorFactory.GetUpdateSpotColorInfoVisitor(_cpSystem);
                                            }
                                            updateVisitor2.Start(element);
                                        }

                                        // Runs for every colour simulation image, even when no new
                                        // profiles were needed.
                                        VisitorFactory.GetOpenColorPrintOrderVisitor(_cpSystem).Start(image);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
