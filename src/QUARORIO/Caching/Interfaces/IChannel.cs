using QUARORIO.CP.Proxy;
using System;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// interface of channel information
    /// </summary>
    public interface IChannel : ICloneable, IComparable
    {
        /// <summary>
        /// Unique identifier associated with the channel.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]
        Guid ID { get; set; }

        /// <summary>
        /// link to the channel name
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]
        string ChannelName { get; set; }

        /// <summary>
        /// Gets or sets the color definition of the channel.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]
        IColorDefinitionAdmin ColorDefinition { get; set; }

        /// <summary>
        /// Gets or sets the color definition to represent Cxf calibration profile.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]
        IColorDefinitionAdmin CxFColorDefinition { get; set; }

        /// <summary>
        /// Flag to indicate if a channel is enabled for output.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]
        bool Enabled { get; set; }

        /// <summary>
        /// Flag to indicate if the user has changed the enabled state of the channel.
        /// </summary>
        ChannelEnabledChanged EnabledChanged { get; }

        /// <summary>
        /// Flag to indicate if the channel should be inverted whilst printing.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Channel)]
        bool Inverted { get; set; }

        /// <summary>
        /// Provides access to the screen info object.
        /// </summary>
        IScreenInfo ScreenInfo { get; }

        /// <summary>
        /// Flag to indicate if the channel is associated with a Multi ICC profile.
        /// <para/>
        /// </summary>
        bool IsMultiICC { get; }

        /// <summary>
        /// Name of the channel for multi icc channels.
        /// <para/>
        /// </summary>
        string MultiICCChannelName { get; }

        /// <summary>
        /// Access screen information of the channel.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        bool AddScreenInfo();

        /// <summary>
        /// Access screen information of the channel.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        bool DeleteScreenInfo();
    }
}
