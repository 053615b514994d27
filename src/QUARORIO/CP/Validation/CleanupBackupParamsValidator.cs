/*
 * Checks the cleanup and backup settings of the first image under a frame and records findings as
 * errors in a validation result that is appended to the caller's list. Validate finds the image
 * through GetRootImageForFrame and adds an Ok-rank notice when the settings delete files. When
 * backup is on, it calls ValidateBackupParams to check the destination folder. Findings go into
 * the list rather than the return value, which is success unless the arguments are null or an
 * exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Validation.Interfaces;
using BasicTools.Logging;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Localized.Resources.Properties;
using System.IO;

namespace QUARORIO.CP.Validation
{
    internal sealed class CleanupBackupParamsValidator : ValidatorBase<CleanupBackupParamsValidator>, IValidator<IJobElement>
    {
        private IJobElement m_rootElement;
        private UpdateGroup m_updateGroup = UpdateGroup.UG_CleanupParamsValidationError;

        #region public properties
        internal UpdateGroup UpdateGroup
        {
            set { m_updateGroup = value; }
        }

        internal IJobElement RootElement
        {
            set { m_rootElement = value; }
        }
        #endregion

        #region constructor

        /// <summary>
        /// Private, so instances are made only through Create.
        /// </summary>
        private CleanupBackupParamsValidator(IJobElement rootElement, IValidationSystem cpSystem, UpdateGroup ug) :
            base(cpSystem)
        {
            m_rootElement = rootElement;
            m_updateGroup = ug;
        }

        public static CleanupBackupParamsValidator Create(IJobElement rootElement, IValidationSystem cpSystem, UpdateGroup ug)
        {
            return new CleanupBackupParamsValidator(rootElement, cpSystem, ug);
        }

        #endregion

        #region IValidator implementation
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            try
            {
                // Tracing happens only when the general trace switch level is exactly Info.
                TraceIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, TraceLevels.Info, ToString() + ".Validate()");
                IQuarorioResult result = QuarorioResultFactory.GetCustomError(Resources.CleanupParamsValidator);

                // Non-frame elements and frames without an image child yield null, so they pass
                // without adding any entry to valResults.
                IImage image = GetRootImageForFrame(jobElement);
                if (image == null)
                    return QuarorioResultFactory.GetSuccess();

                // The entry is added before any checks, so an image with no findings still
                // contributes an entry with no errors.
                IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(image, UpdateGroup.UG_CleanupParamsValidationError);
                valResults.Add(valRes);

                // Either deleting the file, or deleting from the backup folder while backing up,
                // triggers the notice; for example, DeleteFile false, DeleteFromBackupFolder true
                // and DoBackup false adds nothing.
                if (image.ImageFileCleanupBackupParams.DeleteFile || (image.ImageFileCleanupBackupParams.DeleteFromBackupFolder && image.ImageFileCleanupBackupParams.DoBackup))
                {
                    CleanupBackupParamsError<IJobElement> cpError =
                        new CleanupBackupParamsError<IJobElement>(image);
                    {
                        cpError.Rank = MsgRank.Ok;
                        cpError.Description = string.Format(Resources.ItemValueFormat, image.Name, Resources.WarnMsg_Postprocessing);
                        valRes.errors.Add(cpError);
                    }
                    
                }

                if (image.ImageFileCleanupBackupParams.DoBackup)
                {
                    result = ValidateBackupParams(image, ref valRes);
                    // Only the null-argument error from ValidateBackupParams stops here; folder
                    // problems are added to valRes and the method still returns success.
                    if (!result.Succeeded)
                        return result;
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                // Any exception, including a null ImageFileCleanupBackupParams hit by the check
                // above, becomes an error result instead of propagating.
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.Plugins; }
        }

        #endregion
        /// <summary>
        /// Checks DestinationFolder in this order: empty, missing on disk, then not already a full
        /// path; only the first failing check adds an Error-rank entry. It returns a custom error
        /// only for a null image or null params, and success otherwise, even when errors were
        /// added.
        /// </summary>
        public IQuarorioResult ValidateBackupParams(IImage rootImage, ref IValidatorResult<IJobElement> valRes)
        {
            if (rootImage == null || rootImage.ImageFileCleanupBackupParams == null)
                return QuarorioResultFactory.GetCustomError(Resources.CleanupParamsValidatorNullArgs);

            if (string.IsNullOrEmpty(rootImage.ImageFileCleanupBackupParams.DestinationFolder))
            {
                CleanupBackupParamsError<IJobElement> cpError = new CleanupBackupParamsError<IJobElement>(rootImage);
                {
                    cpError.Rank = MsgRank.Error;
                    cpError.Description = string.Format(Resources.ItemValueFormat, rootImage.Name, Resources.ErrMsg_EmptyBackupDirectory);
                    valRes.errors.Add(cpError);
                }
            }
            else if (!(new DirectoryInfo(rootImage.ImageFileCleanupBackupParams.DestinationFolder)).Exists)
            {
                CleanupBackupParamsError<IJobElement> cpError = new CleanupBackupParamsError<IJobElement>(rootImage);
                {
                    cpError.Rank = MsgRank.Error;
                    cpError.Description = string.Format(Resources.ItemValueFormat, rootImage.Name, Resources.Dialogs_Workflow_CleanUp_NoImageBackupTip);
                    valRes.errors.Add(cpError);
                }
            }
            else if (!Path.GetFullPath(rootImage.ImageFileCleanupBackupParams.DestinationFolder).Equals(rootImage.ImageFileCleanupBackupParams.DestinationFolder))
            {
                CleanupBackupParamsError<IJobElement> cpError = new CleanupBackupParamsError<IJobElement>(rootImage);
                {
                    cpError.Rank = MsgRank.Error;
                    cpError.Description = string.Format(Resources.ItemValueFormat, rootImage.Name, Resources.Dialogs_Workflow_CleanUp_NoImageBackupTip);
                    valRes.errors.Add(cpError);
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns the first IImage among the frame's direct children in list order. It returns
        /// null if the element is not an IFrame, does not implement IChilds, or has no image child.
        /// </summary>
        private IImage GetRootImageForFrame(IJobElement root)
        {
            if (!(root is IFrame))
                return null;
            IChilds rootChilds = root as IChilds;
            if (rootChilds != null)
            {
                foreach (IJobElement jobEl in rootChilds.ReadOnlyChildsList)
                {
                    IImage img = jobEl as IImage;
                    if (img != null)
                        return img;
                }
            }
            return null;
        }
    }
}
