using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Standard counterpart of ISpotColorActivation. Each check reports through IQuarorioResult
    /// rather than throwing.
    /// </summary>
    public interface IStandardActivation
    {
        IQuarorioResult CheckStandardDetail(StandardDetail det);
        IQuarorioResult CheckProofControl(QUARORIO.CP.Standard.Standard std);
    }
}
