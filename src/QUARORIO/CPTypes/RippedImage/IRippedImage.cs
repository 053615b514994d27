/*
 * Exposes a ripped image's file paths, marked for validation under the RIP update use case.
 */
using QUARORIO.CP.Proxy;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.RippedImage
{
    public interface IRippedImage
    {
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        List<FilePathName> FilePaths { get; set; }
    }
}
