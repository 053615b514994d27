/*
 * Declares a layer job as a job element with its order, repetition count, settings strings and the
 * layers it relates to, each tagged with the Common validation use case.
 */
using System.Collections.Generic;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
    [ValidationBase(Base = UpdateBase.LayerJob)]
    public interface ILayerJob : IJobElement
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        int LayerOrder { get; set; }
        /// <summary>
        /// Repetitions is a uint, so it cannot be negative.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        uint Repetitions { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        string Settings { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        string PrinterAdvanced { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        List<System.Guid> RelatedLayers { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        System.Guid RelatedTo { get; set; }
    }
}
