/*
 * Editable form of IColorDefinition. It redeclares most inherited properties with new so they gain
 * setters, and adds spot color database details, device type, target Lab value, preferred proof
 * filter and print order. It also requires ICloneable and IComparable, so implementations can be
 * copied and ordered.
 */
using System;

using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.ColorDomain;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Caching.Interfaces
{
    public interface IColorDefinitionAdmin : IColorDefinition, ICloneable, IComparable
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]
        new ChannelType ChannelColor { get; set; }

        new System.Collections.Generic.IList<ColorVal> ColorVal { get; set; }

        new string Gradation { get; set; }

#region Indexchannel specific
        /// <summary>
        /// ChannelTypeString, MultiICCName and IsMultiICC are redeclared with getters only, so they
        /// stay read-only even through this editable interface.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]
        new string ChannelTypeString { get; }

        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]
        new string ColorName { get; set; }
#endregion
      
        new string MultiICCName { get; }

        new bool IsMultiICC { get; }

        new SpotCombineType CombineType { get; set; }

        new double Opacity { get; set; }

        new bool WithColorProfile { get; set; }

        bool IsSpotColorOptimized { get; }

        new bool WithPrinterCalibration { get; set; }

        new string DotGainNode { get; set; }

        string SpotColorDbSetUIName { get; set; }
        
        string SpotColorDbSetName { get; set; }

        string SpotColorDbPath { get; set; }

        SpotDbType SpotColorDbType { get; set; }

        string SpotColorGamut { get; set; }

        Guid SpotColorDetailID { get; set; }

        /// <summary>
        /// DeviceType has no setter, unlike the spot color database members around it.
        /// </summary>
        DeviceType DeviceType { get; }

        bool FoundInDB { get; set; }

        ColorDefinition.colorType ColorType { get; set; }

        Lab GetTargetLab();
        Lab TargetLab { get; set; }

        StandardProofControlFilter PreferredFilter { get; set; }
        bool IsPreferredFilterUnsupported { get; set; }

        string ValueNode { get; set; }
        /// <summary>
        /// PrintOrder is the only member here tagged with ChannelOrder. The other tagged members
        /// use Channel.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ChannelOrder)]
        int PrintOrder { get; set; }
    }
}
