/*
 * Walks the job elements under one frame and rewrites the colour-processing settings of its
 * images. Start checks the frame and passes it with this visitor to VisitChildPattern.VisitChild,
 * and VisitFrame and VisitImage use the same call for each child. VisitFrame records the frame in
 * _currentFrame. Images directly under that frame are root images: their preprocess chains, proof
 * type, output profiles, channels and RIP properties are adjusted in place. Images nested deeper
 * get new settings objects built from the most recently visited root image. Each replacement is
 * queued as a sync pair until the caller drains the queue through AddSyncItemPairs.
 */
using QUARORIO.CacheStructure.Controllers.Channels;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Globals;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Standard;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;
using QUARORIO.Types;
using System;
using System.Collections.Generic;

namespace QUARORIO.CacheStructure.Controllers
{
    public class ImageColorProcessVisitor: IVisitorLauncher<IFrame>, IVisitor, ISyncVisitor
    {
        #region Fields

        private ICPDatabase _db;
        /// <summary>
        /// Sync pairs from every nested image visited so far; it is emptied only by a successful
        /// AddSyncItemPairs.
        /// </summary>
        private List<SyncItemPair> _syncList = new List<SyncItemPair>();
        /// <summary>
        /// Set by VisitFrame and kept after it returns; IsRootImage and ChangeColorProcess both
        /// read it.
        /// </summary>
        private IFrame _currentFrame;
        /// <summary>
        /// Set when a root image is visited and read when nested images are synchronized, so each
        /// nested image copies whichever root was processed last.
        /// </summary>
        private IImage _currentRootImage;
        private IInterop _interop;
        private IChannelMappingProvider _channelMapping;
        private IProductInfo _productInfo;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the collaborators without checking them; _db is used only to clear a preview, and
        /// only when its DBCommon is non-null.
        /// </summary>
        public ImageColorProcessVisitor(ICPDatabase db, IInterop interop, IProductInfo productInfo, IChannelMappingProvider channelMapping)
        {
            _db = db;
            _interop = interop;
            _productInfo = productInfo;
            _channelMapping = channelMapping;
        }

        #endregion

        #region IVisitorLauncher Members

        /// <summary>
        /// Each rejected input becomes an error result instead of a thrown exception. The frame
        /// must be the concrete Frame type because VisitFrame takes that type. The result of the
        /// child visit is returned unchanged.
        /// </summary>
        public IQuarorioResult Start(IFrame frame)
        {
            System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, this.ToString() + ".Start()");
            if (frame == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Frame Element"));
            if (!(frame is IVisited))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Visitor interface"));
            if (!(frame is QUARORIO.Caching.JobElements.Frame))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Frame interface"));

            //link frame to his visitor
            IQuarorioResult result = VisitChildPattern.VisitChild(this, frame);

            return result;
        }

        #endregion

        #region IVisitor Members

        public IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The frame is stored before its children are visited so that IsRootImage can recognise
        /// them as roots. The first child that fails stops the loop, its result is returned, and
        /// later children are not visited.
        /// </summary>
        public IQuarorioResult VisitFrame(QUARORIO.Caching.JobElements.Frame frame)
        {
            if (frame == null || frame == null || frame == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException("No frame element"));

            _currentFrame = frame;

            // visit childs
            foreach (IJobElement elem in frame.ReadOnlyChildsList)
            {
                IQuarorioResult result = VisitChildPattern.VisitChild(this, elem);
                if (!result.Succeeded)
                    return result;
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// A root image is processed before its children are visited, so nested images copy the
        /// finished settings. The order of steps inside the root branch matters:
        /// ChangeRipProperties reads the ProofType that ChangeColorProcess may have just set. For
        /// example, an MX dot-proof profile without an MXD licence turns ProofType into FM, and the
        /// RIP output then becomes one-bit with its channels cleared. Any failing step returns at
        /// once and leaves the image partly updated.
        /// </summary>
        public IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            if (image == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException("No image"));

            if (IsRootImage(image))
            {
                // Assigned before the changes below, so any nested image visited afterwards takes
                // its settings from this image.
                _currentRootImage = image;
                //call color process changer
                IQuarorioResult result = ChangePreProcess(image);
                if (!result.Succeeded)
                    return result;

                result = ChangeColorProcess(_currentFrame, image);
                if (!result.Succeeded)
                    return result;

                MultiIccChannelsModifier.ModifyImageChannels(image, _channelMapping, _interop);

                if (ImageTool.IsRipCandidate(image))
                {
                    // Only images that ImageTool accepts as RIP candidates get RIP changes and a
                    // cleared preview.
                    result = ChangeRipProperties(image);
                    if (!result.Succeeded)
                        return result;

                    // Reset the preview to generate a new thumbnail for the new updated image
                    if (_db.DBCommon != null)
                        _db.DBCommon.SetPreview(image.ID, null, 0);
                }
            }
            else
            {
                // Any image that is not a direct child of the current frame counts as nested,
                // however deep it sits.
                SynchronizeChildsImagesColorProcessingWithParentImage(image);
            }

            //visit other children
            foreach (IJobElement elem in image.ReadOnlyChildsList)
            {
                IQuarorioResult result = VisitChildPattern.VisitChild(this, elem);
                if (!result.Succeeded)
                    return result;
            }

            return QuarorioResultFactory.GetSuccess();
        }
        
        public IQuarorioResult VisitStrip(QUARORIO.Caching.JobElements.Strip strip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitLabel(QUARORIO.Caching.JobElements.Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJobRoot(QUARORIO.Caching.JobElements.JobRoot jobRoot)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitJobStrip(QUARORIO.Caching.JobElements.JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        # region ISync Members

        /// <summary>
        /// Appends the queued pairs to the caller's list in order and then clears the queue, so
        /// each pair is handed over once. If Add throws partway, for example on a read-only list,
        /// the method returns false, the queue is not cleared, and the pairs already copied will be
        /// offered again on the next call.
        /// </summary>
        bool ISyncVisitor.AddSyncItemPairs(IList<SyncItemPair> syncList)
        {
            try
            {
                foreach (SyncItemPair syncItemPair in _syncList)
                {
                    syncList.Add(syncItemPair);
                }
                _syncList.Clear();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        # endregion

        #region Private methods

        /// <summary>
        /// For an MX profile, the contone profile is inspected. A DeviceN 4-ink input colour space
        /// selects colorimetric PDF processing. Otherwise, a source with
        /// XoneXthreeDefinitionAvailable selects geometric processing. In every other case
        /// ProcessPDF keeps its value. RIP settings then follow the proof type: FM gives one-bit
        /// output with no channels, None gives contone output, and every proof type other than FM
        /// turns antialiasing off.
        /// </summary>
        private IQuarorioResult ChangeRipProperties(IImage image)
        {
            if (image.ColorProcess.TypeOfProfile == ProfileType.MxProfile)
            {                
                IMX mx = image.ColorProcess.UsedProfile as IMX;
                ProfileCOMInfo info = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                if (info.GetProfileInfo(mx.ContoneProfile) && info.OutParams != null && info.OutParams.MxInfo != null)
                {
                    if (info.OutParams.MxInfo.InputCS == QUARORIO.CPTypes.Types.ColorSpace.DeviceN_4Inks)
                        image.ProcessPDF = PDFProcessing.PrefarablyColorimetric;
                    else if (image.SourceImageDescription.XoneXthreeDefinitionAvailable)
                        image.ProcessPDF = PDFProcessing.PrefarablyGeomitric;
                }
            }

            if (image.RipProperties != null)
            {
                if (image.ColorProcess.ProofType == (int)OneBitProofType.FM)
                {
                    //change rip 1-bit properties
                    image.RipProperties.RipOutputMode = RipOutputMode.OneBit;
                    image.RipProperties.RipChannels.Clear();
                }
                else
                {
                    if (image.ColorProcess.ProofType == (int)OneBitProofType.None)
                    {
                        //change contonize properties
                        image.RipProperties.RipOutputMode = RipOutputMode.Contone;
                    }
                    image.RipProperties.Antialiasing = false;
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Adjusts the colour process according to its profile type; types not named here are left
        /// unchanged, and the result is always success. For MX and MultiMX, a dot-proof profile
        /// with proof type None falls back to FM. The fallback is skipped only when the profile
        /// carries the MXD extension and the matching licence (MXD or ICC_MXD) is present, or when
        /// the profile info is not valid.
        /// </summary>
        private IQuarorioResult ChangeColorProcess(IFrame frame, IImage image)
        {
            ProfileType type = image.ColorProcess.TypeOfProfile;
            switch (type)
            {
                case ProfileType.MxProfile:
                    IMX iMx = image.ColorProcess.UsedProfile as IMX;

                    #region Add proof type specific
                    // The check runs only while no one-bit proof type is chosen, so an existing FM
                    // or other choice is never overridden.
                    if (!string.IsNullOrEmpty(iMx.DotProofProfile) && image.ColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.None)
                    {
                        bool MxdAccepted = false;

                        ProfileCOMInfo info = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                        string profile = iMx.DotProofProfile;

                        if (info.GetProfileInfo(profile) && info.OutParams != null && info.OutParams.MxInfo != null)
                        {
                            if (info.OutParams.MxInfo.IsMx5Ext)
                            {
                                if (_productInfo.IsLicenseAvailable(QUARORIO.CPTypes.ProductInfo.Licenses.MXD) == true)
                                {
                                    MxdAccepted = true;                                   
                                }                                
                            }
                        }

                        // Example: the dot-proof profile is MX5-ext, the MXD licence is missing,
                        // and the info is valid, so MxdAccepted stays false and ProofType becomes
                        // FM.
                        if (MxdAccepted == false && info.OutParams.IsValid)
                            image.ColorProcess.ProofType = (int)QUARORIO.CPTypes.Types.OneBitProofType.FM;
                    }
                    #endregion
                    break;

                case ProfileType.ICCProfile:
                    IICC iIcc = image.ColorProcess.UsedProfile as IICC;
                    // The output profile is taken from the job that owns the frame; if the parent
                    // is not an IJob, the ICC output profile keeps its value.
                    IJob job = ProxyUtil.ExtractParent(frame) as IJob;
                    if (job != null)
                        iIcc.OutputProfile = job.ColorProcess.PrinterICC;
                    break;

                case ProfileType.MultiMX:
                    IMXN iMxN = image.ColorProcess.UsedProfile as IMXN;
                    IJob jobMxN = ProxyUtil.ExtractParent(frame) as IJob;
                    if (jobMxN != null)
                        iMxN.OutputProfile = jobMxN.ColorProcess.PrinterICC;

                    #region Add proof type specific
                    // With no dot-proof profile, MultiMX still switches to FM unless the standard
                    // type is IccNoPre.
                    if (image.ColorProcess.ProofType == (int)OneBitProofType.None)
                    {
                        if (!string.IsNullOrEmpty(iMxN.DotProofProfile))
                        {
                            bool MxdAccepted = false;
                            ProfileCOMInfo info = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                            string profile = iMxN.DotProofProfile;
                            if (info.GetProfileInfo(profile) && info.OutParams != null && info.OutParams.IccInfo != null)
                            {
                                if (info.OutParams.IccInfo.IsMxdExt)
                                {
                                    if (_productInfo.IsLicenseAvailable(Licenses.ICC_MXD) == true)
                                    {
                                        MxdAccepted = true;                                       
                                    }                                                              
                                }
                            }
                            if (!MxdAccepted && info.OutParams.IsValid)
                                image.ColorProcess.ProofType = (int)OneBitProofType.FM;
                        }
                        else if(image.ColorProcess.TypeOfStandardDefinition != StandardType.IccNoPre)
                            image.ColorProcess.ProofType = (int)OneBitProofType.FM;
                        
                    }
                    #endregion
                    break;
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Fills in missing output profiles on the head of the CT preprocess chain and the head of
        /// the LW chain. The profile comes from the colour process input profile. When LW shares
        /// CT, the CT head is copied onto the LW head. For EPS and DCS sources it then sets the
        /// conversion types, and finally it walks the rest of both chains. An output profile that
        /// is already set is kept on both heads.
        /// </summary>
        private IQuarorioResult ChangePreProcess(IImage image)
        {
            //set the output profile for preprocesses
            if (image.ColorPreprocess != null && 
                image.ColorPreprocess.InUse == true && 
                string.IsNullOrEmpty(image.ColorPreprocess.OutputProfileICC))
            {
                // If no input profile can be derived, the CT output stays empty instead of being
                // set to an empty string.
                string profile = string.Empty;
                IQuarorioResult result = GetColorProcessInputICC(image.ColorProcess, out profile);
                if (!result.Succeeded)
                    return result;
                if (!string.IsNullOrEmpty(profile))
                    image.ColorPreprocess.OutputProfileICC = profile;
            }

            // This runs only when LW has its own preprocess; a shared LW is filled by the copy
            // below. Unlike CT, an empty lookup result is still assigned.
            if (image.ColorPreprocessForLW != null &&
                image.ColorPreprocessForLW.InUse == true && image.UseCTColorPreprocessForLW == false &&
                string.IsNullOrEmpty(image.ColorPreprocessForLW.OutputProfileICC))
            {
                string profile = string.Empty;
                IQuarorioResult result = GetColorProcessInputICC(image.ColorProcess, out profile);
                if (!result.Succeeded)
                    return result;

                image.ColorPreprocessForLW.OutputProfileICC = profile;
            }
            //set conversion types and populate/modify preprocesses for LW
            if (image.ColorPreprocess != null && image.ColorPreprocessForLW != null && image.UseCTColorPreprocessForLW == true)
            {
                // The copy comes after the CT output profile is filled in, so the shared LW head
                // receives the filled value.
                image.ColorPreprocessForLW.InputProfileICC = image.ColorPreprocess.InputProfileICC;
                image.ColorPreprocessForLW.InputProfileMX = image.ColorPreprocess.InputProfileMX;
                image.ColorPreprocessForLW.InUse = image.ColorPreprocess.InUse;
                image.ColorPreprocessForLW.OutputProfileICC = image.ColorPreprocess.OutputProfileICC;
                image.ColorPreprocessForLW.RenderingIntent = image.ColorPreprocess.RenderingIntent;
                image.ColorPreprocessForLW.TypeOfProfile = image.ColorPreprocess.TypeOfProfile;
                image.ColorPreprocessForLW.UseEmbedded = image.ColorPreprocess.UseEmbedded;
            }
        
            // Only Photoshop EPS or DCS files allowed to be ripped, and Illustrator EPS files, get
            // their conversion types changed.
            bool isFileTypeSupported = false;
            if (image.SourceImageDescription.FileTypeEnum == FileType.iftPhotoshopEPS ||
               image.SourceImageDescription.FileTypeEnum == FileType.iftPhotoshopDCS)
            {
                if (image.RipProperties.DontRipPhotoshopEps == false)
                    isFileTypeSupported = true;
            }
            else if (image.SourceImageDescription.FileTypeEnum == FileType.AdobeIllustratorEPS ||
                    image.SourceImageDescription.FileTypeEnum == FileType.AdobeIllustratorVectorEPS)
            {
                isFileTypeSupported = true;
            }

            if (isFileTypeSupported == true)
            {
                // A conversion type of Auto is left alone; any explicit type is recomputed from
                // the chain.
                if (image.ConversionTypeForCt != ConversionType.Auto)
                    image.ConversionTypeForCt = SetPreprocessConversionType(image.ColorPreprocess);
                if (image.UseCTColorPreprocessForLW == true)
                    image.ConversionTypeForLw = image.ConversionTypeForCt;
                else if (image.ConversionTypeForLw != ConversionType.Auto)
                    image.ConversionTypeForLw = SetPreprocessConversionType(image.ColorPreprocessForLW);
            }                        

            // The heads were handled above, so the walk starts at the second item of each chain.
            IColorPreprocess nextCt = image.ColorPreprocess?.nextItem;
            IColorPreprocess nextLw = image.ColorPreprocessForLW?.nextItem;
            if (nextCt != null || nextLw != null)
                return ChangeNextPreProcess(nextCt, nextLw, image);

            return QuarorioResultFactory.GetSuccess();
            
        }

        /// <summary>
        /// Scans the chain for any item in use and returns ForceConversion if it finds one;
        /// otherwise it returns Skip. An empty or null chain gives Skip. Example: A (off) followed
        /// by B (on) gives ForceConversion.
        /// </summary>
        private ConversionType SetPreprocessConversionType(IColorPreprocess preprocess)
        {
            bool conversionIsOn = false;
            ConversionType result = ConversionType.Skip;
            while (preprocess != null)
            {
                if (preprocess.InUse == true)
                {
                    conversionIsOn = true;
                    break;
                }
                preprocess = preprocess.nextItem;
            }
            if (conversionIsOn == true)
                result = ConversionType.ForceConversion;

            return result;
        }

        /// <summary>
        /// A null item is ignored. An empty profile is replaced by the colour process input
        /// profile, which may itself be empty. The item's existing output profile is overwritten
        /// whether or not the item is in use.
        /// </summary>
        private void SetOutputProfileICC(IImage image, IColorPreprocess preprocess, string profile)
        {
            if (preprocess == null)
                return;
            if (string.IsNullOrEmpty(profile))
            {                
                IQuarorioResult result = GetColorProcessInputICC(image.ColorProcess, out profile);
                if (!result.Succeeded)
                    return;
            }            
            preprocess.OutputProfileICC = profile;                               
        }

        /// <summary>
        /// Walks the CT and LW chains in step, one position per call, until both chains end. A
        /// chain that is already exhausted passes null, which SetOutputProfileICC ignores. Each
        /// item receives the output profile of its chain's head, not of the item before it. When LW
        /// shares CT, the LW head's profile is used for both chains. Example: a CT chain of 3 and
        /// an LW chain of 1 lead to two calls, with LW null in both.
        /// </summary>
        private IQuarorioResult ChangeNextPreProcess(IColorPreprocess nextPreprocess, IColorPreprocess nextPreprocessForLW, IImage image)
        {
            string outputICC = image.ColorPreprocess != null ? image.ColorPreprocess.OutputProfileICC : string.Empty;
            string outputICCForLW = image.ColorPreprocessForLW != null ? image.ColorPreprocessForLW.OutputProfileICC : string.Empty;

            if (image.UseCTColorPreprocessForLW == true)
            {
                outputICCForLW = outputICC;
            }
            
            SetOutputProfileICC(image, nextPreprocess, outputICC);
            SetOutputProfileICC(image, nextPreprocessForLW, outputICCForLW);

            //preprocesses from CT and LW match
            if (nextPreprocess != null && nextPreprocessForLW != null && image.UseCTColorPreprocessForLW == true && nextPreprocess.Key == nextPreprocessForLW.Key)
            {
                nextPreprocessForLW.InputProfileICC = nextPreprocess.InputProfileICC;
                nextPreprocessForLW.InputProfileMX = nextPreprocess.InputProfileMX;
                nextPreprocessForLW.InUse = nextPreprocess.InUse;
                nextPreprocessForLW.OutputProfileICC = nextPreprocess.OutputProfileICC;
                nextPreprocessForLW.RenderingIntent = nextPreprocess.RenderingIntent;
                nextPreprocessForLW.TypeOfProfile = nextPreprocess.TypeOfProfile;
                nextPreprocessForLW.UseEmbedded = nextPreprocess.UseEmbedded;
            }
            IColorPreprocess ctNext = null;
            if (nextPreprocess != null)
                ctNext = nextPreprocess.nextItem;
            IColorPreprocess lwNext = null;
            if (nextPreprocessForLW != null)
                lwNext = nextPreprocessForLW.nextItem;
            if (ctNext != null || lwNext != null)
                return ChangeNextPreProcess(ctNext, lwNext, image);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// MX and MultiMX supply their ICC characterization profile and ICC supplies its input
        /// profile. Any other profile type yields an empty string. Every path returns success.
        /// </summary>
        private IQuarorioResult GetColorProcessInputICC(IColorProcessStandard iColorProcess, out string profile)
        {
            profile = string.Empty;
            ProfileType type = iColorProcess.TypeOfProfile;
            switch (type)
            {
                case ProfileType.MxProfile:
                    IMX iMx = iColorProcess.UsedProfile as IMX;
                    profile = iMx.ICCCharacterizationProfile;
                    break;

                case ProfileType.ICCProfile:
                    IICC iIcc = iColorProcess.UsedProfile as IICC;
                    profile = iIcc.InputProfile;
                    break;

                case ProfileType.MultiMX:
                    IMXN iMxN = iColorProcess.UsedProfile as IMXN;
                    profile = iMxN.ICCCharacterizationProfile;
                    break;    

            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Gives a nested image new settings objects built from the current root image's CT
        /// preprocess, LW preprocess and colour process. Each new object is queued together with
        /// the image, three pairs per nested image, so the caller can sync them later.
        /// </summary>
        private void SynchronizeChildsImagesColorProcessingWithParentImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            image.ColorPreprocess = new ColorPreprocess(_currentRootImage.ColorPreprocess);
            image.ColorPreprocessForLW = new ColorPreprocess(_currentRootImage.ColorPreprocessForLW);
            image.ColorProcess = new ColorProcessStandard(_currentRootImage.ColorProcess);

            _syncList.Add(new SyncItemPair(image.ColorPreprocess as ISyncItem, image as ISyncItem));
            _syncList.Add(new SyncItemPair(image.ColorPreprocessForLW as ISyncItem, image as ISyncItem));
            _syncList.Add(new SyncItemPair(image.ColorProcess as ISyncItem, image as ISyncItem));
        }

        /// <summary>
        /// True only for direct children of the frame stored by VisitFrame; without a current frame
        /// every image counts as nested.
        /// </summary>
        private bool IsRootImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            if (_currentFrame != null && _currentFrame != null && (_currentFrame as IChilds).ReadOnlyChildsList.Contains(image))
                return true;
            else
                return false;
        }

        #endregion

    }
}
