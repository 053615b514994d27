/*
 * Extends IMarker with a mark position, tagged like the rest with the Common validation use case.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes;


namespace QUARORIO.Caching.Interfaces
{
    public interface IMiddleMarker : IMarker
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        MarkPos MarkPos { get; set; }
    }
}
