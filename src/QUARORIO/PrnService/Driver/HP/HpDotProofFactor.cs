/*
 * Supplies a fixed XML fragment for the dot-proof random error-diffusion direction factor. ToXml
 * reads no state and always returns the value 68.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Utils;

namespace QUARORIO.PrnService.Driver.HP
{
    class HpDotProofFactor : IXml
    {
        #region Methods - Public

        public string ToXml()
        {
            return "<DotProofRandomErrDiffDirectionFactor>68</DotProofRandomErrDiffDirectionFactor>";
        }
        #endregion
    }
}
