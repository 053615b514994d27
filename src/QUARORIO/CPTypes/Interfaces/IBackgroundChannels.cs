/*
 * Contract for a set of background channels that is also cloneable and a caching element. It holds
 * an intensity, a mode and a channel collection, and its add, set, remove and copy operations each
 * return an IQuarorioResult.
 */
using System;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.Interfaces.QuarorioResult;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IBackgroundChannels : ICloneable, QUARORIO.Caching.Interfaces.IElement
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Background)]
        double Intensity { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Background)]
        BackgroundModeType BackgroundMode { get; set; }

        /// <summary>
        /// Of the members declared here, Channels and AddSpotColorVal are the only ones without a
        /// ValidationUseCase Background attribute.
        /// </summary>
        ICollection<IChannel> Channels { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Background)]
        IQuarorioResult AddBackgroundChannel();

        IQuarorioResult AddSpotColorVal(string ink);

        [ValidationUseCase(UseCase = UpdateUseCase.Background)]
        IQuarorioResult SetChannel(IChannel srcChannel);

        [ValidationUseCase(UseCase = UpdateUseCase.Background)]
        IQuarorioResult RemoveBackgroundChannel();

        [ValidationUseCase(UseCase = UpdateUseCase.Background)]
        IQuarorioResult SetBackgroundChannelsFromSource(IBackgroundChannels src);
    }
}
