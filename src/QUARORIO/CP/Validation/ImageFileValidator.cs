/*
 * Checks that the image files a job tree refers to exist on disk, and records one missing-file
 * error per absent path. Validate flattens the job element into its images and checks each one in
 * turn. Proof images have every original source file checked, and every image also has its own
 * path checked. Findings reach the caller only through the shared result list, never through the
 * return value.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CP.Validation.Interfaces;
using System.IO;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Validation
{
    internal sealed class ImageFileValidator : IValidator<IJobElement>
    {
        #region Constructor
        public ImageFileValidator()
        {

        }
        #endregion

        #region IValidator Members
        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            IList<IImage> imageList = JobTreeFilter<IImage>.FilterJobTree(jobElement);
            IValidatorResult<IJobElement> vRes = new ValidationResult<IJobElement>(jobElement, UpdateGroup.ErrorInFile);
            // The result is added before any check runs, so the caller's list gets one entry per
            // call even when no file is missing.
            valResults.Add(vRes);
            foreach (IImage imageItem in imageList)
            {
                // An image with no source description skips this check but still has its own path
                // checked below.
                if (imageItem.SourceImageDescription != null && imageItem.SourceImageDescription.FileTypeID == ImageTypes.Proof)
                {
                    foreach (IFileInfo fileItem in imageItem.SourceImageDescription.FileInfoList)
                    {
                        if (!File.Exists(fileItem.OrigFilePathName))
                        {
                            ImageFileError<IJobElement> imgFileErr = new ImageFileError<IJobElement>((IJobElement)imageItem, fileItem.OrigFilePathName);
                            vRes.errors.Add(imgFileErr);
                        }
                    }
                }
                IJobElement imageElement = (IJobElement)imageItem;
                // A null or empty path counts as no file and raises no error.
                if (!string.IsNullOrEmpty(imageElement.FilePathName) && !File.Exists(imageElement.FilePathName))
                {
                    ImageFileError<IJobElement> imgFileErr = new ImageFileError<IJobElement>(imageElement, imageElement.FilePathName);
                    vRes.errors.Add(imgFileErr);
                }
            }
            // Success is returned whatever was found, so callers must inspect the errors in vRes.
            return QuarorioResultFactory.GetSuccess();
        }

        public Validatorgroup Group => Validatorgroup.TreeSizeDescription;

        #endregion

    }
}
