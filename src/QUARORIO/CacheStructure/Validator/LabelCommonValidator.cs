/*
 * Checks that the customer logo on each active v46 label of a frame points to a file that exists
 * and can be loaded as an image. Validate accepts only frames, adds one CommonLabel result entry
 * for them and walks the frame's child list, picking out labels. For each active v46 label it
 * takes the first enabled customer logo element. A missing file gives a not-found error and a file
 * that fails to load gives an invalid-file error, both medium rank. The frame type only chooses
 * between job label and image label wording. The success result is always returned; findings go
 * into valResults.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Label;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources;
using ResourcesLocalized = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CacheStructure.Validator
{
    /// <summary>
    /// Label error with priority only; group, rank and description are set by whoever creates it.
    /// </summary>
    [Serializable]
    class LabelError<T> : ErrorBase<T>
            where T : QUARORIO.Caching.Interfaces.IElement
    {
        public LabelError(T item)
            : base(item)
        {
            _priority = 1;
            _item = item;
        }
    }

    public class LabelCommonValidator : IValidator<IJobElement>
    {
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            // This result is never changed, so even files that are not found leave Validate
            // reporting success.
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

            // Only frames are checked; any other or null element returns success without adding a
            // result entry.
            if (jobElement == null || !(jobElement is IFrame))
                return quarorioResult;

            IFrame frame = jobElement as IFrame;
            // The entry is added before any label is looked at, so a frame with no labels still
            // contributes an empty CommonLabel entry.
            IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(jobElement, UpdateGroup.CommonLabel);
            valResults.Add(valRes);

            // The type is worked out once per frame and used only to choose the message text.
            FrameType type = FrameUtil.GetFrameType(frame);

            // Validate label elements
            foreach (IJobElement child in frame.ReadOnlyChildsList)
            {
                // Only entries of frame.ReadOnlyChildsList are examined; any child that is not a
                // label is skipped.
                if (child is ILabel)
                {
                    ILabel label = child as ILabel;

                    if (label.Active)
                    {
                        // Only v46 label designs are checked for customer logos.
                        if (label.DesignVersion ==
                            BasicTypes.Types.LabelDesignVersion.v46)
                        {
                            // At current state there is only one customer logo possible for each label
							ILabelElement element = label.EnabledLabelElements.FirstOrDefault(x => x.ContentType == LabelContentType.CustomerLogo);
                            // A label with no enabled customer logo element produces no error.
                            if (element != null)
                            {
                                string logoPath = element.ImagePathName;
                                // An empty path or the QR code marker means there is no logo file
                                // to check.
                                if (!String.IsNullOrEmpty(logoPath) && logoPath.ToLower() != LabelConstants.QR_CODE)
                                {
                                    // File.Exists also returns false for an invalid path or one
                                    // the process may not read, so those cases are reported as not
                                    // found.
                                    if (!File.Exists(logoPath))
                                    {
                                        LabelError<IJobElement> ve = new LabelError<IJobElement>(frame);
                                        // The error is added before its fields are set; as the
                                        // list holds the same object, the values assigned
                                        // afterwards still appear in the results.
                                        valRes.errors.Add(ve);
                                        ve.GroupID = UpdateGroup.CommonLabel;
                                        ve.Rank = QUARORIO.UIErrorUpdater.MsgRank.medium;
                                        // Frame type picks job label or image label wording for
                                        // the same error.
                                        if (type == FrameType.JobLabelFrame)
                                        {
                                            ve.Description = String.Format("{0}: {1}", ResourcesLocalized.ErrMsg_JobLabel_CustomerLogoNotFound, logoPath);
                                        }
                                        else
                                        {
                                            ve.Description = String.Format("{0}: {1}", ResourcesLocalized.ErrMsg_ImageLabel_CustomerLogoNotFound, logoPath);
                                        }
                                    }
                                    else
                                    {
                                        // This flag is cleared only when loading throws; any
                                        // exception from the load counts as an invalid file.
                                        bool success = true;
                                        try
                                        {
                                            // Loading the image checks that the file is a readable
                                            // image; it is disposed at once so the file is not
                                            // kept locked.
                                            System.Drawing.Image.FromFile(logoPath).Dispose();
                                        }
                                        catch (Exception e)
                                        {
                                            success = false;
                                            // The exception is logged and not rethrown, so
                                            // validation goes on with the remaining labels.
                                            Logging.LogException(e);
                                        }

                                        if (!success)
                                        {
                                            // Each label whose logo fails to load gets its own
                                            // error, built in the same way as the not-found error
                                            // above.
                                            LabelError<IJobElement> ve = new LabelError<IJobElement>(frame);
                                            valRes.errors.Add(ve);
                                            ve.GroupID = UpdateGroup.CommonLabel;
                                            ve.Rank = QUARORIO.UIErrorUpdater.MsgRank.medium;
                                            if (type == FrameType.JobLabelFrame)
                                            {
                                                ve.Description = String.Format("{0}: {1}", ResourcesLocalized.ErrMsg_JobLabel_InvalidFile, logoPath);
                                            }
                                            else
                                            {
                                                ve.Description = String.Format("{0}: {1}", ResourcesLocalized.ErrMsg_ImageLabel_InvalidFile, logoPath);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return quarorioResult;
        }

        public Validatorgroup Group
        {
            // This validator belongs to the Precheck group, whereas the label position and paper
            // tint validators report JobPreCheck.
            get { return Validatorgroup.Precheck; }
        }
    }
}
