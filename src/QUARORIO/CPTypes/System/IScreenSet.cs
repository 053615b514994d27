/*
 * Describes a named screen set with an ID and an ordered list of channels. Channels are edited by
 * index through insert, add and remove, and each channel's nominal angle and frequency are set
 * through index-based setters. Every member carries the same ValidationUseCase attribute, tying it
 * to the ScreenInfo update use case.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.System
{
    public interface IScreenSet
    {
        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        Guid SetID { get; }

        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        String ScreenSetName { get; }

        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        List<IScreenSetChannel> ScreenChannelList { get; }

        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        void InsertScreenChannel(int iIndex, IScreenSetChannel iScreenSetChannel);

        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        void AddScreenChannel(IScreenSetChannel iScreenSetChannel);

        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        void RemoveScreenChannel(int iIndex);

        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        void SetNominalScreenAngle(int iIndex, double iAngle);


        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        void SetNominalScreenFrequency(int iIndex, double iFequency);
    }
}
