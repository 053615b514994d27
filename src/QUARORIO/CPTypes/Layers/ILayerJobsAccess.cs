/*
 * Holds a list of layer jobs. Add, Remove and RemoveLayer (by layer ID) return a bool and are
 * tagged with the validation use case of each change.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;

namespace QUARORIO.CPTypes.Layers;

public interface ILayerJobsAccess
{
    IList<ILayerJob> LayerJobCollection { get; set; }

    [ValidationUseCase(UseCase = UpdateUseCase.AddLayerJob)]
    bool Add(ILayerJob child);

    [ValidationUseCase(UseCase = UpdateUseCase.RemoveLayerJob)]
    bool Remove(ILayerJob child);

    [ValidationUseCase(UseCase = UpdateUseCase.RemoveLayerJob)]
    bool RemoveLayer(Guid layerID);
}
