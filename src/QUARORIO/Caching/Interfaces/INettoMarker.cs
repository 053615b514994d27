/*
 * Extends IMarker with four edge values, bottom, left, right and top, each a double tagged with
 * the Common validation use case and a bundler latency period of 200, the same period ILayout
 * gives its edges.
 */
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes;


namespace QUARORIO.Caching.Interfaces
{
    public interface INettoMarker : IMarker
    {        
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        double Bottom { get; set; }

        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        double Left { get; set; }
                
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        double Right { get; set; }

        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        double Top { get; set; }
    }
}
