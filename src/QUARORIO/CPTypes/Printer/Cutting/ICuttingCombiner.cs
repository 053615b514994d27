/*
 * Declares one operation that combines the cutting information of clips, each paired with an ICTM
 * and a string, for a given output file path and a list of per-page perforation settings.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Types;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Printer.Cutting
{
    public interface ICuttingCombiner
    {
        /// <summary>
        /// A list of key/value pairs, unlike a dictionary, keeps its entries in order and allows
        /// the same clip to appear more than once.
        /// </summary>
        void CombineCuttingInformation(List<KeyValuePair<KeyValuePair<Clip, QUARORIO.Caching.Interfaces.ICTM>, string>> cutImageTransformationList, string outputFile, List<PerforationConfiguration> pagePerforationConfigList);
    }
}
