/*
 * Supplies a constant XML element, DotProofRandomErrDiffDirectionFactor, as the Mimaki dot proof
 * factor that MiDotProofRasterBuilder.InitDotProofFactor returns.
 */
using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    class MiDotProofFactor : IXml
    {
        #region IXml Implementation

        /// <summary>
        /// To the XML.
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            return "<DotProofRandomErrDiffDirectionFactor>68</DotProofRandomErrDiffDirectionFactor>";
        }

        #endregion IXml Implementation
    }
}
