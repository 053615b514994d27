/*
 * Common profile contract: a usage flag, a Clear reset, loading from serialized XML with success
 * as a bool, and a read-only profile type.
 */
using QUARORIO.CP.Proxy;

namespace QUARORIO.CPTypes.ColorProcessing
{
    public interface IProfileBase
    {
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        bool InUse { get; set; }

        void Clear();

        bool SetXml(string serXml);

        ProfileType ProfileType { get; }
    }
}
