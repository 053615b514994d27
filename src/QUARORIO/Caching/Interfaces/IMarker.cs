/*
 * Defines common marker settings, namely appearance, a list of color values, whether it is a line
 * and the line type, each tagged with the Common validation use case; IMiddleMarker and
 * INettoMarker extend it.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes;
using System.Collections.Generic;

namespace QUARORIO.Caching.Interfaces
{
    public interface IMarker
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        MarkerType Appear { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        List<CPTypes.ColorDefinition.ColorVal> Color { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool IsLine { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        MarkerLineType LineType { get; set; }
    }
}
