/*
 * Walks a job tree and, for each image, decides whether to attach a color preprocessing step that
 * converts the image before proofing. Start checks its input and passes it to
 * VisitChildPattern.VisitChild with this visitor. VisitJob, VisitFrame and VisitImage recurse into
 * children through UpdateChilds, which stops at the first failed result. VisitImage first calls
 * LoadColorProcessInfo, which reads the target profile through the shared ProfileCOMInfo instance
 * and returns the output color space and the characterization ICC path. It then asks the system's
 * color conversion policy whether to preprocess. SetTemplateInfo, if called before Start, can
 * switch the whole pass off for printer calibration templates.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Localized.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using QUARORIO.CPTypes.ImageTypes;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    /// <summary>
    /// Only Job, Frame and ImageDef nodes do any work or recurse; every other element type is
    /// accepted with a success result and its subtree is left unvisited.
    /// </summary>
    public class SetImagePreProcessVisitor : IVisitorLauncher<IJobElement>, IVisitor
    {
        /// <summary>
        /// Starts true and is set only by SetTemplateInfo, which recomputes it on every call; while
        /// it is false, Start returns success without touching the tree.
        /// </summary>
        private bool _doPreproces = true;
        /// <summary>
        /// A single instance is reused for every image: each GetProfileInfo call refreshes
        /// OutParams, so LoadColorProcessInfo reads OutParams only right after the call for the
        /// same profile.
        /// </summary>
        private ProfileCOMInfo _profileCOMInfo;
        private QUARORIO.CPTypes.System.ICPSystem _iSystem;

        public SetImagePreProcessVisitor(QUARORIO.CPTypes.System.ICPSystem iSystem)
        {
            _iSystem = iSystem;
            _profileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
        }

        public IQuarorioResult Start(IJobElement inParameters)
        {
            if (!_doPreproces)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            // The comparison is an exact match, so the line is written only when the switch level
            // is exactly Info, not when it is Verbose.
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");
            
            // input object must be a job element object
            if (inParameters == null)
            {
                return QuarorioResultFactory
                    .GetErrorFromException(new NullReferenceException("Job Element"));
            }
            
            // input object must be of type 'IVisited' interface
            if (!(inParameters is IVisited))
            {
                return QuarorioResultFactory
                    .GetErrorFromException(new ArgumentException("Visitor interface"));
            }
            
            // only Job, Frame or ImageDef objects must be visited
            return VisitChildPattern.VisitChild(this, inParameters);
        }

        /// <summary>
        /// A job has no color handling of its own; only its children are visited, and the first
        /// failing child's result is returned.
        /// </summary>
        public IQuarorioResult VisitJob(Job job)
        {
            return UpdateChilds(job.ChildsList);
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            return UpdateChilds(frame.ChildsList);
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
            if (image == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Image Element"));
            }

            // Placeholder only; LoadColorProcessInfo always assigns the out value before
            // returning.
            ColorSpace outputCS = (ColorSpace)(-1);
            string colorProcessICC;

            // A Tmp_CustomWarning from profile loading skips this image quietly with success, for
            // example when the target profile file is missing. Any other failure stops the walk.
            IQuarorioResult result = LoadColorProcessInfo(image, out outputCS, out colorProcessICC);
            if (!result.Succeeded)
            {
                switch (result.Category)
                {
                    case QuarorioResultCategory.Tmp_CustomWarning:
                        return QuarorioResultFactory.GetSuccess();
                    
                    default:
                        return result;
                }
            }

            // These source formats are never preprocessed here. Returning early also means the
            // image's children are not visited, just as for the 1-bit and multichannel cases
            // below.
            if (image.SourceImageDescription.FileTypeEnum == FileType.WebCenter || image.SourceImageDescription.FileTypeEnum == FileType.DngFile ||
                image.SourceImageDescription.FileTypeEnum == FileType.TiffSMYK)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            if (image.SourceImageDescription.BitsPerChannel == 1)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            // The input color space comes from the image's channel list, not from any embedded
            // profile; csMulti images cannot be mapped and are left unchanged.
            ColorSpace inputCS = ColorspaceFromChannels.GetColorSpace(image.Channels, true);
            
            if (inputCS == ColorSpace.csMulti)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            //=====================================================
            // first check if image has embedded color profile
            //=====================================================
            bool hasEmbeddedCC = true;
            // Only the presence of a non-empty embedded profile name counts as "has embedded
            // profile"; the profile file itself is not checked.
            if (string.IsNullOrEmpty(image.SourceImageDescription.EmbeddedProfileName))
            {
                hasEmbeddedCC = false;
            }
            else
            {
                hasEmbeddedCC = true;
            }

            //=====================================================
            //  get color management from system
            //=====================================================
            bool preprocess = false;
            bool imageCloseToTheConversation = false;
            // Unlike the other failures, a missing policy throws rather than returning an error
            // result, because this check sits outside the try block.
            var cp = _iSystem.ColorProcessingFactory.ColorConversionPolicy;
            if(cp == null)
                throw new NullReferenceException();
            string pdfX4Rendererer = string.Empty;
            ICCRenderingIntent renderingIntent;
            try
            {
                // The policy decides from the embedded-profile flag and the two color spaces
                // whether to preprocess, which ICC path to use for conversion, whether the
                // embedded profile is close enough to use directly, and which rendering intent to
                // apply. Exceptions it throws become error results.
                result = cp.ApplyAutoConversion(hasEmbeddedCC, inputCS, outputCS, out preprocess, out pdfX4Rendererer, out imageCloseToTheConversation, out renderingIntent);
                if (!result.Succeeded)
                    return result;
            }
            catch (Exception exception)
            {
                return QuarorioResultFactory.GetErrorFromException(exception);
            }

            //colorProcessICC profile and image embedded are the same profile
            if (IsEqual(image.SourceImageDescription.EmbeddedProfileName, colorProcessICC))
                preprocess = false;

            // With no characterization ICC there is no output profile to convert to, so
            // preprocessing is cancelled even if the policy asked for it.
            if (String.IsNullOrEmpty(colorProcessICC))
                preprocess = false;

            // PDF/X sources (X-1a, X-3, X-4, X-5) are never given a preprocess step, whatever the
            // policy returned.
            bool isJdfFile = image.SourceImageDescription.FileTypeEnum == FileType.PdfX1a ||
                             image.SourceImageDescription.FileTypeEnum == FileType.PdfX3 ||
                             image.SourceImageDescription.FileTypeEnum == FileType.PdfX4 ||
                             image.SourceImageDescription.FileTypeEnum == FileType.PdfX5;

            if (preprocess && !isJdfFile)
            {
                //Enable image preprocess
                image.ColorPreprocess = new QUARORIO.CP.Standard.ColorPreprocess();
                // Non-short-circuit & on two bools gives the same result as &&. The embedded
                // profile is used only when it exists and the policy judged it close to the
                // conversion; otherwise the policy's ICC path becomes the input profile.
                if (hasEmbeddedCC & imageCloseToTheConversation)
                {
                    image.ColorPreprocess.UseEmbedded = EmbeddedICCProfile.Embedded;
                }
                else//use pdfX4 to convert
                {
                    // If that ICC path is empty or missing on disk, the whole visit fails, leaving
                    // ColorPreprocess half filled on this image.
                    result = UseConversionICC(image, inputCS, pdfX4Rendererer);
                    if (!result.Succeeded)
                        return result;
                }

                // The output side is always the characterization ICC resolved by
                // LoadColorProcessInfo, for example iMx.ICCCharacterizationProfile for an Mx
                // profile.
                image.ColorPreprocess.OutputProfileICC = colorProcessICC;

                image.ColorPreprocess.RenderingIntent = renderingIntent;
                image.ColorPreprocess.TypeOfProfile = ProfileType.ICCProfile;
                image.ColorPreprocess.InUse = true;
            }

            // Children are visited only for images that reach this point, whether or not
            // preprocessing was enabled.
            return UpdateChilds(image.ChildsList);
        }

        /// <summary>
        /// Strips, labels, job roots and job strips need no preprocessing and are not descended
        /// into.
        /// </summary>
        public IQuarorioResult VisitStrip(Strip strip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }
        
        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return QuarorioResultFactory.GetSuccess();
        } 

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        #region Private Methods

        /// <summary>
        /// A null or empty list gives success. Otherwise each child is dispatched in order; the
        /// first failure is returned at once and later siblings are skipped.
        /// </summary>
        private IQuarorioResult UpdateChilds(IList<IJobElement> childs)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            if (childs == null)
            {
                return result;
            }

            foreach (IJobElement jobElement in childs)
            {
                result = VisitChildPattern.VisitChild(this, jobElement);
                if (!result.Succeeded)
                {
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Compares the embedded profile name with the ICC file name without folder or extension,
        /// using case-sensitive ordinal equality. For example, "C:\icc\Coated.icc" matches "Coated"
        /// but not "coated".
        /// </summary>
        private bool IsEqual(string embeddedName, string colorProcessICC)
        {
            if (Path.GetFileNameWithoutExtension(colorProcessICC) != embeddedName)
            {
                return false;
            }

            return true;
        }

        private IQuarorioResult UseConversionICC(ImageDef image, ColorSpace imageCS, string iccProfile)
        {
            // The error message is formatted with the profile path, the input color space name and
            // the image path.
            if (string.IsNullOrEmpty(iccProfile) || !File.Exists(iccProfile))
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException(
                    string.Format(
                        Resources.ErrMsg_NoDefaultICCFound,
                        iccProfile,
                        imageCS.ToString(),image.FilePathName)));
            }

            // DefinedProfile makes the preprocess take its input from this file rather than from
            // the image's embedded profile.
            image.ColorPreprocess.InputProfileICC = iccProfile;
            image.ColorPreprocess.UseEmbedded = EmbeddedICCProfile.DefinedProfile;

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns success, a custom warning (treated as a skip by VisitImage) or an error. Both
        /// out values are set before any return.
        /// </summary>
        private IQuarorioResult LoadColorProcessInfo(ImageDef image, out ColorSpace outputCS, out string colorProcessICC)
        {
            //=====================================================
            // get name of color target
            //=====================================================

            outputCS = (ColorSpace) (-1);
            colorProcessICC = string.Empty;

            string colorTargetName = string.Empty;
            // Profile types other than these three leave colorTargetName empty, so they fall into
            // the missing-profile branch below.
            switch (image.ColorProcess.TypeOfProfile)
            {
                case ProfileType.MxProfile:
                    var iMx = image.ColorProcess.UsedProfile as IMX;
                    // For dot proofs the dot-proof profile is preferred and the contone profile is
                    // the fallback; for any other proof type the order is reversed.
                    if (image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
                    {
                        colorTargetName = iMx.DotProofProfile;
                        if (string.IsNullOrEmpty(colorTargetName))
                        {
                            colorTargetName = iMx.ContoneProfile;
                        }
                    }
                    else
                    {
                        colorTargetName = iMx.ContoneProfile;
                        if (string.IsNullOrEmpty(colorTargetName))
                        {
                            colorTargetName = iMx.DotProofProfile;
                        }
                    }

                    // For Mx and Mxn the ICC used for preprocessing is the separate
                    // characterization profile; for a plain ICC profile it is the input profile
                    // itself.
                    colorProcessICC = iMx.ICCCharacterizationProfile;
                    break;

                case ProfileType.ICCProfile:
                    var iIcc = image.ColorProcess.UsedProfile as IICC;
                    colorTargetName = iIcc.InputProfile;

                    colorProcessICC = iIcc.InputProfile;
                    break;

                case ProfileType.MxnProfile:
                    var iMxn = image.ColorProcess.UsedProfile as IMXN;
                    if (image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof)
                    {
                        colorTargetName = iMxn.DotProofProfile;
                        if (string.IsNullOrEmpty(colorTargetName))
                        {
                            colorTargetName = iMxn.ContoneProfile;
                        }
                    }
                    else
                    {
                        colorTargetName = iMxn.ContoneProfile;
                        if (string.IsNullOrEmpty(colorTargetName))
                        {
                            colorTargetName = iMxn.DotProofProfile;
                        }
                    }

                    colorProcessICC = iMxn.ICCCharacterizationProfile;
                    break;
            }

            // With no target profile, a stored open-color message turns the failure into a
            // warning, so the image is skipped. Without such a message, a hard error is built from
            // the profile type.
            if (string.IsNullOrEmpty(colorTargetName))
            {
                string error = string.Empty;

                if (!string.IsNullOrEmpty(image.LastOpenColorMessage))
                {
                    error = image.LastOpenColorMessage;
                    return QuarorioResultFactory.GetCustomWarning(error);
                }
                else
                {
                    switch (image.ColorProcess.TypeOfProfile)
                    {
                        case ProfileType.MxProfile:
                            error = string.Format(Resources.ErrMsg_NoProfile);
                            var mxProfile = image.ColorProcess.UsedProfile as IMX;
                            // An Mx profile whose dot-proof file exists on a PDF/X source also
                            // becomes a warning instead of an error.
                            if (!String.IsNullOrEmpty(mxProfile.DotProofProfile) && File.Exists(mxProfile.DotProofProfile))
                            {
                                if (image.SourceImageDescription.FileTypeEnum == FileType.PdfX1a ||
                                    image.SourceImageDescription.FileTypeEnum == FileType.PdfX3 ||
                                    image.SourceImageDescription.FileTypeEnum == FileType.PdfX4 ||
                                    image.SourceImageDescription.FileTypeEnum == FileType.PdfX5)
                                    return QuarorioResultFactory.GetCustomWarning(error);
                            }

                            break;
                        case ProfileType.ICCProfile:
                            error = string.Format(Resources.ErrMsg_NoInputICC);
                            break;
                        case ProfileType.MxnProfile:
                            error = string.Format(Resources.ErrMsg_NoProfile);
                            break;
                    }
                }

                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException(error));
            }

            // A named but missing profile file only warns, so VisitImage skips the image rather
            // than failing the job.
            if (!File.Exists(colorTargetName))
            {
                return QuarorioResultFactory.GetCustomWarning(string.Format(Resources.ErrMsg_FileNotExist, colorTargetName));
            }

            // When the profile file exists but its information cannot be read, the walk fails with
            // an error naming both the profile and the image.
            if (!_profileCOMInfo.GetProfileInfo(colorTargetName))
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException(string.Format(Resources.ErrMsg_ReadProfileInfo, colorTargetName, image.FilePathName)));
            }

            // These checks run only when ICC information was read; an Mx profile may have none.
            if (_profileCOMInfo.OutParams.IccInfo != null)
            {
                //Addition check for MxNExt
                if (_profileCOMInfo.OutParams.IccInfo.IsMxnExt)
                {
                    // A profile marked MxnExt must be Mxn and must not be Mxd.
                    if (!_profileCOMInfo.OutParams.IccInfo.IsMxn || _profileCOMInfo.OutParams.IccInfo.IsMxd)
                        return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException(string.Format(Resources.JobCreation_ReadProfileInfoErrorMessage_MxnProfileIsNotValidContoneProfile, colorTargetName, image.FilePathName)));
                }

                //Addition check for MxDExt
                if (_profileCOMInfo.OutParams.IccInfo.IsMxdExt)
                {
                    // A profile marked MxdExt must be both Mxn and Mxd, unless the image's
                    // standard definition is itself MxdExt.
                    if (!_profileCOMInfo.OutParams.IccInfo.IsMxn || !_profileCOMInfo.OutParams.IccInfo.IsMxd)
                    {
                        if (image.ColorProcess.TypeOfStandardDefinition != StandardType.MxdExt)
                        {
                            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException(string.Format(Resources.JobCreation_ReadProfileInfoErrorMessage_MxdProfileIsNotValidDotProofProfile, colorTargetName, image.FilePathName)));
                        }
                    }
                }
            }

            // The license check comes after the profile checks, so a profile error is reported
            // before a license error.
            if (!_profileCOMInfo.OutParams.HasValidLic)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.NoMoreAsInvalidLicense);
            }

            // Mx profiles report their color space through MxInfo.InputCS; ICC and Mxn profiles
            // report theirs through IccInfo.CS.
            switch (image.ColorProcess.TypeOfProfile)
            {
                case ProfileType.MxProfile:
                    outputCS = _profileCOMInfo.OutParams.MxInfo.InputCS;
                    break;

                case ProfileType.ICCProfile:
                    outputCS = _profileCOMInfo.OutParams.IccInfo.CS;
                    break;

                case ProfileType.MxnProfile:
                    outputCS = _profileCOMInfo.OutParams.IccInfo.CS;
                    break;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        //Auto preflight must not preprocess special job templates for printer calibration
        internal void SetTemplateInfo(Guid printerID, Guid templateID)
        {
            // Without a system, or for an unknown printer ID, the flag keeps its previous value.
            if (_iSystem == null)
                return;
            //Contract to detect calibration jobs
            var printerBase = _iSystem.SystemPools.PrinterPool.GetPrinter(printerID);
            if(printerBase == null)
                return;
            // Preprocessing is disabled when the template matches either the printer's calibration
            // template or its auto-calibration template. Any other template switches it back on.
            _doPreproces = ((PrinterBase)printerBase).CalibrationJobTID != templateID &&
                           ((PrinterBase)printerBase).AutoCalibrationJobTID != templateID;
        }
    }
}
