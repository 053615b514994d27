/*
 * Handles adding images to, and removing image frames from, the job held as the controller's
 * selection data root. A factory sets the shared static inputs and then builds an instance whose
 * constructor prepares an image-open dialog, seeded either with dropped files or with calibration
 * standards for the job's color process. When the bundler reports the end of an update, the
 * handler screens 1-bit images, raises ImagesAddedToJob with the frames not recorded beforehand,
 * and refreshes the preview. Screen-info calculators call back when ready, which pushes a frame
 * parameter change and raises ScreenSetParamsReady.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CP.Standard;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Dialogs.OpenImageDlg;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using ProfileType = QUARORIO.CPTypes.ColorProcessing.ProfileType;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Shared.Measurement;
using QUARORIO.CP.Validation;
using QUARORIO.Shared.Tools;

namespace QUARORIO.CP.JobImageDlg
{
    internal sealed class AddImage2Job
    {
        #region Constructors

        QUARORIO.CP.Dialogs.OpenImageDlg.OpenImageDlg _addImagesDialog;
        IDialogController<IJobElement> _jidController;
        UndoRedo _undoRedo;
        IJob _oldJob;
        QUARORIO.CP.Dialogs.ProgressDialog _progressDialog;
        /// <summary>
        /// Frames recorded before an add; GetAddedImages treats any frame with more than one child
        /// that is not in this list as new, and the list is cleared once an update finishes.
        /// </summary>
        IList<IJobElement> _oldImageFrames = new List<IJobElement>();
        /// <summary>
        /// Static, so it is shared by every instance; Init reads it once and then sets it to null,
        /// so a dropped-file list is used by only one dialog.
        /// </summary>
        internal static List<FileInfo> _droppedFiles;
        internal static GUIControlingElement[] _controlElem;
        private ImagePreviewControl _imgPreviewControl;
        internal static IntPtr _parentHandle;

        /// <summary>
        /// Write-only; it must be set before RemoveImageFromJob or the end of an update runs, since
        /// both call RefreshImageList on it.
        /// </summary>
        public ImagePreviewControl ImagePreviewControl
        {
            set
            {
                _imgPreviewControl = value;
            }
        }

        private AddImage2Job(IDialogController<IJobElement> jidController)
        {
            Init(jidController);
        }

        /// <summary>
        /// The statics are assigned before the constructor runs because the constructor calls Init,
        /// which reads _droppedFiles.
        /// </summary>
        internal static AddImage2Job Create(IDialogController<IJobElement> jidController, UndoRedo undoRedo, List<FileInfo> droppedFiles, GUIControlingElement[] controlElem,  IntPtr parentHandle)
        {
            _droppedFiles = droppedFiles;
            _controlElem = controlElem;
            _parentHandle = parentHandle;
            AddImage2Job job = new AddImage2Job(jidController);
            job._undoRedo = undoRedo;
            return job;
        }
        /// <summary>
        /// Leaves the static fields as they are, so dropped files from an earlier call are used
        /// here only if no Init has consumed them yet.
        /// </summary>
        internal static AddImage2Job Create(IDialogController<IJobElement> jidController)
        {
            return new AddImage2Job(jidController);
        }
        #endregion

        #region- Add image -
        /// <summary>
        /// With dropped files, the dialog is built around those files and empty GUIDs; otherwise
        /// the standard pool supplies calibration standards for the data root's color process,
        /// which requires the data root to be an IJob. It always returns success.
        /// </summary>
        internal IQuarorioResult Init(IDialogController<IJobElement> jidController)
        {
            _jidController = jidController;

            if (_droppedFiles != null && _droppedFiles.Count > 0)
            {
                _addImagesDialog = new QUARORIO.CP.Dialogs.OpenImageDlg.OpenImageDlg(jidController.CPSystem, QUARORIO.CP.Dialogs.OpenImageDlg.OpenImageDlg.OpenImageDlgMode.AddImage, null, _droppedFiles, Guid.Empty, Guid.Empty);
                _droppedFiles = null;
            }
            else
            {
                GUIControlingElement[] controlElements = ((IMainPools)jidController.CPSystem.SystemPools).StdPool.GetStandardsForCalibration(((IJob)jidController.SelectionProvider.DataRoot).ColorProcess);
                _addImagesDialog = new QUARORIO.CP.Dialogs.OpenImageDlg.OpenImageDlg(jidController.CPSystem, QUARORIO.CP.Dialogs.OpenImageDlg.OpenImageDlg.OpenImageDlgMode.AddImage, controlElements);
            }
            _addImagesDialog.Text = QUARORIO.Localized.Resources.Properties.Resources.CreateJobDialog_Title4AddImages;
            _addImagesDialog.ProductIcon = jidController.CPSystem.ProductInfo.ProductIcon;
            _addImagesDialog.ContextHelpId = "3";

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Gets the current selection and lets FirstLevelCheck decide whether removal may go ahead;
        /// a refusal still returns success. Each selected element is then removed by ID through the
        /// job manager, and failures do not stop the loop.
        /// </summary>
        internal IQuarorioResult RemoveImageFromJob()
        {
            IList<IJobElement> selectedItems = new List<IJobElement>();

            //get the selection
            _jidController.SelectionProvider.GetSelection(ref selectedItems);

            IJob jobRoot = (IJob)_jidController.SelectionProvider.DataRoot;

            bool continueRemoveStep = FirstLevelCheck();

            if (!continueRemoveStep)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            bool foundError = false;
            string message = string.Empty;

            foreach (IJobElement delItem in selectedItems)
            {
                IQuarorioResult removeResult = _jidController.CPSystem.JobManager.RemoveImageFromJob(delItem.ID, ref jobRoot);
                 // User messages from every failed removal are joined with no separator and shown
                 // in a single message box after the loop.
                 if (!removeResult.Succeeded)
                 {
                    foundError =true;
                    message += removeResult.UserMessage;
                }
            }
            if (foundError)
                MessageBox.Show(message);
            _imgPreviewControl.RefreshImageList();

            return QuarorioResultFactory.GetSuccess();
        }

        #region Define Images Custom Profile
        /// <summary>
        /// The path comes from the first ImageDef under a frame: with no selection the frames of
        /// the job are searched, and with a selection only the last selected item, which is cast to
        /// IFrame, is searched. It returns an empty string when no image is found or when the
        /// profile type is not one of the three handled.
        /// </summary>
        private static string GetCustomProfilePath(IJob jobRoot, IList<IJobElement> selectedItems)
        {
            string _mainCustomProfilePath = string.Empty;
            ImageDef lastSelectedImage = null;
            if (selectedItems.Count == 0)
            {
                //get the first image found
                foreach (IJobElement xJEFrame in jobRoot.ReadOnlyChildsList)
                {
                    IFrame xFrame = (IFrame)xJEFrame;
                    foreach (IJobElement xJEImage in xFrame.ReadOnlyChildsList)
                    {
                        if (xJEImage is ImageDef)
                        {
                            lastSelectedImage = (ImageDef)xJEImage;
                            break;
                        }
                    }
                }
            }
            else
            {
                //get the first image from the last selected image frame
                IFrame lastSelectedFrame = (IFrame)selectedItems[selectedItems.Count - 1];
                foreach (IJobElement xJEImage in lastSelectedFrame.ReadOnlyChildsList)
                {
                    if (xJEImage is ImageDef)
                    {
                        lastSelectedImage = (ImageDef)xJEImage;
                        break;
                    }
                }
            }

            if (lastSelectedImage != null)
            {
                IProfileBase profile = lastSelectedImage.ColorProcess.UsedProfile;
                switch (profile.ProfileType)
                {
                    // MX and MXN profiles prefer the dot-proof profile and fall back to the
                    // contone profile when the dot-proof profile is null or empty. ICC profiles
                    // use the input profile.
                    case ProfileType.MxProfile:
                        if (!string.IsNullOrEmpty(((IMX) profile).DotProofProfile))
                            _mainCustomProfilePath = ((IMX) profile).DotProofProfile;
                        else
                            _mainCustomProfilePath = ((IMX)profile).ContoneProfile;
                        break;
                    case ProfileType.ICCProfile:
                        _mainCustomProfilePath = ((IICC)profile).InputProfile;
                        break;
                    case ProfileType.MxnProfile:
                        IMXN mxNProfile = profile as IMXN;
                        if (!string.IsNullOrEmpty(mxNProfile.DotProofProfile))
                            _mainCustomProfilePath = mxNProfile.DotProofProfile;
                        else
                            _mainCustomProfilePath = mxNProfile.ContoneProfile;
                        break;
                }
            }
            return _mainCustomProfilePath;
        }
        #endregion

        /// <summary>
        /// Event handler
        /// </summary>
        /// <param name="updateList"></param>
        /// <param name="hasMoreUpdates"></param>
        private void Bundler_OnEndUpdate(
            Dictionary<UpdateGroup, List<IJobElement>> updateList, bool hasMoreUpdates)
        {
            // With no progress dialog there is no add in progress, so the notification is ignored.
            if (_progressDialog == null)
                return;
            bool continueFollowingSteps = true;

            // A null update list counts as complete; otherwise the steps run only once the update
            // contains the Frame group, unless the user has aborted.
            if (updateList != null)
                continueFollowingSteps = updateList.ContainsKey(UpdateGroup.Frame);
            // preprocessing steps
            if (continueFollowingSteps || _progressDialog.Aborted)
            {
                // The handler unsubscribes only on the success path. On abort the previous job is
                // put back as data root.
                if (!_progressDialog.Aborted)
                {
                    _jidController.Bundler.OnEndUpdate -= Bundler_OnEndUpdate;
                    PreprocessingSteps();
                }
                else
                {
                    if (_oldJob != null)
                        _jidController.SelectionProvider.DataRoot = (IJobElement)_oldJob;
                }

                 // The steps from here run on both the success and the abort path.
                 SyncReflector.DoCheck(_jidController.SelectionProvider.DataRoot);

                 if (ImagesAddedToJob != null)
                 {
                     ImagesAddedToJob(this, new ImagesAddedToJobEventArgs(GetAddedImages()));
                 }
                _oldImageFrames.Clear();
                _progressDialog.Finish(1000); // let the dialog linger for a sec
                // Clearing the dialog reference makes any later call return at the first check,
                // which also covers the abort path where the handler stays subscribed.
                _progressDialog = null;
                _addImagesDialog.Dispose();
                //update images when the dialog should appear
                _imgPreviewControl.RefreshImageList();
            }
        }
        /// <summary>
        /// Uses the first IImage found in the first frame that contains one and resolves its
        /// standard detail ID through the standard pool. It returns Guid.Empty for a null job, for
        /// a job with no image, or when the lookup fails; version keeps whatever value the lookup
        /// wrote.
        /// </summary>
        private Guid GetDefaultStd(IJob jobRoot, out string version)
        {
            Guid standardID = Guid.Empty;
            version = string.Empty;

            if (jobRoot != null)
            {
                bool stopSearching = false;

                //search trough all the images and get the standard from the first image
                foreach (IJobElement elem in jobRoot.ReadOnlyChildsList)
                {
                    IFrame frame = elem as IFrame;
                    if (frame != null)
                    {
                        foreach (IJobElement image in frame.ReadOnlyChildsList)
                        {
                            IImage img = image as IImage;
                            if (img != null)
                            {
                                string _stdName;
                                int _revision;
                                IQuarorioResult res = ((IMainPools)_jidController.CPSystem.SystemPools).StdPool.GetStandardDetailInfo(img.ColorProcess.StandardDetailID, out standardID, out _stdName, out _revision, out version);
                                if (!res.Succeeded)
                                    standardID = Guid.Empty;
                                stopSearching = true;
                                break;
                            }
                        }
                        if (stopSearching)
                            break;
                    }
                }
            }
            return standardID;
        }

        /// <summary>
        /// Runs only when the job is Processing or ApprovedForMatch. For each 1-bit image with at
        /// least one channel lacking screen info, it fills in the missing screen info and starts an
        /// asynchronous screen-info calculation.
        /// </summary>
        private void PreprocessingSteps()
        {
            IJob job = (IJob)_jidController.SelectionProvider.DataRoot;
            // A data root that is not an IJob throws at the cast above instead of reaching this
            // check.
            if (job == null)
                throw new NullReferenceException("No data root");

            bool forcePreprocess = job.State == PrintStatus.ApprovedForMatch;
            if (job.State == PrintStatus.Processing || forcePreprocess)
            {
                foreach (IJobElement je in job.ReadOnlyChildsList)
                {
                    IFrame frame = je as IFrame;
                    if (frame != null)
                    {
                        foreach (IJobElement child in frame.ReadOnlyChildsList)
                        {
                            IImage image = child as IImage;
                            // HaveScreenInfo returns false as soon as one channel lacks screen
                            // info, so an image whose channels all have it is skipped entirely.
                            if (image != null && image.SourceImageDescription.BitsPerChannel == 1 && !HaveScreenInfo(image.Channels))
                            {
                                foreach (IChannel channel in image.Channels)
                                {
                                    //adds a screenInfo object for use in async manager
                                    if (channel.ScreenInfo == null)
                                    {
                                        channel.AddScreenInfo();
                                        // Only newly added screen info gets the system default
                                        // frequency unit; existing screen info is left as it is.
                                        channel.ScreenInfo.FreqUnit = _jidController.CPSystem.SystemDefaults.DefaultScreenUnit;
                                    }
                                }
                                IJobElement jobElem = image;
                               
                                string relatedItemsXml;
                                IQuarorioResult res = _jidController.CPSystem.JobAccessor.GetImageTreeXml(image, out relatedItemsXml);
                                // When the image tree XML cannot be read, no calculator is started
                                // for that image, and no ready callback arrives for it.
                                if (res.Succeeded && jobElem!=null)
                                {
                                    List<int> relatedItems = new List<int>();
                                    IScreenInfoCalculator _screenInfoCalculator = _jidController.CPSystem.ColorProcessingFactory.CreateScreenInfoCalculatorInstance(_jidController.CPSystem, jobElem.ID, image, job, relatedItemsXml);
                                    // The calculator does not save to the database; its result
                                    // comes back through OnScreenSetReady, which ties into
                                    // ScreenInfo_OnScreenSetReady.
                                    _screenInfoCalculator.SaveToDB = false;
                                    _screenInfoCalculator.Frame = frame;
                                    _screenInfoCalculator.RelatedItems = relatedItems;
                                    _screenInfoCalculator.OnScreenSetReady += ScreenInfo_OnScreenSetReady;
                                    res = _screenInfoCalculator.Run(_jidController.CPSystem.AsyncManager, null);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the callback's job ID matches the current data root. It then sends a
        /// ScreenInfo parameter change for the frame that holds the image, so the bundler can
        /// update that frame.
        /// </summary>
        private void ScreenInfo_OnScreenSetReady( Guid imageID, Guid jobID)
        {
            IJob job = (IJob)_jidController.SelectionProvider.DataRoot;
            if (job != null)
            {

                if (job.ID == jobID)
                {
                    foreach (IJobElement je in job.ReadOnlyChildsList)
                    {
                        IFrame frame = je as IFrame;
                        if (frame != null)
                        {
                            foreach (IJobElement child in frame.ReadOnlyChildsList)
                            {
                                IImage image = child as IImage;
                                if (image != null && image.ID == imageID)
                                {
                               
                                   var arg = new ProxyArgs(frame, UpdateGroup.Frame, (int)UpdateUseCase.ScreenInfo);
                                   _jidController.Bundler.ParameterChange(this, arg);
                                   break;
                                }
                            }
                        }
                    }
                }
                // Raised whenever a data root exists, even when the job or image IDs did not
                // match.
                if (ScreenSetParamsReady != null)
                    ScreenSetParamsReady(this, new EventArgs()); 
            }
        }

        /// <summary>
        /// Returns true for an empty channel sequence, because no channel is found without screen
        /// info.
        /// </summary>
        private bool HaveScreenInfo(IEnumerable<IChannel> channels)
        {
            bool haveScreenInfo = true;
            foreach (IChannel channel in channels)
            {
                if (channel.ScreenInfo == null)
                {
                    return false;
                }
            }
            return haveScreenInfo;
        }

        public event System.EventHandler<ImagesAddedToJobEventArgs> ImagesAddedToJob;
		public event System.EventHandler<System.EventArgs> ScreenSetParamsReady;
        #endregion

        /// <summary>
        /// Counts the top-level frames whose first child is an image; indexing [0] assumes each
        /// frame has at least one child. The removal is refused with fewer than two such frames,
        /// when the selection would leave none, or when nothing is selected.
        /// </summary>
        private bool FirstLevelCheck()
        {
            //only frames are accepted on this level
            IChilds data = (IChilds)_jidController.SelectionProvider.DataRoot;

             int imgFrameCount = 0;
            foreach (IJobElement je in data.ReadOnlyChildsList)
            {
                if ((je is IFrame) && (je as IFrame).ReadOnlyChildsList[0] is IImage)
                {
                    imgFrameCount++;
                }
            }

            if (imgFrameCount < 2)
            {            
                MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.JobMustContainAtLeastOneImage);
                return false;
            }

            IList<IJobElement> selectedElements = new List<IJobElement>();
            _jidController.SelectionProvider.GetSelection(ref selectedElements);

            // Example: with 3 image frames, selecting 3 leaves 0 and is refused, while selecting 2
            // leaves 1 and passes. With 2 frames and nothing selected the check passes (2 - 0 =
            // 2), and the next check shows the select-an-image message.
            if ((imgFrameCount - selectedElements.Count) < 1)
            {
                MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.JobMustContainAtLeastOneImage);
                return false;
            }

            if (selectedElements.Count == 0)
            {
                MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.PleaseSelectOneImage);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Collects top-level frames with more than one child that were not in _oldImageFrames.
        /// Frames with a single child are never reported.
        /// </summary>
        private List<IJobElement> GetAddedImages()
        {
            List<IJobElement> aNewFrames = new List<IJobElement>();
            IJob jobRoot = _jidController.SelectionProvider.DataRoot as IJob;
            foreach (IJobElement childItem in jobRoot.ReadOnlyChildsList)
            {
                if ((childItem is IFrame) && (childItem as IFrame).ReadOnlyChildsList.Count > 1)
                {
                    bool isNewFrame = _oldImageFrames.Contains(childItem);
                    if (!isNewFrame)
                    {
                        aNewFrames.Add(childItem);
                    }
                }
            }
            return aNewFrames;
        }

    }
    /// <summary>
    /// Carries the frames reported as newly added. The list reference passed in is stored and
    /// returned as is, without a copy.
    /// </summary>
    internal class ImagesAddedToJobEventArgs : EventArgs
    {
        private List<IJobElement> _newFrames;

        public List<IJobElement> NewFrames
        {
            get { return _newFrames; }
        }
        public ImagesAddedToJobEventArgs(List<IJobElement> newFrames)
        {
            _newFrames = newFrames;
        }
    }
}
