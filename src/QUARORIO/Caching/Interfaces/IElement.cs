/*
 * Root element contract: a settable Guid identity tagged with the Common validation use case.
 */
using System;

using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
    public interface IElement
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        Guid ID { get; set; }
    }
}
