/*
 * Read-only view of a channel's color definition: channel type, color values, gradation, names,
 * multi-ICC data, combine mode, opacity, profile and calibration flags, and a dot gain node. Only
 * the channel type and the two index-channel names are tagged with the Channel validation use
 * case.
 */
using System.Collections.Generic;

using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
    using QUARORIO.BasicTypes.Types;

    public interface IColorDefinition
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]
        ChannelType ChannelColor { get; }

        IList<ColorVal> ColorVal { get; }

        string Gradation { get; }

#region Indexchannel specific
        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]
        string ChannelTypeString { get; }

        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]
        string ColorName { get; }
#endregion
      
        string MultiICCName { get; }
        
        bool IsMultiICC { get; }

        SpotCombineType CombineType { get; }

        double Opacity { get; }
       
        bool WithColorProfile { get; }

        bool WithPrinterCalibration { get;}

        string DotGainNode { get; }
    }
}
