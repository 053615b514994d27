/*
 * Read-only indexed list of gradation channels, plus the number of dot sizes.
 */
using QUARORIO.PrnService.Driver.Common.Gradations;

namespace QUARORIO.PrnService.Driver.Api
{
    public interface IGradationList
    {
        int Count { get; }
        Channel this[int index] { get; }
        int DotSizes { get; }
    }
}
