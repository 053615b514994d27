/*
 * Gives the color conversion policy and builds a screen info calculator from a system, image ID,
 * image, job and image tree XML.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CPTypes.ColorProcessing
{
    public interface IColorProcessingFactory
    {
        IColorConversionPolicy ColorConversionPolicy { get; }

        IScreenInfoCalculator CreateScreenInfoCalculatorInstance(ICPSystem cpSystem, global::System.Guid imageID, IImage image, IJob job, string imageTreeXml);
    }
}
