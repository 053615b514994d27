/*
 * Supplies one fixed XML element with a constant dot-proof factor for the Roland raster builders.
 */
using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Roland
{
    class RlDotProofFactor : IXml
    {
        public string ToXml()
        {
            return "<DotProofRandomErrDiffDirectionFactor>46</DotProofRandomErrDiffDirectionFactor>";
        }
    }
}
