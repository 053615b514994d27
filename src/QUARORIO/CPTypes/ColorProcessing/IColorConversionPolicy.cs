/*
 * Decides automatic conversion from the embedded-profile flag and the input and output color
 * spaces. It hands back the preprocessing, profile, embedded-use and intent choices as out
 * parameters.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.ColorProcessing
{
    public interface IColorConversionPolicy
    {
        IQuarorioResult ApplyAutoConversion(bool hasEmbeddedInputProfile, ColorSpace inputCS, ColorSpace outputCS, out bool doPreprocessing, out string iccProfile, out bool useEmbedded, out ICCRenderingIntent intent);
    }
}
