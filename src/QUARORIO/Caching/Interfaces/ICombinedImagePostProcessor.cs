/*
 * Post-processors for a combined image, linkable into a chain through NextPostProcessor.
 */
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Caching.Interfaces
{
    internal interface ICombinedImagePostProcessor
    {
        IQuarorioResult PostprocessCombinedImage(IImage combinedImage, ImageFileGroup imageFileGroup);

        ICombinedImagePostProcessor NextPostProcessor { get; set; }
    }
}
